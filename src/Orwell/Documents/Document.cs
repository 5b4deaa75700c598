using System.Collections.Generic;
using Orwell.Applications;
using UnityEngine;

namespace Orwell.Documents
{
    /// <summary>
    /// Base of every readable document (website, header, chat, mail, insider document). Awake sets
    /// the type and hands the document to the links inside it, so each link counts as unvisited
    /// here until it is followed.
    /// </summary>
    public abstract class Document : ChunkLinkContainer
    {
        /// <summary>
        /// Mail and Email are the same value.
        /// </summary>
        public enum DocumentType
        {
            Website,
            WebsiteHeader,
            Chat,
            Mail,
            Email = Mail,
            InsiderDocument
        }

        public string _id;

        [SerializeField]
        protected string _baseId;

        /// <summary>
        /// Ids of the older versions this document replaced.
        /// </summary>
        public List<string> AllBaseIds = new List<string>();

        protected bool _wasUpdated;

        public string _displayName;

        public GameLanguage.Type Language;

        public DocumentType _documentType;

        /// <summary>
        /// 1 is the top of the vertical scrollbar.
        /// </summary>
        public float _scrollbarPosition = 1f;

        public AudioClip _backgroundMusic;

        public PlayClipButton _playClipButton;

        public StopClipButton _stopClipButton;

        public Color _normalLinkColor = TextLink.LINK_COLOR;

        public Color _visitedLinkColor = HyperLink.ChangeSaturation(TextLink.LINK_COLOR.r, TextLink.LINK_COLOR.g, TextLink.LINK_COLOR.b);

        private Dictionary<string, PodcastPlayButton> _podcastPlayButtons = new Dictionary<string, PodcastPlayButton>();

        private Dictionary<string, PodcastStopButton> _podcastStopButtons = new Dictionary<string, PodcastStopButton>();

        /// <summary>
        /// The id of the first version of this document; without an update it is the own id.
        /// </summary>
        public string BaseId
        {
            get { return string.IsNullOrEmpty(_baseId) ? _id : _baseId; }
            set { _baseId = value; }
        }

        public bool WasUpdated
        {
            set { _wasUpdated = value; }
        }

        public bool WasViewed { get; set; }

        public string DisplayName
        {
            get { return _displayName; }
        }

        protected abstract void SetDocumentType();

        protected virtual void Awake()
        {
            SetDocumentType();

            // Only links with a target whose nearest document is this one.
            foreach (HyperLink link in GetComponentsInChildren<HyperLink>(true))
            {
                if (!string.IsNullOrEmpty(link._documentLinkId) && link.GetComponentsInParent<Document>(true)[0] == this)
                {
                    link.Document = this;
                }
            }
        }

        /// <summary>
        /// A document's own counts; documents that gather counts from others override these.
        /// </summary>
        public override int GetUndiscoveredChunkAndUnvisitedLinkCount()
        {
            return UndiscoveredChunkCount + UnvisitedLinkCount;
        }

        public override int GetUnprocessedChunkCount()
        {
            return UnprocessedChunkCount;
        }

        public override int GetIgnoredChunkCount()
        {
            return IgnoredChunkCount;
        }

        public virtual bool IsReachableByBookmarks()
        {
            return true;
        }

        public virtual bool IsNotReachableDueToUpdate()
        {
            return _wasUpdated;
        }

        /// <summary>
        /// Play and stop buttons of the same podcast are connected to each other.
        /// </summary>
        public void RegisterPodcastPlayButton(string podcastId, PodcastPlayButton button)
        {
            _podcastPlayButtons[podcastId] = button;
            ConnectPodcastButtons(podcastId);
        }

        public void RegisterPodcastStopButton(string podcastId, PodcastStopButton button)
        {
            _podcastStopButtons[podcastId] = button;
            ConnectPodcastButtons(podcastId);
        }

        private void ConnectPodcastButtons(string podcastId)
        {
            PodcastPlayButton playButton;
            PodcastStopButton stopButton;
            if (_podcastPlayButtons.TryGetValue(podcastId, out playButton) && _podcastStopButtons.TryGetValue(podcastId, out stopButton))
            {
                playButton._stopButton = stopButton;
                stopButton._startButton = playButton;
            }
        }
    }
}
