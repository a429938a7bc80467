/*
 * Extends the Xamarin.Forms ListView so a view model can bind commands instead of handling events.
 * Both constructors hook ItemTapped and ItemAppearing to private handlers. Each handler passes a
 * non-null item to ItemClickCommand or ItemAppearingCommand when that command's CanExecute allows
 * it, and nothing runs while a command is unset.
 */
using Xamarin.Forms;
using System.Windows.Input;

namespace Pelbelix.CustomControls
{
    public class BindableListView:ListView
    {
        /// <summary>
        /// The generic Create overload takes the property name from the lambda, so this registers
        /// as "ItemClickCommand" with a null default.
        /// </summary>
        public static BindableProperty ItemClickCommandProperty = BindableProperty.Create<BindableListView, ICommand>(i => i.ItemClickCommand, default(ICommand));
        public static BindableProperty ItemAppearingCommandProperty = BindableProperty.Create<BindableListView, ICommand>(i => i.ItemAppearingCommand, default(ICommand));
        /// <summary>
        /// Hands the caching strategy to the base ListView. It subscribes the same two handlers as
        /// the parameterless constructor, so taps and appearances are forwarded whichever
        /// constructor built the list.
        /// </summary>
        public BindableListView(ListViewCachingStrategy strategy) : base(strategy)
        {
            this.ItemTapped += OnItemTapped;
            this.ItemAppearing += OnItemAppearing;
        }
        public BindableListView()
        {
            this.ItemTapped += OnItemTapped;
            this.ItemAppearing += OnItemAppearing;
        }

        public ICommand ItemClickCommand
        {
            get
            {
                return (ICommand)GetValue(ItemClickCommandProperty);
            }
            set
            {
                // ICommand is an interface, so this is a reference comparison: assigning the same
                // command instance again raises no change notification.
                if (ItemClickCommand == value)
                    return;

                SetValue(ItemClickCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand ItemAppearingCommand
        {
            get
            {
                return (ICommand)GetValue(ItemAppearingCommandProperty);
            }
            set
            {
                if (ItemAppearingCommand == value)
                    return;

                SetValue(ItemAppearingCommandProperty, value);
                OnPropertyChanged();
            }
        }

        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item == null)
                return;
            // CanExecute and Execute both receive the tapped item.
            if (ItemClickCommand != null && ItemClickCommand.CanExecute(e.Item))
            {
                ItemClickCommand.Execute(e.Item);
                // The selection is cleared only after the command has run, so a tap the command
                // refuses leaves the row selected.
                this.SelectedItem = null;
            }
        }

        // For callback listview item is appearing
        void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item == null)
            {
                return;
            }
            // As with taps, CanExecute and Execute both get the item.
            if (ItemAppearingCommand != null && ItemAppearingCommand.CanExecute(e.Item))
            {
                ItemAppearingCommand.Execute(e.Item);
            }
        }

        
    }
}
