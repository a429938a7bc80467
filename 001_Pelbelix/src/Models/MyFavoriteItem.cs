/*
 * Extends the CarInfo JSON record with a favorite id and UI state for a favorites list, and raises
 * PropertyChanged so bound views refresh. Each setter returns early when the value is unchanged,
 * so repeated assignments fire no event.
 */
using Newtonsoft.Json;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.NetWork;
using System.ComponentModel;

namespace Pelbelix.Models
{
    public class MyFavoriteItem:CarInfo,INotifyPropertyChanged
    {
        private int _favoriteId;

        [JsonProperty(PropertyName = "favoriteId")]
        public int FavoritedId {
            get {
                return _favoriteId;
            }
            set {
                if (_favoriteId == value)
                {
                    return;
                }
                _favoriteId = value;
                OnPropertyChanged("FavoritedId");
            }
        }

        bool _isShowCheckbox;
        public bool IsShowCheckbox {
            get {
                return _isShowCheckbox;
            }
            set {
                if (_isShowCheckbox==value)
                {
                    return;
                }
                _isShowCheckbox = value;
                OnPropertyChanged("IsShowCheckbox");
            }
        }

        bool _isDelete;
        public bool IsDelete
        {
            get {
                return _isDelete;
            }
            set {
                if (_isDelete==value)
                {
                    return;
                }
                _isDelete = value;
                // CheckImageUrl is computed from IsDelete and has no setter of its own. It is
                // raised here so the check image updates whenever IsDelete changes.
                OnPropertyChanged("CheckImageUrl");
                OnPropertyChanged("IsDelete");
            }
        }

        public string CheckImageUrl
        {
            get { return IsDelete ? "Images/Account/oval_on" : "Images/Account/oval"; }
        }

        /// <summary>
        /// Inner and outer colours in one line. Null colours format as empty text.
        /// </summary>
        public string FixLengthDetail {
            get {
                return string.Format ("内饰:{0}  外观:{1}", InnerColor, OutterColor);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the event to a local keeps a handler that is removed between the null check
            // and the call from causing a null invocation.
            var handler = PropertyChanged;
            if (handler!=null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
