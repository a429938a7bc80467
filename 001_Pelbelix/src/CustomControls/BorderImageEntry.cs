/*
 * Extends the Forms text entry with three bindable values: a border color defaulting to gray, an
 * image name defaulting to "icon", and a flag defaulting to false. The class only stores these
 * values and draws nothing itself. Each wrapper property reads from and writes to its
 * BindableProperty, and skips the write when the new value equals the current one.
 */
using System;
using Xamarin.Forms;


namespace Pelbelix.CustomControls
{
	public class BorderImageEntry:Entry
	{
		public static readonly BindableProperty BorderColorProperty = BindableProperty.Create ("BorderColor",typeof(Color),typeof(BorderImageEntry),Color.Gray);
		public static readonly BindableProperty ImageNameProperty = BindableProperty.Create ("ImageName",typeof(string),typeof(BorderImageEntry),"icon");
		public static readonly BindableProperty HasImageProperty = BindableProperty.Create ("HasImage",typeof(bool),typeof(BorderImageEntry),false);
		public BorderImageEntry ()
		{
		}

		public Color BorderColor{
			get{ return (Color)GetValue (BorderColorProperty);}
			set{
				if (BorderColor == value) {
					return;
				}
				SetValue (BorderColorProperty, value);
				OnPropertyChanged (nameof(BorderColor));
			}
		}

		public string ImageName{
			get { return (string)GetValue (ImageNameProperty); }
			set {
				// Ordinal comparison, so names that differ only in letter case count as a change
				// and are stored.
				if (string.Equals(ImageName, value, StringComparison.Ordinal)) {
					return;
				}
				SetValue (ImageNameProperty, value);
				OnPropertyChanged (nameof(ImageName));
			}
		}
		public bool HasImage{
			get { return (bool)GetValue (HasImageProperty); }
			set {
				if (HasImage == value) {
					return;
				}
				SetValue (HasImageProperty, value);
				OnPropertyChanged (nameof(HasImage));
			}
		}
	}
}
