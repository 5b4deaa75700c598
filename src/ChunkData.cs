using System.Collections.Generic;

/// <summary>
/// All UI copies of one data chunk id, and the requests made for the id before or after they
/// exist.
/// </summary>
[System.Serializable]
public class ChunkData
{
    public List<DataChunk> Chunks = new List<DataChunk>();

    public NewDataChunkState ChunkStateRequestingUnlock;

    public int UnlockRequestedAtDay;

    public bool IsUnlockRequested
    {
        get { return ChunkStateRequestingUnlock != null; }
    }

    public bool IsConflictingChunkMarkedInsertedRequested { get; set; }
}
