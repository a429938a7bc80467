/*
 * Backs the form that creates or edits one car listing, held in CarSource, and publishes it
 * through the car service. A new instance fills CarSource with empty ids and placeholder names. It
 * then subscribes to MessagingCenter messages from the picker, input, color and picture pages it
 * opens, and each reply writes a name and id pair or a text value back into CarSource. Setting
 * GoodsId switches the form to edit mode and loads the saved listing from the server, replacing
 * CarSource whole. PublishCarSourceCommand validates the ids, copies them into a fresh
 * CarSourceItem for the request, and on success unsubscribes and pops the page.
 */
using Pelbelix.Dependency;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.NetWork;
using Pelbelix.Services.Abstract;
using Pelbelix.Views;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;
using XLabs.Ioc;
using XLabs.Platform.Device;
using XLabs.Platform.Services.Media;

namespace Pelbelix.ViewModels
{
    public class PublishCarSourceViewModel : BaseViewModel
    {
        private readonly IDevice _device;
        private readonly IAccountService _service;
        private readonly ICarService _car_service;

        private CarSourceItem carSource;
        /// <summary>
        /// Replacing the listing raises ShopName as well as CarSource, because ShopName is computed
        /// from CarSource and has no backing field to notify from.
        /// </summary>
        public CarSourceItem CarSource
        {
            get { return carSource; }
            set
            {
                if (carSource == value)
                    return;
                carSource = value;
                NotifyPropertyChanged("ShopName");
                NotifyPropertyChanged("CarSource");
            }
        }

        private bool isShowProcedure;
        public bool IsShowProcedure
        {
            get { return isShowProcedure; }
            set
            {
                if (isShowProcedure == value)
                    return;
                isShowProcedure = value;
                NotifyPropertyChanged("IsShowProcedure");
            }
        }
        /// <summary>
        /// Joins year, brand, model name and source name with no separator, and drops any part
        /// still holding the placeholder. For example, with year "Y" and brand "B" chosen and the
        /// other two untouched, the result is "YB".
        /// </summary>
        public string ShopName
        {
            get
            {
                return string.Format("{0}{1}{2}{3}",
                    CarSource.CarYear == MessageConstant.TEXT_FILTER_DEFAULT ? string.Empty : CarSource.CarYear,
                    CarSource.Brand == MessageConstant.TEXT_FILTER_DEFAULT ? string.Empty : CarSource.Brand,
                    CarSource.CarsCommonName == MessageConstant.TEXT_FILTER_DEFAULT ? string.Empty : CarSource.CarsCommonName,
                    CarSource.CarResource == MessageConstant.TEXT_FILTER_DEFAULT ? string.Empty : CarSource.CarResource);
            }
        }
        private string goodsId;
        /// <summary>
        /// Setting a non-empty id puts the form in edit mode: the id is copied into CarSource.Id,
        /// and the saved listing is then loaded.
        /// </summary>
        public string GoodsId
        {
            get { return goodsId; }
            set
            {
                if (string.Equals(goodsId, value))
                    return;
                goodsId = value;
                NotifyPropertyChanged();
                 // This setter writes into CarSource, so it depends on the constructor having
                 // created CarSource first.
                 CarSource.Id=goodsId;
                // The load is queued on the main thread and not awaited, so the setter returns
                // before CarSource is replaced.
                if(!string.IsNullOrEmpty(CarSource.Id))
                    Device.BeginInvokeOnMainThread(async () => { await GetCarSourceById(); });
            }
        }
        /// <summary>
        /// Services come from the XLabs resolver, so each must be registered before this view model
        /// is built.
        /// </summary>
        public PublishCarSourceViewModel()
        {
            _device = Resolver.Resolve<IDevice>();
            _service = Resolver.Resolve<IAccountService>();
            _car_service = Resolver.Resolve<ICarService>();
            IsShowProcedure = false;
            // InitCarSource must run before RegisterMessager, because every message handler writes
            // into CarSource.
            InitCarSource();
            RegisterMessager();
        }
        #region 初始化
        /// <summary>
        /// 初始化车源信息
        /// </summary>
        private void InitCarSource()
        {
            // Every id starts as an empty string, which IsValid treats as not yet chosen. IsSale
            // is the only field that starts filled, with sale id "1", so a new listing passes that
            // check without a pick.
            CarSource =new CarSourceItem();
            CarSource.GoodsName = string.Empty;
            CarSource.GoodsNumber = string.Empty;
            CarSource.SellerPrice = string.Empty;
            CarSource.IsSale = "上架";
            CarSource.IsSaleId = "1";
            CarSource.OilTypeId = string.Empty;
            CarSource.BrandId = string.Empty;
            CarSource.CarsCommonId = string.Empty;
            CarSource.CarResourceId = string.Empty;
            CarSource.CarYearId = string.Empty;
            CarSource.CarResourceId = string.Empty;
            CarSource.TemplateId = string.Empty;
            CarSource.OcolorId = string.Empty;
            CarSource.IcolorId = string.Empty;
            CarSource.Displacement = string.Empty;
            CarSource.SendPort = string.Empty;
            CarSource.GoodsPort = string.Empty;
            CarSource.ResourceStateId = string.Empty;
            // Display names start as the filter placeholder. ShopName and the configure command
            // compare against this placeholder, not against empty.
            CarSource.OilType = MessageConstant.TEXT_FILTER_DEFAULT;
            CarSource.Brand = MessageConstant.TEXT_FILTER_DEFAULT;
            CarSource.CarsCommonName = MessageConstant.TEXT_FILTER_DEFAULT;
            CarSource.CarResource = MessageConstant.TEXT_FILTER_DEFAULT;
            CarSource.CarYear = MessageConstant.TEXT_FILTER_DEFAULT;
            CarSource.CarResource = MessageConstant.TEXT_FILTER_DEFAULT;
            CarSource.Template = MessageConstant.TEXT_FILTER_DEFAULT;
            CarSource.Ocolor = MessageConstant.TEXT_FILTER_DEFAULT;
            CarSource.Icolor = MessageConstant.TEXT_FILTER_DEFAULT;
            CarSource.PersonalAttr = MessageConstant.TEXT_FILTER_DEFAULT;
            CarSource.ResourceState = MessageConstant.TEXT_FILTER_DEFAULT;
            CarSource.Gallery = new System.Collections.ObjectModel.ObservableCollection<ImageGallery>();
            // DateTime.MinValue formats to "0001-01" and "0001-01-01" in the Gregorian calendar,
            // so ProductTime is never empty for a new listing and passes the production date
            // check.
            CarSource.ProductTime = DateTime.MinValue.ToString("yyyy-MM");
            CarSource.ArrivalTime = DateTime.MinValue.ToString("yyyy-MM-dd");
        }

        private byte[] imageData;
        /// <summary>
        /// Holds the resized bytes of the last picked photo. SelectPicture sets it, and
        /// AddImageCommand reads it after awaiting that call.
        /// </summary>
        public byte[] ImageData
        {
            get { return imageData; }
            set
            {
                imageData = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        #region 消息模块
        /// <summary>
        /// 注册来自其他View确认的信息
        /// </summary>
        private void RegisterMessager()
        {
            // Each handler keeps one field pair in step: the display name shown on the form and
            // the id that IsValid checks and PublishCarSourceCommand sends.
            MessagingCenter.Subscribe<PublishCarSourceTypeViewModel, FactorItem>(this, MessageConstant.MSG_ID_PUBLISH_SOURCE_TYPE, (obj, arg) =>
            {
                CarSource.CarResource = arg.Name;
                CarSource.CarResourceId = arg.Id;
            });
            MessagingCenter.Subscribe<PublishCarSourceBrandViewModel, FactorItem>(this, MessageConstant.MSG_ID_PUBLISH_CAR_BRAND, (obj, arg) =>
            {
                CarSource.Brand = arg.Name;
                CarSource.BrandId = arg.Id;
            });
            MessagingCenter.Subscribe<FindCarByModelViewModel, FactorItem>(this, MessageConstant.MSG_ID_FINDCAR_MODEL, (obj, arg) =>
            {
                CarSource.CarsCommonName = arg.Name; 
                CarSource.CarsCommonId = arg.Id;
            });
            MessagingCenter.Subscribe<PublishCarSourceModelTemplateViewModel, FactorItem>(this, MessageConstant.MSG_ID_PUBLISH_MODEL_TEMPLATE, (obj, arg) =>
            {
                CarSource.Template = arg.Name;
                CarSource.TemplateId = arg.Id;
            });
            MessagingCenter.Subscribe<PublishCarSourceOilViewModel, FactorItem>(this, MessageConstant.MSG_ID_PUBLISH_OIL_TYPE, (obj, arg) =>
            {
                CarSource.OilType=arg.Name;
                CarSource.OilTypeId = arg.Id;
            });
            MessagingCenter.Subscribe<FindCarByColorViewModel, FactorItem>(this, MessageConstant.MSG_ID_CUSTOMIZE_COLOR_IN, (obj, arg) =>
            {
                CarSource.IcolorId = arg.Id;
                CarSource.Icolor=arg.Name;
            });
            MessagingCenter.Subscribe<FindCarByColorViewModel, FactorItem>(this, MessageConstant.MSG_ID_CUSTOMIZE_COLOR_OUT, (obj, arg) =>
            {
                CarSource.OcolorId = arg.Id;
                CarSource.Ocolor = arg.Name;
            });
            MessagingCenter.Subscribe<PublishCarSourceSaleTypeViewModel, FactorItem>(this, MessageConstant.MSG_ID_PUBLISH_MODEL_IS_SALE, (obj, arg) =>
            {
                CarSource.IsSale=arg.Name;
                CarSource.IsSaleId = arg.Id;
            });
            MessagingCenter.Subscribe<PublishCarSourceStateViewModel, FactorItem>(this, MessageConstant.MSG_ID_PUBLISH_RESOURCE_STATE, (obj, arg) =>
            {
                CarSource.ResourceState = arg.Name;
                CarSource.ResourceStateId = arg.Id;
                // Resource state id "1" is the only value that shows the procedure field. Any
                // other state hides it.
                IsShowProcedure = CarSource.ResourceStateId == "1";
                // Hiding the field also clears any procedure text already typed, so that text is
                // not published. Switching back to state "1" does not restore it.
                CarSource.Procedure = IsShowProcedure ? CarSource.Procedure : string.Empty;
            });
            MessagingCenter.Subscribe<PublishCarSourceProductYearViewModel, FactorItem>(this, MessageConstant.MSG_ID_PUBLISH_PRODUCT_YEAR, (obj, arg) =>
            {
                CarSource.CarYear = arg.Name;
                CarSource.CarYearId = arg.Id;
            });
            MessagingCenter.Subscribe<PublishCarSourceConfigureViewModel, string[]>(this, MessageConstant.MSG_ID_PUBLISH_CAR_CONFIGURE, (obj, arg) =>
            {
                // The configure page replies with a two-element array: element 0 becomes
                // PersonalAttr and element 1 becomes UserAttr.
                CarSource.PersonalAttr = arg[0];
                CarSource.UserAttr= arg[1];
            });
            MessagingCenter.Subscribe<PublishCarSourceInputViewModel, string>(this, MessageConstant.MSG_ID_PUBLISH_CAR_NAME, (obj, arg) =>
            {
                CarSource.GoodsName = arg;
            });
            MessagingCenter.Subscribe<PublishCarSourceInputViewModel, string>(this, MessageConstant.MSG_ID_PUBLISH_CAR_NUM, (obj, arg) =>
            {
                CarSource.GoodsNumber = arg;
            });
            MessagingCenter.Subscribe<PublishCarSourceInputViewModel, string>(this, MessageConstant.MSG_ID_PUBLISH_CAR_PRICE, (obj, arg) =>
            {
                CarSource.SellerPrice = arg;
            });
            MessagingCenter.Subscribe<PublishCarSourceInputViewModel, string>(this, MessageConstant.MSG_ID_PUBLISH_CAR_DIS, (obj, arg) =>
            {
                CarSource.Displacement = arg;
            });
            MessagingCenter.Subscribe<PublishCarSourceInputViewModel, string>(this, MessageConstant.MSG_ID_PUBLISH_CAR_ARRIVAL_PORT, (obj, arg) =>
            {
                CarSource.GoodsPort = arg;
            });
            MessagingCenter.Subscribe<PublishCarSourceInputViewModel, string>(this, MessageConstant.MSG_ID_PUBLISH_CAR_SEND_PORT, (obj, arg) =>
            {
                CarSource.SendPort = arg;
            });
            MessagingCenter.Subscribe<PublishCarSourceInputViewModel, string>(this, MessageConstant.MSG_ID_PUBLISH_CAR_PROCEDURE, (obj, arg) =>
            {
                CarSource.Procedure = arg;
            });
            // Deletes a gallery image by its path, which arrives in arg[1]. Only the first image
            // with that path is removed from the visible gallery.
            MessagingCenter.Subscribe<DisplayPictureViewModel, string[]>(this, MessageConstant.MSG_ID_DELETE_IMAGE,
                (obj, arg) =>
                {
                    // The gallery is copied to a list so that the item can be removed and a new
                    // collection built from what is left.
                    List<ImageGallery> galleries = new List<ImageGallery>();
                    foreach (var item in CarSource.Gallery)
                    {
                        galleries.Add(item);
                    }
                    var deleteItem = galleries.Where(a => a.ImagePath == arg[1]).FirstOrDefault();
                    if (deleteItem != null)
                    {
                        // DeleteGallery gets at most one entry per path, so deleting the same
                        // image twice still records it only once.
                        var isContain = CarSource.DeleteGallery.Where(a => a.ImagePath == deleteItem.ImagePath).ToList();
                        if (isContain == null || isContain.Count == 0)
                        {
                            CarSource.DeleteGallery.Add(deleteItem);
                        }
                        galleries.Remove(deleteItem);
                    }
                    // Assigning a new collection, even when nothing matched, gives any binding on
                    // Gallery a fresh instance to read.
                    CarSource.Gallery = new System.Collections.ObjectModel.ObservableCollection<ImageGallery>(galleries);
                });
        }

        /// <summary>
        /// 在离开该页面时，清除消息信息
        /// </summary>
        private void UnRegisterMessager()
        {
            // Each Unsubscribe must repeat the sender type, argument type and message id of its
            // Subscribe call. A mismatch leaves that handler attached, and it keeps writing into
            // this listing.
            MessagingCenter.Unsubscribe<PublishCarSourceTypeViewModel, FactorItem>(this, MessageConstant.MSG_ID_PUBLISH_SOURCE_TYPE);
            MessagingCenter.Unsubscribe<PublishCarSourceBrandViewModel, FactorItem>(this, MessageConstant.MSG_ID_PUBLISH_CAR_BRAND);
            MessagingCenter.Unsubscribe<FindCarByModelViewModel, FactorItem>(this, MessageConstant.MSG_ID_FINDCAR_MODEL);
            MessagingCenter.Unsubscribe<PublishCarSourceModelTemplateViewModel, FactorItem>(this, MessageConstant.MSG_ID_PUBLISH_MODEL_TEMPLATE);
            MessagingCenter.Unsubscribe<PublishCarSourceOilViewModel, FactorItem>(this, MessageConstant.MSG_ID_PUBLISH_OIL_TYPE);
            MessagingCenter.Unsubscribe<FindCarByColorViewModel, FactorItem>(this, MessageConstant.MSG_ID_CUSTOMIZE_COLOR_IN);
            MessagingCenter.Unsubscribe<FindCarByColorViewModel, FactorItem>(this, MessageConstant.MSG_ID_CUSTOMIZE_COLOR_OUT);
            MessagingCenter.Unsubscribe<PublishCarSourceSaleTypeViewModel, FactorItem>(this, MessageConstant.MSG_ID_PUBLISH_MODEL_IS_SALE);
            MessagingCenter.Unsubscribe<PublishCarSourceStateViewModel, FactorItem>(this, MessageConstant.MSG_ID_PUBLISH_RESOURCE_STATE);
            MessagingCenter.Unsubscribe<PublishCarSourceProductYearViewModel, FactorItem>(this, MessageConstant.MSG_ID_PUBLISH_PRODUCT_YEAR);
            MessagingCenter.Unsubscribe<PublishCarSourceConfigureViewModel, string[]>(this, MessageConstant.MSG_ID_PUBLISH_CAR_CONFIGURE);
            MessagingCenter.Unsubscribe<PublishCarSourceInputViewModel, string>(this, MessageConstant.MSG_ID_PUBLISH_CAR_NAME);
            MessagingCenter.Unsubscribe<PublishCarSourceInputViewModel, string>(this, MessageConstant.MSG_ID_PUBLISH_CAR_NUM);
            MessagingCenter.Unsubscribe<PublishCarSourceInputViewModel, string>(this, MessageConstant.MSG_ID_PUBLISH_CAR_PRICE);
            MessagingCenter.Unsubscribe<PublishCarSourceInputViewModel, string>(this, MessageConstant.MSG_ID_PUBLISH_CAR_DIS);
            MessagingCenter.Unsubscribe<PublishCarSourceInputViewModel, string>(this, MessageConstant.MSG_ID_PUBLISH_CAR_ARRIVAL_PORT);
            MessagingCenter.Unsubscribe<PublishCarSourceInputViewModel, string>(this, MessageConstant.MSG_ID_PUBLISH_CAR_SEND_PORT);
            MessagingCenter.Unsubscribe<PublishCarSourceInputViewModel, string>(this, MessageConstant.MSG_ID_PUBLISH_CAR_PROCEDURE);
            MessagingCenter.Unsubscribe<DisplayPictureViewModel, string[]>(this, MessageConstant.MSG_ID_DELETE_IMAGE);
        }
        #endregion
        #region 推送页面

        private Command pushToCarSourcePageCommand;
        public Command PushToCarSourcePageCommand
        {
            get
            {
                // This command is built on first read and cached. Other commands without a backing
                // field build a new Command on every read.
                return pushToCarSourcePageCommand ??
                    (pushToCarSourcePageCommand = new Command(async () => await Navigation.PushAsync<PublishCarSourceTypeViewModel>()));
            }
        }

        private Command pushToCarBrandPageCommand;
        public Command PushToCarBrandPageCommand
        {
            get
            {
                return pushToCarBrandPageCommand ??
                    (pushToCarBrandPageCommand = new Command(async () => await Navigation.PushAsync<PublishCarSourceBrandViewModel>()));
            }
        }

        public Command PushToCarModelPageCommand
        {
            get
            {
                // The model list is filtered by brand, so a brand must be picked first. Without
                // one, the command shows a toast and does not navigate.
                return new Command(async () =>
                {
                    if (string.IsNullOrEmpty(CarSource.BrandId))
                    {
                        DisplayWarningToast(MessageConstant.TOAST_WARNING_BRAND_IS_NULL);
                        return;
                    }

                    // The brand id is handed to the model page through the initializer, which runs
                    // before the page is shown.
                    await Navigation.PushAsync<FindCarByModelViewModel>((v, p) => v.BrandId = CarSource.BrandId);
                });
            }
        }
        public Command PushToPTemplatePageCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // The template page lists templates for one model, so a model id must be
                    // chosen first.
                    if (string.IsNullOrEmpty(CarSource.CarsCommonId))
                    {
                        DisplayWarningToast("请先选择车型！");
                        return;
                    }
                    await Navigation.PushAsync<PublishCarSourceModelTemplateViewModel>((v, p) => v.SelectedModelId = CarSource.CarsCommonId);
                });
            }
        }
        public Command PushToCarOilTypePageCommand
        {
            get
            {
                return new Command(async () => await Navigation.PushAsync<PublishCarSourceOilViewModel>());
            }
        }
        public Command PushToExColorPageCommand
        {
            get
            {
                // The same color page serves both exterior and interior colors. ColorType tells it
                // which one is being picked, and RegisterMessager listens for both replies.
                return new Command(async () => await Navigation.PushAsync<FindCarByColorViewModel>((v, p) => v.ColorType = EnumCustomizeColorType.Out));
            }
        }
        public Command PushToInColorPageCommand
        {
            get
            {
                return new Command(async () => await Navigation.PushAsync<FindCarByColorViewModel>((v, p) => v.ColorType = EnumCustomizeColorType.In));
            }
        }
        public Command PushToIsSalePageCommand
        {
            get
            {
                return new Command(async () => await Navigation.PushAsync<PublishCarSourceSaleTypeViewModel>());
            }
        }

        public Command PushToResourceStatePageCommand
        {
            get
            {
                return new Command(async () => await Navigation.PushAsync<PublishCarSourceStateViewModel>());
            }
        }

        private Command pushToCarYearPageCommand;
        public Command PushToCarYearPageCommand
        {
            get
            {
                return pushToCarYearPageCommand ??
                    (pushToCarYearPageCommand = new Command(async () =>
                    {
                        await Navigation.PushAsync<PublishCarSourceProductYearViewModel>();
                    }));
            }
        }
        private Command pushToCarConfigurePageCommand;
        public Command PushToCarConfigurePageCommand
        {
            get
            {
                return pushToCarConfigurePageCommand ??
                    (pushToCarConfigurePageCommand = new Command(async () =>
                    {
                        // Both the brand id and the brand name are checked: an empty id or a name
                        // still equal to the placeholder both block navigation.
                        if (string.IsNullOrEmpty(CarSource.BrandId) || MessageConstant.TEXT_FILTER_DEFAULT.Equals(CarSource.Brand))
                        {
                            DisplayWarningToast("请先选择汽车品牌！");
                            return;
                        }
                        await Navigation.PushAsync<PublishCarSourceConfigureViewModel>((vm, p) =>
                        {
                            vm.SelectedCarBrand = CarSource.BrandId;
                            // The configure page gets the current listing id, which is empty for a
                            // new listing, together with the brand.
                            vm.GoodsId = CarSource.Id;
                            // When no user attributes have been entered yet, the page is seeded
                            // with the placeholder text instead of an empty string.
                            vm.CustomizeCarOtherRequire = string.IsNullOrEmpty(CarSource.UserAttr) ?MessageConstant.TEXT_PLACEHOLDER_OTHER_CONDITION : CarSource.UserAttr;
                        });
                    }));
            }
        }
        public Command PushToCarPricePageCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Each input command opens the same free-text page, seeded with the field's
                    // current value and the enum member that names the field. Its reply is handled
                    // by the PublishCarSourceInputViewModel subscriptions in RegisterMessager.
                    await Navigation.PushAsync<PublishCarSourceInputViewModel>((viewmodel, page) =>
                    {
                        viewmodel.InputText = CarSource.SellerPrice;
                        viewmodel.InputType = EnumPublishInputType.销售价;
                    });
                });
            }
        }
        public Command PushToGoodsNamePageCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await Navigation.PushAsync<PublishCarSourceInputViewModel>((viewmodel, page) =>
                    {
                        viewmodel.InputText = CarSource.GoodsName;
                        viewmodel.InputType = EnumPublishInputType.商品名称;
                    });
                });
            }
        }
        public Command PushToGoodsNumberPageCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await Navigation.PushAsync<PublishCarSourceInputViewModel>((viewmodel, page) =>
                    {
                        viewmodel.InputText = CarSource.GoodsNumber;
                        viewmodel.InputType = EnumPublishInputType.车架号;
                    });
                });
            }
        }
        public Command PushToGoodsPortPageCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await Navigation.PushAsync<PublishCarSourceInputViewModel>((viewmodel, page) =>
                    {
                        viewmodel.InputText = CarSource.GoodsPort;
                        viewmodel.InputType = EnumPublishInputType.到货港;
                    });
                });
            }
        }
        public Command PushToSendPortPageCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await Navigation.PushAsync<PublishCarSourceInputViewModel>((viewmodel, page) =>
                    {
                        viewmodel.InputText = CarSource.SendPort;
                        viewmodel.InputType = EnumPublishInputType.发货港;
                    });
                });
            }
        }
        public Command PushToProcedurePageCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await Navigation.PushAsync<PublishCarSourceInputViewModel>((viewmodel, page) =>
                    {
                        viewmodel.InputText = CarSource.Procedure;
                        viewmodel.InputType = EnumPublishInputType.车辆手续;
                    });
                });
            }
        }
        public Command PushToDisplacementPageCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await Navigation.PushAsync<PublishCarSourceInputViewModel>((viewmodel, page) =>
                    {
                        viewmodel.InputText = CarSource.Displacement;
                        viewmodel.InputType = EnumPublishInputType.汽车排量;
                    });
                });
            }
        }
        #endregion
        #region 添加图片
        /// <summary>
        /// Lets the user pick a photo, stores a resized copy in ImageData and returns the picked
        /// file. It returns null when the picker faults or is cancelled, so the caller sees no
        /// exception in either case.
        /// </summary>
        public async Task<MediaFile> SelectPicture()
        {
            var mediaPicker = _device.MediaPicker;
            var photo = await mediaPicker.SelectPhotoAsync(new CameraMediaStorageOptions
            {
                DefaultCamera = CameraDevice.Front,
                MaxPixelDimension = 1024,                
            }).ContinueWith<MediaFile>(t => {
                // The faulted and cancelled branches do nothing and fall through to the final
                // return null.
                if (t.IsFaulted)
                {
                }
                else if (t.IsCanceled)
                {
                }
                else
                {
                    var mediafile = t.Result;
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        var rotate = false;
                        // Only Unknown and TopLeft orientations are treated as upright. Any other
                        // EXIF orientation asks the resizer to rotate.
                        switch (mediafile.Exif.Orientation)
                        {
                            case ExifLib.ExifOrientation.Unknown:
                            case ExifLib.ExifOrientation.TopLeft:
                                rotate = false;
                                break;
                            default:
                                rotate = true;
                                break;
                        }
                        mediafile.Source.CopyTo(memoryStream);
                        // The output width is fixed at the upload width constant, and the height
                        // keeps the photo's aspect ratio using integer arithmetic, multiplying
                        // before dividing. For example, a 4000 by 3000 photo gets a height of the
                        // width constant times 3000 divided by 4000, which is three quarters of
                        // the width, truncated. The continuation waits on the resize result before
                        // it returns.
                        ImageData = Resolver.Resolve<IPicture>().ResizeImage(memoryStream.ToArray(),
                            SizeConstant.CAR_UPLOAD_IMAGE_WIDTH,
                            SizeConstant.CAR_UPLOAD_IMAGE_WIDTH * mediafile.Exif.Height / mediafile.Exif.Width, rotate).Result;
                    }
                    // The upload in AddImageCommand sends ImageData.
                    return mediafile;
                }
                // Reached only from the faulted and cancelled branches.
                return null;
            });
            return photo;
        }
        public Command EditImageCommand
        {
            get
            {
                return new Command(async obj =>
                {
                    // The command parameter must be a boxed int, the gallery position. Any other
                    // type makes this cast throw.
                    int index = (int)obj;
                    // The picture page is modal and receives the position as a string, along with
                    // the image path at that position.
                    await Navigation.PushModalAsync<DisplayPictureViewModel>((v, p) => 
                    {
                        v.Index = index.ToString();
                        v.SelectedImgeSource = CarSource.Gallery[index].ImagePath;
                    });
                });
            }
        }

        public Command AddImageCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // A null media file means nothing usable was picked, so nothing is uploaded.
                    var media = await SelectPicture();
                    if (media == null)
                        return;
                    // Uploads the resized bytes straight away; the listing keeps the returned path.
                    var result = await _service.UpLoadImage(ImageData, EnumImageType.车);
                    // Any non-null Message from the upload counts as a failure. The toast shows it
                    // and the gallery is left unchanged.
                    if (result.Message != null)
                    {
                        DisplayWarningToast(result.Message);
                        return;
                    }
                    // A newly uploaded image gets Id "0".
                    ImageGallery gallery = new ImageGallery()
                    {
                        Id = "0",
                        GoodsImg = result.Value.url,
                        GoodsThumbs = result.Value.thumbnail_url
                    };
                    var galleries = CarSource.Gallery;
                    // The new image goes to the front, so it appears first. The collection is then
                    // rewrapped so that Gallery is assigned a new instance.
                    galleries.Insert(0, gallery);
                    CarSource.Gallery = new System.Collections.ObjectModel.ObservableCollection<ImageGallery>(galleries);
                });
            }
        }
        #endregion

        #region 确认发布
        /// <summary>
        /// 验证非空项
        /// </summary>
        /// <returns></returns>
        bool IsValid()
        {
            // Checks required fields in a fixed order and toasts only the first one missing,
            // returning false. Most checks test ids instead of names, because names start as
            // placeholders and are never empty.
            if(string.IsNullOrEmpty(CarSource.GoodsName))
            {
                DisplayWarningToast("商品名称不能为空!");
                return false;
            }
            if (string.IsNullOrEmpty(CarSource.SellerPrice))
            {
                DisplayWarningToast("销售价不能为空!");
                return false;
            }
            if (string.IsNullOrEmpty(CarSource.IsSaleId))
            {
                DisplayWarningToast("商品状态不能为空!");
                return false;
            }
            if (string.IsNullOrEmpty(CarSource.OilTypeId))
            {
                DisplayWarningToast("燃油类型不能为空!");
                return false;
            }
            if (string.IsNullOrEmpty(CarSource.BrandId))
            {
                DisplayWarningToast("车牌类型不能为空!");
                return false;
            }
            if (string.IsNullOrEmpty(CarSource.CarsCommonId))
            {
                DisplayWarningToast("车型不能为空!");
                return false;
            }
            if (string.IsNullOrEmpty(CarSource.ResourceStateId))
            {
                DisplayWarningToast("货源不能为空!");
                return false;
            }
            if (string.IsNullOrEmpty(CarSource.CarResourceId))
            {
                DisplayWarningToast("车源不能为空!");
                return false;
            }
            if (string.IsNullOrEmpty(CarSource.CarYearId))
            {
                DisplayWarningToast("年份不能为空!");
                return false;
            }
            if (string.IsNullOrEmpty(CarSource.ProductTime))
            {
                DisplayWarningToast("生产日期不能为空!");
                return false;
            }
            if (string.IsNullOrEmpty(CarSource.GoodsPort))
            {
                DisplayWarningToast("到货港不能为空!");
                return false;
            }
            // The send port is required only when resource state id is "2". For any other state it
            // may stay empty.
            if (!string.IsNullOrEmpty(CarSource.ResourceStateId) && CarSource.ResourceStateId == "2" && string.IsNullOrEmpty(CarSource.SendPort))
            {
                DisplayWarningToast("发货港不能为空!");
                return false;
            }
            if (string.IsNullOrEmpty(CarSource.Displacement))
            {
                DisplayWarningToast("汽车排量不能为空!");
                return false;
            }
            if (string.IsNullOrEmpty(CarSource.OcolorId))
            {
                DisplayWarningToast("外观颜色不能为空!");
                return false;
            }
            if (string.IsNullOrEmpty(CarSource.IcolorId))
            {
                DisplayWarningToast("内饰颜色不能为空!");
                return false;
            }
            // A null gallery skips this check. Only an existing but empty gallery blocks
            // publishing.
            if(CarSource.Gallery!=null && CarSource.Gallery.Count <= 0)
            {
                DisplayWarningToast("请上传车源图片!");
                return false;
            }
            return true;
        }
        private Command publishCarSourceCommand;
        public Command PublishCarSourceCommand
        {
            get
            {
                return publishCarSourceCommand ??
                    (publishCarSourceCommand = new Command(async () =>
                    {
                        // Nothing is sent unless validation passes. IsValid has already shown the
                        // reason.
                        if (!IsValid())
                            return;
                        // A fresh request object is built from CarSource, so the form's own
                        // listing is never sent as it stands. Gallery and DeleteGallery are passed
                        // by reference, not copied.
                        CarSourceItem param = new CarSourceItem();
                        param.BrandId = CarSource.BrandId;
                        param.Displacement = CarSource.Displacement;
                        param.OilTypeId = CarSource.OilTypeId;
                        param.GoodsName = CarSource.GoodsName;
                        param.GoodsNumber = CarSource.GoodsNumber;
                        param.GoodsPort = CarSource.GoodsPort;
                        param.Procedure = CarSource.Procedure;
                        param.IcolorId = CarSource.IcolorId;
                        // Falls back to sale id "1" when no sale state is set, the same default
                        // InitCarSource uses.
                        param.IsSaleId = string.IsNullOrEmpty(CarSource.IsSaleId) ? "1" : CarSource.IsSaleId;
                        param.OcolorId = CarSource.OcolorId;
                        param.SellerPrice = CarSource.SellerPrice;
                        param.ProductTime = CarSource.ProductTime;
                        param.CarResourceId = CarSource.CarResourceId;
                        param.ResourceStateId = CarSource.ResourceStateId;
                        param.ArrivalTime = CarSource.ArrivalTime;
                        param.SendPort = CarSource.SendPort;
                        param.CarYearId = CarSource.CarYearId;
                        param.Procedure = CarSource.Procedure;
                        // An empty attribute string is sent as "[]". A null value or the
                        // placeholder passes through unchanged.
                        param.PersonalAttr = CarSource.PersonalAttr == string.Empty ? "[]" : CarSource.PersonalAttr;
                        param.UserAttr = CarSource.UserAttr == string.Empty ? "[]" : CarSource.UserAttr;
                        param.CarsCommonId = CarSource.CarsCommonId;
                        param.TemplateId = CarSource.TemplateId;
                        param.Gallery = CarSource.Gallery;
                        param.DeleteGallery = CarSource.DeleteGallery;
                        // A listing with no id is sent with id "0". An edited listing keeps the id
                        // it was loaded with.
                        param.Id = string.IsNullOrEmpty(CarSource.Id) ? "0" : CarSource.Id;
                        var result = await _car_service.PublishCarSource(param);
                        // A non-null ErrorCode means the publish failed: its message is shown, the
                        // form stays open and the subscriptions remain.
                        if (result.ErrorCode != null)
                        {
                            DisplayWarningToast(result.Message);
                            return;
                        }
                        // The manage page reloads when it appears again. Subscriptions are
                        // removed before popping, so this instance stops receiving picks.
                        UnRegisterMessager();
                        await Navigation.PopAsync();
                    }));
            }
        }
        #endregion
        #region 页面滞后请求
        /// <summary>
        /// 如果是编辑模式，则需要滞后请求当前车源数据
        /// </summary>
        /// <returns></returns>
        public async Task GetCarSourceById()
        {
            ServiceResponse<GetCarSourceResult> result;
            // Loads the listing for the current GoodsId. When ErrorCode is set, nothing changes
            // and no message is shown.
            result = await _car_service.GetCarSourceById(GoodsId);
            if (result.ErrorCode == null)
            {
                // The server's goods_info is the listing itself, ids and names alike.
                CarSource = result.Value.GoodInfo;
                // The date pickers show the loaded production and arrival dates.
                MessagingCenter.Send(this, MessageConstant.MSG_ID_UPDATE_TIME, new string[] { CarSource.ProductTime, CarSource.ArrivalTime });
                // Uses the same rule as the resource state handler: state id "1" shows the
                // procedure field.
                IsShowProcedure = CarSource.ResourceStateId == "1";
            }
        }
        #endregion

        public override void OnAppearing()
        {
            base.OnAppearing();
            // The title depends on CarSource.Id. It is set on each appearance, so it picks up an
            // id assigned after construction.
            if (string.IsNullOrEmpty(CarSource.Id))
            {
                Title = MessageConstant.TEXT_TITLE_PUBLISH_CAR_SOURCE;
                return;
            }
            Title = MessageConstant.TEXT_TITLE_PUBLISH_CAR_SOURCE_EDIT;
        }
        public override bool OnBackButtonPressed()
        {
            // Leaving by the hardware back button unsubscribes first, so this instance stops
            // receiving replies meant for the form.
            UnRegisterMessager();
            return base.OnBackButtonPressed();
        }
        public override async Task ExecuteBackCommand()
        {
            // The toolbar back path unsubscribes too. Either way out removes the handlers before
            // the page closes.
            UnRegisterMessager();
            await base.ExecuteBackCommand();
        }
    }
}
