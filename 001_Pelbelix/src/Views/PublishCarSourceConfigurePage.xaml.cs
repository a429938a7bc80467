/*
 * Fakes a placeholder on otherRequireEditor: the completed handler puts the placeholder text back
 * in gray when the editor is left empty, and the focus handler clears it and turns the text black.
 */
using Pelbelix.CustomControls;
using Pelbelix.Helpers;
using System;
using Xamarin.Forms;

namespace Pelbelix.Views
{
    public partial class PublishCarSourceConfigurePage : BaseContentPage
    {
        public PublishCarSourceConfigurePage()
        {
            InitializeComponent();
        }

        public void EditorCompleted(object sender, EventArgs e)
        {
            var currentText = otherRequireEditor.Text;
            // If the text already equals the placeholder, it is set again so the gray color is
            // applied.
            if (string.IsNullOrEmpty(currentText) || currentText == MessageConstant.TEXT_PLACEHOLDER_OTHER_CONDITION)
            {
                otherRequireEditor.Text = MessageConstant.TEXT_PLACEHOLDER_OTHER_CONDITION;
                otherRequireEditor.TextColor = ColorConstant.NAVBAR_BOTTOM_GRAY_TEXT;
            }
        }

        public void EditorFocused(object sender, EventArgs e)
        {
            var currentText = otherRequireEditor.Text;
            // Only exact placeholder text is cleared, so user input stays.
            if (currentText == MessageConstant.TEXT_PLACEHOLDER_OTHER_CONDITION)
            {
                otherRequireEditor.Text = string.Empty;
                otherRequireEditor.TextColor = Color.Black;
            }

        }

    }
}
