/*
 * Keeps one persistent SaveGame session as the game's record of progress and writes it to disk.
 * Gameplay code calls in to record chunks, bookmarks, condition-met states, if-else outcomes,
 * timers and uploads, and many of those calls then ask for a save. A save request without force
 * only sets a flag, so every request made in one frame becomes a single BinaryFormatter write in
 * LateUpdate, both through SteamCloudReadWrite and to the documents folder. Loading works in
 * stages. Start or UpdateGame picks a session and enters replay mode. The flow replay reports each
 * restored state through IncreaseLoadingConditionMetCount, which moves to the next day and, once
 * every day's replayed count matches the saved count, runs a coroutine that restores UI, time and
 * uploads in timed steps. The class also rewinds sessions, exports and imports text and JSON
 * copies, and answers portrait and story-completion queries.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.IO.Compression;
using Orwell.Applications;
using Orwell.Applications.Presenter;
using Orwell.Documents;
using Ionic.Zlib;
using UnityEngine;

namespace Orwell.Saving
{
    /// <summary>
    /// A singleton MonoBehaviour that survives scene loads; Awake keeps the first instance and
    /// removes later ones.
    /// </summary>
    public class SaveGameManager : MonoBehaviour
    {
        public static SaveGameManager Instance { get; private set; }

        public static readonly string SAVEGAME_ABBREVIATION = ".osg";
        /// <summary>
        /// Prefix for profile files. GetAllSaveGamesWithPath filters on it,
        /// DeleteLastExistingLocalSaveGame builds profile1 to profile4 from it, and the cloud copy
        /// numbers files with it.
        /// </summary>
        public static readonly string SAVEGAME_DEFAULT_NAME = "profile";

        /// <summary>
        /// Honoured only in the editor, because Start clears it in player builds.
        /// </summary>
        public bool LoadSaveGameOnStart = true;
        /// <summary>
        /// When true, DecideSaveGameOnStart reads through SteamCloudReadWrite, using only the part
        /// of LoadingSaveGamePath after its last backslash as the file name.
        /// </summary>
        public bool LoadFromSteam = false;
        /// <summary>
        /// Even when this is set, SaveSessionToFile still runs OnBeforeSavingSession, so bookmark
        /// order is updated in memory; only the file writes are skipped.
        /// </summary>
        public bool DontSaveGame = false;
        public bool IsApplyingPostLoadingMeasures;

        /// <summary>
        /// Input path for LoadSessionFromFile and the export methods. GetAllSaveGamesWithPath
        /// overwrites it for each file it reads, so afterwards it holds the last path of that
        /// sorted list.
        /// </summary>
        public string LoadingSaveGamePath;
        /// <summary>
        /// Folder used only for saves started from the inspector button; normal saves go to
        /// GetDefaultLocalSavegamePath.
        /// </summary>
        public string SavingSaveGamePath;
        /// <summary>
        /// File name used for both the cloud write and the local write. The local path gets the
        /// product extension appended if the name lacks it; the inspector path uses the name as
        /// given.
        /// </summary>
        public string SavingSaveGameName;

        /// <summary>
        /// For inspector saves, replaces SavingSaveGameName with a time-stamped "savegame" name.
        /// </summary>
        public bool UseGenericName;
        /// <summary>
        /// Turns on automatic saves after condition-met states and if-else outcomes. A duplicate
        /// manager copies its value onto the surviving instance in Awake.
        /// </summary>
        public bool SaveOnConditionMet;

        public SaveGame CurrentSession { get; private set; }

        /// <summary>
        /// Counts replay lookups that found a condition-met state in the session; it is the
        /// numerator of GetCurrentLoadingProgress.
        /// </summary>
        private int _stateConditionMetLoadingRequest;
        /// <summary>
        /// Position within the current day's executed states during replay. GetNextExecutedStateId
        /// reads it, and it goes back to 0 on each day transition.
        /// </summary>
        private int _executedStateCount;
        /// <summary>
        /// Number of days advanced during replay. It is also the day index passed to
        /// GetExecutedState.
        /// </summary>
        private int _timesTransitionedToNextDay;
        /// <summary>
        /// Condition-met states replayed so far, per day. These are compared with the session's
        /// DayConditionMetCounts to detect the end of a day and the end of loading. Sized from the
        /// product's game day count.
        /// </summary>
        private int[] _dayLoadingConditionMetCounts = new int[ProductManager.CurrentProduct.GamedayCount];
        /// <summary>
        /// Set once the end-of-load coroutine passes its checks, so later triggers return at once
        /// until ResetLoadingParameter clears it.
        /// </summary>
        private bool _endingLoadProcess;
        private float _loadingStartingTime;
        /// <summary>
        /// Set when replay has advanced through every flow of the build. ResetLoadingParameter does
        /// not clear it.
        /// </summary>
        private bool _allBuildDaysFullyPlayed;
        /// <summary>
        /// Chat whose tune-in prompt is shown three seconds after loading ends, filled by
        /// RestorePromptedCall.
        /// </summary>
        private Chat _showTuneInPromptForChatAfterLoading;
        /// <summary>
        /// Deferred-save flag, set by non-forced SaveSessionToFile calls and consumed by
        /// LateUpdate.
        /// </summary>
        private bool _saveSessionAtEndOfFrame;
        /// <summary>
        /// True while a session is being replayed into the game. While it is set, the
        /// condition-met, if-else and waiting-count recorders skip their automatic saves.
        /// </summary>
        public bool UpdatingGameFromSaveGame { get; private set; }

        /// <summary>
        /// The first instance becomes Instance and persists across scenes. A later copy hands its
        /// SaveOnConditionMet value to the kept instance and then destroys itself, so each scene
        /// can still set that flag.
        /// </summary>
        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Instance.SaveOnConditionMet = SaveOnConditionMet;
                Destroy(gameObject);
            }
        }

        void Start()
        {
            // Player builds never auto-load here. They start with an empty session until other
            // code calls UpdateGame with a chosen session.
            if (!UnityEngine.Application.isEditor)
            {
                LoadSaveGameOnStart = false;
            }

            if (LoadSaveGameOnStart)
            {
                // The session must be chosen before UpdateGame, which returns early with only an
                // error log if CurrentSession is still null.
                DecideSaveGameOnStart();
                UpdateGame();
            }
            else
            {
                //a default session
                CurrentSession = new SaveGame();
            }
        }

        /// <summary>
        /// Zeroes the replay counters and reallocates the per-day array; UpdateGame calls this
        /// before each replay.
        /// </summary>
        public void ResetLoadingParameter()
        {
            _executedStateCount = 0;
            _timesTransitionedToNextDay = 0;
            _stateConditionMetLoadingRequest = 0;
            _endingLoadProcess = false;
            _dayLoadingConditionMetCounts = new int[ProductManager.CurrentProduct.GamedayCount];
        }

        /// <summary>
        /// Builds Documents/My Games/Orwell/ with forward slashes. Callers append file names
        /// straight onto FullName, so they rely on the trailing separator.
        /// </summary>
        public static DirectoryInfo GetDefaultLocalSavegamePath()
        {
            String path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            path = path.Replace("\\", "/");
            path += "/My Games/Orwell/";

            return new DirectoryInfo(path);
        }

        /// <summary>
        /// ChunkInfo entries are stored by value, so the changed copy has to be written back into
        /// the dictionary. An id not seen before is only added in fast-forward mode; otherwise an
        /// error is logged and nothing is recorded. This call does not request a save.
        /// </summary>
        public void AddSubmittedChunkToSession(String chunkID)
        {
            Dictionary<String, ChunkInfo> sessionChunks = CurrentSession.SessionChunks;
            ChunkInfo chunkInfo;
            if (sessionChunks.TryGetValue(chunkID, out chunkInfo))
            {
                chunkInfo.WasSubmitted = true;
                sessionChunks[chunkID] = chunkInfo;
            }
            else
            {
                if (FlowFSMController.GetInstance().GetCurrentFlowOptions()._fastForwardMode)
                {
                    sessionChunks.Add(chunkID, new ChunkInfo { WasSubmitted = true });
                }
                else
                {
                    Debug.LogError("Tried to add a submitted chunk to the session that was not discovered yet! (Not exisiting in dictionary): " + chunkID);
                }
            }
        }

        /// <summary>
        /// Performs at most one deferred save per frame, with forceSaving set so the write really
        /// happens.
        /// </summary>
        void LateUpdate()
        {
            if (_saveSessionAtEndOfFrame)
            {
                SaveSessionToFile(false, null, true);
                _saveSessionAtEndOfFrame = false;
            }
        }

        /// <summary>
        /// Does nothing during the aptitude test phase, not even a deferred request. A forced call
        /// syncs bookmark order, then writes the cloud copy and the local copy. Any exception is
        /// caught, logged to the console and appended to a log text file.
        /// </summary>
        public void SaveSessionToFile(Boolean fromInspectorButton = false, SaveGame customSession = null, Boolean forceSaving = false)
        {
            if (GamePhaseManager.CurrentPhase == GamePhaseManager.Phase.AptitudeTest)
            {
                return;
            }

            // A deferred save later writes CurrentSession, so a customSession argument only takes
            // effect together with forceSaving.
            if (!forceSaving)
            {
            	Debug.Log("will save at end of frame.");
                _saveSessionAtEndOfFrame = true;
                return;
            }

            //wrap everything in try catch, because writing files could cause an exception which we can just ignore if we fail
            try
            {
                // Runs before the DontSaveGame check, so bookmark indices are refreshed even when
                // no file is written.
                OnBeforeSavingSession();

                if (DontSaveGame)
                {
                    return;
                }

                SaveGame session = customSession;
                if (session == null)
                {
                    session = CurrentSession;
                }

                String fileExt = ProductManager.CurrentProduct.SAVEGAME_ABBREVIATION;

                // The cloud write comes first inside the same try, so if it throws, the local
                // write is skipped and the error is logged instead.
                SteamCloudReadWrite.WriteSessionToSteamFolder( session, SavingSaveGameName + fileExt);

                WriteSessionToDocumentsFolder(session, fileExt, fromInspectorButton);
            }
            catch (Exception e)
            {
                Debug.LogError("COULDN'T SAVE GAME: " + e);

                // Error Logging
                String folder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                // A separate try keeps a failure to write the log file from escaping; that failure
                // only reaches the console.
                try
                {
                    using (StreamWriter sw = new StreamWriter(folder + "\\My Games\\Orwell\\OrwellLog.txt", true))
                    {
                        string dateFormat = "MMM ddd d HH:mm yyyy";
                        sw.WriteLine(DateTime.Now.ToString(dateFormat) + ": " + e);
                        sw.WriteLine("\n");
                    }
                }
                catch (Exception e2)
                {
                    Debug.LogError("COULDN'T CREATE SAVEGAME ERROR FILE due to error: " + e2);
                }
            }
        }

        /// <summary>
        /// Picks the target path and serializes the session there. Inspector saves use
        /// SavingSaveGamePath with either a "_HH-mm-ss_dd-MM-yy" stamped name or SavingSaveGameName
        /// as given. Other saves create the default folder if needed and add the extension only
        /// when the name lacks it, so "profile1" and "profile1" plus the extension both end up as
        /// the same file.
        /// </summary>
        private void WriteSessionToDocumentsFolder(SaveGame session, String fileExt, Boolean fromInspectorButton)
        {
            String path;
            if (fromInspectorButton)
            {
                if (UseGenericName)
                {
                    path = SavingSaveGamePath + "\\savegame" + DateTime.Now.ToString("_HH-mm-ss_dd-MM-yy") + fileExt;
                }
                else
                {
                    path = SavingSaveGamePath + "\\" + SavingSaveGameName;
                }
            }
            else
            {
                DirectoryInfo saveFolder = GetDefaultLocalSavegamePath();
                if (!saveFolder.Exists)
                {
                    saveFolder.Create();
                }
                String savegameFilenameWithExt = GetDefaultLocalSavegamePath().FullName + SavingSaveGameName;
                if (!savegameFilenameWithExt.EndsWith(fileExt))
                {
                    savegameFilenameWithExt += fileExt;
                }
                path = savegameFilenameWithExt;
            }
            Stream writeStream = File.Open(path, FileMode.OpenOrCreate);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            bf.Binder = new VersionDeserializationBinder();
            Debug.LogFormat("Writing savegame '{0}' to disk", path);
            // OnBeforeSerialize prepares the session for BinaryFormatter. The same binder type is
            // set here as on reading, so names resolve the same way in both directions.
            session.OnBeforeSerialize();
            bf.Serialize(writeStream, session);
            writeStream.Close();
        }

        /// <summary>
        /// Takes a name without extension and adds the product's extension. File.Delete does not
        /// throw when the file is absent.
        /// </summary>
        public void DeleteLocalSaveGame(String savegameName)
        {
            String path = GetDefaultLocalSavegamePath().FullName + savegameName + ProductManager.CurrentProduct.SAVEGAME_ABBREVIATION;

            File.Delete(path);
        }

        /// <summary>
        /// Copies the on-screen bookmark order into SessionBookmarks before a save, but only when
        /// both the Reader and the Insider apps exist. Each app's list is numbered from 0 on its
        /// own. For example, Reader ids [a, b] give a.Index 0 and b.Index 1. An existing entry
        /// keeps its app type and flags and changes only Index; a new entry records its app type as
        /// well.
        /// </summary>
        private void OnBeforeSavingSession()
        {
            if (ApplicationManager.Reader != null && ApplicationManager.Insider != null)
            {
                List<string> bookmarkIdsReader = ApplicationManager.Reader.BookmarkPresenter.GetWebsiteIdsOfCurrentBookmarksSortedBySiblingIndex();
                List<string> bookmarkIdsInsider = ApplicationManager.Insider.BookmarkPresenter.GetInsiderDocIdsOfCurrentBookmarksSortedBySiblingIndex();

                Dictionary<string, BookmarkInfo> sessionBookmarks = CurrentSession.SessionBookmarks;

                for (int i = 0; i < bookmarkIdsReader.Count; ++i)
                {
                    String id = bookmarkIdsReader[i];
                    BookmarkInfo bookmarkInfo;
                    if (sessionBookmarks.TryGetValue(id, out bookmarkInfo))
                    {
                        bookmarkInfo.Index = i;
                        sessionBookmarks[id] = bookmarkInfo;
                    }
                    else
                    {
                        sessionBookmarks.Add(id, new BookmarkInfo
                        {
                            AppType = (int)App.AppType.Reader,
                            Index = i
                        });
                    }
                }

                // Runs after the Reader loop, so an id present in both lists ends with its Insider
                // index.
                for (int i = 0; i < bookmarkIdsInsider.Count; ++i)
                {
                    String id = bookmarkIdsInsider[i];
                    BookmarkInfo bookmarkInfo;
                    if (sessionBookmarks.TryGetValue(id, out bookmarkInfo))
                    {
                        bookmarkInfo.Index = i;
                        sessionBookmarks[id] = bookmarkInfo;
                    }
                    else
                    {
                        sessionBookmarks.Add(id, new BookmarkInfo
                        {
                            AppType = (int)App.AppType.Insider,
                            Index = i
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Reads LoadingSaveGamePath and returns null if deserialization fails or the file is
        /// write-protected, logging either case. Other errors, such as a missing file, are not
        /// caught here and reach the caller. OnAfterDeserialize runs only on a successful read.
        /// </summary>
        private SaveGame LoadSessionFromFile()
        {
            SaveGame session = null;
            try
            {
                Stream readStream = File.Open(LoadingSaveGamePath, FileMode.Open);
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bf.Binder = new VersionDeserializationBinder();
                Debug.LogWarning("Reading savegame from disk: " + LoadingSaveGamePath);
                try
                {
                    session = (SaveGame)bf.Deserialize(readStream);
                    session.OnAfterDeserialize();
                }
                catch (Exception e)
                {
                    Debug.LogError("Could not read " + LoadingSaveGamePath + ".\n Exception: " + e);
                }
                // Reached after both success and a caught deserialization error, so the stream is
                // closed in either case.
                readStream.Close();
            }
            catch (UnauthorizedAccessException e)
            {
                Debug.LogError("Couldn't open savegame, due to write protection: " + LoadingSaveGamePath + ".\n Exception: " + e);
            }
            return session;
        }

        /// <summary>
        /// Parses the whole file with JsonUtility. Unlike the binary path it calls no
        /// OnAfterDeserialize hook, and read or parse errors are not caught.
        /// </summary>
        private SaveGame LoadJSONSaveGameFromFile(String path)
        {
            String stringValue = File.ReadAllText(path);
            SaveGame session = JsonUtility.FromJson<SaveGame>(stringValue);

            return session;
        }

        /// <summary>
        /// Lists full paths in the default save folder, creating the folder first, newest write
        /// time first. The argument is prefixed with "*", so ".osg" becomes "*.osg" and
        /// "profile*.osg" becomes "*profile*.osg". If the folder cannot be read, it logs the error
        /// and returns an empty array.
        /// </summary>
        public String[] GetFileListViaType(String fileTypeAbreviation)
        {
            DirectoryInfo directory = GetDefaultLocalSavegamePath();
            if (!directory.Exists)
            {
                directory.Create();
            }

            FileInfo[] fileList;
            try
            {
                fileList = directory.GetFiles("*" + fileTypeAbreviation).OrderByDescending(f => f.LastWriteTime).ToArray();
            }
            catch (Exception e)
            {
                Debug.LogError("Can't read savegame folder, error: " + e);
                fileList = new FileInfo[0];
            }
            String[] filenames = new String[fileList.Length];
            for (int i = 0; i < fileList.Length; ++i)
            {
                filenames[i] = fileList[i].FullName;
            }
            return filenames;
        }

        /// <summary>
        /// True when any file with the product's save extension exists in the default folder.
        /// </summary>
        public Boolean LocalSaveGameExists()
        {
            return GetFileListViaType(ProductManager.CurrentProduct.SAVEGAME_ABBREVIATION).Length > 0;
        }

        /// <summary>
        /// Chooses the start session. With LoadFromSteam it reads the cloud file; otherwise it
        /// takes element 0 of the newest-first list, the most recently written local save. Any
        /// failure or lack of files leaves a fresh SaveGame.
        /// </summary>
        private void DecideSaveGameOnStart()
        {
            if (LoadFromSteam)
            {
                CurrentSession = SteamCloudReadWrite.ReadSteamSavegame(LoadingSaveGamePath.Substring(LoadingSaveGamePath.LastIndexOf("\\") + 1));
            }
			else
			{
                if (LocalSaveGameExists())
                {
                    LoadingSaveGamePath = GetFileListViaType(ProductManager.CurrentProduct.SAVEGAME_ABBREVIATION)[0];
                    CurrentSession = LoadSessionFromFile();
                }
			}

            if (CurrentSession == null)
            {
                CurrentSession = new SaveGame();
            }
        }

        /// <summary>
        /// Starts replay mode for CurrentSession, or for customSession when given, and resets the
        /// counters. A session without any condition-met state ends replay mode at once, because no
        /// IncreaseLoadingConditionMetCount calls will arrive to finish it.
        /// </summary>
        public void UpdateGame(SaveGame customSession = null)
        {
            if (customSession != null)
            {
                CurrentSession = customSession;
            }

            UpdatingGameFromSaveGame = true;
            IsApplyingPostLoadingMeasures = false;

            Debug.Log("LOADING SAVEGAME HAS STARTED.");

            _loadingStartingTime = Time.time;

            if (CurrentSession == null)
            {
                Debug.LogError("Although there are existing savegames, SaveGameManager failed to load a savegame. (CurrentSession == null)");
                return;
            }

            ResetLoadingParameter();

            if (!CurrentSession.HasAnyConditionMetState())
            {
                UpdatingGameFromSaveGame = false;
            }
        }

        /// <summary>
        /// Looks up the flow version saved for flowIndex and passes it, with the session, to
        /// SaveGameChanges for the check.
        /// </summary>
        public void AssertSaveGameCompatibility(int flowIndex)
        {
            if (CurrentSession != null)
            {
                int savegameFlowVersionForDay = CurrentSession.LevelFlowVersionNumbers[flowIndex];
                SaveGameChanges.Instance.AssertSaveGameCompatibility(flowIndex, savegameFlowVersionForDay, CurrentSession);
            }
            else
            {
                Debug.LogError("AssertSaveGameCompatibility: no session set. Aborting.");
            }
        }

        /// <summary>
        /// Records the state as met on the current flow index unless the session already has it on
        /// any day. In that case it logs both days, shown one-based. The save request is skipped
        /// during replay, while the flow controller is loading or playing the ending flow, and when
        /// SaveOnConditionMet is off.
        /// </summary>
        public void AddPositiveConditionStateToSession(FlowState state)
        {
            if (state != null)
            {
                Int32 flow = FlowFSMController.GetInstance().CurrentFlowIndex;
                Int32 day = 0;
                if (!CurrentSession.HasStateConditionMet(state._objectId, ref day))
                {
                    CurrentSession.AddConditionMetState(flow, state._objectId);
                }
                else
                {
                    Debug.LogErrorFormat("state {0} ({1}) already solved in savegame at day {2} (you are trying to add it while playing day {3}).", state, state.ObjectId, day + 1, flow + 1);
                }

                if (!UpdatingGameFromSaveGame && SaveOnConditionMet && !FlowFSMController.GetInstance().IsLoading && !FlowFSMController.GetInstance().IsPlayingEndingFlow)
                {
                    SaveSessionToFile();
                }
            }
        }

        /// <summary>
        /// False when there is no session, so callers treat the state as not executed.
        /// </summary>
        public bool RequestExecutionFromSession(Int64 id)
        {
            if (CurrentSession == null)
            {
                return false;
            }

            return CurrentSession.WasStateExecuted(id);
        }

        /// <summary>
        /// The session fills day with the day on which the state was met. Each hit counts toward
        /// loading progress.
        /// </summary>
        public bool RequestConditionMetStateFromSession(FlowState state, ref Int32 day)
        {
            if (CurrentSession != null)
            {
                String stateName = state._stateName;
                if (CurrentSession.HasStateConditionMet(state._objectId, ref day))
                {
                    ++_stateConditionMetLoadingRequest;
                    if (state.ConditionsMet)
                    {
                        stateName += " was false";
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Static variant for any session. It returns only whether the state was met and discards
        /// the day.
        /// </summary>
        public static bool RequestConditionMetStateFromCustomSession(Int64 stateId, SaveGame session)
        {
            if (session == null)
            {
                return false;
            }

            Int32 day = 0;
            return session.HasStateConditionMet(stateId, ref day);
        }

        /// <summary>
        /// Returns replayed hits divided by the session's total condition-met count, times 100 when
        /// inPercent is set. For example, 30 of 120 gives 0.25, or 25. Outside replay it reports
        /// completion, 1 or 100.
        /// </summary>
        public float GetCurrentLoadingProgress(bool inPercent)
        {
            int factor = inPercent ? 100 : 1;

            if (UpdatingGameFromSaveGame && CurrentSession != null)
            {
                float progress = (float)_stateConditionMetLoadingRequest / (float)CurrentSession.GetTotalConditionMetCount();
                return progress*factor;
            }
            return factor;
        }

        /// <summary>
        /// The lookup yields a copy of the struct, so the copy is changed and stored back. Unknown
        /// ids get a new entry with the given app type and visited flag.
        /// </summary>
        public void UpdateSessionBookmarkVisitedState(String bookmarkID, App.AppType appType, Boolean visitedState = true)
        {
            if (CurrentSession != null)
            {
                Dictionary<String, BookmarkInfo> sessionBookmarks = CurrentSession.SessionBookmarks;
                BookmarkInfo bookmarkInfo;
                if (sessionBookmarks.TryGetValue(bookmarkID, out bookmarkInfo))
                {
                    bookmarkInfo.AppType = (int)appType;
                    bookmarkInfo.WasVisited = visitedState;
                    sessionBookmarks[bookmarkID] = bookmarkInfo; //updated struct values are discarded, when state is not overwritten.
                }
                else
                {
                    sessionBookmarks.Add(bookmarkID, new BookmarkInfo { AppType = (int)appType, WasVisited = visitedState });
                }
            }
        }

        /// <summary>
        /// Adds the id once; repeats are ignored. This call does not request a save.
        /// </summary>
        public void AddVisitedHyperLinkIdToSession(String documentId)
        {
            List<String> visitedHyperLinks = CurrentSession.VisitedHyperLinkTargetIds;
            if (!visitedHyperLinks.Contains(documentId))
            {
                visitedHyperLinks.Add(documentId);
            }
        }

        /// <summary>
        /// Only the first recording of an id asks for a save, so replaying an already executed
        /// state causes no write.
        /// </summary>
        public void AddExecutedStateToSession(Int64 id)
        {
            if (CurrentSession == null)
            {
                Debug.LogError("CurrentSession == null");
                return;
            }
            if (!CurrentSession.WasStateExecuted(id))
            {
                CurrentSession.AddExecutedState(id);
                SaveSessionToFile();
            }
        }

        /// <summary>
        /// Recolours and flags every link group whose target id the session lists as visited.
        /// </summary>
        private void FlagSavedLinksAsVisited()
        {
            if (CurrentSession != null)
            {
                List<String> visitedHyperLinks = CurrentSession.VisitedHyperLinkTargetIds;
                for (Int32 i = 0; i < visitedHyperLinks.Count; ++i)
                {
                    HyperLink.UpdateColorOfLinkGroup(visitedHyperLinks[i], false);
                    HyperLink.FlagAllLinksOfIdVisited(visitedHyperLinks[i]);
                }
            }
        }

        /// <summary>
        /// Marks each visited bookmark as seen in the app stored in its entry; Listener and Insider
        /// entries also stop their notification animations. The dictionary indexer expects every id
        /// from GetAllVisitedBookmarks to be a key of SessionBookmarks, and a missing key would
        /// throw.
        /// </summary>
        private void FlagSavedBookmarksAsVisited()
        {
            if (CurrentSession != null)
            {
                Reader reader = ApplicationManager.Reader;
                Listener listener = ApplicationManager.Listener;
                Insider insider = ApplicationManager.Insider;
                InsiderDocumentBookmarkPresenter bmInsiderPresenter = insider.BookmarkPresenter;
                ChatBookmarkPresenter bmChatPresenter = listener.ChatBookmarkPresenter;

                Dictionary<String, BookmarkInfo> sessionBookmarks = CurrentSession.SessionBookmarks;
                List<String> gameVisitedBookmarks = CurrentSession.GetAllVisitedBookmarks();
                for (Int32 i = 0; i < gameVisitedBookmarks.Count; ++i)
                {
                    String bookmarkId = gameVisitedBookmarks[i];
                    BookmarkInfo info = sessionBookmarks[bookmarkId];
                    switch ((App.AppType)info.AppType)
                    {
                        case App.AppType.Reader:
                            reader.MarkBookmarkAsSeen(bookmarkId);
                            break;
                        case App.AppType.Listener:
                            bmChatPresenter.StopBookmarkNotificationAnimation(bookmarkId);
                            listener.MarkBookmarkAsSeen(bookmarkId);
                            break;
                        case App.AppType.Insider:
                            insider.MarkBookmarkAsSeen(bookmarkId);
                            bmInsiderPresenter.StopBookmarkNotificationAnimation(bookmarkId);
                            break;
                    }
                    // Runs for every visited bookmark, whatever its app type.
                    HyperLink.UpdateColorOfLinkGroup(bookmarkId, true);
                }
            }
        }

        /// <summary>
        /// Runs the end-of-load check as a coroutine, because the restore sequence waits between
        /// steps. skipLoadingEndedCheck bypasses the per-day count comparison.
        /// </summary>
        public void CheckEndOfLoadingProcess(Boolean skipLoadingEndedCheck = false)
        {
            StartCoroutine(CheckEndOfLoadingProcessRoutine(skipLoadingEndedCheck));
        }

        /// <summary>
        /// Called after each replayed condition-met state. Once the count of transitions reaches
        /// Flows.Count - 1 it marks all build days played; for example, with 3 flows that happens
        /// after 2 transitions. It never moves past the session's last flow index. Otherwise it
        /// starts the next day when the current day's replayed count equals the saved one. For
        /// example, with 12 saved states on day 0, the 12th increment transitions and resets the
        /// executed-state index.
        /// </summary>
        private void CheckTransitionToNextDay()
        {
            if (_timesTransitionedToNextDay >= FlowFSMController.GetInstance().Flows.Count - 1)
            {
                // Last day of build reached
                _allBuildDaysFullyPlayed = true;
                return;
            }

            if (_timesTransitionedToNextDay >= CurrentSession.GetLastFlowIndex())
            {
                return;
            }

            if (_dayLoadingConditionMetCounts[FlowFSMController.GetInstance().CurrentFlowIndex] == CurrentSession.DayConditionMetCounts[FlowFSMController.GetInstance().CurrentFlowIndex])
            {
                ++_timesTransitionedToNextDay;
                _executedStateCount = 0;
                ApplicationManager.LogoutTool.StartOverlayTransitionToNextDay(true);
            }
        }

        /// <summary>
        /// Finishes a replay once every day's count matches. It restores saved UI state, advances
        /// game time, ticks the FSMs, then restores chunks, calls and uploads in timed stages, and
        /// clears the post-loading flag at the end.
        /// </summary>
        private IEnumerator CheckEndOfLoadingProcessRoutine(Boolean skipLoadingEndedCheck = false)
        {
            if (_endingLoadProcess)
            {
                yield break;
            }

            if (CurrentSession != null)
            {
                if (!skipLoadingEndedCheck)
                {
                    // Any day whose replayed count still differs ends this attempt; a later
                    // increment calls the check again.
                    for (int i = 0; i < FlowFSMController.GetInstance().Flows.Count; ++i)
                    {
                        if (_dayLoadingConditionMetCounts[i] != CurrentSession.DayConditionMetCounts[i])
                        {
                            yield break;
                        }
                    }
                }

                int currentFlow = FlowFSMController.GetInstance().CurrentFlowIndex;
                // The savegame counts as having more days than the build when it holds
                // condition-met states for the day after the current flow. This cannot happen on
                // the last game day.
                bool isLastDay = currentFlow == ProductManager.CurrentProduct.GamedayCount - 1;
                bool savegameMoreDaysThanBuild;
                if (isLastDay)
                {
                    savegameMoreDaysThanBuild = false;
                }
                else
                {
                    savegameMoreDaysThanBuild = CurrentSession.DayConditionMetCounts[currentFlow + 1] > 0;
                    Debug.LogWarning("Does savegame have more days played than there are in the build: " + savegameMoreDaysThanBuild);
                }

                // Set before the first yield, so calls arriving during the waits below return at
                // once.
                _endingLoadProcess = true;

                if (!CurrentSession.TickerIsActive)
                {
                    ApplicationManager.TickerTool.HideTicker();
                }

                // Opens the debriefing when it was open at save time, or when replay ran out of
                // build days while the save had reached further.
                if (CurrentSession.DebriefingIsOpened || (_allBuildDaysFullyPlayed && savegameMoreDaysThanBuild))
                {
                    ApplicationManager.LogoutTool.OpenDebriefingWindow();
                    if ((_allBuildDaysFullyPlayed && savegameMoreDaysThanBuild))
                    {
                        Debug.LogWarning("Opening debriefing, because we played all available days in the build to the end because we loaded a savegame which has played even later days.");
                    }
                }

                // Bookmark, link and update restoration runs only when the save fits the build's
                // days.
                if (!savegameMoreDaysThanBuild)
                {
                    RestoreBookmarksFoundDuringGame();
                    FlagSavedLinksAsVisited();
                    FlagSavedBookmarksAsVisited();
                    FlagSavedUpdatesAsDropped();
                    ApplicationManager.Insider.UpdateBookmarksAfterRestoringFromSaves();
                    ApplicationManager.Reader.BookmarkPresenter.SortOnlinePresencesViaList(CurrentSession.GetAllBookmarksByAppType(App.AppType.Reader));
                    ApplicationManager.Insider.BookmarkPresenter.SortBookmarksViaList(CurrentSession.GetAllBookmarksByAppType(App.AppType.Insider));
                }
                // Clears recent upload and chat markers on the flow controller before time is set
                // and the FSMs tick.
                ResetTimeAdvancingStates();

                // Set up chunk tick count after loading
                int ticksCompletedCount = GetTimeTicksCompleted();
                TimeTool.Instance.AddTimeStepsInstant(ticksCompletedCount);

                // Set up current tick minutes after loading
                TimeTool.Instance.AddMinutesInstant(CurrentSession.CurrentTickMinutesPassed);
                TimeTool.Instance.MinutesPassedInCurrentTick = CurrentSession.CurrentTickMinutesPassed;

                // Waits one second before leaving replay mode and ticking every FSM.
                yield return new WaitForSeconds(1.0f);

                IsApplyingPostLoadingMeasures = true;
                // Cleared before TickAllFSMs, so state changes during that tick record and save
                // normally again.
                UpdatingGameFromSaveGame = false;
                Debug.LogWarning("setting UpdatingGameFromSaveGame to false");
                FlowFSMController.GetInstance().TickAllFSMs();

                // Chunk marking waits slightly longer than one FSM tick interval, so it applies
                // after the tick has taken effect.
                float delay = FlowFSMController.GetInstance().TimeBetweenTicks + 0.1f;
                if (!savegameMoreDaysThanBuild)
                {
                    // Waits for the chunk-marking coroutine to finish before old days' chunks are
                    // disabled and calls and uploads are restored.
                    yield return StartCoroutine(this.MarkAllChunksFromSessionDiscoveredInsertedAndIgnored(delay));
                    FlowFSMController.GetInstance().DisableAllChunksFromOldDays();
                    RestorePromptedCall();
                    RestoreChunkCurrentlyUploading();
                    // A two-second pause comes before the upload result screen and influencer
                    // state are restored.
                    yield return new WaitForSeconds(2.0f);
                    RestoreChunkUploadResultScreen();
                    RestoreInfluencerUploadCount();
                    Boolean isUploadingInfluencerUpdate = RestoreInfluencerDropCurrentlyUploading();

                    // Resumes an interrupted timed upload by adding the minutes it still needs.
                    // For example, with 30 minutes per chunk upload and 12 already passed, 18 are
                    // added. The influencer branch does the same with the influencer upload
                    // length.
                    if (IsTimeProgressiongDueToChunkUpload())
                    {
                        int minutesToAdd = TimeTool._minutesPerChunkUpload - CurrentSession.CurrentTickMinutesPassed;
                        Debug.LogError("Savegamemanager, IsTimeProgressiongDueToChunkUpload. minutesToAdd: " + minutesToAdd);

                        TimeTool.Instance.AddMinutes(minutesToAdd);
                    }

                    else if (isUploadingInfluencerUpdate)
                    {
                        int minutesToAdd = TimeTool._minutesPerInfluencerUpload - CurrentSession.CurrentTickMinutesPassed;
						TimeTool.Instance.AddMinutes(minutesToAdd, isInfluencerUpload: true);
                    }
                    
                    UpdateAppLines();
                    RestoreGameEvents();
                }
  
                // Plays the latest atmosphere only when neither the debriefing nor the end-of-game
                // animation is showing.
                if (!CurrentSession.DebriefingIsOpened && !EndOfGameAnimation.AnimationIsRunning)
                {
                    AtmoController.GetInstance().PlayLatestExecutedAtmoWhileLoading();
                }

                Debug.LogFormat("LOADING SAVEGAME HAS ENDED after {0} seconds!", Time.time-_loadingStartingTime);
                // Waits three more seconds before the deferred tune-in prompt and the overlay
                // change.
                yield return new WaitForSeconds(3.0f);
                if (_showTuneInPromptForChatAfterLoading != null)
                {
                    ApplicationManager.Listener.ShowTuneInPrompt(_showTuneInPromptForChatAfterLoading);
                }
                //hide GreyOut Overlay after loading 
                if(CurrentSession!=null && CurrentSession.PromptedCallId!=null)
                    GreyOutTool.GetInstance().ShowOverlay(GreyOutTool.Area.AllButChunkEvaluation, false);
                // Post-loading measures end here; the flag was set before the FSM tick.
                IsApplyingPostLoadingMeasures = false;
            }
        }

        /// <summary>
        /// Builds the folder path plus the profile number and lets FileImportTools make it unique.
        /// </summary>
        public static String GetCustomPortaitUniquePath(Int32 profileNumber)
        {
            String fileName = GetDefaultLocalSavegamePath().FullName + profileNumber.ToString();
            return FileImportTools.UniqueFileName(fileName, 0);
        }

        /// <summary>
        /// Stores an if-else outcome only for a state already recorded as met. In fast-forward mode
        /// an unknown state is added as met on the current day, with the outcome. The save request
        /// follows the same gating as AddPositiveConditionStateToSession.
        /// </summary>
        public void AddIfElseOutcomeToSession(Int64 stateId, UInt16 outcome)
        {
            if (CurrentSession != null)
            {
                Int32 day = 0;
                if (CurrentSession.HasStateConditionMet(stateId, ref day))
                {
                    CurrentSession.AddIfElseOutcome(stateId, outcome);
                }
                else
                {
                    if (FlowFSMController.GetInstance().GetCurrentFlowOptions()._fastForwardMode)
                    {
                        // adding a if else state that was not there before
                        Int32 flow = FlowFSMController.GetInstance().CurrentFlowIndex;
                        CurrentSession.AddConditionMetState(flow, stateId, outcome);
                    }
                    else
                    {
                        Debug.LogError("Tried to add an if else outcome to a session state but the sate did not exist!");
                    }
                }

                if (!UpdatingGameFromSaveGame && SaveOnConditionMet && !FlowFSMController.GetInstance().IsLoading && !FlowFSMController.GetInstance().IsPlayingEndingFlow)
                {
                    Debug.Log("Saving session to file, because a if-else outcome has to be saved, outcome: " + outcome);
                    SaveSessionToFile();
                }
            }
        }

        /// <summary>
        /// Overwrites or adds the count. Unlike the condition-met recorders, its save does not
        /// depend on SaveOnConditionMet.
        /// </summary>
        public void AddWaitingStateCountToSession(Int64 stateId, Int32 count)
        {
            if (CurrentSession != null)
            {
                Debug.Log("AddWaitingStateCountToSession with count: " + count);
                Dictionary<Int64, Int32> sessionWaitingStateCounts = CurrentSession.WaitingStateCounts;
                if (sessionWaitingStateCounts.ContainsKey(stateId))
                {
                    sessionWaitingStateCounts[stateId] = count;
                }
                else
                {
                    sessionWaitingStateCounts.Add(stateId, count);
                }

                if (!UpdatingGameFromSaveGame && !FlowFSMController.GetInstance().IsLoading && !FlowFSMController.GetInstance().IsPlayingEndingFlow)
                {
                    Debug.Log("Saving session to file, because a waiting state count has to be saved, count: " + count);
                    SaveSessionToFile();
                }
            }
        }

        /// <summary>
        /// Returns -1 when there is no session or no saved count, logging a warning.
        /// </summary>
        public Int32 RequestWaitingStateCount(Int64 waitingStateId)
        {
            if (CurrentSession != null && CurrentSession.WaitingStateCounts.ContainsKey(waitingStateId))
            {
                return CurrentSession.WaitingStateCounts[waitingStateId];
            }
            else
            {
                Debug.LogWarningFormat("Requested WaitingStateCount (id: {0}) is not saved in the currently loaded session! This can happen in old savegames.", waitingStateId);
                return -1;
            }
        }

        /// <summary>
        /// Passes straight through to the session and expects CurrentSession to be set.
        /// </summary>
        public UInt16 RequestIfElseOutcomeFromSession(Int64 stateId)
        {
            return CurrentSession.RequestIfElseOutcome(stateId);
        }

        /// <summary>
        /// Reader bookmarks are re-added without notifications; Insider bookmarks go through the
        /// normal AddBookmark call.
        /// </summary>
        private void RestoreBookmarksFoundDuringGame()
        {
            Reader reader = ApplicationManager.Reader;
            Insider insider = ApplicationManager.Insider;

            // reader
            List<String> newBookmarkIds = CurrentSession.GetAllBookmarksFoundDuringSessionByAppType(App.AppType.Reader);
            for (Int32 i = 0; i < newBookmarkIds.Count; ++i)
            {
                reader.AddBookmarkWithoutNotifications(newBookmarkIds[i]);
            }

            // insider
            newBookmarkIds = CurrentSession.GetAllBookmarksFoundDuringSessionByAppType(App.AppType.Insider);
            for (Int32 i = 0; i < newBookmarkIds.Count; ++i)
            {
                insider.AddBookmark(newBookmarkIds[i]);
            }
        }

        /// <summary>
        /// Stores the event with the current flow index as its day; ignored when there is no
        /// session.
        /// </summary>
        public void AddEventToSaveGame(Int32 type, String id)
        {
            if (CurrentSession != null) {
                CurrentSession.AddEvent(type, id, FlowFSMController.GetInstance().CurrentFlowIndex);
            }
        }

        /// <summary>
        /// Marks the bookmark as found during the session and as visited, and stores the changed
        /// struct back. The day it was first found is recorded only once, so finding it again later
        /// keeps the earliest day.
        /// </summary>
        public void AddBookmarkFoundDuringGameToSaveGame(String id, App.AppType type)
        {
            if (CurrentSession != null)
            {
                Dictionary<String, BookmarkInfo> sessionBookmarks = CurrentSession.SessionBookmarks;
                BookmarkInfo info;
                if (sessionBookmarks.TryGetValue(id, out info))
                {
                    info.FoundDuringSession = true;
                    info.AppType = (Int32)type;
                    info.WasVisited = true; // mark as visited
                    sessionBookmarks[id] = info;
                }
                else
                {
                    sessionBookmarks.Add(id, new BookmarkInfo { AppType = (Int32)type, FoundDuringSession = true, WasVisited = true });
                }

                if (!CurrentSession.SessionBookmarksFoundAtDay.ContainsKey(id))
                {
                    Int32 currentDay = FlowFSMController.GetInstance().CurrentFlowIndex;
                    CurrentSession.SessionBookmarksFoundAtDay.Add(id, currentDay);
                }
            }
        }

        /// <summary>
        /// Waits for the given delay, then applies saved chunk flags to every copy of each chunk
        /// whose UI is unlocked. All copies are flagged as discovered first; a second pass then
        /// applies submitted and ignored states. It iterates a copy of the keys rather than the
        /// dictionary itself.
        /// </summary>
        private IEnumerator MarkAllChunksFromSessionDiscoveredInsertedAndIgnored(float delay)
        {
            yield return new WaitForSeconds(delay);

            Cosmos cosmos = Cosmos.GetInstance();
            Dictionary<String, ChunkInfo> sessionChunks = CurrentSession.SessionChunks;

            List<String> chunkIds = sessionChunks.Keys.ToList<String>();
            for (Int32 i = 0; i < chunkIds.Count; ++i)
            {
                String chunkId = chunkIds[i];
                ChunkInfo info = sessionChunks[chunkId];
                List<DataChunk> chunks = cosmos.GetDataChunks(chunkId);
                if (chunks != null)
                {
                    for (Int32 j = 0; j < chunks.Count; ++j)
                    {
                        DataChunk chunk = chunks[j];
                        if (chunk != null && chunk._chunkUIUnlocked)
                        {
                            if (info.WasDiscovered)
                            {
                                chunk.FlagChunkAsDiscovered(true);
                            }
                        }
                    }

                    for (Int32 j = 0; j < chunks.Count; ++j)
                    {
                        DataChunk chunk = chunks[j];
                        if (chunk != null && chunk._chunkUIUnlocked)
                        {
                            if (info.WasSubmitted)
                            {
                                // For a submitted chunk, marks it and its conflicting chunks as
                                // inserted, deactivates the chunks it replaces, and clears its
                                // expiry.
                                cosmos.MarkChunksInserted(chunk, chunkId, false);
                                chunk.WasSubmitted = true;
                                cosmos.SetReplacedChunksInactive(chunk);
                                cosmos.MarkConflictingChunksInserted(chunk);
                                chunk.HasExpired = false;
                            }

                            // ToggleIgnoreChunks is called once for each unlocked copy with a
                            // saved ignored flag.
                            if (info.IsIgnored)
                            {
                                cosmos.ToggleIgnoreChunks(chunk, chunkId);
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Re-reads the file at LoadingSaveGamePath, serializes it to bytes and writes Base64 text
        /// beside it. For example, "C:\s\profile1.osg" becomes "C:\s\profile1.txt". With
        /// compression, the Base64 text is gzipped by CompressString and Base64-encoded again.
        /// </summary>
        public void ExportSaveGameToTextFile(bool compressed)
        {
            SaveGame save = LoadSessionFromFile();
            save.OnBeforeSerialize();

            byte[] byteSG = SteamCloudReadWrite.ObjectToByteArray(save);
            if (byteSG != null)
            {
                string textSG = Convert.ToBase64String(byteSG);

                if (compressed)
                {
                    textSG = CompressString(textSG);
                }

                System.IO.File.WriteAllText(LoadingSaveGamePath.Remove(LoadingSaveGamePath.LastIndexOf(".")) + ".txt", textSG);
                Debug.Log("Savegame \"" + LoadingSaveGamePath.Substring(LoadingSaveGamePath.LastIndexOf("\\") + 1) + "\" (.txt) successfully exported!");
            }
        }

        /// <summary>
        /// Output layout is a 4-byte UTF-8 length in BitConverter byte order, followed by the gzip
        /// stream, all Base64-encoded. For example, "hello" is 5 bytes, so on a little-endian
        /// machine the prefix is 05 00 00 00. leaveOpen is true so the MemoryStream can still be
        /// read after the gzip stream is disposed and flushed.
        /// </summary>
        public static string CompressString(string text)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(text);
            MemoryStream ms = new MemoryStream();
            using (Ionic.Zlib.GZipStream zip = new Ionic.Zlib.GZipStream(ms, Ionic.Zlib.CompressionMode.Compress, true))
            {
                zip.Write(buffer, 0, buffer.Length);
            }

            ms.Position = 0;
            byte[] compressed = new byte[ms.Length];
            ms.Read(compressed, 0, compressed.Length);

            byte[] gzBuffer = new byte[compressed.Length + 4];
            System.Buffer.BlockCopy(compressed, 0, gzBuffer, 4, compressed.Length);
            System.Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gzBuffer, 0, 4);
            return Convert.ToBase64String(gzBuffer);
        }

        /// <summary>
        /// Reverses CompressString. The 4-byte prefix sizes the output buffer, and reads repeat
        /// until it is full or the gzip stream ends, because one Read may return fewer bytes than
        /// asked.
        /// </summary>
        public static string DecompressString(string compressedText)
        {
            byte[] gzBuffer = Convert.FromBase64String(compressedText);
            using (MemoryStream ms = new MemoryStream())
            {
                int msgLength = BitConverter.ToInt32(gzBuffer, 0);
                ms.Write(gzBuffer, 4, gzBuffer.Length - 4);

                byte[] buffer = new byte[msgLength];

                ms.Position = 0;
                using (System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress))
                {
                    int offset = 0;
                    int read;
                    while (offset < buffer.Length && (read = zip.Read(buffer, offset, buffer.Length - offset)) > 0)
                    {
                        offset += read;
                    }
                }

                return Encoding.UTF8.GetString(buffer);
            }
        }

        /// <summary>
        /// Writes a JsonUtility dump of the file at LoadingSaveGamePath beside it, with the
        /// extension replaced by ".json".
        /// </summary>
        public void ExportSaveGameToJson()
        {
            SaveGame save = LoadSessionFromFile();

            string jsonSG = JsonUtility.ToJson(save);
            System.IO.File.WriteAllText(LoadingSaveGamePath.Remove(LoadingSaveGamePath.LastIndexOf(".")) + ".json", jsonSG);
            Debug.Log("Savegame \"" + LoadingSaveGamePath.Substring(LoadingSaveGamePath.LastIndexOf("\\") + 1) + "\" (.json) successfully exported!");
        }

        /// <summary>
        /// Converts a JSON file to a binary save in the same folder. For example, "C:\s\x.json"
        /// becomes "C:\s\xJSON" plus the product extension.
        /// </summary>
        public void ImportJsonToSaveGame(String JSONPath)
        {
            SaveGame save = LoadJSONSaveGameFromFile(JSONPath);

            string convertedSGpath = JSONPath.Remove(JSONPath.LastIndexOf(".")) + "JSON" + ProductManager.CurrentProduct.SAVEGAME_ABBREVIATION;

            FileStream writeStream = File.Open(convertedSGpath, FileMode.OpenOrCreate);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            bf.Binder = new VersionDeserializationBinder();
            save.OnBeforeSerialize();
            bf.Serialize(writeStream, save);
            writeStream.Close();

            Debug.Log("JSON file successfully imported to \"" + convertedSGpath.Substring(convertedSGpath.LastIndexOf("\\") + 1) + "\"!");
        }

        /// <summary>
        /// Marks the chunk as discovered and writes the struct back, adding a new entry when
        /// needed. Unlike submission, any unknown id is accepted.
        /// </summary>
        public void AddDiscoveredChunkToSessionChunks(String id)
        {
            Dictionary<String, ChunkInfo> sessionChunks = CurrentSession.SessionChunks;
            ChunkInfo chunkInfo;
            if (sessionChunks.TryGetValue(id, out chunkInfo))
            {
                chunkInfo.WasDiscovered = true;
                sessionChunks[id] = chunkInfo;
            }
            else
            {
                sessionChunks.Add(id, new ChunkInfo { WasDiscovered = true });
            }
        }

        /// <summary>
        /// Deletes every file matched by the product-extension listing and by the JSON listing in
        /// the default folder.
        /// </summary>
        public void DeleteAllSavegamesAndJSONs()
        {
            String[] savegames = GetFileListViaType(ProductManager.CurrentProduct.SAVEGAME_ABBREVIATION);
            String[] jsonSaveGames = GetFileListViaType("*.json");

            for (var i = 0; i < savegames.Length; i++)
            {
                File.Delete(savegames[i]);
            }

            for (var i = 0; i < jsonSaveGames.Length; i++)
            {
                File.Delete(jsonSaveGames[i]);
            }
        }

        /// <summary>
        /// Records the ignored state, creating the entry if needed, and asks for a save.
        /// </summary>
        public void FlagChunkAsIgnored(String id, Boolean ignoreState)
        {
            Dictionary<String, ChunkInfo> sessionChunks = CurrentSession.SessionChunks;
            ChunkInfo chunkInfo;
            if (sessionChunks.TryGetValue(id, out chunkInfo))
            {
                chunkInfo.IsIgnored = ignoreState;
                sessionChunks[id] = chunkInfo;
            }
            else
            {
                sessionChunks.Add(id, new ChunkInfo { IsIgnored = ignoreState });
            }

            SaveSessionToFile();
        }

        /// <summary>
        /// Changes only the in-memory session; it is written with the next save.
        /// </summary>
        public void SaveTickerState(Boolean state)
        {
            CurrentSession.TickerIsActive = state;
        }

        public List<SaveGame> GetAllSaveGamesWithPath()
        {
            return GetAllSaveGamesWithPath(ProductManager.CurrentProduct.SAVEGAME_ABBREVIATION);
        }

        public List<SaveGame> GetAllSaveGamesWithPath(ProductManager.ProductOptions product)
        {
            return GetAllSaveGamesWithPath(product.SAVEGAME_ABBREVIATION);
        }

        /// <summary>
        /// Loads every "profile*" file with the given extension. Paths are sorted as strings, not
        /// by date, so "profile10" comes before "profile2". Unreadable files are skipped. Each load
        /// goes through LoadingSaveGamePath, which keeps the last path afterwards.
        /// </summary>
        private List<SaveGame> GetAllSaveGamesWithPath(String savegameExtension)
        {
            String[] savegamePaths = GetFileListViaType(SAVEGAME_DEFAULT_NAME + "*" + savegameExtension);
            var profiles = new List<SaveGame>();
            var pathList = savegamePaths.ToList();
            pathList.Sort();
            for (int i = 0; i < pathList.Count; i++)
            {
                LoadingSaveGamePath = pathList[i];
                var savegame = LoadSessionFromFile();
                if (savegame != null)
                    profiles.Add(savegame);
            }
            return profiles;
        }

        public void SaveDebriefingOpenedState(bool isOpen)
        {
            CurrentSession.DebriefingIsOpened = isOpen;
        }

        /// <summary>
        /// Stores the flag and asks for a save; the loader later uses it to resume interrupted
        /// uploads.
        /// </summary>
        public void SaveIsTimeProgressing(bool isProgressing)
        {
            CurrentSession.IsTimeProgressing = isProgressing;
            SaveSessionToFile();
        }

        public String GetPromptedCall()
        {
            return CurrentSession.PromptedCallId;
        }

        public void SavePromptedCall(String callId)
        {
            CurrentSession.PromptedCallId = callId;
            SaveSessionToFile();
        }

        public void SaveChunkCurrentlyUploading(String chunkId)
        {
            CurrentSession.ChunkCurrentlyUploading = chunkId;
            SaveSessionToFile();
        }

        /// <summary>
        /// An empty person name means the result screen was closed, which counts as one completed
        /// time tick for the current day.
        /// </summary>
        public void SaveChunkUploadResultScreenVisible (String visibleForPerson)
        {
            if (String.IsNullOrEmpty(visibleForPerson))
            {
                AddTimeTicksCompleted(1);
            }

            CurrentSession.ChunkUploadResultScreenVisibleForPerson = visibleForPerson;
            SaveSessionToFile();
        }

        /// <summary>
        /// A true-to-false change finishes an influencer upload and adds four ticks and one upload.
        /// Repeating false does not count again, because the saved flag is already false by then.
        /// </summary>
        public void SaveInfluencerDropCurrentlyUploading(bool isUploading)
        {
            if (!isUploading)
            {
                if (CurrentSession.IsInfluencerDropCurrentlyUploading)
                {
                    AddTimeTicksCompleted(4);
                    ++CurrentSession.InfluencerUploadCount;
                }
            }
        
            CurrentSession.IsInfluencerDropCurrentlyUploading = isUploading;
            SaveSessionToFile();
        }

        /// <summary>
        /// Pauses upload time whenever a prompted call is saved. If that call's first chat state
        /// has not run yet, its tune-in prompt is held until the end of loading; otherwise the call
        /// is set as the prompted communication at once.
        /// </summary>
        private void RestorePromptedCall()
        {
            if (CurrentSession == null)
            {
                return;
            }
            if (CurrentSession.PromptedCallId == null)
            {
                return;
            }

            Chat call = Cosmos.GetInstance().GetChat(CurrentSession.PromptedCallId);
            ApplicationManager.Listener.PauseUploadTime();

            if (call != null && call.ChatState != null)
            {
                bool chatstateWasExecuted = call.ChatState.WasFirstChatStateExecutedInCurrentSaveGame();
                if (!chatstateWasExecuted)
                {
                    _showTuneInPromptForChatAfterLoading = call;
                }
                else
                {
                    Debug.LogError("chat.AdvancesClockAfterCompletion = true;");

                    ApplicationManager.Listener.SetPromptedCommunication(call);
                }
            }
        }

        /// <summary>
        /// Reopens the chunk evaluation result screen and the profile of the saved person, and
        /// marks the profile as evaluating.
        /// </summary>
        private void RestoreChunkUploadResultScreen()
        {
            if (CurrentSession == null)
            {
                return;
            }

            if (!String.IsNullOrEmpty(CurrentSession.ChunkUploadResultScreenVisibleForPerson))
            {
                ApplicationManager.DataChunkEvaluationTool.ShowSearchResultScreen(0, 0);

                ApplicationManager.Profile.OpenProfile(CurrentSession.ChunkUploadResultScreenVisibleForPerson);
                ApplicationManager.Profile.IsEvaluatingChunk=true;
            }
        }

        /// <summary>
        /// Shows the empty-app line layout when no tool is open in the right window target.
        /// </summary>
        private void UpdateAppLines()
        {
            if (!ApplicationManager.GetInstance().IsAnyToolOpen(App.WindowTarget.Right))
            {
                AppLinePresenter.Instance.ShowLines(App.AppType.Empty);
            }
        }

        /// <summary>
        /// Re-adds each saved event to GameEventManager, casting the stored type back to its enum.
        /// </summary>
        private void RestoreGameEvents()
        {
            if (CurrentSession == null)
            {
                return;
            }

            List<EventInfo> gameEvents = CurrentSession.GetGameEvents();
            GameEventManager gameEventReference = GameEventManager.Instance;
            for (int i = 0; i < gameEvents.Count; ++i)
            {
                EventInfo info = gameEvents[i];
                gameEventReference.AddEvent((GameEventManager.EventType)info.Type, info.Id);
            }
        }

        private void ResetTimeAdvancingStates()
        {
            FlowFSMController.GetInstance().DataChunkUploadedRecently = false;
            FlowFSMController.GetInstance()._latestCallOrChat = null;
            FlowFSMController.GetInstance()._latestCommentary = null;
        }

        /// <summary>
        /// True only when time was progressing and no influencer upload was running, which makes
        /// the interrupted progress a chunk upload.
        /// </summary>
        private Boolean IsTimeProgressiongDueToChunkUpload()
        {
            if (CurrentSession == null)
            {
                return false;
            }
            if (!CurrentSession.IsTimeProgressing) {
                return false;
            }

            return CurrentSession.IsInfluencerDropCurrentlyUploading  ? false : true;
            
        }

        /// <summary>
        /// Opens Profile and then Influencer before restarting the upload coroutine. The true
        /// result tells the loader to add the remaining influencer minutes.
        /// </summary>
        private Boolean RestoreInfluencerDropCurrentlyUploading()
        {
            if (CurrentSession == null)
            {
                return false;
            }

            if (!CurrentSession.IsInfluencerDropCurrentlyUploading)
            {
                return false;
            }

            // Influencer setup process
            ApplicationManager.GetInstance().OpenApplication(App.AppType.Profile);
            ApplicationManager.GetInstance().OpenApplication(App.AppType.Influencer);

            StartCoroutine(ApplicationManager.Influencer.UploadData(true));

            return true;
        }

        /// <summary>
        /// Has no null check; it is reached only from the loading routine after CurrentSession was
        /// checked.
        /// </summary>
        private void RestoreInfluencerUploadCount()
        {
            ApplicationManager.Influencer.SetUploadCount(CurrentSession.InfluencerUploadCount);
        }

        /// <summary>
        /// Resumes an interrupted chunk upload with the first copy of the saved chunk, which must
        /// exist and be unlocked in the flow. It opens the profile of the chunk's first updated
        /// person and drops the chunk on it again; without such a person it stops after opening
        /// Profile.
        /// </summary>
        private void RestoreChunkCurrentlyUploading()
        {
            if (CurrentSession == null)
            {
                return;
            }

            if (String.IsNullOrEmpty(CurrentSession.ChunkCurrentlyUploading))
            {
                return;
            }

            DataChunk chunk = Cosmos.GetInstance().GetFirstDataChunk(CurrentSession.ChunkCurrentlyUploading);
            if (chunk == null)
            {
                Debug.LogError("You are trying to continue a chunk uploading but there is no such chunk in cosmos.");
                return;
            }
            if (chunk.ChunkState == null)
            {
                Debug.LogError("You are trying to continue a chunk uploading but the chunk is not unlocked in the flow.");
                return;
            }

            ApplicationManager.Profile.Open();

            String firstUpdatedPersonId = chunk.ChunkState.GetFirstUpdatedPerson();
            if (String.IsNullOrEmpty(firstUpdatedPersonId))
            {
                return;
            }
            ApplicationManager.Profile.OpenProfile(firstUpdatedPersonId);


            Debug.LogError("RestoreChunkCurrentlyUploading: " + CurrentSession.ChunkCurrentlyUploading);
            ApplicationManager.Profile.OnDataChunkDrop(chunk);
        }

        /// <summary>
        /// Ticks are counted per day, indexed by the current flow index.
        /// </summary>
        public void AddTimeTicksCompleted(int completedTicks)
        {
            CurrentSession.ChunkUploadCount[FlowFSMController.GetInstance().CurrentFlowIndex] += completedTicks;
        }

        public Int32 GetTimeTicksCompleted()
        {
            return CurrentSession.ChunkUploadCount[FlowFSMController.GetInstance().CurrentFlowIndex];
        }

        /// <summary>
        /// Changes only the in-memory session; the next save writes it.
        /// </summary>
        public void SaveCurrentTickMinutesPassed(int minutes)
        {
            CurrentSession.CurrentTickMinutesPassed = minutes;
        }


        /// <summary>
        /// Goes through each day's dropped updates and tells UpdateDrop about every profile state
        /// id stored under each drop id.
        /// </summary>
        private void FlagSavedUpdatesAsDropped()
        {
            if (CurrentSession != null)
            {
                for (Int32 day = 0; day < CurrentSession.SesionUpdateDrops.Length; ++day)
                {
                    String[] dropIds = CurrentSession.GetAllDroppedUpdateIds(day);
                    if (dropIds != null)
                    {
                        for (Int32 i = 0; i < dropIds.Length; ++i)
                        {
                            String dropId = dropIds[i];
                            DropInfo info = CurrentSession.SesionUpdateDrops[day][dropId];

                            for (Int32 j = 0; j < info.Values.Count; ++j)
                            {
                                UpdateDrop.RememberUpdateDrop(info.Values[j], dropId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the state id under the drop id for the current day. Changing Values without writing
        /// info back works because the list is shared by reference. Saves are skipped while the
        /// ending flow plays.
        /// </summary>
        public void SaveUpdateDropping(String dropId, Int64 updateProfileStateId)
        {
            Int32 day = FlowFSMController.GetInstance().CurrentFlowIndex;
            DropInfo info;
            if (CurrentSession.SesionUpdateDrops[day].TryGetValue(dropId, out info))
            {
                info.Values.Add(updateProfileStateId);
            }
            else
            {
                info = new DropInfo();
                info.Values = new List<Int64>();
                info.Values.Add(updateProfileStateId);
                CurrentSession.SesionUpdateDrops[day].Add(dropId, info);
            }

            if (!FlowFSMController.GetInstance().IsPlayingEndingFlow)
            {
                SaveSessionToFile();
            }
        }

        /// <summary>
        /// Checks profile4 down to profile1 and deletes only the highest numbered one that exists;
        /// other numbers are never considered.
        /// </summary>
        public void DeleteLastExistingLocalSaveGame()
        {
            for (Int32 i = 4; i > 0; --i)
            {
                String fileName = SAVEGAME_DEFAULT_NAME + i;
                if (File.Exists(GetDefaultLocalSavegamePath().FullName + fileName + ProductManager.CurrentProduct.SAVEGAME_ABBREVIATION))
                {
                    DeleteLocalSaveGame(fileName);
                    return;
                }
            }
        }

        /// <summary>
        /// Renumbers profiles by their sorted local order starting at 1. For example, local
        /// profile1 and profile3 become cloud profile1 and profile2.
        /// </summary>
        public void CopyAllLocalProfilesToSteamCloud()
        {
            List<SaveGame> profiles = GetAllSaveGamesWithPath();
            int profileCount = profiles.Count;
            for(Int32 i = 0; i < profileCount; ++i)
            {
                SteamCloudReadWrite.WriteSessionToSteamFolder(profiles[i], SAVEGAME_DEFAULT_NAME + (i+1) + ProductManager.CurrentProduct.SAVEGAME_ABBREVIATION);
            }
			Debug.LogFormat("Successfully copied {0} profiles to the cloud!", profileCount);
        }
        
        /// <summary>
        /// True for any bookmark entry, whatever its WasVisited flag.
        /// </summary>
        public bool WasLinkVisited (String id)
        {
            if (CurrentSession == null)
            {
                return false;
            }

            return CurrentSession.SessionBookmarks.ContainsKey(id);
        }

        public void IncreaseLoadingExecutedStateCount()
        {
            _executedStateCount++;
        }

        /// <summary>
        /// Counts the replayed state for its saved day, then checks for a day transition, then for
        /// the end of loading. The end check returns early until every day matches.
        /// </summary>
        public void IncreaseLoadingConditionMetCount(Int32 savegameConditionMetDay)
        {
            ++_dayLoadingConditionMetCounts[savegameConditionMetDay];
            CheckTransitionToNextDay();
            CheckEndOfLoadingProcess();
        }

        /// <summary>
        /// Reads the executed state at the current replay day and position.
        /// </summary>
        public Int64 GetNextExecutedStateId()
        {
            return CurrentSession.GetExecutedState(_timesTransitionedToNextDay, _executedStateCount);
        }

        /// <summary>
        /// A stored 0 means the version is unset. A non-zero value is still overwritten, after an
        /// error is logged.
        /// </summary>
        public void SaveFlowVersionNumber(Int32 flowIndex, Int32 flowVersion)
        {
            if (CurrentSession.LevelFlowVersionNumbers[flowIndex] != 0)
            {
                Debug.LogError("SaveGameManager.SaveFlowVersionNumber: you are trying to overwrite a already set version number.");
            }
            CurrentSession.LevelFlowVersionNumbers[flowIndex] = flowVersion;
            Debug.LogWarning("SaveGameManager: Setting the version number of the flow with index " + flowIndex + " to the version number: " + flowVersion);
        }

        /// <summary>
        /// Compares the session's app id with the demo app id; false when there is no session.
        /// </summary>
        public bool IsDemoSaveGame()
        {
            if (CurrentSession == null)
            {
                return false;
            }
            else
            {
                return CurrentSession.AppID == SteamManager.APP_ID_DEMO;
            }
        }

        public String GetProfilePlayerName()
        {
            if (CurrentSession == null)
            {
                return String.Empty;
            }
            return CurrentSession.PlayerName;
        }

        /// <summary>
        /// Returns 0 when no time was stored for the state.
        /// </summary>
        public Int32 GetAtClockTimeExecutionHour(Int64 stateId)
        {
            if (!CurrentSession.SessionAtClockStateExecutionTime.ContainsKey(stateId))
            {
                Debug.LogError("SetAtClockExecutionTime: no execution time for the state with id '" + stateId + "' was set in the savegame!");
                return 0;
            }
            else
            {
                return CurrentSession.SessionAtClockStateExecutionTime[stateId].Hour;
            }
        }

        public Int32 GetAtClockTimeExecutionMinute(Int64 stateId)
        {
            if (!CurrentSession.SessionAtClockStateExecutionTime.ContainsKey(stateId))
            {
                Debug.LogError("SetAtClockExecutionTime: no execution time for the state with id '" + stateId + "' was set in the savegame!");
                return 0;
            }
            else
            {
                return  CurrentSession.SessionAtClockStateExecutionTime[stateId].Minute;
            }
        }

        /// <summary>
        /// Overwriting an existing entry is allowed and logged as a warning.
        /// </summary>
        public void SetAtClockExecutionTime(Int64 stateId, Int32 hour, Int32 minute)
        {
            TimeInfo newTimeInfo = new TimeInfo();
            newTimeInfo.Hour = hour;
            newTimeInfo.Minute = minute;

            if (CurrentSession.SessionAtClockStateExecutionTime.ContainsKey(stateId))
            {
                Debug.LogWarning("SetAtClockExecutionTime: The execution time for the state with id '" + stateId + "' was already set in the savegame and will now be overwritten. This will happen when playing a rewinded savegame, since rewinding won't (and don't needs to) remove this data.");
                CurrentSession.SessionAtClockStateExecutionTime[stateId] = newTimeInfo;
            }
            else
            {
                CurrentSession.SessionAtClockStateExecutionTime.Add(stateId, newTimeInfo);
            }
        }

        /// <summary>
        /// Unlike the clock getters, these return -1 when no time was stored.
        /// </summary>
        public Int32 GetDocumentUpdateExecutionHour(Int64 stateId)
        {
            if (!CurrentSession.SessionDocumentUpdateExecutionTime.ContainsKey(stateId))
            {
                Debug.LogError("GetDocumentUpdateExecutionHour: no execution time for the state with id '" + stateId + "' was set in the savegame!");
                return -1;
            }
            else
            {
                return CurrentSession.SessionDocumentUpdateExecutionTime[stateId].Hour;
            }
        }

        public Int32 GetDocumentUpdateExecutionMinute(Int64 stateId)
        {
            if (!CurrentSession.SessionDocumentUpdateExecutionTime.ContainsKey(stateId))
            {
                Debug.LogError("GetDocumentUpdateExecutionHour: no execution time for the state with id '" + stateId + "' was set in the savegame!");
                return -1;
            }
            else
            {
                return CurrentSession.SessionDocumentUpdateExecutionTime[stateId].Minute;
            }
        }

        public void SetDocumentUpdateExecutionTime(Int64 stateId, Int32 hour, Int32 minute)
        {
            TimeInfo newTimeInfo = new TimeInfo();
            newTimeInfo.Hour = hour;
            newTimeInfo.Minute = minute;

            if (CurrentSession.SessionDocumentUpdateExecutionTime.ContainsKey(stateId))
            {
                Debug.LogWarning("SetDocumentUpdateExecutionTime: The execution time for the state with id '" + stateId + "' was already set in the savegame and will now be overwritten. This will happen when playing a rewinded savegame, since rewinding won't (and don't needs to) remove this data.");
                CurrentSession.SessionDocumentUpdateExecutionTime[stateId] = newTimeInfo;
            }
            else
            {
                CurrentSession.SessionDocumentUpdateExecutionTime.Add(stateId, newTimeInfo);
            }

        }

        /// <summary>
        /// Copies selected aptitude-test states into the new session as executed and met, on the
        /// day the source reports. States in the first list keep their if-else outcome; states in
        /// the second list are added without one. day is shared across iterations and changes only
        /// on a hit.
        /// </summary>
        private void AdaptAptitudeTestFlagsFromSaveGame(SaveGame from, ref SaveGame to)
        {
            Int64[] aptitudeTestStatesWhichMustExist = new Int64[]{
                939841525,
                3450794602,
                2399970945,
                3914566568,
                419564266,
                3126941690,
                3827591692,
                1262186354,
                668050760,
                2241889808,
                535147639,
                2214276892,
                58898268
            };

            Int64[] aptitudeTestStatesWhichMustNotExist = new Int64[]{
                2126970276,
                1305299539,
                3460146992,
                4007921196,
                2889374873,
                3678885739,
                595683909,
                3917489133,
                4084176871,
                988068170,
                983521381,
                2878600300,
                1140091391,
                3154084852
            };

            Int32 day = 0;
            for (Int32 i = 0; i < aptitudeTestStatesWhichMustExist.Length; ++i)
            {
                Int64 stateId = aptitudeTestStatesWhichMustExist[i];
                if (from.HasStateConditionMet(stateId, ref day))
                {
                    UInt16 outcome = from.RequestIfElseOutcome(stateId);
                    to.AddExecutedState(day, stateId);
                    to.AddConditionMetState(day, stateId, outcome);
                }
            }

            for (Int32 i = 0; i < aptitudeTestStatesWhichMustNotExist.Length; ++i)
            {
                Int64 stateId = aptitudeTestStatesWhichMustNotExist[i];
                if (from.HasStateConditionMet(stateId, ref day))
                {
                    to.AddExecutedState(day, stateId);
                    to.AddConditionMetState(day, stateId);
                }
            }
        }

        /// <summary>
        /// Rewinding to day 0 builds a new session that keeps the portrait, custom portrait file,
        /// name and aptitude flags, and makes it current. Otherwise it clears every day from
        /// rewindToDay on, so rewinding to 2 with 5 game days clears days 2 to 4, and resets
        /// transient upload and call state. The result is then written at once.
        /// </summary>
        public void RewindSavegame(Int32 rewindToDay, ref SaveGame session)
        {
            Debug.Log("Rewinding savegame to start with day " + rewindToDay);
            if (session == null)
            {
                session = LoadSessionFromFile();
            }
            if (rewindToDay == 0)
            {
                Int32 portrait = session.PlayerPortrait;
                String playerName = session.PlayerName;
                String customPortraitFilename = session.CustomPortaitFileName;

                SaveGame newSession = new SaveGame();
                AdaptAptitudeTestFlagsFromSaveGame(session, ref newSession);
                CurrentSession = newSession;
                session = CurrentSession;
                session.PlayerPortrait = portrait;
                session.CustomPortaitFileName = customPortraitFilename;
                session.PlayerName = playerName;
            }
            else
            {
                // Per-day counts, states, chunks, update drops and bookmarks are cleared for the
                // rewound days; waiting-state counts are cleared entirely.
                RemoveConditionMetCountsBeyondDay(session, rewindToDay);
                RemoveNotLoadedStates(session, rewindToDay);
                RemoveChunksBeyondDay(session, rewindToDay);
                RemoveUpdateDropsBeyondDay(session, rewindToDay);
                RemoveWebsiteInsiderBookmarksBeyondDay(session, rewindToDay);

                session.WaitingStateCounts.Clear();

                // A rewound mid-game session is saved with the debriefing open and the ticker off.
                session.DebriefingIsOpened = true;
                session.TickerIsActive = false;
                session.PromptedCallId = null;

                ResetChunkUploadCountBeyondDay(session, rewindToDay);

                session.ChunkCurrentlyUploading = null;
                session.ChunkUploadResultScreenVisibleForPerson = null;
                session.IsInfluencerDropCurrentlyUploading = false;
                session.CurrentTickMinutesPassed = 0;
                session.InfluencerUploadCount = 0;
            }
            // The rewound session is written to SavingSaveGameName. In the day-greater-than-0
            // branch CurrentSession itself is not replaced.
            SaveSessionToFile(false, session, true);
        }

        /// <summary>
        /// Calls ResetDayData for every game day from dayToStartWith to the product's last day.
        /// </summary>
        private void RemoveNotLoadedStates(SaveGame session, Int32 dayToStartWith)
        {
            for (Int32 i = dayToStartWith; i < ProductManager.CurrentProduct.GamedayCount; i++)
            {
                session.ResetDayData(i);
            }
        }

        /// <summary>
        /// Removes from SessionChunks every chunk imported into the flows of the rewound days,
        /// whenever it was discovered, and logs ids that were not saved.
        /// </summary>
        private void RemoveChunksBeyondDay(SaveGame session, Int32 rewindToDay)
        {
            for (Int32 i = rewindToDay; i < ProductManager.CurrentProduct.GamedayCount; ++i)
            {
                NewDataChunkState[] chunkStates = FlowData.GetAllImportedChunkStates(i);
                if (chunkStates != null)
                {
                    for (Int32 j = 0; j < chunkStates.Length; ++j)
                    {
                        if (!session.SessionChunks.Remove(chunkStates[j].ChunkId))
                        {
                            Debug.LogWarningFormat("RemoveChunksBeyondDay: Did not remove chunk with id '{0}' from the SessionChunks as this chunk wasn't saved in the session", chunkStates[j]);
                        }
                        else
                        {
                            Debug.LogFormat("RemoveChunksBeyondDay: Chunk removed: '{0}'", chunkStates[j]);
                        }
                    }
                }
            }
        }

        private void RemoveUpdateDropsBeyondDay(SaveGame session, Int32 rewindToDay)
        {
            for (Int32 i = rewindToDay; i < ProductManager.CurrentProduct.GamedayCount; ++i)
            {
                session.SesionUpdateDrops[i].Clear();
            }
        }

        private void RemoveConditionMetCountsBeyondDay(SaveGame session, int rewindToDay)
        {
            for (Int32 i = rewindToDay; i < ProductManager.CurrentProduct.GamedayCount; ++i)
            {
                session.DayConditionMetCounts[i] = 0;
            }
        }

        /// <summary>
        /// Bounded by the array length rather than the product day count.
        /// </summary>
        private void ResetChunkUploadCountBeyondDay(SaveGame session, Int32 rewindToDay)
        {
            for (Int32 i = rewindToDay; i < session.ChunkUploadCount.Length; ++i)
            {
                session.ChunkUploadCount[i] = 0;
            }
        }

        private void RemoveWebsiteInsiderBookmarksBeyondDay(SaveGame session, int rewindToDay)
        {
            session.RemoveWebsiteInsiderBookmarksBeyondDay(rewindToDay);
        }

        public Sprite GetPortrait()
        {
            return GetPortrait(CurrentSession);
        }

        /// <summary>
        /// A custom portrait loads the saved PNG file; otherwise the built-in portrait with the
        /// saved id is used.
        /// </summary>
        public static Sprite GetPortrait(SaveGame savegame)
        {
            if (HasCustomPortrait(savegame))
            {
                return TextureTools.LoadPNG(savegame.CustomPortaitFileName);
            }
            else
            {
                return UIProfilePortraitSelection.GetProfilePortraitById(savegame.PlayerPortrait);
            }
        }

        /// <summary>
        /// Built-in ids load the sprite "RecruiterPortraits/" plus the id from Resources.
        /// </summary>
        public static Sprite GetEyePortrait(SaveGame savegame)
        {
            if (HasCustomPortrait(savegame))
            {
                return TextureTools.LoadPNG(savegame.CustomPortaitFileName);
            }
            else
            {
                return Resources.Load<Sprite>("RecruiterPortraits/" + savegame.PlayerPortrait);
            }
        }

        /// <summary>
        /// A custom portrait needs both the portrait id -1 and a non-empty file name.
        /// </summary>
        public static bool HasCustomPortrait(SaveGame savegame)
        {
            return (savegame.PlayerPortrait == -1 && !String.IsNullOrEmpty(savegame.CustomPortaitFileName));
        }

        /// <summary>
        /// With Steam initialized, the achievement or any completed save counts. Without it, a
        /// completed save is also persisted to PlayerPrefs, so the PlayerPrefs flag alone can
        /// answer later.
        /// </summary>
        public static bool HasStoryCompletedOnce()
        {
            bool result = false;
            if (SteamManager.Initialized)
            {
                result = HasFinishedOrwellAchievement() || HasCompletedStorySavegame();
            }
            else
            {
                bool foundCompletedSaveGame = HasCompletedStorySavegame();
                if (foundCompletedSaveGame)
                {
                    SetStoryCompletionInData();
                }
                result = foundCompletedSaveGame || HasStoryCompletionInData();
            }
            return result;
        }

        public static void SetStoryCompletionInData()
        {
            PlayerPrefs.SetInt(ProductManager.CurrentProduct.StoryCompletedPlayerPrefsKey, 1);
        }

        public static bool HasStoryCompletionInData()
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so only a stored 1 counts.
            return PlayerPrefs.GetInt(ProductManager.CurrentProduct.StoryCompletedPlayerPrefsKey) == 1;
        }

        private static bool HasFinishedOrwellAchievement()
        {
            return SteamStatsAndAchievements.Instance.IsAchievementAccomplished(SteamStatsAndAchievements.Achievement.ACH_IGN_SYNTHESIS);
        }

        /// <summary>
        /// Cloud profiles are tried first; local profiles are read only when none come back, which
        /// needs Instance to exist. A profile counts as completed when the product's last game
        /// state is recorded as met in it.
        /// </summary>
        private static bool HasCompletedStorySavegame()
        {
            var profiles = SteamCloudReadWrite.GetAllProfileSaveGames();
            if (profiles == null || profiles.Count == 0)
            {
                profiles = Instance.GetAllSaveGamesWithPath();
            }

            if (profiles == null)
            {
                return false;
            }

            Int64 lastGameStateId = ProductManager.CurrentProduct.LastGameState;
            Int32 day = 0;
            for (Int32 i = 0; i < profiles.Count; ++i)
            {
                if (profiles[i].HasStateConditionMet(lastGameStateId, ref day))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
