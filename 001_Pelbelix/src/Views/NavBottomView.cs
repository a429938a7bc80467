/*
 * Draws a bottom navigation bar from a list of NavBottomViewModel items, giving each item an
 * equal-width grid column with an image above its title. Assigning ItemSource adds the columns,
 * one row and one cell per item, and colors the selected item's title. Unselected cells get a tap
 * handler that works on the Navigation stack. The two home entries pop to the root. Other entries
 * push a page built by ViewFactory and may then remove the page at index 1, so the stack keeps
 * only the root and the new page.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Pelbelix.ViewModels;
using System.Collections;
using Pelbelix.Helpers;
using XLabs.Forms.Mvvm;
using Pelbelix.Models;

namespace Pelbelix.Views
{
    public class NavBottomView : ContentView
    {
        /// <summary>
        /// Single grid used as the view's Content. ItemSource adds columns, rows and cells to it,
        /// and nothing in this class removes them.
        /// </summary>
        Grid bottomGrid;

        public NavBottomView()
        {
            bottomGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            bottomGrid.RowSpacing = 0;
		    bottomGrid.ColumnSpacing = 0;
            this.Content = bottomGrid;
        }

        #region ItemSource: Store the ItemSource
        /// <summary>
        /// Two-way bindable property whose change callback passes the new list to the ItemSource
        /// setter.
        /// </summary>
        public static readonly BindableProperty ItemSourceProperty =
				BindableProperty.Create<NavBottomView, IList<NavBottomViewModel>> (nav => nav.ItemSource, default(IList<NavBottomViewModel>), BindingMode.TwoWay, null, null, (BindableObject bindable, IList<NavBottomViewModel> oldvalue, IList<NavBottomViewModel>  newValue) => {
					var nav = (NavBottomView)bindable;
					nav.ItemSource = newValue;
                });

        public IList<NavBottomViewModel> ItemSource
        {
            get => (IList<NavBottomViewModel>)GetValue(ItemSourceProperty);
            set
            {
                // Returns when the stored list is the same reference, so assigning it again adds
                // no cells a second time. A null list that differs from the stored one reaches
                // value.Count below and throws.
                if (ItemSource == value) return;
                SetValue(ItemSourceProperty, value);

                // i counts the columns to add, and j is the column index of the next cell.
                var i = 0;
                var j = 0;
                //Add the column of the Grid
                for (; i < value.Count; i++)
                {
                    // Each column has a star width of 1, so the bar splits evenly. For example,
                    // four items give each column a quarter of the width.
                    bottomGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                }

				//Add the first row
				bottomGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                foreach (var model in value)
                {
                    // The selected item's title uses THEME_BLUE, and the others use the gray text
                    // color.
                    var label = new Label { Text = model.Title, TextColor = model.IsSelected ? ColorConstant.THEME_BLUE: ColorConstant.NAVBAR_BOTTOM_GRAY_TEXT, FontSize = 12, 
                        VerticalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Center };
                    var image = new Image { Source = model.ImageSource, WidthRequest = 22, HeightRequest = 22, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Aspect = Aspect.Fill };
                    var sl = new StackLayout
                    {
						Orientation = StackOrientation.Vertical,
						HorizontalOptions = LayoutOptions.Center,
						VerticalOptions = LayoutOptions.Center,
						Children = { image,label},
						WidthRequest = 50,
						HeightRequest = 40
                    };                 


                    // Only unselected items get a tap recognizer, so tapping the current page's
                    // item does nothing.
                    if (!model.IsSelected)
                    {
                        var tapGuesture = new TapGestureRecognizer();
						tapGuesture.Tapped += async (sender, e) =>
						{
                            switch(model.NavPage)
                            {
                                // Both home entries pop to the root page without animation.
                                case EnumPage.BuyerHomePage:
                                    await Navigation.PopToRootAsync(false);
                                    break;
                                case EnumPage.SellerHomePage:
                                    await Navigation.PopToRootAsync(false);
                                    break;
                                case EnumPage.FindCarPage:
                                    // Pushes the page that ViewFactory builds from the view-model
                                    // and page types, without animation.
                                    await Navigation.PushAsync((Page)ViewFactory.CreatePage<FindCarViewModel, FindCarPage>(), false);
                                    // A count of 3 means the root, an earlier tab page and the new
                                    // page. For example, [Root, FindCar] followed by a tap on
                                    // Service becomes [Root, FindCar, Service] and then [Root,
                                    // Service]. Starting from the root alone, the count is 2 and
                                    // nothing is removed. Each push below repeats this step.
                                    if(Navigation.NavigationStack.Count == 3)
                                    {
                                        Navigation.RemovePage(Navigation.NavigationStack[1]);
                                    }
                                    break;
                                case EnumPage.ServicePage:
                                    await Navigation.PushAsync((Page)ViewFactory.CreatePage<ServiceViewModel, ServicePage>(), false);
                                    if (Navigation.NavigationStack.Count == 3)
                                    {
                                        Navigation.RemovePage(Navigation.NavigationStack[1]);
                                    }
                                    break;
                                case EnumPage.OverseasStoragePage:
                                    await Navigation.PushAsync((Page)ViewFactory.CreatePage<OverseasStorageViewModel, OverseasStoragePage>(), false);
                                    if (Navigation.NavigationStack.Count == 3)
                                    {
                                        Navigation.RemovePage(Navigation.NavigationStack[1]);
                                    }
                                    break;
                                case EnumPage.CarNewsPage:
                                    await Navigation.PushAsync((Page)ViewFactory.CreatePage<CarNewsViewModel, CarNewsPage>(), false);
                                    if (Navigation.NavigationStack.Count == 3)
                                    {
                                        Navigation.RemovePage(Navigation.NavigationStack[1]);
                                    }
                                    break;
                                case EnumPage.MyAccountPage:
                                    await Navigation.PushAsync((Page)ViewFactory.CreatePage<MyAccountViewModel, MyAccountPage>(), false);
                                    if (Navigation.NavigationStack.Count == 3)
                                    {
                                        Navigation.RemovePage(Navigation.NavigationStack[1]);
                                    }
                                    break;
                            }                           
						};
						sl.GestureRecognizers.Add(tapGuesture);
                    }
                    // Places the cell in column j of row 0. j advances once per item, so the cells
                    // follow the list order.
                    bottomGrid.Children.Add(sl, j, 0);
                    j++;
                }

                // Raises the ItemSource change notification after the cells have been added.
                OnPropertyChanged("ItemSource");
			}

        }
		#endregion
    }
}
