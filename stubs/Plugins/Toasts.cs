// Stand-in for the Xam toasts plug-in (Plugin.Toasts), which NuGet here doesn't serve: the platform head registers the notificator.
using System;
using System.Threading.Tasks;

namespace Plugin.Toasts
{
    public enum ToastNotificationType
    {
        Info,
        Success,
        Warning,
        Error
    }

    /// <summary>
    /// Shows a toast of a kind, with a title and a message, for a while.
    /// </summary>
    public interface IToastNotificator
    {
        Task Notify(ToastNotificationType type, string title, string description, TimeSpan duration);
    }
}
