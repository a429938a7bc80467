/*
 * Fetches home page slider images and paged news items from the backend. Each call uses its own
 * short-lived HttpClient and PostAsyncJson against NetworkConstant.BASEURL plus a relative path.
 * The slider call adapts the raw list of image strings into HomeImageViewModel objects, while the
 * news call returns the backend response as is.
 */
using Pelbelix.Models;
using Pelbelix.NetWork;
using Pelbelix.Services.Abstract;
using Pelbelix.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using XLabs.Ioc;

namespace Pelbelix.Services.Concrete
{
    /// <summary>
    /// 资讯后台service
    /// </summary>
    public class NewsService : INewsService
    {
        /// <summary>
        /// [Get]获取滚动图片列表
        /// </summary>
        private const string GET_SLIDING_IMAGES = "index/getHomeImages";

        /// <summary>
        /// [Get]获取资讯列表
        /// </summary>
        private const string GET_INFOMATIONS = "information/getNewsList";

        /// <summary>
        /// 获取主页滚动图片地址列表
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceResponse<List<HomeImageViewModel>>> GetHomeSlidingImages()
        {

            var sliders = new List<HomeImageViewModel>();

            using (var httpClient = new HttpClient())
            {
                // No body is sent, and the backend reply is read as a plain list of image strings.
                var _sliders = await httpClient.PostAsyncJson<List<string>>(null, NetworkConstant.BASEURL + GET_SLIDING_IMAGES);

                // A null ErrorCode counts as success: each string becomes the ImageSource of one
                // view model in the same order, so two strings yield two sliders.
                if (_sliders.ErrorCode == null)
                {
                    foreach (var image in _sliders.Value)
                    {
                        sliders.Add(new HomeImageViewModel { ImageSource =  image});
                    }

                    return new ServiceResponse<List<HomeImageViewModel>> { ErrorCode = _sliders.ErrorCode, Value = sliders };
                }
                else
                {
                    // On failure only the error code and message are copied, and Value is left at
                    // its default.
                    return new ServiceResponse<List<HomeImageViewModel>> { ErrorCode = _sliders.ErrorCode, Message = _sliders.Message };

                }
            }
        }

        /// <summary>
        /// 获取资讯信息
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceResponse<List<News>>> GetNewsList(int pageNumber, int pageSize)
        {
            using (var httpClient = new HttpClient())
            {
                // Uses the same paging field names as the car list calls: pageNumber goes out as
                // currentPage and pageSize as currentRowPerPage.
                return await httpClient.PostAsyncJson<List<News>>(new
                {
                    currentPage = pageNumber,
                    currentRowPerPage = pageSize
                }, NetworkConstant.BASEURL + GET_INFOMATIONS);
            }
        }
    }
}
