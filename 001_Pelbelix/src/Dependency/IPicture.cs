/*
 * Declares platform image storage by file name: async save, load and delete, plus byte-level
 * resizing.
 */
using System.Threading.Tasks;

namespace Pelbelix.Dependency
{
    public interface IPicture
    {
        Task<bool> SavePictureToDiskAsync(string filename, byte[] imageData);
        Task<byte[]> FetchPictureFromDiskAsync(string filename);
        /// <summary>
        /// Blocking counterpart of FetchPictureFromDiskAsync for callers that cannot await.
        /// </summary>
        byte[] FetchPictureFromDisk(string filename);
        Task DeletePictureFromDiskAsync(string filename);
        Task<byte[]> ResizeImage(byte[] data, float width, float height, bool rotate);
    }
}
