namespace Pelbelix.Views
{
    public partial class ReceiveGoodsAddressEditPage : BaseContentPage
    {
        public ReceiveGoodsAddressEditPage()
        {
            // Must run first so the XAML-declared controls exist before any handler uses them.
            InitializeComponent();
        }

        public async void LocationFocused(object sender, System.EventArgs e)
        {   
        }
    }
}
