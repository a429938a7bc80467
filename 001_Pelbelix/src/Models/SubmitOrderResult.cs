/*
 * Maps a JSON response to properties, binding each camel-case key through its JsonProperty name.
 * All eight values are read as strings, including OrderNo and OrderEarnest.
 */
using Newtonsoft.Json;

namespace Pelbelix.Models
{
    public class SubmitOrderResult
    {

        public SubmitOrderResult()
        {

        }
        [JsonProperty(PropertyName = "phone")]
        public string Phone { get; set; }
        [JsonProperty(PropertyName = "qqNo")]
        public string QQNo { get; set; }

        [JsonProperty(PropertyName = "bankName")]
        public string BankName { get; set; }

        [JsonProperty(PropertyName = "cardNo")]
        public string CardNo { get; set; }

        [JsonProperty(PropertyName = "orderNo")]
        public string OrderNo { get; set; }

        /// <summary>
        /// Kept as a string, so any arithmetic on it needs the caller to parse it first.
        /// </summary>
        [JsonProperty(PropertyName = "orderEarnest")]
        public string OrderEarnest { get; set; }

        [JsonProperty(PropertyName = "orderDetailUrl")]
        public string OrderDetailUrl { get; set; }

        [JsonProperty(PropertyName = "platformName")]
        public string PlatformName { get; set; }

    }
}
