/*
 * Runs the main menu so that one view is open at a time. Each MainMenuView value maps to one or
 * more panel GameObjects, and OpenMenu switches views by starting CloseOpenendMenu for the old
 * view, then activating the new panel and fading it in with FadeInOutAnimator coroutines. Every
 * assignment to CurrentlyOpenView records the previous view and raises OnMainMenuViewChanged, and
 * the Step1 case reads that previous view to choose its animation. The profile-creation steps
 * share CreateProfile_Master, whose child buttons stop taking clicks at the start of every close
 * and take them again from fade-completion callbacks. Awake opens several panels in sequence and
 * ends on an animated ProfileView, which clears mFirstOpen so the first-start sequence is not
 * played again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using Orwell.Saving;

public class MainMenuScreenHandler : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; later instances leave it pointing at the first one.
    /// </summary>
    public static MainMenuScreenHandler Instance
    {
        get; private set;
    }

    /// <summary>
    /// None is the starting value of CurrentlyOpenView and selects the close branch that
    /// deactivates every panel listed there.
    /// </summary>
    public enum MainMenuView
    {
        None = 0,
        CreateProfile_FirstStart = 1,
        CreateProfile_Step1 = 2,
        CreateProfile_Step2 = 3,
        CreateProfile_Step3 = 4,
        CreateProfile_Complete_Loading = 5,
        ProfileView = 6,
        Settings = 7,
        ProfileOptions = 8,
        RecruiterWindow=9
    }

    private MainMenuView mCurrentlyOpenView;
    /// <summary>
    /// Holds the view that was current before the latest CurrentlyOpenView assignment; assigning
    /// the same view twice makes both fields equal.
    /// </summary>
    private MainMenuView mPreviouslyOpenView;
    public MainMenuView CurrentlyOpenView
    {
        get
        {
            return mCurrentlyOpenView;
        }
        // Every assignment, even of the view already open, shifts the old value into
        // mPreviouslyOpenView and fires OnMainMenuViewChanged with the new view.
        private set
        {
            mPreviouslyOpenView = mCurrentlyOpenView;
            mCurrentlyOpenView = value;

            OnMainMenuViewChanged.Invoke(mCurrentlyOpenView);
        }
    }

    public GameObject CreateProfile_FirstStart;
    public GameObject CreateProfile_Step1;
    public GameObject CreateProfile_Step2;
    public GameObject CreateProfile_Step3;
    public GameObject CreateProfile_Complete;
    public GameObject CreateProfile_Master;

    public GameObject ProfileView;

    public GameObject Settings;
    public GameObject ProfileOptions;
    public GameObject RecruiterWindow;

    /// <summary>
    /// Gathered once in Awake; GetComponentsInChildren without includeInactive only finds buttons
    /// on objects that are active at that moment.
    /// </summary>
    private Button[] mCreateProfileMasterButtons;

    public class MainMenuViewChangedEvent : UnityEvent<MainMenuView> {}
    public MainMenuViewChangedEvent OnMainMenuViewChanged = new MainMenuViewChangedEvent();
    public UnityEvent OnMainMenuFirstStartEnded = new UnityEvent();

    /// <summary>
    /// Fade duration in seconds for opening and closing; close branches start several fades in
    /// parallel but wait on only one, which works because they all use this same duration.
    /// </summary>
    public static readonly float DEFAULT_TRANSITION_TIME=0.3f;

    /// <summary>
    /// True until the first OpenMenu(ProfileView) call; while true, an animated ProfileView uses
    /// the slow first-start fades.
    /// </summary>
    private bool mFirstOpen=true;

    private void Awake()
    {
        if(Instance==null)
            Instance=this;

        // Must run before the OpenMenu calls below, since every close toggles these buttons.
        mCreateProfileMasterButtons = CreateProfile_Master.GetComponentsInChildren<Button>();

        // Each call closes the previous view without animation and activates the next panel, so
        // Settings, ProfileOptions, RecruiterWindow and Step1 (with CreateProfile_Master) are each
        // switched on and then off again; the first call finds CurrentlyOpenView at None and runs
        // the None branch.
        OpenMenu(MainMenuView.Settings,false,false);
        OpenMenu(MainMenuView.ProfileOptions,false,false);
        OpenMenu(MainMenuView.RecruiterWindow,false,false);
        OpenMenu(MainMenuView.CreateProfile_Step1, false, false);

        // Closing Step1 toward ProfileView also deactivates CreateProfile_Master, and because
        // mFirstOpen is still true this call plays the first-start fades.
        OpenMenu(MainMenuView.ProfileView,true,false);
    }

    private void Start()
    {
        Application.targetFrameRate=Demiurge.TARGET_FRAMERATE;
    }

    public void OpenMenu(MainMenuView view, bool animate=false, bool animateClosing=false)
    {
        // StartCoroutine runs CloseOpenendMenu synchronously up to its first yield, so its switch
        // still sees the old CurrentlyOpenView; the assignment below must stay after this call.
        // Without animation the old panel is hidden before this method continues; with animation
        // it stays active while the new one fades in.
        if(view!=CurrentlyOpenView)
        {
            StartCoroutine(CloseOpenendMenu(view,animateClosing));
        }

        CurrentlyOpenView=view;

        switch(view)
        {
            case MainMenuView.CreateProfile_Complete_Loading:

                CreateProfile_Complete.gameObject.SetActive(true);

                if(animate)
                {
                    // Animator 0 gets 0.5 as its third argument on a no-profile first start and
                    // 0.8 otherwise; animator 1 is made transparent at once; animator 2 fades one
                    // by one with twice the transition time (0.6). The panel needs at least three
                    // FadeInOutAnimator components, and their order on the GameObject decides each
                    // index.
                    StartCoroutine(CreateProfile_Complete.gameObject.GetComponent<FadeInOutAnimator>().FadeAllAtOnce(true,DEFAULT_TRANSITION_TIME,ProfileManager.Instance.NoProfileFirstStart ? 0.5f : 0.8f));

                    CreateProfile_Complete.gameObject.GetComponents<FadeInOutAnimator>()[1].SetCustomAlphaOfAllElementsImmediately(0);

                    StartCoroutine(CreateProfile_Complete.gameObject.GetComponents<FadeInOutAnimator>()[2].FadeAllOneByOne(true,DEFAULT_TRANSITION_TIME*2,1.5f));
                }

            break;
            case MainMenuView.ProfileView:

                ProfileView.gameObject.SetActive(true);

                if(animate)
                {
                    // First opening: long fades on child 0's two animators, and
                    // OnMainMenuFirstStartEnded fires from the completion callback of the
                    // one-by-one fade, not when this method returns.
                    if(mFirstOpen)
                    {
                        StartCoroutine(ProfileView.transform.GetChild(0).GetComponents<FadeInOutAnimator>()[0].FadeAllAtOnce(true,DEFAULT_TRANSITION_TIME,3.5f));
                        StartCoroutine(ProfileView.transform.GetChild(0).GetComponents<FadeInOutAnimator>()[1].FadeAllOneByOne(true,DEFAULT_TRANSITION_TIME,3.8f,delegate() 
                        {
                            OnMainMenuFirstStartEnded.Invoke();
                        }));
                    }
                    else
                    {
                        StartCoroutine(ProfileView.transform.GetChild(0).GetComponents<FadeInOutAnimator>()[0].FadeAllAtOnce(true,DEFAULT_TRANSITION_TIME,DEFAULT_TRANSITION_TIME,null,0,1));
                        StartCoroutine(ProfileView.transform.GetChild(0).GetComponents<FadeInOutAnimator>()[1].FadeAllAtOnce(true,DEFAULT_TRANSITION_TIME,DEFAULT_TRANSITION_TIME));
                    }
                }

                // Opening ProfileView hides the shared frame even when the close step left it
                // active.
                CreateProfile_Master.SetActive(false);
            break;
            case MainMenuView.CreateProfile_FirstStart:

                CreateProfile_FirstStart.gameObject.SetActive(true);

            break;
            case MainMenuView.CreateProfile_Step1:

                CreateProfile_Step1.gameObject.SetActive(true);

                if(animate)
                {
                    // Returning from Step2 or Step3, only the step content fades and the already
                    // visible frame is not faded again; from any other view Step1 gets both a
                    // one-by-one and an all-at-once fade plus the frame fade below, and each fade
                    // turns the buttons back on when it ends.
                    if(mPreviouslyOpenView==MainMenuView.CreateProfile_Step2 || mPreviouslyOpenView==MainMenuView.CreateProfile_Step3)
                    {
                        StartCoroutine(CreateProfile_Step1.GetComponent<FadeInOutAnimator>().FadeAllAtOnce(true,DEFAULT_TRANSITION_TIME,0.5f,delegate 
                        {
                            ActivateAllCreateProfileMasterButtons(true);
                        }));
                    }
                    else
                    {
                        StartCoroutine(CreateProfile_Step1.GetComponent<FadeInOutAnimator>().FadeAllOneByOne(true,DEFAULT_TRANSITION_TIME,0.5f,null,0,1));

                        StartCoroutine(CreateProfile_Step1.GetComponent<FadeInOutAnimator>().FadeAllAtOnce(true,DEFAULT_TRANSITION_TIME,DEFAULT_TRANSITION_TIME+1f,delegate 
                        {
							ActivateAllCreateProfileMasterButtons(true);
                        }));
                    }
                }

                CreateProfile_Master.gameObject.SetActive(true);

                // Same condition as the else branch above, so the frame fades in only when Step1
                // is entered from outside Step2 and Step3.
                if(animate && mPreviouslyOpenView!=MainMenuView.CreateProfile_Step2 && mPreviouslyOpenView!=MainMenuView.CreateProfile_Step3)
                {
                    StartCoroutine(CreateProfile_Master.GetComponents<FadeInOutAnimator>()[1].FadeAllAtOnce(true,DEFAULT_TRANSITION_TIME,DEFAULT_TRANSITION_TIME+2f,delegate 
                    {
					    ActivateAllCreateProfileMasterButtons(true);
                    }));
                }

            break;
            case MainMenuView.CreateProfile_Step2:

                CreateProfile_Step2.gameObject.SetActive(true);
                    
                if(animate)
                {
                    StartCoroutine(CreateProfile_Step2.GetComponent<FadeInOutAnimator>().FadeAllAtOnce(true,DEFAULT_TRANSITION_TIME,0.5f,delegate 
                    {
                        ActivateAllCreateProfileMasterButtons(true);
                    }));
                }

                // The frame is activated here without its own fade.
                CreateProfile_Master.gameObject.SetActive(true);

                break;
            case MainMenuView.CreateProfile_Step3:

                CreateProfile_Step3.gameObject.SetActive(true);

                if(animate)
                {
                    StartCoroutine(CreateProfile_Step3.GetComponent<FadeInOutAnimator>().FadeAllAtOnce(true,DEFAULT_TRANSITION_TIME,0.5f,delegate 
                    {
                        ActivateAllCreateProfileMasterButtons(true);
                    }));
                }

                CreateProfile_Master.gameObject.SetActive(true);

            break;
            case MainMenuView.Settings:

                Settings.gameObject.SetActive(true);

                if(animate)
                {
                    StartCoroutine(Settings.GetComponent<FadeInOutAnimator>().FadeAllAtOnce(true,DEFAULT_TRANSITION_TIME,DEFAULT_TRANSITION_TIME));
                }

            break;
            case MainMenuView.ProfileOptions:

                ProfileOptions.gameObject.SetActive(true);

                if(animate)
                {
                    StartCoroutine(ProfileOptions.GetComponent<FadeInOutAnimator>().FadeAllAtOnce(true,DEFAULT_TRANSITION_TIME,0.5f));
                }

            break;
            case MainMenuView.RecruiterWindow:
                // If RecruiterWindow is unassigned, only CurrentlyOpenView changes; otherwise the
                // window and CreateProfile_Master are shown, and both fades turn the master
                // buttons back on when they end.
                if(RecruiterWindow!=null)
                {
                    RecruiterWindow.SetActive(true);

if(animate)
{
    StartCoroutine(RecruiterWindow.GetComponent<FadeInOutAnimator>().FadeAllAtOnce(true,DEFAULT_TRANSITION_TIME,0.5f,delegate 
    {
        ActivateAllCreateProfileMasterButtons(true);
    }));
}
                    CreateProfile_Master.SetActive(true);

                    if(animate)
                    {
                        StartCoroutine(CreateProfile_Master.GetComponents<FadeInOutAnimator>()[1].FadeAllAtOnce(true,DEFAULT_TRANSITION_TIME,DEFAULT_TRANSITION_TIME,delegate 
                        {
                            ActivateAllCreateProfileMasterButtons(true);
                        }));
                    }
                }
            break;
        }


        // Cleared after the switch so the ProfileView case above still saw the first-open value.
        if(mFirstOpen && view==MainMenuView.ProfileView)
        {
            mFirstOpen=false;
        }
    }

    /// <summary>
    /// Closes toward None, so the Step branches keep the frame active; CurrentlyOpenView keeps the
    /// view that was just closed.
    /// </summary>
    public void CloseCurrentMenu(bool animate)
    {
        StartCoroutine(CloseOpenendMenu(MainMenuView.None,animate));
    }

    /// <summary>
    /// Hides the panel of CurrentlyOpenView as read when the coroutine starts; newView only decides
    /// whether CreateProfile_Master goes too. With animation it waits on one fade before
    /// deactivating, so the panel disappears after about DEFAULT_TRANSITION_TIME.
    /// </summary>
    IEnumerator CloseOpenendMenu(MainMenuView newView, bool animate)
    {
        // Runs synchronously on every close, animated or not, so the frame's buttons take no
        // clicks until an opening fade callback turns them back on.
        ActivateAllCreateProfileMasterButtons(false);

        switch(CurrentlyOpenView)
        {
            case MainMenuView.CreateProfile_Complete_Loading:

                if(animate)
                {
                    StartCoroutine(CreateProfile_Complete.gameObject.GetComponents<FadeInOutAnimator>()[0].FadeAllAtOnce(false,DEFAULT_TRANSITION_TIME));

                    StartCoroutine(CreateProfile_Complete.gameObject.GetComponents<FadeInOutAnimator>()[1].FadeAllAtOnce(false,DEFAULT_TRANSITION_TIME));

                    // All three animators fade out together, and only index 2 is awaited before
                    // the panel is hidden.
                    yield return StartCoroutine(CreateProfile_Complete.gameObject.GetComponents<FadeInOutAnimator>()[2].FadeAllAtOnce(false,DEFAULT_TRANSITION_TIME));
                }

                CreateProfile_Complete.gameObject.SetActive(false);
            break;
            case MainMenuView.ProfileView:

                if(animate)
                {
                    StartCoroutine(ProfileView.transform.GetChild(0).GetComponents<FadeInOutAnimator>()[1].FadeAllAtOnce(false,DEFAULT_TRANSITION_TIME));
                    
                    // Same child 0 animators that OpenMenu fades in; index 1 runs alongside while
                    // index 0 is awaited.
                    yield return StartCoroutine(ProfileView.transform.GetChild(0).GetComponents<FadeInOutAnimator>()[0].FadeAllAtOnce(false,DEFAULT_TRANSITION_TIME,0,null,0,1));
                }

                ProfileView.gameObject.SetActive(false);

            break;
            case MainMenuView.CreateProfile_FirstStart:
                CreateProfile_FirstStart.gameObject.SetActive(false);
            break;
            case MainMenuView.CreateProfile_Step1:

                // Going to ProfileView leaves the creation flow, so the frame's two animators fade
                // with the step; going to any other view fades only the step and keeps the frame.
                if(animate && newView==MainMenuView.ProfileView)
                {
                    StartCoroutine(CreateProfile_Step1.GetComponent<FadeInOutAnimator>().FadeAllAtOnce(false,DEFAULT_TRANSITION_TIME));

                    StartCoroutine(CreateProfile_Master.GetComponents<FadeInOutAnimator>()[0].FadeAllAtOnce(false,DEFAULT_TRANSITION_TIME));

                    yield return StartCoroutine(CreateProfile_Master.GetComponents<FadeInOutAnimator>()[1].FadeAllAtOnce(false,DEFAULT_TRANSITION_TIME));
                }
                else if(animate)
                {
                    yield return StartCoroutine(CreateProfile_Step1.GetComponent<FadeInOutAnimator>().FadeAllAtOnce(false,DEFAULT_TRANSITION_TIME));
                }

                // Checked regardless of animate, so a non-animated exit to ProfileView also drops
                // the frame.
                if(newView==MainMenuView.ProfileView)
                {
                    CreateProfile_Master.gameObject.SetActive(false);
                }
                
                CreateProfile_Step1.gameObject.SetActive(false);

            break;
            case MainMenuView.CreateProfile_Step2:

                if(animate && newView==MainMenuView.ProfileView)
                {
                    StartCoroutine(CreateProfile_Step2.GetComponent<FadeInOutAnimator>().FadeAllAtOnce(false,DEFAULT_TRANSITION_TIME));

                    StartCoroutine(CreateProfile_Master.GetComponents<FadeInOutAnimator>()[0].FadeAllAtOnce(false,DEFAULT_TRANSITION_TIME));

                    yield return StartCoroutine(CreateProfile_Master.GetComponents<FadeInOutAnimator>()[1].FadeAllAtOnce(false,DEFAULT_TRANSITION_TIME));
                }
                else if(animate)
                {
                    yield return StartCoroutine(CreateProfile_Step2.GetComponent<FadeInOutAnimator>().FadeAllAtOnce(false,DEFAULT_TRANSITION_TIME));
                }

                if(newView==MainMenuView.ProfileView)
                {
                    CreateProfile_Master.gameObject.SetActive(false);
                }

                CreateProfile_Step2.gameObject.SetActive(false);

            break;
            case MainMenuView.CreateProfile_Step3:

                // Here the loading view also counts as leaving the flow. On a no-profile first
                // start, the awaited frame fade gets extra arguments.
                if(animate && (newView==MainMenuView.CreateProfile_Complete_Loading || newView==MainMenuView.ProfileView))
                {
                    StartCoroutine(CreateProfile_Master.GetComponents<FadeInOutAnimator>()[0].FadeAllAtOnce(false,DEFAULT_TRANSITION_TIME));

                    StartCoroutine(CreateProfile_Step3.GetComponent<FadeInOutAnimator>().FadeAllAtOnce(false,DEFAULT_TRANSITION_TIME));

                    if(ProfileManager.Instance.NoProfileFirstStart)
                    {
                        yield return StartCoroutine(CreateProfile_Master.GetComponents<FadeInOutAnimator>()[1].FadeAllAtOnce(false,DEFAULT_TRANSITION_TIME,0,null,1));
                    }
                    else
                    {
                        yield return StartCoroutine(CreateProfile_Master.GetComponents<FadeInOutAnimator>()[1].FadeAllAtOnce(false,DEFAULT_TRANSITION_TIME));
                    }
                }
                else if(animate)
                {
                    yield return StartCoroutine(CreateProfile_Step3.GetComponent<FadeInOutAnimator>().FadeAllAtOnce(false,DEFAULT_TRANSITION_TIME));
                }

                if(newView==MainMenuView.CreateProfile_Complete_Loading || newView==MainMenuView.ProfileView)
                {
                    CreateProfile_Master.gameObject.SetActive(false);
                }

                CreateProfile_Step3.gameObject.SetActive(false);

            break;
            case MainMenuView.Settings:

                if(animate)
                {
                    yield return StartCoroutine(Settings.GetComponent<FadeInOutAnimator>().FadeAllAtOnce(false,DEFAULT_TRANSITION_TIME));
                }

                Settings.gameObject.SetActive(false);

            break;
            case MainMenuView.ProfileOptions:

                if(animate)
                {
                    yield return StartCoroutine(ProfileOptions.GetComponent<FadeInOutAnimator>().FadeAllAtOnce(false,DEFAULT_TRANSITION_TIME));
                }

                ProfileOptions.gameObject.SetActive(false);

            break;
            case MainMenuView.RecruiterWindow:
                if(RecruiterWindow!=null)
                {
                    if(animate)
                    {
                        yield return StartCoroutine(RecruiterWindow.GetComponent<FadeInOutAnimator>().FadeAllAtOnce(false,DEFAULT_TRANSITION_TIME));
                    }

                    RecruiterWindow.gameObject.SetActive(false);
                }
            break;
            // Reached when nothing has been opened yet, as in the first call from Awake;
            // RecruiterWindow is not in this list.
            case MainMenuView.None:
                CreateProfile_Complete.SetActive(false);
                ProfileView.SetActive(false);
                CreateProfile_FirstStart.SetActive(false);
                CreateProfile_Step1.SetActive(false);
                CreateProfile_Step2.SetActive(false);
                CreateProfile_Step3.SetActive(false);
                Settings.SetActive(false);
                ProfileOptions.SetActive(false);
                CreateProfile_Master.SetActive(false);
            break;
        }
    }

    /// <summary>
    /// Sets raycastTarget on each collected button's image, which turns clicks on or off without
    /// touching the button's interactable flag. With ignoreCancelButton, buttons whose name
    /// contains "Cancel" keep their current setting; state=false then leaves a button named
    /// "CancelButton" clickable.
    /// </summary>
    public void ActivateAllCreateProfileMasterButtons(bool state, bool ignoreCancelButton=false)
    {
        for(int i=0;i<mCreateProfileMasterButtons.Length;i++)
        {
            Button button=mCreateProfileMasterButtons[i];
            if(!ignoreCancelButton)
            {
                button.image.raycastTarget=state;
            }
            else
            {
                if(!button.name.Contains("Cancel"))
                {
                    button.image.raycastTarget=state;
                }
            }
        }
    }
}
