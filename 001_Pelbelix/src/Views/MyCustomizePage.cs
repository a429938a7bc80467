/*
 * Builds a page in code with a three-tab filter strip stacked above a list, all bound by property
 * name to the page's BindingContext. Tab taps, row taps and rows scrolling into view are forwarded
 * as commands to the view model held in _viewModel. That field is refreshed whenever the binding
 * context changes, and the handlers read it only when they fire.
 */
using Pelbelix.CustomControls;
using Pelbelix.Converters;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.ViewModels;
using FFImageLoading.Forms;
using Xamarin.Forms;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms.Xaml;
using XLabs.Ioc;
using XLabs.Forms;

namespace Pelbelix.Views
{
    public partial class MyCustomizePage:BaseContentPage
    {
        const double DEFAULT_PADDING = 10;

        MyCustomizeViewModel _viewModel;

        /// <summary>
        /// Built in code like MySeekCarListPage: a three-tab strip above the list. Each tab tap
        /// sends its EnumCustomizeType value to CustomizeTypeSelectedCommand.
        /// </summary>
        public MyCustomizePage()
        {
            var grid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            // Hidden while a tab change is loading, so the tabs cannot be tapped again.
            grid.SetBinding(Grid.IsVisibleProperty, new Binding("IsBusy", BindingMode.OneWay, new NegateBooleanConverter()));
            // Tabs fill columns 0 to 2 of row 0. Each tab binds its text color and underline
            // visibility to its own pair of view-model properties, so the view model decides which
            // tab looks active.
            grid.Children.Add(CreateTab(MessageConstant.TEXT_ALL, "AllColor", "AllBoxShow", EnumCustomizeType.全部), 0, 0);
            grid.Children.Add(CreateTab(MessageConstant.TEXT_PENDING, "PendingColor", "PendingBoxShow", EnumCustomizeType.待审核), 1, 0);
            grid.Children.Add(CreateTab(MessageConstant.TEXT_PASSED, "PassedColor", "PassedBoxShow", EnumCustomizeType.已通过), 2, 0);

            var listView = new ListView() { ItemTemplate = CreateItemTemplate () };
            listView.SetBinding(ListView.ItemsSourceProperty, "MyCustomizeList");
            listView.ItemTapped += (sender, e) =>
            {
                _viewModel.SelectedCommand.Execute(e.Item);
                // Clearing the selection removes the row highlight after each tap; the tapped item
                // has already been passed to SelectedCommand.
                listView.SelectedItem = null;
            };
            listView.ItemAppearing += (sender, e) =>
            {
                // Each row that appears while scrolling is passed to ItemAppearingCommand; any use
                // of it is left to the view model.
                _viewModel.ItemAppearingCommand.Execute(e.Item);
            };

            var mainStack = new StackLayout
            {
                Children = { grid, listView },
                Spacing = DEFAULT_PADDING,
                Orientation = StackOrientation.Vertical,
            };
            this.Content = this.ConfigureViewWithLoadStatus(_viewModel, mainStack);
        }

        View CreateTab(string text, string colorPath, string boxPath, EnumCustomizeType type)
        {
            var label = new Label
            {
                Text = text,
                FontSize = Utility.SCREEN_SCALE * 12,
                Margin = new Thickness(0f, DEFAULT_PADDING, 0f, DEFAULT_PADDING),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };
            label.SetBinding(Label.TextColorProperty, colorPath);
            var box = new BoxView
            {
                Color = ColorConstant.THEME_BLUE,
                WidthRequest = Utility.SCREEN_WIDTH / 10,
                HeightRequest = Utility.SCREEN_SCALE * 2,
                Margin = new Thickness(0f, 0f, 0f, DEFAULT_PADDING),
                HorizontalOptions = LayoutOptions.Center,
            };
            box.SetBinding(BoxView.IsVisibleProperty, boxPath);
            var stack = new StackLayout { Children = { label, box }, Spacing = 0f, BackgroundColor = Color.White };
            // Each tab's command captures its own type argument, so the three tabs send different
            // values to the same command.
            stack.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => _viewModel.CustomizeTypeSelectedCommand.Execute(type)) });
            return stack;
        }

        /// <summary>
        /// The page factory binds the view model after the constructor, so the taps follow it.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The as-cast leaves _viewModel null if the context is of any other type.
            _viewModel = BindingContext as MyCustomizeViewModel;
        }

		//我的定制列表 item 模板
		static DataTemplate CreateItemTemplate ()
		{
			// The factory runs once per cell the list creates, giving each one a fresh
			// MyCustomizeItemViewCell.
			return new DataTemplate (() => {
				return new MyCustomizeItemViewCell ();
			});
		}
    }
}
