/*
 * Builds the aptitude-test scene in code. RegisterFlow assembles the test's flow and registers it
 * under the flows' starting-nodes folder. Build loads the collection from that same path and gives
 * it to a new FlowFSMController, so RegisterFlow is expected to run first. Build then sets up a
 * canvas with the application manager, the chunk-upload tools, the Profile app, a Reader whose
 * parts move under a two-tab window, and the site. The page ids "test_step1" to "test_step8" that
 * Site gives its pages are the ids the flow's bookmark states name, so both loops must agree.
 */
using System.Collections.Generic;
using System.Linq;
using Orwell.Applications;
using Orwell.Applications.Presenter;
using Orwell.Documents;
using UnityEngine;
using UnityEngine.UI;
using static MenuScenes;

/// <summary>
/// The aptitude test scene: its flow "Aptitude Test" (one bookmark per test step; the applicant as target person with a
/// data chunk on the last step's page; a wait for the player's first upload, its ending state), the screens of the eight
/// steps and the apps the test runs in.
/// </summary>
public static class MenuAptitudeTest
{
    /// <summary>
    /// Steps bounds the bookmark loop, the site's page loop and the "of N" labels, while Build
    /// assigns exactly eight step screens by hand, so the count is tied to those fields.
    /// </summary>
    public const int Steps = 8;
    /// <summary>
    /// Task is both the applicant's person id in the cosmos and the id every person-related state
    /// below refers to; Chunk is both the chunk placed on the last page and the id its flow state
    /// unlocks.
    /// </summary>
    public const string FlowId = "Aptitude Test", Task = "CHAR_TASK", Chunk = "data_applicant";

    /// <summary>The flow, built once per run: the profile manager keeps the collection it found first.</summary>
    public static void RegisterFlow()
    {
        var b = new FlowBuilder(3000);
        // The list holds the main line in run order, since it is chained only at the end: eight
        // bookmarks, the applicant, the delay, the target and the wait.
        var states = new List<FlowState>();
        // Step i bookmarks page "test_step" + i; for example step 3 names "test_step3", the id
        // Site gives the third page.
        for (int i = 1; i <= Steps; i++) states.Add(b.Add<NewBookmarkState>("Bookmark step " + i, s => s.DocumentId = "test_step" + i));
        // The applicant shows in the Profile app, and a moment later (its graph node made) becomes the target person; then
        // the step-8 page's chunk is unlocked, whose upload updates the applicant's profile.
        states.Add(b.Add<NewPersonState>("Applicant", s => s.PersonId = Task));
        states.Add(b.Add<DelayState>("A moment later", d => d.Seconds = 1));
        // Kept in a variable as well as added to the list, because it is also the source of the
        // side branch to the chunk state.
        var target = b.Add<NewTargetPersonState>("Applicant is the target", s => s.PersonId = Task);
        states.Add(target);
        // The chunk state is not in the list, so it is off the main chain and hangs only from the
        // target.
        var chunk = b.Add<NewDataChunkState>("Chunk " + Chunk, s => { s.ChunkId = Chunk; s.FirstPersonInUpdates = Task; });
        FlowBuilder.Connect(target, chunk);
        // The update is tied to the chunk twice: by this Submerge connection and by its
        // ParentChunkState below.
        FlowBuilder.Connect(chunk, b.Add<UpdateProfileState>("Update " + Chunk, u =>
        {
            u.PersonId = Task;
            u.Field = Person.BaseData.Activities;
            // Only the English text is set, which matches the English language Build fixes for
            // this scene.
            u.Data.value.SetText(GameLanguage.Type.En, "Passed the aptitude test");
            u.ParentChunkState = chunk;
        }), direction: FlowStateConnection.DirectionType.Submerge);
        // CountDataChunksOnly makes other player actions not count towards the single action the
        // wait needs.
        states.Add(b.Add<WaitState>("Wait for an upload", s => { s.NumberOfActions = 1; s.CountDataChunksOnly = true; }));
        // Twelve states here give eleven links, each state leading to the next in list order.
        FlowBuilder.Chain(states.ToArray());
        Host.Register(FlowObjectUtility.FLOWS_STARTING_NODES_FOLDER + FlowId, b.Collection(FlowId, -1));
    }

    public static void Build()
    {
        // Loads by the path RegisterFlow registered the collection under.
        var flow = Resources.Load<FlowStateCollectionObject>(FlowObjectUtility.FLOWS_STARTING_NODES_FOLDER + FlowId);
        var controller = new GameObject("FlowFSMController").AddComponent<FlowFSMController>();
        // The controller gets one flow option, named FlowId, pointing at the loaded collection.
        FlowBuilder.Set(controller, "_flowConfiguration", new List<FlowOptions> { new FlowOptions { _name = FlowId, _flowStateCollectionObject = flow } });
        Host.FillReferences(controller.gameObject.AddComponent<FlowEventManager>());
        // The scene's language is fixed to English here, whatever the game scene's language is.
        controller.gameObject.AddComponent<GameLanguage>()._language = GameLanguage.Type.En;
        controller.gameObject.AddComponent<NameResolver>();
        controller.gameObject.AddComponent<CursorController>();
        var cosmos = controller.gameObject.AddComponent<Cosmos>();
        // Added under id Task, the id the flow's states use to find the applicant.
        cosmos.Add(new Person("Applicant", Task, "Applicant", "", "", "", "", "", "", false));

        var canvas = Ui("AptitudeTest").transform;
        Host.FillReferences(Add<ApplicationManager>("ApplicationManager", canvas));
        // The Profile app and the tools of a chunk's upload, as in the game scene.
        AppsSetup.Add<GreyOutTool>(canvas);
        var prefabs = AppsSetup.New<ContentImportPrefabs>("ContentImportPrefabs", canvas);
        prefabs._chunkBoxNormal = Host.NewPrefab("chunkBoxNormal");
        prefabs._chunkBoxConflicting = Host.NewPrefab("chunkBoxConflicting");
        ReaderSetup.ChunkBoxes(prefabs);
        AppsSetup.Tools(AppsSetup.Node("AppTools", canvas), prefabs, AppsSetup.New<ContentImportPrefabsIgnorance>("ContentImportPrefabsIgnorance", canvas));
        AppsSetup.Profile(canvas);

        // The test's Reader: its prefabs, then its window (two tabs) that holds every other part of it.
        var reader = Ui("Reader", canvas).AddComponent<AptitudeTestScreenHandler>();
        reader.IsUnlocked = true;
        var bookmarks = reader.GetComponent<WebsiteBookmarkPresenter>();
        var presenceBookmark = AppsSetup.Fill(AppsSetup.Prefab<OnlinePresenceBookmark>("OnlinePresenceBookmark"));
        foreach (var t in new[] { typeof(UnityEngine.UI.Extensions.FlowLayoutGroup), typeof(Toggle), typeof(UICollapsible) })
            presenceBookmark._websiteParent.gameObject.AddComponent(t);
        bookmarks._onlinePresenceBookmarkPrefab = presenceBookmark.gameObject;
        FlowBuilder.Set(bookmarks, "_bookmarkPrefab", AppsSetup.Fill(AppsSetup.Prefab<WebsiteBookmark>("WebsiteBookmark")).gameObject);
        var web = reader.GetComponent<WebsitePresenter>();
        web._blurDocumentOverlayPrefab = Host.NewPrefab("BlurDocumentOverlay");
        var window = reader.GetComponent<SwipeTabbedPresenter>();
        window._canvas = Ui("Window", reader.transform).transform;
        // Screens are made in this order and kept in steps; Step(0) makes the Profile screen. The
        // array keeps these screens out of the reparenting below.
        var steps = new[] { reader.AptitudeTest_Step1 = Step(1, reader), reader.AptitudeTest_Step2 = Step(2, reader), reader.AptitudeTest_Step3 = Step(3, reader),
            reader.AptitudeTest_Step4 = Step(4, reader), reader.AptitudeTest_Step5 = Step(5, reader), reader.AptitudeTest_Step6 = Step(6, reader),
            reader.AptitudeTest_Step7 = Step(7, reader), reader.AptitudeTest_Step8 = Step(8, reader), reader.Profile = Step(0, reader) };
        // Runs only after the step screens are assigned, so the references the screens set are in
        // place when filled.
        foreach (var c in reader.GetComponents<Component>()) Host.FillReferences(c);
        Object.DestroyImmediate(reader._appIconPresenter.gameObject);
        // Every other child of the reader moves under the window canvas; ToList snapshots the
        // children first, since reparenting changes the collection being enumerated.
        foreach (var child in reader.transform.Cast<Transform>().Where(t => t != window._canvas && !steps.Any(f => f.transform == t)).ToList())
            child.SetParent(window._canvas, false);
        foreach (var tab in new[] { "Bookmarks", "Website" })
        {
            // Tab 0 is Bookmarks and tab 1 Website, so _tabCanvases[1] below is the Website tab.
            window._tabCanvases.Add(Ui(tab, window._tabs).transform);
            window._tabButtons.Add(Btn(tab + "Tab", window._canvas, tab));
        }
        web._websiteParent.SetParent(window._tabCanvases[1], false);
        web._websiteParent.sizeDelta = new Vector2(ReaderSetup.Width, ReaderSetup.ViewHeight);
        // The website parent scrolls vertically with its own scrollbar, sized to the reader's
        // width and view height.
        web._websiteParent.gameObject.AddComponent<ScrollRect>().verticalScrollbar = Add<Scrollbar>("Scrollbar", web._websiteParent);
        // The overlays and the loading bar start hidden.
        foreach (var overlay in new Component[] { web._offlineDocumentOverlay, web._noConnectionToOrwellOverlay, web.LoadingBar }) overlay.gameObject.SetActive(false);
        web._blurDocumentOverlay.SetActive(false);
        // The site sits under its own "Sites" canvas, not inside the reader.
        Site(cosmos, Ui("Sites", canvas).transform);
    }

    /// <summary>A step's screen: a fader over its text.</summary>
    static FadeInOutAnimator Step(int step, Component reader)
    {
        // Step 0 gives a "Profile" screen labelled "Your profile"; step 3 gives
        // "AptitudeTest_Step3" labelled "Step 3 of 8".
        var screen = Fader(Ui(step == 0 ? "Profile" : "AptitudeTest_Step" + step, reader.transform), 1).GetComponent<FadeInOutAnimator>();
        Label("Text", screen.transform, step == 0 ? "Your profile" : "Step " + step + " of " + Steps);
        return screen;
    }

    /// <summary>The test's site: one page per step, each page a tab of the site's own presenter.</summary>
    static void Site(Cosmos cosmos, Transform parent)
    {
        var presence = Add<OnlinePresence>("AptitudeTestSite", parent);
        presence._id = "aptitude_test";
        presence._displayName = "Aptitude test";
        presence._gameObjectUI = presence.gameObject;
        presence._backgroundImage = presence.gameObject.AddComponent<Image>();
        presence.Header = Add<WebsiteHeader>("Header", presence.transform);
        presence.Header._id = "aptitude_test_header";
        // Pages are added as tabs in step order, so tab index i - 1 holds step i.
        var pages = presence.gameObject.AddComponent<TabbedWindowPresenter>();
        pages._canvas = presence.transform;
        var documents = new List<Document>();
        for (int i = 1; i <= Steps; i++)
        {
            var page = Add<Website>("Step" + i, presence.transform);
            page._id = "test_step" + i;
            page._displayName = "Aptitude test, step " + i;
            page._onlinePresence = presence;
            // Empty arrays rather than null for the page's timestamps and image assets.
            page.RelativeTimestamps = new RelativeTimestamp[0];
            page._imageAssets = new ImageAsset[0];
            Label("Text", page.transform, "Step " + i + " of the test.");
            // Only the last page, step 8, carries the chunk the flow unlocks.
            if (i == Steps) AppsContent.Chunk(page.transform, Chunk, "I passed the test");
            pages._tabCanvases.Add(page.transform);
            documents.Add(page);
            cosmos.Add(page, GameLanguage.Type.En);
        }
        // The presence gets its page list and joins the cosmos only after all its pages are added.
        FlowBuilder.Set(presence, "_documents", documents);
        cosmos.Add(presence, GameLanguage.Type.En);
    }
}
