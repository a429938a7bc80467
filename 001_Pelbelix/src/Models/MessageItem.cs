/*
 * Holds one message as read from JSON by Newtonsoft.Json, mapping the id, createTime, content and
 * isRead keys onto these properties.
 */
using Newtonsoft.Json;
namespace Pelbelix.Models
{
	public class MessageItem
	{
		public MessageItem ()
		{
		}
		[JsonProperty(PropertyName = "id")]
		public int MsgId{ get; set; }

		[JsonProperty(PropertyName = "createTime")]
		public string MsgDateTime{ get; set; }

		[JsonProperty(PropertyName = "content")]
		public string MsgDetail { get; set;}

		[JsonProperty(PropertyName = "isRead")]
		public int MsgIsReaded{ get; set;}
	}
}
