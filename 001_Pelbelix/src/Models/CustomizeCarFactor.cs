/*
 * Keeps every property's value in one dictionary keyed by the property name, which
 * CallerMemberName supplies, so each property is a one-line pair of Get and Set calls. Set
 * compares the new value with the stored one and raises PropertyChanged only when they differ. A
 * property never set reads as null.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Pelbelix.Models
{
    /// <summary>
    /// 定制车和寻车的条件。Posted as is to carCustom/customMyCar and carCustom/findMyCar, so the
    /// property names are the JSON keys. Each Id holds the chosen item's id beside its name. The
    /// pickers fill it while its page is shown, so every change is announced to the bound views.
    /// </summary>
    public class CustomizeCarFactor : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no name passed, the caller's member name is used, so the getter of
        /// CustomizeCarByBrand looks up the key "CustomizeCarByBrand".
        /// </summary>
        string Get([CallerMemberName] string name = null)
        {
            string value;
            return values.TryGetValue(name, out value) ? value : null;
        }

        void Set(string value, [CallerMemberName] string name = null)
        {
            // Ordinal comparison treats null as equal to null: setting null on an unset property,
            // or the same text again, changes nothing and raises no event, while "a" to "A" counts
            // as a change.
            if (string.Equals(Get(name), value, StringComparison.Ordinal))
                return;
            // Stored before the event is raised, so a handler that reads the property sees the new
            // value.
            values[name] = value;
            // Raised on whichever thread sets the property; with no subscribers the ?. skips the
            // call.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Starts empty, so every property reads null until set; its keys are only ever property
        /// names, since Get and Set are called only from the properties without a name.
        /// </summary>
        readonly System.Collections.Generic.Dictionary<string, string> values = new System.Collections.Generic.Dictionary<string, string>();

        public string CustomizeCarBySourceType { get { return Get(); } set { Set(value); } }

        public string CustomizeCarBySourceTypeId { get { return Get(); } set { Set(value); } }

        public string CustomizeCarByBrand { get { return Get(); } set { Set(value); } }

        public string CustomizeCarByBrandId { get { return Get(); } set { Set(value); } }

        public string CustomizeCarByModel { get { return Get(); } set { Set(value); } }

        public string CustomizeCarByModelId { get { return Get(); } set { Set(value); } }

        public string CustomizeCarByOutterColor { get { return Get(); } set { Set(value); } }

        public string CustomizeCarByOutterColorId { get { return Get(); } set { Set(value); } }

        public string CustomizeCarByInnerColor { get { return Get(); } set { Set(value); } }

        public string CustomizeCarByInnerColorId { get { return Get(); } set { Set(value); } }

        /// <summary>
        /// The price bounds are kept as text like every other property, so nothing here checks that
        /// they are numbers or that low is below high.
        /// </summary>
        public string CustomizeCarByExceptPriceLow { get { return Get(); } set { Set(value); } }

        public string CustomizeCarByExceptPriceHigh { get { return Get(); } set { Set(value); } }

        public string CustomizeCarByOtherRequire { get { return Get(); } set { Set(value); } }

        public string CustomizeCarDefaultPersonal { get { return Get(); } set { Set(value); } }

        public string CustomizeCarUserName { get { return Get(); } set { Set(value); } }

        public string CustomizeCarPhoneNumber { get { return Get(); } set { Set(value); } }

        public string SeeKCarByBookTime { get { return Get(); } set { Set(value); } }

        public string BookTimeId { get { return Get(); } set { Set(value); } }

        public string OtherRequest { get { return Get(); } set { Set(value); } }

        public string BuyerId { get { return Get(); } set { Set(value); } }

        public string ValidateCode { get { return Get(); } set { Set(value); } }
    }
}
