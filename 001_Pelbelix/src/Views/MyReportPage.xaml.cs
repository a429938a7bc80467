using System;

using Xamarin.Forms;
using Pelbelix.Helpers;

namespace Pelbelix.Views
{
	public partial class MyReportPage : BaseContentPage
	{
        public MyReportPage()
        {
            InitializeComponent();

        }

		/// <summary>
		/// When the editor is left empty or still holds the placeholder, the placeholder is put
		/// back in gray so it reads as a hint rather than as entered text.
		/// </summary>
		public void EditorCompleted (object sender, EventArgs e) {
			string text = reportEditor.Text;
			if (string.IsNullOrEmpty (text) || text == MessageConstant.TEXT_PLACEHOLDER_REPORT) {
				reportEditor.Text = MessageConstant.TEXT_PLACEHOLDER_REPORT;
				reportEditor.TextColor = ColorConstant.NAVBAR_BOTTOM_GRAY_TEXT;
			}
		}

		public void EditorFocused (object sender, EventArgs e) {
			string text = reportEditor.Text;
			// Only the exact placeholder is cleared, so text the user typed survives refocusing
			// and starts in black.
			if (text == MessageConstant.TEXT_PLACEHOLDER_REPORT) {
				reportEditor.Text = string.Empty;
				reportEditor.TextColor = Color.Black;
			}
		}
    }
}
