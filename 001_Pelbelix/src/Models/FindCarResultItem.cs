using Newtonsoft.Json;

namespace Pelbelix.Models
{
    public class FindCarResultItem : CarInfo
    {

        public FindCarResultItem()
        {

        }

        /// <summary>
        /// Default icon used when the payload omits shopImg; an explicit null in the JSON replaces
        /// it with null.
        /// </summary>
        [JsonProperty(PropertyName = "shopImg")]
        public string ShopImg { get; set; } = "Images/Car/icon_shop2";

        /// <summary>
        /// Gets or sets the brand id.
        /// </summary>
        /// <value>The brand id.</value>
        [JsonProperty(PropertyName = "brandId")]
        public string BrandId { get; set; }
        /// <summary>
        /// Gets or sets the shop id.
        /// </summary>
        /// <value>The shop id.</value>
        [JsonProperty(PropertyName = "shopId")]
        public string ShopId { get; set; }

        /// <summary>
        /// Gets or sets the car trading volume.
        /// </summary>
        /// <value>The car trading volume.</value>
        public string CarTradingVolume { get; set; }

        /// <summary>
        /// Gets the car describe.
        /// </summary>
        /// <value>The car describe.</value>
        public string CarDescribe
        {
            get
            {
                // Read-only and built from the inherited colour names with interior/exterior
                // labels; a null colour leaves its label followed by nothing.
                return $"内饰：{InnerColor}  外饰：{OutterColor}";
            }
        }

        /// <summary>
        /// Gets or sets the inner color identifier.
        /// </summary>
        /// <value>The inner color identifier.</value>
        [JsonProperty(PropertyName = "innerColorId")]
        public string innerColorId { get; set; }

        [JsonProperty(PropertyName = "outterColorId")]
        public string outterColorId { get; set; }

        /// <summary>
        /// The JSON key shopName binds to CarDealer, so renaming the property keeps the wire name.
        /// </summary>
        [JsonProperty(PropertyName = "shopName")]
        public string CarDealer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:Pelbelix.Models.FindCarResultItem"/> has car picture.
        /// </summary>
        /// <value><c>true</c> if has car picture; otherwise, <c>false</c>.</value>
        public bool HasCarPicture { get; set; }
    }
}
