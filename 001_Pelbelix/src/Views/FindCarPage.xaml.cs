/*
 * Fakes a gray placeholder in the other-requirements editor: focusing removes the placeholder text
 * and turns the text black, and completing with nothing typed puts it back.
 */
using Newtonsoft.Json;
using System;
using Xamarin.Forms;
using Pelbelix.Helpers;
using Xamarin.Forms.Xaml;

namespace Pelbelix.Views
{
	public partial class FindCarPage : BaseContentPage
	{
    public FindCarPage ()
		{
			InitializeComponent ();
		}

    public void EditorCompleted (object sender, EventArgs e)
    {
      var text = otherRequireEditor.Text;
      // Placeholder text counts as empty here, so completing again without typing keeps it gray.
      if (String.IsNullOrEmpty (text) || text == MessageConstant.TEXT_PLACEHOLDER_OTHER_CONDITION) {
        otherRequireEditor.Text = MessageConstant.TEXT_PLACEHOLDER_OTHER_CONDITION;
        otherRequireEditor.TextColor = ColorConstant.NAVBAR_BOTTOM_GRAY_TEXT;
      }
    }

    public void EditorFocused (object sender, EventArgs e)
    {
      var text = otherRequireEditor.Text;
      // Only the exact placeholder is cleared, so typed text survives refocusing.
      if (text == MessageConstant.TEXT_PLACEHOLDER_OTHER_CONDITION) {
        otherRequireEditor.Text = string.Empty;
        otherRequireEditor.TextColor = Color.Black;
      }
    }
	}
}
