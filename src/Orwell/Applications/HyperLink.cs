/*
 * Base for in-game links. Each link registers itself in a static table keyed by the base id of its
 * target document, so all links to one target can be recolored or flagged visited together.
 * Following a link recolors and flags its whole group, then opens the target in Reader, Listener,
 * Insider or Profile, chosen by the part of its id before the colon. The first non-null assignment
 * to Document registers one unvisited link on that document. The first FlagAsVisited unregisters
 * it and records the id in the save session unless a save is being loaded. ClearAllReferences
 * empties the table.
 */
using System;
using System.Collections.Generic;
using Orwell.Documents;
using Orwell.Saving;
using UnityEngine;

namespace Orwell.Applications
{
    public abstract class HyperLink : MonoBehaviour
    {
        #region STATIC MEMBERS
        // The monster is: A dictionary, indexed by document *base* id, where the value is a list of all related links.
        static Dictionary<string, List<HyperLink>> _allHyperlinks = new Dictionary<string, List<HyperLink>>();

        /// <summary>
        /// Perceived-brightness weights for red, green and blue, used by ChangeSaturation.
        /// </summary>
        private static readonly float Pr = 0.299f;
        private static readonly float Pg = 0.587f;
        private static readonly float Pb = 0.114f;
        private static readonly float HALF_SATURATION_MOD = 0.5f;

        /// <summary>
        /// Nothing else removes entries from the table, so this is the only way to drop registered
        /// links.
        /// </summary>
        public static void ClearAllReferences()
        {
            _allHyperlinks.Clear();
        }

        #endregion

        #region MEMBERS
        
        /// <summary>
        /// Only FlagAsVisited changes this value, and only from false to true.
        /// </summary>
        [SerializeField]
        private bool _wasVisited = false;

        /// <summary>
        /// Either a plain document id or "app:id". The part after the first colon is the target
        /// used for most lookups.
        /// </summary>
        public string _documentLinkId;
        
        [SerializeField]
        private Documents.Document _document;

        /// <summary>
        /// The getter is protected, so only subclasses can read the disabled state.
        /// </summary>
        public bool Disabled {
            protected get; set;
        }
        #endregion
        #region PROPERTIES

        public bool WasVisited {
            get { return _wasVisited; }
            private set { _wasVisited = value; }
        }

        public abstract void UpdateColor(bool visited, bool forbiddenDocument = false);

        public Documents.Document Document {
            get { return _document; }
            // Only the first non-null assignment takes effect, so each link raises its document's
            // unvisited count at most once.
            set
            {
                if (_document == null)
                {
                    _document = value;
                    IncreaseUndiscoveredChunkAndUnvisitedLinkCount();
                }
            }
        }
        #endregion
        #region METHODS

        /// <summary>
        /// Set this link as visited, decreasing UnvisitedLinks on it's document
        /// </summary>
        public void FlagAsVisited()
        {
            // Runs once per link; later calls do nothing, so the document's unvisited count drops
            // only once for this link.
            if (!WasVisited)
            {
                WasVisited = true;
                SaveGameManager saveGameManager = SaveGameManager.Instance;
                // While a save is being applied, the visited state is restored but not written
                // back to the session.
                if(!saveGameManager.UpdatingGameFromSaveGame)
                {
                    saveGameManager.AddVisitedHyperLinkIdToSession(_documentLinkId);
                }
                DecreaseUndiscoveredChunkAndUnvisitedLinkCount();
            }
        }

        public static void RedirectLinks(string oldTargetDocument, Documents.Document newTargetDocument)
        {
            // Does nothing if the old target is not a known document. A null entry or a null
            // Document in the list is logged and then skipped.
            Documents.Document d = Cosmos.GetInstance().GetGenericDocument(oldTargetDocument);
            if (d == null)
            {
                return;
            }

            List<HyperLink> links;
            // The lookup uses the given id as the key, while links are stored under base ids. Only
            // links registered under that exact key are redirected.
            _allHyperlinks.TryGetValue(oldTargetDocument, out links);
            if(links != null) {
                for (int i = 0; i < links.Count; i++)
                {
                    if (links[i] == null)
                    {
                        Debug.LogError("links[i] == null");
                        continue;
                    }
                    if (links[i].Document == null)
                    {
                        Debug.LogError("links[i].Document == null, links[i]: " + links[i]);
                        continue;
                    }
                    // Passes the resolved old document's id, not the string given to this method.
                    links[i].Document.RegisterNewLinkTarget(d._id, newTargetDocument._id);
                }
            }
        }

        public void FlagAllLinksToTargetAsVisited()
        {
            // A plain id is used whole, and "reader:abc" gives "abc". With more colons, only the
            // second segment is taken, so "a:b:c" gives "b".
            string[] linkSplit = _documentLinkId.Split(':');
            string id;
            if (linkSplit.Length < 2)
            {
                id = _documentLinkId;
            }
            else
            {
                id = linkSplit[1];
            }

            //continue button doesn't have a link
            Documents.Document document = Cosmos.GetInstance().GetGenericDocument(id);
            if (document == null)
            {
                return;
            }

            List<HyperLink> hyperlinks;

            // A document with a non-empty AllBaseIds list flags the links under every one of those
            // ids. Otherwise, only the group under its BaseId is flagged.
            int allBaseIdsCount = document.AllBaseIds.Count;
            if (allBaseIdsCount > 0)
            {
                for (int i = 0; i < allBaseIdsCount; i++)
                {
                    _allHyperlinks.TryGetValue(document.AllBaseIds[i], out hyperlinks);
                    if (hyperlinks != null)
                    {
                        for (int j = 0; j < hyperlinks.Count; j++)
                        {
                            hyperlinks[j].FlagAsVisited();
                        }
                    }
                }
            }
            else
            {
                _allHyperlinks.TryGetValue(document.BaseId,out hyperlinks);
                if (hyperlinks != null)
                {
                    for (int i = 0; i < hyperlinks.Count; i++)
                    {
                        hyperlinks[i].FlagAsVisited();
                    }
                }
            }
        }


        [ContextMenu("Follow button")]
        public virtual void FollowLink()
        {
            // Does nothing while disabled, during the end-of-game animation, or when the link has
            // no id.
            if (Disabled)
            {
                return;
            }

            if(EndOfGameAnimation.AnimationIsRunning)
            {
                return;
            }

            if (string.IsNullOrEmpty(_documentLinkId))
            {
                return;
            }

            // Recoloring must come before flagging. UpdateColorOfLinkGroup skips links already
            // marked visited, so after FlagAllLinksToTargetAsVisited the group would not be
            // recolored.
            UpdateColorOfLinkGroup(_documentLinkId.Substring(_documentLinkId.IndexOf(':') + 1));
            FlagAllLinksToTargetAsVisited();
            string[] linkSplit = _documentLinkId.Split(':');
            // Without a prefix, Reader documents are tried first and then Insider documents. An id
            // found in neither opens nothing, but the sound still plays.
            if(linkSplit.Length < 2)
            {
                if (Cosmos.GetInstance().GetDocument(_documentLinkId) != null)
                {
                    ApplicationManager.Reader.OpenDocument(_documentLinkId);
                }
                else if (Cosmos.GetInstance().GetInsiderDocument(_documentLinkId) != null)
                {
                    ApplicationManager.Insider.OpenDocument(_documentLinkId, Document == null);
                }
            }
            else
            {
                // Prefix matching is case-insensitive, and "profiler" selects Profile. The
                // prefixes differ, so at most one branch runs, and an unknown prefix opens
                // nothing.
                if (linkSplit[0].ToLower() == App.AppType.Reader.ToString().ToLower())
                {
                    ApplicationManager.Reader.OpenDocument(linkSplit[1]);
                }
                if (linkSplit[0].ToLower() == App.AppType.Listener.ToString().ToLower())
                {
                    ApplicationManager.Listener.OpenCommunication(linkSplit[1]);
                }
                if (linkSplit[0].ToLower() == App.AppType.Insider.ToString().ToLower())
                {
                    ApplicationManager.Insider.OpenDocument(linkSplit[1], Document == null);
                }
                else if (linkSplit[0].ToLower() == "profiler")
                {
                    ApplicationManager.Profile.OpenProfile(linkSplit[1]);
                }
            }
            AudioPlayer.PlaySoundForEvent(AudioEvent.SystemTextLinkFollow);
            CursorController.GetInstance().ShowCursor(CursorController.CursorEvent.Normal);
        }

        protected virtual void Awake()
        {
            // A link without an id is never registered, so no group recolors or flags it.
            if (!string.IsNullOrEmpty(_documentLinkId)) {
                Documents.Document d = Cosmos.GetInstance().GetGenericDocument(_documentLinkId.Substring(_documentLinkId.IndexOf(':') + 1));
                if (d != null)
                {
                    // Registered under the resolved document's base id, where the group lookups
                    // look, so prefixed, plain and updated ids land in the same group.
                    AddLink(d.BaseId, this);
                }
                else
                {
                    Debug.LogError(this + ": the referenced document '" + _documentLinkId + "' isn't within Cosmos..");
                } 
            }
        }

        /// <summary>
        /// Creates the list the first time a key is used. Adding the same link again is not
        /// checked.
        /// </summary>
        private void AddLink(string documentId, HyperLink link)
        {
            List<HyperLink> links;
            _allHyperlinks.TryGetValue(documentId, out links);
            if (links != null)
            {
                links.Add(link);
            }
            else
            {
                links = new List<HyperLink>();
                links.Add(link);
                _allHyperlinks.Add(documentId, links);
            }
        }

        private void IncreaseUndiscoveredChunkAndUnvisitedLinkCount()
        {
            // Registers the target without its app prefix, so "insider:doc" registers "doc".
            if(_document != null)
            {
                _document.RegisterUnvisitedLink(_documentLinkId.Substring(_documentLinkId.IndexOf(':') + 1));    
            }
        }

        private void DecreaseUndiscoveredChunkAndUnvisitedLinkCount()
        {
            if(_document != null)
            {
                // Unregisters under the resolved id when the link resolves to a document,
                // otherwise under the link's id without its app prefix.
                string documentId = _documentLinkId.Substring(_documentLinkId.IndexOf(':') + 1);
                Document document = Cosmos.GetInstance().GetDocument(documentId);
                if(document != null)
                {
                    _document.UnregisterOneUnvisitedLink(document._id);    
                }
                else
                {
                    _document.UnregisterOneUnvisitedLink(documentId);    
                }
            }
        }
        
        /// <summary>
        /// The key must be a base id as stored by AddLink. An unknown key does nothing.
        /// </summary>
        public static void FlagAllLinksOfIdVisited(string documentId)
        {
            List<HyperLink> links;
            if (_allHyperlinks.TryGetValue(documentId, out links))
            {
                for (int i = 0; i < links.Count; i++)
                {
                    HyperLink hyperLink = links[i];

                    hyperLink.FlagAsVisited();
                }
            }
        }

        /// <summary>
        /// Changes saturation of a certain color
        /// </summary>
        /// <param name="R">Input R value</param>
        /// <param name="G">Input G value</param>
        /// <param name="B">Input B value</param>
        /// <returns>The color with changed saturation</returns>
        public static Color ChangeSaturation(float R, float G, float B)
        {
            // P is the perceived brightness, and each channel moves halfway toward it. For pure
            // red, P = √0.299 ≈ 0.547, giving R ≈ 0.773 and G = B ≈ 0.273, with alpha 1.
            float P = Mathf.Sqrt(R * R * Pr + G * G * Pg + B * B * Pb);

            R = P + (R - P) * HALF_SATURATION_MOD;
            G = P + (G - P) * HALF_SATURATION_MOD;
            B = P + (B - P) * HALF_SATURATION_MOD;

            return new Color(R, G, B);
        }

        public static void UpdateColorOfLinkGroup(string documentId, bool ignoreWasVisited = false)
        {
            Documents.Document d = Cosmos.GetInstance().GetGenericDocument(documentId);

            if (d == null)
            {
                return;
            }

            // Links to chats are never recolored here.
            if (d is Orwell.Documents.Chat)
            {
                return;
            }

            // This stays false, so every link in the group gets the plain visited color.
            bool forbiddenDocument = false;

            // Like FlagAllLinksToTargetAsVisited, this covers every id in AllBaseIds when that
            // list is non-empty, and otherwise only BaseId.
            int allBaseIdsCount = d.AllBaseIds.Count;
            if (allBaseIdsCount > 0)
            {
                for (int i = 0; i < allBaseIdsCount; i++)
                {
                    List<HyperLink> links;
                    _allHyperlinks.TryGetValue(d.AllBaseIds[i], out links);
                    if (links != null)
                    {
                        for (int j = 0; j < links.Count; j++)
                        {
                            HyperLink link = links[j];
                            // Links already visited keep their color, and null entries left by
                            // destroyed links are skipped.
                            if (link != null && !link._wasVisited)
                            {
                                link.UpdateColor(true, forbiddenDocument);
                            }
                        }
                    }
                }
            }
            else
            {
                List<HyperLink> links;
                _allHyperlinks.TryGetValue(d.BaseId, out links);
                if (links != null)
                {
                    for (int i = 0; i < links.Count; i++)
                    {
                        HyperLink link = links[i];
                        if (link != null && !link._wasVisited)
                        {
                            link.UpdateColor(true, forbiddenDocument);
                        }
                    }
                }
            }

        }
    }
    #endregion
}
