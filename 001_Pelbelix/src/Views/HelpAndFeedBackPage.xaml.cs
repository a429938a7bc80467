/*
 * Simulates a placeholder on the feedback editor. When editing completes with no text, gray
 * placeholder text is written in; when the editor gains focus while showing that text, it is
 * cleared and the color is set back to black for typing.
 */
using Pelbelix.Helpers;
using System;
using Xamarin.Forms;

namespace Pelbelix.Views
{
    public partial class HelpAndFeedBackPage : BaseContentPage
    {
        public HelpAndFeedBackPage()
        {
            InitializeComponent();
        }
   
        public void EditorCompleted(Object sender, EventArgs e)
        {
            string textinEditor = feedbackeditor.Text;
            if(string.IsNullOrEmpty(textinEditor) || textinEditor == MessageConstant.TEXT_PLACEHOLDER_FEEDBACK)
            {
                feedbackeditor.Text = MessageConstant.TEXT_PLACEHOLDER_FEEDBACK;
                feedbackeditor.TextColor = ColorConstant.NAVBAR_BOTTOM_GRAY_TEXT;
            }
        }

        public void EditorFocused(object sender, EventArgs e)
        {
            string textinEditor = feedbackeditor.Text;
            // Only the exact placeholder string is cleared, so typed text that happens to match it
            // is erased too.
            if(textinEditor == MessageConstant.TEXT_PLACEHOLDER_FEEDBACK)
            {
                feedbackeditor.Text = "";
                feedbackeditor.TextColor = Color.Black;
            }
        }
    }
}
