/*
 * Represents a web page as a Document and adds up its chunk and link counts, loads its images from
 * asset bundles and fills relative timestamps. Count refreshes go to the reader application under
 * the master page's base id when a master is set. The Get*Count totals add the header of the
 * online presence (unless excluded) and the own counts of direct sub pages. Bundles are cached in
 * a static dictionary keyed by the online presence's name, so every page of one presence shares a
 * bundle. A static _loadingAsset flag lets only one coroutine load or unload at a time.
 * UnloadImages waits until LoadManifest has set _manifestLoaded, and it resets the populated flags
 * so a later LoadImages fills the images again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Orwell.Applications;
using Orwell.Saving;
using UnityEngine;
using UnityEngine.UI;

namespace Orwell.Documents
{
    [System.Serializable]
    public class Website : Document
    {
        /// <summary>
        /// Manifest read by LoadManifest; UnloadImages asks it for the hash of a bundle.
        /// </summary>
        private static AssetBundleManifest _manifest;

        /// <summary>
        /// Set only by LoadManifest once the manifest is read; UnloadImages waits until it is true.
        /// </summary>
        private static bool _manifestLoaded = false;
        /// <summary>
        /// Shared by all pages as a one-at-a-time lock for bundle work. Every exit path of the
        /// coroutines that set it clears it again; otherwise waiting coroutines would spin every
        /// frame.
        /// </summary>
        private static bool _loadingAsset = false;
        /// <summary>
        /// Loaded bundles keyed by online presence name; entries are removed by UnloadImages and
        /// UnloadAllAssetBundles.
        /// </summary>
        private static Dictionary<string, AssetBundle> _assetBundles = new Dictionary<string, AssetBundle>();

        /// <summary>
        /// Page images that LoadImages fills with sprites and UnloadImages hides; null entries are
        /// skipped in both.
        /// </summary>
        public ImageAsset[] _imageAssets;
        /// <summary>
        /// True after LoadImages has filled this page's images, which keeps later calls from
        /// loading them again until UnloadImages clears it.
        /// </summary>
        private bool _imagesPopulated;

        [SerializeField]
        private Website _masterPage;
        [SerializeField]
        public List<Website> _subPages;

        public RelativeTimestamp[] RelativeTimestamps;

        [SerializeField]
        private Dictionary<string, TimeInfo> _timeStampMemory = new Dictionary<string, TimeInfo>();

        public bool ContainsSearchField;

        [SerializeField]
        private bool _excludeHeader = false;

        public bool _reachableByBookmarks;

        /// <summary>
        /// Supplies the header, the id used to find the bundle name and the key of the bundle
        /// cache; the methods below read it without a null check.
        /// </summary>
        public OnlinePresence _onlinePresence;

        /// <summary>
        /// The color of the background.
        /// </summary>
        public Color _backgroundColor;

        public bool DontUpdateScrollbar;

        public Website MasterPage
        {
            get
            {
                return _masterPage;
            }
            set
            {
                _masterPage = value;
            }
        }

        public List<Website> SubPages
        {
            get
            {
                return _subPages;
            }
            set
            {
                _subPages = value;
            }
        }

        public bool CreateWebsitesFromFile { get; set; }

        public bool ExcludeHeader
        {
            get
            {
                return _excludeHeader;
            }
            set
            {
                _excludeHeader = value;
            }
        }

        /// <summary>
        /// Does nothing here; it is virtual so subclasses can add behavior.
        /// </summary>
        public virtual void OnOpen()
        {
            
        }

        protected override void SetDocumentType()
        {
            _documentType = DocumentType.Website;
        }

        /// <summary>
        /// Checks only one level up: the page's own flag or its master page's flag.
        /// </summary>
        public override bool IsReachableByBookmarks()
        {
            return _reachableByBookmarks || (MasterPage != null && MasterPage._reachableByBookmarks);
        }

        public override bool IsNotReachableDueToUpdate()
        {
            // True only when the page was updated and its _id no longer equals its _baseId.
            return _wasUpdated && _baseId != _id;
        }

        public bool HasMasterPage()
        {
            return _masterPage != null;
        }

        /// <summary>
        /// A page with a master refreshes the reader's entry for the master's base id; nothing
        /// happens while no reader exists.
        /// </summary>
        public override void UpdateUnprocessedChunkCount()
        {
            if (ApplicationManager.Reader != null)
            {
                var id = HasMasterPage() ? _masterPage.BaseId : BaseId;
                ApplicationManager.Reader.UpdateUnprocessedChunkCount(id);
            }
        }

        public override void UpdateUndiscoveredChunkAndUnvisitedLinkCount()
        {
            if (ApplicationManager.Reader != null)
            {
                var id = HasMasterPage() ? _masterPage.BaseId : BaseId;
                ApplicationManager.Reader.UpdateUndiscoveredChunkAndUnvisitedLinkCount(id);
            }
        }

        public override void UpdateIgnoredChunkCount()
        {
            if (ApplicationManager.Reader != null)
            {
                var id = HasMasterPage() ? _masterPage.BaseId : BaseId;
                ApplicationManager.Reader.UpdateIgnoredChunkCount(id);
            }
        }

        public void FlagAllLinksOfWebsiteAsVisited()
        {
            // The true argument includes hyperlinks on inactive child objects.
            var hyperlinks = GetComponentsInChildren<HyperLink>(true);
            if (MasterPage != null)
            {
                hyperlinks = hyperlinks.Concat(MasterPage.GetComponentsInChildren<HyperLink>(true)).ToArray();
            }

            for (int i = 0; i < hyperlinks.Length; i++)
            {
                hyperlinks[i].FlagAllLinksToTargetAsVisited();
            }
        }

        /// <summary>
        /// True if the page or the presence's header has any image assets, even if some entries are
        /// null.
        /// </summary>
        public bool HasImagesFromAssetBundle()
        {
            if (_imageAssets.Length > 0)
            {
                return true;
            }

            if (_onlinePresence.Header != null && _onlinePresence.Header._imageAssets.Length > 0)
            {
                return true;
            }

            return false;
        }
        
        public IEnumerator LoadImages()
        {
            // Waits frame by frame while another page holds the lock.
            while (_loadingAsset)
            {
                yield return null;
            }

            AssetBundle bundle = null;
            if (!_assetBundles.TryGetValue(_onlinePresence.name, out bundle))
            {
                // A bundle not yet cached is found by turning the presence id into a bundle file
                // name.
                var bundleName = AssetBundleMapper.GetSymbolicBundleName(_onlinePresence._id);
                // Taken before the async load so other pages wait instead of loading the same
                // bundle twice.
                _loadingAsset = true;

                {
                    AssetBundleCreateRequest bundleRequest = null;
                    var path = Application.dataPath + "/AssetBundles/" + AssetBundleMapper._assetBundleIdentifier + "/" + bundleName;
                    bundleRequest = AssetBundle.LoadFromFileAsync(path);
                    ApplicationManager.Reader.WebsitePresenter.LoadingBar.ShowLoadingBar(bundleRequest);

                    yield return bundleRequest;

                    bundle = bundleRequest.assetBundle;
                }
                // On failure the lock is released and nothing is cached, so a later call tries the
                // load again.
                if (bundle == null)
                {
                    Debug.LogError("Failed to load AssetBundle!");
                    _loadingAsset = false;
                    yield break;
                }

                _assetBundles.Add(_onlinePresence.name, bundle);
                _loadingAsset = false;
            }

            // Header images are filled once for the whole presence, tracked by the header's own
            // flag.
            if (_onlinePresence.Header != null && bundle != null && !_onlinePresence.Header._imagesPopulated)
            {
                for (int i = 0; i < _onlinePresence.Header._imageAssets.Length; i++)
                {
                    AssetBundleRequest request = bundle.LoadAssetAsync<Sprite>(_onlinePresence.Header._imageAssets[i]._assetName);
                    // Polls the request each frame until the sprite is ready.
                    while (!request.isDone)
                    {
                        yield return null;
                    }

                    // The as cast gives null when the asset is missing or not a sprite.
                    Sprite sprite = request.asset as Sprite;
                    _onlinePresence.Header._imageAssets[i].Show(sprite);
                }

                _onlinePresence.Header._imagesPopulated = true;
            }

            // Page images load after the header's, skipping null entries.
            if (bundle != null && !_imagesPopulated)
            {

                for (int i = 0; i < _imageAssets.Length; i++)
                {
                    if(_imageAssets[i] != null)
                    {
                        AssetBundleRequest request = bundle.LoadAssetAsync<Sprite>(_imageAssets[i]._assetName);
                        while (!request.isDone)
                        {
                            yield return null;
                        }

                        Sprite sprite = request.asset as Sprite;
                        _imageAssets[i].Show(sprite);
                    }
                }

                _imagesPopulated = true;
            }
        }

        /// <summary>
        /// Loads the bundle whose file name equals the identifier and reads its
        /// AssetBundleManifest. If the lock is held, it returns at once without waiting, and
        /// _manifestLoaded stays false.
        /// </summary>
        private IEnumerator LoadManifest()
        {
            if (!_manifestLoaded && !_loadingAsset)
            {
                _loadingAsset = true;
                {
                    AssetBundleCreateRequest bundleRequest = AssetBundle.LoadFromFileAsync(Application.dataPath + "/AssetBundles/" + AssetBundleMapper._assetBundleIdentifier + "/" + AssetBundleMapper._assetBundleIdentifier);
                    yield return bundleRequest;

                    AssetBundle bundle = bundleRequest.assetBundle;
                    if (bundle == null)
                    {
                        Debug.LogError("Failed to load AssetBundle!");
                        _loadingAsset = false;
                        yield break;
                    }
                    _manifest = bundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
                    yield return null;
                    // Unload(false) frees the bundle but keeps the manifest object that was
                    // already loaded from it.
                    bundle.Unload(false);
                }
                _loadingAsset = false;
                _manifestLoaded = true;
            }
        }

        /// <summary>
        /// Waits for the manifest and the lock, then opens the presence's bundle through the cache
        /// with the manifest hash. It hides the page images, unloads the bundle with its assets,
        /// drops the cache entry and clears the page and header flags. On a load error it logs a
        /// warning, releases the lock and changes nothing else.
        /// </summary>
        public IEnumerator UnloadImages()
        {
            while (!_manifestLoaded || _loadingAsset)
            {
                yield return null;
            }

            _loadingAsset = true;
            var bundleName = AssetBundleMapper.GetSymbolicBundleName(_onlinePresence._id);
            using (var www = WWW.LoadFromCacheOrDownload("file:///" + Application.dataPath + "/AssetBundles/" + AssetBundleMapper._assetBundleIdentifier + "/" + bundleName, _manifest.GetAssetBundleHash(bundleName)))
            {
                yield return www;
                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogWarning(www.error);
                    _loadingAsset = false;
                    yield break;
                }
                for (int i = 0; i < _imageAssets.Length; i++)
                {
                    if (_imageAssets[i] != null)
                    {
                        _imageAssets[i].Hide();
                    }
                }

                www.assetBundle.Unload(true);
                _assetBundles.Remove(_onlinePresence.name);
                _imagesPopulated = false;
                if (_onlinePresence.Header != null)
                {
                    _onlinePresence.Header._imagesPopulated = false;
                }
            }
            // Clears the download cache after the bundle is released.
            Caching.CleanCache();

            _loadingAsset = false;
        }

        /// <summary>
        /// Example: a page with 3 undiscovered chunks and 2 unvisited links, a header returning 4,
        /// and sub pages with (1,0) and (0,2) gives 3+2+4+1+2 = 12.
        /// </summary>
        public override int GetUndiscoveredChunkAndUnvisitedLinkCount()
        {
            int chunkCount;

            if (_excludeHeader || _onlinePresence.Header == null)
            {
                chunkCount = UndiscoveredChunkCount + UnvisitedLinkCount;
            }
            else
            {
                chunkCount = UndiscoveredChunkCount + UnvisitedLinkCount + _onlinePresence.Header.GetUndiscoveredChunkAndUnvisitedLinkCount();
            }
            if (SubPages != null)
            {
                for (int i = 0; i < SubPages.Count; i++)
                {
                    chunkCount += SubPages[i].UndiscoveredChunkCount;
                    chunkCount += SubPages[i].UnvisitedLinkCount;
                }
            }
            return chunkCount;
        }

        /// <summary>
        /// Same summing rule as above, applied to unprocessed chunks.
        /// </summary>
        public override int GetUnprocessedChunkCount()
        {
            int chunkCount;

            if (_excludeHeader || _onlinePresence.Header == null)
            {
                chunkCount = UnprocessedChunkCount;
            }
            else
            {
                chunkCount = UnprocessedChunkCount + _onlinePresence.Header.GetUnprocessedChunkCount();
            }
            if (SubPages != null)
            {
                for (int i = 0; i < SubPages.Count; i++)
                {
                    chunkCount += SubPages[i].UnprocessedChunkCount;
                }
            }
            return chunkCount;
        }

        /// <summary>
        /// Same summing rule, applied to ignored chunks.
        /// </summary>
        public override int GetIgnoredChunkCount()
        {
            int chunkCount;

            if (_excludeHeader || _onlinePresence.Header == null)
            {
                chunkCount = IgnoredChunkCount;
            }
            else
            {
                chunkCount = IgnoredChunkCount + _onlinePresence.Header.GetIgnoredChunkCount();
            }
            if (SubPages != null)
            {
                for (int i = 0; i < SubPages.Count; i++)
                {
                    chunkCount += SubPages[i].IgnoredChunkCount;
                }
            }
            return chunkCount;
        }

        /// <summary>
        /// In a normal run it stores the current hour and minute for stateId. While a save game is
        /// being restored, it uses the stored time instead, if neither part is -1, on today's date.
        /// Each timestamp with an id then reuses the remembered time for that id, or records the
        /// chosen time the first time. Example: id "a" first set at 14:05 still shows 14:05 when
        /// updated at 16:30. Timestamps without an id always show the chosen time.
        /// </summary>
        public void UpdateRelativeTimeStamps(long stateId)
        {
            var now = TimeTool.Instance.GetCurrentTime();
            System.DateTime timeStamp = now;

            if (!SaveGameManager.Instance.UpdatingGameFromSaveGame)
            {
                SaveGameManager.Instance.SetDocumentUpdateExecutionTime(stateId, now.Hour, now.Minute);
            }
            else
            {
                var hour = SaveGameManager.Instance.GetDocumentUpdateExecutionHour(stateId);
                var minute = SaveGameManager.Instance.GetDocumentUpdateExecutionMinute(stateId);
                if (hour != -1 && minute != -1)
                {
                    timeStamp = new System.DateTime(now.Year, now.Month, now.Day, hour, minute, 0);
                }
            }

            var timeStampMemory = GetStampMemoryFromBaseWebsite();
            if (timeStampMemory == null)
            {
                // When the base document is not found, a fresh dictionary is used and then
                // discarded, so nothing is remembered across calls.
                timeStampMemory = new Dictionary<string, TimeInfo>();
            }

            for (int i = 0; i < RelativeTimestamps.Length; i++)
            {
                var timeStampToUse = timeStamp;

                var relativeTimestamp = RelativeTimestamps[i];

                if (!string.IsNullOrEmpty(relativeTimestamp.Id))
                {
                    TimeInfo timeInfo;
                    if (timeStampMemory.TryGetValue(relativeTimestamp.Id, out timeInfo))
                    {
                        timeStampToUse = new System.DateTime(now.Year, now.Month, now.Day, timeInfo.Hour, timeInfo.Minute, 0);
                    }
                    else
                    {
                        timeInfo = new TimeInfo();
                        timeInfo.Hour = timeStampToUse.Hour;
                        timeInfo.Minute = timeStampToUse.Minute;

                        timeStampMemory.Add(relativeTimestamp.Id, timeInfo);
                    }
                }

                RelativeTimestamps[i].UpdateTimeStampText(timeStampToUse);
            }
        }

        /// <summary>
        /// Pages with no base ids keep their own memory. Otherwise the memory of the document for
        /// the first base id is shared, or null when that document is not found.
        /// </summary>
        private Dictionary<string, TimeInfo> GetStampMemoryFromBaseWebsite()
        {
            if (AllBaseIds == null)
            {
                return _timeStampMemory;
            }

            if (AllBaseIds.Count == 0)
            {
                return _timeStampMemory;
            }

            var baseWebsite = Cosmos.GetInstance().GetDocument(AllBaseIds[0], true);
            if (baseWebsite == null)
            {
                return null;
            }

            var website = (baseWebsite as Website);
            return website._timeStampMemory;
        }

        /// <summary>
        /// Unload all Asset Bundles.
        /// </summary>
        public static void UnloadAllAssetBundles()
        {
            // Keys and values are copied before removing, because changing a Dictionary while
            // enumerating it throws. Index i pairs them because a Dictionary lists Keys and Values
            // in the same order.
            var keys = _assetBundles.Keys.ToList();
            var bundles = _assetBundles.Values.ToList();
            for (int i = 0; i < bundles.Count; i++)
            {
                bundles[i].Unload(true);
                _assetBundles.Remove(keys[i]);
            }
        }
    }
}
