using System;

namespace Orwell.Saving
{
    /// <summary>
    /// Saved state of a data chunk.
    /// </summary>
    [Serializable]
    public struct ChunkInfo
    {
        public bool WasDiscovered;
        public bool WasSubmitted;
        public bool IsIgnored;
    }
}
