/*
 * Declares page lifecycle and back-navigation callbacks for view models.
 */
namespace Pelbelix.ViewModels
{
    public interface IPageLifeCycleEvent
    {
        void OnAppearing();

        void OnDisappearing();

        void OnBackButtonTapped();

        bool OnBackButtonPressed();
    }
}
