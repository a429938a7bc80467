/*
 * Holds three strings (a title, a link for that title and an image source) and raises
 * PropertyChanged with the property's name whenever a setter receives a different value, so bound
 * views refresh.
 */
using System.ComponentModel;
using Pelbelix.CustomControls;

namespace Pelbelix.ViewModels
{
    public class HomeImageViewModel: INotifyPropertyChanged, ITapProvider
    {
        public HomeImageViewModel()
        {
        }

        private string _title;

        public string Title
        {
            get { return _title; }
            set
            {
                // string.Equals compares ordinally and treats two nulls as equal, so assigning the
                // same text, or null over null, raises no event.
                if (string.Equals(_title, value))
                {
                    return;
                }
                _title = value;
                // This literal must match the property name exactly, or bindings listening for it
                // will not update.
                OnPropertyChanged("Title");
            }
        }

        private string _titleLink;

        public string TitleLink
        {
            get { return _titleLink; }
            set
            {
                if (string.Equals(_titleLink, value))
                {
                    return;
                }
                _titleLink = value;
                OnPropertyChanged("TitleLink");
            }
        }

        private string _imgSource;

        public string ImageSource
        {
            get { return _imgSource; }
            set
            {
                if (string.Equals(_imgSource, value))
                {
                    return;
                }
                _imgSource = value;
                OnPropertyChanged("ImageSource");
            }
        }

        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the event to a local first keeps a concurrent unsubscribe between the null
            // check and the call from causing a NullReferenceException.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
