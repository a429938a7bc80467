/*
 * Holds one bottom-bar entry: its title, image source, selected flag and the page it leads to.
 */
using Pelbelix.Models;

namespace Pelbelix.ViewModels
{
    public class NavBottomViewModel
    {
		public NavBottomViewModel()
		{            
		}

        public string Title { get; set; }
        public string ImageSource { get; set; }
        public bool IsSelected { get; set; }
        public EnumPage NavPage { get; set; }
    }

}
