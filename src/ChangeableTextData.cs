using System.Collections.Generic;
using Orwell.Documents;

/// <summary>
/// All changeable texts of one id.
/// </summary>
[System.Serializable]
public class ChangeableTextData
{
    public List<ChangeableText> _texts;
}
