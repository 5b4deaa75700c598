using UnityEngine;
using UnityEngine.UI;

namespace Orwell.Applications.Presenter
{
    public abstract class WindowPresenter : MonoBehaviour
    {
        #region Abstract Functions

        /// <summary>
        /// A simple sanity check ensuring the presenter can be properly initialized
        /// </summary>
        abstract protected void CheckSanity();

        /// <summary>
        /// Show the selected tab and it's content
        /// </summary>
        abstract public void ShowTabContent();

        /// <summary>
        /// Show the selected tab and it's content
        /// </summary>
        abstract public void ShowTabContent(int tabID);

        /// <summary>
        /// Hide the application from the screen
        /// </summary>
        abstract public void Hide();
        /// <summary>
        /// Remove the application from the UI
        /// </summary>
        abstract public void RemoveFromUI();

        #endregion

        /// <summary>
        /// Runs the sanity check in Awake, before any Start, so a misconfigured presenter reports
        /// before use.
        /// </summary>
        void Awake()
        {
            CheckSanity();
        }

        /// <summary>
        /// Registers this presenter under the given app type; a second presenter for the same type
        /// is not registered.
        /// </summary>
        public void RegisterPresenterAtWindowManager(App.AppType t)
        {
            WindowManager.GetInstance().RegisterPresenter(t, this);
        }
    }
}
