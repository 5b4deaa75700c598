using System;

namespace Orwell.Saving
{
    /// <summary>
    /// Saved for each state whose conditions were met. IfElseOutcome is -1 while no if/else outcome
    /// is recorded.
    /// </summary>
    [Serializable]
    public struct StateInfo
    {
        public int IfElseOutcome;
    }
}
