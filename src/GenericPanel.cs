/// <summary>
/// A panel with no behaviour of its own beyond GuiPanel's showing and hiding.
/// </summary>
public class GenericPanel : GuiPanel
{
}
