/*
 * Creates a page whose interface comes entirely from its paired XAML markup.
 */
using Pelbelix.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelbelix.Views
{
    /// <summary>
    /// 修改密码页面
    /// </summary>
    public partial class ChangePasswordPage : BaseContentPage
    {
        public ChangePasswordPage()
        {
            // Without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
