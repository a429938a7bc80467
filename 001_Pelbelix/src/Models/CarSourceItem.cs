/*
 * Defines a bindable record for one goods entry whose string fields are read from and written to
 * JSON by Newtonsoft.Json, along with the image entries attached to it. Each property setter
 * compares the new value with the stored one. It stores the value only when it differs and then
 * raises PropertyChanged with the C# property name, so a view bound through INotifyPropertyChanged
 * refreshes once per real change. Many fields come in pairs of JSON keys, such as isSale and
 * isSaleName, each pair mapped to two separate properties. ImageGallery entries are held in two
 * observable collections, and each entry builds its full image address from
 * NetworkConstant.IMAGEURL.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.ComponentModel;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Xamarin.Forms;
using Pelbelix.Helpers;
using Pelbelix.NetWork;

namespace Pelbelix.Models
{
	/// <summary>
	/// Every public property except the two collections is a string, including price, year and time
	/// values. No parsing or format checking happens here: whatever text the JSON carries is kept
	/// as it is.
	/// </summary>
	public class CarSourceItem : INotifyPropertyChanged
	{
		public CarSourceItem ()
		{
		}

		#region 属性变化事件
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The event is copied to a local first, so a handler removed between the null check and
		/// the call cannot cause a null dereference. With no subscribers it simply returns. It is
		/// virtual so a subclass can observe every change raised by the setters.
		/// </summary>
		public virtual void OnPropertyChanged (string propertyName)
		{
			var changed = PropertyChanged;
			if (changed == null)
				return;

			changed.Invoke (this, new PropertyChangedEventArgs (propertyName));
		}
		#endregion

		[ JsonProperty(PropertyName = "goodsId" ) ]
		public string Id
		{
			get { return id; }
			set
			{ if (string.Equals (id, value, StringComparison.Ordinal)) { return; } 
				id = value;
				OnPropertyChanged ("Id");
			}
		}

		[ JsonProperty(PropertyName = "goodsName" ) ]
		public string GoodsName
		{
			get { return goodsName; }
			set
			{ if (string.Equals (goodsName, value, StringComparison.Ordinal)) { return; } 
				goodsName = value;
				OnPropertyChanged ("GoodsName");
			}
		}

		[ JsonProperty(PropertyName = "goodsNumber" ) ]
		public string GoodsNumber
		{
			get { return goodsNumber; }
			set
			{ if (string.Equals (goodsNumber, value, StringComparison.Ordinal)) { return; } 
				goodsNumber = value;
				OnPropertyChanged ("GoodsNumber");
			}
		}

		[ JsonProperty(PropertyName = "sellerPrice" ) ]
		public string SellerPrice
		{
			get { return sellerPrice; }
			set
			{ if (string.Equals (sellerPrice, value, StringComparison.Ordinal)) { return; } 
				sellerPrice = value;
				OnPropertyChanged ("SellerPrice");
			}
		}

		/// <summary>
		/// The C# name and the JSON key differ here. IsSaleId reads and writes the JSON key isSale,
		/// while IsSale maps isSaleName. The event carries the C# name, so bindings must use
		/// IsSaleId and IsSale, not the JSON keys.
		/// </summary>
		[ JsonProperty(PropertyName = "isSale" ) ]
		public string IsSaleId
		{
			get { return isSale; }
			set
			{ if (string.Equals (isSale, value, StringComparison.Ordinal)) { return; } 
				isSale = value;
				OnPropertyChanged ("IsSaleId");
			}
		}

		[ JsonProperty(PropertyName = "isSaleName" ) ]
		public string IsSale
		{
			get { return isSaleName; }
			set
			{ if (string.Equals (isSaleName, value, StringComparison.Ordinal)) { return; } 
				isSaleName = value;
				OnPropertyChanged ("IsSale");
			}
		}

		[ JsonProperty(PropertyName = "fuelOil" ) ]
		public string OilTypeId
		{
			get { return fuelOil; }
			set
			{ if (string.Equals (fuelOil, value, StringComparison.Ordinal)) { return; } 
				fuelOil = value;
				OnPropertyChanged ("OilTypeId");
			}
		}

		[ JsonProperty(PropertyName = "fuelOilName" ) ]
		public string OilType
		{
			get { return fuelOilName; }
			set
			{ if (string.Equals (fuelOilName, value, StringComparison.Ordinal)) { return; } 
				fuelOilName = value;
				OnPropertyChanged ("OilType");
			}
		}

		[ JsonProperty(PropertyName = "brandId" ) ]
		public string BrandId
		{
			get { return brandId; }
			set
			{ if (string.Equals (brandId, value, StringComparison.Ordinal)) { return; } 
				brandId = value;
				OnPropertyChanged ("BrandId");
			}
		}

		[ JsonProperty(PropertyName = "brandName" ) ]
		public string Brand
		{
			get { return brandName; }
			set
			{ if (string.Equals (brandName, value, StringComparison.Ordinal)) { return; } 
				brandName = value;
				OnPropertyChanged ("Brand");
			}
		}

		[ JsonProperty(PropertyName = "carsCommonId" ) ]
		public string CarsCommonId
		{
			get { return carsCommonId; }
			set
			{ if (string.Equals (carsCommonId, value, StringComparison.Ordinal)) { return; } 
				carsCommonId = value;
				OnPropertyChanged ("CarsCommonId");
			}
		}

		[ JsonProperty(PropertyName = "carsCommonName" ) ]
		public string CarsCommonName
		{
			get { return carsCommonName; }
			set
			{ if (string.Equals (carsCommonName, value, StringComparison.Ordinal)) { return; } 
				carsCommonName = value;
				OnPropertyChanged ("CarsCommonName");
			}
		}

		/// <summary>
		/// Same split as IsSaleId and IsSale: CarResourceId maps carSource and CarResource maps
		/// carSourceName.
		/// </summary>
		[ JsonProperty(PropertyName = "carSource" ) ]
		public string CarResourceId
		{
			get { return carSource; }
			set
			{ if (string.Equals (carSource, value, StringComparison.Ordinal)) { return; } 
				carSource = value;
				OnPropertyChanged ("CarResourceId");
			}
		}

		[ JsonProperty(PropertyName = "carSourceName" ) ]
		public string CarResource
		{
			get { return carSourceName; }
			set
			{ if (string.Equals (carSourceName, value, StringComparison.Ordinal)) { return; } 
				carSourceName = value;
				OnPropertyChanged ("CarResource");
			}
		}

		[ JsonProperty(PropertyName = "carYear" ) ]
		public string CarYearId
		{
			get { return carYear; }
			set
			{ if (string.Equals (carYear, value, StringComparison.Ordinal)) { return; } 
				carYear = value;
				OnPropertyChanged ("CarYearId");
			}
		}

		[JsonProperty(PropertyName = "carYearName" ) ]
		public string CarYear
		{
			get { return carYearName; }
			set
			{ if (string.Equals (carYearName, value, StringComparison.Ordinal)) { return; } 
				carYearName = value;
				OnPropertyChanged ("CarYear");
			}
		}

		[ JsonProperty(PropertyName = "resourceState" ) ]
		public string ResourceStateId
		{
			get { return resourceState; }
			set
			{ if (string.Equals (resourceState, value, StringComparison.Ordinal)) { return; } 
				resourceState = value;
				OnPropertyChanged ("ResourceStateId");
			}
		}

		[ JsonProperty(PropertyName = "resourceStateName" ) ]
		public string ResourceState
		{
			get { return resourceStateName; }
			set
			{ if (string.Equals (resourceStateName, value, StringComparison.Ordinal)) { return; } 
				resourceStateName = value;
				OnPropertyChanged ("ResourceState");
			}
		}

		[ JsonProperty(PropertyName = "personAttr" ) ]
		public string PersonalAttr
		{
			get { return personAttr; }
			set
			{ if (string.Equals (personAttr, value, StringComparison.Ordinal)) { return; } 
				personAttr = value;
				OnPropertyChanged ("PersonalAttr");
			}
		}

		[ JsonProperty(PropertyName = "userAttr" ) ]
		public string UserAttr
		{
			get { return userAttr; }
			set
			{ if (string.Equals (userAttr, value, StringComparison.Ordinal)) { return; } 
				userAttr = value;
				OnPropertyChanged ("UserAttr");
			}
		}

		[ JsonProperty(PropertyName = "productTime" ) ]
		public string ProductTime
		{
			get { return productTime; }
			set
			{ if (string.Equals (productTime, value, StringComparison.Ordinal)) { return; } 
				productTime = value;
				OnPropertyChanged ("ProductTime");
			}
		}

		[ JsonProperty(PropertyName = "arrivalTime" ) ]
		public string ArrivalTime
		{
			get { return arrivalTime; }
			set
			{ if (string.Equals (arrivalTime, value, StringComparison.Ordinal)) { return; } 
				arrivalTime = value;
				OnPropertyChanged ("ArrivalTime");
			}
		}

		[ JsonProperty(PropertyName = "sendPort" ) ]
		public string SendPort
		{
			get { return sendPort; }
			set
			{ if (string.Equals (sendPort, value, StringComparison.Ordinal)) { return; } 
				sendPort = value;
				OnPropertyChanged ("SendPort");
			}
		}

		[ JsonProperty(PropertyName = "goodsPort" ) ]
		public string GoodsPort
		{
			get { return goodsPort; }
			set
			{ if (string.Equals (goodsPort, value, StringComparison.Ordinal)) { return; } 
				goodsPort = value;
				OnPropertyChanged ("GoodsPort");
			}
		}

		/// <summary>
		/// The property is named Procedure but binds to the JSON key formality, and the event is
		/// raised as "Procedure".
		/// </summary>
		[ JsonProperty(PropertyName = "formality" ) ]
		public string Procedure
		{
			get { return formality; }
			set
			{ if (string.Equals (formality, value, StringComparison.Ordinal)) { return; } 
				formality = value;
				OnPropertyChanged ("Procedure");
			}
		}

		[ JsonProperty(PropertyName = "displacement" ) ]
		public string Displacement
		{
			get { return displacement; }
			set
			{ if (string.Equals (displacement, value, StringComparison.Ordinal)) { return; } 
				displacement = value;
				OnPropertyChanged ("Displacement");
			}
		}

		[ JsonProperty(PropertyName = "templateId" ) ]
		public string TemplateId
		{
			get { return templateId; }
			set
			{ if (string.Equals (templateId, value, StringComparison.Ordinal)) { return; } 
				templateId = value;
				OnPropertyChanged ("TemplateId");
			}
		}

		/// <summary>
		/// This JSON key begins with a capital C, unlike the other keys here, and is written
		/// exactly so when serialized.
		/// </summary>
		[ JsonProperty(PropertyName = "CarsTemplateName" ) ]
		public string Template
		{
			get { return carsTemplateName; }
			set
			{ if (string.Equals (carsTemplateName, value, StringComparison.Ordinal)) { return; } 
				carsTemplateName = value;
				OnPropertyChanged ("Template");
			}
		}

		/// <summary>
		/// The JSON keys outterColorId and outterColor are spelled as the data carries them;
		/// renaming the attribute values would stop these fields from mapping.
		/// </summary>
		[ JsonProperty(PropertyName = "outterColorId" ) ]
		public string OcolorId
		{
			get { return outterColorId; }
			set
			{ if (string.Equals (outterColorId, value, StringComparison.Ordinal)) { return; } 
				outterColorId = value;
				OnPropertyChanged ("OcolorId");
			}
		}

		[ JsonProperty(PropertyName = "outterColor" ) ]
		public string Ocolor
		{
			get { return outterColor; }
			set
			{ if (string.Equals (outterColor, value, StringComparison.Ordinal)) { return; } 
				outterColor = value;
				OnPropertyChanged ("Ocolor");
			}
		}

		[ JsonProperty(PropertyName = "innerColorId" ) ]
		public string IcolorId
		{
			get { return innerColorId; }
			set
			{ if (string.Equals (innerColorId, value, StringComparison.Ordinal)) { return; } 
				innerColorId = value;
				OnPropertyChanged ("IcolorId");
			}
		}

		[ JsonProperty(PropertyName = "innerColor" ) ]
		public string Icolor
		{
			get { return innerColor; }
			set
			{ if (string.Equals (innerColor, value, StringComparison.Ordinal)) { return; } 
				innerColor = value;
				OnPropertyChanged ("Icolor");
			}
		}

		/// <summary>
		/// The setter compares by reference, so assigning a new collection with the same items
		/// still raises "Gallery". Adding to or removing from the current collection raises nothing
		/// here, only that collection's own CollectionChanged.
		/// </summary>
		[ JsonProperty(PropertyName = "gallery" )]
		public ObservableCollection<ImageGallery> Gallery
		{
			get { return gallery; }
			set
			{ if (gallery == value) { return; } 
				gallery = value;
				OnPropertyChanged ("Gallery");
			}
		}

		/// <summary>
		/// Unlike Gallery, this starts as an empty collection (see its field), so callers can add
		/// to it without a null check. It is serialized under the key delete_gallery.
		/// </summary>
		[ JsonProperty(PropertyName = "delete_gallery" )]
		public ObservableCollection<ImageGallery> DeleteGallery
		{
			get { return deleteGallery; }
			set
			{ if (deleteGallery == value) { return; } 
				deleteGallery = value;
				OnPropertyChanged ("DeleteGallery");
			}
		}

		#region Private Variables
		/// <summary>
		/// Hidden from the debugger's variable views; the properties above show the same values.
		/// </summary>
		[ DebuggerBrowsable (DebuggerBrowsableState.Never) ]
		private string id, goodsName, goodsNumber, sellerPrice, isSale, isSaleName, fuelOil, fuelOilName, brandId, brandName, carsCommonId, carsCommonName, carSource, carSourceName;
		[ DebuggerBrowsable (DebuggerBrowsableState.Never) ]
		private string carYear, carYearName, resourceState, resourceStateName, personAttr, userAttr, productTime, arrivalTime, sendPort, goodsPort, formality, displacement, templateId, carsTemplateName, outterColorId, outterColor, innerColorId, innerColor;

		/// <summary>
		/// No initializer, so Gallery stays null until it is assigned or filled from JSON, and
		/// readers must allow for null.
		/// </summary>
		[ DebuggerBrowsable (DebuggerBrowsableState.Never) ]
		private ObservableCollection<ImageGallery> gallery;

		[ DebuggerBrowsable (DebuggerBrowsableState.Never) ]
		private ObservableCollection<ImageGallery> deleteGallery = new ObservableCollection<ImageGallery> ();


		#endregion
	}

	/// <summary>
	/// Plain auto-properties with no change notification, so editing an entry after it is bound
	/// does not refresh a view by itself.
	/// </summary>
	public class ImageGallery
	{
		public ImageGallery ()
		{
		}

		[ JsonProperty(PropertyName = "id" ) ]
		public string Id{ get; set; }

		[ JsonProperty(PropertyName = "goodsImg" ) ]
		public string GoodsImg{ get; set; }

		[ JsonProperty(PropertyName = "goodsThumbs" ) ]
		public string GoodsThumbs{ get; set; }

		[ JsonProperty(PropertyName = "isDefault" ) ]
		public string IsDefault{ get; set; }

		/// <summary>
		/// Returns GoodsImg unchanged when it already contains the base address anywhere in the
		/// string; otherwise it prefixes that base. For example, with base B, "a.jpg" gives B +
		/// "a.jpg", while B + "a.jpg" is returned as it is. GoodsImg must be set before this is
		/// read, because Contains is called on it directly.
		/// </summary>
		public string ImagePath
		{ 
			get
			{
				if (GoodsImg.Contains (NetworkConstant.IMAGEURL)) 
				{
					return GoodsImg;
				}
					
				return NetworkConstant.IMAGEURL + GoodsImg;
			}
		}
	}
}
