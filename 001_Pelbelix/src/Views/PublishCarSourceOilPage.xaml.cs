/*
 * A Xamarin.Forms page built on BaseContentPage whose constructor only loads its XAML-defined
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Pelbelix.CustomControls;
using Pelbelix.ViewModels;
using Pelbelix.CustomControls;
using Pelbelix.Helpers;
using Pelbelix.Models;

namespace Pelbelix.Views
{
    /// <summary>
    /// 发布新车_消息源 机油
    /// </summary>
    public partial class PublishCarSourceOilPage : BaseContentPage
    {
        public PublishCarSourceOilPage()
        {
            // Loads the paired XAML markup, so named elements from it can be used only after this
            // call.
            InitializeComponent();
        }
    }
}
