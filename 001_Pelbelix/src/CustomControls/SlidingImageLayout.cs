/*
 * Builds a horizontal strip of views, one per item in ItemsSource made from ItemTemplate, as the
 * scrolled content of the inherited SlidingViewLayout. It also keeps the chosen item and the panel
 * index in step. Changing the template or the source rebuilds the strip. Setting SelectedItem
 * moves SelectedIndex to that item's 1-based position, and a change of SelectedIndex sets
 * SelectedItem back.
 */
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace Pelbelix.CustomControls
{
	/// <summary>
	/// Slides through ItemsSource, one view made from ItemTemplate per item. SelectedItem follows
	/// SelectedIndex (from 1) and the other way round.
	/// </summary>
	public class SlidingImageLayout : SlidingViewLayout
	{
		public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create (
			"ItemTemplate", typeof(DataTemplate), typeof(SlidingImageLayout), null,
			propertyChanged: (bindable, oldValue, newValue) => ((SlidingImageLayout)bindable).Fill ());

		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create (
			"ItemsSource", typeof(IEnumerable), typeof(SlidingImageLayout), null,
			propertyChanged: (bindable, oldValue, newValue) => ((SlidingImageLayout)bindable).Fill ());

		public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create (
			"SelectedItem", typeof(object), typeof(SlidingImageLayout), null, BindingMode.TwoWay,
			propertyChanged: (bindable, oldValue, newValue) => ((SlidingImageLayout)bindable).SelectItem ());

		public DataTemplate ItemTemplate {
			get { return (DataTemplate)GetValue (ItemTemplateProperty); }
			set { SetValue (ItemTemplateProperty, value); }
		}

		public IEnumerable ItemsSource {
			get { return (IEnumerable)GetValue (ItemsSourceProperty); }
			set { SetValue (ItemsSourceProperty, value); }
		}

		public object SelectedItem {
			get { return GetValue (SelectedItemProperty); }
			set { SetValue (SelectedItemProperty, value); }
		}

		void Fill ()
		{
			// Both the template and the source must be set before anything is built; until then
			// the old Content stays as it was.
			if (ItemTemplate == null || ItemsSource == null)
				return;
			var panels = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
			foreach (var item in ItemsSource) {
				// The template's root must be a View, or this cast throws.
				var view = (View)ItemTemplate.CreateContent ();
				view.BindingContext = item;
				panels.Children.Add (view);
			}
			Content = panels;
			// Reselects after rebuilding, so a SelectedItem set before the source arrived still
			// picks its panel.
			SelectItem ();
		}

		void SelectItem ()
		{
			// IndexOf compares with Equals. For example, the third item gives index 2 and
			// SelectedIndex 3. An item not in the list gives -1, which leaves SelectedIndex
			// unchanged.
			var index = ItemsSource == null ? -1 : ItemsSource.Cast<object> ().ToList ().IndexOf (SelectedItem);
			if (index >= 0)
				SelectedIndex = index + 1;
		}

		protected override void OnPropertyChanged (string propertyName = null)
		{
			base.OnPropertyChanged (propertyName);
			// SelectedIndex 3 picks element 2, and an index outside the list sets SelectedItem to
			// null. Setting it runs SelectItem, which writes back the same index, so the round
			// trip raises no further change.
			if (propertyName == SelectedIndexProperty.PropertyName && ItemsSource != null)
				SelectedItem = ItemsSource.Cast<object> ().ElementAtOrDefault (SelectedIndex - 1);
		}
	}
}
