/*
 * Drives one shared modal confirmation dialog. ShowPopUp fills its labels, picks icons and button
 * tints per PopUpMode, rewires both buttons and fades the panel in; HidePopUp fades it out. On
 * every show both buttons have their listeners cleared, get HidePopUp first and then the mode's
 * actions, so a press both closes the dialog and runs that action. An optional string list can
 * cycle through the second dialogue row and, once it runs out, invokes the Yes listeners by code.
 * Fade-in and fade-out share one coroutine that runs on unscaled time and reports its state
 * through IsPopUpActive and AnimationRunning.
 */
using Orwell.Applications;
using Orwell.Saving;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MenuPopUp : MonoBehaviour
{
    #region Variables
    public Button YesButton;

    public Button NoButton;

    /// <summary>
    /// Yes and No tints applied only in CallPickupPrompt mode.
    /// </summary>
    public Color _callYesButtonColor;

    public Color _callNoButtonColor;

    /// <summary>
    /// Yes and No tints applied only in ChatPickupPrompt mode.
    /// </summary>
    public Color _chatYesButtonColor;

    public Color _chatNoButtonColor;

    /// <summary>
    /// Captured in Start and restored by every mode except the two pickup prompts, so pickup tints
    /// do not carry into later dialogs.
    /// </summary>
    private Color YesButtonDefaultColor;

    private Color NoButtonDefaultColor;

    public Image TitleEndDayIcon;

    public Image TitleQuitGameIcon;

    public Image TitleCallGameIcon;

    public Image TitleChatGameIcon;

    public Image TitleDeleteProfileIcon;

    public Image TitleRewindProfileIcon;

    public Image MainIconBG;

    public Image MainAlertIcon;

    public Image MainProfileIcon;

    public Image Background;

    public TextMeshProUGUI TitleLabel;

    public TextMeshProUGUI DialogueRow1Label;

    public TextMeshProUGUI DialogueRow2Label;

    public TextMeshProUGUI NoButtonLabel;

    public TextMeshProUGUI YesButtonLabel;

    public CanvasGroup ElementsParent;

    /// <summary>
    /// Becomes true as soon as a fade-in starts and false only when a fade-out has finished, so it
    /// stays true through the whole hide animation.
    /// </summary>
    public bool IsPopUpActive;

    /// <summary>
    /// Handle of the running row-2 cycling coroutine, or null; kept so that a new show or a hide
    /// can stop the previous cycle.
    /// </summary>
    private Coroutine _currentSwitchTextRoutine;

    #endregion

    #region Properties
    /// <summary>
    /// Assigned by the first instance to wake; any later instance destroys its grandparent object.
    /// </summary>
    public static MenuPopUp Instance { get; private set; }

    /// <summary>
    /// True only while PopUpAnimation's interpolation loop runs, in either direction.
    /// </summary>
    public bool AnimationRunning { get; private set; }
    #endregion

    #region Unity methods
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        // recycle me if not the current instance
        else
        {
            // A second copy removes the whole hierarchy two levels up, which contains this dialog.
            Destroy(transform.parent.parent.gameObject);
        }
        // The grandparent object survives scene loads, so Instance stays usable across scenes.
        DontDestroyOnLoad(transform.parent.parent.gameObject);
    }
    
    void Start()
    {
        // ShowPopUp later overwrites these graphics' colors, so this read records the authored
        // colors only if it happens before a show has tinted them.
        YesButtonDefaultColor = YesButton.targetGraphic.color;
        NoButtonDefaultColor = NoButton.targetGraphic.color;
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Runs the action after delay seconds of scaled game time, on a coroutine owned by this
    /// component.
    /// </summary>
    private void DelayedAction(UnityEngine.Events.UnityAction action, float delay)
    {
        StartCoroutine(DelayedActionRoutine(action, delay));
    }

    private IEnumerator DelayedActionRoutine(UnityEngine.Events.UnityAction action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    /// <summary>
    /// Shows texts[displayNextIndex] after waiting delay seconds, then starts itself for the next
    /// index; past the end it invokes the Yes listeners, so the dialog confirms itself. With three
    /// texts and delay 1, row 2 changes at about 1 s, 2 s and 3 s. Yes fires right after the third
    /// change, because the end check comes before any wait. With delay 0 nothing yields, so the
    /// whole chain runs inside the starting call.
    /// </summary>
    private IEnumerator SwitchText(TextMeshProUGUI textfield, float delay, string[] texts, int displayNextIndex)
    {
        if (displayNextIndex < texts.Length)
        {
            if (delay > 0.0f)
                yield return new WaitForSeconds(delay);

            textfield.SetText(texts[displayNextIndex]);
            // An empty or null entry disables the label for that step rather than showing an empty
            // row.
            textfield.enabled = !string.IsNullOrEmpty(texts[displayNextIndex]);
            _currentSwitchTextRoutine = StartCoroutine(SwitchText(textfield, delay, texts, ++displayNextIndex));
        }
        else
        {
            // Invoking onClick runs HidePopUp plus the mode's Yes action, just as a real click
            // would.
            YesButton.onClick.Invoke();
            _currentSwitchTextRoutine = null;
        }
    }

    private void StartTextCycling(PopUpStrings strings)
    {
        // Only one cycle may run, so an earlier one is stopped before it can overwrite row 2 or
        // fire Yes on the new dialog.
        if (_currentSwitchTextRoutine != null)
        {
            StopCoroutine(_currentSwitchTextRoutine);
            _currentSwitchTextRoutine = null;
        }

        // Without a list, row 2 keeps the static DialogueRow2Text that ShowPopUp set.
        if (strings.DialogueRow2Texts != null)
        {
            _currentSwitchTextRoutine = StartCoroutine(SwitchText(DialogueRow2Label, strings.DialogueRow2SwitchDelay, strings.DialogueRow2Texts, 0));
        }
    }

    private void SetupNoButton(string buttonText)
    {
        // An empty or null label hides the No button and its text, leaving a single-choice notice.
        NoButton.gameObject.SetActive(!string.IsNullOrEmpty(buttonText));
        NoButtonLabel.gameObject.SetActive(!string.IsNullOrEmpty(buttonText));
        NoButtonLabel.text = buttonText;
        // Drops the listeners from the previous show; without this, each show would stack another
        // copy of the old actions.
        NoButton.onClick.RemoveAllListeners();
        NoButton.onClick.AddListener(HidePopUp);
    }

    private void SetupYesButton(string buttonText)
    {
        YesButtonLabel.text = buttonText;
        // Same reset for Yes; ShowPopUp adds the mode-specific action after this.
        YesButton.onClick.RemoveAllListeners();
        YesButton.onClick.AddListener(HidePopUp);
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Order matters. Text and cycling are set first, and both buttons are reset with HidePopUp as
    /// their first listener. Then the optional No callback and the mode's actions are appended, and
    /// only after that is the panel activated and faded in. profilePortrait is used only by
    /// DeleteProfile and the two pickup prompts; callbackDelay applies only to
    /// optionalNoButtonCallback.
    /// </summary>
    public void ShowPopUp(PopUpMode mode, PopUpStrings strings, Sprite profilePortrait = null, UnityEngine.Events.UnityAction optionalNoButtonCallback = null, float callbackDelay = 2f)
    {
        TitleLabel.text = strings.TitleText;

        DialogueRow1Label.text = strings.DialogueRow1Text;
        // Row 2 text is overwritten only when non-empty, but otherwise the label is disabled, so
        // stale text from an earlier dialog does not show.
        if (!string.IsNullOrEmpty(strings.DialogueRow2Text))
        {
            DialogueRow2Label.text = strings.DialogueRow2Text;
        }
        DialogueRow2Label.enabled = !string.IsNullOrEmpty(strings.DialogueRow2Text);
        // Cycling starts after the static text is set, so with a positive delay the static text
        // shows for one delay before the first list entry replaces it.
        StartTextCycling(strings);

        SetupNoButton(strings.NoButtonText);
        SetupYesButton(strings.YesButtonText);

        // The callback is delayed, so it runs callbackDelay seconds after HidePopUp has started
        // the fade-out; at normal time scale the default 2 s ends after the 0.5 s fade.
        if (optionalNoButtonCallback != null)
        {
            NoButton.onClick.AddListener(() =>
            {
                DelayedAction(optionalNoButtonCallback, callbackDelay);
            });
        }

        // Each case chooses the visible title icon and main image, the button tints, and the extra
        // Yes (and sometimes No) listeners.
        switch (mode)
        {
            case PopUpMode.DeleteProfile:
                MainIconBG.gameObject.SetActive(false);
                MainAlertIcon.gameObject.SetActive(false);
                MainProfileIcon.gameObject.SetActive(true);
                // A null portrait leaves whatever sprite the icon showed last.
                if (profilePortrait != null)
                {
                    MainProfileIcon.sprite = profilePortrait;
                }

                this.TitleEndDayIcon.gameObject.SetActive(false);
                this.TitleQuitGameIcon.gameObject.SetActive(false);
                this.TitleDeleteProfileIcon.gameObject.SetActive(true);
                this.TitleRewindProfileIcon.gameObject.SetActive(false);
                this.TitleCallGameIcon.gameObject.SetActive(false);
                this.TitleChatGameIcon.gameObject.SetActive(false);

                YesButton.targetGraphic.color = YesButtonDefaultColor;
                NoButton.targetGraphic.color = NoButtonDefaultColor;

                // Yes and No each get a ProfileManager action on top of HidePopUp.
                YesButton.onClick.AddListener(ProfileManager.Instance.LaunchSetProfileDeletion);
                NoButton.onClick.AddListener(ProfileManager.Instance.ResetProfileForDeletion);
                break;
            case PopUpMode.RewindProfile:
                MainIconBG.gameObject.SetActive(false);
                MainAlertIcon.gameObject.SetActive(false);
                MainProfileIcon.gameObject.SetActive(true);

                // In this mode the portrait comes from ProfileOptionsWindow's selected episode,
                // not from profilePortrait.
                Sprite portrait = ProfileOptionsWindow.Instance.GetSelectedEpisodeImage();

                if (portrait != null)
                {
                    MainProfileIcon.sprite = portrait;
                }

                this.TitleEndDayIcon.gameObject.SetActive(false);
                this.TitleQuitGameIcon.gameObject.SetActive(false);
                this.TitleDeleteProfileIcon.gameObject.SetActive(false);
                this.TitleRewindProfileIcon.gameObject.SetActive(true);
                this.TitleCallGameIcon.gameObject.SetActive(false);
                this.TitleChatGameIcon.gameObject.SetActive(false);

                YesButton.targetGraphic.color = YesButtonDefaultColor;
                NoButton.targetGraphic.color = NoButtonDefaultColor;

                YesButton.onClick.AddListener(ProfileManager.Instance.LaunchRewindAndLoadProfile);
                // No reuses the same ProfileManager reset as DeleteProfile.
                NoButton.onClick.AddListener(ProfileManager.Instance.ResetProfileForDeletion);
                break;
            case PopUpMode.EndDay:
                MainIconBG.gameObject.SetActive(true);
                MainAlertIcon.gameObject.SetActive(true);
                MainProfileIcon.gameObject.SetActive(false);
                this.TitleEndDayIcon.gameObject.SetActive(true);
                this.TitleQuitGameIcon.gameObject.SetActive(false);
                this.TitleDeleteProfileIcon.gameObject.SetActive(false);
                this.TitleRewindProfileIcon.gameObject.SetActive(false);
                this.TitleCallGameIcon.gameObject.SetActive(false);
                this.TitleChatGameIcon.gameObject.SetActive(false);

                YesButton.targetGraphic.color = YesButtonDefaultColor;
                NoButton.targetGraphic.color = NoButtonDefaultColor;

                // Only Yes gets an extra action here; No just hides the dialog and runs any
                // optional callback.
                YesButton.onClick.AddListener(ApplicationManager.LogoutTool.OpenDebriefingWindow);

                break;
            case PopUpMode.QuitGame:
                MainIconBG.gameObject.SetActive(true);
                MainAlertIcon.gameObject.SetActive(true);
                MainProfileIcon.gameObject.SetActive(false);
                this.TitleEndDayIcon.gameObject.SetActive(false);
                this.TitleQuitGameIcon.gameObject.SetActive(true);
                this.TitleDeleteProfileIcon.gameObject.SetActive(false);
                this.TitleRewindProfileIcon.gameObject.SetActive(false);
                this.TitleCallGameIcon.gameObject.SetActive(false);
                this.TitleChatGameIcon.gameObject.SetActive(false);

                YesButton.targetGraphic.color = YesButtonDefaultColor;
                NoButton.targetGraphic.color = NoButtonDefaultColor;

                YesButton.onClick.AddListener(QuitApplication);
                break;

            // Uses the same title icon as QuitGame; only the Yes action differs.
            case PopUpMode.QuitToMainMenu:
                MainIconBG.gameObject.SetActive(true);
                MainAlertIcon.gameObject.SetActive(true);
                MainProfileIcon.gameObject.SetActive(false);
                this.TitleEndDayIcon.gameObject.SetActive(false);
                this.TitleQuitGameIcon.gameObject.SetActive(true);
                this.TitleDeleteProfileIcon.gameObject.SetActive(false);
                this.TitleRewindProfileIcon.gameObject.SetActive(false);
                this.TitleCallGameIcon.gameObject.SetActive(false);
                this.TitleChatGameIcon.gameObject.SetActive(false);

                YesButton.targetGraphic.color = YesButtonDefaultColor;
                NoButton.targetGraphic.color = NoButtonDefaultColor;

                // If no Demiurge instance exists, Yes only closes the dialog.
                if (Demiurge.GetInstance() != null)
                {
                    YesButton.onClick.AddListener(Demiurge.GetInstance().EnterMainMenu);
                }
                break;

            case PopUpMode.CallPickupPrompt:
                MainIconBG.gameObject.SetActive(false);
                MainAlertIcon.gameObject.SetActive(false);
                MainProfileIcon.gameObject.SetActive(true);
                this.TitleEndDayIcon.gameObject.SetActive(false);
                this.TitleQuitGameIcon.gameObject.SetActive(false);
                this.TitleDeleteProfileIcon.gameObject.SetActive(false);
                this.TitleRewindProfileIcon.gameObject.SetActive(false);
                this.TitleCallGameIcon.gameObject.SetActive(true);
                this.TitleChatGameIcon.gameObject.SetActive(false);

                if (profilePortrait != null)
                {
                    MainProfileIcon.sprite = profilePortrait;
                }

                YesButton.onClick.AddListener(ApplicationManager.Listener.OpenPromptedCall);

                YesButton.targetGraphic.color = _callYesButtonColor;
                NoButton.targetGraphic.color = _callNoButtonColor;
                break;

            case PopUpMode.ChatPickupPrompt:
                MainIconBG.gameObject.SetActive(false);
                MainAlertIcon.gameObject.SetActive(false);
                MainProfileIcon.gameObject.SetActive(true);
                this.TitleEndDayIcon.gameObject.SetActive(false);
                this.TitleQuitGameIcon.gameObject.SetActive(false);
                this.TitleDeleteProfileIcon.gameObject.SetActive(false);
                this.TitleRewindProfileIcon.gameObject.SetActive(false);
                this.TitleCallGameIcon.gameObject.SetActive(false);
                this.TitleChatGameIcon.gameObject.SetActive(true);

                if (profilePortrait != null)
                {
                    MainProfileIcon.sprite = profilePortrait;
                }

                // Chat prompts wire Yes to the same OpenPromptedCall as call prompts; only the
                // title icon and the tints differ.
                YesButton.onClick.AddListener(ApplicationManager.Listener.OpenPromptedCall);

                YesButton.targetGraphic.color = _chatYesButtonColor;
                NoButton.targetGraphic.color = _chatNoButtonColor;
                break;
        }

        // Both objects are switched on here. PopUpAnimation sets their start alpha and scale
        // before its first yield, so no frame shows them at their previous values.
        Background.gameObject.SetActive(true);
        ElementsParent.gameObject.SetActive(true);
        StartCoroutine(ShowPopUp());

    }

    public void QuitApplication()
    {
        Demiurge.QuitApplication(true);
    }

    /// <summary>
    /// The buttons ignore clicks until the fade-in completes; HidePopUp disables them again as its
    /// first step.
    /// </summary>
    private IEnumerator ShowPopUp()
    {
        yield return StartCoroutine(PopUpAnimation(true, 0.5f,
            new Vector3(1.3f, 1.3f, 1.3f)));
        
        YesButton.image.raycastTarget = true;
        NoButton.image.raycastTarget = true;
    }

    public void HidePopUp()
    {
        // Raycasts are cut before the fade, so a second press during the 0.5 s fade cannot run the
        // actions again.
        YesButton.image.raycastTarget = false;
        NoButton.image.raycastTarget = false;
        StartCoroutine(PopUpAnimation(false, 0.5f, new Vector3(1.3f, 1.3f, 1.3f)));

        // cancel the text cycling
        if (_currentSwitchTextRoutine != null)
        {
            StopCoroutine(_currentSwitchTextRoutine);
            _currentSwitchTextRoutine = null;
        }
    }

    /// <summary>
    /// Moves each value from its current state toward the target using a factor i that rises from 0
    /// to 1 over alphaTime seconds of unscaled time, so it also runs while the game is paused. The
    /// remaining distance shrinks by (1 - i) each frame, and once i reaches 1 the clamped Lerp
    /// returns the target exactly. With alphaTime 0.5, rate is 2 and at 60 frames per second i
    /// gains about 0.033 per frame, so the fade takes about 30 frames.
    /// </summary>
    private IEnumerator PopUpAnimation(bool fadeIn, float alphaTime, Vector3 scaleVector)
    {
        if (fadeIn) IsPopUpActive = true;

        float i = 0f;
        float rate = 1 / alphaTime;

        float targetAlpha = 0;
        Vector3 targetScale = new Vector3();

        Color blue = new Color(108f / 255, 139f / 255, 171f / 255, 1f);
        Color targetMatColor = Color.black;
        float targetBlur = 0;
        Material blur = Background.material;
        // A Background with a non-default material takes the blur path, animating the material's
        // _Size and _Color; otherwise only the Image color fades.
        bool hasMaterialSet = (Background.material != Background.defaultMaterial);

        // Fade-in starts transparent at alpha 0 and at scaleVector (1.3 here), shrinking to scale
        // 1 while the blur size grows from 0 to 2.
        if (fadeIn)
        {
            Background.color = Color.clear;
            targetAlpha = 1f;
            ElementsParent.alpha = 0f;
            ElementsParent.transform.localScale = scaleVector;
            targetScale = new Vector3(1f, 1f, 1f);
            targetMatColor = blue;
            targetBlur = 2f;

            if (hasMaterialSet)
            {
                blur.SetColor("_Color", Color.white);
                blur.SetFloat("_Size", 0);
            }
        }
        else
        {
            // Fade-out runs the same path in reverse: from full alpha and scale 1 back to
            // scaleVector, with the blur going from 2 to 0.
            if (hasMaterialSet)
                Background.color = Color.white;

            targetAlpha = 0;
            ElementsParent.alpha = 1f;
            ElementsParent.transform.localScale = new Vector3(1f, 1f, 1f);
            targetScale = scaleVector;
            targetMatColor = new Color(1f, 1f, 1f, 1f);

            targetBlur = 0;

            if (hasMaterialSet)
            {
                blur.SetColor("_Color", blue);
                blur.SetFloat("_Size", 2);
            }
        }

        AnimationRunning = true;

        while (i < 1f)
        {
            i += Time.unscaledDeltaTime * rate;

            // Without the blur material, the backdrop takes the blue tint at 60 % of the target
            // alpha, so a fully shown dialog leaves its background 0.6 opaque.
            Color targetColor = hasMaterialSet
                ? new Color(255f, 255f, 255f, targetAlpha)
                : new Color(blue.r, blue.g, blue.b, targetAlpha * 0.6f);
            Background.color = Color.Lerp(Background.color, targetColor, i);
            ElementsParent.alpha = Mathf.Lerp(ElementsParent.alpha, targetAlpha, i);
            ElementsParent.transform.localScale =
                Vector3.Lerp(ElementsParent.transform.localScale, targetScale, i);

            if (hasMaterialSet)
            {
                blur.SetFloat("_Size",
                    Mathf.Lerp(blur.GetFloat("_Size"), targetBlur, i));
                Vector4 color = blur.GetColor("_Color");
                blur.SetColor("_Color",
                    Vector4.Lerp(color, targetMatColor, i));
            }
            yield return null;
        }

        // The objects are switched off only after the fade-out completes, so the whole animation
        // stays visible.
        if (!fadeIn)
        {
            Background.gameObject.SetActive(false);
            ElementsParent.gameObject.SetActive(false);
        }

        AnimationRunning = false;

        if (!fadeIn) IsPopUpActive = false;
    }
    #endregion

    #region Nested types
    /// <summary>
    /// ShowPopUp has a separate case for each value, choosing the icons, tints and Yes/No actions.
    /// </summary>
    public enum PopUpMode
    {
        DeleteProfile,
        RewindProfile,
        QuitGame,
        QuitToMainMenu,
        CallPickupPrompt,
        ChatPickupPrompt,

        EndDay,
    }

    /// <summary>
    /// Text for one dialog. An empty NoButtonText hides the No button and an empty DialogueRow2Text
    /// disables row 2. A non-null DialogueRow2Texts cycles row 2 every DialogueRow2SwitchDelay
    /// seconds and then confirms automatically.
    /// </summary>
    public struct PopUpStrings
    {
        public string TitleText;
        public string DialogueRow1Text;
        public string DialogueRow2Text;
        public string NoButtonText;
        public string YesButtonText;
        public string[] DialogueRow2Texts;
        public float DialogueRow2SwitchDelay;
    }
    #endregion
}
