/// <summary>
/// Serializable data chunks by chunk id.
/// </summary>
[System.Serializable]
public class DictionaryStringChunkData : SerializableDictionary<string, ChunkData>
{
}
