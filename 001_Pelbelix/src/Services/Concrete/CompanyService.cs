/*
 * Wraps two server endpoints behind ICompanyService: a paged list of service companies and the
 * detail of one by id. Each call creates and disposes its own HttpClient, posts an anonymous
 * object through the PostAsyncJson extension to BASEURL plus a relative path, and returns the
 * ServiceResponse unchanged. Seller and buyer lists share one endpoint and differ only in which
 * enum becomes provideType.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using Pelbelix.NetWork;
using Pelbelix.Models;
using Pelbelix.Services.Abstract;
namespace Pelbelix.Services.Concrete
{
    public class CompanyService : ICompanyService
    {
        /// <summary>
        /// Relative paths appended to NetworkConstant.BASEURL to form each request URL.
        /// </summary>
        const string SERVER = "service/showService";
        const string SERVER_ITEM = "service/getServiceInfo";

        public CompanyService()
        {
        }

        public async Task<ServiceResponse<List<WebItem>>> GetSellerServiceCompany(EnumSellerService companyType,int pageNumber,int pageSize)
        {
            using (var client = new HttpClient())
            {
                // With no format arguments, string.Format here yields the concatenated base URL
                // and path.
                var url = string.Format(NetworkConstant.BASEURL + SERVER);
                // provideType is the enum's numeric value as a string, so a member with value 2 is
                // sent as "2".
                var content = new
                    {
                        provideType = ((int)companyType).ToString(),
                        pageNumber = pageNumber,
                        pageSize = pageSize
                    };
                // The call is awaited inside the using block so the client is not disposed before
                // the response arrives.
                var response = await client.PostAsyncJson<List<WebItem>>(content, url);

                return response;
            }
        }

        public async Task<ServiceResponse<List<WebItem>>> GetBuyerServiceCompany(EnumBuyerService companyType, int pageNumber, int pageSize)
        {
            using (var client = new HttpClient())
            {
                var url = string.Format(NetworkConstant.BASEURL + SERVER);
                var content = new
                    {
                        provideType = ((int)companyType).ToString(),
                        pageNumber = pageNumber,
                        pageSize = pageSize
                    };
                var response = await client.PostAsyncJson<List<WebItem>>(content, url);

                return response;
            }
        }
        /// <summary>
        /// Posts only the id, passed through as given, to the item endpoint and returns a single
        /// WebItem response.
        /// </summary>
        public async Task<ServiceResponse<WebItem>> GetServiceDetailById(string id)
        {
            using (var client = new HttpClient())
            {
                var url = string.Format(NetworkConstant.BASEURL + SERVER_ITEM);
                var content = new
                    {
                        id = id
                    };
                var response = await client.PostAsyncJson<WebItem>(content, url);

                return response;
            }
        }
    }
}
