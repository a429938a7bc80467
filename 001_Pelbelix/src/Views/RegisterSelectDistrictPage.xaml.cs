/*
 * Page whose constructor only builds the layout declared in its XAML markup.
 */
using Xamarin.Forms;
using System.Net.Http;
using Newtonsoft.Json;

using Pelbelix.Services;
using Pelbelix.Helpers;
using Pelbelix.Views;
using Pelbelix.Models;

namespace Pelbelix.Views
{
    public partial class RegisterSelectDistrictPage : BaseContentPage
    {
        public RegisterSelectDistrictPage()
        {
            // Creates the XAML-declared elements, so it must run before any code uses them.
            InitializeComponent();
        }
    }
}
