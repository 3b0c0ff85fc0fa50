/*
 * Show and hide contract for dialog classes in CardGame.UI.
 */
namespace CardGame.UI {
    public interface IDialog 
    {
        void ShowDialog();
        void HideDialog();
    }
}
