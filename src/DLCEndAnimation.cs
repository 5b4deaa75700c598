/*
 * Plays an ending zoom on a UI root and its background image, waits until a visualizer's audio
 * clip nears its end, then fades in a black overlay and moves the visualizer onto it so the
 * visualizer stays on screen. LaunchAnimation stores the lead time and starts FullAnimation.
 * ResetUi undoes the scale, position, overlay fade, canvas sorting and parenting, and the C key
 * triggers it from Update. ResetUi reads visualizerParent and usedVisualizer, which only the end
 * of FullAnimation sets, so it should follow a finished run.
 */
using UnityEngine;
using UnityEngine.UI;

public class DLCEndAnimation : MonoBehaviour
{
    /// <summary>
    /// Only the first instance to reach Awake is stored here; later instances leave it unchanged.
    /// </summary>
    public static DLCEndAnimation Instance { get; private set; }


    [Header("Objects")]
    [SerializeField] private RectTransform UIParent = null;
    [SerializeField] private Image BackgroundImage = null;
    [SerializeField] private OverlayController BlackOverlay = null;

    [Header("Values")]
    [SerializeField] private Vector3 FirstZoomPosition = new Vector3(-8162, 3175, 0);
    [SerializeField] private Vector2 FirstZoomScale = new Vector2(3f, 3f);
    [SerializeField] private Vector2 BackgroundZoomScale = new Vector2(2f, 2f);
    [SerializeField] private AnimationCurve FirstZoomAnimationCurve = null;
    [SerializeField] private float FirstZoomDuration = 5f;
    /// <summary>
    /// Seconds before the end of the visualizer's clip at which the fade to black starts;
    /// LaunchAnimation overwrites the Inspector value.
    /// </summary>
    [SerializeField] private float SecondZoomStartTimeBeforeEndOfPodcast = 0f;
    [SerializeField] private Vector3 SecondZoomPosition = Vector3.zero;
    [SerializeField] private Vector2 SecondZoomScale;
    [SerializeField] private AnimationCurve SecondZoomAnimationCurve = null;
    [SerializeField] private float SecondZoomDuration;
    [SerializeField] private float FadeToBlackDuration;

    /// <summary>
    /// Original parent of the visualizer, which ResetUi restores after FullAnimation moved it under
    /// the overlay.
    /// </summary>
    private Transform visualizerParent;
    /// <summary>
    /// Captured in Awake, before any zoom moves UIParent, so that ResetUi can put it back.
    /// </summary>
    private Vector2 uiDefaultPosition;
    private SpectrumVisualizer usedVisualizer;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        uiDefaultPosition = UIParent.anchoredPosition;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            ResetUi();
        }
    }

    public void LaunchAnimation(SpectrumVisualizer visualizer, float secondZoomStartTimeBeforeEndOfPodcast)
    {
        Debug.LogError("LaunchAnimation 1");
        // Example: with a 120 s clip and a value of 10, FullAnimation starts the fade once the
        // source's playback time reaches 110 s.
        SecondZoomStartTimeBeforeEndOfPodcast = secondZoomStartTimeBeforeEndOfPodcast;

        StartCoroutine(FullAnimation(visualizer));
    }

    public void ResetUi()
    {
        CursorController.GetInstance().ShowCursor(true);

        BackgroundImage.transform.localScale = Vector3.one;
        // A 0.01 s fade to clear hides the black overlay almost at once.
        StartCoroutine(BlackOverlay.ShowOverlayWithFade(0.01f, Color.clear));

        UIParent.transform.localScale = Vector3.one;
        UIParent.anchoredPosition = uiDefaultPosition;

        usedVisualizer.transform.SetParent(visualizerParent);
        // Index 1 is the second Canvas under the overlay, inactive ones included; this turns back
        // on the sorting override that FullAnimation switched off.
        BlackOverlay.GetComponentsInChildren<Canvas>(true)[1].overrideSorting = true;
    }

    private System.Collections.IEnumerator FullAnimation(SpectrumVisualizer visualizer)
    {
        Orwell.Applications.ApplicationManager.Listener.RemoveFromUI();
        Orwell.Applications.ApplicationManager.Insider.RemoveFromUI();
        Orwell.Applications.ApplicationManager.Influencer.RemoveFromUI();

        CursorController.GetInstance().ShowCursor(CursorController.CursorEvent.Normal, false);
        CursorController.GetInstance().ShowCursor(false);

        //Disable player interaction 
        Demiurge.GetInstance().StopPlayerInteraction(true);

        // Static flag shared with EndOfGameAnimation that marks an ending sequence as running.
        EndOfGameAnimation.AnimationIsRunning = true;

        // The UI zoom is not awaited. It uses the same duration and curve as the background zoom
        // below, so both finish together.
        StartCoroutine(ScaleAndMoveRect(UIParent, FirstZoomScale, FirstZoomPosition, FirstZoomDuration, FirstZoomAnimationCurve));
        // With the pivot at the bottom-right corner, the background grows from that corner. Its
        // target position is its current one, so it only scales.
        BackgroundImage.rectTransform.SetPivot(new Vector2(1, 0));
        yield return StartCoroutine(ScaleAndMoveRect(BackgroundImage.rectTransform, BackgroundZoomScale, BackgroundImage.rectTransform.anchoredPosition, FirstZoomDuration, FirstZoomAnimationCurve));

        // With no visualizer or audio source, the wait is skipped and the fade starts as soon as
        // the zoom ends.
        if (visualizer != null && visualizer.Source != null)
        {
            // Polled once per frame until playback reaches the clip length minus the stored lead
            // time.
            while (visualizer.Source.time < (visualizer.Source.clip.length - SecondZoomStartTimeBeforeEndOfPodcast))
            {
                yield return null;
            }
        }

        Debug.LogError("LaunchAnimation 4");

        // The fade is not awaited, so the visualizer is moved onto the overlay while the fade is
        // still running.
        StartCoroutine(BlackOverlay.ShowOverlayWithFade(FadeToBlackDuration, Color.black));

        visualizerParent = visualizer.transform.parent;
        // Once parented to the overlay, the visualizer is drawn with the overlay instead of being
        // covered by it.
        visualizer.transform.SetParent(BlackOverlay.transform);

        BlackOverlay.GetComponentsInChildren<Canvas>(true)[1].overrideSorting = false;

        usedVisualizer = visualizer;
    }

    /// <summary>
    /// Progress i rises from 0 to 1 at 1/time per second and is mapped through the curve. For
    /// example, with time 5, after 2.5 s i is 0.5 and position and scale use curve.Evaluate(0.5).
    /// The last frame can stop short of 1, so the values are set exactly to the targets after the
    /// loop.
    /// </summary>
    private System.Collections.IEnumerator ScaleAndMoveRect(RectTransform transform, Vector3 targetScale, Vector3 targetPosition, float time, AnimationCurve curve)
    {
        float i = 0.0f;
        float rate = 1.0f / time;

        Vector3 startPos = Vector3.zero;
        startPos = transform.anchoredPosition;

        Vector3 startScale = transform.localScale;
        while (i < 1.0f)
        {
           transform.anchoredPosition = Vector3.Lerp(startPos, targetPosition, curve.Evaluate(i));
           transform.localScale = Vector3.Lerp(startScale, targetScale, curve.Evaluate(i));
            i += Time.deltaTime * rate;
            yield return null;
        }

       transform.anchoredPosition = targetPosition;
        transform.localScale = targetScale;
    }

        /// <summary>
        /// Same interpolation as ScaleAndMoveRect, but it first moves the pivot to the centre so
        /// the rect scales around its middle.
        /// </summary>
        private System.Collections.IEnumerator ScaleRect(RectTransform transform, Vector3 targetScale, Vector3 targetPosition, float time, AnimationCurve curve)
    {
        transform.pivot = new Vector2(0.5f, 0.5f);
        float i = 0.0f;
        float rate = 1.0f / time;

        Vector3 startPos = Vector3.zero;
        startPos = transform.anchoredPosition;

        Vector3 startScale = transform.localScale;

        Debug.LogError("ScaleAndMoveRect");

        while (i < 1.0f)
        {
           transform.anchoredPosition = Vector3.Lerp(startPos, targetPosition, curve.Evaluate(i));
           transform.localScale = Vector3.Lerp(startScale, targetScale, curve.Evaluate(i));
            i += Time.deltaTime * rate;
            yield return null;
        }

       transform.anchoredPosition = targetPosition;
        transform.localScale = targetScale;
    }
}
