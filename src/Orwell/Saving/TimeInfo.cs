using System;

namespace Orwell.Saving
{
    /// <summary>
    /// A time of day on the game clock.
    /// </summary>
    [Serializable]
    public struct TimeInfo
    {
        public int Hour;
        public int Minute;
    }
}
