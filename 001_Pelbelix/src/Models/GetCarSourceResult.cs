/*
 * Maps a JSON response to properties through JsonProperty names: goods_info, personAttr and
 * userAttrs.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Pelbelix.Models
{
    public class GetCarSourceResult
    {
        public GetCarSourceResult()
        {

        }

        [JsonProperty(PropertyName = "goods_info")]
        public CarSourceItem GoodInfo { get; set; }

        [JsonProperty(PropertyName = "personAttr")]
        public List<FactorItem> PersonAttrs { get; set; }

        /// <summary>
        /// Unlike personAttr, userAttrs is read as one string rather than a list.
        /// </summary>
        [JsonProperty(PropertyName = "userAttrs")]
        public string UserAttrs { get; set; }

    }
}
