/*
 * Provides a navigation bar view whose bindable Title and BackCommand values are copied onto
 * TitleLabel and BackTap. Each property's changed callback sends the new value back through its
 * own setter, and the setter's inequality check stops the callback and setter from calling each
 * other in a loop.
 */
using Xamarin.Forms;
using Pelbelix.ViewModels;
using Pelbelix.Helpers;

using XLabs.Forms.Controls;

namespace Pelbelix.Views
{
	public partial class NavTop : ContentView
    {
        /// <summary>
        /// The default mode is two-way, so a binding on Title can also write changes back to its
        /// source.
        /// </summary>
        public static BindableProperty TitleProperty = BindableProperty.Create<NavTop, string>(nav => nav.Title, 
                                    string.Empty, BindingMode.TwoWay, null, null, (bindable, oldValue, newValue) => {
                                        var ctrl = (NavTop)bindable;
                                        ctrl.Title = newValue;
                                    });

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set {
                // A repeat assignment of the same value skips SetValue, the label update and the
                // change notification.
                if (Title != value)
                {
                    SetValue(TitleProperty, value);
                    this.TitleLabel.Text = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        public static BindableProperty BackCommandProperty = BindableProperty.Create<NavTop, Command>(nav => nav.BackCommand,
            default(Command), BindingMode.TwoWay, null, null, (bindable, oldValue, newValue) => {
                var ctrl = (NavTop)bindable;
                ctrl.BackCommand = newValue;
            });

        public Command BackCommand
        {
            get { return (Command)GetValue(BackCommandProperty); }
            set
            {
                if (BackCommand != value)
                {
                    SetValue(BackCommandProperty, value);
                    // Keeps BackTap's command matched to the stored value.
                    this.BackTap.Command = value;
                    OnPropertyChanged("BackCommand");
                }
            }
        }

        /// <summary>
        /// Exposes rightContainer so callers can add their own children to it.
        /// </summary>
        public StackLayout RightContainer { get { return rightContainer; } }
		public NavTop()
		{
			// Builds the named elements that the setters and RightContainer use.
			InitializeComponent();
		}
	}
}
