using System;
using System.Collections.Generic;

namespace Orwell.Saving
{
    /// <summary>
    /// The profile update states dropped onto one update drop slot, in drop order.
    /// </summary>
    [Serializable]
    public struct DropInfo
    {
        public List<long> Values;
    }
}
