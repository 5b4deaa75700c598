using Orwell.Documents;

/// <summary>
/// Serializable insider devices by id.
/// </summary>
[System.Serializable]
public class DictionaryStringDevice : SerializableDictionary<string, InsiderDevice>
{
}
