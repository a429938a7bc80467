/*
 * Wraps each car-lookup and car-order call of a remote service as one async method that POSTs to a
 * path joined onto NetworkConstant.BASEURL and returns the typed ServiceResponse it gets back.
 * Every method follows the same path: build an optional body, hand it with the full URL to the
 * PostAsyncJson extension, and return its result untouched. There are no checks, retries or
 * caching here. Most lookups send no body and yield lists of FactorItem. The model, configuration
 * and template lookups send a brand or goods id, the keyword search sends paging values with the
 * filter, and the two order submissions send a CustomizeCarFactor and get a bool back. The calls
 * share nothing, so they may be made in any order.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Pelbelix.NetWork;
using Newtonsoft.Json.Linq;
using Pelbelix.Models;
using Newtonsoft.Json;

namespace Pelbelix.Services.Concrete
{
    /// <summary>
    /// Holds no state beyond endpoint paths, so one instance can be shared. Every method, the two
    /// order submissions included, makes its own HttpClient.
    /// </summary>
    public class FindCarService : Abstract.IFindCarService
    {
        #region 地址

        /// <summary>
        /// 获取车源列表
        /// </summary>
        private const string GET_CAR_SOURCE_LIST = "utilityService/getCarSources";
        /// <summary>
        /// 获取厂商列表
        /// </summary>
        private const string GET_CAR_BRAND_LIST = "utilityService/getCarBrands";
        /// <summary>
        /// 获取车型列表
        /// </summary>
        private const string GET_CAR_MODEL_LIST = "utilityService/getCarModels";
        /// <summary>
        /// 获取商品年份列表
        /// </summary>
        private const string GET_CAR_PRODUCT_YEAR_LIST = "utilityService/getYears";
        /// <summary>
        /// 获取商品可选价格列表
        /// </summary>
        private const string GET_CAR_PRICE_RANGE_LIST = "utilityService/getPrices";
        /// <summary>
        /// 获取商品可选外观颜色列表
        /// </summary>
        private const string GET_FIND_CAR_COLOR = "goods/getColors";
        /// <summary>
        /// 获取订制商品可选外观颜色
        /// </summary>
        private const string GET_CUSTOMIZE_CAR_COLOR = "carCustom/getColors";
        /// <summary>
        /// 获取找车商品列表
        /// </summary>
        private const string GET_FIND_CAR = "goods/searchGoods";
        /// <summary>
        /// 提交订制车
        /// </summary>
        private const string POST_CUSTOMIZE_CAR = "carCustom/customMyCar";

        /// <summary>
        /// 获取商品参配列表
        /// </summary>
        private const string GET_PERSONAL_CONFIG = "goods/getPersonAttr";
        /// <summary>
        /// These three paths are public, unlike the rest, so code outside the class can read them;
        /// like every path here they are relative and only become a URL once appended to
        /// NetworkConstant.BASEURL.
        /// </summary>
        public const string GET_OIL_TYPE = "goods/getOilType";
        public const string GET_MODEL_TEMPLATE = "goods/getCarsModel";
        public const string GET_BOOK_TIMES = "utilityService/getBookTimes";
        #endregion

        /// <summary>
        /// The seek-car order posts the same CustomizeCarFactor type as POST_CUSTOMIZE_CAR, so only
        /// this path tells the two submissions apart on the server.
        /// </summary>
        private const string POST_SEEK_CAR = "carCustom/findMyCar";



        /// <summary>
        /// Takes no input, so null is passed as the body; the brand, year, price, colour, oil-type
        /// and book-time lookups use the same no-body form.
        /// </summary>
        public async Task<ServiceResponse<List<FactorItem>>> GetCarSourceTypeList()
        {
            HttpClient httpClient = new HttpClient();
            // The URL is plain string concatenation with no separator added, and the paths start
            // without a slash, so any slash between the two parts has to be part of BASEURL.
            ServiceResponse<List<FactorItem>> serviceResponse = await httpClient.PostAsyncJson<List<FactorItem>>(null, NetworkConstant.BASEURL + GET_CAR_SOURCE_LIST);
            return serviceResponse;
        }

        public async Task<ServiceResponse<List<FactorItem>>> GetCarBrandList()
        {
            HttpClient httpClient = new HttpClient();
            ServiceResponse<List<FactorItem>> serviceResponse = await httpClient.PostAsyncJson<List<FactorItem>>(null, NetworkConstant.BASEURL + GET_CAR_BRAND_LIST);
            return serviceResponse;
        }

        public async Task<ServiceResponse<List<FactorItem>>> GetCarModelList(string brandId)
        {
            HttpClient httpClient = new HttpClient();
            // The key is spelled BRANDID in capitals, unlike the lowercase carbrand keys of the
            // JObject bodies below; it is passed exactly as written, and a null brandId is stored
            // as the value rather than rejected.
            var data = new Dictionary<string, string> { { "BRANDID", brandId } };
            ServiceResponse<List<FactorItem>> serviceResponse = await httpClient.PostAsyncJson<List<FactorItem>>(data, NetworkConstant.BASEURL + GET_CAR_MODEL_LIST);
            return serviceResponse;
        }

        public async Task<ServiceResponse<List<FactorItem>>> GetCarProductYearList()
        {
            HttpClient httpClient = new HttpClient();
            ServiceResponse<List<FactorItem>> serviceResponse = await httpClient.PostAsyncJson<List<FactorItem>>(null, NetworkConstant.BASEURL + GET_CAR_PRODUCT_YEAR_LIST);
            return serviceResponse;
        }

        public async Task<ServiceResponse<List<FactorItem>>> GetCarPriceList()
        {
            HttpClient httpClient = new HttpClient();
            ServiceResponse<List<FactorItem>> serviceResponse = await httpClient.PostAsyncJson<List<FactorItem>>(null, NetworkConstant.BASEURL + GET_CAR_PRICE_RANGE_LIST);
            return serviceResponse;
        }

        /// <summary>
        /// 获取找车列表（关键字搜索）
        /// </summary>
        public async Task<ServiceResponse<List<FindCarResultItem>>> GetCarListByKeyword(FindCarFactor findFactor, int pageNumber, int pageSize)
        {
            // pageNumber and pageSize go through unchecked, so whether the first page is 0 or 1,
            // and what a zero or negative size means, is left to the server; findFactor is nested
            // whole under request rather than flattened beside the paging values.
            var data = new
            {
                pageNum = pageNumber,
                pageSize = pageSize,
                request =findFactor
            };
            HttpClient httpClient = new HttpClient();
            ServiceResponse<List<FindCarResultItem>> serviceResponse = await httpClient.PostAsyncJson<List<FindCarResultItem>>(data, NetworkConstant.BASEURL + GET_FIND_CAR);
            return serviceResponse;
        }

        public async Task<ServiceResponse<List<FactorItem>>> GetFindCarExteriorColorList()
        {
            HttpClient httpClient = new HttpClient();
            ServiceResponse<List<FactorItem>> serviceResponse = await httpClient.PostAsyncJson<List<FactorItem>>(null, NetworkConstant.BASEURL + GET_FIND_CAR_COLOR);
            return serviceResponse;
        }

        /// <summary>
        /// Builds the same request as GetFindCarExteriorColorList, the same path with no body, so
        /// both return whatever that one endpoint lists.
        /// </summary>
        public async Task<ServiceResponse<List<FactorItem>>> GetFindCarInteriorColorList()
        {
            HttpClient httpClient = new HttpClient();
            ServiceResponse<List<FactorItem>> serviceResponse = await httpClient.PostAsyncJson<List<FactorItem>>(null, NetworkConstant.BASEURL + GET_FIND_CAR_COLOR);
            return serviceResponse;
        }

        public async Task<ServiceResponse<List<FactorItem>>> GetCustomizeCarExteriorColorList()
        {
            HttpClient httpClient = new HttpClient();
            ServiceResponse<List<FactorItem>> serviceResponse = await httpClient.PostAsyncJson<List<FactorItem>>(null, NetworkConstant.BASEURL + GET_CUSTOMIZE_CAR_COLOR);
            return serviceResponse;
        }

        /// <summary>
        /// Likewise identical to GetCustomizeCarExteriorColorList; the customize colours come from
        /// carCustom/getColors, while the find-car colours above come from goods/getColors.
        /// </summary>
        public async Task<ServiceResponse<List<FactorItem>>> GetCustomizeCarInteriorColorList()
        {
            HttpClient httpClient = new HttpClient();
            ServiceResponse<List<FactorItem>> serviceResponse = await httpClient.PostAsyncJson<List<FactorItem>>(null, NetworkConstant.BASEURL + GET_CUSTOMIZE_CAR_COLOR);
            return serviceResponse;
        }

        /// <summary>
        /// Sends the factor object itself as the body; the bool inside the response is the server's
        /// answer for the order, and any failure detail is whatever ServiceResponse carries.
        /// </summary>
        public async Task<ServiceResponse<bool>> PostCustomizeFactor(CustomizeCarFactor factor)
        {
            HttpClient httpClient = new HttpClient();
            ServiceResponse<bool> serviceResponse = await httpClient.PostAsyncJson<bool>(factor, NetworkConstant.BASEURL + POST_CUSTOMIZE_CAR);
            return serviceResponse;
        }

        /// <summary>
        /// This overload sends only carbrand to the same goods/getPersonAttr path as the
        /// two-argument one below, so the body has no goodsId key at all rather than one set to
        /// null.
        /// </summary>
        public async Task<ServiceResponse<PersonalConfig>> GetCarConfigureList(string carbrand)
        {
            HttpClient httpClient = new HttpClient();
            // JObject.Add throws if a key is added twice, which cannot happen here because each
            // key is added once to a fresh object.
            JObject json = new JObject();
            json.Add("carbrand", carbrand);
            ServiceResponse<PersonalConfig> serviceResponse = await httpClient.PostAsyncJson<PersonalConfig>(json, NetworkConstant.BASEURL + GET_PERSONAL_CONFIG);
            return serviceResponse;
        }
        /// <summary>
        /// 获取商品参配
        /// </summary>
        public async Task<ServiceResponse<PersonalConfig>> GetCarConfigureList(string carbrand, string goodsId)
        {
            HttpClient httpClient = new HttpClient();
            JObject json = new JObject();
            json.Add("carbrand", carbrand);
            // goodsId is added after carbrand; a null argument is still added as a JSON null, so
            // the key is present, unlike in the one-argument overload.
            json.Add("goodsId", goodsId);
            ServiceResponse<PersonalConfig> serviceResponse = await httpClient.PostAsyncJson<PersonalConfig>(json, NetworkConstant.BASEURL + GET_PERSONAL_CONFIG);
            return serviceResponse;
        }

        /// <summary>
        /// 获取油品型号
        /// </summary>
        public async Task<ServiceResponse<List<FactorItem>>> GetCarOilTypeList()
        {
            HttpClient httpClient = new HttpClient();
            ServiceResponse<List<FactorItem>> serviceResponse = await httpClient.PostAsyncJson<List<FactorItem>>(null, NetworkConstant.BASEURL + GET_OIL_TYPE);
            return serviceResponse;
        }

        /// <summary>
        /// 获取车型款式（车的编码，取编码前面品牌型号编码部分）
        /// </summary>
        public async Task<ServiceResponse<List<FactorItem>>> GetModelTemplateList(string carbrand)
        {
            // Reuses the carbrand key of the configuration calls but posts to goods/getCarsModel
            // and returns a FactorItem list instead of a PersonalConfig.
            HttpClient httpClient = new HttpClient();
            JObject json = new JObject();
            json.Add("carbrand", carbrand);
            ServiceResponse<List<FactorItem>> serviceResponse = await httpClient.PostAsyncJson<List<FactorItem>>(json, NetworkConstant.BASEURL + GET_MODEL_TEMPLATE);
            return serviceResponse;
        }

        /// <summary>
        /// 获取商品可选发车时间列表
        /// </summary>
        public async Task<ServiceResponse<List<FactorItem>>> GetBookTimesList()
        {
            // Book times take no input and come back as FactorItem entries like the other option
            // lists, so the same list handling can show them.
            HttpClient httpClient = new HttpClient();
            ServiceResponse<List<FactorItem>> serviceResponse = await httpClient.PostAsyncJson<List<FactorItem>>(null, NetworkConstant.BASEURL + GET_BOOK_TIMES);
            return serviceResponse;
        }

        /// <summary>
        /// 提交寻车订单
        /// </summary>
        /// <param name="factor">搜寻信息</param>
        public async Task<ServiceResponse<bool>> PostSeekCarFactor(CustomizeCarFactor factor)
        {
            // Apart from the path, this is the same call as PostCustomizeFactor; a new HttpClient
            // per submission means nothing from an earlier order request is reused.
            HttpClient httpClient = new HttpClient();
            ServiceResponse<bool> serviceResponse = await httpClient.PostAsyncJson<bool>(factor, NetworkConstant.BASEURL + POST_SEEK_CAR);
            return serviceResponse;
        }
    }
}
