/*
 * Holds the car search filters as observable strings. Each filter has a display text and a
 * separate Id: source type, brand, model, series, product year, exterior and interior color,
 * location and price. A keyword and a sort order sit alongside them. Every setter compares the new
 * string ordinally with the stored one and returns early when they match. On a real change it
 * stores the value and then raises PropertyChanged with the property's exact name, so bound views
 * refresh only when something actually changed.
 */
using System;

namespace Pelbelix
{
    /// <summary>
    /// 找车的筛选因素
    /// </summary>
    public class FindCarFactor : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// This is the display text for the sale-range filter; setting it leaves
        /// FindCarBySourceTypeId untouched, so each half of a name/Id pair is set on its own.
        /// </summary>
        public string FindCarBySourceType
        {
            get { return findCarBySourceType; }
            set
            {
                // The comparison is ordinal and case-sensitive, so going from "Audi" to "audi"
                // counts as a change and notifies.
                if (string.Equals(findCarBySourceType, value, StringComparison.Ordinal))
                    return;
                // The field is written before notifying so that handlers reading the property see
                // the new value.
                findCarBySourceType = value;
                OnPropertyChanged("FindCarBySourceType"); return;
            }
        }

        /// <summary>
        /// Brand display text: assigning the string it already holds is a no-op and raises no
        /// event.
        /// </summary>
        public string FindCarByBrand
        {
            get { return findCarByBrand; }
            set
            {
                if (string.Equals(findCarByBrand, value, StringComparison.Ordinal))
                    return;
                findCarByBrand = value;
                OnPropertyChanged("FindCarByBrand");
            }
        }

        /// <summary>
        /// Model display text, independent of FindCarByModelId.
        /// </summary>
        public string FindCarByModel
        {
            get { return findCarByModel; }
            set
            {
                if (string.Equals(findCarByModel, value, StringComparison.Ordinal))
                    return;
                findCarByModel = value;
                OnPropertyChanged("FindCarByModel");
            }
        }

        /// <summary>
        /// Series display text, independent of FindCarBySeriesId.
        /// </summary>
        public string FindCarBySeries
        {
            get { return findCarBySeries; }
            set
            {
                if (string.Equals(findCarBySeries, value, StringComparison.Ordinal))
                    return;
                findCarBySeries = value;
                OnPropertyChanged("FindCarBySeries");
            }
        }

        /// <summary>
        /// The year is kept as text, not a number, so "2015" and "2015 " are distinct values and
        /// each one notifies.
        /// </summary>
        public string FindCarByProductYear
        {
            get { return findCarByProductYear; }
            set
            {
                if (string.Equals(findCarByProductYear, value, StringComparison.Ordinal))
                    return;
                findCarByProductYear = value;
                OnPropertyChanged("FindCarByProductYear");
            }
        }

        /// <summary>
        /// Exterior color display text.
        /// </summary>
        public string FindCarByExteriorColor
        {
            get { return findCarByExteriorColor; }
            set
            {
                if (string.Equals(findCarByExteriorColor, value, StringComparison.Ordinal))
                    return;
                findCarByExteriorColor = value;
                OnPropertyChanged("FindCarByExteriorColor");
            }
        }

        /// <summary>
        /// Interior color display text, paired with FindCarByInteriorColorId.
        /// </summary>
        public string FindCarByInteriorColor
        {
            get { return   findCarByInteriorColor; }
            set
            {
                if (string.Equals(findCarByInteriorColor, value, StringComparison.Ordinal))
                    return;
                findCarByInteriorColor = value;
                OnPropertyChanged("FindCarByInteriorColor");
            }
        }

        /// <summary>
        /// Location display text.
        /// </summary>
        public string FindCarByLocation
        {
            get { return findCarByLocation; }
            set
            {
                if (string.Equals(findCarByLocation, value, StringComparison.Ordinal))
                    return;
                findCarByLocation = value;
                OnPropertyChanged("FindCarByLocation");
            }
        }

        /// <summary>
        /// Price is a single string; any range format belongs to the caller, and the setter only
        /// compares and stores it.
        /// </summary>
        public string FindCarByPrice
        {
            get { return findCarByPrice; }
            set
            {
                if (string.Equals(findCarByPrice, value, StringComparison.Ordinal))
                    return;
                findCarByPrice = value;
                OnPropertyChanged("FindCarByPrice");
            }
        }

        /// <summary>
        /// Id for the sale-range filter. This and the Id properties below repeat the same compare,
        /// store and notify steps as the display texts.
        /// </summary>
        public string FindCarBySourceTypeId
        {
            get { return findCarBySourceTypeId; }
            set
            {
                if (string.Equals(findCarBySourceTypeId, value, StringComparison.Ordinal))
                    return;
                findCarBySourceTypeId = value;
                OnPropertyChanged("FindCarBySourceTypeId"); return;
            }
        }

        /// <summary>
        /// Brand Id that goes with FindCarByBrand.
        /// </summary>
        public string FindCarByBrandId
        {
            get { return findCarByBrandId; }
            set
            {
                if (string.Equals(findCarByBrandId, value, StringComparison.Ordinal))
                    return;
                findCarByBrandId = value;
                OnPropertyChanged("FindCarByBrandId");
            }
        }

        /// <summary>
        /// Model Id that goes with FindCarByModel.
        /// </summary>
        public string FindCarByModelId
        {
            get { return findCarByModelId; }
            set
            {
                if (string.Equals(findCarByModelId, value, StringComparison.Ordinal))
                    return;
                findCarByModelId = value;
                OnPropertyChanged("FindCarByModelId");
            }
        }

        /// <summary>
        /// Series Id that goes with FindCarBySeries.
        /// </summary>
        public string FindCarBySeriesId
        {
            get { return findCarBySeriesId; }
            set
            {
                if (string.Equals(findCarBySeriesId, value, StringComparison.Ordinal))
                    return;
                findCarBySeriesId = value;
                OnPropertyChanged("FindCarBySeriesId");
            }
        }

        /// <summary>
        /// Product-year Id, also held as a string.
        /// </summary>
        public string FindCarByProductYearId
        {
            get { return findCarByProductYearId; }
            set
            {
                if (string.Equals(findCarByProductYearId, value, StringComparison.Ordinal))
                    return;
                findCarByProductYearId = value;
                OnPropertyChanged("FindCarByProductYearId");
            }
        }

        /// <summary>
        /// Exterior color Id.
        /// </summary>
        public string FindCarByExteriorColorId
        {
            get { return findCarByExteriorColorId; }
            set
            {
                if (string.Equals(findCarByExteriorColorId, value, StringComparison.Ordinal))
                    return;
                findCarByExteriorColorId = value;
                OnPropertyChanged("FindCarByExteriorColorId");
            }
        }

        /// <summary>
        /// Interior color Id.
        /// </summary>
        public string FindCarByInteriorColorId
        {
            get { return findCarByInteriorColorId; }
            set
            {
                if (string.Equals(findCarByInteriorColorId, value, StringComparison.Ordinal))
                    return;
                findCarByInteriorColorId = value;
                OnPropertyChanged("FindCarByInteriorColorId");
            }
        }

        /// <summary>
        /// Location Id.
        /// </summary>
        public string FindCarByLocationId
        {
            get { return findCarByLocationId; }
            set
            {
                if (string.Equals(findCarByLocationId, value, StringComparison.Ordinal))
                    return;
                findCarByLocationId = value;
                OnPropertyChanged("FindCarByLocationId");
            }
        }

        /// <summary>
        /// Price Id, separate from the FindCarByPrice text.
        /// </summary>
        public string FindCarByPriceId
        {
            get { return findCarByPriceId; }
            set
            {
                if (string.Equals(findCarByPriceId, value, StringComparison.Ordinal))
                    return;
                findCarByPriceId = value;
                OnPropertyChanged("FindCarByPriceId");
            }
        }

        /// <summary>
        /// Free-text keyword; "BMW" and "bmw" count as different values, and each change notifies.
        /// </summary>
        public string FindCarByKeyword
        {
            get { return findCarByKeyword; }
            set
            {
                if (string.Equals(findCarByKeyword, value, StringComparison.Ordinal))
                    return;
                findCarByKeyword = value;
                OnPropertyChanged("FindCarByKeyword");
            }
        }

        //排序
        public string OrderType
        {
            // Sort order for results, following the same change-check-then-notify steps as the
            // filters.
            get { return orderType; }
            set
            {
                if (string.Equals(orderType, value, StringComparison.Ordinal))
                    return;
                orderType = value;
                OnPropertyChanged("OrderType");
            }
        }
        #region 筛选车源控件属性定义
        //出售范围
        string findCarBySourceType;
        //首页选择
         string findCarByBrand;//名称
         /// <summary>
         /// Backing fields start out null, so each getter returns null until its setter first
         /// receives a value.
         /// </summary>
         string findCarByModel;//名称
         string findCarBySeries;//名称
         string findCarByProductYear;//名称
         string findCarByLocation;//名称
         string findCarByPrice;//名称

        string findCarByExteriorColor;//名称
        string findCarByInteriorColor;//名称
        #endregion

        #region 筛选车源控件传参
        /// 出售范围Id
        string findCarBySourceTypeId;

        /// 品牌Id
        string findCarByBrandId;

        /// 车系Id
        string findCarByModelId;

        /// 车型Id
        string findCarBySeriesId;

        /// 车辆年份Id
        string findCarByProductYearId;

        /// 外观颜色Id
        string findCarByExteriorColorId;

        /// 内饰颜色Id
        string findCarByInteriorColorId;

        /// 地点Id
        string findCarByLocationId;

        /// 价格Id
        string findCarByPriceId;
        #endregion

        #region 关键词
        /// <summary>
        /// Backing field for FindCarByKeyword.
        /// </summary>
        string findCarByKeyword;
        #endregion

        /// <summary>
        /// Backing field for OrderType.
        /// </summary>
        string orderType;

        #region 重写委托
        /// <summary>
        /// The field target puts NonSerialized on the event's delegate field, so serialization that
        /// honors the attribute skips the subscribed handlers.
        /// </summary>
        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// This is virtual so a subclass can add to notifications. Bindings match on the exact name
        /// passed in, so a misspelled name updates nothing.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a NullReferenceException.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            // When no handler is subscribed, the change is stored silently and no event args are
            // created.
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
