/*
 * Registry that maps each App.AppType to one WindowPresenter and forwards show, hide and remove
 * requests to it. Presenters add themselves through
 * WindowPresenter.RegisterPresenterAtWindowManager. The single instance is found lazily in the
 * scene and cached. A type must be registered before Show, Hide or RemoveFromUI are called: the
 * dictionary indexer throws for an unknown type, and it throws as well if nothing was ever
 * registered and the dictionary is still null.
 */
using Orwell.Applications.Presenter;
using System.Collections.Generic;
using UnityEngine;

namespace Orwell.Applications.Presenter
{
    public class WindowManager : MonoBehaviour
    {
        #region FIELDS

        private static WindowManager Instance = null;

        /// <summary>
        /// Presenter used by this Manager
        /// </summary>
        private Dictionary<App.AppType, WindowPresenter> _presenter;

        #endregion

        public static WindowManager GetInstance()
        {
            // Unity's bool conversion also treats a destroyed instance as missing, which triggers
            // a new scene search.
            if (!Instance)
            {
                Instance = FindObjectOfType(typeof(WindowManager)) as WindowManager;
            }
            return Instance;
        }

        private void Start()
        {

        }

        #region OPERATIONS
        /// <summary>
        /// Register a presenter under a <c>type</c>
        /// </summary>
        /// <param name="t">The type under which the presenter is to be registered.<br/>Sort of a "header"</param>
        /// <param name="p">The prsenter to be registered</param>
        public void RegisterPresenter(App.AppType t, WindowPresenter p)
        {
            if (_presenter == null)
            {
                _presenter = new Dictionary<App.AppType, WindowPresenter>();
            }
            try
            {
                // A duplicate type is logged, and the first registered presenter is kept.
                _presenter.Add(t, p);
            }
            catch (System.ArgumentNullException)
            {
                Debug.LogWarning(this + ": Key is null.");
            }
            catch (System.ArgumentException)
            {
                Debug.LogWarning(this + ": An element with key " + t.ToString() + " already exists.");
            }
        }
        public void Show(App.AppType t)
        {
            // The null check catches only a null presenter stored under a registered type.
            WindowPresenter p = _presenter[t];
            if (p == null)
            {
                Debug.LogWarning(this + ": presenter is null.");
                return;
            }

            p.ShowTabContent();
        }
        public void Show(App.AppType t, int tabID)
        {
            WindowPresenter p = _presenter[t];
            if (p == null)
            {
                Debug.LogWarning(this + ": presenter is null.");
                return;
            }

            p.ShowTabContent(tabID);
        }
        public void Hide(App.AppType t)
        {
            WindowPresenter p = _presenter[t];


            if (p == null)
            {
                Debug.LogWarning(this + ": presenter is null.");
                return;
            }

            p.Hide();
        }
        public void RemoveFromUI(App.AppType t)
        {
            WindowPresenter p = _presenter[t];


            if (p == null)
            {
                Debug.LogWarning(this + ": presenter is null.");
                return;
            }

            p.RemoveFromUI();
        }

        public void CenterCanvases()
        {
            // FindObjectsOfType returns only active objects, so inactive windows keep their canvas
            // position.
            SimpleWindowPresenter[] windows = FindObjectsOfType<SimpleWindowPresenter>();
            foreach (SimpleWindowPresenter w in windows)
            {
                w._canvas.localPosition = Vector3.zero;
            }
        }
        #endregion
    }
}
