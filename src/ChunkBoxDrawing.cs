/*
 * Draws highlight boxes behind the characters of a TextMeshPro link whose ID marks a data chunk,
 * so the chunk gets a clickable background. DrawChunkBoxes finds the link whose ID equals _chunkId
 * in this object's text, walks its characters and emits one box per visual line. CreateBox places
 * each box as a sibling just before the text and registers its Selectable with the TextDataChunk
 * that matches the link hash. After a successful draw, the first DataChunk under this object is
 * initialised and this component removes itself; on failure it stays attached.
 */
using Orwell.Documents;
using TMPro;
using TransformExtension;
using UnityEngine;
using UnityEngine.UI;

public class ChunkBoxDrawing : MonoBehaviour {

    public string _chunkId;

    private void Awake() {
        var chunk = GetComponent<DataChunk>();
        var chunkId = chunk.Id;

        DrawChunkBoxes();
    }

    public void DrawChunkBoxes() {
        // Layout must be current so that TMP character positions are valid before they are read.
        Canvas.ForceUpdateCanvases();
        var success = CreateBoxesForChunk(_chunkId);
        if (success) {
            // GetComponentsInChildren includes this object itself and inactive children; only the
            // first result is initialised.
            var textDataChunk = GetComponentsInChildren<DataChunk>(true)[0];
            textDataChunk.Initialize();
            // Removing the component keeps a later call from drawing a second set of boxes.
            Destroy(this);
        }
    }

    private System.Collections.IEnumerator DrawChunkBoxesDelayed()
    {
        yield return null;

        DrawChunkBoxes();
    }


    public bool CreateBoxesForChunk(string chunkId) {
        if (chunkId == null) {
            Debug.LogWarning("Can't create chunk box for the following chunk, chunkId == null. Object: " + this);
        }

        var text = gameObject.GetComponent<TextMeshProUGUI>();

        text.ForceMeshUpdate();

        // Null means the text has no link with exactly this ID, for example when imported text has
        // no link info yet.
        var linkInfoNullable = FindLinkInfo(chunkId, text);
        if (linkInfoNullable != null) {
            CreateBoxesForChunk(linkInfoNullable.Value, text);
            return true;
        } else {
            Debug.LogWarningFormat("Can't create chunk box for the following chunk '{0}', it will be created at Start(). This is most likely due to an text import from file and the tmp link info isn't yet set porperly. Object: '{1}'", chunkId, this);
            return false;
        }
    }


    public static bool IsChunk(TMP_LinkInfo linkInfo) {
        // A link counts as a chunk only when its ID starts with the long data chunk token; any
        // other link gets no box.
        return linkInfo.GetLinkID().StartsWith(FileImportTools.DATACHUNK_TOKEN_LONG);
    }

    public static TMP_LinkInfo? FindLinkInfo(string chunkId, TextMeshProUGUI text) {
        // The mesh and canvas are refreshed so that textInfo.linkInfo matches the current text;
        // the first link whose ID equals chunkId exactly is returned.
        text.ForceMeshUpdate();
        Canvas.ForceUpdateCanvases();
        var textInfo = text.textInfo;

        // find link that has fitting id
        for (int i = 0; i < textInfo.linkInfo.Length; i++) {
            if (textInfo.linkInfo[i].GetLinkID() == chunkId) {
                return textInfo.linkInfo[i];
            }
        }
        return null;
    }

    private TextDataChunk FindChunkComponent(TMP_LinkInfo linkInfo) {
        // Matches the TMP hash of the link ID against each TextDataChunk's IdHash on this object;
        // null when none match.
        var chunks = GetComponents<TextDataChunk>();
        foreach(var chunk in chunks) {
            if(chunk.IdHash == linkInfo.hashCode) {
                return chunk;
            }
        }
        return null;
    }

    private void CreateBoxesForChunk(TMP_LinkInfo linkInfo, TextMeshProUGUI text) {
        if (!IsChunk(linkInfo)) {
            return;
        }

        var textTransform = gameObject.GetComponent<Transform>();

        // currently drawing
        bool box = false;
        // bl and tl hold the left corners of the box on the current line, and box tells whether a
        // line box is open.
        Vector3 bl = Vector3.zero;
        Vector3 tl = Vector3.zero;
        Vector3 tr = Vector3.zero;
        Vector3 br = Vector3.zero;

        // These track the line's highest ascender and lowest descender, so a box spans the full
        // line height rather than the height of one glyph.
        var maxLineTop = float.NegativeInfinity; // upper is bigger, so this is max for all lines
        var minLineBottom = float.PositiveInfinity; // lower is smaller, so this is min for all lines

        TMP_CharacterInfo previousCharInfo;

        for (int k = 0; k < linkInfo.linkTextLength; k++) {
            var linkIndex = linkInfo.linkTextfirstCharacterIndex + k;
            var currentCi = text.textInfo.characterInfo[linkIndex];
            // For the first character the "previous" character is the character itself, so the
            // index never falls before the link start.
            var previousCharIndex = k > 0 ? linkIndex - 1 : linkIndex;
            previousCharInfo = text.textInfo.characterInfo[previousCharIndex];

            var lineNumber = currentCi.lineNumber;

            // A character is visible when it is within maxVisibleCharacters and maxVisibleLines
            // and, in Page overflow mode, on the displayed page (pageNumber + 1 is compared with
            // pageToDisplay).
            bool visible = (linkIndex <= text.maxVisibleCharacters && currentCi.lineNumber <= text.maxVisibleLines && !(text.overflowMode == TextOverflowModes.Page && currentCi.pageNumber + 1 != text.pageToDisplay));

            // update maximum line height
            maxLineTop = Mathf.Max(maxLineTop, currentCi.ascender);
            minLineBottom = Mathf.Min(minLineBottom, currentCi.descender);

            // The first visible character of a line opens a box at its left edge; invisible
            // characters still widen the line height above.
            if (!box && visible) {
                box = true;
                bl = new Vector3(currentCi.bottomLeft.x, currentCi.descender, 0);
                tl = new Vector3(currentCi.bottomLeft.x, currentCi.ascender, 0);

                // A one-character link opens and closes its box here; box is reset so that the
                // last-character branch below does not draw it twice.
                if (linkInfo.linkTextLength == 1) {
                    // special case: link has only ONE char

                    box = false;

                    // Corners are converted from the text's local space to world space, which is
                    // the space CreateBox pads and positions in.
                    tl = textTransform.TransformPoint(tl.x, maxLineTop, 0);
                    bl = textTransform.TransformPoint(bl.x, minLineBottom, 0);
                    br = textTransform.TransformPoint(currentCi.topRight.x, minLineBottom, 0);
                    tr = textTransform.TransformPoint(currentCi.topRight.x, maxLineTop, 0);

                    CreateBox(bl, tl, tr, br, linkInfo);

                    Debug.LogWarning("link has only one char!");
                }
            }

            // When the link ends, the open box closes at the current character's right edge; a
            // link that wraps over two lines yields one box from the line break below and one from
            // here.
            if (box && k == linkInfo.linkTextLength - 1) { //last char
                                                           // last character of link
            box = false;

            tl = textTransform.TransformPoint(tl.x, maxLineTop, 0);
            bl = textTransform.TransformPoint(bl.x, minLineBottom, 0);
            br = textTransform.TransformPoint(currentCi.topRight.x, minLineBottom, 0);
            tr = textTransform.TransformPoint(currentCi.topRight.x, maxLineTop, 0);

            CreateBox(bl, tl, tr, br, linkInfo);
            } else if (box && lineNumber != text.textInfo.characterInfo[linkIndex + 1].lineNumber) {
                // last character of link in line
                box = false;

                tl = textTransform.TransformPoint(tl.x, maxLineTop, 0);
                bl = textTransform.TransformPoint(bl.x, minLineBottom, 0);
                br = textTransform.TransformPoint(previousCharInfo.topRight.x, minLineBottom, 0);
                tr = textTransform.TransformPoint(previousCharInfo.topRight.x, maxLineTop, 0);

                CreateBox(bl, tl, tr, br, linkInfo);

                // Reset so that the next line's height is measured only from its own characters.
                maxLineTop = float.NegativeInfinity;
                minLineBottom = float.PositiveInfinity;
            }
        }
    }

    private void CreateBox(Vector3 bl, Vector3 tl, Vector3 tr, Vector3 br, TMP_LinkInfo linkInfo) {
        // Padding depends on the enclosing Document. In a chat with UI scale 2 the top rises by
        // 10, the bottom drops by 6 and the right grows by 10; elsewhere the left moves by -5, the
        // top by +10 and the right by +5. With no Document there is no padding.
        var documentInParent = GetComponentsInParent<Document>(true);

        if (documentInParent != null && documentInParent.Length > 0) {
            if (documentInParent[0] is Chat) {
                // we are inside a chat
                float uiScale = ResolutionManager.Instance.GetCurrentUIScaling();
                float padding = 5.0f * uiScale;
                tl = new Vector3(tl.x, tl.y + padding, tl.z);
                bl = new Vector3(bl.x, bl.y - 3f * uiScale, bl.z);
                br = new Vector3(br.x + padding, br.y - 3f * uiScale, br.z);
            } else {
                tl = new Vector3(tl.x - 5f, tl.y + 10f, tl.z);
                bl = new Vector3(bl.x - 5f, bl.y, bl.z);
                br = new Vector3(br.x + 5f, br.y, br.z);
            }
        }
        

        GameObject chunkBox;
        // Without a matching TextDataChunk no box is made.
        var textDataChunk = FindChunkComponent(linkInfo);
        if(textDataChunk == null) {
            Debug.LogWarning("Cannot create a chunk box on object '" + this.gameObject.name + "' with link text '" + linkInfo.GetLinkText() +
                "' and id '" + linkInfo.GetLinkID() + "'  because there is no chunk component attached.");

            return;
        }

        // A chunk that conflicts with other chunks gets the conflicting prefab; any other chunk
        // gets the normal one.
        if (textDataChunk.HasConflictingDataChunks()) {
            chunkBox = Instantiate(ContentImportPrefabs.Instance._chunkBoxConflicting);
        } else {
            chunkBox = Instantiate(ContentImportPrefabs.Instance._chunkBoxNormal);
        }

        var backgroundButton = chunkBox.GetComponent<Selectable>();
        textDataChunk.BackgroundButtons.Add(backgroundButton);

        var boxRect = chunkBox.transform as RectTransform;

        ReparentAsPredecessorSibling(boxRect, this.transform);

        // Width runs from bl to br and height from bl to tl; the size is scaled by the prefab's
        // localScale before that scale is reset below.
        var size = new Vector2(br.x - bl.x, tl.y - bl.y);
        boxRect.SetSize(new Vector2(size.x * boxRect.localScale.x, size.y * boxRect.localScale.y));

        // With the pivot at the top-left, the position is bl raised by the height; z is then
        // zeroed locally and the scale set to one.
        var position = (Vector2)bl;
        position = new Vector2(position.x, position.y + size.y);
        boxRect.position = position;
        boxRect.localPosition = new Vector3(boxRect.localPosition.x, boxRect.localPosition.y, 0);
        boxRect.localScale = Vector3.one;
    }

    /// <summary>
    /// Setting the box to the sibling's own index pushes the sibling one place later, so the box is
    /// drawn behind the text. Top-left pivot and anchors make position refer to the box's top-left
    /// corner.
    /// </summary>
    public static void ReparentAsPredecessorSibling(RectTransform toReparent, Transform sibling) {
        toReparent.SetParent(sibling.parent);
        toReparent.SetSiblingIndex(sibling.GetSiblingIndex());
        toReparent.pivot = new Vector2(0, 1);
        toReparent.anchorMin = new Vector2(0, 1);
        toReparent.anchorMax = new Vector2(0, 1);
    }

}
