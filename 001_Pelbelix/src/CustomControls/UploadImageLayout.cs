/*
 * Renders a photo upload area: a red hint label above a three-column grid of thumbnails from the
 * bound ImageGallery collection. A plus tile follows the thumbnails while fewer than six are
 * shown. Setting ItemSource rebuilds every child through ReloadImages. Tapping a thumbnail runs
 * EditImageCommand with that photo's zero-based index, and tapping the plus tile runs
 * AddImageCommand with no parameter. Both commands are checked for null and CanExecute(null) at
 * tap time, so they may be bound after the layout has been built.
 */
using System;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Pelbelix.Models;
using Pelbelix.Helpers;
using FFImageLoading.Forms;
using System.Windows.Input;
using System.IO;
using ExifLib;

namespace Pelbelix.CustomControls
{
	public class UploadImageLayout : StackLayout
	{
		public static readonly BindableProperty AddImageCommandProperty = 
			BindableProperty.Create<UploadImageLayout, ICommand>(p => p.AddImageCommand, null, BindingMode.OneWay);

		public static readonly BindableProperty EditImageCommandProperty =
			BindableProperty.Create<UploadImageLayout, ICommand>(p => p.EditImageCommand, null, BindingMode.OneWay);

		/// <summary>
		/// The callback rebuilds only when a different collection is set; items added to or removed
		/// from the same collection do not trigger a rebuild.
		/// </summary>
		public static readonly BindableProperty ItemSourceProperty =
			BindableProperty.Create<UploadImageLayout, ObservableCollection<ImageGallery>> (p => p.ItemSource, null, 
				BindingMode.TwoWay, null, 
				(bindable, oldValue, newValue) => ((UploadImageLayout)bindable).ReloadImages ());

		public UploadImageLayout()
		{
			Padding = new Thickness (0, 5, 0, 0);
			WidthRequest = Utility.SCREEN_WIDTH;
			Spacing = 0;
			Orientation = StackOrientation.Vertical;
			BackgroundColor = Color.Transparent;
		}

		public ICommand AddImageCommand
		{
			get { return ((ICommand)GetValue (AddImageCommandProperty)); }
			set
			{
				if (AddImageCommand == value)
					return;

				SetValue (AddImageCommandProperty, value);
				OnPropertyChanged ("AddImageCommand");
			}
		}

		public ICommand EditImageCommand {
			get { return ((ICommand)GetValue (EditImageCommandProperty)); }
			set
			{
				if (EditImageCommand == value)
					return;

				SetValue (EditImageCommandProperty, value);
				OnPropertyChanged ("EditImageCommand");
			}
		}

		public ObservableCollection<ImageGallery> ItemSource
		{
			get { return ((ObservableCollection<ImageGallery>)GetValue (ItemSourceProperty)); }
			set
			{
				if (ItemSource == value)
					return;

				SetValue (ItemSourceProperty, value);
				OnPropertyChanged ("ItemSource");
			}
		}

		/// <summary>
		/// Three cells share the width left after 40 units, which is 15 + 15 padding plus two
		/// 10-unit gaps; for example, a 360-wide screen gives (360 - 40) / 3 ≈ 106.7.
		/// </summary>
		public double ImageCellWidth
		{
			get { return (Utility.SCREEN_WIDTH - 40) / 3; }
		}

		/// <summary>
		/// Cells keep a 3:2 landscape ratio, so a 106.7-wide cell is about 71.1 high.
		/// </summary>
		public double ImageCellHeight
		{
			get { return ImageCellWidth * 2 / 3; }
		}

		private void ReloadImages() {
			// Drops the previous hint and grid so that repeated reloads do not stack copies.
			this.Children.Clear ();

			Label help = new Label {
				Text="您最多可以上传六张图片，第一张为默认图片！",
				TextColor=Color.Red,
				FontSize=13,
				HorizontalOptions=LayoutOptions.CenterAndExpand,
				VerticalOptions=LayoutOptions.Start
			};

			this.Children.Add (help);

			var grid = new Grid {
				RowSpacing = 10,
				ColumnSpacing = 10,
				IsClippedToBounds = true,
				Padding=new Thickness(15, 15, 15, 15),

				ColumnDefinitions = {
					new ColumnDefinition{Width=new GridLength(1, GridUnitType.Star)},
					new ColumnDefinition{Width=new GridLength(1, GridUnitType.Star)},
					new ColumnDefinition{Width=new GridLength(1, GridUnitType.Star)},
				}
			};

			// This is ceiling division. 0 photos give 0 rows, 3 give 1 and 4 give 2. A null
			// ItemSource counts as no photos.
			var items = ItemSource ?? new ObservableCollection<ImageGallery> ();
			int maxRowIndex = (items.Count + 3 - 1) / 3;

			for (int i = 0; i < maxRowIndex; i++)
				grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (ImageCellHeight, GridUnitType.Absolute) });

			int count = 0;
			foreach (var item in items) {
				var image = new CachedImage() {
					CacheDuration=TimeSpan.FromDays(SizeConstant.CACHE_DAY_NUM),
					DownsampleToViewSize=true,
					Source=item.ImagePath,
					Aspect=Aspect.Fill,
					VerticalOptions=LayoutOptions.Fill,
					HorizontalOptions=LayoutOptions.Fill,
					WidthRequest=ImageCellWidth,
					HeightRequest=ImageCellHeight
				};

				// The shared counter is copied so that each tap handler keeps its own index
				// instead of the counter's final value.
				int index = count;
				image.GestureRecognizers.Add (new TapGestureRecognizer {
					Command = new Command (() => {
						if (EditImageCommand != null && EditImageCommand.CanExecute (null)) {
							EditImageCommand.Execute(index);
						}
					})
				});

				// Fills row by row; the fifth photo (count 4) lands in column 1, row 1.
				grid.Children.Add (image, count % 3, count / 3); 
				count ++;
			}

			// 添加加号按钮
			if (count < 6) {
				// The plus tile takes the next free slot after the photos; with 2 photos it sits
				// in column 2, row 0, and at six or more it is left out.
				var plusImage = new Image () {
					Source = "Images/Publish/icon_plus",
					VerticalOptions=LayoutOptions.Fill,
					HorizontalOptions=LayoutOptions.Fill,
					WidthRequest=ImageCellWidth,
					HeightRequest=ImageCellHeight
				};

				plusImage.GestureRecognizers.Add (new TapGestureRecognizer {
					Command = new Command (() => {
						if (AddImageCommand != null && AddImageCommand.CanExecute (null))
							AddImageCommand.Execute (null);
					})
				});

				grid.Children.Add (plusImage, count % 3, count / 3); 

			}

			this.Children.Add (grid);
		}



	}
}
