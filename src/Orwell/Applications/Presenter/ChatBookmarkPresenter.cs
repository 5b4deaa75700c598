/*
 * Each bookmark is created once per id and later looked up by that id to show notification,
 * progress and chunk-count images. Mail ids are recorded apart, so GetDocument fetches a mail by
 * the id read as a number and treats every other id as a chat. GetSprite is static and is also
 * used by other presenters for bubble portraits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orwell.Documents;
using UnityEngine;

namespace Orwell.Applications.Presenter
{
    /// <summary>
    /// Listener bookmark list: one ChatBookmark per chat, call or mail, newest on top, keyed by
    /// chat id or mail id.
    /// </summary>
    public class ChatBookmarkPresenter : MonoBehaviour
    {
        public GameObject _bookmarkPrefab;
        public Transform _bookmarkParent;

        /// <summary>
        /// Keyed by chat id or mail id exactly as passed in.
        /// </summary>
        private Dictionary<string, ChatBookmark> _bookmarks = new Dictionary<string, ChatBookmark>();
        /// <summary>
        /// Filled only by CreateMailBookmark; it tells GetDocument which lookup to use.
        /// </summary>
        private HashSet<string> _mailIds = new HashSet<string>();

        public Bookmark CreateChatBookmark(string id, string ownerId, string from, List<string> recipients, Listener.CommunicationType type, bool overhearing)
        {
            // The sender is inserted and the owner appended into a copy, so the caller's recipient
            // list is not changed.
            List<string> participants = new List<string>(recipients);
            // From "a", recipients ["b"] and owner "c" give ["a", "b", "c"].
            participants.Insert(0, from);
            // The session label shows the type's enum name.
            return CreateBookmark(id, ownerId, participants, type.ToString(), type, overhearing);
        }

        public Bookmark CreateMailBookmark(string id, string ownerId, string from, string subject, Listener.CommunicationType type, bool overhearing)
        {
            // Recorded before creation, so count updates for this id resolve to a mail.
            _mailIds.Add(id);
            return CreateBookmark(id, ownerId, new List<string>() { from }, subject, type, overhearing);
        }

        /// <summary>
        /// The participants label names everyone taking part, the channel owner included, as the
        /// communication type shows unknown persons.
        /// </summary>
        private ChatBookmark CreateBookmark(string id, string ownerId, List<string> participants, string sessionText, Listener.CommunicationType type, bool overhearing)
        {
            // Appended even if the owner is already listed. The Distinct below drops the repeat,
            // so from "c" with recipients ["b"] and owner "c" lists "c, b".
            participants.Add(ownerId);

            GameObject go = Instantiate(_bookmarkPrefab);
            go.name = id;
            go.transform.SetParent(_bookmarkParent, false);
            // Newest bookmark on top.
            go.transform.SetAsFirstSibling();

            // Takes the first ChatBookmark among the children, inactive ones included; the prefab
            // must hold one or the index throws.
            ChatBookmark bookmark = go.GetComponentsInChildren<ChatBookmark>(true)[0];
            // The enum name lowercased, so an id of 42 links as "listener:42".
            bookmark._link._documentLinkId = App.AppType.Listener.ToString().ToLower() + ":" + id;
            // The date on which the bookmark is created.
            bookmark._dateLabel.text = ApplicationManager.DateTool.GetDateMMMdd();
            bookmark._sessionLabel.text = sessionText;
            bookmark._participantsLabel.text = NameResolver.GetPersonsAppendedText(participants.Distinct().ToList());
            // Chat maps to chat names, Mail to mail names, and every other type to telephone
            // names.
            NameResolver.Instance.RegisterAndUpdateNames(bookmark._participantsLabel, type == Listener.CommunicationType.Chat ? NameOccurrence.DocumentType.Chat
                : type == Listener.CommunicationType.Mail ? NameOccurrence.DocumentType.Mail : NameOccurrence.DocumentType.Telephone);
            // The overhearing flag picks the incoming image.
            bookmark.SetIncomingImage(overhearing);

            // Dictionary.Add throws on a repeated id, after the object was already instantiated.
            _bookmarks.Add(id, bookmark);
            return bookmark;
        }

        /// <summary>
        /// Portrait for a person in Listener prompts and bubbles. Unless the known portrait of an
        /// unlocked person is asked for, it is the person's default image for the communication
        /// type; anonymous gives the anonymous portrait.
        /// </summary>
        public static Sprite GetSprite(string personId, Listener.CommunicationType type, bool knownPortrait = false, bool anonymous = false)
        {
            // Looked up before the anonymous check, although the anonymous portrait needs only the
            // id.
            Person person = Cosmos.GetInstance().GetPerson(personId);
            if (anonymous)
            {
                return PortraitManager.GetAnonymousRelationshipFinderPortrait(personId);
            }
            // The known portrait is used only when asked for and the person is unlocked; otherwise
            // the default image applies.
            if (knownPortrait && person.IsUnlocked)
            {
                return PortraitManager.GetPortrait(personId);
            }

            // Chat and Mail have their own defaults; every other type uses the telephone image.
            string imageId = type == Listener.CommunicationType.Chat ? person.DefaultChatImageId
                : type == Listener.CommunicationType.Mail ? person.DefaultMailImageId : person.DefaultTelephoneImageId;
            // An empty id, or no sprite under Portraits/, falls back to the PortraitManager
            // portrait.
            Sprite sprite = string.IsNullOrEmpty(imageId) ? null : Resources.Load<Sprite>("Portraits/" + imageId);
            return sprite != null ? sprite : PortraitManager.GetPortrait(personId);
        }

        public void PlayBookmarkNotificationAnimation(string id)
        {
            // The indexer throws for an unknown id, unlike the stop method below, which ignores
            // it.
            _bookmarks[id].MarkAsUpToDate(false);
        }

        public void StopBookmarkNotificationAnimation(string id)
        {
            ChatBookmark bookmark;
            if (_bookmarks.TryGetValue(id, out bookmark))
            {
                bookmark.MarkAsUpToDate(true);
            }
        }

        public void StartInProgressAnimation(string id, bool running = true)
        {
            // Also throws for an unknown id.
            _bookmarks[id].StartInProgressAnimation(running);
        }

        /// <summary>
        /// Returns whether the communication has undiscovered chunks or unvisited links.
        /// </summary>
        public bool UpdateActiveChunkCount(string id)
        {
            ChatBookmark bookmark;
            if (!_bookmarks.TryGetValue(id, out bookmark))
            {
                // An unknown id reports nothing active and leaves the images alone.
                return false;
            }

            // Active means at least one undiscovered chunk or unvisited link.
            bool active = GetDocument(id).GetUndiscoveredChunkAndUnvisitedLinkCount() > 0;
            bookmark.ShowUndiscoveredChunkImage(active);
            return active;
        }

        public bool HasUndiscoveredChunksOrLinks()
        {
            foreach (string id in _bookmarks.Keys)
            {
                // Returns at the first communication with any, so the order of keys does not
                // matter.
                if (GetDocument(id).GetUndiscoveredChunkAndUnvisitedLinkCount() > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public void UpdateIgnoredChunkCount(string id)
        {
            ChatBookmark bookmark;
            if (_bookmarks.TryGetValue(id, out bookmark))
            {
                bookmark.ShowIgnoredChunkImage(GetDocument(id).GetIgnoredChunkCount() > 0);
            }
        }

        public void UpdateUnprocessedChunkCount(string id)
        {
            ChatBookmark bookmark;
            if (_bookmarks.TryGetValue(id, out bookmark))
            {
                bookmark.ShowUnprocessedChunkImage(GetDocument(id).GetUnprocessedChunkCount() > 0);
            }
        }

        private Document GetDocument(string id)
        {
            if (_mailIds.Contains(id))
            {
                // Mail ids must parse as a 64-bit number; Convert throws otherwise.
                return Cosmos.GetInstance().GetMail(Convert.ToInt64(id));
            }
            // Every id not recorded as a mail is looked up as a chat.
            return Cosmos.GetInstance().GetChat(id);
        }
    }
}
