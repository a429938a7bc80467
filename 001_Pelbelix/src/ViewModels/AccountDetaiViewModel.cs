/*
 * Backs the account detail page. It loads the profile fields from Settings, lets the user pick and
 * resize a new avatar photo, and opens separate edit pages for name, QQ, sex and email. Edited
 * values come back through MessagingCenter subscriptions that are made in the constructor and
 * dropped on either back path. UpDateAccountDetail uploads any picked image first, then sends the
 * whole profile, and writes Settings back only when the service reports success.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Pelbelix.Dependency;
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.NetWork;
using Pelbelix.Services.Abstract;
using ExifLib;
using FFImageLoading.Forms;
using Xamarin.Forms;
using XLabs.Ioc;
using XLabs.Platform.Device;
using XLabs.Platform.Services.Media;

namespace Pelbelix.ViewModels
{
    /// <summary>
    /// Each text property skips the change notification when the new value equals the current one,
    /// so rebinding an unchanged value raises no PropertyChanged.
    /// </summary>
    public class AccountDetaiViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved once in the constructor; SelectPicture uses its MediaPicker.
        /// </summary>
        readonly IDevice _device;
        /// <summary>
        /// Used only by UpDateAccountDetail, for the image upload and the profile update.
        /// </summary>
        readonly IAccountService _service;
        private string _avatar;
        private string _userName;
        private string _sex;
        private string _number;
        private string _qqNum;
        private string _email;        
        /// <summary>
        /// Holds the resized bytes of a newly picked avatar; null means no new picture has been
        /// chosen since the last save.
        /// </summary>
        private byte[] _imageData;
        private Command selectPictureCommand;
        private Command pushToAlterUserNamePageCommand;
        private Command pushToAlterQQNumPageCommand;
        private Command pushToAlterSexPageCommand;
        private Command pushToAlterEmailPageCommand;
        /// <summary>
        /// Subscriptions are made before the fields are filled from Settings, so an edit page
        /// opened from here can always report back to this instance.
        /// </summary>
        public AccountDetaiViewModel()
        {
            Title = MessageConstant.TEXT_TITLE_ACCOUNTDETAIL;
            _device = Resolver.Resolve<IDevice>();
            _service = Resolver.Resolve<IAccountService>();
            RegisterMessage();
            InitControlValue();         
        }

        public string Avatar
        {
            get => _avatar;
            set
            {
                if (string.Equals(_avatar, value))
                    return;
                _avatar = value;
                NotifyPropertyChanged();
            }
        }

        public string UserName
        {
            get => _userName;
            set
            {
                if (string.Equals(_userName, value))
                    return;
                _userName = value;
                NotifyPropertyChanged();
            }
        }

        public string Sex
        {
            get => _sex;
            set
            {
                if (string.Equals(_sex, value))
                    return;
                _sex = value;
                NotifyPropertyChanged();
            }
        }

        public string PhoneNumber
        {
            get => _number;
            set
            {
                if (string.Equals(_number, value))
                    return;
                _number = value;
                NotifyPropertyChanged();
            }
        }

        public string QQNum
        {
            get => _qqNum;
            set
            {
                if (string.Equals(_qqNum, value))
                    return;
                _qqNum = value;
                NotifyPropertyChanged();
            }
        }

        public string Email
        {
            get => _email;
            set
            {
                if (string.Equals(_email, value))
                    return;
                _email = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Chooses the source in order: picked bytes first, then the saved avatar URI, then the
        /// bundled default image. For example, with ImageData null and AvatarSettings empty, the
        /// default path is returned.
        /// </summary>
        public ImageSource UserImageSource
        {
            get
            {
                // Settings.AvatarSettings must be an absolute URI when it is not empty, or the Uri
                // constructor throws.
                return ImageData == null ? string.IsNullOrEmpty(Settings.AvatarSettings) ? (ImageSource)"Images/Account/touxiang_default" : 
                        ImageSource.FromUri(new Uri(Settings.AvatarSettings)) : 
                     ImageSource.FromStream(() => new MemoryStream(ImageData));
                
            }
            set
            {
                if (UserImageSource == value)
                    return;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Also raises UserImageSource so a bound image refreshes as soon as new bytes are set.
        /// </summary>
        public byte[] ImageData
        {
            get => _imageData;
            set
            {
                _imageData = value;
                NotifyPropertyChanged(nameof(UserImageSource));
                NotifyPropertyChanged(nameof(ImageData));
            }
        }
        /// <summary>
        /// Each edit page publishes its result under a message id, and the handler copies it into
        /// the matching property. Unsubscribing needs the same sender type and id as the
        /// subscription.
        /// </summary>
        private void RegisterMessage()
        {
            MessagingCenter.Subscribe<AlterSexViewModel, string>(this, MessageConstant.MSG_ID_ALTER_SEX, (AlterSexViewModel sender, string arg) => { Sex = arg; });
            MessagingCenter.Subscribe<AlterTextInputViewModel, string>(this, MessageConstant.MSG_ID_ALTER_USERNAME, (AlterTextInputViewModel sender, string arg) => { UserName = arg; });
            MessagingCenter.Subscribe<AlterTextInputViewModel, string>(this, MessageConstant.MSG_ID_ALTER_QQ, (AlterTextInputViewModel sender, string arg) => { QQNum = arg; });
            MessagingCenter.Subscribe<AlterTextInputViewModel, string>(this, MessageConstant.MSG_ID_ALTER_EMAIL, (AlterTextInputViewModel sender, string arg) => { Email = arg; });
        }
        private void UnRegisterMessage()
        {
            MessagingCenter.Unsubscribe<AlterTextInputViewModel, string>(this, MessageConstant.MSG_ID_ALTER_USERNAME);
            MessagingCenter.Unsubscribe<AlterTextInputViewModel, string>(this, MessageConstant.MSG_ID_ALTER_QQ);
            MessagingCenter.Unsubscribe<AlterTextInputViewModel, string>(this, MessageConstant.MSG_ID_ALTER_EMAIL);
            MessagingCenter.Unsubscribe<AlterSexViewModel,string>(this,MessageConstant.MSG_ID_ALTER_SEX);
        }
        /// <summary>
        /// Copies the saved Settings into the bound properties. It runs at construction and again
        /// after a successful save.
        /// </summary>
        private void InitControlValue()
        {
            // An empty saved avatar is shown as the bundled default path.
            Avatar = string.IsNullOrEmpty(Settings.AvatarSettings) ? "Images/Account/touxiang_default": Settings.AvatarSettings ;
            UserName = Settings.UserNameSettings;
            PhoneNumber = Settings.PhoneNumberSettings;
            Sex = Settings.SexSettings;
            QQNum = Settings.QQNumberSettings;
            Email = Settings.EmailSettings;
        }
        /// <summary>
        /// Created lazily on first access and reused after that.
        /// </summary>
        public Command SelectPictureCommand => selectPictureCommand ?? (selectPictureCommand = new Command(async ()=> await SelectPicture()));

        /// <summary>
        /// Opens the photo picker, capped at 1024 pixels. On success it reads the file into memory,
        /// resizes it through IPicture and stores the result in ImageData, then returns the
        /// MediaFile; otherwise it returns null.
        /// </summary>
        public async Task<MediaFile> SelectPicture()
        {
            IMediaPicker mediaPicker = _device.MediaPicker;
            return await mediaPicker.SelectPhotoAsync(new CameraMediaStorageOptions
            {
                DefaultCamera = CameraDevice.Front,
                MaxPixelDimension = 1024
            })
            .ContinueWith(t =>
            {
                // A faulted or canceled pick falls through to return null and leaves ImageData
                // unchanged.
                if (t.IsFaulted)
                {
                }
                else if (t.IsCanceled)
                {
                }
                else
                {
                    var mediaFile = t.Result;

                    using (var memoryStream = new MemoryStream())
                    {
                        bool isrotation = false;


                        // TopLeft or 0 means no rotation is needed; any other EXIF orientation
                        // asks the resizer to rotate.
                        switch (mediaFile.Exif.Orientation)
                        {
                            case ExifOrientation.TopLeft:
                            case 0:
                                isrotation = false;
                                break;
                            default:
                                isrotation = true;
                                break;
                        }
                        // The copy starts from the Source stream's current position.
                        mediaFile.Source.CopyTo(memoryStream);
                        // Resizes to a square of SizeConstant.CAR_UPLOAD_AVATAR_IMAGE_SIZE on each
                        // side. Result blocks inside the continuation until the resize task
                        // finishes.
                        ImageData = Resolver.Resolve<IPicture>().ResizeImage(memoryStream.ToArray(), SizeConstant.CAR_UPLOAD_AVATAR_IMAGE_SIZE, SizeConstant.CAR_UPLOAD_AVATAR_IMAGE_SIZE, isrotation).Result;                     
                    }
                    return mediaFile;
                }
                return null;


            });
            
        }



        public Command PushToAlterUserNamePageCommand => pushToAlterUserNamePageCommand ?? (pushToAlterUserNamePageCommand = new Command(async () => await ExecutePushToAlterUserNamePageCommand()));

        public async Task ExecutePushToAlterUserNamePageCommand()
        {
            // Opens the shared text input page set to user-name mode and prefilled with the
            // current value. The edited name returns through MSG_ID_ALTER_USERNAME.
            await Navigation.PushAsync<AlterTextInputViewModel>((v, p) =>
            {
                v.InputType = EnumAccountInputType.UserName;
                v.Text = UserName;
             }, true);
        }


        public Command PushToAlterQQNumPageCommand => pushToAlterQQNumPageCommand ?? (pushToAlterQQNumPageCommand = new Command(async () => await ExecutePushToAlterQQNumPageCommand()));

        public async Task ExecutePushToAlterQQNumPageCommand()
        {
            // Same text page in QQ mode; the result returns through MSG_ID_ALTER_QQ.
            await Navigation.PushAsync<AlterTextInputViewModel>((v, p) =>
            {
                v.InputType = EnumAccountInputType.QQ;
                v.Text = QQNum;
            }, true);
        }

        public Command PushToAlterSexPageCommand => pushToAlterSexPageCommand ?? (pushToAlterSexPageCommand = new Command(async () => await ExecutePushToAlterSexPageCommand()));

        public async Task ExecutePushToAlterSexPageCommand()
        {
            // The sex page gets no initializer; its choice returns through MSG_ID_ALTER_SEX.
            await Navigation.PushAsync<AlterSexViewModel>(true);
        }

        public Command PushToAlterEmailPageCommand => pushToAlterEmailPageCommand ?? (pushToAlterEmailPageCommand = new Command(async () => await ExecutePushToAlterEmailPageCommand()));

        public async Task ExecutePushToAlterEmailPageCommand()
        {
            // Same text page in email mode; the result returns through MSG_ID_ALTER_EMAIL.
            await Navigation.PushAsync<AlterTextInputViewModel>((v, p) =>
            {
                v.InputType = EnumAccountInputType.Email;
                v.Text = Email;
            }, true);
        }


        /// <summary>
        /// Both the toolbar back path and the hardware back button unsubscribe, so a closed page
        /// stops receiving edit messages.
        /// </summary>
        public override async Task ExecuteBackCommand()
        {
            UnRegisterMessage();
            await base.ExecuteBackCommand();
        }

        public override bool OnBackButtonPressed()
        {
            UnRegisterMessage();
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Returns true only when the profile update succeeds. A failed upload, a false service
        /// value or an exception all give false.
        /// </summary>
        public async Task<bool> UpDateAccountDetail()
        {
            try
            {
                // Starts from the saved avatar path, so the profile keeps its old avatar when no
                // new image was picked.
                string avatarPath = Settings.AvatarSettings;
                bool serviceResponse = false;
                if (ImageData!=null)
                {
                    ServiceResponse<PathItem> upLoadImageResponse = await _service.UpLoadImage(ImageData, EnumImageType.用户头像);
                    // A null Message counts as a successful upload. A non-null one skips the
                    // profile update and leaves serviceResponse false.
                    if (upLoadImageResponse.Message == null)
                    {
                        // The URI returned by the upload replaces the old avatar path in the
                        // profile sent next.
                        avatarPath = upLoadImageResponse.Value.uri;
                        serviceResponse = (await _service.UpdateRegisterInfo(new User { Avatar = avatarPath, UserName = UserName, QQNumber = QQNum, Email = Email, Sex = Sex, PhoneNumber = PhoneNumber })).Value;
                    }
                }else
                {
                    serviceResponse =  (await _service.UpdateRegisterInfo(new User { Avatar = avatarPath, UserName = UserName, QQNumber = QQNum, Email = Email, Sex = Sex, PhoneNumber = PhoneNumber })).Value;
                    ImageData = null;
                }
                // Settings change only after the service confirms. InitControlValue then reloads
                // the bound properties, so Avatar shows the new path.
                if (serviceResponse)
                {
                    Settings.AvatarSettings = avatarPath;
                    Settings.UserNameSettings = UserName;
                    Settings.QQNumberSettings = QQNum;
                    Settings.EmailSettings = Email;
                    Settings.SexSettings = Sex;
                    InitControlValue();
                }
                return serviceResponse;
            }
            catch (Exception ex)
            {
                // Any exception from the upload or the update shows a data-error toast and ends in
                // the false return below.
                DisplayErrorToast(MessageConstant.MSG_CONTENT_DATA_ERROR);
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
            return false;

        }
    }
}
