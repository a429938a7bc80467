/*
 * Declares queries for service companies, filtered by buyer or seller service code, and
 * single-service details by id.
 */
using Pelbelix.Models;
using Pelbelix.NetWork;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbelix.Services.Abstract
{
    public interface ICompanyService
    {
        Task<ServiceResponse<List<WebItem>>> GetBuyerServiceCompany(EnumBuyerService companyType, int pageNumber, int pageSize);
        Task<ServiceResponse<List<WebItem>>> GetSellerServiceCompany(EnumSellerService companyType, int pageNumber, int pageSize);
        Task<ServiceResponse<WebItem>> GetServiceDetailById(string id);
    }
};
