/// <summary>
/// Common show and hide contract for panels.
/// </summary>
public interface IPanel
{
    void ShowPanel();
    void HidePanel();
}
