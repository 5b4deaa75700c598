/*
 * Shows left and right arrows for stepping between documents of one type. From the current index,
 * each arrow's link gets the ID of the neighbouring document and the outlines take the device
 * theme colour. All arrows are hidden when there is no neighbour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Orwell.Applications.Presenter {

    /// <summary>
    /// Shows navigation arrows to browse different documents of the same type. 
    /// </summary>
    public class DocumentArrowNavigation : MonoBehaviour {

        public Image _documentButtonOutlineLeft;
        public Image _documentButtonOutlineRight;
        public Button _documentButtonLeft;
        public Button _documentButtonRight;
        public DocumentImageButtonLink _documentButtonLinkLeft;
        public DocumentImageButtonLink _documentButtonLinkRight;

        public void ShowDocumentNavigationArrows(int index, List<Orwell.Documents.Document> documentsOfSameType, Color deviceThemeColor) {

            var hasLeftDocument = index > 0;

            // For index 0 of 3 documents, both arrows show, left is disabled and right links to
            // document 1; with one or zero documents both flags are false and every arrow is
            // hidden.
            var hasRightDocument = index < documentsOfSameType.Count -1;

            var showArrows = hasRightDocument || hasLeftDocument;
            
            _documentButtonOutlineLeft.gameObject.SetActive(showArrows);
            _documentButtonLeft.gameObject.SetActive(showArrows);
            _documentButtonOutlineRight.gameObject.SetActive(showArrows);
            _documentButtonRight.gameObject.SetActive(showArrows);
            
            if(!showArrows) {
                // no arrows means only one or zero documents - no nav arrows needed
                return;
            }


            // Both arrows show when either neighbour exists; an arrow with no neighbour stays
            // visible but cannot be clicked.
            _documentButtonLeft.interactable = hasLeftDocument;
            _documentButtonRight.interactable = hasRightDocument;

            if(hasLeftDocument) {
                _documentButtonLinkLeft._documentLinkId = documentsOfSameType[index-1]._id;
            }
            if(hasRightDocument) {
                _documentButtonLinkRight._documentLinkId = documentsOfSameType[index+1]._id;
            }


            _documentButtonOutlineLeft.color = deviceThemeColor;
            _documentButtonOutlineRight.color = deviceThemeColor;

        }

        public void HideDocumentNavigationArrows() {
            _documentButtonOutlineLeft.gameObject.SetActive(false);
            _documentButtonLeft.gameObject.SetActive(false);
            _documentButtonOutlineRight.gameObject.SetActive(false);
            _documentButtonRight.gameObject.SetActive(false);
        }
    }
}
