/*
 * Loads the seller's shop details from the account service on a background task started by the
 * constructor, and lets the user pick a photo, resize it and upload it as the shop image. Picking
 * goes through the device media picker; HandleMediaFile then checks the EXIF orientation, resizes
 * the bytes and stores them in ImageData. The upload command sends ImageData and sets ShopImageUrl
 * from the response. Setters raise change notifications so bound views refresh.
 */
using System;
using Xamarin.Forms;
using XLabs.Ioc;
using XLabs.Platform.Services.Media;
using XLabs.Platform.Device;
using System.Threading.Tasks;
using Pelbelix.Services.Abstract;
using System.IO;
using Pelbelix.NetWork;
using Pelbelix.Helpers;
using Pelbelix.Dependency;
using System.Net.Http;
using Pelbelix.ViewModels;
using Pelbelix.Models;
using ExifLib;

namespace Pelbelix.ViewModels
{
	public class ShopInfoViewModel: BaseViewModel
	{
		private readonly IAccountService _service;
		private readonly IDevice _device;

		private string _shopImageUrl;
		private ShopInfo _shopDetail;
		private byte[] _imageData;
		private float _sellerServiceConnectHeight;

		public ShopInfoViewModel()
		{
			_service = Resolver.Resolve<IAccountService>();
			_device = Resolver.Resolve<IDevice>();
			Title = "店铺资料";
			// Starts at 45; GetShopInfo raises it to 100 once the shop's received count reaches
			// AppConstant.MaxSellerReceived.
			SellerServiceConnectHeight = 45;
			// Not awaited, so the constructor returns at once and ShopDetail arrives later through
			// change notification.
			Task.Factory.StartNew(async () => 
			{
				await GetShopInfo();
			});
		}

		public string ShopImageUrl
		{
			get { return _shopImageUrl; }
			set 
			{
				if(string.Equals(_shopImageUrl, value))
					return;
				_shopImageUrl = value;
				NotifyPropertyChanged("ShopImageUrl"); 
			}
		}

		public ShopInfo ShopDetail
		{
			get { return _shopDetail; }
			set 
			{
				if(_shopDetail == value)
					return;
				_shopDetail = value;
				NotifyPropertyChanged("ShopDetail"); 
			}
		}

		public byte[] ImageData 
		{ 
			get { return _imageData; }
			set
			{
				// No equality check, so every assignment notifies, even with the same array.
				_imageData = value;
				NotifyPropertyChanged("ImageData"); 
			}
		}


		public float SellerServiceConnectHeight 
		{ 
			get { return _sellerServiceConnectHeight; }
			set
			{
				if(_sellerServiceConnectHeight == value)
					return;
				_sellerServiceConnectHeight = value;
				NotifyPropertyChanged("SellerServiceConnectHeight"); 
			}
		}

		public async Task GetShopInfo()
		{
			var result = await _service.GetMyCarShop();
			// A null Message means success; otherwise Value is not read and the message is shown
			// as a toast.
			if(result.Message == null)
			{
				ShopDetail = result.Value;
				if(ShopDetail.SellerReceivedToday >= AppConstant.MaxSellerReceived)
				{
					SellerServiceConnectHeight = 100;
				}
			}else
			{
				DisplayErrorToast(result.Message);
			}
		}

		public async Task<MediaFile> SelectPicture()
		{
			var mediaPicker = _device.MediaPicker;
			var mediaFile = await mediaPicker.SelectPhotoAsync(new CameraMediaStorageOptions
				{
					DefaultCamera = CameraDevice.Front,
					MaxPixelDimension = 1024
				}).ContinueWith<MediaFile>(HandleMediaFile);
			return mediaFile;
		}

		private MediaFile HandleMediaFile(System.Threading.Tasks.Task<MediaFile> t)
		{
			MediaFile result = null;

			// A failed or cancelled pick yields null, which the upload command treats as nothing
			// chosen.
			if (t.IsFaulted || t.IsCanceled)
			return result;

			result = t.Result;
			using (var ms = new MemoryStream())
			{
				bool isRotated = false;
				var orient = result.Exif.Orientation;
				// TopLeft or an unset orientation needs no rotation; any other value passes
				// isRotated true to the resizer.
				if (orient == ExifOrientation.TopLeft || orient == default(ExifOrientation))
				{
					isRotated = false;
				}
				else
				{
					isRotated = true;
				}
				result.Source.CopyTo(ms);
				// Blocking on Result makes ImageData set before SelectPicture's caller resumes.
				ImageData = Resolver.Resolve<IPicture>().ResizeImage(ms.ToArray(), SizeConstant.CAR_UPLOAD_SHOP_IMAGE_SIZE, SizeConstant.CAR_UPLOAD_SHOP_IMAGE_SIZE, isRotated).Result;
			}
			return result;
		}

		public Command UploadShopImageCommand
		{
			get
			{
				// Each getter call builds a new Command.
				return new Command(async () =>
				{
					var file = await SelectPicture();
					if(file != null)
					{
						// Sends the resized ImageData from HandleMediaFile, not the picked file; a
						// failed upload leaves ShopImageUrl unchanged.
						var result = await _service.UpLoadImage(ImageData, EnumImageType.商铺头像);
						if(result.Message == null)
						{
							ShopImageUrl = result.Value.uri;
						}
					}
				});
			}
		}
	}
}
