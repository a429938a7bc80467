using Pelbelix.Models;

namespace Pelbelix.ViewModels
{
	/// <summary>
	/// Holds one MyCustomizeItem for the detail page, exposed as SeekCarFactor.
	/// </summary>
	public class SeekCarDetailViewModel:BaseViewModel
	{
        public SeekCarDetailViewModel()
		{
			this.Title = "寻车详情";
		}

		private MyCustomizeItem dzt;

		public MyCustomizeItem SeekCarFactor
		{
			get { return dzt; }
			// Reassigning the same item returns early, so no change notification fires.
			set { if (dzt == value) return; dzt = value; NotifyPropertyChanged(); }
		}
	}
}
