/*
 * Wraps a Steamworks HTML surface browser that loads one URL and optionally paints it into a
 * RawImage. The constructor checks Steam, initializes the surface, registers the callbacks and
 * requests a browser. Steam then answers through OnBrowserReady, which stores the real handle,
 * sets the size and loads the target URL. Later callbacks filter by that handle, allow only steam
 * hosts, mark the browser ready for a deferred wishlist script, copy painted pixels into a
 * texture, record the finished URL and forward find results to the optional actions. Shutdown is
 * static and ends the surface for every instance.
 */
using System.Runtime.InteropServices;
using System;
using UnityEngine;
using UnityEngine.UI;
using Steamworks;
using UnityEngine.Events;

public class SteamBrowser
{
    private string _targetURL;

    // we don't initialize this as a parameter of the "constructor" (-> factory pattern)
    // to avoid messing around with the unitys spagetti continuation
    public bool _pageLoadingFinished = false;
    public string CurrentLoadedUrl;
    public RawImage _canvas;
    protected CallResult<HTML_BrowserReady_t> _browserReadyCallback;
    private Callback<HTML_BrowserReady_t> _onBrowserReadyCallback;
    private Callback<HTML_StartRequest_t> _startRequestCallback;
    private Callback<HTML_NeedsPaint_t> _needsPaintCallback;
    private Callback<HTML_FinishedRequest_t> _finishedRequestCallback;
    private Callback<HTML_SearchResults_t> _searchResultsCallback;
    private Texture2D _paintedTexture;
    private UnityAction _onHTMLSearchSuccess;
    private UnityAction _onHTMLSearchResults;

    /// <summary>
    /// Holds handle 0 until OnBrowserReady replaces it with the handle Steam assigned; every
    /// handler compares incoming callbacks against it.
    /// </summary>
    private HHTMLBrowser m_unBrowserHandle;

    // Browser size
    static public uint RENDER_WIDTH = 1280;
    /// <summary>
    /// Static and shared by all instances; each SetSize call applies the current values.
    /// </summary>
    static public uint RENDER_HEIGHT = 900;

    const uint INVALID_HTMLBROWSER = 0;

    private float _lastPaint;
    private Vector3 _mousePositionDelta;

    private bool _browserReady = false;
    /// <summary>
    /// Set when PerformWishlisting runs before the browser is ready, and replayed from
    /// OnStartRequest.
    /// </summary>
    private bool _doWishlistingRequest = false;

    // Websites open in new tabs when logged in, so we give each browser a different useragent.
    static private int _browserCount = 0;

    /// <summary>
    /// Constructor for a new browser.
    /// </summary>
    /// <param name="targetURL">url to be loaded by the webview</param>
    /// <param name="canvas">Image that will be updated by webview</param>
    public SteamBrowser(string targetURL, RawImage canvas = null, UnityAction onHTMLSearchSuccess = null, UnityAction onHTMLSearchResults = null)
    {
        // Without Steam or a working HTML surface the constructor returns early, so no callbacks
        // are registered and no browser is created.
        if (SteamManager.Initialized == false)
        {
            Debug.LogError("!SteamManager.Initialized");
            return;
        }
        m_unBrowserHandle = new HHTMLBrowser(0);
        _onHTMLSearchSuccess = onHTMLSearchSuccess;
        _onHTMLSearchResults = onHTMLSearchResults;
        _canvas = canvas;

        if (SteamHTMLSurface.Init() == false)
        {
            return;
        }
        _targetURL = targetURL;
        Debug.Log("targetURL: " + targetURL);

        if (_canvas != null)
        {
            SteamHTMLSurface.SetSize(m_unBrowserHandle, RENDER_WIDTH, RENDER_HEIGHT);
        }

        _browserReadyCallback = CallResult<HTML_BrowserReady_t>.Create(OnBrowserReady);
        _startRequestCallback = Callback<HTML_StartRequest_t>.Create(OnStartRequest);
        _needsPaintCallback = Callback<HTML_NeedsPaint_t>.Create(OnBrowserNeedsPaint);
        _finishedRequestCallback = Callback<HTML_FinishedRequest_t>.Create(OnPageLoadedCallback);
        _searchResultsCallback = Callback<HTML_SearchResults_t>.Create(OnHTMLSearchResults);
        // The first argument is the user agent, so instances get "0", "1" and so on; binding the
        // CallResult to this request makes OnBrowserReady fire once the browser exists.
        var handle = SteamHTMLSurface.CreateBrowser(_browserCount.ToString(), null);
        _browserReadyCallback.Set(handle);
        _browserCount++;
    }

    public void Reload()
    {
        SteamHTMLSurface.Reload(m_unBrowserHandle);
    }

    public void PerformWishlisting()
    {
        if (_browserReady == false)
        {
            _doWishlistingRequest = true;
            return;
        }

        // Runs the page's AddToWishlist function, so the loaded page must define it.
        string javaScript = "AddToWishlist(YOUR_APP_ID,'add_to_wishlist_area','add_to_wishlist_area_success','add_to_wishlist_area_fail','1_5_9__407');";
        Debug.Log("Executing js: " + javaScript + "/n in browser: " + m_unBrowserHandle.m_HHTMLBrowser);

        SteamHTMLSurface.ExecuteJavascript(m_unBrowserHandle, javaScript);
    }

    /// <summary>
    /// Calls Steam HTMLSurfaces find function to search for string on current loaded page.
    /// </summary>
    /// <param name="s">String to be searched for</param>
    /// <param name="firstCall">If its the string has recently changed, set to true on first call or when s changes</param>
    /// <param name="bottomUp">If you want to search from top to bottom, set to true</param>
    public void SearchOnCurrentPage(string s, bool firstCall, bool bottomUp = false)
    {
        // Passing !firstCall as the continue flag makes repeated calls with the same string step
        // to the next match; bottomUp is passed as the reverse flag.
        SteamHTMLSurface.Find(m_unBrowserHandle, s, !firstCall, bottomUp);
    }

    #region HTML Surface Callback methods
    /// Steam Callback methods
    private void OnStartRequest(HTML_StartRequest_t callback)
    {
        Debug.Log("OnStartRequest");
        // Steam delivers these callbacks for every browser, so each handler ignores events for
        // other handles.
        if (callback.unBrowserHandle.Equals(m_unBrowserHandle) == false)
        {
            return;
        }

        // Only URLs whose host contains "steam", in any case, are allowed to load; the rest are
        // denied and logged.
        Uri requestUri;
        // Example: a store.steampowered.com URL contains "steam" and is allowed; a URL that fails
        // to parse, or whose host lacks that text, gets no AllowStartRequest call and is only
        // logged.
        if (Uri.TryCreate(callback.pchURL, UriKind.Absolute, out requestUri) && requestUri.Host.ToLower().Contains("steam"))
        {
            SteamHTMLSurface.AllowStartRequest(m_unBrowserHandle, true);
        }
        else
        {
            Debug.LogError("HTML_StartRequest_t: not allowing loading url '" + callback.pchURL + "'.");
        }

        // Set after any start request, whether allowed or not.
        _browserReady = true;

        if (_doWishlistingRequest)
        {
            PerformWishlisting();
        }
    }

    private void OnBrowserNeedsPaint(HTML_NeedsPaint_t callback)
    {
        if (_canvas == null)
        {
            return;
        }

        if (callback.unBrowserHandle.Equals(m_unBrowserHandle) == false)
        {
            return;
        }

        int width = Convert.ToInt32(callback.unWide);  //texture size
        int height = Convert.ToInt32(callback.unTall);

        // Repaints at most once every 0.3 seconds; paint events in between are skipped, so the
        // image shows a newer frame only when Steam sends another paint.
        if (Time.time > (_lastPaint + 0.3))
        {
            Texture2D texture = new Texture2D(width, height, TextureFormat.BGRA32, false, true);
            // Four bytes per BGRA pixel: 1280 by 900 gives 4,608,000 bytes.
            int size = (int)(callback.unWide * callback.unTall) * 4;
            byte[] textureRaw = new byte[size];
            Marshal.Copy(callback.pBGRA, textureRaw, 0, size);
            texture.LoadRawTextureData(textureRaw);
            texture.Apply();
            if (_paintedTexture != null)
            {
                // The previous texture is destroyed so repeated repaints don't pile up textures.
                UnityEngine.Object.Destroy(_paintedTexture);
            }
            _paintedTexture = texture;
            _canvas.texture = texture;
            _lastPaint = Time.time;
        }
    }

    private void OnHTMLLinkAtPositionCallback(HTML_LinkAtPosition_t callback)
    {
        if (callback.unBrowserHandle.Equals(m_unBrowserHandle) == false)
        {
            return;
        }

        Debug.Log(callback.pchURL + ", x: " + callback.x + ", y: " + callback.y);
    }


    private void OnJSAlert(HTML_JSAlert_t callback)
    {
        if (callback.unBrowserHandle.Equals(m_unBrowserHandle) == false)
        {
            return;
        }

        Debug.Log("OnJSAlert");
    }

    private void OnJSConfirm(HTML_JSConfirm_t callback)
    {
        if (callback.unBrowserHandle.Equals(m_unBrowserHandle) == false)
        {
            return;
        }
        Debug.Log("OnJSConfirm");
    }

    private void OnFileOpenDialog(HTML_FileOpenDialog_t callback)
    {
        if (callback.unBrowserHandle.Equals(m_unBrowserHandle) == false)
        {
            return;
        }
        Debug.Log("OnFileOpenDialog");
    }

    private void OnPageLoadedCallback(HTML_FinishedRequest_t callback)
    {
        if (callback.unBrowserHandle.Equals(m_unBrowserHandle) == false)
        {
            return;
        }
        Debug.Log("OnPageLoadedCallback: target: " + _targetURL + ", loaded site: " + callback.pchURL);
        CurrentLoadedUrl = callback.pchURL;
        // Callers poll this flag and CurrentLoadedUrl, which can differ from _targetURL.
        _pageLoadingFinished = true;
    }

    private void OnHTMLStatusTextCallback(HTML_StatusText_t callback)
    {
        if (callback.unBrowserHandle.Equals(m_unBrowserHandle) == false)
        {
            return;
        }
        Debug.Log("OnHTMLStatusTextCallback: " + callback.pchMsg);
    }

    private void OnHTMLSearchResults(HTML_SearchResults_t callback)
    {
        if (callback.unBrowserHandle.Equals(m_unBrowserHandle) == false)
        {
            return;
        }
        Debug.Log("OnHTMLSearchResults: number of results" + callback.unResults);
        // The results action runs on every result; the success action runs only when at least one
        // match was found.
        if (_onHTMLSearchResults != null)
        {
            _onHTMLSearchResults();
        }

        if (_onHTMLSearchSuccess != null && callback.unResults > 0)
        {
            _onHTMLSearchSuccess();
        }
    }

    #endregion
    public void RemoveBrowser()
    {
        SteamHTMLSurface.RemoveBrowser(m_unBrowserHandle);
    }

    /// <summary>
    /// Call in OnDestroy of caller script to shutdown api.
    /// </summary>
    public static void Shutdown()
    {
        // Ends the surface for every browser, not just this one.
        SteamHTMLSurface.Shutdown();
    }

    public void ViewSource()
    {
        SteamHTMLSurface.ViewSource(m_unBrowserHandle);
    }
    #region Callbacks

    private void OnBrowserReady(HTML_BrowserReady_t callback, bool IOFailure)
    {
        Debug.Log("unBrowserHandle: " + callback.unBrowserHandle + ", m_unBrowserHandle: " + m_unBrowserHandle);
        if (SteamManager.Initialized == false)
        {
            return;
        }

        // Replaces the placeholder handle; the size is set again on the real handle before loading
        // _targetURL with no extra headers.
        m_unBrowserHandle = callback.unBrowserHandle;

        Debug.Log("OnBrowserReady browser: " + m_unBrowserHandle.m_HHTMLBrowser);

        SteamHTMLSurface.SetSize(m_unBrowserHandle, RENDER_WIDTH, RENDER_HEIGHT);
        SteamHTMLSurface.LoadURL(m_unBrowserHandle, _targetURL, String.Empty);
    }
    #endregion
}
