/*
 * Runs two end sequences on one AudioSource. LaunchEndGameAnimation prepares the apps and then
 * runs EndGameAnimation, which shows the websites queued through AddWebsiteToSequence, enlarged
 * and drifting with black transitions between them, then zooms the normal UI back into place and
 * sets EndSequenceDone. LaunchCreditAnimation runs CreditAnimation, which waits for the looping
 * track to finish, shows logos on a fixed timeline, scrolls the credits and then fades into the
 * main menu; Escape can cut this short once skipping is allowed. PlaySound chains all clips, and
 * mCursorVisible keeps the cursor hidden across focus changes while a sequence runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The attribute makes Unity add an AudioSource, and Start still logs an error if none is found.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class EndOfGameAnimation : MonoBehaviour {

    public OverlayController TransitionOverlay;
    public OverlayController TransparentOverlay;
    public GameObject ReaderWebsiteContent = null;
    public GameObject UIParent = null;
    public UnityEngine.EventSystems.EventSystem _eventSystem = null;
    public UnityEngine.UI.Image BackgroundImage = null;

    public Color WebsiteBackgroundColor;

    public AudioClip StartMusic;
    public AudioClip BrokenLoop;
    public AudioClip EndMusic;

    public AnimationCurve ScalingCurve;
    public AnimationCurve BackgroundFadeCurve;

    public GameObject OrwellLogo;
    public GameObject OSLogo;
    public GameObject SALogo;
    public GameObject Credits;
    public GameObject OrwellLogoStatic;

    public Image BWBackgroundImage;

    /// <summary>
    /// Static flag, also set by DLCEndAnimation. In this class it is only cleared in
    /// FadeBackgroundAndEnterMainMenu.
    /// </summary>
    public static bool AnimationIsRunning = false;
    /// <summary>
    /// Reset in Start and set only when EndGameAnimation finishes.
    /// </summary>
    public static bool EndSequenceDone = false;

    private static EndOfGameAnimation mInstance;
    private bool                    mCursorVisible = true;
    /// <summary>
    /// True from the static logo onward and false again once a skip or the final fade begins, so
    /// Escape only works in that window.
    /// </summary>
    private bool                    mCreditsSkipable = false;
    /// <summary>
    /// Created on first add. The index is display order: EndGameAnimation opens entries 0 to 3.
    /// </summary>
    private List<string>            _websiteInSequence = null;

    public RectTransform _scrollbarRect;
    /// <summary>
    /// Added to the first child of each opened website's content in OpenWebsiteFromSequence.
    /// </summary>
    private static readonly Vector2 MASK_OFFSET = new Vector2(-440, 400);
    
    private AudioSource mAudioSource;
    /// <summary>
    /// Handle of the running CreditAnimation. A non-null value means the credits are running; skip
    /// and relaunch stop it through this handle.
    /// </summary>
    private Coroutine mCreditsCoroutine = null;

    /// <summary>
    /// Units per second, multiplied by the current UI scaling in MoveCredits.
    /// </summary>
    public float _creditsMoveSpeed = 105.0f;

    public static EndOfGameAnimation Instance()
    {
        if (mInstance == null)
        {
            // Caches the first instance found in the scene; later calls reuse it.
            mInstance = GameObject.FindObjectOfType<EndOfGameAnimation>();
        }

        return mInstance;
    }

    #region MonoBehaviour

    private void Start()
    {
        mAudioSource = GetComponent<AudioSource>();
        if(mAudioSource == null)
        {
            Debug.LogError(this.ToString() + ": Please attach an audio source.");
        }

        EndSequenceDone = false;
    }

    private void Update()
    {
        if (InputManager.GetESCKeyDown())
        {
            SkipCreditAnimation();
        }
    }

    private void SkipCreditAnimation()
    {
        if (mCreditsCoroutine != null && mCreditsSkipable)
        {
            mCreditsSkipable = false;
            StopCoroutine(mCreditsCoroutine);
            // The checks run in the order the items appear: the first logo, then the second logo,
            // otherwise the scrolling credits. FadeImage deactivates a logo once it reaches full
            // transparency, so activeSelf shows which one is still on screen.
            if (OSLogo.activeSelf)
            {
                var image = OSLogo.GetComponent<Image>();
                StartCoroutine(FadeImage(image.color, Color.clear, image, 0.3f));
            }
            else if (SALogo.activeSelf)
            {
                var image = SALogo.GetComponent<Image>();
                StartCoroutine(FadeImage(image.color, Color.clear, image, 0.3f));
            }
            else
            {
                // The credits have no Image to fade, so a CanvasGroup is added to fade the alpha
                // of their whole hierarchy.
                CanvasGroup cg = Credits.AddComponent<CanvasGroup>();
                StartCoroutine(FadeCanvasGroup(1.0f, 0.0f, cg, 0.3f));
            }
            StartCoroutine(FadeBackgroundAndEnterMainMenu());
        }
    }

    /// <summary>
    /// The background fades over 1.75 s while the music fades over 4 s. Only the music fade is
    /// awaited before input, the cursor and the main menu return.
    /// </summary>
    private System.Collections.IEnumerator FadeBackgroundAndEnterMainMenu()
    {
        // Cleared again so that Escape during this fade cannot start a second exit.
        mCreditsSkipable = false;
        StartCoroutine(FadeImage(Color.white, Color.clear, BWBackgroundImage, 1.75f));
        yield return StartCoroutine(FadeMusic(4.0f));
        Debug.LogError("setting AnimationIsRunning to false");
        AnimationIsRunning = false;
        _eventSystem.enabled = true;
        CursorController.GetInstance().ShowCursor(true);
        // Cleared so that a later LaunchCreditAnimation does not try to stop a coroutine that has
        // already finished.
        mCreditsCoroutine = null;
        Demiurge.GetInstance().EnterMainMenu();
    }

    [ContextMenu("LaunchCreditAnimation")]
    public void LaunchCreditAnimation()
    {
        // A relaunch stops the running sequence and hides its logos and background so the new run
        // starts from a hidden state.
        if(mCreditsCoroutine != null)
        {
            StopCoroutine(mCreditsCoroutine);
            OSLogo.SetActive(false);
            SALogo.SetActive(false);
            OrwellLogo.SetActive(false);
            BWBackgroundImage.gameObject.SetActive(false);
            mCreditsCoroutine = null;
        }
        mCreditsCoroutine = StartCoroutine(CreditAnimation());
    }

    public System.Collections.IEnumerator CreditAnimation()
    {
        SetVolume();

        Color transparentWhite = Color.white;
        transparentWhite.a = 0;

        // PlaySound first switches off looping on the broken loop and waits for its current pass
        // to end, so the end music follows it without a cut.
        StartCoroutine(PlaySound(EndMusic, 0.0f, false));
        CursorController.GetInstance().ShowCursor(false);
        mCursorVisible = false;

        _eventSystem.enabled = false;

        TransitionOverlay.ShowOverlay(true, Color.black);
        // The clip stays BrokenLoop until PlaySound assigns EndMusic, so the black overlay holds
        // until the music changes.
        while (mAudioSource.clip == BrokenLoop)
        {
            yield return null;
        }
        StartCoroutine(TransitionOverlay.ShowOverlayWithFade(0.01f, 3, 5, Color.black));

        yield return new WaitForSeconds(0.02f);
        UIParent.SetActive(false);
        // Timeline from here: the animated logo after 5 s, then 7 s later the static logo replaces
        // it and fades out over 0.3 s.
        yield return new WaitForSeconds(5.0f);
        OrwellLogo.SetActive(true);

        yield return new WaitForSeconds(7.0f);
        OrwellLogo.SetActive(false);
        OrwellLogoStatic.SetActive(true);
        StartCoroutine(FadeImage(Color.white, transparentWhite, OrwellLogoStatic.GetComponent<Image>(), 0.3f));


        mCreditsSkipable = true;
        yield return new WaitForSeconds(0.5f);
        BWBackgroundImage.gameObject.SetActive(true);
        // The background uses BackgroundFadeCurve instead of a linear fade.
        StartCoroutine(FadeImage(transparentWhite, Color.white, BWBackgroundImage, 1.75f,
                                 true));
        yield return new WaitForSeconds(1.7f);

        // The first logo shows for 6 s and fades out; 0.72 s later the second logo appears, the
        // credits start 3 s after that, and the second logo fades 2.7 s later.
        OSLogo.SetActive(true);
        StartCoroutine(FadeImage(transparentWhite, Color.white, OSLogo.GetComponent<Image>(), 0.3f));
        yield return new WaitForSeconds(6.0f);
        StartCoroutine(FadeImage(Color.white, transparentWhite, OSLogo.GetComponent<Image>(), 0.3f));

        yield return new WaitForSeconds(0.72f);
        SALogo.SetActive(true);
        StartCoroutine(FadeImage(transparentWhite, Color.white, SALogo.GetComponent<Image>(), 0.3f));
        yield return new WaitForSeconds(3.0f);
        Credits.SetActive(true);

        StartCoroutine(MoveCredits());
        yield return new WaitForSeconds(2.7f);
        StartCoroutine(FadeImage(Color.white, transparentWhite, SALogo.GetComponent<Image>(), 0.3f));

        // The first child of the credits serves as the marker for the end of the scroll.
        RectTransform lastCreditsObject = Credits.transform.GetChild(0) as RectTransform;

        // Waits while the marker's y position minus its height times the UI scaling is at most 0.
        // For example, y 500, height 400 and scaling 1.5 give 500 − 600 = −100, so the wait
        // continues.
        while (lastCreditsObject.transform.position.y - lastCreditsObject.sizeDelta.y * ResolutionManager.Instance.GetCurrentUIScaling() <= 0)
        {
            yield return null;
        }
        StartCoroutine(FadeBackgroundAndEnterMainMenu());
    }

    private IEnumerator MoveCredits()
    {
        // Moves the credits one screen height down before they start rising.
        Credits.transform.position = new Vector3(Credits.transform.position.x, Credits.transform.position.y - Screen.height, 0.0f);
        while (true)
        {
            // Never ends by itself. At 105 units per second and a scaling of 1.5, the credits rise
            // 157.5 units per second.
            Credits.transform.Translate(Vector3.up * _creditsMoveSpeed *Time.deltaTime * ResolutionManager.Instance.GetCurrentUIScaling());
            yield return null;
        }
    }

    public void OnApplicationFocus(bool focus)
    {
        // Applies the hidden cursor again when the window regains focus during a sequence.
        if (focus && !mCursorVisible)
        {
            CursorController.GetInstance().ShowCursor(false);
        }
    }

    #endregion

    /// <summary>
    /// Interpolates linearly, or through BackgroundFadeCurve when useBGCurve is set, then sets the
    /// target exactly. Any target with alpha 0 also deactivates the image's GameObject.
    /// </summary>
    private System.Collections.IEnumerator FadeImage(Color startColor, Color targetColor, Image image, float time, bool useBGCurve = false)
    {
        float i = 0.0f;
        float rate = 1.0f / time;
        while(i < 1.0f)
        {
            if(useBGCurve)
            {
                image.color = Color.Lerp(startColor, targetColor, BackgroundFadeCurve.Evaluate(i));
            }
            else
            {
                image.color = Color.Lerp(startColor, targetColor, i);
            }
            i += rate * Time.deltaTime;
            yield return null;
        }
        image.color = targetColor;
        if (targetColor.a == 0.0f)
        {
            image.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Linear alpha fade with the same 1/time progress as FadeImage, ending exactly on targetValue.
    /// </summary>
    private System.Collections.IEnumerator FadeCanvasGroup(float startValue, float targetValue, CanvasGroup cg, float time)
    {
        float i = 0.0f;
        float rate = 1.0f / time;

        while(i < 1.0f)
        {
            cg.alpha = Mathf.Lerp(startValue, targetValue, i);
            i += rate * Time.deltaTime;
            yield return null;
        }
        cg.alpha = targetValue;
    }

    public void LaunchEndGameAnimation()
    {
        // Runs synchronously so the apps are open and input is off before the first frame of the
        // coroutine.
        OnBeforEndGameAnimation();
        StartCoroutine(EndGameAnimation());
    }

    private void OnBeforEndGameAnimation()
    {
        SetVolume();
        AtmoController.GetInstance().PlayMusicPiece(AtmoController.MusicPiece.StopCurrentAtmo);
        // Make sure Reader and Profile app are open and reset
        Orwell.Applications.ApplicationManager.GetInstance().OpenApplication(Orwell.Applications.App.AppType.Reader, 
                                                                             Orwell.Applications.App.Tab.Content);
        Orwell.Applications.ApplicationManager.GetInstance().OpenApplication(Orwell.Applications.App.AppType.Profile, 
                                                                             Orwell.Applications.App.Tab.Content);
        Orwell.Applications.ApplicationManager.Reader.HideAppNotificationIcon();
        Orwell.Applications.ApplicationManager.Reader.HideTabNotificationIcon();
        Orwell.Applications.ApplicationManager.Listener.HideAppNotificationIcon();
        Orwell.Applications.ApplicationManager.Listener.HideTabNotificationIcon();
        Orwell.Applications.ApplicationManager.Insider.HideAppNotificationIcon();
        Orwell.Applications.ApplicationManager.Insider.HideTabNotificationIcon();

        // Input stays off until EndGameAnimation re-enables it at the end.
        _eventSystem.enabled = false;
        Orwell.Applications.ApplicationManager.Reader.OpenTab(Orwell.Applications.App.Tab.Content);
    }
    
    private System.Collections.IEnumerator EndGameAnimation()
    {
        AnimationIsRunning = true;

        // Store old values
        Vector3 oldContentPosition = ReaderWebsiteContent.transform.localPosition;

        // The overlay's image starts fully transparent for the sequence and is set to white when
        // the sequence ends.
        Image overlayImage = TransparentOverlay.GetComponentInChildren<Image>(true);
        overlayImage.color = Color.clear;
        TransparentOverlay.ShowOverlay(true);
        CursorController.GetInstance().ShowCursor(false);
        mCursorVisible = false;

        AtmoController.GetInstance().FadeAllMusic(false);
        // Play music
        StartCoroutine(PlaySound(StartMusic, 2f, false));
        // Both sounds are queued at once. StartMusic starts after 2 s, and at 43.391 s BrokenLoop
        // replaces it and loops.
        StartCoroutine(PlaySound(BrokenLoop, 43.391f, true));

        // Start to fade to black
        StartCoroutine(TransitionOverlay.ShowOverlayWithFade(0.01f, 5, 4, Color.black));
        yield return new WaitForSeconds(0.01f);
        // First Website
        Orwell.Applications.ApplicationManager.DataChunkEvaluationTool.HideAllOverlays();
        Orwell.Applications.ApplicationManager.DataChunkEvaluationTool.HideDropAreaOverlay();
        Orwell.Applications.ApplicationManager.Listener.RemoveFromUI();
        Orwell.Applications.ApplicationManager.Insider.RemoveFromUI();
        // Only the first website waits, 4.5 s. The loop below opens the others right after each
        // black transition.
        StartCoroutine(OpenWebsiteFromSequence(0, 4.5f));
        // The day index goes up once per website, four times in all.
        Orwell.Applications.ApplicationManager.DateTool.IncreaseDayIndex();

        var defaultContentParent = ReaderWebsiteContent.transform.parent;
        // Moving the content next to UIParent and making it the first sibling draws it behind the
        // rest. UIParent is then hidden.
        ReaderWebsiteContent.transform.SetParent(UIParent.transform.parent);
        ReaderWebsiteContent.transform.SetAsFirstSibling();
        var contentRectT = ReaderWebsiteContent.GetComponent<RectTransform>();
        var origPos = contentRectT.anchoredPosition;
        // With a centred pivot, the 1.6 scale grows around the middle, placed at (600, 100) from
        // the new parent's origin.
        contentRectT.SetPivot(new Vector2(.5f, .5f));
        var offset = (Vector3)new Vector2(600, 100);
        ReaderWebsiteContent.transform.localPosition = Vector3.zero;
        ReaderWebsiteContent.transform.localPosition += offset;
        ReaderWebsiteContent.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);

        UIParent.SetActive(false);

        // The sprite and alpha are saved so the background can show a plain website colour and be
        // restored after the loop.
        var bgSprite = BackgroundImage.sprite;
        var colorAlpha = BackgroundImage.color.a; 
        BackgroundImage.sprite = null;
        WebsiteBackgroundColor.a = 1;
        BackgroundImage.color = WebsiteBackgroundColor;

        yield return new WaitForSeconds(5f);
        
        Coroutine movementRoutine = null;
        // Opens websites 1 to 3. Pass i waits 8 + 0.75·i s (8, 8.75, then 9.5 s), fades to black,
        // waits 1 s, then opens website i + 1. Each pass restarts the drift from the offset in a
        // new random direction.
        for (int i = 0; i < 3; i++)
        {
            // moving routine
            if (movementRoutine != null)
            {
                StopCoroutine(movementRoutine);
            }
            ReaderWebsiteContent.transform.localPosition = Vector3.zero;
            ReaderWebsiteContent.transform.localPosition += offset;
            movementRoutine = StartCoroutine(MoveContent());

            // start transition
            yield return new WaitForSeconds(8.0f + 0.75f * i);
            StartCoroutine(TransitionOverlay.ShowOverlayWithFade(1f, 0.5f, 1, Color.black));
            yield return new WaitForSeconds(1f);

            // open next website
            StartCoroutine(OpenWebsiteFromSequence(i + 1, -1));
            Orwell.Applications.ApplicationManager.DateTool.IncreaseDayIndex();
        }
        // Stops the drift of the last website before its layout is restored.
        StopCoroutine(movementRoutine);
        
        BackgroundImage.sprite = bgSprite;
        BackgroundImage.color = new Color(1, 1, 1, colorAlpha);
        ReaderWebsiteContent.transform.localScale = Vector3.one;
        contentRectT.SetPivot(new Vector2(0, 1));
        contentRectT.anchoredPosition = origPos;
        ReaderWebsiteContent.transform.SetParent(defaultContentParent);
        ReaderWebsiteContent.transform.localPosition = oldContentPosition;
        if (ReaderWebsiteContent.transform.childCount > 0)
        {
            ReaderWebsiteContent.transform.GetChild(0).GetComponent<RectTransform>().localPosition = Vector2.zero;
        }
        // The resting position is recorded before UIParent is doubled in scale and shifted one
        // screen width left and 20% of the screen height up, so it can be animated back.
        Vector3 defaultUIParentPosition = UIParent.transform.position;
        UIParent.transform.localScale = new Vector3(2, 2, 2);
        offset = new Vector3(Screen.width * -1, Screen.height * 0.2f, 0);
        UIParent.transform.position += offset;

        // The background is scaled by 1.5 around its right-middle pivot and then animated back to
        // its current position at scale 1.
        BackgroundImage.rectTransform.SetPivot(new Vector2(1f, 0.5f));
        BackgroundImage.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        UIParent.SetActive(true);
        yield return new WaitForSeconds(3f);

        Orwell.Applications.ApplicationManager.Reader.OpenTab(Orwell.Applications.App.Tab.Content);

        StartCoroutine(ScaleAndMoveRect(UIParent.transform, Vector3.one, defaultUIParentPosition, 10.0f));
        // Only the background zoom is awaited. It has the same 10 s length as the UI zoom, so both
        // end together.
        yield return StartCoroutine(ScaleAndMoveRect(BackgroundImage.transform, Vector3.one, BackgroundImage.transform.position, 10.0f));
        BackgroundImage.rectTransform.SetPivot(Vector2.zero);

        // Ends the sequence by removing the overlay and giving back the cursor and input.
        TransparentOverlay.ShowOverlay(false);
        overlayImage.color = Color.white;
        CursorController.GetInstance().ShowCursor(true);
        mCursorVisible = true;
        _eventSystem.enabled = true;
        
        EndSequenceDone = true;
    }

    /// <summary>
    /// A delay of zero or less opens at once. An index past the end of the queue logs an error
    /// instead of opening anything.
    /// </summary>
    private System.Collections.IEnumerator OpenWebsiteFromSequence(int sequenceIndex, float delaySeconds = -1)
    {
        if (delaySeconds > 0)
        {
            yield return new WaitForSeconds(delaySeconds);
        }
        Orwell.Applications.ApplicationManager.GetInstance().OpenApplication(Orwell.Applications.App.AppType.Reader);

        if (_websiteInSequence != null && _websiteInSequence.Count > sequenceIndex)
        {
            Orwell.Applications.ApplicationManager.Reader.OpenDocument(_websiteInSequence[sequenceIndex], true);
            Orwell.Applications.ApplicationManager.Reader.ClearHistory();
        }
        else
        {
            Debug.LogError(this.ToString() + " Can't open the next ending document.");
        }

        if (ReaderWebsiteContent.transform.childCount > 0)
        {
            // Moves the opened page by MASK_OFFSET within the content.
            ReaderWebsiteContent.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition += MASK_OFFSET;
        }
        else
        {
            Debug.LogError(this.ToString() + " couldn't set position delta for there is no website opened");
        }
        
    }

    private System.Collections.IEnumerator MoveContent()
    {
        // Each component of the direction is random in [-1, 1]. For example, (0.5, −1) first jumps
        // the content by (−50, 100), then drifts it by (0.1, −0.2) every frame, so the speed
        // depends on the frame rate.
        Vector2 direction = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)); 
        ReaderWebsiteContent.transform.Translate((direction * -100f));
        while (true )
        {
            ReaderWebsiteContent.transform.Translate((direction * 0.2f));
            yield return null;
        }
    }

    /// <summary>
    /// Same progress scheme as FadeImage, using ScalingCurve for both position and scale. Both
    /// calls in this class move the world position.
    /// </summary>
    private System.Collections.IEnumerator ScaleAndMoveRect(Transform transform, Vector3 targetScale, Vector3 targetPosition, float time, bool localPos = false)
    {
        float i = 0.0f;
        float rate = 1.0f / time;

        Vector3 startPos = Vector3.zero;
        if (localPos)
        {
            startPos = transform.localPosition;
        }
        else
        {
            startPos = transform.position;
        }

        Vector3 startScale = transform.localScale;
        while (i < 1.0f)
        {
            if (localPos)
            {
                transform.localPosition = Vector3.Lerp(startPos, targetPosition, ScalingCurve.Evaluate(i));
            }
            else
            {
                transform.position = Vector3.Lerp(startPos, targetPosition, ScalingCurve.Evaluate(i));
            }
            transform.localScale = Vector3.Lerp(startScale, targetScale, ScalingCurve.Evaluate(i));
            i += Time.deltaTime * rate;
            yield return null;
        }

        transform.position = targetPosition;
        transform.localScale = targetScale;
    }

    private System.Collections.IEnumerator PlaySound(AudioClip clip, float delay, bool loop)
    {
        // Only a looping clip that is playing is waited for: looping is switched off and the
        // coroutine waits for the current pass to end. The delay counts from then.
        if (mAudioSource.loop)
        {
            if (mAudioSource.isPlaying)
            {
                mAudioSource.loop = false;
                while (mAudioSource.isPlaying)
                {
                    yield return null;
                }
            }
        }
        yield return new WaitForSeconds(delay);
        // The volume is taken from the current setting at play time and replaces any value
        // SetVolume set before.
        mAudioSource.volume = AtmoController.CurrentVolumeSetting;
        mAudioSource.clip = clip;
        mAudioSource.loop = loop;
        yield return null;
        mAudioSource.Play();
    }

    /// <summary>
    /// Lowers the volume linearly from its current value to exactly 0 over the given time.
    /// </summary>
    private System.Collections.IEnumerator FadeMusic(float time)
    {
        float i = 0.0f;
        float rate = 1.0f / time;
        float startVolume = mAudioSource.volume;
        while (i < 1.0f)
        {
            mAudioSource.volume = Mathf.Lerp(startVolume, 0f, i);
            i += rate * Time.deltaTime;
            yield return null;
        }
        mAudioSource.volume = 0;
    }

    public void AddWebsiteToSequence(string website)
    {
        // The list is created on the first add; the order of adds is the order of display.
        if (_websiteInSequence == null)
        {
            _websiteInSequence = new List<string>();
        }

        _websiteInSequence.Add(website);
    }

    private void SetVolume()
    {
        mAudioSource.volume = Orwell.Saving.SettingsHandler.GetSavedMusicVolume();
        // Keeps the music audible. A saved volume of 0.1 becomes 0.3, while 0.8 stays 0.8.
        if (mAudioSource.volume < 0.3f)
        {
            mAudioSource.volume = 0.3f;
        }
    }
}
