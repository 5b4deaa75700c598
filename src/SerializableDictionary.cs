using System;
using System.Collections.Generic;

/// <summary>
/// A dictionary that can be a serialized field; Add of an existing key throws ArgumentException.
/// </summary>
[Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
{
}
