using Orwell.Documents;

/// <summary>
/// Serializable mails by mail id.
/// </summary>
[System.Serializable]
public class DictionaryLongMail : SerializableDictionary<long, Mail>
{
}
