/*
 * Holds the fields of an order submission, each as a string.
 */
namespace Pelbelix.Models
{
    public class SubmitOrderItem
    {
        public SubmitOrderItem()
        {

        }

        /// <summary>
        /// Defaults to "1" when the caller never sets a count.
        /// </summary>
        public string counts { get; set; } = "1";

        public string code { get; set; }

        public string consigneeId { get; set; }

        public string payway { get; set; }

        public string isself { get; set; }

        public string remarks { get; set; }
    }
}
