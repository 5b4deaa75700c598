/*
 * Holds the chosen game language as a scene component that is found lazily as a singleton. On
 * Awake it passes the lowercased enum name to the SmartLocalization language manager, so En
 * becomes "en".
 */
using UnityEngine;

public class GameLanguage : MonoBehaviour
{
	private static GameLanguage _instance;


	public enum Type
	{
		De,
		En
	}


	public static readonly GameLanguage.Type DefaultLanguage = GameLanguage.Type.En;

	public GameLanguage.Type _language;
	/// <summary>
	/// Counts the enum members. With De and En this is 2, and it grows when a member is added.
	/// </summary>
	private int _languageCount = System.Enum.GetValues (typeof (GameLanguage.Type)).Length;


	public static GameLanguage GetInstance ()
	{
		if (!_instance) {
			_instance = FindObjectOfType<GameLanguage> ();
		}
		return _instance;
	}

	public GameLanguage.Type Language {
		get { return _language; }
	}

	public int LanguageIndex {
		get { return (int)_language; }
	}

	public int LanguageCount {
		get { return _languageCount; }
	}

	public static bool IsDefaultLanguage (GameLanguage.Type language)
	{
		return language == GameLanguage.DefaultLanguage;
	}

	void Awake ()
	{
		string languageString = Language.ToString ().ToLower ();

		SmartLocalization.LanguageManager.Instance.ChangeLanguage (languageString);
	}

	/// <summary>
	/// Refreshes every Localize object that Resources can find, inactive ones included, from the
	/// given manager.
	/// </summary>
	void OnChangeLanguage (SmartLocalization.LanguageManager lm)
	{
		foreach (Localize localizeComponent in Resources.FindObjectsOfTypeAll (typeof (Localize))) {
			localizeComponent.SetLocalizedText (lm);
		}
	}
}
