/*
 * Shows the set of line objects that matches an app type and hides the rest. Empty shows only the
 * "nothing open" object. A lazily cached Instance gives scene-wide access to one presenter.
 */
using UnityEngine;

namespace Orwell.Applications
{
    public class AppLinePresenter : MonoBehaviour 
    {
        /// <summary>
        /// Each ShowLines case calls SetActive on all five objects, so all five must be assigned in
        /// the Inspector or a call will throw.
        /// </summary>
        public GameObject _nothingOpenTop;
        public GameObject _readerLines;
        public GameObject _listenerLines;
        public GameObject _insiderLines;
        public GameObject _influencerLines;
    
        private static AppLinePresenter _instance;

        public static AppLinePresenter Instance
        {
            get
            {
                // Unity's overloaded null check also treats a destroyed cached instance as null,
                // so the property searches the scene again in that case. It returns null if no
                // active presenter exists.
                if (_instance == null)
                {
                    _instance = GameObject.FindObjectOfType<AppLinePresenter>();
                }

                return _instance;
            }
        }

        public void ShowLines(App.AppType app)
        {
            // Each case sets all five objects explicitly, so the outcome does not depend on what
            // was visible before. For example, Listener after Reader hides the reader lines and
            // shows only the listener lines.
            switch (app)
            {
                case App.AppType.Reader:
                    _nothingOpenTop.SetActive(false);
                    _readerLines.SetActive(true);
                    _listenerLines.SetActive(false);
                    _insiderLines.SetActive(false);
                    _influencerLines.SetActive(false);
                    break;

                case App.AppType.Listener:
                    _nothingOpenTop.SetActive(false);
                    _readerLines.SetActive(false);
                    _listenerLines.SetActive(true);
                    _insiderLines.SetActive(false);
                    _influencerLines.SetActive(false);
                    break;

                case App.AppType.Insider:
                    _nothingOpenTop.SetActive(false);
                    _readerLines.SetActive(false);
                    _listenerLines.SetActive(false);
                    _insiderLines.SetActive(true);
                    _influencerLines.SetActive(false);
                    break;

                case App.AppType.Influencer:
                    _nothingOpenTop.SetActive(false);
                    _readerLines.SetActive(false);
                    _listenerLines.SetActive(false);
                    _insiderLines.SetActive(false);
                    _influencerLines.SetActive(true);
                    break;

                case App.AppType.Empty:
                    _nothingOpenTop.SetActive(true);
                    _readerLines.SetActive(false);
                    _listenerLines.SetActive(false);
                    _insiderLines.SetActive(false);
                    _influencerLines.SetActive(false);
                    break;

                // Any other AppType leaves every object as it was.
                default:
                    break;
            }
        }        
    }
}
