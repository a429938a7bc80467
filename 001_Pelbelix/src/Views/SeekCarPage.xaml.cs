/*
 * Fakes placeholder text in the editor: the prompt shows in gray when editing ends with nothing
 * typed, and focusing the editor clears it for black input.
 */
using System;
using Xamarin.Forms;
using Pelbelix.Helpers;

namespace Pelbelix.Views
{
	public partial class SeekCarPage : BaseContentPage
	{
		public SeekCarPage ()
		{
			InitializeComponent ();
		}

		public void EditorCompleted (object sender, EventArgs e)
		{
			string text = otherRequireEditor.Text;
			if (string.IsNullOrEmpty (text) || text == MessageConstant.TEXT_PLACEHOLDER_OTHER_SEEK_CAR_CONDITION) {
				otherRequireEditor.Text = MessageConstant.TEXT_PLACEHOLDER_OTHER_SEEK_CAR_CONDITION;
				otherRequireEditor.TextColor = ColorConstant.NAVBAR_BOTTOM_GRAY_TEXT;
			}
		}

		public void EditorFocused(object sender, EventArgs e)
		{
			string text = otherRequireEditor.Text;
			// Only the exact prompt is cleared, so text the user typed survives refocusing.
			if (text == MessageConstant.TEXT_PLACEHOLDER_OTHER_SEEK_CAR_CONDITION) {
				otherRequireEditor.Text = string.Empty;
				otherRequireEditor.TextColor = Color.Black;
			}
		}
	}
}
