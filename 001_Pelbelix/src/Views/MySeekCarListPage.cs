/*
 * Builds a list page with three tappable filter tabs above a list and an empty-state label, all
 * bound to a MySeekCarListViewModel created in the constructor. Each tab is a label plus a thin
 * underline box whose text color and visibility come from view-model properties. A tap sends the
 * tab's EnumCustomizeType value to CustomizeTypeSelectedCommand. List taps and appearing rows are
 * forwarded to the view model's other commands through the _viewModel field.
 * OnBindingContextChanged keeps that field in step with whatever context is later assigned.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

using Pelbelix.Models;
using Pelbelix.Helpers;
using Pelbelix.ViewModels;
using Pelbelix.CustomControls;
using Pelbelix.Converters;

namespace Pelbelix.Views
{
    public partial class MySeekCarListPage : BaseContentPage
    {
        /// <summary>
        /// Used as the vertical margin around each tab label, the gap under each underline, and the
        /// spacing between the tab row, the list and the empty label.
        /// </summary>
        const double DEFAULT_PADDING = 10;

        /// <summary>
        /// Read by the tap and list-event lambdas only when they fire, so whatever object is held
        /// at that moment is the one that receives the command.
        /// </summary>
        MySeekCarListViewModel _viewModel;

        public MySeekCarListPage()
        {
            // The context is set before any binding is created, so each SetBinding below resolves
            // against this view model at once.
            this.BindingContext = _viewModel = new MySeekCarListViewModel();

            var grid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            // The binding on the next line replaces this value once it resolves: IsBusy true gives
            // false through the negating converter, so the tab row is hidden while the view model
            // is busy.
            grid.IsVisible = false;
            grid.SetBinding(Grid.IsVisibleProperty, new Binding("IsBusy", BindingMode.OneWay, new NegateBooleanConverter()));
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // With a screen width of 360, each of the three labels asks for 120, filling one star
            // column each; the font is 12 scaled by SCREEN_SCALE.
            var all = new Label
            {
                Text = MessageConstant.TEXT_ALL,
                WidthRequest = Utility.SCREEN_WIDTH / 3,
                FontSize = Utility.SCREEN_SCALE * 12,
                Margin = new Thickness(0f, DEFAULT_PADDING, 0f, DEFAULT_PADDING),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };
            all.SetBinding<MySeekCarListViewModel>(Label.TextColorProperty, vm => vm.AllColor);
            // The underline asks for a tenth of the screen width (36 on a 360-wide screen) and 2
            // times SCREEN_SCALE in height, centered under the label.
            var allBox = new BoxView
            {
                Color = ColorConstant.THEME_BLUE,
                WidthRequest = Utility.SCREEN_WIDTH / 10,
                HeightRequest = Utility.SCREEN_SCALE * 2,
                Margin = new Thickness(0f, 0f, 0f, DEFAULT_PADDING),
                HorizontalOptions = LayoutOptions.Center,
            };
            allBox.SetBinding(BoxView.IsVisibleProperty, "AllBoxShow");
            // The gesture sits on the whole stack, so a tap on either the label or the underline
            // selects the tab.
            var allTap = new TapGestureRecognizer();
            allTap.Command = new Command(() =>
                {
                    // Only the enum value is sent; the color and AllBoxShow updates that mark the
                    // active tab come back through the bindings above.
                    _viewModel.CustomizeTypeSelectedCommand.Execute(EnumCustomizeType.全部);
                });
            var allStack = new StackLayout
            {
                Children = { all, allBox },
                Spacing = 0f,
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Vertical
            };
            allStack.GestureRecognizers.Add(allTap);
            grid.Children.Add(allStack, 0, 0);

            var pending = new Label
            {
                Text = MessageConstant.TEXT_PENDING,
                WidthRequest = Utility.SCREEN_WIDTH / 3,
                FontSize = Utility.SCREEN_SCALE * 12,
                Margin = new Thickness(0f, DEFAULT_PADDING, 0f, DEFAULT_PADDING),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };
            pending.SetBinding<MySeekCarListViewModel>(Label.TextColorProperty, vm => vm.PendingColor);
            var pendingBox = new BoxView
            {
                Color = ColorConstant.THEME_BLUE,
                WidthRequest = Utility.SCREEN_WIDTH / 10,
                HeightRequest = Utility.SCREEN_SCALE * 2,
                Margin = new Thickness(0f, 0f, 0f, DEFAULT_PADDING),
                HorizontalOptions = LayoutOptions.Center,
            };
            pendingBox.SetBinding(BoxView.IsVisibleProperty, "PendingBoxShow");
            var pendingTap = new TapGestureRecognizer();
            pendingTap.Command = new Command(() =>
                {
                    // Same pattern as the first tab, sending EnumCustomizeType.待审核 for the middle
                    // column.
                    _viewModel.CustomizeTypeSelectedCommand.Execute(EnumCustomizeType.待审核);
                });
            var pendingStack = new StackLayout
            {
                Children = { pending, pendingBox },
                Spacing = 0f,
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Vertical
            };
            pendingStack.GestureRecognizers.Add(pendingTap);
            grid.Children.Add(pendingStack, 1, 0);

            var passed = new Label
            {
                Text = MessageConstant.TEXT_PASSED,
                WidthRequest = Utility.SCREEN_WIDTH / 3,
                FontSize = Utility.SCREEN_SCALE * 12,
                Margin = new Thickness(0f, DEFAULT_PADDING, 0f, DEFAULT_PADDING),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };
            passed.SetBinding<MySeekCarListViewModel>(Label.TextColorProperty, vm => vm.PassedColor);
            var passedBox = new BoxView
            {
                Color = ColorConstant.THEME_BLUE,
                WidthRequest = Utility.SCREEN_WIDTH / 10,
                HeightRequest = Utility.SCREEN_SCALE * 2,
                Margin = new Thickness(0f, 0f, 0f, DEFAULT_PADDING),
                HorizontalOptions = LayoutOptions.Center,
            };
            passedBox.SetBinding(BoxView.IsVisibleProperty, "PassedBoxShow");
            var passedTap = new TapGestureRecognizer();
            passedTap.Command = new Command(() =>
                {
                    // Same pattern again, sending EnumCustomizeType.已通过 for the right column.
                    _viewModel.CustomizeTypeSelectedCommand.Execute(EnumCustomizeType.已通过);
                });
            var passedStack = new StackLayout
            {
                Children = { passed, passedBox },
                Spacing = 0f,
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Vertical
            };
            passedStack.GestureRecognizers.Add(passedTap);
            grid.Children.Add(passedStack, 2, 0);

            var listView = new ListView()
            {
                ItemTemplate = new DataTemplate(() =>
                    {
                        var cell = new MyCustomizeItemViewCell();
                        // Each cell gets its own name scope, so names registered inside one cell
                        // stay separate from those in other cells.
                        NameScope.SetNameScope(cell, new NameScope());
                        return cell;
                    })
            };
            listView.SetBinding<MySeekCarListViewModel>(ListView.ItemsSourceProperty, vm => vm.MySeekCarList);
            listView.ItemTapped += (sender, e) =>
            {
                _viewModel.SelectedCommand.Execute(e.Item);
                // Clearing the selection removes the row highlight after the tapped item has been
                // handed to SelectedCommand.
                listView.SelectedItem = null;
            };
            listView.ItemAppearing += (sender, e) =>
            {
                // Every row that comes into view is passed to the view model as it appears.
                _viewModel.ItemAppearingCommand.Execute(e.Item);
            };

            var noItemLabel = new Label
            {
                Text = MessageConstant.TEXT_NO_MY_SEEK_CAR,
            };
            // Shown or hidden only by the view model's NoItems value, independent of the list
            // itself.
            noItemLabel.SetBinding(Label.IsVisibleProperty, "NoItems");

            var mainStack = new StackLayout
            {
                Children = { grid, listView, noItemLabel },
                Spacing = DEFAULT_PADDING,
                Orientation = StackOrientation.Vertical,
            };
            // The page's content is whatever ConfigureViewWithLoadStatus returns for this view
            // model and the main stack.
            this.Content = this.ConfigureViewWithLoadStatus(_viewModel, mainStack);
        }

        /// <summary>
        /// The page factory binds its own view model after the constructor, so the taps follow it.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The as cast yields null when the new context is not a MySeekCarListViewModel, and
            // the event lambdas then read that null.
            _viewModel = BindingContext as MySeekCarListViewModel;
        }
    }
}
