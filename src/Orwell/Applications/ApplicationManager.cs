/*
 * Central switchboard for the desktop apps and tools. On Start it looks up each app and tool in
 * the scene, stores them in static fields, and then closes the five apps. Apps occupy a left or a
 * right window slot. Opening an app closes whatever holds its slot, records the new app, and tells
 * AppLinePresenter which lines to draw. Public entry points take an app type, a name string or an
 * application button and resolve it to one of the static app references. It also pushes the server
 * connection state to the five apps, tints the wallpaper while offline and aborts a running drag.
 * The instance is found lazily through GetInstance.
 */
namespace Orwell.Applications
{
    using UnityEngine;
    using UnityEngine.UI;

    public class ApplicationManager : MonoBehaviour
    {
        public Image _wallpaper;
        public Color _wallpaperOfflineColor;

        /// <summary>
        /// Currently open app per window slot, where null means the slot is empty. Only
        /// SetCurrentApp writes these fields.
        /// </summary>
        private App CurrentApplicationWindowLeft = null;
        private App CurrentApplicationWindowRight = null;

        /// <summary>
        /// Filled by GetAllAppsInScene during Start. Until then they are null, and GetApp returns
        /// them as they are.
        /// </summary>
        public static Reader Reader = null;
        public static Profile Profile = null;
        public static Listener Listener = null;
        public static Insider Insider = null;
        public static Influencer Influencer = null;
        public GameObject _headerGO;
        public GameObject _symesNotModalGO;

        /// <summary>
        /// Starts as connected and is changed only through SetOrwellServerConnection.
        /// </summary>
        private bool _connectedToOrwellServer = true;
        public bool ConnectedToOrwellServer
        {
            get { return _connectedToOrwellServer; }
        }

        private static CommentaryTool _commentaryTool;
        /// <summary>
        /// Found on first access if Start has not set it yet, then cached. A destroyed Unity object
        /// compares equal to null, so a destroyed tool is searched for again.
        /// </summary>
        public static CommentaryTool CommentaryTool
        {
            get
            { 
                if(_commentaryTool == null)
                    _commentaryTool = FindObjectOfType<CommentaryTool>();
                return _commentaryTool;
            }
        }
      
        private static WeatherTool _weatherTool;

        public static WeatherTool WeatherTool
        {
            get
            {
                if (_weatherTool == null)
                    _weatherTool = FindObjectOfType<WeatherTool>();
                return _weatherTool;
            }
        }

        /// <summary>
        /// These tools are assigned only in GetAllAppsInScene and have no lazy lookup, so they stay
        /// null before Start.
        /// </summary>
        public static TickerTool TickerTool = null;
                
        public static LogoutTool LogoutTool = null;

        public static DataChunkEvaluationTool DataChunkEvaluationTool = null;

        public static ChunkInfoWindowTool ChunkInfoWindowTool = null;

        public static DragChunkTool DragChunkTool = null;

        public static DragUpdateTool DragUpdateTool = null;

        public static DateTool DateTool = null;

        public static IngameMenuTool IngameMenu = null;

        public static TeaserScreenTool TeaserScreenTool = null;

        private static ApplicationManager Instance = null;

        /// <summary>
        /// Uses Unity's bool conversion, so a destroyed instance triggers a fresh search. Returns
        /// null if the scene has no ApplicationManager.
        /// </summary>
        public static ApplicationManager GetInstance()
        {
            if(!Instance)
            {
                Instance = FindObjectOfType<ApplicationManager>();
            }

            return Instance;
        }

        // Use this for initialization
        private void Start()
        {
            // Apps must be collected before CloseAllApps runs, because it skips any reference that
            // is still null.
            GetAllAppsInScene();
            CloseAllApps();
        }

        private void CloseAllApps()
        {
            if (Reader) Reader.Close();
            if (Profile) Profile.Close();
            if (Listener) Listener.Close();
            if (Insider) Insider.Close();
            if (Influencer) Influencer.Close();

            // prevent lines in drag operations
            if (AppLinePresenter.Instance)
                AppLinePresenter.Instance.ShowLines(App.AppType.Empty);
        }

        /// <summary>
        /// A target other than Left or Right has no slot and reports false.
        /// </summary>
        public bool IsAnyToolOpen(App.WindowTarget target)
        {
            switch (target)
            {
                case App.WindowTarget.Left: return CurrentApplicationWindowLeft != null;
                case App.WindowTarget.Right: return CurrentApplicationWindowRight != null;
                default: return false;
            }
        }

        private App GetCurrentApp(App.WindowTarget target)
        {
            switch (target)
            {
                case App.WindowTarget.Left: return CurrentApplicationWindowLeft;
                case App.WindowTarget.Right: return CurrentApplicationWindowRight;
                default: return null;
            }
        }

        /// <summary>
        /// Closing sets the slot to null without checking that the slot holds this app, so any app
        /// sharing the window empties it.
        /// </summary>
        private void SetCurrentApp(App app, bool open)
        {
            switch (app.Window)
            {
                case App.WindowTarget.Left: CurrentApplicationWindowLeft = open ? app : null; break;
                case App.WindowTarget.Right: CurrentApplicationWindowRight = open ? app : null; break;
            }
        }

        private void OpenApplication(App a)
        {
            // Opening is refused for a locked app, for an app already open in either slot, while
            // the in-game menu is open, and during the end-of-game animation.
            if (!a.IsUnlocked || 
                IsOpened(a) || 
                (IngameMenu && IngameMenu.IsOpen) ||
                EndOfGameAnimation.AnimationIsRunning)
            {
                return;
            }

            // Only the app in the same window is replaced; the other slot is untouched.
            App current = GetCurrentApp(a.Window);
            if (current != null)
            {
                current.Close();
            }

            // The slot is recorded before Open, so IsOpened already reports true for this app
            // while Open runs.
            SetCurrentApp(a, true);
            a.Open();

            if (AppLinePresenter.Instance != null)
            {
                AppLinePresenter.Instance.ShowLines(a.Type);
            }
        }

        private void CloseApplication(App a)
        {
            // Lines are cleared only when the closing app is the one in the right window. Closing
            // a left-window app leaves the lines as they are.
            App current = GetCurrentApp(App.WindowTarget.Right);
            if (current == a && AppLinePresenter.Instance != null)
            {
                AppLinePresenter.Instance.ShowLines(App.AppType.Empty);
            }

            SetCurrentApp(a, false);
            a.Close();
        }

        public void OpenApplication(App.AppType type)
        {
            OpenApplication(GetApp(type));
        }

        public void OpenApplication(App.AppType type, App.Tab tab)
        {
            var app = GetApp(type);
            OpenApplication(app);
            // OpenTab runs whether or not OpenApplication actually opened the app.
            app.OpenTab(tab);
        }

        public void CloseApplication(App.AppType type)
        {
            CloseApplication(GetApp(type));
        }

        public void OpenApplication(Applications.Presenter.ApplicationButton t)
        {
            OpenApplication(t._type);
        }

        public bool IsOpened(App app)
        {
            if(app == null)
            {
                return false;
            }
            // Compares by reference against both slots.
            return app == CurrentApplicationWindowLeft || app == CurrentApplicationWindowRight;
        }

        public bool IsOpened(string appName)
        {
            // Accepts the same names as GetApp(string). An unknown name gives null, which reports
            // false.
            return IsOpened(GetApp(appName));
        }

        private App GetApp(App.AppType type)
        {
            switch (type)
            {
                case App.AppType.Reader:
                    return Reader;
                case App.AppType.Profile:
                    return Profile;
                case App.AppType.Listener:
                    return Listener;
                case App.AppType.Insider:
                    return Insider;
                case App.AppType.Influencer:
                    return Influencer;
                default:
                    Debug.LogWarning("Cannot get the app of type: " + type.ToString());
                    return null;
            }
        }

        /// <summary>
        /// Matching is case-insensitive against the enum names, except Profile, which is matched
        /// only by "profiler". For example, "READER" gives Reader, while "profile" gives null.
        /// </summary>
        private App GetApp(string appName)
        {
            if (appName.ToLower() == App.AppType.Reader.ToString().ToLower())
            {
                return Reader;
            }
            if (appName.ToLower() == App.AppType.Listener.ToString().ToLower())
            {
                return Listener;
            }
            if (appName.ToLower() == App.AppType.Insider.ToString().ToLower())
            {
                return Insider;
            }
            if (appName.ToLower() == "profiler")
            {
                return Profile;
            }
            if (appName.ToLower() == App.AppType.Influencer.ToString().ToLower())
            {
                return Influencer;
            }
            return null;
        }

        /// <summary>
        /// Uses the same rules as GetApp(string) but returns the enum value, with Empty for an
        /// unknown name.
        /// </summary>
        public static App.AppType GetAppType(string appName)
        {
            if (appName.ToLower() == App.AppType.Reader.ToString().ToLower())
            {
                return App.AppType.Reader;
            }
            if (appName.ToLower() == App.AppType.Listener.ToString().ToLower())
            {
                return App.AppType.Listener;
            }
            if (appName.ToLower() == App.AppType.Insider.ToString().ToLower())
            {
                return App.AppType.Insider;
            }
            if (appName.ToLower() == "profiler")
            {
                return App.AppType.Profile;
            }
            if (appName.ToLower() == App.AppType.Influencer.ToString().ToLower())
            {
                return App.AppType.Influencer;
            }
            return App.AppType.Empty;
        }

        /// <summary>
        /// Profile is opened immediately on unlock; any other app only shows its icon. An unknown
        /// id does nothing and plays no sound.
        /// </summary>
        public void UnlockApplication(string id)
        {
            var app = GetApp(id);
            if(app != null)
            {
                app.Unlock();

                if(app is Profile)
                {
                    OpenApplication(app);
                }
                else
                {
                    app.ShowAppIcon();
                }
                AudioPlayer.PlaySoundForEvent(AudioEvent.SystemToolUnlocked);
            }
        }

        /// <summary>
        /// Each lookup yields the first active object of that type, or null. WeatherTool is not
        /// looked up here and is found on first access instead.
        /// </summary>
        private void GetAllAppsInScene()
        {
            Reader = FindObjectOfType<Reader>();
            Profile = FindObjectOfType<Profile>();
            Listener = FindObjectOfType<Listener>();
            Insider = FindObjectOfType<Insider>();
            Influencer = FindObjectOfType<Influencer>();
            _commentaryTool = FindObjectOfType<CommentaryTool>();
            TickerTool = FindObjectOfType<TickerTool>();
            LogoutTool = FindObjectOfType<LogoutTool>();
            DataChunkEvaluationTool = FindObjectOfType<DataChunkEvaluationTool>();
            ChunkInfoWindowTool = FindObjectOfType<ChunkInfoWindowTool>();
            DragChunkTool = FindObjectOfType<DragChunkTool>();
            DragUpdateTool = FindObjectOfType<DragUpdateTool>();
            DateTool = FindObjectOfType<DateTool>();
            IngameMenu = FindObjectOfType<IngameMenuTool>();
            TeaserScreenTool = FindObjectOfType<TeaserScreenTool>();
        }

        public void ShowGameHeaderUI(bool b)
        {
            _headerGO.SetActive(b);
            _symesNotModalGO.SetActive(b);
        }

        /// <summary>
        /// White leaves the wallpaper image untinted.
        /// </summary>
        private void ShowOfflineBackground(bool show)
        {
            if(show)
            {
                _wallpaper.color = _wallpaperOfflineColor;
            }
            else
            {
                _wallpaper.color = Color.white;
            }
        }

        /// <summary>
        /// All five app references are called without a null check, so this needs Start to have
        /// found every app.
        /// </summary>
        public void SetOrwellServerConnection(bool online)
        {
            _connectedToOrwellServer = online;

            Profile.SetOrwellServerConnection(online);
            Reader.SetOrwellServerConnection(online);
            Listener.SetOrwellServerConnection(online);
            Insider.SetOrwellServerConnection(online);
            Influencer.SetOrwellServerConnection(online);

            ShowOfflineBackground(!online);

            // check if there is an ongoing drag
            if (!online && DragTool.CurrentDragInstance != null)
            {
                // Going offline in the middle of a drag aborts the drag and tells Profile that the
                // chunk drag ended.
                DragTool.CurrentDragInstance.AbortDrag();
                Profile.OnEndDataChunkDrag(true);
            }

            if (online)
            {
                AudioPlayer.PlaySoundForEvent(AudioEvent.SystemConnectionEstablished);
            }
            else
            {
                // Going offline plays two sounds, while coming online plays one.
                AudioPlayer.PlaySoundForEvent(AudioEvent.SystemConnectionLost);
                AudioPlayer.PlaySoundForEvent(AudioEvent.SystemConnectionLostNotification);
            }
        }

        /// <summary>
        /// Only Reader, Listener and Insider are stopped, and each only when it is open in a slot.
        /// Profile and Influencer are not affected.
        /// </summary>
        public void StopAllAppInteraction()
        {
            if(IsOpened(Reader))
            {
                Reader.StopAllInteraction();
            }
            if(IsOpened(Listener))
            {
                Listener.StopAllInteraction();
            }
            if (IsOpened(Insider))
            {
                Insider.StopAllInteraction();
            }
        }
    }
}
