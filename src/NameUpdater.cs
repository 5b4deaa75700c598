/*
 * Holds one TextMeshPro label reference behind a plain get/set property.
 */
using TMPro;

public class NameUpdater
{
    private TextMeshProUGUI _text;

    public TextMeshProUGUI Text
    {
        get
        {
            return _text;
        }
        set
        {
            _text = value;
        }
    }
}
