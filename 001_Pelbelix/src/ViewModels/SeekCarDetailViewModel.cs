/*
 * Holds one MyCustomizeItem for the seek-car detail page and notifies bindings when it is
 * replaced.
 */
using Pelbelix.Models;

namespace Pelbelix.ViewModels
{
	public class SeekCarDetailViewModel:BaseViewModel
	{
        public SeekCarDetailViewModel()
		{
			this.Title = "寻车详情";
		}

		private MyCustomizeItem seekCarFactor;

		public MyCustomizeItem SeekCarFactor
		{
			get { return seekCarFactor; }
			// Returns early when the same reference is assigned again, so bindings are not
			// refreshed needlessly.
			set { if (seekCarFactor == value) return; seekCarFactor = value; NotifyPropertyChanged(); }
		}
	}
}
