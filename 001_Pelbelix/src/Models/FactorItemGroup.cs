/*
 * Holds one group of FactorItems for a grouped list, with a Title and a ShortName. Changes to
 * either are reported through the collection's own PropertyChanged event, next to its item and
 * count notifications.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Pelbelix.Models
{
    public class FactorItemGroup : ObservableCollection<FactorItem>
    {
        string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                // The static string.Equals handles nulls on either side, so clearing an
                // already-null title raises nothing.
                if (string.Equals(_title, value))
                    return;

                _title = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("Title"));
            }
        }

        string _shortName;
        public string ShortName
        {
            get { return _shortName; }
            set
            {
                if (string.Equals(_shortName, value))
                    return;

                _shortName = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("ShortName"));
            }
        }

        public FactorItemGroup() : base() { }

        public FactorItemGroup(string title, string shortname) : base()
        {
            // Assigns through the properties, so change notifications fire here, before any
            // listener can be attached.
            this.Title = title;
            this.ShortName = shortname;
        }
    }
}
