/*
 * Uploads raw image bytes and returns a plain string result.
 */
using System.Threading.Tasks;
using Pelbelix.NetWork;

namespace Pelbelix.Services.Abstract
{
    public interface IImageService
    {
        Task<ServiceResponse<string>> UploadImage(byte[] data);
    }
}
