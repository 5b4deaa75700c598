using System;

namespace Orwell.Saving
{
    /// <summary>
    /// A game event of the session; Type holds the GameEventManager.EventType value.
    /// </summary>
    [Serializable]
    public struct EventInfo
    {
        public string Id;
        public int Type;
    }
}
