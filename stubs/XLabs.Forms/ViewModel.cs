// Stand-in for the XLabs Forms MVVM library (XLabs.Forms.Mvvm), which NuGet here doesn't serve.
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace XLabs.Forms.Mvvm
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged and navigates from the page it is bound to.
    /// </summary>
    public class ViewModel : INotifyPropertyChanged
    {
        private bool isBusy;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Set by ViewFactory when the page for this view model is built.
        /// </summary>
        public ViewModelNavigation Navigation { get; internal set; }

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                if (isBusy == value)
                {
                    return;
                }
                isBusy = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Called when the page bound to this view model disappears.
        /// </summary>
        public virtual void OnViewDisappearing()
        {
        }

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
