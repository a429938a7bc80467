/*
 * Maps one entry of a JSON car listing, whose keys carry the h_car_ prefix, onto string properties
 * through Json.NET attribute names, so the C# names can differ from the wire names.
 */
using Newtonsoft.Json;

namespace Pelbelix
{
    /// <summary>
    /// Declared in the Pelbelix namespace rather than Pelbelix.Models.
    /// </summary>
    public class HotCar
    {
		[JsonProperty(PropertyName = "h_car_id")]
		public string CarId{ get; set; }


		[JsonProperty(PropertyName = "h_car_name")]
		public string Name{ get; set; }

		[JsonProperty(PropertyName = "h_car_img_url")]
		public string ImageUrl{ get; set; }

		[JsonProperty(PropertyName = "h_car_brand_id")]
		public string BrandId{ get; set; }

		[JsonProperty(PropertyName = "h_car_model_id")]
		public string ModelId{ get; set; }

		/// <summary>
		/// Price stays the raw string from the JSON, and no numeric parsing happens here.
		/// </summary>
		[JsonProperty(PropertyName = "h_car_price")]
		public string Price{ get; set; }

		[JsonProperty(PropertyName = "h_car_brand_name")]
		public string BrandName{ get; set; }

		[JsonProperty (PropertyName = "h_car_model_name")]
		public string ModelName {
			get;
			set;
		}
    }
}
