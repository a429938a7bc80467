/*
 * Holds the car's images for the picture page and the one being shown. Setting Images resets the
 * shown one to the first image, or to null for an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Pelbelix.Views;
using Xamarin.Forms;

namespace Pelbelix.ViewModels
{
    /// <summary>
    /// Backs the full-screen picture page of a car: the car's images slide one at a time, from
    /// CurrentImageIndex, until CloseCommand closes the page.
    /// </summary>
    public class CarDetailImageViewModel : BaseViewModel
    {
        IEnumerable<HomeImageViewModel> images;
        HomeImageViewModel currentImageIndex;

        public DataTemplate Template
        {
            // Each read returns a new DataTemplate that makes CarImageSlidingView views.
            get { return new DataTemplate(typeof(CarImageSlidingView)); }
        }

        public IEnumerable<HomeImageViewModel> Images
        {
            get { return images; }
            set
            {
                if (images == value)
                    return;
                images = value;
                NotifyPropertyChanged("Images");
                // Images must not be set to null, because FirstOrDefault throws on a null list.
                // This line runs after the Images notice, so the view sees the list before the
                // current item.
                CurrentImageIndex = images.FirstOrDefault();
            }
        }

        public HomeImageViewModel CurrentImageIndex
        {
            get { return currentImageIndex; }
            set
            {
                if (currentImageIndex == value)
                    return;
                currentImageIndex = value;
                NotifyPropertyChanged("CurrentImageIndex");
            }
        }

        public Command CloseCommand
        {
            get
            {
                // Each read builds a new command, which closes the topmost modal page with
                // animation.
                return new Command(async () =>
                {
                    await Navigation.PopModalAsync(true);
                });
            }
        }
    }
}
