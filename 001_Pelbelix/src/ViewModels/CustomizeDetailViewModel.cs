/*
 * Holds one customize item for a detail view and raises a change notification only when a
 * different object instance is assigned.
 */
using System.Diagnostics;
using Pelbelix.Models;

namespace Pelbelix.ViewModels
{
    public class CustomizeDetailViewModel : BaseViewModel
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MyCustomizeItem customizeFactor;

        public CustomizeDetailViewModel()
        {
            Title = "定制详情";
        }

        public MyCustomizeItem CustomizeFactor
        {
            get { return customizeFactor; }
            set
            {
                // The comparison is by reference, so reassigning the same instance raises no
                // notification even if its contents have changed.
                if (ReferenceEquals(customizeFactor, value))
                    return;
                customizeFactor = value;
                NotifyPropertyChanged("CustomizeFactor");
            }
        }
    }
}
