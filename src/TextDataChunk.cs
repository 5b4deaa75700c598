using System.Collections;
using System.Collections.Generic;
using Orwell.Applications;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Data chunk marked by the TMP link of its id in the text of its object. Its boxes (one per line,
/// drawn by ChunkBoxDrawing) show the chunk's colours once it is unlocked and discovered.
/// </summary>
public class TextDataChunk : DataChunk
{
    public List<Selectable> BackgroundButtons = new List<Selectable>();

    /// <summary>
    /// The hash TMP gives the link of this id (linkInfo.hashCode).
    /// </summary>
    public int IdHash
    {
        get { return TMP_TextUtilities.GetSimpleHashCode(Id); }
    }

    private TextMeshProUGUI Text
    {
        get { return GetComponent<TextMeshProUGUI>(); }
    }

    /// <summary>
    /// The boxes drawn before are hidden until the chunk is unlocked and discovered.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        UpdateColors(true);
    }

    public void SetInitialColors()
    {
        UpdateColors(true);
    }

    public override List<ChunkFlashAnimation> GetFlashAnimator()
    {
        return BackgroundButtons.ConvertAll(box => box.GetComponent<ChunkFlashAnimation>());
    }

    public override RectTransform GetChunkRect()
    {
        return BackgroundButtons.Count > 0 ? BackgroundButtons[0].transform as RectTransform : transform as RectTransform;
    }

    /// <summary>
    /// Four corners per box (line): top-left, top-right, bottom-right, bottom-left.
    /// </summary>
    public override Vector2[] GetChunkBounds()
    {
        List<Vector2> bounds = new List<Vector2>();
        foreach (Selectable box in BackgroundButtons)
        {
            bounds.AddRange(GetBounds(box.transform as RectTransform));
        }
        return bounds.ToArray();
    }

    /// <summary>
    /// Screen corners of a rect (top-left, top-right, bottom-right, bottom-left), its size scaled
    /// by the tooltip scale factors.
    /// </summary>
    public static Vector2[] GetBounds(RectTransform rt)
    {
        float width = rt.sizeDelta.x * ToolTip.Instance.currentXScaleFactor;
        float height = rt.sizeDelta.y * ToolTip.Instance.currentYScaleFactor;
        Vector2 tl = new Vector2(rt.position.x - rt.pivot.x * width, rt.position.y + (1f - rt.pivot.y) * height);
        return new Vector2[] { tl, new Vector2(tl.x + width, tl.y), new Vector2(tl.x + width, tl.y - height), new Vector2(tl.x, tl.y - height) };
    }

    public override void Highlight(bool b)
    {
        foreach (Selectable box in BackgroundButtons)
        {
            box.targetGraphic.CrossFadeColor(b ? box.colors.highlightedColor : box.colors.normalColor, DISCOVERY_ANIMATION_TIME, true, true);
        }
    }

    /// <summary>
    /// Boxes are shown only for an unlocked, discovered chunk; an ignored chunk's text is greyed.
    /// </summary>
    public override void UpdateColors(bool force = false)
    {
        if (!_colorsDirty && !force)
        {
            return;
        }
        _colorsDirty = false;

        ColorBlock colors = GetColorBlock();
        foreach (Selectable box in BackgroundButtons)
        {
            box.colors = colors;
            box.gameObject.SetActive(_chunkUIUnlocked && WasDiscovered);
        }
        TextLink.SetLinkColor(Text, Id, IsIgnored ? IGNORE_COLOR_HEX : NORMAL_COLOR_HEX);
    }

    /// <summary>
    /// Several chunks of one text get the pointer events of the whole text, so the pointer must be
    /// on this chunk's link.
    /// </summary>
    protected override bool IsChunkHovered()
    {
        if (!_isHoveringTextOrImageArea)
        {
            return false;
        }
        int link = Orwell_TextUtilities.FindIntersectingLink(Text, Input.mousePosition, Camera.main);
        return link != -1 && Text.textInfo.linkInfo[link].GetLinkID() == Id;
    }

    protected override bool IsThereAnotherUnlockedChunkUI()
    {
        foreach (DataChunk chunk in GetComponents<DataChunk>())
        {
            if (chunk != this && chunk._chunkUIUnlocked)
            {
                return true;
            }
        }
        return false;
    }

    protected override void PointerExitEvent(PointerEventData eventData)
    {
        CursorController.GetInstance().ShowCursor(CursorController.CursorEvent.Normal);
    }

    /// <summary>
    /// The boxes grow from zero width in the highlight colour; the animation resets the colour.
    /// </summary>
    protected override void ShowDiscoveryAnimation()
    {
        foreach (Selectable box in BackgroundButtons)
        {
            ChunkBoxDiscoveryAnimation animation = box.gameObject.AddComponent<ChunkBoxDiscoveryAnimation>();
            animation.Chunk = this;
            animation.LaunchAnimation();

            ColorBlock colors = box.colors;
            colors.normalColor = colors.highlightedColor;
            box.colors = colors;
        }
    }

    protected override IEnumerator ShowOpenInToolAnimation()
    {
        Highlight(true);
        yield return new WaitForSeconds(TIME_TO_DISCOVER);
        Highlight(false);
    }
}
