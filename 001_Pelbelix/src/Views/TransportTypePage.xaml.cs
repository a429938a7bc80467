/*
 * Code-behind for a Xamarin.Forms page that only builds its XAML-declared layout when constructed.
 */
using Xamarin.Forms;
using System.Net.Http;
using ImageCircle.Forms.Plugin.Abstractions;
using Plugin.Connectivity;
using Pelbelix.CustomControls;
using Pelbelix.NetWork;
using Pelbelix.Helpers;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using Pelbelix.Models;
namespace Pelbelix.Views
{
    public partial class TransportTypePage : BaseContentPage 
	{

        public TransportTypePage() 
		{
			// Builds the controls declared in XAML, so any code using named elements must come
			// after this call.
			InitializeComponent ();


		}

    }
}
