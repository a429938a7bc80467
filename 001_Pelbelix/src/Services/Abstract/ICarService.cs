/*
 * Declares car queries and publishing: hot cars, car specifications, paged overseas storage
 * results, shop cars and car sources by id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbelix.NetWork;
using Pelbelix.Models;

namespace Pelbelix.Services.Abstract
{
    public interface ICarService
    {
        Task<ServiceResponse<List<HotCar>>> GetHotCarList();
        Task<ServiceResponse<Car>> GetCarDetailSpecification(string carId);
        Task<ServiceResponse<List<OverseasStorageItem>>> GetOverseasStorageItemList(string keywords, int pageNumber, int pageSize);
        Task<ServiceResponse<bool>> PublishCarSource(CarSourceItem carSource);
        /// <summary>
        /// The type filter is a plain int, so callers pass the number directly.
        /// </summary>
        Task<ServiceResponse<ShopCar>> GetShopCars(int type, int pageNumber, int pageSize);
        Task<ServiceResponse<GetCarSourceResult>> GetCarSourceById(string id);
    }
}
