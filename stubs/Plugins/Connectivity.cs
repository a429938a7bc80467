// Stand-in for the Xam connectivity plug-in (Plugin.Connectivity), which NuGet here doesn't serve: the platform head reports changes through IsConnected.
using System;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static NetworkConnectivity Current { get; } = new NetworkConnectivity();
    }

    /// <summary>
    /// Whether the network can be reached; connected until told otherwise.
    /// </summary>
    public class NetworkConnectivity
    {
        private bool isConnected = true;

        /// <summary>
        /// Raised when IsConnected changes.
        /// </summary>
        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        public bool IsConnected
        {
            get { return isConnected; }
            set
            {
                if (isConnected == value)
                {
                    return;
                }
                isConnected = value;
                ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = value });
            }
        }
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }
}
