/*
 * Holds the address of one image and of its thumbnail, each both as a url and as a full uri.
 */
namespace Pelbelix.Models
{
    /// <summary>
    /// 小图返回模型
    /// </summary>
    public class PathItem
    {
        public PathItem()
        {
        }


        //图片地址
        public string url { get; set; }

        //图片完整地址
        public string uri { get; set; }


        //缩略图地址
        public string thumbnail_url { get; set; }

        //缩略图完整地址
        public string thumbnail_uri { get; set; }
    }
}
