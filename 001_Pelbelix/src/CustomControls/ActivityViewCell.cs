/*
 * Turns one News item into a list row: a white padded card with a cached image on the left and the
 * title, date and short description stacked on the right. The constructor builds the views once
 * and keeps them in fields. OnBindingContextChanged copies the bound item's values into those same
 * views, so a reused cell shows a new item without being rebuilt.
 */
using System;

using Xamarin.Forms;
using Pelbelix.Models;
using Pelbelix.Helpers;
using FFImageLoading.Forms;

namespace Pelbelix.CustomControls
{
	public class ActivityViewCell : ViewCell
	{
		public static readonly BindableProperty ItemSourceProperty = BindableProperty.Create(nameof(ItemSource), typeof(News), typeof(ActivityViewCell), null, propertyChanged: null);

		public News ItemSource
		{
			get { return (News)GetValue(ItemSourceProperty); }
			set
			{
				// Assigning the same reference returns early, so no change notification is raised.
				if (ItemSource == value)
					return;
				SetValue(ItemSourceProperty, value);
				OnPropertyChanged(nameof(ItemSource));
			}
		}

		CachedImage _image;
		Label _title;
		Label _date;
		Label _desc;


		public ActivityViewCell()
		{
			// Columns split the width 2:3, so the image gets 40% and the text 60%. Rows split the
			// height 1:1:3, so title and date get 20% each and the description 60%.
			Grid grid = new Grid
			{
				RowSpacing = 0,
				ColumnSpacing = 15,
				HeightRequest = SizeConstant.NEWS_LIST_IMAGE_HEIGHT,
				BackgroundColor = Color.White,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
				},
				RowDefinitions =
				{
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
					new RowDefinition { Height = new GridLength(3, GridUnitType.Star) }
				}
			};

			_image = new CachedImage
			{
				Aspect = Aspect.AspectFill,
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.Fill,
				CacheDuration = TimeSpan.FromDays(SizeConstant.CACHE_DAY_NUM),
				DownsampleToViewSize = true
			};
			grid.Children.Add(_image, 0, 0);
			// Spanning all three rows lets the image fill the whole height of the left column.
			Grid.SetRowSpan(_image, 3);

			_title = new Label
			{
				TextColor = ColorConstant.THEME_BLACK_TEXT_COLOR,
				FontSize = SizeConstant.FONT_TITLE_SIZE
			};

			_date = new Label
			{
				TextColor = ColorConstant.THEME_BLACK_TEXT_COLOR,
				FontSize = 10
			};

			_desc = new Label
			{
				TextColor = ColorConstant.THEME_GRAY_TEXT_COLOR,
				FontSize = 13
			};
			grid.Children.Add(_title, 1, 0);
			grid.Children.Add(_date, 1, 1);
			grid.Children.Add(_desc, 1, 2);

			StackLayout layout = new StackLayout
			{
				Padding = new Thickness(15, 5, 15, 5),
				BackgroundColor = Color.White,
				Orientation = StackOrientation.Vertical,
				Spacing = 0,
				HeightRequest = SizeConstant.NEWS_LIST_HEIGHT,
				Children = {
					grid
				}
			};

			View = layout;
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			// When the context is null or not a News, the views keep whatever the previous item
			// put in them.
			var item = BindingContext as News;
			if (item != null)
			{
				_image.Source = item.ImageSource;
				_title.Text = item.Title;
				_date.Text = item.NewsDate;
				_desc.Text = item.ShortDesc;
			}
		}
	}
}
