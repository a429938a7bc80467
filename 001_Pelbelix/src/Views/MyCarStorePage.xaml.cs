using System;
using Xamarin.Forms;
using XLabs.Forms.Controls;
using ImageCircle.Forms.Plugin.Abstractions;
using XLabs.Platform.Device;
using XLabs.Ioc;
using XLabs.Platform.Services.Geolocation;
using Pelbelix.Helpers;
using Pelbelix.ViewModels;
using Pelbelix.Models;

namespace Pelbelix.Views {
    /// <summary>
    /// 我的车行界面
    /// </summary>
    public partial class MyCarStorePage : BaseContentPage {

        /// <summary>
        /// 构造方法
        /// </summary>
        public MyCarStorePage() {

            // 初始化控件
            InitializeComponent();
        }

        /// <summary>
        /// 界面即将显示时
        /// </summary>
        protected override void OnAppearing() {

            // 执行父类的OnAppearing方法
            base.OnAppearing();

            // 订阅消息中心消息
            MessagingCenter.Subscribe<MyCarStoreViewModel, string[]>(this, MessageConstant.MSG_ID_MYCARSTORE_ID, async (sender, arg) => {

                // 显示选择菜单
                var action = await this.DisplayActionSheet("拨打电话", "取消", null, arg);

                // 点击的是取消按钮
                if ("取消" == action || null == action) {
                    // The action sheet returns the text of the tapped button, or null when it is
                    // dismissed without one; then no number was picked and nothing is dialed.
                    return;
                }

                // 获得电话号码
                string phone = action.Substring(action.IndexOf(':') + 1);

                // 获得设备接口
                var device = Resolver.Resolve<IDevice>();

                // 拨打电话
                if (null != device.PhoneService) {
                    // The number is the text after the first ':', so "Tel:123" dials "123"; with
                    // no colon IndexOf gives -1 and the whole entry is dialed. Dialing only
                    // happens where the device exposes a phone service.
                    device.PhoneService.DialNumber(phone);
                }
            });
        }

        /// <summary>
        /// 界面即将消失时
        /// </summary>
        protected override void OnDisappearing() {

            // 执行父类的OnDisappearing方法
            base.OnDisappearing();

            // 取消订阅消息中心消息
            MessagingCenter.Unsubscribe<MyCarStoreViewModel, string[]>(this, MessageConstant.MSG_ID_MYCARSTORE_ID);
        }
    }
}
