/*
 * Base behaviour for a bookmark entry. Its button click goes to the subclass's
 * SaveBookmarkAsVisited. An outline is shown while the entry is new, and status images mark
 * ignored, unprocessed and undiscovered chunks and a search field. The three chunk-image setters
 * return early while the current flow runs in fast-forward mode, so those images keep their last
 * state. The undiscovered vertical line is shown when either the undiscovered image or the search
 * field image is enabled, and both of those setters recompute it.
 */
using Orwell.Applications;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public abstract class Bookmark : MonoBehaviour
{
    protected static readonly Color BACKGROUND_IMAGE_COLOR_NOT_NEW = Color.white;

    public Color _fontColorNotNew;
    public Color _incomingOutcomingIconColorNotNew;

    public Image _ignoredChunkImage;
    public Image _unprocessedChunkImage;
    public Image _undiscoveredChunkImage;
    public Image _encryptedDocumentImage;
    public Image _searchFieldImage;
    public Image _undiscoveredVerticalLine;

    public Image _newBookmarkOutline;

    public DocumentImageButtonLink _link;

    public Button _button;
    public ReaderBookmarkData _bdata;

    /// <summary>
    /// If no Button is assigned in the inspector, the first Button on this object or its children
    /// is used. The click listener is the subclass's override of SaveBookmarkAsVisited.
    /// </summary>
    private void Awake()
    {
        if(_button == null)
        {
            _button = GetComponentInChildren<Button>();
        }
        _button.onClick.AddListener(SaveBookmarkAsVisited);
    }

    protected abstract void SaveBookmarkAsVisited();

    public virtual void MarkAsUpToDate(bool upToDate)
    {
        // The outline marks a new entry: passing false shows it and passing true hides it.
        _newBookmarkOutline.enabled = !upToDate;
    }

    public virtual void ShowIgnoredChunkImage(bool visible)
    {
        if(FlowFSMController.GetInstance().GetCurrentFlowOptions()._fastForwardMode)
        {
            return;
        }
        _ignoredChunkImage.enabled = visible;
    }

    public virtual void ShowUnprocessedChunkImage(bool visible)
    {
        if(FlowFSMController.GetInstance().GetCurrentFlowOptions()._fastForwardMode)
        {
            return;
        }
        _unprocessedChunkImage.enabled = visible;
    }

    public virtual void ShowUndiscoveredChunkImage(bool visible)
    {
        if (FlowFSMController.GetInstance().GetCurrentFlowOptions()._fastForwardMode)
        {
            return;
        }
        _undiscoveredChunkImage.enabled = visible;
        // The search field image may be unassigned here, in which case the line follows the
        // undiscovered image alone.
        _undiscoveredVerticalLine.enabled = _undiscoveredChunkImage.enabled || ((_searchFieldImage != null) && _searchFieldImage.enabled);
    }

    public void ShowSearchFieldImage(bool visible)
    {
        _searchFieldImage.enabled = visible;
        // Unlike the chunk setters, this one ignores fast-forward mode and expects
        // _searchFieldImage to be assigned.
        _undiscoveredVerticalLine.enabled = _searchFieldImage.enabled || _undiscoveredChunkImage.enabled;
    }
}
