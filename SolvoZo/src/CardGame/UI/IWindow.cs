/*
 * Show and hide contract for window classes in CardGame.UI.
 */
namespace CardGame.UI {
    public interface IWindow 
    {
        void ShowWindow();
        void HideWindow();
    }
}
