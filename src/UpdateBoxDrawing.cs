/*
 * Draws highlight boxes behind a dragable span of TextMeshPro text, one box per text line covered
 * by UpdateDrag's start and end character indexes. OnEnable checks that a non-empty, draggable
 * range exists (removing this component otherwise), forces a canvas update and starts a coroutine
 * that waits a frame before reading the text layout. Each box is padded, sized and placed just
 * before this text among its siblings, then registered with UpdateDrag; all boxes are finally
 * cross-connected so each knows the others' graphics.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using TransformExtension;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;




public class UpdateBoxDrawing : MonoBehaviour {


    public UpdateDrag UpdateDrag;
	public bool ShowWhenDrawn;

	public bool DrawLowBoxes;
	public bool IsInfluencerUpdate;

	void OnEnable()
	{

		DrawBoxes();


	}
    /// <summary>
    /// Returns the first line whose last visible character is at or after index, or -1 after
    /// logging an error.
    /// </summary>
    int GetLineIndex(TMP_TextInfo textInfo, int index)
    {
        for (int i = 0; i <= textInfo.lineCount; i++)
        {
            TMP_LineInfo line = textInfo.lineInfo[i];
            if (index <= line.lastVisibleCharacterIndex)
            {
                return i;
            }
        }
        Debug.LogError("GetLineIndex: index " + index + " not found within text '" + textInfo.textComponent.text + "'.");
        return -1;
    }

    IEnumerator DrawBoxesDelayed()
    {
        // Waits one frame so the TextMeshPro layout read below is up to date.
        yield return null;
        TextMeshProUGUI text = gameObject.GetComponent<TextMeshProUGUI>();
        TMP_TextInfo textInfo = text.textInfo;
        TMP_CharacterInfo[] charInfo = textInfo.characterInfo;
        Transform thisTransform = gameObject.GetComponent<Transform>();

        List<UpdateDragBox> boxes = new List<UpdateDragBox>();

        // && binds tighter than ||: boxes are shown either for an influencer upload while the
        // influencer drop is visible, or for a normal upload while any drop is visible.
        bool enableDrawnBoxes = UpdateDrop.IsInfluencerDropVisible() && UpdateDrag.IsInfluencerUpload || UpdateDrop.IsAnyDropVisible() && !UpdateDrag.IsInfluencerUpload;

        int firstLine = GetLineIndex(textInfo, this.UpdateDrag.DragTextStartIndex);
        int lastLine = GetLineIndex(textInfo, this.UpdateDrag.DragTextEndIndex);
        for (int i = firstLine; i <= lastLine; i++)
        {
            TMP_LineInfo lineInfo = textInfo.lineInfo[i];
            int firstChar = (i == firstLine) ? UpdateDrag.DragTextStartIndex : lineInfo.firstVisibleCharacterIndex;
            int lastChar = (i == lastLine) ? UpdateDrag.DragTextEndIndex : lineInfo.lastVisibleCharacterIndex;

            //BottomLeft
            Vector3 bl = thisTransform.TransformPoint(charInfo[firstChar].bottomLeft.x, lineInfo.descender, 0f);
            Vector3 tl = thisTransform.TransformPoint(charInfo[firstChar].topLeft.x, lineInfo.ascender, 0f);
            Vector3 br = thisTransform.TransformPoint(charInfo[lastChar].bottomRight.x, lineInfo.descender, 0f);

            // Low boxes get 3.75 units above and 2.5 below; the others get 5 both ways, and every
            // box widens by 2 on each side.
            if (DrawLowBoxes)
            {
                if (i == 0)
                {
                    tl = new Vector3(tl.x - 2f, tl.y + (1.5f + 2.25f), tl.z);
                    bl = new Vector3(bl.x - 2f, bl.y - (1.0f + 1.5f), bl.z);
                    br = new Vector3(br.x + 2f, br.y - (1.0f + 1.5f), br.z);

                }
                else {

					tl = new Vector3(tl.x - 2f, tl.y + (1.5f + 2.25f), tl.z);
					bl = new Vector3(bl.x - 2f, bl.y - (1.0f + 1.5f), bl.z);
					br = new Vector3(br.x + 2f, br.y - (1.0f + 1.5f), br.z);
                }

            }
            else
            {
                tl = new Vector3(tl.x - 2f, tl.y + (2.5f + 2.5f), tl.z);
                bl = new Vector3(bl.x - 2f, bl.y - (2.5f + 2.5f), bl.z);
                br = new Vector3(br.x + 2f, br.y - (2.5f + 2.5f), br.z);

            }




            GameObject box;
            if (IsInfluencerUpdate)
            {
                box = Instantiate(ContentImportPrefabsIgnorance.Instance.InfluencerUpdateBoxPrefab);

            }
            else {
                box = Instantiate(ContentImportPrefabsIgnorance.Instance.UpdateBoxPrefab);

            }

            RectTransform rectTrans = box.transform as RectTransform;
            UpdateDragBox dragBox = box.GetComponent<UpdateDragBox>();

            boxes.Add(dragBox);

            // Placed as the sibling before this text, so the box renders behind it.
            ChunkBoxDrawing.ReparentAsPredecessorSibling(rectTrans, this.transform);

            Vector2 size = new Vector2(br.x - bl.x, tl.y - bl.y);
            // Size is multiplied by the prefab's local scale before that scale is reset to one
            // below.
            rectTrans.SetSize(new Vector2(size.x * rectTrans.localScale.x, size.y * rectTrans.localScale.y));

            float newY = bl.y + size.y;
            if (DrawLowBoxes)
            {
                if (i == 0)
                {
                    newY = newY + 1.25f;
                }
                else {
					newY = newY - 2.5f;
                }
            }

            Vector2 position = new Vector3(bl.x, newY);
            rectTrans.position = position;

            // Position is set in world space, then local z is zeroed so the box stays flat with
            // its sibling.
            rectTrans.localPosition = new Vector3(rectTrans.localPosition.x, rectTrans.localPosition.y, 0);
            rectTrans.localScale = Vector3.one;

            if (this.UpdateDrag != null)
            {
                dragBox.UpdateDrag = UpdateDrag;
                // UpdateDrag returns the index under which it stored the box.
                dragBox.BoxIndex = UpdateDrag.AddBackgroundBox(dragBox);
            }

            if (enableDrawnBoxes)
            {
                box.SetActive(true);
            }

        }

        CrossConnectBoxes(boxes);
        if (UpdateDrag != null)
        {
            if(ShowWhenDrawn)
                UpdateDrag.ShowBackgroundBoxes(true, false);

        }
        yield return null;

    }

    void DrawBoxes()
    {

        // Destroy(this) removes only this component, leaving the text object in place.
        if (UpdateDrag == null || !UpdateDrag.CanBeDragged || UpdateDrag.DragTextStartIndex == UpdateDrag.DragTextEndIndex)
        {
            Debug.LogWarning("No update boxes to be drawn, aborting drawing.");
            Destroy(this);
            return;
        } 

        // Refreshes layout now, so the delayed read in the coroutine does not see stale character
        // positions.
        Canvas.ForceUpdateCanvases();
        
        StartCoroutine(DrawBoxesDelayed());

        return;

    }

    /// <summary>
    /// Makes sure each box knows of all the others so it can signal them if the mouse is dragged over it
    /// </summary>
    public static void CrossConnectBoxes(List<UpdateDragBox> boxes)
    {
        // Each box is cleared first, then linked to every other box's targetGraphic; with 3 boxes
        // each gets 2 links, 6 in all.
        int n = boxes.Count;

        for (int i = 0; i < n; i++)
        {
            boxes[i].ClearGraphics();

            for (int j = 0; j < n; j++)
            {
                if (i != j)
                {
                    boxes[i].AddGraphic(boxes[j].targetGraphic);
                }
            }
        }
    }
}
