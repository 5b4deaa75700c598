/*
 * Fills one entry row: sets its text and registers the label with NameResolver. Only for entries
 * already seen does it replace the outline sprite with a flat color.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PersonDataEntry : MonoBehaviour
{
	public TextMeshProUGUI _text;
	public Image _outline;

    public void ApplyData(Person.DataEntry data, Color color)
	{
		_text.text = data.Text;
        NameResolver.Instance.RegisterAndUpdateNames(_text, NameOccurrence.DocumentType.Neither);
		if (data.WasSeen)
		{
			SetBackgroundColor(color);
		}
	}

	public void SetBackgroundColor(Color color)
	{
		_outline.sprite = null;
		_outline.color = color;
	}
}
