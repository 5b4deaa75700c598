using Orwell.Documents;

/// <summary>
/// Serializable documents by id.
/// </summary>
[System.Serializable]
public class DictionaryStringDocument : SerializableDictionary<string, Document>
{
}
