// Stand-in for the XLabs Forms controls (XLabs.Forms.Controls), which NuGet here doesn't serve.
using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    /// <summary>
    /// An Entry with the extra settings the pages give it; alignment and placeholder colour map onto Entry's own.
    /// </summary>
    public class ExtendedEntry : Entry
    {
        /// <summary>
        /// Whether the platform renderer draws the entry's border.
        /// </summary>
        public bool HasBorder { get; set; } = true;

        public TextAlignment XAlign
        {
            get { return HorizontalTextAlignment; }
            set { HorizontalTextAlignment = value; }
        }

        public Color PlaceholderTextColor
        {
            get { return PlaceholderColor; }
            set { PlaceholderColor = value; }
        }
    }
}
