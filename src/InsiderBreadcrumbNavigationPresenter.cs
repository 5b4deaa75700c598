/*
 * Draws a breadcrumb bar for a document. It clears the previous bar, adds a clickable label and an
 * arrow for each ancestor taken from the static navigation map, then adds a label for the document
 * itself, and tints the background. Each label links to its document's id.
 */
using Orwell.Applications;
using Orwell.Documents;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class InsiderBreadcrumbNavigationPresenter : MonoBehaviour
{
    public GameObject _breadcrumbLabelPrefab;
    public GameObject _breadcrumbArrowPrefab;
    public Transform _breadcrumbParent;
    public DocumentImageButtonLink _returnToDesktopButton;
    public Image _background;

    public void Clear()
    {
        foreach (Transform child in this._breadcrumbParent)
        {
            Destroy(child.gameObject);
        }
    }

    public void ShowBreadcrumpNavigation(InsiderDocument document, Color color, bool showReturnToDesktopButton)
    {
        // Each call instantiates a full new set of labels, so clearing first keeps old ones from
        // piling up.
        Clear();
        CreateBreadcrumbNavigation(document, color);
        ShowReturnToDesktopButton(showReturnToDesktopButton);
    }

    public void SetReturnToDesktopButton(string documentId)
    {
        _returnToDesktopButton._documentLinkId = documentId;
    }

    public void ShowReturnToDesktopButton(bool show)
    {
        _returnToDesktopButton.gameObject.SetActive(show);
    }

    private void CreateBreadcrumbNavigation(InsiderDocument document, Color color)
    {
        var path = InsiderBreadcrumbNavigation.GetPathToDocument(document._id);
        // Ancestors come root first, so the path [A, B] for C gives A > B > C, with no arrow after
        // C.
        for (int i = 0; i < path.Count; ++i)
        {
            AddBreadcrumb(path[i]);
            AddArrow(color);
        }
        AddBreadcrumb(document);
        _background.color = color;
    }

    private void AddArrow(Color color)
    {
        GameObject arrow = Instantiate<GameObject>(this._breadcrumbArrowPrefab);
        // SetParent keeps world scale by default, so local scale is reset to show the prefab at
        // its own size under the bar.
        arrow.transform.SetParent(this._breadcrumbParent);
        arrow.transform.localScale = Vector3.one;
        Image arrowImage = arrow.GetComponent<Image>();
        // Arrows use the bar color brightened 2.6 times, with full alpha: a red of 0.2 becomes
        // 0.52.
        arrowImage.color = new Color(color.r * 2.6f, color.g * 2.6f, color.b * 2.6f);
    }

    private void AddBreadcrumb(InsiderDocument document)
    {
        GameObject breadcrumb = Instantiate<GameObject>(this._breadcrumbLabelPrefab);
        breadcrumb.transform.SetParent(this._breadcrumbParent);
        breadcrumb.transform.localScale = Vector3.one;
        TextMeshProUGUI text = breadcrumb.GetComponent<TextMeshProUGUI>();
        text.text = document.DisplayName;
        DocumentImageButtonLink link = breadcrumb.GetComponent<DocumentImageButtonLink>();
        link._documentLinkId = document._id;
    }
}
