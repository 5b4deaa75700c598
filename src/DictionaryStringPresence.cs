using Orwell.Documents;

/// <summary>
/// Serializable online presences by id.
/// </summary>
[System.Serializable]
public class DictionaryStringPresence : SerializableDictionary<string, OnlinePresence>
{
}
