/*
 * Holds order confirmation data: address list, name-value pay types and the car being ordered.
 */
using System.Collections.Generic;

namespace Pelbelix.Models
{
    public class ConfirmOrder
    {
        public ConfirmOrder()
        {

        }
        public List<AddressItem> addressList { get; set; }

        public List<NameValueItem> paytypes { get; set; }

        public CarInfo goods { get; set; }
    }
}
