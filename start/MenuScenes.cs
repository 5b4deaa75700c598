using System.Linq;
using Orwell.Applications.Intro;
using Orwell.Saving;
using Orwell.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The first scene (with the objects that live across scenes), the main menu, the aptitude test and the intro.
/// </summary>
public static class MenuScenes
{
    /// <summary>
    /// The number of portraits in the drawer, named "portrait0" to "portrait5".
    /// </summary>
    public const int Portraits = 6;

    public static void MainMenuLoader()
    {
        Persistent.Build();
        // Its Instance marks the kept scene that Commands.Show lists.
        new GameObject("MainMenuSceneLoader", typeof(MainMenuSceneLoader));
        new GameObject("LoadMainMenu", typeof(LoadMainMenu));
        MenuAptitudeTest.RegisterFlow();
        // The days' flows are in the game's Resources too (a rewind in the menu reads their chunk states): built as the
        // game scene builds them, on a controller that never wakes.
        var days = new GameObject("Days");
        // Inactive before the controller is added, so Unity calls none of its Awake or OnEnable.
        days.SetActive(false);
        var flows = days.AddComponent<FlowFSMController>();
        Days.Configure(flows);
        // Each day's starting states are registered under the flows folder and the day's name.
        foreach (var day in flows.Flows) Host.Register(FlowObjectUtility.FLOWS_STARTING_NODES_FOLDER + day._name, day._flowStateCollectionObject);
        // Only the collections stay registered; the controller and its object leave the scene at
        // once.
        Object.DestroyImmediate(days);
    }

    /// <summary>
    /// The menu's panels come first (their faders wake before the screen handler), then the managers, then the settings
    /// and quit buttons (they listen to the screen handler from their Awake).
    /// </summary>
    public static void MainMenu()
    {
        var canvas = Ui("Menu").transform;
        // One object holds the profile manager, the screen handler and the other managers.
        var pm = new GameObject("ProfileManager").AddComponent<ProfileManager>();
        var screens = pm.gameObject.AddComponent<MainMenuScreenHandler>();
        pm.gameObject.AddComponent<GameSceneLoader>();
        // With no variable set, the address is empty.
        pm.gameObject.AddComponent<MailChimpSubscriber>()._newsletterAddress = System.Environment.GetEnvironmentVariable("NEWSLETTER_ADDRESS") ?? "";
        pm.gameObject.AddComponent<GamePhaseManager>();
        pm.gameObject.AddComponent<SteamStatsAndAchievements>();

        var logo = Ui("Logo", canvas);
        Fader(logo, 1);
        logo.AddComponent<LogoAnimationPlayer>();
        Label("Title", logo.transform, "Main menu");

        // The profile view: a header (two faders) with the labels, and four slots that are the only children of "Slots".
        var view = screens.ProfileView = Ui("ProfileView", canvas);
        var header = Fader(Ui("Header", view.transform), 2);
        pm.NoProfilesFirstStartLabelsParent = Label("FirstStart", header.transform, "No profile yet. Create one to start.").gameObject;
        pm.ProfilesExistLabelsParent = Label("ProfilesExist", header.transform, "Choose your profile.").gameObject;
        pm.SlotsOccupiedLabel = Label("SlotsOccupied", header.transform, "All profile slots are occupied.");
        var slots = Ui("Slots", view.transform).transform;
        // Four slots, Slot1 to Slot4, the only children of Slots.
        pm.ProfileSlots = Enumerable.Range(1, 4).Select(i => Slot("Slot" + i, slots)).ToArray();

        screens.CreateProfile_FirstStart = Ui("CreateProfile_FirstStart", canvas);

        var step1 = screens.CreateProfile_Step1 = Fader(Ui("CreateProfile_Step1", canvas), 1);
        pm.PortraitSelector = PortraitSelection(step1.transform);
        pm.MissingPortraitImage = Add<Image>("MissingPortrait", step1.transform);
        // Invisible until its colour is changed.
        pm.MissingPortraitImage.color = Color.clear;
        // The out parameters hand the field's placeholder and text labels to the manager.
        pm.ProfileNameInputField = Input("Name", step1.transform, "Enter your name", out pm.ProfileNamePlaceholderLabel, out pm.ProfileNameInputLabel);

        var step2 = screens.CreateProfile_Step2 = Fader(Ui("CreateProfile_Step2", canvas), 1);
        pm.Step2TitleLabel = Label("Title", step2.transform);
        pm.Step2ApplicantsLabel = Label("Applicants", step2.transform);
        // The e-mail field's placeholder is not kept by the manager.
        pm.ProfileEMailInputField = Input("EMail", step2.transform, "Your e-mail (optional)", out _, out pm.ProfileEMailInputLabel);

        var step3 = screens.CreateProfile_Step3 = Fader(Ui("CreateProfile_Step3", canvas), 1);
        pm.TermsOfConditionToggle = Add<Toggle>("Terms", step3.transform);
        pm.TOCLabel = Label("TermsLabel", step3.transform, "I agree to the terms of service.");

        var complete = screens.CreateProfile_Complete = Fader(Ui("CreateProfile_Complete", canvas), 3);
        pm.ProfileLoadingStatusLabel = Label("Status", complete.transform);
        pm.SavegameLoadingBar = Add<Image>("LoadingBar", complete.transform);
        pm.ProfileLoadingAnimation = Add<LoadingScreenAnimation>("Loading", complete.transform);
        pm.ProfileLoadingAnimation.LoadingIcon = Add<Image>("Icon", Ui("Spinner", pm.ProfileLoadingAnimation.transform).transform);
        pm.ProfileLoadingAnimation.FinishedImage = Add<Image>("Done", pm.ProfileLoadingAnimation.transform);

        // The creation frame: its buttons get their listeners from the current step; Cancel ends creation or the test.
        var master = screens.CreateProfile_Master = Fader(Ui("CreateProfile_Master", canvas), 2);
        pm.PreviousStepButton = Btn("Previous", master.transform, "Previous step");
        pm.NextStepButton = Btn("Next", master.transform, "Next step");
        pm.CancelProfileCreationButton = Btn("Cancel", master.transform, "Cancel", pm.CancelProfileCreation);
        // A second listener: each click runs CancelProfileCreation, then CancelAptitudeTest.
        pm.CancelProfileCreationButton.onClick.AddListener(pm.CancelAptitudeTest);
        pm.ProfileCreationErrorMsgLabel = Label("Error", master.transform);

        var settings = screens.Settings = Fader(Ui("Settings", canvas), 1);
        var menuSettings = settings.AddComponent<MainMenuSettings>();
        menuSettings.SoundSlider = Add<Slider>("Sound", settings.transform);
        Btn("SoundDown", settings.transform, "-", menuSettings.LowerSoundVolume);
        Btn("SoundUp", settings.transform, "+", menuSettings.RaiseSoundVolume);
        menuSettings.VoiceOverVolumeSlider = Add<Slider>("VoiceOver", settings.transform);
        Btn("VoiceOverDown", settings.transform, "-", menuSettings.LowerVoiceOverVolume);
        Btn("VoiceOverUp", settings.transform, "+", menuSettings.RaiseVoiceOverVolume);
        // Both window-mode toggles share one group, so at most one is on.
        var windowMode = settings.AddComponent<ToggleGroup>();
        (menuSettings.FullscreenOnToggle = Add<Toggle>("Fullscreen", settings.transform)).group = windowMode;
        (menuSettings.FullscreenOffToggle = Add<Toggle>("Windowed", settings.transform)).group = windowMode;
        menuSettings.FullscreenOnToggle.isOn = true; // as the scene holds it: the settings listen to this toggle only
        Back(settings.transform);

        var options = screens.ProfileOptions = Fader(Ui("ProfileOptions", canvas), 1);
        var optionsWindow = options.AddComponent<ProfileOptionsWindow>();
        for (int i = 1; i <= 3; i++) Episode("Episode" + i, options.transform);
        // Runs after the three episode slots exist and before the button listeners below, which
        // use the filled fields.
        Host.FillReferences(optionsWindow);
        optionsWindow._loadEpisodeButton.onClick.AddListener(optionsWindow.RewindSaveGame);
        Label("Text", optionsWindow._loadEpisodeButton.transform, "Load episode");
        Label("Text", optionsWindow._storyNotCompletedWarningLabel.transform, "Complete the story once to load an episode.");
        Btn("Delete", options.transform, "Delete profile", optionsWindow.DeleteCurrentProfile);
        Back(options.transform);

        var recruiters = screens.RecruiterWindow = Fader(Ui("RecruiterWindow", canvas), 1);
        var recruiterWindow = recruiters.AddComponent<RecruiterSelectionWindow>();
        for (int i = 1; i <= 5; i++) Episode("Recruiter" + i, recruiters.transform);
        // The recruiter choice is given the creation frame's Next button.
        recruiterWindow._confirmRecruiterSelectionButton = pm.NextStepButton;
        Host.FillReferences(recruiterWindow);
        Label("Text", recruiterWindow._recruiterAvailableLabel.transform, "Choose the investigator you pair with.");
        Label("Text", recruiterWindow._noRecruiterAvailableLabel.transform, "No investigator found: you work without pairing.");

        pm._eventSystemGO = new GameObject("EventSystem", typeof(EventSystem));
        // These buttons have no parent, so they are roots outside the menu canvas; they are added
        // once the screen handler is set up.
        var settingsButton = Btn("SettingsButton", null, "Settings").gameObject.AddComponent<SettingsButton>();
        var quitButton = Btn("QuitButton", null, "Quit").gameObject.AddComponent<QuitGameButton>();
        // Both buttons fade in when the first-start sequence ends.
        screens.OnMainMenuFirstStartEnded.AddListener(settingsButton.FirstStartFadeIn);
        screens.OnMainMenuFirstStartEnded.AddListener(quitButton.FirstStartFadeIn);
    }

    public static void AptitudeTest() => MenuAptitudeTest.Build();

    /// <summary>The intro's own content is not part of the game's code: the scene shows that it started, and its end (Continue)
    /// logs the new profile in, as a click on its slot does.</summary>
    public static void Intro()
    {
        var intro = Ui("Intro").transform;
        Label("Title", intro, "Intro");
        Btn("Continue", intro, "Continue",
            () => ProfileManager.Instance.ProfileSlots.First(s => s.AttachedSaveGame == SaveGameManager.Instance.CurrentSession).LoadAttachedSavegame());
    }

    /// <summary>A profile card: the "create" content or the profile's name, days, portrait and options button.</summary>
    static UIProfileSlot Slot(string name, Transform parent)
    {
        var slot = Add<UIProfileSlot>(name, parent);
        Host.FillReferences(slot);
        Label("Text", slot._createProfileContent.transform, "Create profile");
        foreach (Component c in new Component[] { slot._profileNameLabel, slot._profileDayOnDutyLabel, slot._profilePortrait, slot._optionsButton })
            c.transform.SetParent(slot._profileContent.transform, false);
        Label("Text", slot._optionsButton.transform, "Options");
        return slot;
    }

    /// <summary>The portrait button with its drawer of portraits; a click on one picks it.</summary>
    static UIProfilePortraitSelection PortraitSelection(Transform parent)
    {
        var go = Ui("Portrait", parent);
        go.AddComponent<Image>();
        var selection = go.AddComponent<UIProfilePortraitSelection>();
        go.AddComponent<Button>().onClick.AddListener(selection.TogglePortraitDrawer);
        selection.PortraitGrid = Ui("PortraitGrid", go.transform).transform;
        for (int i = 0; i < Portraits; i++)
        {
            var portrait = Add<Image>("Portrait" + i, selection.PortraitGrid);
            portrait.sprite = Placeholder("portrait" + i);
            // The portrait variable is new on each pass, so each button sets its own image.
            portrait.gameObject.AddComponent<Button>().onClick.AddListener(() => selection.SetPortrait(portrait));
        }
        selection.ArrowButton = Btn("Arrow", go.transform, ">", selection.TogglePortraitDrawer);
        return selection;
    }

    static void Episode(string name, Transform parent)
    {
        var slot = Add<UIEpisodeSlot>(name, parent);
        slot.gameObject.AddComponent<Image>();
        slot.gameObject.AddComponent<LayoutElement>();
        // Both the shrunk and the expanded label show the slot's name.
        slot._labelShrinked = Label("Label", slot.transform, name).gameObject;
        slot._labelExpanded = Label("LabelExpanded", slot.transform, name).gameObject;
    }

    static void Back(Transform parent)
    {
        var back = Add<SwitchMainMenuViewButton>("Back", parent);
        back.SwitchToView = MainMenuScreenHandler.MainMenuView.ProfileView;
        Label("Text", back.transform, "Back");
    }

    static TMP_InputField Input(string name, Transform parent, string hint, out TextMeshProUGUI placeholder, out TextMeshProUGUI text)
    {
        var field = Add<TMP_InputField>(name, parent);
        field.placeholder = placeholder = Label("Placeholder", field.transform, hint);
        // The hint shows grey, the typed text black.
        placeholder.color = Color.grey;
        text = Label("Text", field.transform);
        text.color = Color.black;
        return field;
    }

    // ---- building blocks of the scenes ----
    internal static GameObject Ui(string name, Transform parent = null)
    {
        // Built with a RectTransform from the start; with a parent, its local layout is kept.
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    internal static T Add<T>(string name, Transform parent) where T : Component => Ui(name, parent).AddComponent<T>();

    internal static TextMeshProUGUI Label(string name, Transform parent, string text = "")
    {
        var label = Add<TextMeshProUGUI>(name, parent);
        label.text = text;
        return label;
    }

    internal static Button Btn(string name, Transform parent, string text, UnityAction onClick = null)
    {
        var image = Add<Image>(name, parent);
        var button = image.gameObject.AddComponent<Button>();
        Label("Text", image.transform, text);
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>Adds faders (FadeInOutAnimator) to a panel, each over two groups of the panel's graphics.</summary>
    internal static GameObject Fader(GameObject panel, int faders)
    {
        for (int i = 0; i < faders; i++)
        {
            var fader = panel.AddComponent<FadeInOutAnimator>();
            // Two elements per fader, all on the panel itself: Fader(panel, 2) adds two faders and
            // four elements.
            fader.AnimationElements.Add(panel.AddComponent<FadeInOutAnimatedElement>());
            fader.AnimationElements.Add(panel.AddComponent<FadeInOutAnimatedElement>());
        }
        return panel;
    }

    internal static Sprite Placeholder(string name)
    {
        // A 1 by 1 sprite, pivot at the bottom left, told apart only by its name.
        var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }
}
