/*
 * Declares a paged message query and deletion; DeleteMessage takes all ids in one string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbelix.NetWork;
using Pelbelix.Models;

namespace Pelbelix.Services.Abstract
{
    public interface IMessageService
    {
        Task<ServiceResponse<List<MessageItem>>> GetMessages(int pageNumber, int pageSize);
        Task<ServiceResponse<bool>> DeleteMessage(string ids);
    }
}
