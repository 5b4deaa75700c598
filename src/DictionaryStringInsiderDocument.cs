using Orwell.Documents;

/// <summary>
/// Serializable insider documents by id.
/// </summary>
[System.Serializable]
public class DictionaryStringInsiderDocument : SerializableDictionary<string, InsiderDocument>
{
}
