using Xamarin.Forms;

namespace Pelbelix.CustomControls
{
	/// <summary>
	/// A horizontal ScrollView that shows one screen-wide panel at a time. SelectedIndex counts the
	/// panels from 1; the Android renderer scrolls to it and sets it when a swipe snaps.
	/// </summary>
	public class SlidingViewLayout : ScrollView
	{
		public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create (
			"SelectedIndex", typeof(int), typeof(SlidingViewLayout), 1, BindingMode.TwoWay);

		public SlidingViewLayout ()
		{
			Orientation = ScrollOrientation.Horizontal;
		}

		public int SelectedIndex {
			get { return (int)GetValue (SelectedIndexProperty); }
			set { SetValue (SelectedIndexProperty, value); }
		}
	}
}
