/*
 * Holds one news item deserialized with Newtonsoft.Json, mapping the lowercase JSON keys onto
 * properties, some of which have different names, such as date to NewsDate.
 */
using Newtonsoft.Json;

namespace Pelbelix.Models
{
	public class News
	{
		public News ()
		{
		}

		[JsonProperty(PropertyName = "id")]
		public string Id { get; set; }

		[JsonProperty(PropertyName = "title")]
		public string Title{ get; set; }

		[JsonProperty(PropertyName = "date")]
		public string NewsDate{ get; set; }

		[JsonProperty(PropertyName = "imageUrl")]
		public string ImageSource{ get; set; }

		/// <summary>
		/// ShortDesc is filled from the JSON key spelled exactly "summery".
		/// </summary>
		[JsonProperty(PropertyName = "summery")]
		public string ShortDesc{ get; set; }

		[JsonProperty(PropertyName = "content")]
		public string Content{ get; set; }
	}
}
