/*
 * Builds the Reader app's object tree under the desktop and wires its Reader and presenters to it.
 * The root takes Reader first, and the three presenters are then read from the root, so they must
 * be there by that point, because UI adds none of them. The window holds a header and a row of two
 * tabs. The website tab is a vertical scroll view with two overlays, and the bookmark tab holds
 * the list that the bookmark prefabs fill. Last come the desktop icon, the chunk boxes and
 * colours, and Documents.Build.
 */
using System;
using System.Collections.Generic;
using Orwell.Applications;
using Orwell.Applications.Presenter;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Reader app in the game scene: its window with the bookmark tab and the website tab (a scroll view the
/// websites are put into), the history buttons, the desktop icon and the bookmark prefabs; and the websites,
/// persons and data chunks it shows (Documents).
/// </summary>
public static class ReaderSetup
{
    /// <summary>
    /// Width is both the width of each tab and the offset between the two tabs. ViewHeight is the
    /// height of the tab area; the window adds 200 to it, giving 1200.
    /// </summary>
    public const float Width = 1289f, ViewHeight = 1000f;

    public static void Build(Transform desktop)
    {
        var root = UI("Reader", desktop, Width, ViewHeight + 200);
        var reader = root.gameObject.AddComponent<Reader>();
        var tabs = root.GetComponent<SwipeTabbedPresenter>();
        var web = root.GetComponent<WebsitePresenter>();
        var marks = root.GetComponent<WebsiteBookmarkPresenter>();
        reader.IsUnlocked = true;

        var window = tabs._canvas = UI("Window", root, Width, ViewHeight + 200);
        var header = UI("Header", window, Width, 100);
        // Anchors default to the parent's centre, so the header's centre sits at 550. With its
        // height of 100, its top edge lands at 600, which is the top of the 1200-high window.
        header.anchoredPosition = new Vector2(0, ViewHeight / 2 + 50);
        tabs._tabButtons = new List<Button> { Button("BookmarksTab", header), Button("WebsiteTab", header) };
        // Only the bookmarks tab button shows at first. Index 0 is bookmarks and index 1 is
        // website, matching the order of _tabCanvases.
        tabs._tabButtons[1].gameObject.SetActive(false);
        // A 20×20 dot on the bookmarks tab button marks a new bookmark; it starts hidden.
        reader._notificationBookmarkTab = UI("NewBookmark", tabs._tabButtons[0].transform, 20, 20, typeof(Image)).gameObject;
        reader._notificationBookmarkTab.SetActive(false);
        reader._buttonback = Button("Back", header);
        reader._buttonfwd = Button("Forward", header);
        reader._buttonback.onClick.AddListener(reader.historyBk);
        reader._buttonfwd.onClick.AddListener(reader.historyFwd);
        // The address label is 1289 − 400 = 889 wide, which leaves room in the header for the
        // buttons and the counter.
        web._headerWebsiteLabel = UI("Address", header, Width - 400, 50, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();

        // The tabs lie side by side; the presenter swipes them so that the open one is in view.
        var tabRow = UI("Tabs", window, Width, ViewHeight);
        // The row is centred 50 below the window's centre, so with a height of 1000 it spans from
        // −550 to 450.
        tabRow.anchoredPosition = new Vector2(0, -50);
        tabs._tabs = tabRow;
        var bookmarkTab = UI("Bookmarks", tabRow, Width, ViewHeight);
        var websiteTab = UI("Website", tabRow, Width, ViewHeight, typeof(Image), typeof(ScrollRect));
        // The website tab sits one full width to the right, so only the bookmark tab lies inside
        // the window until the presenter swipes the row.
        websiteTab.anchoredPosition = new Vector2(Width, 0);
        tabs._tabCanvases = new List<Transform> { bookmarkTab, websiteTab };

        // Websites are placed straight into the website tab, which serves as both the presenter's
        // canvas and its parent.
        web._canvas = web._websiteParent = websiteTab;
        var view = websiteTab.GetComponent<ScrollRect>();
        view.horizontal = false;
        // The ScrollRect and the tabs presenter share one scrollbar, 20 wide and the full view
        // height.
        view.verticalScrollbar = tabs._scrollbar = UI("Scrollbar", websiteTab, 20, ViewHeight, typeof(Image), typeof(Scrollbar)).GetComponent<Scrollbar>();
        // Both overlays cover the whole website tab. They are added after the scrollbar, so as
        // later siblings they draw over it.
        web._offlineDocumentOverlay = UI("OfflineOverlay", websiteTab, Width, ViewHeight, typeof(OverlayController)).GetComponent<OverlayController>();
        web._noConnectionToOrwellOverlay = UI("NoConnectionOverlay", websiteTab, Width, ViewHeight, typeof(OverlayController)).GetComponent<OverlayController>();

        // The bookmark list is a vertical layout filling the bookmark tab, and the counter text
        // sits in the header.
        FlowBuilder.Set(marks, "_bookmarkParent", UI("List", bookmarkTab, Width, ViewHeight, typeof(VerticalLayoutGroup)));
        marks._bookmarkCounterText = UI("Count", header, 100, 50, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        FlowBuilder.Set(marks, "_bookmarkPrefab", WebsiteBookmarkPrefab());
        marks._onlinePresenceBookmarkPrefab = OnlinePresenceBookmarkPrefab();

        // The icon is placed on the desktop itself rather than inside the Reader root, so hiding
        // the window leaves it visible.
        var icon = UI("ReaderIcon", desktop, 100, 100, typeof(Image), typeof(ApplicationButton)).GetComponent<ApplicationButton>();
        icon._type = App.AppType.Reader;
        icon._notificationIcon = UI("Notification", icon.transform, 20, 20, typeof(Image)).gameObject;
        icon._notificationIcon.SetActive(false);
        reader._appIconPresenter = icon;

        // The search starts at the desktop's root and includes inactive objects, so
        // ContentImportPrefabs must exist somewhere under that root, active or not.
        ChunkBoxes(desktop.root.GetComponentInChildren<ContentImportPrefabs>(true));
        Documents.Build();
    }

    /// <summary>The boxes drawn behind a chunk's text (a selectable image per line) and the chunks' colours: black
    /// boxes, grey when ignored, green when inserted, red when conflicting, blue for the ending's chunks.</summary>
    internal static void ChunkBoxes(ContentImportPrefabs p)
    {
        foreach (var box in new[] { p._chunkBoxNormal, p._chunkBoxConflicting })
        {
            // Adding a RectTransform replaces the object's plain Transform. The Image is created
            // inside the same statement and becomes the Button's target graphic.
            box.AddComponent<RectTransform>();
            box.AddComponent<Button>().targetGraphic = box.AddComponent<Image>();
        }
        p.ChunkColorNormal = Colors(Color.black);
        p.ChunkColorIgnored = Colors(Color.grey);
        p.ChunkColorInserted = Colors(Color.green);
        // Color(1, 0, 0) is pure red.
        p.ChunkColorConflicted = Colors(new Color(1, 0, 0));
        p.ChunkColorNormalEnding = Colors(Color.blue);
    }

    /// <summary>
    /// Only the normal and highlighted colours change; the other states keep Unity's defaults. The
    /// highlight moves 30% toward white, so black becomes (0.3, 0.3, 0.3) and blue becomes (0.3,
    /// 0.3, 1).
    /// </summary>
    static ColorBlock Colors(Color c)
    {
        var block = ColorBlock.defaultColorBlock;
        block.normalColor = c;
        block.highlightedColor = Color.Lerp(c, Color.white, 0.3f);
        return block;
    }

    static GameObject WebsiteBookmarkPrefab()
    {
        var prefab = Host.NewPrefab("WebsiteBookmark");
        // Each website bookmark is a 1289×60 row, and its caption is 100 narrower at 1189×50.
        prefab.AddComponent<RectTransform>().sizeDelta = new Vector2(Width, 60);
        prefab.AddComponent<Image>();
        var bookmark = prefab.AddComponent<WebsiteBookmark>();
        bookmark._link = prefab.AddComponent<DocumentImageButtonLink>();
        bookmark._button = prefab.GetComponent<Button>();
        bookmark._caption = UI("Caption", prefab.transform, Width - 100, 50, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        Host.FillReferences(bookmark);
        return prefab;
    }

    static GameObject OnlinePresenceBookmarkPrefab()
    {
        var prefab = Host.NewPrefab("OnlinePresenceBookmark");
        // The layout group stacks the 50-high caption above the 120-high website list inside the
        // 200-high row.
        prefab.AddComponent<RectTransform>().sizeDelta = new Vector2(Width, 200);
        prefab.AddComponent<VerticalLayoutGroup>();
        var bookmark = prefab.AddComponent<OnlinePresenceBookmark>();
        bookmark._caption = UI("Caption", prefab.transform, Width, 50, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        bookmark._websiteParent = UI("Websites", prefab.transform, Width, 120, typeof(Toggle), typeof(UICollapsible));
        // UICollapsible sits on the same object as the Toggle.
        bookmark._websiteParent.GetComponent<Toggle>().isOn = true;   // the websites' list starts open
        Host.FillReferences(bookmark);
        return prefab;
    }

    /// <summary>A UI object under the parent: a rect of the given size, centred on the parent, with the components.</summary>
    public static RectTransform UI(string name, Transform parent, float width, float height, params Type[] components)
    {
        var go = new GameObject(name);
        // Passing false keeps the local position at zero, so the new object sits on the parent's
        // centre.
        go.transform.SetParent(parent, false);
        var rt = go.AddComponent<RectTransform>();
        // sizeDelta equals the real size here only because the new RectTransform's anchors
        // coincide at the parent's centre.
        rt.sizeDelta = new Vector2(width, height);
        // Components are added in the order given, so an Image comes before a ScrollRect or Button
        // listed after it.
        foreach (var t in components) go.AddComponent(t);
        return rt;
    }

    /// <summary>
    /// Every header button is 100×50, and its Image is added before the Button.
    /// </summary>
    static Button Button(string name, Transform parent) => UI(name, parent, 100, 50, typeof(Image), typeof(Button)).GetComponent<Button>();
}
