/*
 * Wraps the car-related backend calls. Each public method builds a request body, appends its
 * relative path to NetworkConstant.BASEURL and hands both to PostAsyncJson, returning the
 * resulting ServiceResponse. Every call opens its own HttpClient inside a using block, so the
 * client lives only for that one awaited request and no state is shared between calls. Paging
 * methods translate their arguments into currentPage and currentRowPerPage fields.
 */
using Pelbelix.Models;
using Pelbelix.NetWork;
using Pelbelix.Services.Abstract;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
namespace Pelbelix.Services.Concrete
{
    /// <summary>
    /// 车源后台
    /// </summary>
    public class CarService : ICarService
    {
        /// <summary>
        /// [Get]获取车基本资料
        /// </summary>
        private const string GET_CAR_INFO = "goods/getCarInfo";

        /// <summary>
        /// Relative path of the home page hot-car list, read only by GetHotCarList.
        /// </summary>
        private const string GET_HOT_CAR = "index/getHomeHotCars";

        /// <summary>
        /// [Post]获取海外仓库车辆列表
        /// </summary>
        private const string GET_OVERSEA_CAR_LIST = "overseaGoods/searchOverseaGoods";

        /// <summary>
        /// [Post]发布车源
        /// </summary>
        private const string PUT_CAR_SOURCE = "goods/saveCarInformation";

        /// <summary>
        /// [Post]获取选购车
        /// </summary>
        private const string GET_SHOP_CAR_LIST = "goods/getAllCars";

        /// <summary>
        /// [Get]获取车源信息
        /// </summary>
        private const string GET_SOURCE_INFO = "goods/getCarsInfo";


        /// <summary>
        /// 获取热销车辆信息
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceResponse<List<HotCar>>> GetHotCarList()
        {
            using (var httpClient = new HttpClient())
            {
                // No body is sent, and the response is read as a list of HotCar.
                return await httpClient.PostAsyncJson<List<HotCar>>(null, NetworkConstant.BASEURL + GET_HOT_CAR);
            }            
        }

        /// <summary>
        /// 获取车源详细规格
        /// </summary>
        /// <param name="carId"></param>
        /// <returns></returns>
        public async Task<ServiceResponse<Car>> GetCarDetailSpecification(string carId)
        {
            using (var httpClient = new HttpClient())
            {
                // The caller's carId goes out under the field name goodsId.
                return await httpClient.PostAsyncJson<Car>(new
                {
                    goodsId = carId
                }, NetworkConstant.BASEURL + GET_CAR_INFO);
            }            
        }

        /// <summary>
        /// 获取海外仓库列表
        /// </summary>
        /// <param name="keywords"></param>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public async Task<ServiceResponse<List<OverseasStorageItem>>> GetOverseasStorageItemList(string keywords, int pageNumber, int pageSize)
        {
            using (var httpClient = new HttpClient())
            {
                // Arguments are renamed on the way out: for example keywords "suv", page 2 and
                // size 20 become keywordsCarInfo "suv", currentPage 2 and currentRowPerPage 20.
                var result = await httpClient.PostAsyncJson<List<OverseasStorageItem>>(new
                {
                    keywordsCarInfo = keywords,
                    currentPage = pageNumber,
                    currentRowPerPage = pageSize
                }, NetworkConstant.BASEURL + GET_OVERSEA_CAR_LIST);

                // The response, including any error code, is passed back as is.
                return result;               
            }
        }

        /// <summary>
        /// 发布车源
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceResponse<bool>> PublishCarSource(Models.CarSourceItem carSource)
        {
            // The whole CarSourceItem object is the request body; no fields are added or checked
            // here.
            using (var httpClient = new HttpClient())
            {
                // The listing goes out under CarSourceItem's own JSON names.
                return await httpClient.PostAsyncJson<bool>(carSource, NetworkConstant.BASEURL + PUT_CAR_SOURCE);
            }
        }

        /// <summary>
        /// 获取选购车列表
        /// </summary>
        /// <param name="type">选购车类型，0 - 新车，1 - 二手车</param>
        /// <param name="pageNumber"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public async Task<ServiceResponse<ShopCar>> GetShopCars(int type, int pageNumber, int pageSize)
        {
            using (var httpClient = new HttpClient())
            {
                // type is sent as goodsType without any range check, so values other than the
                // documented ones reach the server unchanged.
                return await httpClient.PostAsyncJson<ShopCar>(new
                {
                    goodsType = type,
                    currentPage = pageNumber,
                    currentRowPerPage = pageSize
                }, NetworkConstant.BASEURL + GET_SHOP_CAR_LIST);
            }                
        }

        /// <summary>
        /// 获取车源信息通过ID
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns> 
        public async Task<ServiceResponse<GetCarSourceResult>> GetCarSourceById(string id)
        {
            using (var httpClient = new HttpClient())
            {
                // replacePath is always sent as true; only goodsId varies with the caller's input.
                return await httpClient.PostAsyncJson<GetCarSourceResult>(new
                {
                    goodsId = id,
                    replacePath = true
                }, NetworkConstant.BASEURL + GET_SOURCE_INFO);
            }            
        }
    }
}
