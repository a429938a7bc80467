/*
 * Plain pair of string properties, a name and its value.
 */
using Newtonsoft.Json;

namespace Pelbelix.Models
{
    public class NameValueItem
    {
        public string name { get; set; }

        public string value { get; set; }
    }
}
