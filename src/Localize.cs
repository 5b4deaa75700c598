using SmartLocalization;
using TMPro;
using UnityEngine;

/// <summary>
/// Puts the text of its key in the current language into the text component beside it.
/// </summary>
public class Localize : MonoBehaviour
{
	public string _localizedKey;

	public void SetLocalizedText(LanguageManager languageManager)
	{
		GetComponent<TMP_Text>().text = languageManager.GetTextValue(_localizedKey);
	}
}
