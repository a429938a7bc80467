/*
 * Maps an article record from JSON and exposes Summary, a plain-text form of its content.
 */
using System;
using Newtonsoft.Json;
using System.Net;

namespace Pelbelix.Models
{
    public class WebItem
    {
        [JsonProperty (PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty (PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty (PropertyName = "content")]
        public string Content { get; set; }

        [JsonProperty (PropertyName = "img")]
        public string Image { get; set; }

        [JsonProperty (PropertyName = "createTime")]
        public string CreateTime { get; set; }

        public string Summary {
            get {
                // Null content becomes empty text first. HTML entities are then decoded, platform
                // newline sequences are removed and outer whitespace is trimmed, so "a&amp;b"
                // gives "a&b". Tags themselves are left in place.
                string des = System.Net.WebUtility.HtmlDecode (Content ?? string.Empty);
                des = des.Replace (Environment.NewLine, string.Empty);
                return des.Trim ();
            }
        }
    }
}
