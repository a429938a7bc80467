/*
 * Adds a shopName field and a formatted inner and outer colour line to the CarInfo JSON record.
 */
using Newtonsoft.Json;

namespace Pelbelix.Models
{
    public class OverseasStorageItem:CarInfo
    {
        [JsonProperty(PropertyName="shopName")]
        public string ShopName { get; set; }

        public string FixLengthDetail {
            get {
                return string.Format ("内饰:{0}  外观:{1}", InnerColor, OutterColor);
            }
        }
    }
}
