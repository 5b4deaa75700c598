using System;
using System.Linq;
using Orwell.Applications;
using Orwell.Applications.Presenter;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Listener, Insider, Profile and Influencer apps in the game scene, their tools, and the chats, mails,
/// devices and persons they show. Objects are named after the fields that hold them (Host.FillReferences).
/// </summary>
public static class AppsSetup
{
    public static void Build(Transform desktop)
    {
        var tools = Node("AppTools", desktop);
        Add<CallVoiceOverController>(tools);
        Listener(desktop);
        AppsContent.Build(desktop);
    }

    static void Listener(Transform desktop)
    {
        var app = Window<Listener>(desktop, "Listener", out var window, "Bookmarks", "Communication");
        foreach (var t in new[] { typeof(ChatPresenter), typeof(CallPresenter), typeof(MailPresenter), typeof(ListenerTabHeader) }) app.gameObject.AddComponent(t);
        app._notificationBookmarkTab = Node("NotificationBookmarkTab", window).gameObject;
        app._notificationWebsitesTab = Node("NotificationWebsitesTab", window).gameObject;
        var tabs = app.GetComponent<SwipeTabbedPresenter>()._tabCanvases;
        app.GetComponent<ChatBookmarkPresenter>()._bookmarkParent = Node("BookmarkList", tabs[0]);
        var bookmark = Prefab<ChatBookmark>("ChatBookmark", typeof(DocumentImageButtonLink));
        bookmark._link = bookmark.GetComponent<DocumentImageButtonLink>();
        bookmark._button = bookmark.GetComponent<Button>();
        app.GetComponent<ChatBookmarkPresenter>()._bookmarkPrefab = Fill(bookmark).gameObject;

        var communication = app._communicationPresenter = New<TabbedWindowPresenter>("CommunicationPresenter", tabs[1]);
        communication._canvas = communication.transform;
        communication._dontDisableTabsOnStart = true;
        Transform Scroller(string name)
        {
            var canvas = Node(name, communication.transform);
            communication._tabCanvases.Add(canvas);
            var scroll = New<ScrollRect>("Scroll", canvas);
            scroll.content = (RectTransform)Node("Content", scroll.transform);
            return scroll.content;
        }
        var chatContent = Scroller("Chat");
        var mailContent = Scroller("Mail");
        var callContent = Scroller("Call");

        var chat = app.GetComponent<ChatPresenter>();
        chat._canvas = communication._tabCanvases[0];
        chat._chatParent = chatContent.gameObject;
        chat._chatHeader = Fill(New<ChatHeader>("ChatHeader", chat._canvas));
        chat._noConnectionToOrwellOverlay = New<OverlayController>("NoConnectionToOrwellOverlay", window);
        chat._chatPrefab = Host.NewPrefab("Chat");
        chat._bubbleLeft = Bubble("BubbleLeft");
        chat._bubbleRight = Bubble("BubbleRight");

        var call = app.GetComponent<CallPresenter>();
        call._canvas = communication._tabCanvases[2];
        call._chatParent = callContent.gameObject;
        call._chatHeader = Fill(New<ChatHeader>("CallHeader", call._canvas));
        call._noConnectionToOrwellOverlay = chat._noConnectionToOrwellOverlay;
        call._chatPrefab = Host.NewPrefab("Call");
        Fill(New<CallHeader>("CallHeader", call._chatPrefab.transform), h => h._toLabelPrefab.gameObject.SetActive(false));
        Fill(New<TelephoneCallAnimation>("TelephoneCallAnimation", call._chatPrefab.transform), a =>
        {
            foreach (var dots in new[] { a.Dots1, a.Dots2, a.Dots3, a.Dots4, a.Dots5, a.Dots6 }) dots.AddComponent<Image>();
            a.FrequencyStartPiece.AddComponent<Image>();
            a.FrequencyStartPiece.transform.SetParent(a.ContentParent.transform, false);
            a.FrequencyPieces = new[] { New<Image>("FrequencyPiece", a.transform) };
            a.FrequencyPieces[0].gameObject.SetActive(false);
        });
        call._bubbleTopLeft = Fill(Prefab<CallMessageTopEntry>("BubbleTopLeft")).gameObject;
        call._bubbleTopRight = Fill(Prefab<CallMessageTopEntry>("BubbleTopRight")).gameObject;
        call._bubbleBottomLeft = Bubble("BubbleBottomLeft");
        call._bubbleBottomRight = Bubble("BubbleBottomRight");
        call._lineHorizontal = Prefab<HorizontalLayoutGroup>("LineHorizontal", typeof(LayoutElement)).gameObject;
        call._lineHorizontalSmall = Prefab<HorizontalLayoutGroup>("LineHorizontalSmall", typeof(LayoutElement)).gameObject;

        var mail = app.GetComponent<MailPresenter>();
        mail._canvas = communication._tabCanvases[1];
        mail._mailParent = (RectTransform)mailContent;
        Fill(app);
    }

    /// <summary>A chat or call bubble: portrait in a frame, texts, a layout group and the time stamp.</summary>
    static GameObject Bubble(string name)
    {
        var entry = Prefab<ChatMessageEntry>(name, typeof(VerticalLayoutGroup), typeof(LayoutElement));
        entry._layoutElement = entry.GetComponent<LayoutElement>();
        entry._portrait = New<Image>("Portrait", Node("PortraitFrame", entry.transform));
        entry._messageLabel = New<TextMeshProUGUI>("Text", Node("Message", entry.transform));
        Fill(entry, e => e._additionalYSpacing.AddComponent<LayoutElement>());
        entry._additionalYSpacing.SetActive(false);
        entry.gameObject.AddComponent<ChatBubbleTimeStamp>()._text = entry._timeLabel;
        return entry.gameObject;
    }

    /// <summary>
    /// An app with its swiping tab window: tab buttons (a caption and an icon) and one canvas per tab under
    /// "Tabs"; the desktop icon opens it.
    /// </summary>
    static T Window<T>(Transform desktop, string name, out Transform window, params string[] tabNames) where T : App
    {
        var root = Node(name, desktop);
        var tabbed = root.gameObject.AddComponent<SwipeTabbedPresenter>();
        window = tabbed._canvas = Node("Window", root);
        tabbed._tabs = Node("Tabs", window);
        var buttons = Node("TabButtons", window);
        foreach (var tab in tabNames)
        {
            tabbed._tabCanvases.Add(Node(tab, tabbed._tabs));
            var button = New<Button>(tab + "Tab", buttons);
            button.gameObject.AddComponent<Image>();
            New<Text>("Caption", button.transform).text = tab;
            New<Image>("Icon", button.transform);
            tabbed._tabButtons.Add(button);
        }
        var app = root.gameObject.AddComponent<T>();
        app.IsUnlocked = true;
        var icon = New<ApplicationButton>(name + "Icon", Node("AppIcons", desktop));
        icon._type = (App.AppType)Enum.Parse(typeof(App.AppType), name);
        Fill(icon);
        app._appIconPresenter = icon;
        return app;
    }

    internal static Transform Node(string name, Transform parent)
    {
        var existing = parent.Find(name);
        if (existing != null) return existing;
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<RectTransform>();
    }

    internal static T New<T>(string name, Transform parent) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.AddComponent<RectTransform>();
        return go.AddComponent<T>();
    }

    internal static T Add<T>(Transform parent, Action<T> set = null) where T : Component => Fill(New<T>(typeof(T).Name, parent), set);

    internal static T Prefab<T>(string name, params Type[] more) where T : Component
    {
        var go = Host.NewPrefab(name);
        go.AddComponent<RectTransform>();
        foreach (var t in more) go.AddComponent(t);
        return go.AddComponent<T>();
    }

    /// <summary>The component's (and its neighbours') null references filled as a saved scene holds them.</summary>
    internal static T Fill<T>(T c, Action<T> set = null) where T : Component
    {
        foreach (var other in c.GetComponents<Component>()) Host.FillReferences(other);
        set?.Invoke(c);
        return c;
    }
}
