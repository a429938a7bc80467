/*
 * Builds a product-status page entirely in code: a top navigation bar, four tappable status tabs,
 * a recycled list and an empty-state label, all bound by path to the page's view model. Each tab
 * tap and each appearance runs ProductStatusSelectedCommand with a status, so the view model
 * drives the list, tab colours and empty state.
 */
using Xamarin.Forms;
using Plugin.Connectivity;
using Pelbelix.CustomControls;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.ViewModels;
using System;

namespace Pelbelix.Views
{
    public partial class MyCarSourcePage : BaseContentPage
    {
        private Label allProduct;
        private Label activeProduct;
        private Label pendingProduct;
        private Label inactiveProduct;
        private MyCarSourceViewModel _viewmodel;

        /// <summary>
        /// Every time the page appears, the view model requests its current tab again from page 1.
        /// </summary>
        public MyCarSourcePage()
        {
            InitializeComponent();
            this.Appearing += OnAppearing;
        }

        private void OnAppearing(object sender, EventArgs e)
        {
            // BindingContext must already be a MyCarSourceViewModel here; otherwise the cast
            // yields null and the next line throws.
            _viewmodel = BindingContext as MyCarSourceViewModel;
            _viewmodel.ProductStatusSelectedCommand.Execute(_viewmodel.CurrentTab);
        }

        private void InitializeComponent()
        {
            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            labelStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 42d });
            labelStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 80d });
            labelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });

            var boxViewStyle = new Style(typeof(BoxView));
            boxViewStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill });
            boxViewStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 1d });

            var resources = new ResourceDictionary();
            resources.Add(labelStyle);
            resources.Add(boxViewStyle);

            var root = new RelativeLayout();

            var navTop = new NavTop();
            navTop.SetBinding(NavTop.TitleProperty, "Title");
            navTop.SetBinding(NavTop.BackCommandProperty, "BackCommand");
            root.Children.Add(navTop,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.RelativeToParent(parent => parent.Height));

            var contentStack = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0
            };

            var splitLine = new BoxView
            {
                Color = ColorConstant.SPLIT_LINE_FIRST_COLOR,
                HorizontalOptions = LayoutOptions.Fill,
                HeightRequest = 1
            };
            contentStack.Children.Add(splitLine);

            var tabGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Resources = resources
            };
            tabGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(42) });
            tabGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            tabGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            tabGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            tabGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            tabGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            allProduct = new Label { Text = "全部" };
            activeProduct = new Label { Text = "出售中" };
            pendingProduct = new Label { Text = "待审核" };
            inactiveProduct = new Label { Text = "下架" };

            AddStatusTab(tabGrid, allProduct, 0, "AllProduct", EnumProductStatus.全部);
            AddStatusTab(tabGrid, activeProduct, 1, "ActiveProduct", EnumProductStatus.出售中);
            AddStatusTab(tabGrid, pendingProduct, 2, "PendingProduct", EnumProductStatus.待审核);
            AddStatusTab(tabGrid, inactiveProduct, 3, "InactiveProduct", EnumProductStatus.下架);

            var tabScroll = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                HeightRequest = 45,
                Content = tabGrid
            };
            contentStack.Children.Add(tabScroll);

            var carSourceList = new BindableListView(ListViewCachingStrategy.RecycleElement)
            {
                SeparatorColor = Color.Transparent,
                RowHeight = 128,
                HasUnevenRows = false,
                BackgroundColor = ColorConstant.PAGE_BG_COLOR,
                Footer = new BoxView
                {
                    HeightRequest = 20,
                    Color = Color.Transparent
                },
                ItemTemplate = new DataTemplate(typeof(MyCarSourceItemViewCell))
            };
            carSourceList.SetBinding(ListView.ItemsSourceProperty, "MyCarSourceItemList");
            carSourceList.SetBinding(BindableListView.ItemClickCommandProperty, "SelectedCommand");
            carSourceList.SetBinding(BindableListView.ItemAppearingCommandProperty, "ItemAppearingCommand");
            contentStack.Children.Add(carSourceList);

            root.Children.Add(contentStack,
                Constraint.Constant(0),
                Constraint.Constant(45),
                Constraint.RelativeToParent(parent => parent.Width),
                Constraint.RelativeToParent(parent => parent.Height - 45));

            var noItemsLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = ColorConstant.THEME_GRAY_TEXT_COLOR,
                FontSize = 15,
                Text = MessageConstant.MSG_ZERO_CAR_SOURCE
            };
            noItemsLabel.SetBinding(VisualElement.IsVisibleProperty, "NoItems");
            root.Children.Add(noItemsLabel,
                Constraint.RelativeToParent(parent => parent.Width * 0.1),
                Constraint.RelativeToParent(parent => parent.Height * 0.3),
                Constraint.RelativeToParent(parent => parent.Width * 0.9),
                Constraint.RelativeToParent(parent => parent.Height * 0.3));

            Content = root;
        }

        private static void AddStatusTab(Grid grid, Label label, int column, string textColorPath, EnumProductStatus status)
        {
            label.SetBinding(Label.TextColorProperty, textColorPath);
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, column);

            // The tab's enum status becomes the command argument on tap.
            var tap = new TapGestureRecognizer { CommandParameter = status };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "ProductStatusSelectedCommand");
            label.GestureRecognizers.Add(tap);
            grid.Children.Add(label);

            // Binding to its own label makes the underline colour follow whatever TextColor the
            // view model sets for that tab.
            var underline = new BoxView
            {
                HorizontalOptions = LayoutOptions.Fill,
                HeightRequest = 1,
                BindingContext = label
            };
            underline.SetBinding(VisualElement.BackgroundColorProperty, "TextColor");
            // Row 1 is the 1-unit strip beneath the 42-unit label row.
            Grid.SetRow(underline, 1);
            Grid.SetColumn(underline, column);
            grid.Children.Add(underline);
        }
    }
}
