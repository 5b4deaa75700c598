using System;
using UnityEngine;

/// <summary>
/// One text index per game language, indexed by GameLanguage.Type; GetTextIndex returns the one of
/// the current language.
/// </summary>
[Serializable]
public class TextIndexLocalized
{
    [SerializeField]
    private int[] _textIndices = new int[Enum.GetValues(typeof(GameLanguage.Type)).Length];

    public void SetTextIndex(GameLanguage.Type language, int index)
    {
        _textIndices[(int)language] = index;
    }

    public int GetTextIndex()
    {
        return _textIndices[GameLanguage.GetInstance().LanguageIndex];
    }
}
