/*
 * Serializable container that gathers executed and session state ids, their state infos and event
 * infos into one saveable record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Orwell.Saving
{
    [Serializable]
    public class SaveGameData
    {
        public List<long> ExecutedStates;
        [SerializeField]
        public List<long> _sessionStateIds;
        [SerializeField]
        public StateInfo[] _sessionStateInfos;
        [SerializeField]
        public EventInfo[] Events;
    }
}
