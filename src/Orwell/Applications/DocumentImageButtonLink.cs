/*
 * Hyperlink shown as a UI button. A click on the required Button follows the link, and hovering
 * switches between the link cursor and the normal one. UpdateColor tints the button's Outline
 * effect with the document's visited or normal link color.
 */
namespace Orwell.Applications
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;

    [RequireComponent(typeof(Button))]
    public class DocumentImageButtonLink : HyperLink, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Remembers the hover state so that disabling the object while hovered still restores the
        /// normal cursor.
        /// </summary>
        private bool _isPointerInside;

        protected override void Awake()
        {
            // The base Awake registers this link in the shared link table before the click
            // listener is added.
            base.Awake();
            var b = GetComponent<Button>();
            b.onClick.AddListener(FollowLink);
        }

        public override void UpdateColor(bool visited, bool forbiddenDocument = false)
        {
            var outline = GetComponent<Outline>();
            // Without an Outline component, nothing is recolored.
            if (outline != null)
            {
                if (forbiddenDocument)
                {
                    Color c = visited ? Document._visitedLinkColor : Document._normalLinkColor;
                    // Links to forbidden documents get a darker outline. Multiplying by 0.8 scales
                    // all four channels, alpha included, so (1, 0.5, 0, 1) becomes (0.8, 0.4, 0,
                    // 0.8).
                    c = c * 0.8f;
                    outline.effectColor = c;
                }
                else
                {
                    outline.effectColor = visited ? Document._visitedLinkColor : Document._normalLinkColor;
                }
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // While disabled, hovering changes neither the cursor nor the hover flag.
            if (Disabled) return;
            _isPointerInside = true;
            CursorController.GetInstance().ShowCursor(CursorController.CursorEvent.LinkHovered);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (Disabled) return;
            _isPointerInside = false;
            CursorController.GetInstance().ShowCursor(CursorController.CursorEvent.Normal);
        }

        private void OnDisable()
        {
            // Resets the cursor only if this link had set the hover cursor.
            if (_isPointerInside)
            {
                CursorController.GetInstance().ShowCursor(CursorController.CursorEvent.Normal);
            }
        }
    }
}
