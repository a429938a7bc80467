using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pelbelix {
	public partial class App : Application {
		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
		private void InitializeComponent () {
			this.Resources = new ResourceDictionary ();
			var __style1 = new Style (typeof (Label)) {
				Setters = {new Setter {Property = Label.TextColorProperty, Value = Color.White}, new Setter {Property = Label.FontSizeProperty, Value = Helpers.SizeConstant.FONT_PAGE_TITLE_SIZE}}
			};
			__style1.Setters.Add (new Setter {Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.Center});
			__style1.Setters.Add (new Setter {Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Center});
			__style1.Setters.Add (new Setter {Property = Label.HeightRequestProperty, Value = Helpers.SizeConstant.NAVBAR_HEIGHT});
			__style1.Setters.Add (new Setter {Property = Label.BackgroundColorProperty, Value = Helpers.ColorConstant.THEME_BLUE});
			__style1.Setters.Add (new Setter {Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center});
			__style1.Setters.Add (new Setter {Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center});
			this.Resources.Add ("titleLabelStyle", __style1);
			var __style2 = new Style (typeof (CustomControls.BorderImageEntry)) {
				Setters = {new Setter {Property = Entry.HeightRequestProperty, Value = 36d}}
			};
			__style2.Setters.Add (new Setter {Property = CustomControls.BorderImageEntry.PlaceholderColorProperty, Value = Color.Gray});
			__style2.Setters.Add (new Setter {Property = CustomControls.BorderImageEntry.BorderColorProperty, Value = Color.White});
			__style2.Setters.Add (new Setter {Property = Entry.TextColorProperty, Value = Color.Black});
			__style2.Setters.Add (new Setter {Property = Entry.FontSizeProperty, Value = Helpers.SizeConstant.ENTRY_FONT_SIZE});
			__style2.Setters.Add (new Setter {Property = Entry.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand});
			__style2.Setters.Add (new Setter {Property = Entry.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand});
			this.Resources.Add ("borderImageEntryStyle", __style2);
			var __style3 = new Style (typeof (Button)) {
				Setters = {new Setter {Property = Button.BackgroundColorProperty, Value = Color.White}}
			};
			__style3.Setters.Add (new Setter {Property = Button.BorderColorProperty, Value = Helpers.ColorConstant.THEME_YELLOW_TEXT_COLOR});
			__style3.Setters.Add (new Setter {Property = Button.BorderRadiusProperty, Value = 5});
			__style3.Setters.Add (new Setter {Property = Button.BorderWidthProperty, Value = 1d});
			__style3.Setters.Add (new Setter {Property = Button.HeightRequestProperty, Value = 30d});
			__style3.Setters.Add (new Setter {Property = Button.WidthRequestProperty, Value = 100d});
			__style3.Setters.Add (new Setter {Property = Button.FontSizeProperty, Value = new OnPlatform<double>{iOS = 12, Android = 13}});
			__style3.Setters.Add (new Setter {Property = Button.TextColorProperty, Value = Helpers.ColorConstant.THEME_YELLOW_TEXT_COLOR});
			this.Resources.Add ("fetchValidateCodeButtonStyle", __style3);
			var __style4 = new Style (typeof (Label)) {
				Setters = {new Setter {Property = Label.TextColorProperty, Value = Color.Red}, new Setter {Property = Label.TextProperty, Value = "*"}, new Setter {Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Center}, new Setter {Property = Label.FontSizeProperty, Value = 13d}, new Setter {Property = Label.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand}}
			};
			this.Resources.Add ("redStartStyle", __style4);
			var __style5 = new Style (typeof (StackLayout)) {
				Setters = {new Setter {Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal}, new Setter {Property = StackLayout.PaddingProperty, Value = new Thickness (0)}, new Setter {Property = StackLayout.SpacingProperty, Value = 0d}}
			};
			this.Resources.Add ("redStartContainer", __style5);
		}
	}
}
