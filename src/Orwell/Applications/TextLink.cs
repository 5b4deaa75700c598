using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Orwell.Applications
{
    /// <summary>
    /// Link on a TMP text: a click on the TMP link whose id is _linkHash follows it. The colour is
    /// the hex of the color tag that opens that link (markup of TextContentClickable).
    /// </summary>
    public class TextLink : HyperLink, IPointerClickHandler
    {
        public static readonly Color LINK_COLOR = new Color(0.13f, 0.47f, 0.85f);

        public string _linkHash;

        private TMP_Text Text
        {
            get { return GetComponent<TMP_Text>(); }
        }

        protected override void Awake()
        {
            base.Awake();
            // Links made at runtime (chat messages) join their document here.
            Documents.Document[] documents = GetComponentsInParent<Documents.Document>(true);
            if (documents.Length > 0 && !string.IsNullOrEmpty(_documentLinkId))
            {
                Document = documents[0];
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            int link = Orwell_TextUtilities.FindIntersectingLink(Text, eventData.position, eventData.pressEventCamera);
            if (link != -1 && Text.textInfo.linkInfo[link].GetLinkID() == _linkHash)
            {
                FollowLink();
            }
        }

        public override void UpdateColor(bool visited, bool forbiddenDocument = false)
        {
            Color normal = Document != null ? Document._normalLinkColor : LINK_COLOR;
            Color c = !visited ? normal : (Document != null ? Document._visitedLinkColor : ChangeSaturation(normal.r, normal.g, normal.b));
            if (forbiddenDocument)
            {
                c = c * 0.8f;
            }
            SetLinkColor(Text, _linkHash, ColorExtension.ColorToHex(c));
        }

        /// <summary>
        /// Replaces the hex of the "&lt;link="id"&gt;&lt;color=#RRGGBB&gt;" opening of the link
        /// in the text, if there is one.
        /// </summary>
        public static void SetLinkColor(TMP_Text text, string linkId, string hex)
        {
            string opening = "<link=\"" + linkId + "\"><color=#";
            int index = text.text.IndexOf(opening);
            if (index != -1 && string.Compare(text.text, index + opening.Length, hex, 0, 6) != 0)
            {
                index += opening.Length;
                text.text = text.text.Remove(index, 6).Insert(index, hex);
            }
        }
    }
}
