using System;

namespace Orwell.Saving
{
    /// <summary>
    /// Saved state of a bookmark. AppType holds the App.AppType value, Index the bookmark's place in
    /// its list.
    /// </summary>
    [Serializable]
    public struct BookmarkInfo
    {
        public int AppType;
        public int Index;
        public bool WasVisited;
        public bool FoundDuringSession;
    }
}
