/// <summary>
/// Serializable mapping of names to flow state collection objects.
/// </summary>
[System.Serializable]
public class StringFlowsDictionary : SerializableDictionary<string, FlowStateCollectionObject>
{
}

/// <summary>
/// Serializable mapping of strings to strings.
/// </summary>
[System.Serializable]
public class StringStringDictionary : SerializableDictionary<string, string>
{
}
