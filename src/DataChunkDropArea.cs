/*
 * Turns a UI Image into a drop target for dragged data chunks. The Image is transparent until a
 * drag is under way. It takes the hover color only while ApplicationManager.DragChunkTool reports
 * a dragged chunk. On a drop it clears its tint and hands that chunk to _dataChunkHandler through
 * SendMessage. HighlightArea lets other code show the drag-time color.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Orwell.Applications;

    [RequireComponent(typeof(Image))]
    public class DataChunkDropArea : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public Color _highlightWhileDraggingColor;
        public Color _hoverColor;

        private Image _image;

        [SerializeField]
        [Header("Handler for 'OnDataChunkDrop' sendmessages")]
        public MonoBehaviour _dataChunkHandler;

        private void Awake()
        {
            _image = GetComponent<Image>();
            // Start fully transparent so the area is invisible until a drag highlights it.
            _image.color = Color.clear;             
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Pointer movement is ignored unless a chunk is being dragged.
            if (ApplicationManager.DragChunkTool.DataChunkDragged == null)
            {
                return;
            }

            _image.color = _hoverColor;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (ApplicationManager.DragChunkTool.DataChunkDragged == null)
            {
                return;
            }

            // Leaving sets the area clear, not back to the highlight color, even if
            // HighlightArea(true) had been called.
            _image.color = Color.clear;
        }

        public void HighlightArea(bool b)
        {
            if (b)
            {
                _image.color = _highlightWhileDraggingColor;
            }
            else
            {
                _image.color = Color.clear;
            }
        }

        private bool IsCorrectDropArea(DragChunkTool dragTool)
        {
            if (dragTool == null)
            {                
                return false;
            }
          
            return true;            
        }

        /* runs whenever a data chunk is dropped.*/
        public void OnDrop(PointerEventData eventData)
        {
            DataChunk draggedChunk = ApplicationManager.DragChunkTool.DataChunkDragged;

            // The tint is cleared before the null check, so it is removed even when nothing was
            // dropped.
            _image.color = Color.clear;

            if (draggedChunk == null)
            {
                Debug.LogWarning("draggedChunk is null.");
                return;
            }            

            // SendMessage calls every method named OnDataChunkDrop on the handler's GameObject; by
            // default Unity logs an error if none exists.
            _dataChunkHandler.SendMessage("OnDataChunkDrop", draggedChunk);
        }
    }
