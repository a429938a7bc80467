/*
 * Broadcasts the redirect-to-login message through MessagingCenter to any subscriber.
 */
using Xamarin.Forms;
using Pelbelix.Helpers;

namespace Pelbelix.NetWork
{
	public class RedirectClass
	{
		public RedirectClass()
		{
		}

		public void SendMessage()
		{
			MessagingCenter.Send<RedirectClass>(this, MessageConstant.MSG_ID_REDIRECT_TO_LOGIN);
		}
	}
}
