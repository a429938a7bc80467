/*
 * Base view model for the app's pages, built on the XLabs ViewModel and the IPageLifeCycleEvent
 * hooks that BaseContentPage calls. It keeps two bindable properties and shows toast notifications
 * through the platform IToastNotificator. It warns on appearing when the network is unreachable,
 * and it offers a cached back command that pops the navigation stack.
 */
using Xamarin.Forms;
using Plugin.Toasts;
using System.Threading.Tasks;
using Pelbelix.Helpers;
using Pelbelix.NetWork;

namespace Pelbelix.ViewModels
{
  public class BaseViewModel : XLabs.Forms.Mvvm.ViewModel, IPageLifeCycleEvent
  {
    public BaseViewModel()
    {
      // CanTap starts as true. Its setter raises PropertyChanged only when the value actually
      // changes.
      CanTap = true;
    }

    #region Property

    private bool canTap;

    public bool CanTap
    {
      get
      {
        return this.canTap;
      }
      set
      {
        if (canTap == value)
        {
          return;
        }
        canTap = value;
        this.NotifyPropertyChanged("CanTap");
      }
    }

    private string title;

    public string Title
    {
      get
      {
        return this.title;
      }

      set
      {
        // The comparison is ordinal, so a title that differs only in letter case still counts as a
        // change and raises a notification.
        if (string.Equals(this.title, value, System.StringComparison.Ordinal))
          return;
        this.title = value;
        this.NotifyPropertyChanged("Title");
      }
    }

    #endregion


    #region Base Method

    public void DisplayToast(ToastNotificationType type, string title, string message)
    {
      var notificator = DependencyService.Get<IToastNotificator>();
      // The toast is raised on the main thread, whichever thread calls this method. The method
      // returns at once and does not wait for the two-second toast to finish.
      Device.BeginInvokeOnMainThread(async () =>
      {
        await notificator.Notify(type, title, message, System.TimeSpan.FromSeconds(2));
      });
    }

    public void DisplayWarningToast(string warningInfo)
    {
      DisplayToast(ToastNotificationType.Warning, MessageConstant.TOAST_TYPE_WARNING, warningInfo);
    }

    public void DisplaySuccessToast(string successInfo)
    {
      DisplayToast(ToastNotificationType.Success, MessageConstant.TOAST_TYPE_SUCCESS, successInfo);
    }

    public void DisplayErrorToast(string errorInfo)
    {
      DisplayToast(ToastNotificationType.Error, MessageConstant.TOAST_TYPE_ERROR, errorInfo);
    }

    public void DisplayInfoToast(string infoInfo)
    {
      DisplayToast(ToastNotificationType.Info, MessageConstant.TOAST_TYPE_INFO, infoInfo);
    }

    public void DisplayNetworkError()
    {
      DisplayToast(ToastNotificationType.Info, MessageConstant.TOAST_TYPE_ERROR, MessageConstant.TOAST_ERROR_NETWORK);
    }


    public virtual void OnAppearing()
    {
      if (!NetworkStatus.IsNetworkReachable)
      {
        DisplayWarningToast(MessageConstant.TOAST_WARN_NETWORK_UNRECHABLE);
      }
    }

    public virtual void OnDisappearing()
    {
    }

    private Command backCommand;

    public Command BackCommand
    {
      get
      {
        // The command is created on first read and then cached, so bindings always receive the
        // same Command instance.
        return backCommand ?? (backCommand = new Command(async () => await ExecuteBackCommand()));
      }
    }

    /// <summary>
    /// Subclasses override this method to change back behavior; BackCommand and OnBackButtonTapped
    /// both go through it.
    /// </summary>
    public virtual async Task ExecuteBackCommand()
    {
      await this.Navigation.PopAsync();
    }

    public virtual async void OnBackButtonTapped()
    {
      await ExecuteBackCommand();
    }

    public override void OnViewDisappearing()
    {
      base.OnViewDisappearing();
    }

    public virtual bool OnBackButtonPressed()
    {
      return false;
    }

    public bool IsCustomerService()
    {
      // Only the stored string "1" counts. A true result means the warning toast has already been
      // shown.
      var isCustomerService = Settings.IsCustomerServiceSettings == "1";
      if (isCustomerService)
      {
        DisplayWarningToast("销售客服无法对此操作！");
      }
      return isCustomerService;
    }

    #endregion


  }
}
