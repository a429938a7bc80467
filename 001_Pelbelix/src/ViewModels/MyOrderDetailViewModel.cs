/*
 * Backs an order detail screen. When the screen appears, a background task asks the resolved order
 * service for the detail of OrderId. If the response has no error code, the order, first good,
 * payment and recipient sections are copied into bindable properties that raise change
 * notifications. The fetch reads OrderId at that moment, so it is expected to be set first. A
 * lazily built command dials the telephone number held in the payment section.
 */
using Pelbelix.Helpers;
using Pelbelix.Models;
using Pelbelix.NetWork;
using Pelbelix.Services.Abstract;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using XLabs.Ioc;
using XLabs.Platform.Device;

namespace Pelbelix.ViewModels
{
    public class MyOrderDetailViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved once in the constructor and used by every fetch.
        /// </summary>
        private readonly IOrderService _service;

        private OrderInfo orderInfo;

        private RecipientInfo recipientInfo;

        private PaymentInfo paymentInfo;

        private GoodInfo goodInfo;

        private string _orderId;

        private Command telephoneCommand;

        public MyOrderDetailViewModel()
        {
            _service = Resolver.Resolve<IOrderService>();
            Title = MessageConstant.TITLE_ORDER_DETAIL;            
        }

        public OrderInfo OrderInfo
        {
            get { return orderInfo; }
            set
            {
                if (orderInfo == value)
                    return;
                orderInfo = value;

                NotifyPropertyChanged("OrderInfo");
            }
        }

        public RecipientInfo RecipientInfo
        {
            get { return recipientInfo; }
            set
            {
                if (recipientInfo == value)
                    return;

                recipientInfo = value;

                NotifyPropertyChanged("RecipientInfo");
            }
        }

        public PaymentInfo PaymentInfo
        {
            get { return paymentInfo; }
            set
            {
                if (paymentInfo == value)
                    return;

                paymentInfo = value;

                // Raised with PaymentInfo because the command reads PaymentInfo when it runs; the
                // command instance itself does not change.
                NotifyPropertyChanged(nameof(TelephoneCommand));

                NotifyPropertyChanged("PaymentInfo");
            }
        }

        public GoodInfo GoodInfo
        {
            get { return goodInfo; }
            set
            {
                if (goodInfo == value)
                    return;

                goodInfo = value;

                NotifyPropertyChanged("GoodInfo");
            }
        }

        public string OrderId
        {
            get { return _orderId; }
            set
            {
                // A value equal to the current one, including null for null, is ignored, so no
                // notification is raised.
                if (string.Equals(_orderId, value))
                    return;

                _orderId = value;

                NotifyPropertyChanged("OrderId");
            }
        }

        public Command TelephoneCommand
        {
            get
            {
                // Built on first read and cached, so every binding gets the same instance.
                return telephoneCommand ??
                    (telephoneCommand = new Command(() =>
                    {
                        var device = Resolver.Resolve<IDevice>();
                        // When the device offers no phone service, or the details have not loaded,
                        // the command does nothing.
                        if (device.PhoneService != null && PaymentInfo != null)
                        {
                            device.PhoneService.DialNumber(PaymentInfo.PelbelixTelephone);
                        }
                    }));
            }
        } 

        public async Task GetOrder()
        {
            ServiceResponse<OrderDetail> orderDetailResponse = null;            
            orderDetailResponse = await _service.GetOrderDetail(OrderId);
            // When ErrorCode is set, all four properties keep their previous values and nothing is
            // reported.
            if (orderDetailResponse.ErrorCode == null)
            {
                this.OrderInfo = orderDetailResponse.Value.OrderInfo;
                // Only the first good is shown; a null or empty list leaves GoodInfo null.
                this.GoodInfo = orderDetailResponse.Value.GoodInfos?.FirstOrDefault();
                this.PaymentInfo = orderDetailResponse.Value.PaymentInfo;
                this.RecipientInfo = orderDetailResponse.Value.RecipientInfo;
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            // The fetch runs on a thread-pool thread and is not awaited, so OnAppearing returns
            // before the data arrives and the setters fire from that thread.
            Task.Factory.StartNew(async () =>
            {
                await this.GetOrder();
            });
        }
    }
}
