/*
 * Plays a phone-call display in a scrolling strip. Connection labels and dots appear one by one
 * with sounds. A marker then slides right while randomly chosen waveform pieces are appended to a
 * horizontal content row, and once the row is wider than the scroll view the row itself scrolls
 * left instead. StopAndLaunchEndAnimations scrolls the row until its last waveform piece passes
 * the marker, fades the marker out and appends closing pieces, while CreatePiecesWithoutAnimation
 * builds the same finished strip in one call. The long-running coroutines are started on
 * ApplicationManager.Listener, so their lifetime follows that object.
 */
using System.Collections;
using Orwell.Applications;
using UnityEngine;
using UnityEngine.UI;

public class TelephoneCallAnimation : MonoBehaviour
{
    //Phone Connection
    public GameObject Calling1;
    public GameObject Dots1;
    public GameObject Dots2;
    public GameObject Dots3;
    public GameObject Calling2;
    public GameObject Dots4;
    public GameObject Dots5;
    public GameObject Dots6;
    public GameObject ConEstablished;

    //Frequency Pieces
    public GameObject FrequencyStartPiece;
    public HorizontalContentFitter ContentParent;
    public ScrollRect ScrollView;
    public Image[] FrequencyPieces;

    //Phone Connection End
    public Image ConEnded;

    //Marker
    public CanvasGroup Marker;

    /// <summary>
    /// Pause in seconds between connection steps and between the closing pieces.
    /// </summary>
    private static readonly float NORMAL_WAIT_TIME = 0.6f;
    /// <summary>
    /// Distance per second for the marker and the row, scaled by Time.deltaTime so the speed does
    /// not depend on frame rate.
    /// </summary>
    private static readonly float MOVEMENT_SPEED = 18f;

    //Auxiliar Bools
    private bool mObjectMoving;
    /// <summary>
    /// Keeps the piece-adding loop alive; clearing it takes effect only after the loop's current
    /// 10.75 s wait.
    /// </summary>
    private bool mAddingPieces;
    /// <summary>
    /// Set once the row starts scrolling left, so the switch from marker movement to row movement
    /// happens only once.
    /// </summary>
    private bool mContentMoving;
    /// <summary>
    /// Set by CreatePiecesWithoutAnimation; if that runs before Start, Start leaves the prebuilt
    /// strip visible instead of hiding it.
    /// </summary>
    private bool mNoAnimationWillOccur;

    //Auxiliar Coroutines
    private Coroutine mMovementCoroutine;

    //Auxiliar Animations
    public AnimationCurve FrequencyFadeCurve;

    //Private
    private bool _animationStarted;

    /// <summary>
    /// Hides the connection elements so LaunchAnimation can reveal them step by step; the marker is
    /// made transparent in both cases.
    /// </summary>
    private void Start()
    {
        if (!mNoAnimationWillOccur)
        {
            Calling1.SetActive(false);
            Dots1.SetActive(false);
            Dots2.SetActive(false);
            Dots3.SetActive(false);
            Calling2.SetActive(false);
            Dots4.SetActive(false);
            Dots5.SetActive(false);
            Dots6.SetActive(false);
            ConEstablished.SetActive(false);
            FrequencyStartPiece.SetActive(false); 
        }
        Marker.alpha = 0;
    }

    /// <summary>
    /// With skipConnectionAnimation every wait and sound is skipped, so all elements appear in the
    /// first frame. The callback runs right after the live-phase coroutines are started, not when
    /// they finish. A second call on the same instance ends at once without invoking the callback.
    /// </summary>
    public IEnumerator LaunchAnimation(bool skipConnectionAnimation, UnityEngine.Events.UnityAction callback = null)
    {
        if (_animationStarted)
        {
            yield break;
        }

        _animationStarted = true;

        // Manual scrolling stays off until MoveContentToEnd or MoveContentToEndInstant turns it
        // back on.
        ScrollView.horizontal = false;

        if (!skipConnectionAnimation)
        {
            AudioPlayer.PlaySoundForEvent(AudioEvent.ListenerCallDialIn, false);
        }

        if (!skipConnectionAnimation)
        {
            yield return new WaitForSeconds(NORMAL_WAIT_TIME);
        }

        Calling1.SetActive(true);

        if (!skipConnectionAnimation)
        {
            AudioPlayer.PlaySoundForEvent(AudioEvent.ListenerCallBeep, false);
        }

        if (!skipConnectionAnimation)
        {
            yield return new WaitForSeconds(NORMAL_WAIT_TIME);
        }

        Dots1.SetActive(true);

        if (!skipConnectionAnimation)
        {
            yield return new WaitForSeconds(NORMAL_WAIT_TIME);
        }

        Dots2.SetActive(true);

        if (!skipConnectionAnimation)
        {
            yield return new WaitForSeconds(NORMAL_WAIT_TIME);
        }

        Dots3.SetActive(true);

        if (!skipConnectionAnimation)
        {
            yield return new WaitForSeconds(NORMAL_WAIT_TIME);
        }

        Calling2.SetActive(true);

        if (!skipConnectionAnimation)
        {
            AudioPlayer.PlaySoundForEvent(AudioEvent.ListenerCallBeep, false);
        }

        if (!skipConnectionAnimation)
        {
            yield return new WaitForSeconds(NORMAL_WAIT_TIME);
        }

        Dots4.SetActive(true);

        if (!skipConnectionAnimation)
        {
            yield return new WaitForSeconds(NORMAL_WAIT_TIME);
        }

        Dots5.SetActive(true);

        if (!skipConnectionAnimation)
        {
            yield return new WaitForSeconds(NORMAL_WAIT_TIME);
        }

        Dots6.SetActive(true);

        if (!skipConnectionAnimation)
        {
            yield return new WaitForSeconds(NORMAL_WAIT_TIME);
        }

        ConEstablished.SetActive(true);

        if (!skipConnectionAnimation)
        {
            AudioPlayer.PlaySoundForEvent(AudioEvent.ListenerCallPickup, false);
        }

        if (!skipConnectionAnimation)
        {
            yield return new WaitForSeconds(NORMAL_WAIT_TIME);
        }

        FrequencyStartPiece.SetActive(true);

        // The start piece fades in over 2 s and the marker over 1 s; the marker starts moving
        // after 1 s and the first random piece arrives after 5 s.
        ApplicationManager.Listener.StartCoroutine(FadePiece(FrequencyStartPiece.GetComponent<Image>(), 2f));
        ApplicationManager.Listener.StartCoroutine(FadeMarker(1, 1));
        // The handle is kept so the marker movement can be stopped once the row takes over
        // scrolling.
        mMovementCoroutine = ApplicationManager.Listener.StartCoroutine(StartObjectMovement(Marker.transform, Vector3.right, 1));
        ApplicationManager.Listener.StartCoroutine(StartAddingRandomFrequencyPieces());

        callback?.Invoke();
    }

    /// <summary>
    /// Translates objectT every frame until mObjectMoving is cleared. The flag is shared, so
    /// clearing it stops whichever loop is running, the marker's or the row's.
    /// </summary>
    private IEnumerator StartObjectMovement(Transform objectT, Vector3 direction, float delay)
    {
        yield return new WaitForSeconds(delay);

        mObjectMoving = true;

        while (mObjectMoving)
        {
            objectT.Translate((direction * MOVEMENT_SPEED) * Time.deltaTime);
            yield return null;
        }
    }

    /// <summary>
    /// Appends one random waveform piece every 10.75 s and fades it in. The first piece sits 7
    /// units below the element before it, and later pieces use offset 0 relative to their
    /// predecessor, so the run keeps that height: a start piece at y 0 gives -7, -7, -7.
    /// </summary>
    private IEnumerator StartAddingRandomFrequencyPieces()
    {
        yield return new WaitForSeconds(5);

        mAddingPieces = true;

        bool firstPiece = true;

        while (mAddingPieces)
        {
            Image newPiece = AddPieceToContent(FrequencyPieces[Random.Range(0, FrequencyPieces.Length)], firstPiece ? -7 : 0);

            firstPiece = false;

            ApplicationManager.Listener.StartCoroutine(FadePiece(newPiece, 1f));

            if (!mContentMoving)
            {
                // Example: a row 1300 wide in a 1200-wide view stops the marker and starts
                // scrolling the row left.
                if (ContentParent.GetRectTransform().sizeDelta.x > ScrollView.GetComponent<RectTransform>().sizeDelta.x)
                {
                    mObjectMoving = false;

                    // StopCoroutine is called on ApplicationManager.Listener, where the coroutine
                    // was started, so the marker stops even though the content movement below
                    // sets mObjectMoving again.
                    ApplicationManager.Listener.StopCoroutine(mMovementCoroutine);

                    mMovementCoroutine = null;

                    ApplicationManager.Listener.StartCoroutine(StartObjectMovement(ContentParent.transform, Vector3.left, 0));

                    mContentMoving = true;
                }
            }
            yield return new WaitForSeconds(10.75f);
        }
    }

    /// <summary>
    /// Places a copy of piece right of the current last child. A last child at x 100 with width 40
    /// puts the copy at x 140, with its y shifted by yOffset from that child. The last child is
    /// read before instantiating, so ContentParent needs at least one child.
    /// </summary>
    private Image AddPieceToContent(Image piece, float yOffset)
    {
        RectTransform lastPieceTransform = ContentParent.transform.GetChild(ContentParent.transform.childCount - 1).GetComponent<RectTransform>();
        Image newImage = Instantiate(piece.gameObject, ContentParent.transform).GetComponent<Image>();
        newImage.transform.localScale = Vector3.one;
        // Keeping the copy last makes the next call chain from it.
        newImage.transform.SetAsLastSibling();

        Vector2 pieceLocation = new Vector2(lastPieceTransform.anchoredPosition.x + lastPieceTransform.sizeDelta.x, lastPieceTransform.anchoredPosition.y + yOffset);
        newImage.rectTransform.anchoredPosition = pieceLocation;
        // The copy takes the template's active state, so it is activated explicitly.
        newImage.gameObject.SetActive(true);
        ContentParent.UpdateSize();

        return newImage;
    }

    /// <summary>
    /// Stops both the moving loop and piece adding, then runs the closing sequence on
    /// ApplicationManager.Listener.
    /// </summary>
    public void StopAndLaunchEndAnimations()
    {
        mObjectMoving = false;
        mAddingPieces = false;

        ApplicationManager.Listener.StartCoroutine(MoveContentToEnd());
    }

    /// <summary>
    /// Shows every connection element, then appends piecesAmount random pieces with the same
    /// first-piece offset as the live path. Three dots follow, the first 6 units above the last
    /// piece, then the end image, and the row jumps to its end.
    /// </summary>
    public void CreatePiecesWithoutAnimation(int piecesAmount)
    {
        Calling1.SetActive(true);
        Dots1.SetActive(true);
        Dots2.SetActive(true);
        Dots3.SetActive(true);
        Calling2.SetActive(true);
        Dots4.SetActive(true);
        Dots5.SetActive(true);
        Dots6.SetActive(true);
        ConEstablished.SetActive(true);

        FrequencyStartPiece.SetActive(true);

        bool firstPiece = true;

        for (int i = 0; i < piecesAmount; i++)
        {
            AddPieceToContent(FrequencyPieces[Random.Range(0, FrequencyPieces.Length)], firstPiece ? -7 : 0);
            firstPiece = false;
        }

        AddPieceToContent(Dots1.GetComponent<Image>(), 6);
        AddPieceToContent(Dots1.GetComponent<Image>(), 0);
        AddPieceToContent(Dots1.GetComponent<Image>(), 0);
        AddPieceToContent(ConEnded, 0);

        MoveContentToEndInstant();
        
        mNoAnimationWillOccur = true;
    }

    /// <summary>
    /// After the scroll, fades the marker out over 2 s and, 0.5 s later, appends the closing pieces
    /// and allows manual scrolling.
    /// </summary>
    private IEnumerator MoveContentToEnd()
    {
        RectTransform contentRect = ContentParent.GetRectTransform();
        RectTransform markerRect = Marker.GetComponent<RectTransform>();

        Transform oldParent = Marker.transform.parent;

        // Under the row's parent the marker keeps its world position while the row moves, and both
        // anchored positions are in the same parent space.
        Marker.transform.SetParent(ContentParent.transform.parent);

        float pos = GetXOfLastFrequencyPiece();

        // Example: the last piece ends at 500 inside the row and the marker sits at 300, so the
        // loop runs until the row's x drops below -200.
        while (contentRect.anchoredPosition.x + pos >= markerRect.anchoredPosition.x)
        {
            ContentParent.transform.Translate(Vector3.left * MOVEMENT_SPEED * Time.deltaTime);
            yield return null;
        }

        Marker.transform.SetParent(oldParent);
        ApplicationManager.Listener.StartCoroutine(FadeMarker(0, 2));

        yield return new WaitForSeconds(0.5f);

        ApplicationManager.Listener.StartCoroutine(AddEndOfConnectionPieces());
        ScrollView.horizontal = true;
    }

    /// <summary>
    /// Sets the row's x to 1800 minus its width, so a 3000-wide row ends at x -1200. As in
    /// MoveContentToEnd, the marker is held under the row's parent during the move.
    /// </summary>
    private void MoveContentToEndInstant()
    {
        RectTransform contentRect = ContentParent.GetRectTransform();

        Transform oldParent = Marker.transform.parent;

        Marker.transform.SetParent(ContentParent.transform.parent);

        contentRect.localPosition = new Vector2(-contentRect.sizeDelta.x + 1800f, contentRect.localPosition.y);
        Marker.transform.SetParent(oldParent);
        ScrollView.horizontal = true;
    }

    /// <summary>
    /// The first dot sits 6 units above the previous piece.
    /// </summary>
    private IEnumerator AddEndOfConnectionPieces()
    {
        AddPieceToContent(Dots1.GetComponent<Image>(), 6);
        yield return new WaitForSeconds(NORMAL_WAIT_TIME);
        AddPieceToContent(Dots1.GetComponent<Image>(), 0);
        yield return new WaitForSeconds(NORMAL_WAIT_TIME);
        AddPieceToContent(ConEnded, 0);
    }

    /// <summary>
    /// Scans children from the end and returns the right edge (x plus width) of the last waveform
    /// piece. Children without an Image are skipped, and 0 is returned when none match.
    /// </summary>
    private float GetXOfLastFrequencyPiece()
    {
        int length = ContentParent.transform.childCount;
        for (int i = length - 1; i >= 0; i--)
        {
            Image child = ContentParent.transform.GetChild(i).GetComponent<Image>();
            if (ObjectIsFrequencyPiece(child))
            {
                return child.rectTransform.anchoredPosition.x + child.rectTransform.sizeDelta.x;
            }
        }
        return 0;
    }

    /// <summary>
    /// Matches by name: Instantiate gives a clone its template's name plus a suffix, so a child
    /// copied from a FrequencyPieces entry matches.
    /// </summary>
    private bool ObjectIsFrequencyPiece(Image obj)
    {
        if(obj == null)
        {
            return false;
        }

        for (int i = 0; i < FrequencyPieces.Length; i++) 
        {
            if (obj.gameObject.name.Contains(FrequencyPieces[i].gameObject.name))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Each frame blends the current alpha toward targetAlpha by a factor i that rises from 0 to 1
    /// over about time seconds, so the change speeds up near the end. The final line sets the exact
    /// target.
    /// </summary>
    private IEnumerator FadeMarker(float targetAlpha, float time)
    {
        float i = 0;
        float rate = 1 / time;

        while (i < 1)
        {
            Marker.alpha = Mathf.Lerp(Marker.alpha, targetAlpha, i);
            i += rate * Time.deltaTime;
            yield return null;
        }

        Marker.alpha = targetAlpha;
    }

    /// <summary>
    /// Makes the piece transparent at once, then raises alpha toward 1 along FrequencyFadeCurve
    /// over about time seconds; the colour channels are kept.
    /// </summary>
    private IEnumerator FadePiece(Image piece, float time)
    {
        float i = 0;
        float rate = 1 / time;

        Color targetColor = piece.color;
        targetColor.a = 0;
        Color startColor = targetColor;

        piece.color = targetColor;
        targetColor.a = 1;

        while (i < 1)
        {
            float evaluation = FrequencyFadeCurve.Evaluate(i);

            piece.color = Color.Lerp(startColor, targetColor, evaluation);
            i += rate * Time.deltaTime;
            yield return null;
        }

    }
}
