/// <summary>
/// Serializable persons by id.
/// </summary>
[System.Serializable]
public class DictionaryStringPerson : SerializableDictionary<string, Person>
{
}
