using System;
using UnityEngine;

/// <summary>
/// One text per game language, indexed by GameLanguage.Type; GetText returns the one of the
/// current language.
/// </summary>
[Serializable]
public class TextLocalized
{
    [SerializeField]
    private string[] _texts = new string[Enum.GetValues(typeof(GameLanguage.Type)).Length];

    public void SetText(GameLanguage.Type language, string text)
    {
        _texts[(int)language] = text;
    }

    public string GetText()
    {
        return _texts[GameLanguage.GetInstance().LanguageIndex];
    }
}
