/*
 * Lets a player pick a profile portrait from a slide-out drawer. Awake collects the grid's child
 * images into a static list, so GetProfilePortraitById can map stored indices to sprites from
 * anywhere. It also records the drawer and arrow open positions and derives the closed ones by
 * shifting left by the grid's width. Toggling runs three coroutines (drawer slide, arrow slide,
 * arrow rotation) and then flips mDrawerOpen. Choosing a grid portrait updates the button sprite
 * and stores the index on ProfileManager.Instance.NewlyCreatedProfile.
 */
using System.Collections;
using System.Collections.Generic;
using Orwell.Applications;
using Orwell.Saving;
using UnityEngine;
using UnityEngine.UI;

public class UIProfilePortraitSelection : MonoBehaviour
{
    public Image SelectedProfilePortrait;

    public Transform PortraitGrid;

    public Button ArrowButton;

    public Sprite _defaultPortraitSprite;

    public AnimationCurve DrawerAnimationCurve;
    public AnimationCurve ArrowRotationCurve;

    private Button mPortraitButton;
    private bool mDrawerOpen = false;

    private Vector3 mDrawerOpenedPosition;
    private Vector3 mDrawerClosedPosition;

    private Vector3 mArrowOpenedPosition;
    private Vector3 mArrowClosedPosition;

    private Sprite mOriginalSprite;

    /// <summary>
    /// Static and rebuilt by each Awake, so it reflects the most recently awakened selector and is
    /// empty until one has awoken.
    /// </summary>
    private static List<Image> mProfilePortraits = new List<Image>();

    private Coroutine mDrawerAnimationCoroutine;
    private Coroutine mArrowAnimationCoroutine;
    private Coroutine mArrowRotationCoroutine;

    private void Awake()
    {
        mProfilePortraits.Clear();

        for (int i = 0; i < PortraitGrid.childCount; i++)
        {
            mProfilePortraits.Add(PortraitGrid.GetChild(i).GetComponent<Image>());
        }

        mPortraitButton = GetComponent<Button>();

        var rectTransform = PortraitGrid.GetComponent<RectTransform>();

        mDrawerOpenedPosition = rectTransform.anchoredPosition3D;
        mDrawerClosedPosition = new Vector3(mDrawerOpenedPosition.x - rectTransform.sizeDelta.x,
            mDrawerOpenedPosition.y, mDrawerOpenedPosition.z);

        mArrowOpenedPosition = ArrowButton.image.rectTransform.anchoredPosition;
        mArrowClosedPosition = new Vector3(mArrowOpenedPosition.x - rectTransform.sizeDelta.x,
            mArrowOpenedPosition.y, mArrowOpenedPosition.z);

        mOriginalSprite = mPortraitButton.image.sprite;

        // Starts shut, snapped into place without sound.
        ClosePortraitDrawer(true);
    }

    /// <summary>
    /// Re-enabling therefore starts with the drawer closed.
    /// </summary>
    private void OnDisable()
    {
        ClosePortraitDrawer(true);
    }

    /// <summary>
    /// An index outside the list throws inside the try; the exception is caught, a warning logged
    /// and null returned.
    /// </summary>
    public static Sprite GetProfilePortraitById(int id)
    {
        try
        {
            return mProfilePortraits[id].sprite;
        }
        catch (System.Exception)
        {
            Debug.LogWarningFormat("Requested profile portrait with ID \"{0}\" does not exist! This may happen if you didnt start the game from the main menu.", id);
        }

        return null;
    }

    public void SetPortrait(Image portrait)
    {
        mPortraitButton.GetComponent<Image>().sprite = portrait.sprite;

        // IndexOf gives the portrait's grid position, or -1 if the image is not one of the
        // collected children. Clearing the custom file name leaves this index as the chosen
        // portrait.
        ProfileManager.Instance.NewlyCreatedProfile.PlayerPortrait = mProfilePortraits.IndexOf(portrait);
        ProfileManager.Instance.NewlyCreatedProfile.CustomPortaitFileName = null;
    }

    public void SetCustomPortrait(Sprite portrait)
    {
        mPortraitButton.GetComponent<Image>().sprite = portrait;

        ClosePortraitDrawer(true);
    }

    public void ResetPortrait()
    {
        mPortraitButton.image.sprite = mOriginalSprite;
    }

    /// <summary>
    /// With moveGrid the drawer and arrow snap into place silently; without it only the state and
    /// sound change, and the toggle coroutines do the motion.
    /// </summary>
    public void OpenPortraitDrawer(bool moveGrid = false)
    {
        mDrawerOpen = true;

        if (moveGrid)
        {
            PortraitGrid.GetComponent<RectTransform>().anchoredPosition3D = mDrawerOpenedPosition;
            ArrowButton.image.rectTransform.anchoredPosition3D = mArrowOpenedPosition;

            ArrowButton.transform.eulerAngles = Vector3.zero;
        }
        else {
            AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuNextStep, false);
        }
    }

    public void ClosePortraitDrawer(bool moveGrid = false)
    {
        mDrawerOpen = false;

        if (moveGrid)
        {
            PortraitGrid.GetComponent<RectTransform>().anchoredPosition3D = mDrawerClosedPosition;
            ArrowButton.image.rectTransform.anchoredPosition3D = mArrowClosedPosition;

            ArrowButton.transform.eulerAngles = Vector3.zero;

        }
        else {
            AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuStepBack, false);
        }
    }

    public void TogglePortraitDrawer()
    {
        ProfileManager.Instance.MissingPortraitImage.color = Color.clear;

        if (mDrawerAnimationCoroutine != null)
        {
            StopCoroutine(mDrawerAnimationCoroutine);
        }
        // Each handle is stopped before restarting, so a quick second toggle reverses from
        // wherever the drawer is.
        mDrawerAnimationCoroutine = StartCoroutine(ToggleDrawerAnimation(1));


        if (mArrowAnimationCoroutine != null)
        {
            StopCoroutine(mArrowAnimationCoroutine);
        }
        mArrowAnimationCoroutine = StartCoroutine(ToggleArrowAnimation(1));


        if(mArrowRotationCoroutine != null)
        {
            StopCoroutine(mArrowRotationCoroutine);
        }
        mArrowRotationCoroutine = StartCoroutine(ToggleArrowRotationAnimation(1));

        
        // This flip must come after the coroutines start: StartCoroutine runs each one up to its
        // first yield at once, so they compute their targets from the state before the toggle.
        if (mDrawerOpen)
        {
            ClosePortraitDrawer();
        }
        else
        {
            OpenPortraitDrawer();
        }
    }

    /// <summary>
    /// Opening rotates the arrow to 180 degrees on z, and closing rotates it back to 0.
    /// </summary>
    private IEnumerator ToggleArrowRotationAnimation(float time)
    {
        float i = 0;
        float rate = 1 / time;

        Vector3 target = mDrawerOpen ? Vector3.zero : new Vector3(0, 0, 180f);
        while (i < 1)
        {
            i += rate * Time.deltaTime;

            ArrowButton.transform.eulerAngles = Vector3.Lerp(ArrowButton.transform.eulerAngles, target, ArrowRotationCurve.Evaluate(i));
            yield return null;
        }

        mArrowRotationCoroutine = null;
    }

    /// <summary>
    /// Each frame blends the current position toward target by the curve's value at i, so the slide
    /// follows DrawerAnimationCurve over about time seconds.
    /// </summary>
    private IEnumerator ToggleDrawerAnimation(float time)
    {
        float i = 0;
        float rate = 1 / time;

        Vector3 target = mDrawerOpen ? mDrawerClosedPosition : mDrawerOpenedPosition;
        RectTransform portraitRect = PortraitGrid.GetComponent<RectTransform>();

        while (i < 1)
        {
            i += rate * Time.deltaTime;

            portraitRect.anchoredPosition3D = Vector3.Lerp(portraitRect.anchoredPosition3D, target, DrawerAnimationCurve.Evaluate(i));
            yield return null;
        }

        mDrawerAnimationCoroutine = null;
    }

    /// <summary>
    /// Shares the drawer curve and the grid-width offset so the arrow keeps pace with the drawer's
    /// edge.
    /// </summary>
    private IEnumerator ToggleArrowAnimation(float time)
    {
        float i = 0;
        float rate = 1 / time;

        Vector3 target = mDrawerOpen ? mArrowClosedPosition : mArrowOpenedPosition;
        while (i < 1)
        {
            i += rate * Time.deltaTime;

            ArrowButton.image.rectTransform.anchoredPosition3D = Vector3.Lerp(ArrowButton.image.rectTransform.anchoredPosition3D, target, DrawerAnimationCurve.Evaluate(i));
            yield return null;
        }

        mArrowAnimationCoroutine = null;
    }
}
