/*
 * Backs a modal picture viewer that holds an image's index and source as strings and raises change
 * notifications when they change. Closing just dismisses the modal. Deleting first broadcasts both
 * values through MessagingCenter, then dismisses the modal.
 */
using Pelbelix.Helpers;
using System;
using Xamarin.Forms;

namespace Pelbelix.ViewModels
{
    public class DisplayPictureViewModel : BaseViewModel
    {
        private string _index;
        private string _selectedImgeSource;
        public DisplayPictureViewModel()
        {

        }


        public string Index
        {
            get
            { return _index; }
            set
            {
                // An ordinal match, including null to null, returns early so no change
                // notification is raised.
                if (string.Equals(_index, value, StringComparison.Ordinal))
                    return;
                _index = value;
                NotifyPropertyChanged("Index");
            }
        }
        public string SelectedImgeSource
        {
            get
            { return _selectedImgeSource; }
            set
            {
                if (string.Equals(_selectedImgeSource, value, StringComparison.Ordinal))
                    return;
                _selectedImgeSource = value;
                NotifyPropertyChanged("SelectedImgeSource");
            }
        }

        public Command CloseCommand
        {
            get
            {
                // Each read of the property builds a new Command instance.
                return new Command(async () =>
                {
                    await Navigation.PopModalAsync(true);
                });
            }
        }
        public Command DeleteCommand
        {
            get
            {
                return new Command(async (obj) =>
                {
                    // Subscribers get a two-element array: the index first, then the source.
                    // Either element is null if it was never set.
                    MessagingCenter.Send<DisplayPictureViewModel,string[]>(this, MessageConstant.MSG_ID_DELETE_IMAGE,new string[]{Index,SelectedImgeSource});
                    await Navigation.PopModalAsync(true);
                });
            }
        }


    }
}
