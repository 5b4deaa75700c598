/*
 * Builds the desktop apps (Listener, Insider, Profile, Influencer) and their shared tools as plain
 * objects, then hands over to AppsContent and AppsDayContent for the story's content. Each app
 * follows the same path: Window or Node makes the object tree, fields are set by hand, Fill lets
 * Host.FillReferences supply the references still left null, and Tidy moves the app's parts under
 * its window. Node reuses a child that already has the name, so later calls share it: every app
 * icon ends up under one "AppIcons" node. Prefab makes objects through Host.NewPrefab rather than
 * under a parent, and AtLoad defers work until the scene has loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Orwell.Applications;
using Orwell.Applications.Presenter;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The Listener, Insider, Profile and Influencer apps in the game scene, their tools, and the chats, mails,
/// devices and persons they show. Objects are named after the fields that hold them (Host.FillReferences).
/// </summary>
public static class AppsSetup
{
    /// <summary>
    /// The order matters: Tools needs the import prefabs and the GreyOutTool already under the
    /// root, Influencer looks up the Profile app to add its influencer page, and the content
    /// builders need every app in place.
    /// </summary>
    public static void Build(Transform desktop)
    {
        var tools = Node("AppTools", desktop);
        Add<CallVoiceOverController>(tools);
        Tools(tools, desktop.root.GetComponentInChildren<ContentImportPrefabs>(true), desktop.root.GetComponentInChildren<ContentImportPrefabsIgnorance>(true));
        Listener(desktop);
        Insider(desktop);
        Profile(desktop);
        Influencer(desktop);
        AppsContent.Build(desktop);
        AppsDayContent.Build(desktop);
    }

    static void Listener(Transform desktop)
    {
        // Two tabs, so tab canvas 0 holds the bookmarks and canvas 1 holds the communication
        // views.
        var app = Window<Listener>(desktop, "Listener", out var window, "Bookmarks", "Communication");
        foreach (var t in new[] { typeof(ChatPresenter), typeof(CallPresenter), typeof(MailPresenter), typeof(ListenerTabHeader) }) app.gameObject.AddComponent(t);
        app._notificationBookmarkTab = Node("NotificationBookmarkTab", window).gameObject;
        app._notificationWebsitesTab = Node("NotificationWebsitesTab", window).gameObject;
        // The bookmark presenter is looked up on the app's object, not added here.
        var tabs = app.GetComponent<SwipeTabbedPresenter>()._tabCanvases;
        app.GetComponent<ChatBookmarkPresenter>()._bookmarkParent = Node("BookmarkList", tabs[0]);
        app.GetComponent<ChatBookmarkPresenter>()._bookmarkPrefab = BookmarkPrefab<ChatBookmark>("ChatBookmark");

        var communication = app._communicationPresenter = New<TabbedWindowPresenter>("CommunicationPresenter", tabs[1]);
        communication._canvas = communication.transform;
        communication._dontDisableTabsOnStart = true;
        // Each call adds one canvas to the communication presenter's tabs and returns its scroll
        // content. The tab index follows the call order.
        RectTransform Scroller(string name)
        {
            var canvas = Node(name, communication.transform);
            communication._tabCanvases.Add(canvas);
            var scroll = New<ScrollRect>("Scroll", canvas);
            scroll.content = (RectTransform)Node("Content", scroll.transform);
            return scroll.content;
        }
        // Chat, Mail, Call make tabs 0, 1 and 2, which the chat, mail and call presenters index
        // below; reordering these lines needs those indices changed too.
        var chatContent = Scroller("Chat");
        var mailContent = Scroller("Mail");
        var callContent = Scroller("Call");

        var chat = app.GetComponent<ChatPresenter>();
        chat._canvas = communication._tabCanvases[0];
        chat._chatParent = chatContent.gameObject;
        chat._chatHeader = Fill(New<ChatHeader>("ChatHeader", chat._canvas));
        chat._noConnectionOverlay = New<OverlayController>("NoConnectionOverlay", window);
        chat._chatPrefab = Prefab<RectTransform>("Chat").gameObject;
        chat._bubbleLeft = Bubble("BubbleLeft");
        chat._bubbleRight = Bubble("BubbleRight");

        var call = app.GetComponent<CallPresenter>();
        call._canvas = communication._tabCanvases[2];
        call._chatParent = callContent.gameObject;
        call._chatHeader = Fill(New<ChatHeader>("CallHeader", call._canvas));
        // The call view shows the same no-connection overlay object as the chat view.
        call._noConnectionToOrwellOverlay = chat._noConnectionOverlay;
        call._chatPrefab = Prefab<RectTransform>("Call").gameObject;
        // Fill runs first, so the header's to-label prefab exists by the time the action hides it.
        Fill(New<CallHeader>("CallHeader", call._chatPrefab.transform), h => h._toLabelPrefab.gameObject.SetActive(false));
        // The animation's dot and frequency objects come from Fill; the action then gives them
        // images, moves the start piece under the content parent and keeps one hidden frequency
        // piece for the animation.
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
        mail._mailParent = mailContent;
        Tidy(app, window);
    }

    internal static void Profile(Transform desktop)
    {
        // Tab canvas 0 is the relationship graph and canvas 1 is the profile page that the labels
        // below go on.
        var app = Window<Profile>(desktop, "Profile", out var window, "Relationship", "Profile");
        var tabbed = app.GetComponent<SwipeTabbedPresenter>();
        var page = tabbed._tabCanvases[1];
        var p = app.ProfilePresenter = app.GetComponent<ProfilerProfilePresenter>();
        // Each label carries a DocumentUpdateDrag, so the profile's texts can be dragged onto
        // update drops; the text component itself is returned.
        TextMeshProUGUI Label(string name) => New<TextMeshProUGUI>(name, page).gameObject.AddComponent<DocumentUpdateDrag>().GetComponent<TextMeshProUGUI>();
        p._nameLabel = Label("Name");
        p._birthdayLabel = Label("DateOfBirth");
        p._residenceLabel = Label("Residence");
        p._occupationLabel = Label("Occupation");
        p._relationshipLabel = Label("Relationship");
        p._portrait = New<Image>("Portrait", page);
        (p._anonymousPortrait, p._anonymousPortraitFemale) = (Resources.Load<Sprite>("Portraits/profiler_anonymous_portrait"), Resources.Load<Sprite>("Portraits/profiler_anonymous_portrait_female"));
        p._portrait.gameObject.AddComponent<Button>();
        p._arrowButton = New<Button>("PortraitArrow", page).gameObject;
        p._profileImageManager = Node("ProfileImageManager", page).gameObject;
        Node("profile_image_manager_bg", p._profileImageManager.transform);
        p._profileIconPrefab = Prefab<Image>("ProfileIcon", typeof(Button)).gameObject;
        var categories = Node("Categories", page);
        // Seven category buttons, each with an icon child. Append builds a new array on each pass,
        // so the icons end up in the same order as the buttons.
        foreach (var name in new[] { "Appearance", "Background", "Attitude", "Activities", "Aliases", "Communication", "Contacts" })
        {
            var button = New<Image>(name, categories).gameObject.AddComponent<Button>();
            p._dataCatagoriesButtons.Add(button);
            p._dataCategoriesIcons = p._dataCategoriesIcons.Append(New<Image>("Icon", button.transform)).ToArray();
        }
        var data = New<ScrollRect>("PersonalData", page);
        // The private parent field is set through FlowBuilder.Set; the assignment inside the call
        // also makes the "Persons" node the scroll view's content.
        FlowBuilder.Set(p, "_personalDataUIParent", (data.content = (RectTransform)Node("Persons", data.transform)).gameObject);
        // One prefab per person holds a child for each data category; the names match the category
        // buttons above.
        var perPerson = Prefab<ProfileCategories>("PersonCategories");
        perPerson._appearanceGO = Node("Appearance", perPerson.transform).gameObject;
        perPerson._backgroundGO = Node("Background", perPerson.transform).gameObject;
        perPerson._attitudeGO = Node("Attitude", perPerson.transform).gameObject;
        perPerson._activitiesGO = Node("Activities", perPerson.transform).gameObject;
        perPerson._aliasesGO = Node("Aliases", perPerson.transform).gameObject;
        perPerson._communicationGO = Node("Communication", perPerson.transform).gameObject;
        perPerson._contactsGO = Node("Contacts", perPerson.transform).gameObject;
        p._categoriesPrefab = perPerson.gameObject;
        p._dataEntryLabel = DataEntry("DataEntry");
        // Filled after the hand-set fields, so only what is still null gets a reference from Host.
        Fill(p);

        var graph = app.GetComponent<ProfilerRelationshipPresenter>();
        graph._scrollRect = New<ScrollRect>("Graph", tabbed._tabCanvases[0]);
        graph._scrollRect.gameObject.AddComponent<Image>();
        graph._scrollRect.content = (RectTransform)Node("Persons", graph._scrollRect.transform);
        var node = Prefab<TargetPersonBookmark>("PersonNode");
        node._button = node.gameObject.AddComponent<Button>();
        graph._personBookmarkPrefab = Fill(node).gameObject;
        graph._edgePrefab = Prefab<Image>("Edge").gameObject;

        // Chunks dropped on the profile page go to the Profile app itself as their handler.
        New<DataChunkDropArea>("DataChunkDropArea", page)._dataChunkHandler = app;
        Tidy(app, window);
    }

    /// <summary>
    /// The Influencer: its drop, the widgets of inserting, showing and uploading an update, the news graph; and the
    /// influencer page of the Profile (thesis, narratives, followers).
    /// </summary>
    static void Influencer(Transform desktop)
    {
        var root = Node("Influencer", desktop);
        // The chained assignment makes the window presenter's canvas and the local window the same
        // "Window" node.
        var window = root.gameObject.AddComponent<SimpleWindowPresenter>()._canvas = Node("Window", root);
        var app = root.gameObject.AddComponent<Influencer>();
        // Icon always unlocks the app, so the lock has to be set after it.
        Icon(app, desktop, "Influencer").IsUnlocked = false;   // until the day's story unlocks it (AppsDayContent)
        var presenter = New<InfluencerPresenter>("Presenter", window);
        // Each widget is created under the presenter and filled at once.
        T Widget<T>(string name) where T : Component => Fill(New<T>(name, presenter.transform));
        // Each widget's animator fades the widget's own graphics, as one group.
        GameObject Fading(string name)
        {
            var fader = Widget<FadeInOutAnimator>(name);
            // The animated element sits on the widget's own object, so the fade covers that
            // object's graphics.
            fader.AnimationElements.Add(fader.gameObject.AddComponent<FadeInOutAnimatedElement>());
            return fader.gameObject;
        }
        presenter._backgroundWidget = Fading("BackgroundWidget");
        presenter._insertDataWidget = Fading("InsertDataWidget");
        presenter._dataInfoWidget = Fading("DataInfoWidget");
        presenter._uploadingWidget = Fading("UploadingWidget");
        presenter._uploadButton = New<Button>("UploadButton", presenter._dataInfoWidget.transform);
        presenter._uploadButton.gameObject.AddComponent<Image>();
        presenter._updateInfoLabel = New<TextMeshProUGUI>("UpdateInfo", presenter._dataInfoWidget.transform);
        presenter._uploadingDataLabel = New<TextMeshProUGUI>("UploadingData", presenter._uploadingWidget.transform);
        presenter._uploadingCircleInner = New<Image>("UploadingCircle", presenter._uploadingWidget.transform);
        Fill(presenter._uploadingCircleInner.gameObject.AddComponent<LoadingScreenAnimation>());
        // The main node shows two images, its own and the "Uploaded" child, in that order.
        var node = Widget<FadeImageSetAnimation>("MainNode");
        node.Images.Add(node.gameObject.AddComponent<Image>());
        node.Images.Add(New<Image>("Uploaded", node.transform));
        presenter._mainNodeAnimation = node;
        // The animation is filled first, then its outline, which Fill has just supplied.
        InfluencerReadyAnimation Ready(GameObject on) => Fill(on.AddComponent<InfluencerReadyAnimation>(), r => Fill(r.Outline));
        presenter.ReadyAnimation = Ready(node.gameObject);
        presenter.DataInfoReadyAnimation = Ready(presenter._dataInfoWidget);
        Fill(presenter);
        var drop = New<InfluencerUpdateDrop>("UpdateDrop", presenter._insertDataWidget.transform);
        drop.gameObject.AddComponent<Image>();
        // Built from the same expression the day's flow uses for its drop state, so the slot and
        // the flow's drop id match.
        drop._dropId = global::Orwell.Applications.Influencer.INFLUENCER_DROP_SLOT_ID + 0;
        // The presenter and the drop array go into the app's fields through FlowBuilder.Set.
        FlowBuilder.Set(app, "Presenter", presenter);
        FlowBuilder.Set(app, "_updateDrops", new[] { drop });
        Add<InfluencerGraphPresenter>(window, g =>
        {
            ((RectTransform)g.transform).sizeDelta = new Vector2(1200, 1000);
            g.WebsiteNodePrefab = Prefab<InfluencerNewsWebsiteNode>("WebsiteNode", typeof(Image), typeof(DocumentImageButtonLink));
            g.SocialNodePrefab = Prefab<InfluencerNewsWebsiteNode>("SocialNode", typeof(Image));
            g.EdgePrefab = Prefab<Image>("Edge").gameObject;
        });
        Tidy(app, window);

        // Needs Profile to have been built first; the "true" argument also finds the app while it
        // is inactive.
        var profile = desktop.GetComponentInChildren<Profile>(true);
        var page = profile.gameObject.AddComponent<ProfilerInfluencerPresenter>();
        // The canvas is set before the loop, so the loop leaves it alone and uses it as the
        // parent.
        page._canvas = New<CanvasGroup>("InfluencerPage", profile.GetComponent<SimpleWindowPresenter>()._canvas);
        // Any public field of GameObject or component type that is still null gets a node named
        // after the field without its leading underscores. For example, a field
        // "_followerBarAnimation" gets a "followerBarAnimation" node carrying that component,
        // which the next line gives an image.
        foreach (var f in typeof(ProfilerInfluencerPresenter).GetFields().Where(f => typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(GameObject)))
            if (f.GetValue(page) == null) f.SetValue(page, f.FieldType == typeof(GameObject) ? (object)Node(f.Name.TrimStart('_'), page._canvas.transform).gameObject
                : Node(f.Name.TrimStart('_'), page._canvas.transform).gameObject.AddComponent(f.FieldType));
        page._followerBarAnimation.gameObject.AddComponent<Image>();
        page._dataEntryLabel = DataEntry("Narrative");
    }

    /// <summary>A profile's data entry: its text can be dragged onto an update drop.</summary>
    static GameObject DataEntry(string name)
    {
        // A prefab whose text child can be dragged; Fill supplies the entry's remaining references
        // after the text is set.
        var entry = Prefab<PersonDataEntry>(name);
        entry._text = New<TextMeshProUGUI>("Text", entry.transform);
        entry._text.gameObject.AddComponent<DocumentUpdateDrag>();
        return Fill(entry).gameObject;
    }

    /// <summary>
    /// The tools the apps share: chunk info window, chunk and update drags, the upload evaluation, the update drop
    /// window; and the rows of the chunk window and the update boxes.
    /// </summary>
    internal static void Tools(Transform tools, ContentImportPrefabs prefabs, ContentImportPrefabsIgnorance updates)
    {
        // The window's header and footer rows and its data rows go into separate containers; the
        // data container doubles as the image background.
        var window = Prefab<ChunkWindow>("ChunkWindow");
        ((RectTransform)window.transform).sizeDelta = new Vector2(570, 400);
        window._headerAndFooterContainer = New<VerticalLayoutGroup>("HeaderAndFooter", window.transform).transform;
        window._dataContainer = New<HorizontalLayoutGroup>("Data", window.transform).transform;
        window._dataBackground = window._dataContainer.gameObject.AddComponent<Image>();
        // The presenter is looked up on the tool's object once Add has filled it, and it gets the
        // finished window as its prefab.
        Add<ChunkInfoWindowTool>(tools).GetComponent<ChunkInfoWindowToolPresenter>()._windowPrefab = Fill(window).gameObject;
        Add<DragChunkTool>(tools, t =>
        {
            t._draggingNormalChunk = Prefab<Image>("DraggedChunk").gameObject;
            t._draggingConflictingChunk = Prefab<Image>("DraggedConflictingChunk").gameObject;
        });
        Add<DragUpdateTool>(tools, t =>
        {
            t._dragIconPrefab = Prefab<Image>("DraggedUpdate").gameObject;
            t._dragInfluencerIconPrefab = Prefab<Image>("DraggedInfluencerUpdate").gameObject;
            t._dropAreaMaskPrefab = Prefab<Image>("DropAreaMask").gameObject;
        });
        Add<DataChunkEvaluationTool>(tools);
        // The drop window prefab is created inside the action and gets an "arrow" child.
        Add<UpdateDropWindowTool>(tools, t => Node("arrow", (t._windowPrefab = Prefab<RectTransform>("UpdateDropWindow").gameObject).transform));

        // The boxes behind a profile text that can be dragged onto an update drop.
        GameObject UpdateBox(string name)
        {
            // The Image is added before the box, so the box's target graphic can be taken from the
            // same object.
            var box = Prefab<UpdateDragBox>(name, typeof(Image));
            box.targetGraphic = box.GetComponent<Image>();
            box.gameObject.SetActive(false);   // turned on where a drop that takes it is visible (UpdateBoxDrawing)
            return box.gameObject;
        }
        updates.UpdateBoxPrefab = UpdateBox("UpdateBox");
        // A dragged update's drop goes above the grey-out, which the drop finds by this name.
        tools.root.GetComponentInChildren<GreyOutTool>(true)._overlayConntrollerAllButEvaluation.name = "grey_out_everything_but_evaluation";
        updates.InfluencerUpdateBoxPrefab = UpdateBox("InfluencerUpdateBox");

        // The chunk window's rows: a button first, an icon as the second image, the text as the first text; the
        // footers' texts hold the placeholders the window fills in.
        var texts = new Dictionary<string, string>
        {
            { "_conflictFooterRow", "There is a conflict with another datachunk in \"\"." },
            { "_formerConflictFooterRow", "A conflict with another datachunk in \"\" was already solved." },
            { "_unknownConflictFooterRow", "There is a conflict with 0 unknown datachunk." },
            { "_unknownConflictAlreadySolvedFooterRow", "A conflict with 0 unknown datachunk was already solved." },
            { "_morePreciseDataFooter", "More precise data was already submitted." },
            { "_enableButtonRow", "Restore" }, { "_disableButtonRow", "Ignore" }, { "_disableButtonConflictingRow", "Ignore" },
        };
        // Only GameObject fields from "_headerProfileUpdate" on get rows, in the order GetFields
        // returns them. Earlier fields are skipped, so reordering the fields changes which ones
        // are built.
        foreach (var f in typeof(ContentImportPrefabs).GetFields().Where(f => f.FieldType == typeof(GameObject)).SkipWhile(f => f.Name != "_headerProfileUpdate"))
        {
            var row = Prefab<LayoutElement>(f.Name.TrimStart('_'));
            ((RectTransform)row.transform).sizeDelta = new Vector2(570, 50);
            var button = New<Button>("Button", row.transform);
            button.gameObject.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(40, 40);
            New<Image>("Icon", row.transform).rectTransform.sizeDelta = new Vector2(40, 40);
            var text = New<TextMeshProUGUI>("Text", row.transform);
            text.rectTransform.sizeDelta = new Vector2(500, 50);
            // Known fields take their text from the table. Other header fields lose their
            // 7-character "_header" prefix and get a space before each inner capital:
            // "_headerProfileUpdate" becomes "Profile Update". Any other field gets no text.
            text.text = texts.TryGetValue(f.Name, out var t) ? t
                : f.Name.StartsWith("_header") ? System.Text.RegularExpressions.Regex.Replace(f.Name.Substring(7), "(?<=.)([A-Z])", " $1") : "";
            // Matching "onflictFooter" without the first letter catches "_conflictFooterRow" as
            // well as the capitalised "Conflict" in "_formerConflictFooterRow" and
            // "_unknownConflictFooterRow". "_unknownConflictAlreadySolvedFooterRow" does not
            // match, so it gets no link.
            if (f.Name.Contains("onflictFooter")) New<ChunkImageLink>("Link", row.transform);
            f.SetValue(prefabs, row.gameObject);
        }
    }

    /// <summary>Fills the app's references and puts what they made into its window, which opens and closes with the app.</summary>
    static void Tidy(App app, Transform window)
    {
        // References are filled before the move, while every part still sits where Fill and the
        // builders put it.
        Fill(app);
        foreach (Transform child in app.transform) if (child != window) child.SetParent(window, false);
    }

    static void Insider(Transform desktop)
    {
        // Tab canvas 0 lists bookmarks grouped by device, and canvas 1 shows the open document.
        var app = Window<Insider>(desktop, "Insider", out var window, "Bookmarks", "Document");
        var tabbed = app.GetComponent<SwipeTabbedPresenter>();
        app._notificationBookmarkTab = Node("NotificationBookmarkTab", window).gameObject;
        var bookmarks = app.GetComponent<InsiderDocumentBookmarkPresenter>();
        bookmarks._bookmarkParent = Node("BookmarkList", tabbed._tabCanvases[0]);
        var device = Prefab<InsiderDeviceHeader>("DeviceEntry");
        // After the header is filled, a collapsible "Bookmarks" child gets a toggle. Filling the
        // toggle also fills the collapsible beside it, and a flow layout then lays out its
        // bookmarks.
        Fill(device, d => Fill(New<UICollapsible>("Bookmarks", d.transform).gameObject.AddComponent<Toggle>()).gameObject.AddComponent<UnityEngine.UI.Extensions.FlowLayoutGroup>());
        bookmarks._deviceEntryPrefab = device.gameObject;
        bookmarks._bookmarkPrefab = BookmarkPrefab<InsiderDocumentBookmark>("InsiderBookmark");

        var crumbs = app._breadcrumPresenter = New<InsiderBreadcrumbNavigationPresenter>("Breadcrumbs", tabbed._tabCanvases[1]);
        crumbs._breadcrumbLabelPrefab = Prefab<TextMeshProUGUI>("Breadcrumb", typeof(DocumentImageButtonLink)).gameObject;
        crumbs._breadcrumbArrowPrefab = Prefab<Image>("BreadcrumbArrow").gameObject;
        Fill(crumbs);

        var presenter = app.GetComponent<WebsitePresenter>();
        presenter._canvas = window;
        var scroll = New<ScrollRect>("Device", tabbed._tabCanvases[1]);
        presenter._websiteParent = (RectTransform)scroll.transform;
        // The same size as each device built by AppsContent.Device, so a device's pages fit the
        // scroll view.
        presenter._websiteParent.sizeDelta = new Vector2(1200, global::Orwell.Applications.Insider.CANVAS_HEIGHT);
        // The swipe presenter and the scroll view use one scrollbar.
        tabbed._scrollbar = scroll.verticalScrollbar = New<Scrollbar>("Scrollbar", tabbed._tabCanvases[1]);
        tabbed._scrollbar.targetGraphic = tabbed._scrollbar.gameObject.AddComponent<Image>();
        presenter._blurDocumentOverlayPrefab = Prefab<Image>("BlurOverlay").gameObject;
        // The arrow navigation only exists once the presenter is filled, so it is filled in turn
        // inside the action.
        Fill(presenter, p => Fill(p._documentArrowNavigation));
        Tidy(app, window);
    }

    /// <summary>A bookmark whose link (and its button) opens the document.</summary>
    static GameObject BookmarkPrefab<T>(string name) where T : Bookmark
    {
        // The link component is added before the bookmark, so both the link and the button can be
        // looked up on the same object.
        var bookmark = Prefab<T>(name, typeof(DocumentImageButtonLink));
        bookmark._link = bookmark.GetComponent<DocumentImageButtonLink>();
        bookmark._button = bookmark.GetComponent<Button>();
        return Fill(bookmark).gameObject;
    }

    /// <summary>A chat or call bubble: portrait in a frame, texts, a layout group and the time stamp.</summary>
    static GameObject Bubble(string name)
    {
        // The layout group and layout element are added before the entry, so the entry can take
        // its layout element from the object.
        var entry = Prefab<ChatMessageEntry>(name, typeof(VerticalLayoutGroup), typeof(LayoutElement));
        entry._layoutElement = entry.GetComponent<LayoutElement>();
        entry._portrait = New<Image>("Portrait", Node("PortraitFrame", entry.transform));
        entry._messageLabel = New<TextMeshProUGUI>("Text", Node("Message", entry.transform));
        // The extra spacing object comes from Fill; it gets a layout element and is then hidden.
        Fill(entry, e => e._additionalYSpacing.AddComponent<LayoutElement>());
        entry._additionalYSpacing.SetActive(false);
        // The time stamp writes into the time label that Fill supplied.
        entry.gameObject.AddComponent<ChatBubbleTimeStamp>()._text = entry._timeLabel;
        return entry.gameObject;
    }

    /// <summary>
    /// An app with its swiping tab window: tab buttons (a caption and an icon) and one canvas per tab under
    /// "Tabs"; the desktop icon opens it.
    /// </summary>
    static T Window<T>(Transform desktop, string name, out Transform window, params string[] tabNames) where T : App
    {
        // The app's root holds the swipe presenter; its canvas is the "Window" node, with the tab
        // canvases under "Tabs" and one button per tab under "TabButtons".
        var root = Node(name, desktop);
        var tabbed = root.gameObject.AddComponent<SwipeTabbedPresenter>();
        window = tabbed._canvas = Node("Window", root);
        tabbed._tabs = Node("Tabs", window);
        var buttons = Node("TabButtons", window);
        foreach (var tab in tabNames)
        {
            // The canvas index of each tab follows the order of the tab names, which the callers
            // rely on.
            tabbed._tabCanvases.Add(Node(tab, tabbed._tabs));
            var button = New<Button>(tab + "Tab", buttons);
            button.gameObject.AddComponent<Image>();
            New<Text>("Caption", button.transform).text = tab;
            New<Image>("Icon", button.transform);
            tabbed._tabButtons.Add(button);
        }
        // The app component is added after the presenter, on the same root object.
        return Icon(root.gameObject.AddComponent<T>(), desktop, name);
    }

    /// <summary>The app's desktop icon; the app is unlocked from the start (the Influencer is locked again, for the day to unlock).</summary>
    static T Icon<T>(T app, Transform desktop, string name) where T : App
    {
        app.IsUnlocked = true;
        var icon = New<ApplicationButton>(name + "Icon", Node("AppIcons", desktop));
        // The name must spell an AppType member exactly, or Enum.Parse throws; "Listener" parses
        // to the member of that name.
        icon._type = (App.AppType)Enum.Parse(typeof(App.AppType), name);
        app._appIconPresenter = Fill(icon);
        // Hidden after Fill, which supplies the notification icon.
        icon._notificationIcon.SetActive(false);
        return app;
    }

    internal static Transform Node(string name, Transform parent)
    {
        // Find looks only at direct children. A child found this way is returned as it is and is
        // not a new RectTransform.
        var existing = parent.Find(name);
        if (existing != null) return existing;
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<RectTransform>();
    }

    internal static T New<T>(string name, Transform parent) where T : Component
    {
        // Unlike Node, this always creates a new object, even when a child of that name exists.
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.AddComponent<RectTransform>();
        return go.AddComponent<T>();
    }

    /// <summary>A new child object named after the component, its references filled as a saved scene holds them (what
    /// <paramref name="before"/> sets is there before they are filled).</summary>
    internal static T Add<T>(Transform parent, Action<T> set = null, Action<T> before = null) where T : Component
    {
        // The before action runs while references are still null, so Fill leaves alone whatever it
        // sets; the set action runs after Fill.
        var c = New<T>(typeof(T).Name, parent);
        before?.Invoke(c);
        return Fill(c, set);
    }

    internal static T Prefab<T>(string name, params Type[] more) where T : Component
    {
        // The prefab object comes from Host rather than from a parent; the extra components are
        // added before T, in the given order.
        var go = Host.NewPrefab(name);
        go.AddComponent<RectTransform>();
        foreach (var t in more) go.AddComponent(t);
        return go.AddComponent<T>();
    }

    /// <summary>The component's (and its neighbours') null references filled as a saved scene holds them.</summary>
    internal static T Fill<T>(T c, Action<T> set = null) where T : Component
    {
        // Every component on the object is filled, not just c, and only then does the action run.
        foreach (var other in c.GetComponents<Component>()) Host.FillReferences(other);
        set?.Invoke(c);
        return c;
    }

    /// <summary>Runs <paramref name="then"/> once, when the scene that holds <paramref name="holder"/> has loaded.</summary>
    internal static void AtLoad(GameObject holder, Action then)
    {
        // The handler has to be declared before it is assigned, so that it can unsubscribe itself.
        UnityAction<Scene, LoadSceneMode> once = null;
        once = (scene, mode) =>
        {
            // Scenes are matched by name. A load of any other scene leaves the handler subscribed
            // and waiting.
            if (scene.name != holder.scene.name) return;
            // It unsubscribes before the action runs, so the action runs once even if another
            // matching scene loads later.
            SceneManager.sceneLoaded -= once;
            then();
        };
        SceneManager.sceneLoaded += once;
    }
}
