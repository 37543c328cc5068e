/// <summary>
/// Button bound to one Brusher: setting DisBrusher stores it and writes its name, passed through
/// DecryptData, into brusherName.
/// </summary>
public class BrusherButton : GuiButton
{
    public UILabel brusherName;

    private Brusher _disBrusher;

    public Brusher DisBrusher
    {
        set
        {
            brusherName.text = value.name.DecryptData();
            _disBrusher = value;
        }
        get { return _disBrusher; }
    }
}
