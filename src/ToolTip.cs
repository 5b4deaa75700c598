/*
 * Tooltip shared through a static instance that fills its text from several lines, sizes its
 * background to the text layout, and places its parent near a chunk's corner points. It flips
 * above the chunk when it would leave the bottom of the screen and shifts left when it would pass
 * the right edge. SetTooltip runs these steps in order: activate, clear, set text, force layout,
 * size, position. Local sizes are turned into screen units with the root canvas scale, read in
 * Awake and again in LayoutInit. It can also attach ChunkTextLink components to the text,
 * replacing the previous set each time.
 */
using System.Collections.Generic;
using Orwell.Applications;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class ToolTip : MonoBehaviour {

    public int horizontalPadding;
    public int verticalPadding;
    public TextMeshProUGUI thisText;

    public LayoutGroup hlG;
    public RectTransform bgImage;
    private int canvasMode = 0; //0 if is Screen Space Overlay, 1 if is Screen Space Camera

    public float _tooltipDisplacementY;
    public Vector3 lowerLeft;

    public Button _toggleIgnoreButton;

    public float currentYScaleFactor;
    public float currentXScaleFactor;
    private CanvasScaler _canvasScaler;

    public float defaultYOffset;
    public float defaultXOffset;

    public float tooltipRealHeight;
    public float tooltipRealWidth;

    private static ToolTip _instance;

    public static ToolTip Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ToolTip>();
            }
            return _instance;
        }
    }

    private List<ChunkTextLink> _dataChunkLinks;

    private List<ChunkTextLink> DataChunkLinks
    {
        get { return _dataChunkLinks ?? (_dataChunkLinks = new List<ChunkTextLink>()); }
    }

    /// <summary>
    /// The parent ends up inactive once initialised, so the tooltip stays hidden until SetTooltip
    /// activates it.
    /// </summary>
    void Start () {
        HideTooltipVisibility();
        // This takes it out of the hiearchy once the tool tip is already initialised from the start.
        transform.parent.gameObject.SetActive(false);
    }

    void Awake()
    {
        _instance = this;
        // The scale of the root's CanvasScaler transform provides the factors used to convert
        // local sizes to screen units.
        _canvasScaler = transform.root.GetComponent<CanvasScaler>();
        GetCurrentCanvasScaling();
    }

    private void GetCurrentCanvasScaling()
    {
        currentXScaleFactor = _canvasScaler.transform.localScale.x;
        currentYScaleFactor = _canvasScaler.transform.localScale.y;
    }

    public void SetHorizontalLayoutGroup(LayoutGroup newLayoutGroup)
    {
        hlG = newLayoutGroup;
        bgImage = newLayoutGroup.transform as RectTransform;
    }

    public bool SetTooltip(Vector2[] chunkRectPoints, string[] texts)
    {
        // The parent is activated first so the text and layout group can compute sizes.
        transform.parent.gameObject.SetActive(true);

        NewTooltip();

        string finalText = string.Empty;
        int j = 0;
        // Lines are joined with newlines and no trailing one, for example ["a", "b"] gives "a\nb";
        // an empty array gives empty text.
        foreach (var text in texts)
        {
            if (j == 0)
            {
                finalText += text;
            }
            else
            {
                finalText += "\n" + text;
            }

            j++;
        }

        thisText.text = finalText;

        // modifica lo que hace el layout group (updatea lo que ocupa el rectTransform padre
        // para que ocupe lo mismo)
        thisText.ForceMeshUpdate();
   
        Canvas.ForceUpdateCanvases();
        LayoutInit();

        // Returns true when the tooltip was moved above the chunk.
        return OnScreenSpaceCamera(chunkRectPoints);
    }

    public void SetChunkIgnoreToggle(bool canBeToggled, UnityAction chunkIgnoreToggleAction)
    {
    }

    public void SetChunkIgnoreToggleActive(bool isActive)
    {
    }

    public void SetChunkLinks(List<ChunkInfoWindowToolPresenter.ChunkLinkOccurrence> chunks)
    {
        RemoveOldChunkLinks();
        
        foreach (ChunkInfoWindowToolPresenter.ChunkLinkOccurrence linkOccurrence in chunks)
        {
            // Each occurrence adds its own link component to the text object, keyed by the chunk's
            // Id combined with the occurrence index.
            ChunkTextLink newLink = thisText.gameObject.AddComponent<ChunkTextLink>();
            newLink._chunk = linkOccurrence.Chunk;
            newLink._linkHash = linkOccurrence.Chunk.Id + linkOccurrence.Index;
            
            DataChunkLinks.Add(newLink);
        }
    }

    private void RemoveOldChunkLinks()
    {
        // Going through the property creates the list on first use, so the Clear below has a list
        // to clear.
        foreach (ChunkTextLink chunkTextLink in DataChunkLinks)
        {
            Destroy(chunkTextLink);
        }
        _dataChunkLinks.Clear();
    }

    // For Debugging purposes only
    // Draws the chunkTooltip's position and scale onscreen
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(_newPos, 5f);
    }

    public Vector3 _newPos;
    
    public bool OnScreenSpaceCamera(Vector2[] chunkRectPoints)
    {
        bool revealPointer = false;

        // The anchor is the point four from the end of the array.
        var pointerPos = chunkRectPoints[chunkRectPoints.Length-1-3]; 

        _newPos = pointerPos;

        // A 40-unit scaled margin is kept below the tooltip; if it would cross the screen bottom,
        // the tooltip moves up by its height, the chunk height and the margin.
        if (pointerPos.y - tooltipRealHeight - 40 * currentYScaleFactor < 0)
        {
            float realChunkHeigt = chunkRectPoints[1].y - chunkRectPoints[chunkRectPoints.Length-1-3].y;

            pointerPos.y += tooltipRealHeight + realChunkHeigt + 40 * currentYScaleFactor;
            revealPointer = true;
        }

        if (pointerPos.x + tooltipRealWidth > Screen.width)
        {
            // For example x 1800 with width 300 on a 1920-pixel screen overflows by 180, so x
            // becomes 1620. Only the right edge is checked.
            float xOffOfBounds = pointerPos.x + tooltipRealWidth - Screen.width; 

            pointerPos.x -= xOffOfBounds;
        }

        transform.parent.transform.position = pointerPos;

        transform.parent.gameObject.SetActive(true);

        return revealPointer;
    }

    public void HideTooltip()
    {
        // Unity's overloaded equality makes this false once the component is destroyed, so a late
        // call does not touch a destroyed transform.
        if (this != null)
        {
            transform.parent.gameObject.SetActive(false);
            HideTooltipVisibility();
        }
    }

    private void LayoutInit()
    {
        GetCurrentCanvasScaling();

        // For example a preferred 200 by 50 with padding 20 and 10 and scale 0.5 gives a 220 by 60
        // background, a real size of 110 by 30, and with a centre pivot offsets of 55 and 15.
        bgImage.sizeDelta = new Vector2(hlG.preferredWidth + horizontalPadding, hlG.preferredHeight + verticalPadding);
        defaultYOffset = bgImage.sizeDelta.y * currentYScaleFactor * bgImage.pivot.y;
        defaultXOffset = bgImage.sizeDelta.x * currentXScaleFactor * bgImage.pivot.x;
        tooltipRealHeight = bgImage.sizeDelta.y * currentYScaleFactor;
        tooltipRealWidth = bgImage.sizeDelta.x * currentXScaleFactor;

        ActivateTooltipVisibility();
    }

    private void NewTooltip()
    {
        // clear ToolTip text
        thisText.text = string.Empty;
    }

    public void ActivateTooltipVisibility()
    {
    }

    public void HideTooltipVisibility()
    {
    }
}
