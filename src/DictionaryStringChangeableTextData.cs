/// <summary>
/// Serializable changeable texts by id.
/// </summary>
[System.Serializable]
public class DictionaryStringChangeableTextData : SerializableDictionary<string, ChangeableTextData>
{
}
