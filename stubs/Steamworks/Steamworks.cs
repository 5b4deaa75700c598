// Stand-in for Steamworks.NET (start-up, remote storage, user stats, HTML surface, call results): Steam is never running here, so
// every call refuses: the API does not start, no file is written or found, no stat or achievement is read or granted, no browser
// is made, no call result or callback arrives.
using System;

namespace Steamworks
{
    public static class SteamAPI
    {
        public static bool Init() => false;
    }

    public static class SteamRemoteStorage
    {
        public static bool FileWrite(string pchFile, byte[] pvData, int cubData) => false;
        public static int FileRead(string pchFile, byte[] pvData, int cubDataToRead) => 0;
        public static bool FileExists(string pchFile) => false;
        public static int GetFileSize(string pchFile) => 0;
        public static long GetFileTimestamp(string pchFile) => 0;
        public static bool FileForget(string pchFile) => false;
        public static bool FileDelete(string pchFile) => false;
        public static string GetFileNameAndSize(int iFile, out int pnFileSizeInBytes) { pnFileSizeInBytes = 0; return ""; }
        public static bool GetQuota(out int pnTotalBytes, out int puAvailableBytes) { pnTotalBytes = puAvailableBytes = 0; return false; }
        public static bool IsCloudEnabledForAccount() => false;
        public static bool IsCloudEnabledForApp() => false;
    }

    public static class SteamUserStats
    {
        public static SteamAPICall_t RequestGlobalStats(int nHistoryDays) => default;
        public static bool GetGlobalStat(string pchStatName, out long pData) { pData = 0; return false; }
        public static bool GetStat(string pchName, out int pData) { pData = 0; return false; }
        public static bool SetStat(string pchName, int nData) => false;
        public static bool GetAchievement(string pchName, out bool pbAchieved) { pbAchieved = false; return false; }
        public static bool SetAchievement(string pchName) => false;
        public static bool StoreStats() => false;
    }

    public struct HHTMLBrowser
    {
        public uint m_HHTMLBrowser;
        public HHTMLBrowser(uint value) { m_HHTMLBrowser = value; }
        public override string ToString() => m_HHTMLBrowser.ToString();
    }

    /// <summary>
    /// Empty here, so every call handle is the same default value; the Steamworks.NET
    /// SteamAPICall_t wraps a ulong handle, with 0 as the invalid call.
    /// </summary>
    public struct SteamAPICall_t { }

    public static class SteamHTMLSurface
    {
        public static bool Init() => false;
        public static bool Shutdown() => false;
        public static SteamAPICall_t CreateBrowser(string pchUserAgent, string pchUserCSS) => default;
        public static void RemoveBrowser(HHTMLBrowser unBrowserHandle) { }
        public static void LoadURL(HHTMLBrowser unBrowserHandle, string pchURL, string pchPostData) { }
        public static void SetSize(HHTMLBrowser unBrowserHandle, uint unWidth, uint unHeight) { }
        public static void Reload(HHTMLBrowser unBrowserHandle) { }
        public static void ExecuteJavascript(HHTMLBrowser unBrowserHandle, string pchScript) { }
        public static void Find(HHTMLBrowser unBrowserHandle, string pchSearchStr, bool bCurrentlyInFind, bool bReverse) { }
        public static void AllowStartRequest(HHTMLBrowser unBrowserHandle, bool bAllowed) { }
        public static void ViewSource(HHTMLBrowser unBrowserHandle) { }
    }

    public sealed class CallResult<T>
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);
        /// <summary>
        /// The delegate is dropped here, as in Set and Callback&lt;T&gt;.Create; Steamworks.NET
        /// keeps it and calls it when the call result or callback is dispatched.
        /// </summary>
        public static CallResult<T> Create(APIDispatchDelegate func = null) => new CallResult<T>();
        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null) { }
    }

    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);
        public static Callback<T> Create(DispatchDelegate func) => new Callback<T>();
    }

    public struct HTML_BrowserReady_t { public HHTMLBrowser unBrowserHandle; }
    public struct HTML_StartRequest_t { public HHTMLBrowser unBrowserHandle; public string pchURL; }
    public struct HTML_NeedsPaint_t { public HHTMLBrowser unBrowserHandle; public IntPtr pBGRA; public uint unWide, unTall; }
    public struct HTML_LinkAtPosition_t { public HHTMLBrowser unBrowserHandle; public uint x, y; public string pchURL; }
    public struct HTML_JSAlert_t { public HHTMLBrowser unBrowserHandle; }
    public struct HTML_JSConfirm_t { public HHTMLBrowser unBrowserHandle; }
    public struct HTML_FileOpenDialog_t { public HHTMLBrowser unBrowserHandle; }
    public struct HTML_FinishedRequest_t { public HHTMLBrowser unBrowserHandle; public string pchURL; }
    public struct HTML_StatusText_t { public HHTMLBrowser unBrowserHandle; public string pchMsg; }
    public struct HTML_SearchResults_t { public HHTMLBrowser unBrowserHandle; public uint unResults; }
}
