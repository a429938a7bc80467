/*
 * Builds a fixed-size list row that summarizes a customization request: brand and model, submit
 * date, customer name and phone, then a status line with a detail caption and arrow. Each label
 * gets its text through a data binding to a named property of the row's binding context, wrapped
 * in a fixed caption format, so the row refreshes itself whenever that context changes and needs
 * no code to copy values. All views sit on one grid of fixed-height rows separated by thin divider
 * lines. The grid is wrapped in a padded outer layout that shows the page background beneath it.
 */
using Pelbelix.CustomControls;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Xamarin.Forms;

namespace Pelbelix.CustomControls
{
	public class MyCustomizeItemViewCell : ViewCell
	{
		private Label _brandModel;
		private Label _customName;
		private Label _customPhone;
		private Label _submitDate;
		private Label _status;
        private Image _rightArrow;

		public MyCustomizeItemViewCell()
		{
			this._brandModel = new Label()
			{
				TextColor = ColorConstant.THEME_BLACK_TEXT_COLOR,
				FontSize = 15,
				FontAttributes = FontAttributes.Bold,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			// The path names a property on the binding context; stringFormat puts the bound value
			// where {0} is, after the fixed caption text.
			this._brandModel.SetBinding(Label.TextProperty, "brandModelName", stringFormat: "品牌型号:{0}");

			this._customName = new Label()
			{
				TextColor = ColorConstant.THEME_GRAY_TEXT_COLOR,
				FontSize = 14,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			this._customName.SetBinding(Label.TextProperty, "userName", stringFormat: "客户姓名:{0}");

			this._customPhone = new Label()
			{
				TextColor = ColorConstant.THEME_GRAY_TEXT_COLOR,
				FontSize = 14,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			this._customPhone.SetBinding(Label.TextProperty, "userPhone", stringFormat: "联系电话:{0}");

			this._submitDate = new Label()
			{
				TextColor = ColorConstant.THEME_GRAY_TEXT_COLOR,
				FontSize = 14,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			this._submitDate.SetBinding(Label.TextProperty, "createdDate", stringFormat: "提交日期:{0}");

			this._status = new Label()
			{
				TextColor = ColorConstant.THEME_GRAY_TEXT_COLOR,
				FontSize = 14,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			this._status.SetBinding(Label.TextProperty, "status", stringFormat: "状态:{0}");

            // Row heights add up to the 139 requested: 1 + 8 + 30 + 20 + 20 + 20 + 8 + 1 + 30 + 1
            // = 139, so a change to any row needs HeightRequest changed to match, and with
            // clipping on, anything past 139 is hidden. The two 8-unit outer columns act as side
            // margins around the star column that holds all text.
            Grid grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing=0,
                IsClippedToBounds = true,
                HeightRequest = 139,
                WidthRequest = Utility.SCREEN_WIDTH,
                BackgroundColor = Color.White,
                ColumnDefinitions = 
                {
                    new ColumnDefinition { Width = new GridLength(8, GridUnitType.Absolute) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(8, GridUnitType.Absolute) }
				},
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute)},
                    new RowDefinition { Height = new GridLength(8, GridUnitType.Absolute)},
                    new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute)},
                    new RowDefinition { Height = new GridLength(20, GridUnitType.Absolute)},
                    new RowDefinition { Height = new GridLength(20, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(20, GridUnitType.Absolute) },
                    new RowDefinition { Height = new GridLength(8, GridUnitType.Absolute)},
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute)},
                    new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute)},
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) }

				}
            };

            // Divider lines go in rows 0, 7 and 9, the three 1-unit rows, each spanning all three
            // columns so it runs edge to edge; rows 1 and 6 stay empty as 8-unit spacing.
            BoxView box = new BoxView(){HeightRequest = 1, Color = ColorConstant.SPLIT_LINE_FIRST_COLOR };
            grid.Children.Add(box, 0, 0);
            Grid.SetColumnSpan(box, 3);

            box = new BoxView() { HeightRequest = 1, Color = ColorConstant.SPLIT_LINE_FIRST_COLOR };
            grid.Children.Add(box, 0, 7);
            Grid.SetColumnSpan(box, 3);

            box = new BoxView() { HeightRequest = 1, Color = ColorConstant.SPLIT_LINE_FIRST_COLOR };
            grid.Children.Add(box, 0, 9);
            Grid.SetColumnSpan(box, 3);


            // Text rows 2 to 5 sit in the middle column: brand and model in the 30-unit row, then
            // date, name and phone in the 20-unit rows.
            grid.Children.Add(this._brandModel, 1, 2);
            grid.Children.Add(this._submitDate,1,3);
            grid.Children.Add(this._customName,1,4);
            grid.Children.Add(this._customPhone,1,5);

            this._rightArrow = new Image()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = "Images/Account/cell_arrow"
            };
            Label detailLabel = new Label()
            {
                Text = "查看详情",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = ColorConstant.THEME_BLACK_TEXT_COLOR,
                FontSize = 14
            };
            // EndAndExpand on this group pushes the caption and arrow to the right end of the
            // status line, while the status label stays at the left.
            var detailLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(0,0,0,0),Spacing=5,VerticalOptions=LayoutOptions.Center,HorizontalOptions=LayoutOptions.EndAndExpand,Children = { detailLabel,this._rightArrow}};

            var satusLayout = new StackLayout {Padding=new Thickness(0,0,0,0), Spacing = 0, Orientation = StackOrientation.Horizontal,HorizontalOptions=LayoutOptions.Fill,VerticalOptions=LayoutOptions.Fill,Children = { _status, detailLayout } };

            // Row 8 is the 30-unit row between the two lower dividers.
            grid.Children.Add(satusLayout, 1, 8);


            // The 5-unit bottom padding lets the page background color show as a gap between
            // neighbouring rows.
            View = new StackLayout { Padding = new Thickness(0, 0, 0, 5), Spacing = 0, Orientation = StackOrientation.Horizontal, BackgroundColor = ColorConstant.PAGE_BG_COLOR, Children = { grid} };
		}
	}
}
