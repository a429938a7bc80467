/*
 * Declares a paged news query and the home page's sliding images, which arrive already as
 * HomeImageViewModel objects.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbelix.NetWork;
using Pelbelix.ViewModels;
using Pelbelix.Models;

namespace Pelbelix.Services.Abstract
{
    public interface INewsService
    {
        Task<ServiceResponse<List<News>>> GetNewsList(int pageNumber, int pageSize);
        Task<ServiceResponse<List<HomeImageViewModel>>> GetHomeSlidingImages();
    }
}
