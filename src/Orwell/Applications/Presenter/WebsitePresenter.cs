/*
 * Hosts a website window's contents. OpenContent parents a content transform under _websiteParent,
 * makes it the ScrollRect content when there is one, and returns the first nested
 * SimpleWindowPresenter, wiring the scrollbar into tabbed ones. The rest sets header labels and
 * the icon, toggles the offline, blur and no-connection overlays, forwards navigation-arrow calls
 * to DocumentArrowNavigation, and retargets hyperlinks on insider documents to reachable documents
 * on the same device.
 */
using Orwell.Applications.Presenter;
using Orwell.Documents;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Orwell.Applications.Presenter
{
    public class WebsitePresenter : SimpleWindowPresenter
    {
        /// <summary>
        /// The RectTransform to which all website contents should be parented to
        /// </summary>
        public RectTransform                _websiteParent;
        /// <summary>
        /// The website label displayed in the header
        /// </summary>
        public TextMeshProUGUI              _headerWebsiteLabel;
        /// <summary>
        /// The document icon displayed in the header
        /// </summary>
        public Image                        _headerDocumentIcon;

        public TextMeshProUGUI              _headerDeviceIPLabel;

        public TextMeshProUGUI              _headerInsiderDocumentLastAlternationLabel;

        public OverlayController _offlineDocumentOverlay;

        public GameObject _blurDocumentOverlay;
        public GameObject _blurDocumentOverlayPrefab;
        public OverlayController _noConnectionToOrwellOverlay;
        public DocumentArrowNavigation _documentArrowNavigation;
        public AssetLoadingBar LoadingBar;

        /// <summary>
        /// Parents the given content to the website parent and returns its nested presenter
        /// </summary>
        /// <param name="content"></param>
        /// <param name="scrollbar"></param>
        /// <returns></returns>
        public SimpleWindowPresenter OpenContent(Transform content, Scrollbar scrollbar)
        {
            // The content keeps its world position while being reparented, so its local position,
            // scale and anchored position are then reset to the parent's origin. As the first
            // sibling, it is drawn beneath later siblings.
            content.SetParent(_websiteParent, true);
            content.SetAsFirstSibling();
            content.localPosition = Vector3.zero;
            content.localScale = Vector3.one;
            content.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            // Does nothing if _websiteParent has no ScrollRect.
            SetScrollRectContent(content, _websiteParent.gameObject);
            SimpleWindowPresenter p = GetNestedPresenter(content);
            // Only tabbed presenters get the scrollbar, and it is assigned before the canvas
            // height is adjusted.
            if (p != null && p is TabbedWindowPresenter)
            {
                TabbedWindowPresenter web = (p as TabbedWindowPresenter);
                web._scrollbar = scrollbar;
                web.AdjustCanvasHeightToCurrentContent();
            }

            return p;
        }
        public float GetWindowHeight()
        {
            // sizeDelta.y equals the actual height only when the parent's vertical anchors
            // coincide.
            return _websiteParent.sizeDelta.y;
        }
        /// <param name="text">The website label to set in the header</param>
        public void SetWebsiteLabelInHeader(string text)
        {
            _headerWebsiteLabel.text = text;
            NameResolver.Instance.UpdateOccurences(_headerWebsiteLabel, NameOccurrence.DocumentType.Neither);
        }

        public void SetIPLabelInHeader(string ip)
        {
            _headerDeviceIPLabel.text = ip;
        }

        public void SetLastAlternationLabelInHeader(string lastAlternation)
        {
            _headerInsiderDocumentLastAlternationLabel.text = lastAlternation;
        }
        public void RedirectLinksToReachableDocuments(InsiderDocument onDocument)
        {
            // Includes links on inactive objects.
            HyperLink[] links = onDocument.GetComponentsInChildren<HyperLink>(true);
            Debug.LogWarning("RedirectLinksToReachableDocuments on document: " + onDocument);
            for (int i = 0; i < links.Length; i++)
            {
                Orwell.Documents.Document d = Cosmos.GetInstance().GetInsiderDocument(links[i]._documentLinkId);
                Debug.LogWarning("checking whether document is reachable: " + d);
                // Links whose target is not an insider document, or is already reachable, are left
                // as they are.
                if (d != null && d.IsReachableByBookmarks() == false)
                {
                    Debug.LogWarning("linked but not reachable: " + d);
                    // The replacement is the first document of the same type on the same device;
                    // if none exists the link keeps its unreachable target and an error is logged.
                    Document newDoc = onDocument.Device.GetFirstDocumentOfSameType(d as InsiderDocument);
                    if (newDoc != null)
                    {
                        Debug.LogWarning("redirecting document to: " + newDoc);
                        links[i]._documentLinkId = newDoc._id;
                    }
                    else
                    {
                        Debug.LogError("Can't redirect a link. No reachable document as the same type as: " + d + " was found on the device " + onDocument.Device + ".");
                    }
                }
            }
        }

        private void SetDocumentIconInHeader(Sprite sprite)
        {
            _headerDocumentIcon.sprite = sprite;
        }


        public void CloseContent(Transform content)
        {
            // Detaches the content to the scene root, keeping its world position; the object is
            // not destroyed.
            content.SetParent(null, true);
        }
        public void SetScrollRectContent(Transform content, GameObject parent)
        {
            ScrollRect _scrollRect = parent.GetComponent<ScrollRect>();
            if (_scrollRect == null)
            {
                return; // This is the DisplayWindowPrefab
            }
            RectTransform contentRect = content.gameObject.GetComponent<RectTransform>();
            _scrollRect.content = contentRect;
        }

        public static SimpleWindowPresenter GetNestedPresenter(Transform content)
        {
            // GetComponentsInChildren includes the content object itself and inactive children, so
            // the content root's own presenter wins if it has one. Returns null when none is
            // found.
            SimpleWindowPresenter[] p = (content.gameObject.GetComponentsInChildren<SimpleWindowPresenter>(true));
            if (p != null && p.Length > 0)
            {
                return p[0];
            }
            return null;
        }

        public void ShowOfflineOverlay(bool show)
        {
            _offlineDocumentOverlay.ShowOverlay(show);
        }

        public void ShowBlurOverlay(bool show, Transform transform)
        {
            // The overlay is instantiated once and reused; its scale is reset only at creation.
            if (_blurDocumentOverlay == null)
            {
                _blurDocumentOverlay = GameObject.Instantiate(_blurDocumentOverlayPrefab);
                _blurDocumentOverlay.transform.SetParent(transform);
                _blurDocumentOverlay.transform.localPosition = Vector3.zero;
                _blurDocumentOverlay.transform.localScale = Vector3.one;
            }
            if (show)
            {
                // On each show it is moved under the given transform at sibling index 1, just
                // above the first child in draw order. Hiding only deactivates it where it is.
                _blurDocumentOverlay.transform.SetParent(transform);
                _blurDocumentOverlay.transform.localPosition = Vector3.zero;
                _blurDocumentOverlay.transform.SetSiblingIndex(1);
            }
            _blurDocumentOverlay.SetActive(show);
        }

        public void ShowOrwellOfflineOverlay(bool show)
        {
            _noConnectionToOrwellOverlay.ShowOverlay(show);
        }

        public void ShowDocumentNavigationArrows(int index, List<Document> documentsOfSameType, Color deviceThemeColor)
        {
            _documentArrowNavigation.ShowDocumentNavigationArrows(index, documentsOfSameType, deviceThemeColor);
        }

        public void HideDocumentNavigationArrows()
        {
            _documentArrowNavigation.HideDocumentNavigationArrows();
        }
    }
}
