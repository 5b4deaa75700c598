/*
 * Shows a single pop-up window next to an update drop: the window is created from a prefab on
 * first use, then placed at the drop's first bound point and moved above the drop when it would
 * fall off the bottom of the screen. Its height comes from the ToolTip vertical canvas scale, so a
 * ToolTip must exist when a window opens.
 */
using UnityEngine;


namespace Orwell.Applications
{
    public class UpdateDropWindowTool : MonoBehaviour
    {
        public GameObject _windowPrefab;

        public Transform _targetWindowParent;

        private GameObject _windowUi;

        private float _tooltipRealHeight;

        private static UpdateDropWindowTool _instance;
        /// <summary>
        /// Lazy lookup: the first access searches the scene and caches the result.
        /// </summary>
        public static UpdateDropWindowTool Instance
        {
            get
            {
                if (_instance == null)
                {

                    _instance = FindObjectOfType<UpdateDropWindowTool>();
                }
                return _instance;
            }
        }

    

   

        public void LayoutInit(Transform trans)
        {
            RectTransform rTrans = trans as RectTransform;

            _tooltipRealHeight = rTrans.sizeDelta.y * ToolTip.Instance.currentYScaleFactor;
        }

        public void OpenWindow(UpdateDrop drop)
        {
            if (_windowUi == null)
            {
                _windowUi = Instantiate(_windowPrefab);
                _windowUi.transform.SetParent(_targetWindowParent);
                _windowUi.transform.localScale = Vector3.one;
                LayoutInit(_windowUi.transform);
            }


            SetWindowPosition(_windowUi, drop.GetDropBounds(), drop.GetDropWidth());
            _windowUi.SetActive(true);
        }


        private bool SetWindowPosition(GameObject window, Vector2[] dropBounds, float width)
        {
            bool isAboveDrop = false;

            var windowPos = new Vector2(dropBounds[0].x, dropBounds[0].y);

            // This replaces the height set by LayoutInit with a fixed 255 units scaled by the
            // canvas; for example a scale of 0.5 gives 127.5, so a drop at y 100 gives -27.5 and
            // the window moves above the drop.
            _tooltipRealHeight = 255 * ToolTip.Instance.currentYScaleFactor;
            if (windowPos.y - _tooltipRealHeight < 0)
            {
                // The drop height runs from bound 1 down to the bound four from the end; with four
                // points that is bound 0.
                float realDropHeight = (dropBounds[1].y - dropBounds[dropBounds.Length - 1 - 3].y) *
                                       ToolTip.Instance.currentYScaleFactor;

                windowPos.y += _tooltipRealHeight + realDropHeight;
                isAboveDrop = true;
            }

            // The arrow child is turned 180 degrees when the window sits above the drop, so it
            // still points at it.
            window.transform.Find("arrow").localEulerAngles = isAboveDrop ? new Vector3(0, 0, 180) : Vector3.zero;

            window.transform.position = windowPos;

            // After placing in world space, the window is shifted right by half the drop width in
            // local units.
            window.transform.localPosition = new Vector3(window.transform.localPosition.x + width * 0.5f, window.transform.localPosition.y);

            return isAboveDrop;
        }

        public void CloseWindow()
        {
            if (_windowUi != null)
            {
                _windowUi.SetActive(false);
            }
        }
    }
}
