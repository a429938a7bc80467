/*
 * Describes one selectable option read from JSON, with an id, a name, an image address and a
 * checked flag, and notifies bound views when these change. Two read-only values are derived:
 * FirstLetter from Name through Utility.GetFirstLetter, and IsSelected from IsChecked. Because
 * those two have no setters, the Name and IsChecked setters also raise change events for them.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using Newtonsoft.Json;
using Pelbelix.Helpers;

namespace Pelbelix.Models
{
	public class FactorItem : INotifyPropertyChanged
	{
		public FactorItem ()
		{
		}

		#region 属性变化事件
		public event PropertyChangedEventHandler PropertyChanged;

		public virtual void OnPropertyChanged (string propertyName)
		{
			var changed = PropertyChanged;
			if (changed == null)
				return;

			changed.Invoke (this, new PropertyChangedEventArgs (propertyName));
		}
		#endregion

		[ JsonProperty(PropertyName = "id" ) ]
		public string Id
		{
			get { return id; }
			set
			{ if (string.Equals (id, value, StringComparison.Ordinal)) { return; } 
				id = value;
				OnPropertyChanged ("Id");
			}
		}

		[ JsonProperty(PropertyName = "name" ) ]
		public string Name
		{
			get { return name; }
			set
			{ if (string.Equals (name, value, StringComparison.Ordinal)) { return; } 
				name = value;
				// Without this call a view bound to FirstLetter would keep showing the letter
				// computed from the old name.
				OnPropertyChanged ("FirstLetter");
				OnPropertyChanged ("Name");
			}
		}

		[ JsonProperty(PropertyName = "url" ) ]
		public string ImageUrl
		{
			get { return imageUrl; }
			set
			{ if (string.Equals (imageUrl, value, StringComparison.Ordinal)) { return; } 
				imageUrl = value;
				OnPropertyChanged ("ImageUrl");
			}
		}

		public bool IsSelected
		{
			get 
			{ 
				// Only the exact string "10" counts as selected; the default "0", null or any
				// other text gives false.
				return IsChecked == "10";
			}
		}

		public string FirstLetter
		{
			get 
			{ 
				return Pelbelix.Helpers.Utility.GetFirstLetter (Name);
			}
		}

		[ JsonProperty(PropertyName = "is_checked" ) ]
		public string IsChecked
		{
			get {  return isChecked; }
			set
			{ if (string.Equals (isChecked, value, StringComparison.Ordinal)) { return; } 
				isChecked = value;
				OnPropertyChanged ("IsSelected");

				OnPropertyChanged ("IsChecked");
			}
		}

		/// <summary>
		/// Has no JsonProperty attribute, so Json.NET maps it by its own member name, word.
		/// </summary>
		public string word
		{
			get { return wrd; }
			set
			{ if (string.Equals (wrd, value, StringComparison.Ordinal)) { return; } 
				wrd = value;
				OnPropertyChanged ("word");
			}
		}

		#region Private Variables
		[ DebuggerBrowsable (DebuggerBrowsableState.Never) ]
		private string id, name, imageUrl, isChecked = "0", wrd;
		#endregion
	}
}
