using System.Linq;
using Orwell.Applications;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static AppsSetup;

/// <summary>
/// The game scene: the desktop with its apps and tools, the world registry and the story flow of each day.
/// Objects are named after the fields that hold them (Host.FillReferences), so paths read as the code does.
/// It builds with AppsSetup's Add and Fill; its own New and Prefab make plain objects (no RectTransform unless the
/// component needs one).
/// </summary>
public static class GameScene
{
    /// <summary>The scene's language (its GameLanguage's): the content is registered and written in it.</summary>
    public static GameLanguage.Type Language = GameLanguage.Type.En;

    public static void Build()
    {
        // Kept for EndOfGameAnimation and Demiurge, which are given it below.
        var eventSystem = new GameObject("EventSystem", typeof(EventSystem)).GetComponent<EventSystem>();
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
        var root = canvas.transform;
        var apps = Add<ApplicationManager>(root);
        var wallpaper = apps._wallpaper;
        apps._wallpaperOfflineColor = new Color(0.3f, 0.3f, 0.35f);   // the wallpaper's grey while the server is offline
        var desktop = New("Desktop", root);
        apps._headerGO.transform.SetParent(desktop, false);
        apps._symesNotModalGO.transform.SetParent(desktop, false);
        Add<AppLinePresenter>(desktop);
        Add<WeatherTool>(desktop);
        Add<TickerTool>(desktop, t => { t._tickerIconHot.AddComponent<Image>(); t._tickerIconNormal.AddComponent<Image>(); });
        Add<TimeTool>(desktop, t => t.TimeBar.gameObject.AddComponent<Image>());
        Add<DateTool>(desktop, t => t._dateLabel.text = "April 12, 2017");
        Add<CommentaryTool>(desktop, t =>
        {
            var p = t.GetComponent<CommentaryPresenter>();
            // The modal's parts move under its root so they show and hide with it; SetParent with
            // false keeps their local layout.
            foreach (var c in new Component[] { p._commentImageModal, p._commentTextModal, p._objectiveImageModal, p._objectiveTextModal,
                p._modalHeaderTitleText, p._modalHeaderFlavorText, p._objectiveImageBackground, p._forwardImageButton })
                c.transform.SetParent(p._modalUi.transform, false);
            p._objectivePrefab = Prefab<TextMeshProUGUI>("Objective").gameObject;
            p._logBubblePrefab = Prefab<Image>("LogBubble").gameObject;
            New<TextMeshProUGUI>("Text", p._logBubblePrefab.transform);
        });

        Add<IngameMenuTool>(root, m =>
        {
            var ui = m._ingameMenuUI.transform;
            foreach (var c in new Component[] { m._newObjectiveParent, m._completedObjectiveParent, m._toMainMenuButton, m._quitButton,
                m._toggleLogButtonOrwellLogoIngameMenu, m._dateLabel, m._weatherDescriptionLabel, m._mottoOfTheDayLabel, m._degreeLabel, m._weatherIcon })
                c.transform.SetParent(ui, false);
            New<TextMeshProUGUI>("Header", m._newObjectiveParent).text = "Objectives";
            New<TextMeshProUGUI>("Header", m._completedObjectiveParent).text = "Solved";
            m._toMainMenuButtonGO = m._toMainMenuButton.gameObject;
            m._quitButtonGO = m._quitButton.gameObject;
        });
        var logoutAnimation = Prefab<ScaleImageAnimation>("LogoutButtonAnimation");
        Add<LogoutTool>(root, before: t => t.LogoutButtonAnimationPrefab = logoutAnimation, set: t =>
        {
            foreach (var label in new[] { t._episodeLabelTop, t._episodeLabelBottom })
            {
                label.transform.SetParent(t._episodeLabelOverlay.transform, false);
                t._episodeLabelOverlay.AnimationElements.Add(label.gameObject.AddComponent<FadeInOutAnimatedElement>());
            }
            var ui = t._debriefingUI.transform;
            foreach (var c in new Component[] { t._window, t._nextDayButton, t._toMainMenuButton, t._summaryDayXLabel, t._toMainMenuLabel })
                c.transform.SetParent(ui, false);
            Fill(t._window, w =>
            {
                w._globalEntryUI = Prefab<Transform>("GlobalEntry").gameObject;
                New<TextMeshProUGUI>("Headline", w._globalEntryUI.transform);
                New<TextMeshProUGUI>("Text", w._globalEntryUI.transform);
                w._personEntryUI = Prefab<TextMeshProUGUI>("PersonEntry").gameObject;
                w._personDataColumnPrefab = Prefab<DebriefingPersonUI>("PersonColumn", true).gameObject;
                w._personDataSecondColumnPrefab = Prefab<DebriefingPersonUI>("PersonSecondColumn").gameObject;
                w._verticalLinePrefab = Prefab<Image>("VerticalLine").gameObject;
            });
        });
        Add<TeaserScreenTool>(root, t =>
        {
            // Three teaser faders, each fading the same three texts; all stay hidden until a
            // teaser plays.
            t._teaserFades = Enumerable.Range(1, 3).Select(i => New<FadeInOutAnimator>("Teaser" + i, t._teaserBackground.transform)).ToArray();
            foreach (var f in t._teaserFades)
                foreach (var text in new[] { "To be continued", "Thank you for playing", "More soon" })
                {
                    var element = New<FadeInOutAnimatedElement>("Text", f.transform);
                    element.gameObject.AddComponent<TextMeshProUGUI>().text = text;
                    f.AnimationElements.Add(element);
                }
            foreach (var f in t._teaserFades) f.gameObject.SetActive(false);
            t._mainMenuButtonCentered.gameObject.AddComponent<Image>();
            t._mainMenuButtonCenteredFade.AnimationElements.Add(t._mainMenuButtonCentered.gameObject.AddComponent<FadeInOutAnimatedElement>());
            // The end buttons start hidden and only show when the teaser screen shows them.
            t._mainMenuButtonCentered.gameObject.SetActive(false);
            t._mainMenuButtonLeft.gameObject.SetActive(false);
            t._openShopButton.gameObject.SetActive(false);
        });
        Add<GreyOutTool>(root);
        Add<FullscreenLoadingScreen>(root, s => { s.BackgroundImage.gameObject.SetActive(false); s.ElementsParent.gameObject.SetActive(false); });
        Add<ToolTip>(New("ToolTipParent", root));
        Add<ResolutionManager>(root);
        Add<EndOfGameAnimation>(root, e =>
        {
            // Logos and credits start hidden; only the four logos get an Image, Credits gets the
            // thanks text below.
            foreach (var logo in new[] { e.OrwellLogo, e.OSLogo, e.SALogo, e.OrwellLogoStatic, e.Credits }) logo.SetActive(false);
            foreach (var logo in new[] { e.OrwellLogo, e.OSLogo, e.SALogo, e.OrwellLogoStatic }) logo.AddComponent<Image>();
            e.BWBackgroundImage.gameObject.SetActive(false);
            e.ReaderWebsiteContent.AddComponent<RectTransform>();
            e.StartMusic = Persistent.BlankClip("StartMusic", 44);
            e.BrokenLoop = Persistent.BlankClip("BrokenLoop", 10);
            e.EndMusic = Persistent.BlankClip("EndMusic", 60);
            New<TextMeshProUGUI>("Thanks", e.Credits.transform).text = "Thank you for playing";
        }, e => { e.UIParent = desktop.gameObject; e._eventSystem = eventSystem; e.BackgroundImage = wallpaper; });
        // The overlay is found even while inactive; the two hidden canvases are placed under it.
        var black = Add<DLCEndAnimation>(root, null, a => { FlowBuilder.Set(a, "UIParent", desktop); FlowBuilder.Set(a, "BackgroundImage", wallpaper); })
            .GetComponentInChildren<OverlayController>(true).transform;
        foreach (var name in new[] { "Canvas", "VisualizerCanvas" }) New<Canvas>(name, black).gameObject.SetActive(false);

        Add<FlowEventManager>(root);
        Add<Cosmos>(root, c => Days.Persons(c));
        Add<GameLanguage>(root, l => l._language = Language);
        Add<FlowFSMController>(root, Days.Configure);
        Add<GameEventManager>(root);
        Add<NameResolver>(root);
        Add<PortraitManager>(root);
        Add<CursorController>(root);
        Add<TimeEventManager>(root);
        Add<ContentImportPrefabs>(root, null, p =>
        {
            // Every GameObject field gets a prefab named after the field without its leading
            // underscores: "_foo" gives "foo".
            foreach (var f in typeof(ContentImportPrefabs).GetFields().Where(f => f.FieldType == typeof(GameObject)))
                f.SetValue(p, Host.NewPrefab(f.Name.TrimStart('_')));
            // These two replace the blank prefabs the loop gave them, with filled objective
            // entries.
            p._newObjectiveIngameMenuEntry = Prefab<ObjectiveIngameMenuEntry>("NewObjective", true).gameObject;
            p._completedObjectiveIngameMenuEntry = Prefab<ObjectiveIngameMenuEntry>("SolvedObjective", true).gameObject;
        });
        Add<ContentImportPrefabsIgnorance>(root, null, p =>
        {
            p.UpdateBoxPrefab = Host.NewPrefab("UpdateBox");
            p.InfluencerUpdateBoxPrefab = Host.NewPrefab("InfluencerUpdateBox");
            p.SoundSpectrumVisualizer = Host.NewPrefab("SoundSpectrumVisualizer");
        });

        // The portraits' art, as named blank sprites: the anonymous ones (of the profiler and of its relationship finder), the
        // commentary's speaker's large and small one, and Anna's own.
        foreach (var path in new[] { "Portraits/", "PortraitsRelationshipFinder/" }.SelectMany(f => new[] { f + "profiler_anonymous_portrait", f + "profiler_anonymous_portrait_female" })
            .Concat(new[] { "large/", "small/" }.Select(size => "PortraitsCommentary/" + size + Days.Supervisor)).Append("Portraits/" + Documents.AnnaPortrait))
            Host.Register(path, MenuScenes.Placeholder(path));
        // The reader and the apps are built into the desktop after the tools, so the tools sit
        // below them in the hierarchy.
        ReaderSetup.Build(desktop);
        AppsSetup.Build(desktop);

        // Runs after everything is built, so animations added by the reader and apps get their
        // Image too; the logout prefab is not under the canvas, so it is appended.
        foreach (var a in canvas.GetComponentsInChildren<ScaleImageAnimation>(true).Append(logoutAnimation)) a.mImage = a.GetComponent<Image>();
        // Each overlay shows its children; its Image gives the overlay's colour.
        foreach (var o in canvas.GetComponentsInChildren<OverlayController>(true))
            if (o.GetComponentInChildren<Image>(true) == null) New<Image>("Overlay", o.transform).gameObject.SetActive(false);
        // Added last, with the event system and the main canvas of this scene.
        Add<Demiurge>(root, null, d => { d._eventSystem = eventSystem; d._mainCanvas = canvas.GetComponent<Canvas>(); });
    }

    /// <summary>
    /// A plain UI object: a RectTransform and nothing more.
    /// </summary>
    static Transform New(string name, Transform parent) => New<RectTransform>(name, parent);

    static T New<T>(string name, Transform parent) where T : Component
    {
        var go = new GameObject(name);
        // False keeps local position, rotation and scale, not the world ones.
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    static T Prefab<T>(string name, bool fill = false) where T : Component
    {
        var c = Host.NewPrefab(name).AddComponent<T>();
        // With fill, the component goes through AppsSetup's Fill before it is used as a prefab.
        return fill ? Fill(c) : c;
    }
}
