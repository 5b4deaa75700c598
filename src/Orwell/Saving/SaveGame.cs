/*
 * Keeps one play session's progress, both per game day (executed states, condition-met states with
 * their if/else outcomes, events, update drops) and for the whole session (bookmarks, chunks,
 * waiting states, player profile), and saves it through .NET ISerializable and Unity's
 * serialization callbacks. Live data sits in dictionaries and lists. OnBeforeSerialize flattens
 * each into a key list or array plus a parallel value array, GetObjectData writes those flattened
 * fields under named entries, the deserialization constructor reads them back, and
 * OnAfterDeserialize rebuilds the dictionaries. Per-day arrays are sized from
 * ProductManager.CurrentProduct.GamedayCount when the object is created. Entries added to the
 * format later are optional on load: a caught SerializationException keeps the field's default.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Orwell.Applications;




namespace Orwell.Saving
{
    /// <summary>
    /// Both persistence routes meet in the underscore-prefixed key and value fields. Unity
    /// serializes the [SerializeField] and public fields and calls the two callbacks, while the
    /// ISerializable route writes and reads the same fields by entry name, so a changed entry
    /// string means saves written before the change no longer supply it.
    /// </summary>
    [Serializable]
    public class SaveGame : ISerializable, ISerializationCallbackReceiver
    {
        /// <summary>
        /// Set to SteamManager.APP_ID_FULL_GAME for a new save; a loaded save without the "AppID"
        /// entry keeps 0.
        /// </summary>
        public uint AppID;
        public string PlayerName;
        public int PlayerPortrait;
        public string CustomPortaitFileName;
        /// <summary>
        /// Stored under "CurrentTickMinutesPassed"; a save without that entry loads it as 0.
        /// </summary>
        [SerializeField]
        public int CurrentTickMinutesPassed;
        /// <summary>
        /// One SaveGameData per game day, holding that day's executed state ids plus the state and
        /// event arrays that OnBeforeSerialize fills from SessionStates and SessionEvents.
        /// </summary>
        [SerializeField]
        SaveGameData[] DayData;
        /// <summary>
        /// Live per-day event lists that AddEvent appends to; they reach the save only after
        /// OnBeforeSerialize copies them into DayData[i].Events.
        /// </summary>
        List<EventInfo>[] SessionEvents;
        /// <summary>
        /// Lazily built cache of each day's ExecutedStates count, where -1 means not yet counted;
        /// see GetExecutedStateCount.
        /// </summary>
        int[] ExecutedStateCount;

        #region ISerializable
        //Keys
        [SerializeField]
        string[] _updateDropsKeysDay1;

        //Values
        [SerializeField]
        DropInfo[] _updateDropsValuesDay1;

        /// <summary>
        /// Flattened keys of SesionUpdateDrops[1]; the Day1, Day2 and Day3 pairs map to slots 0, 1
        /// and 2.
        /// </summary>
        [SerializeField]
        string[] _updateDropsKeysDay2;

        //Values
        [SerializeField]
        DropInfo[] _updateDropsValuesDay2;

        /// <summary>
        /// Flattened keys of SesionUpdateDrops[2].
        /// </summary>
        [SerializeField]
        string[] _updateDropsKeysDay3;

        //Values
        [SerializeField]
        DropInfo[] _updateDropsValuesDay3;

        /// <summary>
        /// Sized by GamedayCount when the object is created. The slots hold null until
        /// CreateUpdateDragFields or OnAfterDeserialize fills them, and only the first three slots
        /// are flattened for saving.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, DropInfo>[] SesionUpdateDrops = new Dictionary<string, DropInfo>[ProductManager.CurrentProduct.GamedayCount];

        //SessionBookmarks key-value pair
        public System.Collections.Generic.Dictionary<string, BookmarkInfo> SessionBookmarks;
        //Keys
        [SerializeField]
        List<string> _bookmarkPresenceIds;

        //Values
        [SerializeField]
        BookmarkInfo[] _bookmarkInfos;

        //SessionBookmarksFound key-value pair
        public System.Collections.Generic.Dictionary<string, int> SessionBookmarksFoundAtDay;
        //Keys
        [SerializeField]
        List<string> _bookmarkFoundPresenceIds;

        //Values
        [SerializeField]
        int[] _bookmarkFoundInfos;

        //SessionClockStateTimeExecutionTime key-value pair
        public System.Collections.Generic.Dictionary<long, TimeInfo> SessionAtClockStateExecutionTime; //id/Time
        //Keys
        [SerializeField]
        List<long> _atClockStateExecutionTimeIds;

        //Values
        [SerializeField]
        TimeInfo[] _atClockStateExecutionTime;

        //SessionDocumentExecutionTime key-value pair
        public System.Collections.Generic.Dictionary<long, TimeInfo> SessionDocumentUpdateExecutionTime; //id/Time
        //Keys
        [SerializeField]
        public List<long> _documentUpdateExecutionTimeIds;

        //Values
        [SerializeField]
        public TimeInfo[] _documentUpdateExecutionTime;

        /// <summary>
        /// Number of condition-met states added per day by AddConditionMetState; GetLastFlowIndex
        /// treats a day with 0 as not reached.
        /// </summary>
        public int[] DayConditionMetCounts = new int[ProductManager.CurrentProduct.GamedayCount];


        //SessionChunks key-value pair
        public System.Collections.Generic.Dictionary<string, ChunkInfo> SessionChunks;
        //Keys
        [SerializeField]
        List<string> _sessionChunkIds;

        //Values
        [SerializeField]
        ChunkInfo[] _sessionChunkInfos;



        //WaitingStateCounts key-value pair
        public System.Collections.Generic.Dictionary<long, int> WaitingStateCounts;
        //Keys
        [SerializeField]
        List<long> _waitingStateIds;
        //Values
        [SerializeField]
        int[] _waitingStateCounts;

        //SessionStates
        public System.Collections.Generic.Dictionary<long, StateInfo>[] SessionStates;

        //TickerIsActive
        public bool TickerIsActive;

        //DebriefingIsOpened
        public bool DebriefingIsOpened;

        //VisitedHyperLinkTargetIds
        public System.Collections.Generic.List<string> VisitedHyperLinkTargetIds;

        //PromptedCallId
        public string PromptedCallId;

        //ChunkCurrentlyUploading
        public string ChunkCurrentlyUploading;

        //IsInfluencerDropCurrentlyUploading
        public bool IsInfluencerDropCurrentlyUploading;

        //InfluencerUploadCount
        public int InfluencerUploadCount;

        //ChunkUploadResultScreenVisibleForPerson
        public string ChunkUploadResultScreenVisibleForPerson;

        /// <summary>
        /// Per-day flow version kept with the save, compared in
        /// IsIncompatibleDueToNewerVersionThanCurrentBuild against the number of flow changes the
        /// running build has.
        /// </summary>
        public int[] LevelFlowVersionNumbers = new int[ProductManager.CurrentProduct.GamedayCount];

        /// <summary>
        /// Per-day chunk upload counts; a save without this entry loads an array of length 0 rather
        /// than one slot per day.
        /// </summary>
        public int[] ChunkUploadCount = new int[ProductManager.CurrentProduct.GamedayCount];

        /// <summary>
        /// Stored under "IsTimeProgressing"; a save without it loads false.
        /// </summary>
        public bool IsTimeProgressing;

        /// <summary>
        /// Builds an empty save for a new game: every per-day collection gets one empty entry per
        /// game day, the portrait index is -1, and the name and custom portrait file name are empty
        /// strings.
        /// </summary>
        public SaveGame()
        {
            int days = ProductManager.CurrentProduct.GamedayCount;
            // Fills each slot of SesionUpdateDrops, which the field initializer has already sized
            // to the same day count.
            CreateUpdateDragFields();

            SessionBookmarks = new System.Collections.Generic.Dictionary<string, BookmarkInfo>();
            SessionBookmarksFoundAtDay = new System.Collections.Generic.Dictionary<string, int>();
            SessionAtClockStateExecutionTime = new System.Collections.Generic.Dictionary<long, TimeInfo>();
            SessionDocumentUpdateExecutionTime = new System.Collections.Generic.Dictionary<long, TimeInfo>();
            SessionChunks = new System.Collections.Generic.Dictionary<string, ChunkInfo>();
            WaitingStateCounts = new System.Collections.Generic.Dictionary<long, int>();
            // Must be allocated before InitializeSessionStates, which stores an empty list into
            // each slot of this array.
            SessionEvents = new List<EventInfo>[days];
            
            InitializeSessionStates(days);
            VisitedHyperLinkTargetIds = new System.Collections.Generic.List<string>();
            PlayerName = string.Empty;
            PlayerPortrait = -1;
            CustomPortaitFileName = string.Empty;
            AppID = SteamManager.APP_ID_FULL_GAME;
            // Only ExecutedStates is created per day here; the per-day state id and info arrays
            // stay unset until OnBeforeSerialize fills them.
            InitializeDayData(days);
            DayConditionMetCounts = new int[days];

        }
        /// <summary>
        /// Deserialization constructor for the ISerializable route. The parameterless constructor
        /// does not run, so any field not read here keeps its field initializer or language
        /// default, e.g. AppID 0 and CustomPortaitFileName null. Entries read outside a try block
        /// are required and throw SerializationException out of the constructor when missing. The
        /// dictionaries are left empty or null here and get their loaded contents only when
        /// OnAfterDeserialize runs.
        /// </summary>
        public SaveGame(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                // GetInt32 and GetValue throw SerializationException when the entry name is
                // absent, which is how each optional entry below is detected.
                CurrentTickMinutesPassed = info.GetInt32("CurrentTickMinutesPassed");
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Debug.LogWarning("CurrentTickMinutesPassed is not in the savegame definition, because the savegame is of an older version than the introduction of CurrentTickMinutesPassed: " + e);
            }
            try
            {
                AppID = info.GetUInt32("AppID");
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Debug.LogWarning("AppNumber is not in the savegame definition, because the savegame is of an older version than the introduction of appIds: " + e);
			}

            // Created empty so the dictionary is non-null until OnAfterDeserialize replaces it
            // with the loaded bookmarks.
            SessionBookmarks = new System.Collections.Generic.Dictionary<string, BookmarkInfo>();
            // The bookmark key and value entries are not guarded, so a save without them fails to
            // load.
            _bookmarkPresenceIds = info.GetValue("_bookmarkPresenceIds", typeof(System.Collections.Generic.List<string>)) as System.Collections.Generic.List<string>;
            _bookmarkInfos = info.GetValue("_bookmarkInfos", typeof(BookmarkInfo[])) as BookmarkInfo[];

            // The three day pairs are read in one block: if one entry is missing, the fields read
            // before it keep their values and the rest stay null.
            try
            {
                _updateDropsKeysDay1 = info.GetValue("_updateDropsKeysDay1", typeof(string[])) as string[];
                _updateDropsValuesDay1 = info.GetValue("_updateDropsValuesDay1", typeof(DropInfo[])) as DropInfo[];

                _updateDropsKeysDay2 = info.GetValue("_updateDropsKeysDay2", typeof(string[])) as string[];
                _updateDropsValuesDay2 = info.GetValue("_updateDropsValuesDay2", typeof(DropInfo[])) as DropInfo[];

                _updateDropsKeysDay3 = info.GetValue("_updateDropsKeysDay3", typeof(string[])) as string[];
                _updateDropsValuesDay3 = info.GetValue("_updateDropsValuesDay3", typeof(DropInfo[])) as DropInfo[];
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Debug.Log("_updateDropsKeys and _updateDropsValues are not in the savegame definition, because the savegame is of an older version than the introduction of tracking when a bookmark got found:\n" + e);
            }
            try
            {
                _bookmarkFoundPresenceIds = info.GetValue("_bookmarkFoundPresenceIds", typeof(System.Collections.Generic.List<string>)) as System.Collections.Generic.List<string>;
                _bookmarkFoundInfos = info.GetValue("_bookmarkFoundInfos", typeof(int[])) as int[];
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Debug.Log("_bookmarkFoundPresenceIds and _bookmarkFoundInfos are not in the savegame definition, because the savegame is of an older version than the introduction of tracking when a bookmark got found:\n" + e);
            }

            try
            {
                _atClockStateExecutionTimeIds = info.GetValue("_atClockStateExecutionTimeIds", typeof(System.Collections.Generic.List<long>)) as System.Collections.Generic.List<long>;
                _atClockStateExecutionTime = info.GetValue("_atClockStateExecutionTime", typeof(TimeInfo[])) as TimeInfo[];
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Debug.Log("_atClockStateExecutionTimeIds and _atClockStateExecutionTime are not in the savegame definition, because the savegame is of an older version than the introduction of tracking when a AtClockTimeState with the InTimeFromNow mode was executed:\n" + e);
            }

            try
            {
                _documentUpdateExecutionTimeIds = info.GetValue("_documentUpdateExecutionTimeIds", typeof(System.Collections.Generic.List<long>)) as System.Collections.Generic.List<long>;
                _documentUpdateExecutionTime = info.GetValue("_documentUpdateExecutionTime", typeof(TimeInfo[])) as TimeInfo[];
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Debug.Log("_documentUpdateExecutionTimeIds and _documentUpdateExecutionTime are not in the savegame definition, because the savegame is of an older version than the introduction of it.:\n" + e);
            }

            SessionChunks = new System.Collections.Generic.Dictionary<string, ChunkInfo>();
            _sessionChunkIds = info.GetValue("_sessionChunkIds", typeof(System.Collections.Generic.List<string>)) as System.Collections.Generic.List<string>;
            _sessionChunkInfos = info.GetValue("_sessionChunkInfos", typeof(ChunkInfo[])) as ChunkInfo[];

            // Missing waiting-state entries are replaced by empty collections, so
            // OnAfterDeserialize can still build an empty dictionary from them.
            WaitingStateCounts = new System.Collections.Generic.Dictionary<long, int>();
            try
            {
                _waitingStateIds = info.GetValue("_waitingStateIds", typeof(System.Collections.Generic.List<long>)) as System.Collections.Generic.List<long>;
                _waitingStateCounts = info.GetValue("_waitingStateCounts", typeof(int[])) as int[];
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                _waitingStateIds = new System.Collections.Generic.List<long>();
                _waitingStateCounts = new int[0];
                Debug.LogWarning("_waitingStateIds and _waitingStateCounts are not in the savegame definition: " + e);
            }

            // The day count comes from the running product, not from the save, and per-day entries
            // are read for that many days.
            int days = ProductManager.CurrentProduct.GamedayCount;

            // Allocated before InitializeSessionStates, for the same reason as in the
            // parameterless constructor.
            SessionEvents = new List<EventInfo>[days];
            VisitedHyperLinkTargetIds = info.GetValue("VisitedHyperLinkTargetIds", typeof(System.Collections.Generic.List<string>)) as System.Collections.Generic.List<string>;
            InitializeSessionStates(days);
            // Every slot is filled below by one of the two layout branches.
            DayData = new SaveGameData[days];

            Debug.Log("loading savegame playername: " + PlayerName + ", AppId: " + AppID);

            // Probes for "ExecutedStates0" to tell the per-day layout apart from the layout that
            // stored a single unsuffixed "ExecutedStates" list; GetValue throws when the name is
            // absent.
            bool dayDataExists;
            try
            {
                info.GetValue("ExecutedStates0", typeof(List<long>));
                dayDataExists = true;
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                dayDataExists = false;
                Debug.Log("This is not an ignorance savegame, loading with old (EYE) savegame definition ... \n Loading as a Ignorance savegame threw exception: " + e);
            }
            if (!dayDataExists)
            {
                // Single-day layout: its executed states and session states go into day 0, and
                // every later day gets empty lists and arrays. Events is not assigned in this
                // branch; OnAfterDeserialize turns a null Events into an empty list.
                DayData[0] = new SaveGameData();
                DayData[0].ExecutedStates = info.GetValue("ExecutedStates", typeof(System.Collections.Generic.List<long>)) as System.Collections.Generic.List<long>;
                DayData[0]._sessionStateIds = info.GetValue("_sessionStateIds", typeof(System.Collections.Generic.List<long>)) as System.Collections.Generic.List<long>;
                DayData[0]._sessionStateInfos = info.GetValue("_sessionStateInfos", typeof(StateInfo[])) as StateInfo[];
                for (int i = 1; i < days; i++)
                {
                    DayData[i] = new SaveGameData();
                    DayData[i].ExecutedStates = new System.Collections.Generic.List<long>();
                    DayData[i]._sessionStateIds = new System.Collections.Generic.List<long>();
                    DayData[i]._sessionStateInfos = new StateInfo[0];
                }
            }
            else
            {
                // Per-day layout: entry names carry the day index, e.g. day 2 reads
                // "ExecutedStates2", "_sessionStateIds2" and "_sessionStateInfos2". Of these
                // per-day entries, only Events may be missing.
                for (int i = 0; i < days; i++)
                {
                    DayData[i] = new SaveGameData();
                    DayData[i].ExecutedStates = info.GetValue("ExecutedStates" + i, typeof(System.Collections.Generic.List<long>)) as System.Collections.Generic.List<long>;
                    DayData[i]._sessionStateIds = info.GetValue("_sessionStateIds" + i, typeof(System.Collections.Generic.List<long>)) as System.Collections.Generic.List<long>;
                    DayData[i]._sessionStateInfos = info.GetValue("_sessionStateInfos" + i, typeof(StateInfo[])) as StateInfo[];

                    try
                    {
                        DayData[i].Events = info.GetValue("Events" + i, typeof(EventInfo[])) as EventInfo[];

                    }
                    catch (System.Runtime.Serialization.SerializationException e)
                    {
                        DayData[i].Events = new EventInfo[0];
                        Debug.LogWarning("Events(i) is not in the savegame definition: " + e);
                    }
                }
            }

            // The allocation is at once replaced by the saved array, so the length is whatever was
            // saved rather than the current day count; this entry is required.
            DayConditionMetCounts = new int[ProductManager.CurrentProduct.GamedayCount];
            DayConditionMetCounts = info.GetValue("DayConditionMetCounts", typeof(int[])) as int[];

            // Same as above for the flow version numbers, also a required entry.
            LevelFlowVersionNumbers = new int[ProductManager.CurrentProduct.GamedayCount];
            LevelFlowVersionNumbers = info.GetValue("LevelFlowVersionNumbers", typeof(int[])) as int[];

            try
            {
                ChunkUploadCount = new int[ProductManager.CurrentProduct.GamedayCount];
                ChunkUploadCount = info.GetValue("ChunkUploadCount", typeof(int[])) as int[];
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                // A missing entry yields an empty array, not one of day-count length.
                ChunkUploadCount = new int[0];
                Debug.LogWarning("ChunkUploadCount is not in the savegame definition: " + e);
            }

            // TickerIsActive, PlayerName, PlayerPortrait and DebriefingIsOpened are required
            // entries.
            TickerIsActive = info.GetBoolean("TickerIsActive");
            PlayerName = info.GetValue("PlayerName", typeof(string)) as string;
            PlayerPortrait = info.GetInt32("PlayerPortrait");

            try
            {
                // If the entry is absent, the field stays null here, unlike the empty string the
                // parameterless constructor sets.
                CustomPortaitFileName = info.GetString("CustomPortaitFileName");
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Debug.LogWarning("CustomPortaitFileName is not in the savegame definition, because the savegame is of an older version than the introduction of custom portraits: " + e);
            }

            DebriefingIsOpened = info.GetBoolean("DebriefingIsOpened");


            try
            {
                IsTimeProgressing = info.GetBoolean("IsTimeProgressing");
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Debug.LogWarning("IsTimeProgressing is not in the savegame definition, because the savegame is of an older version than the introduction of IsTimeProgressing: " + e);
            }



            try
            {
                PromptedCallId = info.GetString("PromptedCallId");
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Debug.LogWarning("PromptedCallId is not in the savegame definition, because the savegame is of an older version than the introduction of PromptedCallIds: " + e);
            }
            try
            {
                ChunkCurrentlyUploading = info.GetString("ChunkCurrentlyUploading");
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Debug.LogWarning("ChunkCurrentlyUploading is not in the savegame definition, because the savegame is of an older version than the introduction of ChunkCurrentlyUploading: " + e);
            }



            try
            {
                IsInfluencerDropCurrentlyUploading = info.GetBoolean("IsInfluencerDropCurrentlyUploading");
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Debug.LogWarning("IsInfluencerDropCurrentlyUploading is not in the savegame definition, because the savegame is of an older version than the introduction of IsInfluencerDropCurrentlyUploading: " + e);
            }

            try
            {
                InfluencerUploadCount = info.GetInt32("InfluencerUploadCount");
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Debug.LogWarning("InfluencerUploadCount is not in the savegame definition, because the savegame is of an older version than the introduction of InfluencerUploadCount: " + e);
            }

            try
            {
                ChunkUploadResultScreenVisibleForPerson = info.GetString("ChunkUploadResultScreenVisibleForPerson");
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Debug.LogWarning("ChunkUploadResultScreenVisibleForPerson is not in the savegame definition, because the savegame is of an older version than the introduction of ChunkUploadResultScreenVisibleForPerson: " + e);
            }
        }

        /// <summary>
        /// Counts DayData[day].ExecutedStates once and caches the result. The cache array is
        /// created on first use with one -1 slot per DayData entry, and ResetDayData puts a slot
        /// back to -1 so the next call recounts.
        /// </summary>
        int GetExecutedStateCount(int day)
        {
            if (ExecutedStateCount == null)
            {
                ExecutedStateCount = new int[DayData.Length];
                for (int i = 0; i < ExecutedStateCount.Length; i++)
                    ExecutedStateCount[i] = -1;
            }
            if (ExecutedStateCount[day] == -1)
                ExecutedStateCount[day] = DayData[day].ExecutedStates.Count;

            return ExecutedStateCount[day];
        }

        /// <summary>
        /// Searches every day's executed list in day order and returns true on the first match.
        /// </summary>
        public bool WasStateExecuted(long stateId)
        {
            for (int i = 0; i < DayData.Length; i++)
			{
			   if (DayData[i].ExecutedStates.Contains(stateId))
                        return true;
			}

            return false;
        }
        /// <summary>
        /// Returns the state id at a position in a day's executed list, or -1 when the day or
        /// position is past the end, judged by the cached count. Example: if day 0 executed [5, 9],
        /// (0, 1) gives 9 and (0, 2) gives -1.
        /// </summary>
        public long GetExecutedState(int dayIndex, int stateIndex )
        {
			if( dayIndex < DayData.Length && stateIndex < GetExecutedStateCount(dayIndex) )
                return DayData[dayIndex].ExecutedStates[stateIndex];
			else
                return -1;
        }
        /// <summary>
        /// Records the state under the day given by the flow controller's CurrentFlowIndex.
        /// </summary>
        public void AddExecutedState(long stateId)
        {
            AddExecutedState(FlowFSMController.GetInstance().CurrentFlowIndex, stateId);
        }
        /// <summary>
        /// Appends without a duplicate check, so a state id can appear more than once in a day's
        /// list.
        /// </summary>
        public void AddExecutedState(int day, long stateId)
        {
            DayData[day].ExecutedStates.Add(stateId);
        }
        /// <summary>
        /// Appends to the live per-day list; day must be a valid index below the game day count.
        /// </summary>
        public void AddEvent(int type, string id, int day)
        {
            Debug.Log("Adding a new event to the savegame with id: " + id);
            SessionEvents[day].Add(new EventInfo { Id = id, Type = type});
        }
        /// <summary>
        /// Creates one empty condition-met dictionary and one empty event list per day;
        /// SessionEvents must already be allocated with at least that many slots.
        /// </summary>
        void InitializeSessionStates(int days)
        {
            SessionStates = new System.Collections.Generic.Dictionary<long, StateInfo>[days];
            for (int i = 0; i < days; i++)
            {
                SessionStates[i] = new System.Collections.Generic.Dictionary<long, StateInfo>();
                SessionEvents[i] = new List<EventInfo>();
            }
        }

        /// <summary>
        /// Gives each day a new SaveGameData with an empty ExecutedStates list.
        /// </summary>
        void InitializeDayData(int days)
        {
            DayData = new SaveGameData[days];
            for (int i = 0; i < days; i++)
            {
                DayData[i] = new SaveGameData();
                DayData[i].ExecutedStates = new List<long>();
            }
        }
        /// <summary>
        /// True when any day has at least one condition-met state; indexes SessionStates up to
        /// GamedayCount.
        /// </summary>
        public bool HasAnyConditionMetState()
        {
            int lenght = ProductManager.CurrentProduct.GamedayCount;
            for (int i = 0; i < lenght; i++)
            {

                if (SessionStates[i].Count > 0)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Finds the lowest day whose condition-met dictionary holds the state and writes that day
        /// through the ref parameter. When no day holds it, day keeps its incoming value and false
        /// is returned.
        /// </summary>
        public bool HasStateConditionMet(long stateId, ref int day)
        {
            for (int i = 0; i < ProductManager.CurrentProduct.GamedayCount; i++)
            {
                if (SessionStates[i].ContainsKey(stateId))
                {
                    day = i;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Counts the state for the day and stores it with its if/else outcome, where -1 means no
        /// outcome yet. Dictionary.Add throws ArgumentException if the state is already stored for
        /// that day.
        /// </summary>
        public void AddConditionMetState(int day, long stateId, int ifElseOutcome = -1)
        {
            DayConditionMetCounts[day]++;
            SessionStates[day].Add(stateId, new StateInfo { IfElseOutcome = ifElseOutcome });
        }

        /// <summary>
        /// Sums the per-day counts, e.g. counts [3, 0, 2] give 5.
        /// </summary>
        public int GetTotalConditionMetCount()
        {
            int conditionMetCount = 0;
            for (int i = 0; i < DayConditionMetCounts.Length; i++)
            {
                conditionMetCount += DayConditionMetCounts[i];
            }
            return conditionMetCount;
        }


        
        /// <summary>
        /// Sets the outcome on every day that holds the state. The copy read by TryGetValue is
        /// written back, so the change holds whether StateInfo is a struct or a class. A state
        /// stored on no day is ignored without a log.
        /// </summary>
        public void AddIfElseOutcome(long stateId, ushort outcome)
        {
            StateInfo state;

            for (int i = 0; i < ProductManager.CurrentProduct.GamedayCount; i++)
            {
                if (SessionStates[i].TryGetValue(stateId, out state))
                {
                    state.IfElseOutcome = outcome;
                    SessionStates[i][stateId] = state;
                }
            }
        }

        /// <summary>
        /// Returns the first stored outcome that is not -1, scanning days from 0. When none is
        /// found it logs an error and returns 0, which callers cannot tell apart from a stored
        /// outcome of 0.
        /// </summary>
        public ushort RequestIfElseOutcome(long stateId)
        {
            StateInfo state;
            for (int i = 0; i < SessionStates.Length; i++)
            {
                if (SessionStates[i].TryGetValue(stateId, out state) && state.IfElseOutcome != -1)
                {
                    return (ushort)state.IfElseOutcome;
                }
            }

            Debug.LogErrorFormat("Requested IfElseState '{0}' is not saved in the currently loaded session!", stateId);

            return 0;
        }
        #endregion
        /// <summary>
        /// Puts a new empty dictionary into every slot of SesionUpdateDrops, dropping any earlier
        /// contents.
        /// </summary>
        void CreateUpdateDragFields()
        {
            for (int i = 0; i < SesionUpdateDrops.Length; i++)
            {
                SesionUpdateDrops[i] = new System.Collections.Generic.Dictionary<string, DropInfo>();
            }
        }
        /// <summary>
        /// Writes the flattened fields, not the live dictionaries, so OnBeforeSerialize must run
        /// first or the stream gets the arrays from the last flatten or load. Entry names must
        /// match those the deserialization constructor reads; per-day entries get the day index
        /// appended, e.g. "Events0".
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("_bookmarkPresenceIds", _bookmarkPresenceIds);
            info.AddValue("_bookmarkInfos", _bookmarkInfos);

            info.AddValue("_bookmarkFoundPresenceIds", _bookmarkFoundPresenceIds);
            info.AddValue("_bookmarkFoundInfos", _bookmarkFoundInfos);

            info.AddValue("_sessionChunkIds", _sessionChunkIds);
            info.AddValue("_sessionChunkInfos", _sessionChunkInfos);

            int days = ProductManager.CurrentProduct.GamedayCount;

            info.AddValue("_atClockStateExecutionTimeIds", _atClockStateExecutionTimeIds);
            info.AddValue("_atClockStateExecutionTime", _atClockStateExecutionTime);

            info.AddValue("_documentUpdateExecutionTimeIds", _documentUpdateExecutionTimeIds);
            info.AddValue("_documentUpdateExecutionTime", _documentUpdateExecutionTime);

            info.AddValue("_updateDropsKeysDay1", _updateDropsKeysDay1);
            info.AddValue("_updateDropsValuesDay1", _updateDropsValuesDay1);

            info.AddValue("_updateDropsKeysDay2", _updateDropsKeysDay2);
            info.AddValue("_updateDropsValuesDay2", _updateDropsValuesDay2);

            info.AddValue("_updateDropsKeysDay3", _updateDropsKeysDay3);
            info.AddValue("_updateDropsValuesDay3", _updateDropsValuesDay3);

            info.AddValue("PromptedCallId", PromptedCallId);
            info.AddValue("ChunkCurrentlyUploading", ChunkCurrentlyUploading);
            info.AddValue("IsInfluencerDropCurrentlyUploading", IsInfluencerDropCurrentlyUploading);
            info.AddValue("InfluencerUploadCount", InfluencerUploadCount);
            info.AddValue("ChunkUploadResultScreenVisibleForPerson", ChunkUploadResultScreenVisibleForPerson);

            // Writes state entries for every day up to GamedayCount, so DayData must have at least
            // that many slots.
            for (int i = 0; i < days; i++)
            {
                info.AddValue("_sessionStateIds" + i, DayData[i]._sessionStateIds);
                info.AddValue("_sessionStateInfos" + i, DayData[i]._sessionStateInfos);
            }

            info.AddValue("_waitingStateIds", _waitingStateIds);
            info.AddValue("_waitingStateCounts", _waitingStateCounts);

            info.AddValue("TickerIsActive", TickerIsActive);
            info.AddValue("DebriefingIsOpened", DebriefingIsOpened);
            info.AddValue("VisitedHyperLinkTargetIds", VisitedHyperLinkTargetIds);

            info.AddValue("PlayerName", PlayerName);
            info.AddValue("PlayerPortrait", PlayerPortrait);
            info.AddValue("CustomPortaitFileName", CustomPortaitFileName);

            // Executed states and events per day, under the suffixed names that the loader's
            // "ExecutedStates0" probe relies on.
            for (int i = 0; i < days; i++)
            {
                info.AddValue("ExecutedStates" + i, DayData[i].ExecutedStates);
                info.AddValue("Events" + i, DayData[i].Events);
            }

            info.AddValue("CurrentTickMinutesPassed", CurrentTickMinutesPassed);
            info.AddValue("IsTimeProgressing", IsTimeProgressing);
            info.AddValue("AppID", AppID);

            info.AddValue("DayConditionMetCounts", DayConditionMetCounts);
            info.AddValue("LevelFlowVersionNumbers", LevelFlowVersionNumbers);
            info.AddValue("ChunkUploadCount", ChunkUploadCount);
        }

        /// <summary>
        /// Flattens each dictionary into a key collection and a value array taken from the same
        /// dictionary; an unchanged Dictionary enumerates Keys and Values in matching order, so
        /// position i of both belongs to one entry.
        /// </summary>
        public void OnBeforeSerialize()
        {
            _bookmarkPresenceIds = SessionBookmarks.Keys.ToList();
            _bookmarkInfos = SessionBookmarks.Values.ToArray();

            // Only the first three day slots are flattened, into the fixed Day1 to Day3 fields;
            // reading slot 2 needs at least three days.
            _updateDropsKeysDay1 = SesionUpdateDrops[0].Keys.ToArray();
            _updateDropsValuesDay1 = SesionUpdateDrops[0].Values.ToArray();

            _updateDropsKeysDay2 = SesionUpdateDrops[1].Keys.ToArray();
            _updateDropsValuesDay2 = SesionUpdateDrops[1].Values.ToArray();

            _updateDropsKeysDay3 = SesionUpdateDrops[2].Keys.ToArray();
            _updateDropsValuesDay3 = SesionUpdateDrops[2].Values.ToArray();

            _bookmarkFoundPresenceIds = SessionBookmarksFoundAtDay.Keys.ToList();
            _bookmarkFoundInfos = SessionBookmarksFoundAtDay.Values.ToArray();

            _atClockStateExecutionTimeIds = SessionAtClockStateExecutionTime.Keys.ToList();
            _atClockStateExecutionTime = SessionAtClockStateExecutionTime.Values.ToArray();

            _documentUpdateExecutionTimeIds = SessionDocumentUpdateExecutionTime.Keys.ToList();
            _documentUpdateExecutionTime = SessionDocumentUpdateExecutionTime.Values.ToArray();


            _sessionChunkIds = SessionChunks.Keys.ToList();
            _sessionChunkInfos = SessionChunks.Values.ToArray();

            _waitingStateIds = WaitingStateCounts.Keys.ToList();
            _waitingStateCounts = WaitingStateCounts.Values.ToArray();

            int days = ProductManager.CurrentProduct.GamedayCount;
            // Per-day condition-met states and events are copied into DayData so that both
            // GetObjectData and Unity see them.
            for (int i = 0; i < days; i++)
            {
                DayData[i]._sessionStateIds = SessionStates[i].Keys.ToList();
                DayData[i]._sessionStateInfos = SessionStates[i].Values.ToArray();

                DayData[i].Events = SessionEvents[i].ToArray();
            }
        }

        /// <summary>
        /// Rebuilds each dictionary from its parallel key and value fields, looking up each key's
        /// value by the key's position. Keys and values must have the same length and order, and a
        /// duplicate key makes ToDictionary throw. Bookmarks, chunks and waiting states are rebuilt
        /// without a null check, while the other pairs fall back to empty dictionaries when either
        /// part is null.
        /// </summary>
        public void OnAfterDeserialize()
        {
            // IndexOf scans the key list again for every key, so the rebuild cost grows with the
            // square of the key count.
            SessionBookmarks = _bookmarkPresenceIds.ToDictionary(x => x, x => _bookmarkInfos[_bookmarkPresenceIds.IndexOf(x)]);
            if (_bookmarkFoundPresenceIds != null && _bookmarkFoundInfos != null)
                SessionBookmarksFoundAtDay = _bookmarkFoundPresenceIds.ToDictionary(x => x, x => _bookmarkFoundInfos[_bookmarkFoundPresenceIds.IndexOf(x)]);
            else
                SessionBookmarksFoundAtDay = new Dictionary<string, int>();

            if (_atClockStateExecutionTimeIds != null && _atClockStateExecutionTime != null)
                SessionAtClockStateExecutionTime = _atClockStateExecutionTimeIds.ToDictionary(x => x, x => _atClockStateExecutionTime[_atClockStateExecutionTimeIds.IndexOf(x)]);
            else
                SessionAtClockStateExecutionTime = new Dictionary<long, TimeInfo>();


            if (_documentUpdateExecutionTimeIds != null && _documentUpdateExecutionTime != null)
                SessionDocumentUpdateExecutionTime = _documentUpdateExecutionTimeIds.ToDictionary(x => x, x => _documentUpdateExecutionTime[_documentUpdateExecutionTimeIds.IndexOf(x)]);
            else
                SessionDocumentUpdateExecutionTime = new Dictionary<long, TimeInfo>();

            // Only the day-one pair is checked; the day-two and day-three arrays are used as they
            // are. When day one is missing, every slot gets a new empty dictionary.
            if (_updateDropsKeysDay1 != null && _updateDropsValuesDay1 != null)
            {
                SesionUpdateDrops[0] = _updateDropsKeysDay1.ToDictionary(x => x, x => _updateDropsValuesDay1[Array.IndexOf(_updateDropsKeysDay1, x)]);
                SesionUpdateDrops[1] = _updateDropsKeysDay2.ToDictionary(x => x, x => _updateDropsValuesDay2[Array.IndexOf(_updateDropsKeysDay2, x)]);
                SesionUpdateDrops[2] = _updateDropsKeysDay3.ToDictionary(x => x, x => _updateDropsValuesDay3[Array.IndexOf(_updateDropsKeysDay3, x)]);
            }
            else
            {
                CreateUpdateDragFields();
            }

            SessionChunks = _sessionChunkIds.ToDictionary(x => x, x => _sessionChunkInfos[_sessionChunkIds.IndexOf(x)]);

            int days = ProductManager.CurrentProduct.GamedayCount;
            // ToDictionary runs at once inside the loop, so the lambdas that capture i see the
            // current day. A day whose state arrays are null keeps the dictionary it already has.
            for (int i = 0; i < days; i++)
            {
                if (DayData[i]._sessionStateIds != null && DayData[i]._sessionStateInfos != null)
                    SessionStates[i] = DayData[i]._sessionStateIds.ToDictionary(x => x, x => DayData[i]._sessionStateInfos[DayData[i]._sessionStateIds.IndexOf(x)]);

                // Events missing from the save become an empty list.
                SessionEvents[i] = DayData[i].Events != null ? DayData[i].Events.ToList() : new List<EventInfo>();
            }

            WaitingStateCounts = _waitingStateIds.ToDictionary(x => x, x => _waitingStateCounts[_waitingStateIds.IndexOf(x)]);
        }

        /// <summary>
        /// Keys of bookmarks flagged FoundDuringSession whose stored AppType integer equals the
        /// given enum value, in the dictionary's enumeration order.
        /// </summary>
        public System.Collections.Generic.List<string> GetAllBookmarksFoundDuringSessionByAppType(Applications.App.AppType type)
        {
            List<string> results = new List<string>();
            List<string> keys = SessionBookmarks.Keys.ToList();
            for (int i = 0; i < keys.Count; i++)
            {
                string key = keys[i];
                BookmarkInfo info = SessionBookmarks[key];
                if (info.FoundDuringSession)
                {
                    if (info.AppType == (int)type)
                        results.Add(key);
                }
            }
            return results;
        }

        /// <summary>
        /// Concatenates the live event lists day by day, so day 0's events come first and each day
        /// keeps its add order.
        /// </summary>
        public List<EventInfo> GetGameEvents()
        {
            int days = ProductManager.CurrentProduct.GamedayCount;
            List<EventInfo> events = new List<EventInfo>();
            
            for (int i = 0; i < days; i++)
            {
                events.AddRange(SessionEvents[i]);
            }

            return events;
        }

        /// <summary>
        /// Keys of bookmarks for one app type, ordered by their Index when sortByIndex is true;
        /// OrderBy is stable, so equal indexes keep dictionary order.
        /// </summary>
        public System.Collections.Generic.List<string> GetAllBookmarksByAppType(Applications.App.AppType type, bool sortByIndex = true)
        {
            List<string> results = new List<string>();
            List<string> keys = SessionBookmarks.Keys.ToList();
            for (int i = 0; i < keys.Count; i++)
            {
                string key = keys[i];
                if (SessionBookmarks[key].AppType == (int)type)
                    results.Add(key);
            }

            if (sortByIndex)
                results = results.OrderBy(x => SessionBookmarks[x].Index).ToList();

            return results;
        }

        /// <summary>
        /// Keys of bookmarks with WasVisited set, in dictionary order.
        /// </summary>
        public System.Collections.Generic.List<string> GetAllVisitedBookmarks()
        {
            List<string> results = new List<string>();
            List<string> keys = SessionBookmarks.Keys.ToList();
            for (int i = 0; i < keys.Count; i++)
            {
                string key = keys[i];
                if (SessionBookmarks[key].WasVisited)
                    results.Add(key);
            }
            return results;
        }

        /// <summary>
        /// Returns the drop keys for a day, or null when that slot has not been filled, as in a
        /// loaded save before OnAfterDeserialize.
        /// </summary>
        public string[] GetAllDroppedUpdateIds(int day)
        {
            if (SesionUpdateDrops[day] == null)
                return null;

            return SesionUpdateDrops[day].Keys.ToArray();
        }

        /// <summary>
        /// Return the last day reached in this savefile
        /// </summary>
        public int GetCurrentDay()
        {
            // One-based day number: a last active index of 1 gives day 2.
            return GetLastFlowIndex() + 1;
        }

        /// <summary>
        /// Return the last dayActive (index) reached in this savefile.
        /// </summary>
        public int GetLastFlowIndex()
        {
            //first day is not active
            if ( DayConditionMetCounts[0] == 0)
            {
                return 0;
            }

            // Returns the day before the first day with a zero count. For example, counts [4, 2,
            // 0] return 1, and [4, 2, 3] with three days return 2. Day 0 is checked above, so a
            // zero there returns 0, never -1, which is the same result as when only day 0 is
            // active.
            for (int i = 0; i < ProductManager.CurrentProduct.GamedayCount; i++)
            {
                //found first day inactive, so the last dayActive is the previous one.
                if (DayConditionMetCounts[i] == 0)
                {
                    return i - 1;
                }
            }

            //no DayInactive found, so last day is the last dayActive.
            return ProductManager.CurrentProduct.GamedayCount - 1;
        }

        /// <summary>
        /// True when any day's saved flow version exceeds the number of _flowChangesReferences in
        /// the running build's flow for that day, e.g. a saved 5 against 4 known changes. Days
        /// whose flow is null are skipped, and the loop runs over the saved array's length.
        /// </summary>
        public bool IsIncompatibleDueToNewerVersionThanCurrentBuild()
        {
            for (int i = 0; i < LevelFlowVersionNumbers.Length; i++)
            {
                FlowStateCollectionObject flow = FlowData.GetFlowStateCollectionObject(i);
                if (flow == null)
                {
                    continue;
                }
                if (LevelFlowVersionNumbers[i] > flow._flowChangesReferences.Count)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clears one day's executed states, condition-met states, events and update drops, and
        /// resets its cached executed count. DayConditionMetCounts for that day is left unchanged,
        /// so GetLastFlowIndex still counts the day. A day past the end is logged and ignored.
        /// </summary>
        public void ResetDayData(int day)
        {
            if (day >= DayData.Length)
            {
                Debug.LogErrorFormat("You are trying to remove the data of day {0} from the session but there are only {1} days.", day, DayData.Length);
                return;
            }

            DayData[day].ExecutedStates.Clear();
            if (ExecutedStateCount != null)
                ExecutedStateCount[day] = -1;
            DayData[day]._sessionStateIds.Clear();
            DayData[day]._sessionStateInfos = new StateInfo[0];
            DayData[day].Events = new EventInfo[0];
            SessionEvents[day].Clear();
            SesionUpdateDrops[day] = new Dictionary<string, DropInfo>();
            SessionStates[day].Clear();
        }

        /// <summary>
        /// Works from the flattened found-at-day fields, which reflect the last OnBeforeSerialize
        /// or load rather than later live changes. Each bookmark found on rewindToDay or later is
        /// removed from the session bookmarks, the visited link targets and the found-at-day
        /// dictionary; the method returns early when either flattened field is null.
        /// </summary>
        public void RemoveWebsiteInsiderBookmarksBeyondDay(int rewindToDay)
        {
            string insiderbookmarkId = string.Empty;
            if (_bookmarkFoundPresenceIds == null || _bookmarkFoundInfos == null)
                return;
            // Looping over the flattened arrays rather than a dictionary lets the dictionaries be
            // changed inside the loop; the flattened fields themselves stay as they are.
            for (int i = 0; i < _bookmarkFoundPresenceIds.Count; i++)
            {
                int dayFound = _bookmarkFoundInfos[i];
                if (dayFound >= rewindToDay)
                {
                    insiderbookmarkId = _bookmarkFoundPresenceIds[i];
                    Debug.Log("Removing from bookmark found on a later day from the savegame: " + insiderbookmarkId );
                    SessionBookmarks.Remove(insiderbookmarkId);
                    VisitedHyperLinkTargetIds.Remove(insiderbookmarkId);
                    SessionBookmarksFoundAtDay.Remove(insiderbookmarkId);
                }
            }
        }
    }
}
