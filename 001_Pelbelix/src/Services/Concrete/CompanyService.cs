using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using Pelbelix.NetWork;
using Pelbelix.Models;
using Pelbelix.Tools;
using Pelbelix.Services.Abstract;
namespace Pelbelix.Services.Concrete
{
    /// <summary>
    /// Each call creates its own HttpClient and disposes of it when the call ends, so no state is
    /// kept between calls.
    /// </summary>
    public class CompanyService : ICompanyService
    {
        const string SERVER = "service/showService";
        const string SERVER_ITEM = "service/getServiceInfo";

        public CompanyService()
        {
        }

        /// <summary>
        /// Seller and buyer lookups post to the same endpoint. The enum is sent as its integer
        /// value in string form, so renumbering the enum members changes what the server receives.
        /// </summary>
        public async Task<ServiceResponse<List<WebItem>>> GetSellerServiceCompany(EnumSellerService companyType,int pageNumber,int pageSize)
        {
            // The await sits inside the using block, so the client is disposed only after the
            // response has arrived.
            using (var client = new HttpClient())
            {
                var url = string.Format(UrlSetting.GenUrl(SERVER));
                client.Timeout = HttpRichTools.Timeout;
                var content = new StringContent(HttpRichTools.GenRequestContent(new
                    {
                        provideType = ((int)companyType).ToString(),
                        pageNumber = pageNumber,
                        pageSize = pageSize
                    }
                ), System.Text.Encoding.UTF8, HttpRichTools.HTTP_CONTENT_TYPE);
                var response = await HttpRichTools.HttpPost<ServiceResponse<List<WebItem>>>(client, url, SERVER, content);

                return response;
            }
        }

        public async Task<ServiceResponse<List<WebItem>>> GetBuyerServiceCompany(EnumBuyerService companyType, int pageNumber, int pageSize)
        {
            using (var client = new HttpClient())
            {
                var url = string.Format(UrlSetting.GenUrl(SERVER));
                client.Timeout = HttpRichTools.Timeout;
                var content = new StringContent(HttpRichTools.GenRequestContent(new
                    {
                        provideType = ((int)companyType).ToString(),
                        pageNumber = pageNumber,
                        pageSize = pageSize
                    }
                ), System.Text.Encoding.UTF8, HttpRichTools.HTTP_CONTENT_TYPE);
                var response = await HttpRichTools.HttpPost<ServiceResponse<List<WebItem>>>(client, url, SERVER, content);

                return response;
            }
        }
        /// <summary>
        /// The id is sent as the string it was given, with no parsing or checking here.
        /// </summary>
        public async Task<ServiceResponse<WebItem>> GetServiceDetailById(string id)
        {
            using (var client = new HttpClient())
            {
                var url = string.Format(UrlSetting.GenUrl(SERVER_ITEM));
                client.Timeout = HttpRichTools.Timeout;
                var content = new StringContent(HttpRichTools.GenRequestContent(new
                    {
                        id = id
                    }
                ), System.Text.Encoding.UTF8, HttpRichTools.HTTP_CONTENT_TYPE);
                var response = await HttpRichTools.HttpPost<ServiceResponse<WebItem>>(client, url, SERVER_ITEM, content);

                return response;
            }
        }
    }
}
