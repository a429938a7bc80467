/*
 * Holds a static reachability flag that Init seeds from the current connectivity state, then keeps
 * updated on every connectivity change.
 */
using Xamarin.Forms;
using XLabs.Platform.Device;
using XLabs.Ioc;
using Pelbelix;
using XLabs.Forms.Mvvm;

namespace Pelbelix.NetWork
{
    public class NetworkStatus
    {
        public static bool IsNetworkReachable { get; set; }

        public NetworkStatus()
        {
        }

        public static void Init()
        {
            NetworkStatus.IsNetworkReachable = Plugin.Connectivity.CrossConnectivity.Current.IsConnected;

            // Each call to Init adds one more handler.
            Plugin.Connectivity.CrossConnectivity.Current.ConnectivityChanged += (sender, e) =>
            {
                NetworkStatus.IsNetworkReachable = e.IsConnected;
            };
        }


    }
}
