/*
 * Declares the lookup lists that drive car search and customisation, a paged keyword search and
 * posting of customise and seek requests. Each lookup returns FactorItem lists, so pickers can
 * share one item type. Exterior and interior colours are fetched separately for searching and for
 * customising.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbelix.NetWork;
using Pelbelix.Models;

namespace Pelbelix.Services.Abstract
{
    public interface IFindCarService
    {
        Task<ServiceResponse<List<FactorItem>>> GetCarSourceTypeList();
        Task<ServiceResponse<List<FactorItem>>> GetCarBrandList();
        /// <summary>
        /// Only this lookup is filtered, so models are requested one brand at a time.
        /// </summary>
        Task<ServiceResponse<List<FactorItem>>> GetCarModelList(string brandId);
        Task<ServiceResponse<List<FactorItem>>> GetCarProductYearList();
        Task<ServiceResponse<List<FactorItem>>> GetCarPriceList();
        /// <summary>
        /// Combines all chosen filters in one FindCarFactor and returns one page of results.
        /// </summary>
        Task<ServiceResponse<List<FindCarResultItem>>> GetCarListByKeyword(FindCarFactor findFactor, int pageNumber, int pageSize);
        Task<ServiceResponse<List<FactorItem>>> GetFindCarExteriorColorList();
        Task<ServiceResponse<List<FactorItem>>> GetFindCarInteriorColorList();
        Task<ServiceResponse<List<FactorItem>>> GetCustomizeCarExteriorColorList();
        Task<ServiceResponse<List<FactorItem>>> GetCustomizeCarInteriorColorList();
        /// <summary>
        /// Shares CustomizeCarFactor with PostSeekCarFactor; the same filled factor can go to
        /// either endpoint.
        /// </summary>
        Task<ServiceResponse<bool>> PostCustomizeFactor(CustomizeCarFactor fator);
        Task<ServiceResponse<PersonalConfig>> GetCarConfigureList(string carbrand);
        /// <summary>
        /// Overload that also takes a goods id, for configuring one listed item.
        /// </summary>
        Task<ServiceResponse< PersonalConfig>> GetCarConfigureList(string carbrand,string goodsId);
        Task<ServiceResponse<List<FactorItem>>> GetCarOilTypeList();
        Task<ServiceResponse<List<FactorItem>>> GetModelTemplateList(string carbrand);
        Task<ServiceResponse<List<FactorItem>>> GetBookTimesList();
        Task<ServiceResponse<bool>> PostSeekCarFactor(CustomizeCarFactor fator);
    }
}
