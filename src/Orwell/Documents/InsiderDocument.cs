/*
 * Ties a document to its Insider device, reports its chunk and link counts to the Insider app
 * under its BaseId, and fills its picture slots from one bundle per device. LoadImages opens a
 * device's bundle on first use and caches it in a static table that every document of that device
 * shares. Each document loads its own pictures once, and UnloadAllAssetBundles empties the cache
 * for all documents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Orwell.Applications;
using UnityEngine;

namespace Orwell.Documents
{
    /// <summary>
    /// A document on an Insider device. An encrypted document names its decrypted twin; its
    /// pictures come from the bundle of its device.
    /// </summary>
    public class InsiderDocument : Document
    {
        /// <summary>
        /// Each type from InsiderDesktop to InsiderNote has an encrypted counterpart listed later
        /// in the same order; InsiderFolder has none.
        /// </summary>
        public enum InsiderDocumentType
        {
            InsiderFolder,
            InsiderDesktop,
            InsiderDocument,
            InsiderImage,
            InsiderGeo,
            InsiderHistory,
            InsiderMail,
            InsiderContacts,
            InsiderMessage,
            InsiderNote,
            InsiderDesktopEncrypted,
            InsiderDocumentEncrypted,
            InsiderImageEncrypted,
            InsiderGeoEncrypted,
            InsiderHistoryEncrypted,
            InsiderMailEncrypted,
            InsiderContactsEncrypted,
            InsiderMessageEncrypted,
            InsiderNoteEncrypted
        }

        /// <summary>
        /// WasEncrypted: this document was decrypted and is shown as DocumentId, the decrypted
        /// twin. IsDecrypted: this document is such a twin.
        /// </summary>
        [Serializable]
        public class EncryptionInfo
        {
            public bool WasEncrypted;
            public bool IsDecrypted;
            public string DocumentId;
        }

        /// <summary>
        /// Loaded bundles by device id, kept until UnloadAllAssetBundles.
        /// </summary>
        private static Dictionary<string, AssetBundle> _assetBundles = new Dictionary<string, AssetBundle>();

        /// <summary>
        /// Its _id keys the bundle cache and chooses the bundle file to open.
        /// </summary>
        public InsiderDevice _device;

        public InsiderDocumentType InsiderDocType;

        public EncryptionInfo Encryption = new EncryptionInfo();

        public string LastAlternation;

        public Color _backgroundColor;

        public ImageAsset[] _imageAssets;

        private bool _imagesPopulated;

        public InsiderDevice Device
        {
            get { return _device; }
        }

        /// <summary>
        /// Set while the document has a bookmark in the Insider's bookmark tab.
        /// </summary>
        public bool BookmarkInBookmarkTabUnlocked { get; set; }

        protected override void SetDocumentType()
        {
            _documentType = DocumentType.InsiderDocument;
        }

        /// <summary>
        /// InsiderDevice uses this to choose which documents of the same type join a document's tab
        /// list, so an Insider document appears there only while its bookmark is unlocked.
        /// </summary>
        public override bool IsReachableByBookmarks()
        {
            return BookmarkInBookmarkTabUnlocked;
        }

        /// <summary>
        /// The Insider keeps its counts per BaseId; this and the two updates below do nothing when
        /// no Insider app exists.
        /// </summary>
        public override void UpdateUnprocessedChunkCount()
        {
            if (ApplicationManager.Insider != null)
            {
                ApplicationManager.Insider.UpdateUnprocessedChunkCount(BaseId);
            }
        }

        public override void UpdateUndiscoveredChunkAndUnvisitedLinkCount()
        {
            if (ApplicationManager.Insider != null)
            {
                ApplicationManager.Insider.UpdateUndiscoveredChunkAndUnvisitedLinkCount(BaseId);
            }
        }

        public override void UpdateIgnoredChunkCount()
        {
            if (ApplicationManager.Insider != null)
            {
                ApplicationManager.Insider.UpdateIgnoredChunkCount(BaseId);
            }
        }

        public bool HasImagesFromAssetBundle()
        {
            return _imageAssets.Length > 0;
        }

        /// <summary>
        /// Opens the device's bundle once and shows this document's pictures from it.
        /// </summary>
        public IEnumerator LoadImages()
        {
            AssetBundle bundle;
            // The first document of a device to load pictures opens the bundle file
            // asynchronously; later documents of that device reuse the cached bundle.
            if (!_assetBundles.TryGetValue(_device._id, out bundle))
            {
                AssetBundleCreateRequest bundleRequest = AssetBundle.LoadFromFileAsync(Application.dataPath + "/AssetBundles/" + AssetBundleMapper._assetBundleIdentifier + "/" + AssetBundleMapper.GetSymbolicBundleName(_device._id));
                yield return bundleRequest;

                bundle = bundleRequest.assetBundle;
                // On failure nothing is cached, so the next call tries to open the file again, and
                // no pictures are shown.
                if (bundle == null)
                {
                    Debug.LogError("Failed to load AssetBundle!");
                    yield break;
                }
                _assetBundles[_device._id] = bundle;
            }

            // Sprites are requested one at a time, each awaited before it is shown; the flag is
            // set only after the last one, so a coroutine stopped halfway loads them all again on
            // the next call.
            if (!_imagesPopulated)
            {
                for (int i = 0; i < _imageAssets.Length; i++)
                {
                    AssetBundleRequest request = bundle.LoadAssetAsync<Sprite>(_imageAssets[i]._assetName);
                    yield return request;
                    _imageAssets[i].Show(request.asset as Sprite);
                }
                _imagesPopulated = true;
            }
        }

        public static void UnloadAllAssetBundles()
        {
            foreach (AssetBundle bundle in _assetBundles.Values)
            {
                // Unload(true) also destroys the assets loaded from the bundle, so sprites shown
                // from it go as well.
                bundle.Unload(true);
            }
            _assetBundles.Clear();
        }
    }
}
