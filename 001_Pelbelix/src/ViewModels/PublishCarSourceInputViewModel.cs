/*
 * Backs a single-field input page that is reused for seven car-listing fields, with InputType
 * choosing which field. The caller sets InputType before the page shows, and OnAppearing then
 * fills Title and InputPlaceHolder for that field. SaveCommand publishes InputText through
 * MessagingCenter under a message id chosen by InputType, then closes the page. The publishing
 * page therefore receives the value by subscribing rather than by reading this view model.
 */
namespace Pelbelix.ViewModels
{
    using System;
    using XLabs.Ioc;
    using Xamarin.Forms;
    using Pelbelix.Models;
    using Pelbelix.Helpers;

    public class PublishCarSourceInputViewModel : BaseViewModel
    {
        public PublishCarSourceInputViewModel()
        {
        }

        #region Public properties

        public string InputText
        {
            get { return _InputText; }
            set
            {
                // Ordinal comparison is exact and case-sensitive. Two nulls count as equal, so no
                // change is raised.
                if (string.Equals(_InputText, value, StringComparison.Ordinal))
                    return;

                this._InputText = value;
                // SaveCommand's getter builds a new Command each time, so announcing it makes
                // bindings fetch a command that reads the current InputText and InputType.
                NotifyPropertyChanged("SaveCommand");
                NotifyPropertyChanged("InputText");
            }
        }

        public string InputPlaceHolder
        {
            get { return _InputPlaceHolder; }
            set
            {
                if (string.Equals(_InputPlaceHolder, value, StringComparison.Ordinal))
                    return;

                this._InputPlaceHolder = value;
                NotifyPropertyChanged("InputPlaceHolder");
            }
        }

        public EnumPublishInputType InputType
        {
            get { return _InputType; }
            set
            {
                if (_InputType == value)
                {
                    return;
                }

                this._InputType = value;
                // The command's target message depends on InputType, so a bound button is told to
                // fetch a fresh command.
                NotifyPropertyChanged("SaveCommand");
                NotifyPropertyChanged("InputType");
            }
        }

        public Command SaveCommand
        {
            get
            {
                // Subscribers must register with sender type PublishCarSourceInputViewModel and
                // argument type string. The text is sent unparsed, even for the price field.
                return new Command(() => 
                {
                    switch (InputType)
                    {
                        case EnumPublishInputType.商品名称:
                            MessagingCenter.Send(this, MessageConstant.MSG_ID_PUBLISH_CAR_NAME, this.InputText);
                            break;
                        case EnumPublishInputType.车架号:
                            MessagingCenter.Send(this, MessageConstant.MSG_ID_PUBLISH_CAR_NUM, this.InputText);
                            break;
                        case EnumPublishInputType.销售价:
                            MessagingCenter.Send(this, MessageConstant.MSG_ID_PUBLISH_CAR_PRICE, this.InputText);
                            break;
                        case EnumPublishInputType.汽车排量:
                            MessagingCenter.Send(this, MessageConstant.MSG_ID_PUBLISH_CAR_DIS, this.InputText);
                            break;
                        case EnumPublishInputType.到货港:
                            MessagingCenter.Send(this, MessageConstant.MSG_ID_PUBLISH_CAR_ARRIVAL_PORT, this.InputText);
                            break;
                        case EnumPublishInputType.发货港:
                            MessagingCenter.Send(this, MessageConstant.MSG_ID_PUBLISH_CAR_SEND_PORT, this.InputText);
                            break; 
                        case EnumPublishInputType.车辆手续:
                            MessagingCenter.Send(this, MessageConstant.MSG_ID_PUBLISH_CAR_PROCEDURE, this.InputText);
                            break;
                        // An InputType outside the seven cases sends nothing, but the page is
                        // still popped below.
                        default:
                            break;
                    }
                    this.Navigation.PopAsync();
                }
                );
            }
        }

        #endregion

        #region bussiness logic

        public override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, so InputType must already be set. Changing it afterwards
            // does not update Title or the placeholder until the page appears again.
            switch (InputType)
            {
                case EnumPublishInputType.商品名称:
                    var entryText = "商品名称";
                    InputPlaceHolder = entryText;
                    Title = entryText;
                    break;
                case EnumPublishInputType.车架号:
                    entryText = "车架号";
                    InputPlaceHolder = entryText;
                    Title = entryText;
                    break;
                // This is the only case whose placeholder differs from its title: it adds a 万元
                // unit hint to the price field.
                case EnumPublishInputType.销售价:
                    Title = "销售价";
                    InputPlaceHolder = "销售价(万元)";
                    break;
                case EnumPublishInputType.汽车排量:
                    entryText = "汽车排量";
                    InputPlaceHolder = entryText;
                    Title = entryText;
                    break;
                case EnumPublishInputType.到货港:
                    entryText = "到货港";
                    InputPlaceHolder = entryText;
                    Title = entryText;
                    break;
                case EnumPublishInputType.车辆手续:
                    entryText = "车辆手续";
                    InputPlaceHolder = entryText;
                    Title = entryText;
                    break;
                case EnumPublishInputType.发货港:
                    entryText = "发货港";
                    InputPlaceHolder = entryText;
                    Title = entryText;
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region private fields
        
        string _InputText;

        string _InputPlaceHolder;

        EnumPublishInputType _InputType;
        #endregion
    }
}
