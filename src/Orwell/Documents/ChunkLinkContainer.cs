/*
 * Keeps a document's progress bookkeeping as lists of undiscovered, unprocessed and ignored
 * DataChunks, a list of unvisited link ids, and separate serialized integer counters. Each
 * Register, Unregister, Increase and Decrease method changes one list or counter. It then calls
 * the matching abstract Update method so the subclass can pass the new state on. Subclasses also
 * decide what the Get methods return. Some methods are for document creation and others for
 * loading, as their summaries state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Orwell.Documents
{
    public abstract class ChunkLinkContainer : MonoBehaviour
    {
        /// <summary>
        /// This counter changes only through the Increase and Decrease methods below and is kept
        /// apart from the list contents.
        /// </summary>
        [SerializeField]
        public int _undiscoveredChunkAndUnvisitedLinkCount = 0;

        /// <summary>
        /// Can be null after deserialization, so code reads it through UnvisitedLinks, which
        /// creates it when needed.
        /// </summary>
        [SerializeField]
        public List<string> _unvisitedLinks;

        [SerializeField]
        public int _unprocessedChunkCount = 0;

        [SerializeField]
        public int _ignoredChunkCount = 0;

        public abstract void UpdateUndiscoveredChunkAndUnvisitedLinkCount();

        public abstract void UpdateUnprocessedChunkCount();

        public abstract void UpdateIgnoredChunkCount();

        public abstract int GetUndiscoveredChunkAndUnvisitedLinkCount();

        public abstract int GetUnprocessedChunkCount();

        public abstract int GetIgnoredChunkCount();

        /// <summary>
        /// Links to other documents that are not discovered.
        /// If this list changes UpdateUndiscoveredChunkAndUnvisitedLinkCount must be called!
        /// </summary>
        public List<string> UnvisitedLinks
        {
            get
            {
                // A list is created on first access, so callers never get null.
                if (_unvisitedLinks == null)
                {
                    _unvisitedLinks = new List<string>();
                }
                return _unvisitedLinks;
            }
        }

        public int UnvisitedLinkCount
        {
            // Duplicates count separately: the same id registered twice counts as 2.
            get { return UnvisitedLinks.Count; }
        }

        [SerializeField]
        public List<DataChunk> _undiscoveredChunks = new List<DataChunk>();

        /// <summary>
        /// Private, so undiscovered chunks are added or removed only through
        /// RegisterUndiscoveredChunk and UnregisterUndiscoveredChunk.
        /// </summary>
        private List<DataChunk> UndiscoveredChunks
        {
            get
            {
                if (_undiscoveredChunks == null)
                {
                    _undiscoveredChunks = new List<DataChunk>();
                }
                return _undiscoveredChunks;
            }
        }

        public int UndiscoveredChunkCount
        {
            // Checks the field itself rather than the property, so reading the count never creates
            // a list.
            get { return _undiscoveredChunks == null ? 0 : _undiscoveredChunks.Count; }
        }

        [SerializeField]
        public List<DataChunk> _unprocessedChunks = new List<DataChunk>();

        public int UnprocessedChunkCount
        {
            // Reads the list made by the field initializer directly.
            get { return _unprocessedChunks.Count; }
        }

        [SerializeField]
        public List<DataChunk> _ignoredChunks = new List<DataChunk>();

        public int IgnoredChunkCount
        {
            get { return _ignoredChunks.Count; }
        }

        /// <summary>
        /// Use Only when creating a Document!!!
        /// </summary>
        public void RegisterUndiscoveredChunk(DataChunk chunk)
        {
            // Adding the same chunk twice keeps both entries, and each Unregister call removes
            // only one.
            UndiscoveredChunks.Add(chunk);
            UpdateUndiscoveredChunkAndUnvisitedLinkCount();
        }

        /// <summary>
        /// Use Only when loading a Document!!!
        /// </summary>
        public void UnregisterUndiscoveredChunk(DataChunk chunk)
        {
            // List.Remove takes out the first equal entry and returns false if there is none. The
            // count is updated only after a real removal; otherwise an error is logged and nothing
            // changes.
            if (UndiscoveredChunks.Remove(chunk))
            {
                UpdateUndiscoveredChunkAndUnvisitedLinkCount();
            }
            else
            {
                Debug.LogError("You are trying to UnregisterUndiscoveredChunk from a document: " + this + " but this chunk :" + chunk + " isn't registered at it.");
            }
        }

        public void RegisterUnprocessedChunk(DataChunk chunk)
        {
            _unprocessedChunks.Add(chunk);
            UpdateUnprocessedChunkCount();
        }

        public void UnregisterUnprocessedChunk(DataChunk chunk)
        {
            if (_unprocessedChunks.Remove(chunk))
            {
                UpdateUnprocessedChunkCount();
            }
            else
            {
                // A missing chunk here logs a warning, not an error, and no update is sent.
                Debug.LogWarning("You are trying to UnregisterUnprocessedChunk from a document: " + this + " but this chunk :" + chunk + " isn't registered at it.");
            }
        }

        public void RegisterIgnoredChunk(DataChunk chunk)
        {
            _ignoredChunks.Add(chunk);
            UpdateIgnoredChunkCount();
        }

        public void UnregisterIgnoredChunk(DataChunk chunk)
        {
            if (_ignoredChunks.Remove(chunk))
            {
                UpdateIgnoredChunkCount();
            }
            else
            {
                Debug.LogError("You are trying to UnregisterIgnoredChunk from a document: " + this + " but this chunk :" + chunk + " isn't registered at it.");
            }
        }

        /// <summary>
        /// Use Only when creating a Document!!!
        /// </summary>
        public void RegisterUnvisitedLink(string documentId)
        {
            // This one id is silently skipped, so it never enters the list or the count.
            if (documentId.Equals("website_watergate_products"))
                return;
            UnvisitedLinks.Add(documentId);
            UpdateUndiscoveredChunkAndUnvisitedLinkCount();
        }


        /// <summary>
        /// Use Only when creating a Document!!!
        /// </summary>
        public void RegisterNewLinkTarget(string oldId, string newId)
        {
            if (UnvisitedLinks.Remove(oldId))
            {
                // oldId is replaced by newId only when the save game reports oldId unvisited and
                // the ids differ. If "a" is unvisited and newId is "b", then "a" gives way to "b".
                // If "a" was visited, or newId is also "a", the link is removed and nothing is
                // added back.
                bool wasLinkVisited = Saving.SaveGameManager.Instance.WasLinkVisited(oldId);

                if (!wasLinkVisited && newId != oldId)
                {
                    UnvisitedLinks.Add(newId);
                }
                // The update runs after every successful removal, even when no replacement was
                // added.
                UpdateUndiscoveredChunkAndUnvisitedLinkCount();
            }
            else
            {
                Debug.LogErrorFormat("You are trying to remove a document with the id '{0}' which is not registered as link at document '{1}'", oldId, ToString());
            }
        }


        /// <summary>
        /// Use Only when loading a Document!!!
        /// </summary>
        public void UnregisterOneUnvisitedLink(string documentId)
        {
            int linkIndex = 0;
            bool success = false;

            // Search for the first occurrence and unregister it.
            for (int i = 0; i < UnvisitedLinks.Count; i++)
            {
                if (UnvisitedLinks[i] == documentId)
                {
                    linkIndex = i;
                    success = true;
                    break;
                }
            }

            if (success)
            {
                UnvisitedLinks.RemoveAt(linkIndex);
            }
            // Unlike the other unregister methods, this one sends the update even when no matching
            // id was found, and it logs nothing.
            UpdateUndiscoveredChunkAndUnvisitedLinkCount();
        }

        public void IncreaseUndiscoveredChunkAndUnvisitedLinkCount()
        {
            // Only the serialized counter changes; the lists are left as they are.
            _undiscoveredChunkAndUnvisitedLinkCount++;
            UpdateUndiscoveredChunkAndUnvisitedLinkCount();
        }

        public void IncreaseIgnoredChunkCount()
        {
            _ignoredChunkCount++;
            UpdateIgnoredChunkCount();
        }

        public void IncreaseUnprocessedChunkCount()
        {
            _unprocessedChunkCount++;
            UpdateUnprocessedChunkCount();
        }


        public void DecreaseUndiscoveredChunkAndUnvisitedLinkCount()
        {
            // Nothing clamps the counter, so more decreases than increases leave it negative.
            _undiscoveredChunkAndUnvisitedLinkCount--;
            UpdateUndiscoveredChunkAndUnvisitedLinkCount();
        }

        public void DecreaseIgnoredChunkCount()
        {
            _ignoredChunkCount--;
            UpdateIgnoredChunkCount();
        }

        public void DecreaseUnprocessedChunkCount()
        {
            _unprocessedChunkCount--;
            UpdateUnprocessedChunkCount();
        }

        #region Inspector Utility Stuff
        /// <summary>
        /// ContextMenu puts this method in the component's Inspector menu. It runs all three
        /// updates, then logs the current value of each Get method.
        /// </summary>
        [ContextMenu("UpdateUndiscoveredChunkAndUnvisitedLinkCountExec")]
        private void UpdateUndiscoveredChunkAndUnvisitedLinkCountExec()
        {
            UpdateUndiscoveredChunkAndUnvisitedLinkCount();
            UpdateUnprocessedChunkCount();
            UpdateIgnoredChunkCount();
            Debug.LogError("UpdateUndiscoveredChunkAndUnvisitedLinkCountExec" +
                              ", GetUndiscoveredChunkAndUnvisitedLinkCount: " + GetUndiscoveredChunkAndUnvisitedLinkCount() +
                                ", GetUnprocessedChunkCount: " + GetUnprocessedChunkCount() +
                                    ", GetIgnoredChunkCount: " + GetIgnoredChunkCount());
        }
        #endregion
    }
}
