using System.Collections;
using UnityEngine;

namespace Orwell.Applications
{
    /// <summary>
    /// Opens, toggles and closes the info popup of a data chunk, which ChunkInfoWindowToolPresenter
    /// builds. A click opens the popup one frame later, so a drag starting meanwhile can still
    /// cancel the request.
    /// </summary>
    [RequireComponent(typeof(ChunkInfoWindowToolPresenter))]
    public class ChunkInfoWindowTool : MonoBehaviour
    {
        private ChunkInfoWindowToolPresenter _presenter;

        private DataChunk _chunkShown;

        private Coroutine _openRequest;

        private void Awake()
        {
            _presenter = GetComponent<ChunkInfoWindowToolPresenter>();
        }

        /// <summary>
        /// Closes the popup of this chunk if it is open, else opens it.
        /// </summary>
        public void ToggleWindow(DataChunk chunk)
        {
            if (_chunkShown != null && _chunkShown == chunk)
            {
                CloseWindow();
                return;
            }

            StopOpenRequests();
            _openRequest = StartCoroutine(OpenWindowNextFrame(chunk));
        }

        /// <summary>
        /// Rebuilds the open popup, e.g. after its chunk was ignored or restored.
        /// </summary>
        public void ReopenWindow()
        {
            if (_chunkShown != null)
            {
                _presenter.CreateWindow(_chunkShown);
            }
        }

        public void CloseWindow()
        {
            StopOpenRequests();
            if (_chunkShown == null)
            {
                return;
            }

            _presenter.DestroyWindow();
            _chunkShown = null;
            AudioPlayer.PlaySoundForEvent(AudioEvent.SystemDataChunkWindowClose);
        }

        /// <summary>
        /// For scroll views' onValueChanged.
        /// </summary>
        public void CloseWindow(Vector2 scrollPosition)
        {
            CloseWindow();
        }

        public void StopOpenRequests()
        {
            if (_openRequest != null)
            {
                StopCoroutine(_openRequest);
                _openRequest = null;
            }
        }

        private IEnumerator OpenWindowNextFrame(DataChunk chunk)
        {
            yield return null;

            _openRequest = null;
            _presenter.CreateWindow(chunk);
            _chunkShown = chunk;
            AudioPlayer.PlaySoundForEvent(AudioEvent.SystemDataChunkWindowOpen);
        }
    }
}
