/*
 * Image version of a data chunk. Its rect and bounds are the image's own RectTransform, and
 * hovering it shows the data-chunk cursor. Its colours are drawn by an Outline that it adds itself
 * on first use. Discovery adds an ImageDiscoveryAnimation sized to the image. The open-in-tool
 * animation shows the highlighted colour for TIME_TO_DISCOVER seconds, then the normal colour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Data chunk on an image; an outline shows the chunk's colours once it is unlocked and
/// discovered.
/// </summary>
public class ImageDataChunk : DataChunk
{
    private Outline _outline;

    public override List<ChunkFlashAnimation> GetFlashAnimator()
    {
        // Builds a new list on each call from every ChunkFlashAnimation on this GameObject.
        return new List<ChunkFlashAnimation>(GetComponents<ChunkFlashAnimation>());
    }

    public override RectTransform GetChunkRect()
    {
        return transform as RectTransform;
    }

    public override Vector2[] GetChunkBounds()
    {
        return TextDataChunk.GetBounds(GetChunkRect());
    }

    public override void Highlight(bool b)
    {
        ColorBlock colors = GetColorBlock();
        ChunkOutline.effectColor = b ? colors.highlightedColor : colors.normalColor;
    }

    public override void UpdateColors(bool force = false)
    {
        // Colours are rebuilt only after they were marked dirty, or when force is true; the flag
        // is cleared before the work.
        if (!_colorsDirty && !force)
        {
            return;
        }
        _colorsDirty = false;

        ChunkOutline.effectColor = GetColorBlock().normalColor;
        // The colour is set even while the outline stays hidden; it shows only once the chunk is
        // both unlocked and discovered.
        ChunkOutline.enabled = _chunkUIUnlocked && WasDiscovered;
    }

    /// <summary>
    /// Its own outline, apart from the one of an image link.
    /// </summary>
    private Outline ChunkOutline
    {
        get
        {
            if (_outline == null)
            {
                // Added on first access and kept in the field, so later calls reuse the same
                // outline.
                _outline = gameObject.AddComponent<Outline>();
            }
            return _outline;
        }
    }

    protected override bool IsChunkHovered()
    {
        return _isHoveringTextOrImageArea;
    }

    protected override bool IsThereAnotherUnlockedChunkUI()
    {
        // Several chunks can sit on one image; GetComponents also returns this chunk, which is
        // skipped.
        foreach (DataChunk chunk in GetComponents<DataChunk>())
        {
            if (chunk != this && chunk._chunkUIUnlocked)
            {
                return true;
            }
        }
        return false;
    }

    protected override void PointerEnterEvent(PointerEventData eventData)
    {
        // Uses the default ignoreWhileDragging, so the cursor keeps its drag image while a drag
        // runs.
        CursorController.GetInstance().ShowCursor(CursorController.CursorEvent.DataChunkHovered);
    }

    protected override void PointerExitEvent(PointerEventData eventData)
    {
        CursorController.GetInstance().ShowCursor(CursorController.CursorEvent.Normal);
    }

    protected override void ShowDiscoveryAnimation()
    {
        gameObject.AddComponent<ImageDiscoveryAnimation>().LaunchAnimation(GetChunkRect().sizeDelta);
    }

    protected override IEnumerator ShowOpenInToolAnimation()
    {
        Highlight(true);
        yield return new WaitForSeconds(TIME_TO_DISCOVER);
        // Sets the normal colour, not the colour the outline had before.
        Highlight(false);
    }
}
