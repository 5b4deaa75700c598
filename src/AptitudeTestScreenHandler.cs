/*
 * Runs an eight-step aptitude test as a Reader, where each step shows one fading panel and opens
 * one recorded document. Document IDs arrive through AddBookmark and are kept in order, so step N
 * opens the Nth ID added. OpenMenu starts a closing coroutine for the outgoing panel, records the
 * new view, fades in the new panel and opens its document. The first move past step one fills a
 * profile with email, recruiter, occupation and OS values and fades in the Profile panel.
 * Returning to step one fades the Profile out. Create-profile buttons are turned off at each
 * change and turned back on by fade callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using Orwell.Applications;
using Orwell.Saving;
using UnityEngine;
using UnityEngine.UI;

public class AptitudeTestScreenHandler : Reader
{
	/// <summary>
	/// UnityEvent carrying the view that was just made current; it is raised by the
	/// CurrentlyOpenView setter.
	/// </summary>
	public class MainMenuViewChangedEvent : UnityEngine.Events.UnityEvent<AptitudeTestScreenHandler.AptitudeTestView>
	{
	}

	/// <summary>
	/// Steps one to eight map to _currentStep values 0 to 7 and to the document IDs at those
	/// indices.
	/// </summary>
	public enum AptitudeTestView
	{
		None,
		AptitudeTest_Step1,
		AptitudeTest_Step2,
		AptitudeTest_Step3,
		AptitudeTest_Step4,
		AptitudeTest_Step5,
		AptitudeTest_Step6,
		AptitudeTest_Step7,
		AptitudeTest_Step8
	}

	/// <summary>
	/// Seconds passed as the duration of every panel fade here.
	/// </summary>
	public static readonly float DEFAULT_TRANSITION_TIME = 0.3f;

	public static AptitudeTestScreenHandler Instance { get; private set; }

	public AptitudeTestScreenHandler.AptitudeTestView CurrentlyOpenView
	{
		get
		{
			return this.mCurrentlyOpenView;
		}
		// Every assignment raises OnMainMenuViewChanged, even when the value is unchanged.
		private set
		{
			this.mCurrentlyOpenView = value;
			this.OnMainMenuViewChanged.Invoke(this.mCurrentlyOpenView);
		}
	}

	private void Awake()
	{
		base.Awake();
		// Only the first instance to wake becomes Instance; later ones leave it as it is.
		if (AptitudeTestScreenHandler.Instance == null)
		{
			AptitudeTestScreenHandler.Instance = this;
		}
	}

	/// <summary>
	/// Writes four entries onto the person looked up as "CHAR_TASK" and refreshes the profile view
	/// only if that person was already viewed in the profiler, so the new values show up there.
	/// </summary>
	private void InitializeProfile()
	{
		Person person = Cosmos.GetInstance().GetPerson("CHAR_TASK");
		this.SetEmailLabel(person);
		this.SetRecruiterLabel(person);
		this.SetOccupationLabel(person);
		this.SetOperatingSystemLabel(person);
		if (person.WasViewedInProfiler)
		{
			ApplicationManager.Profile.UpdateProfile(person);
		}
	}

	private void SetEmailLabel(Person person)
	{
		string text = ProfileManager.Instance.GetProfileEMailText();
		// Uses "N/A" when the email text is null or empty, so the entry is never blank.
		if (string.IsNullOrEmpty(text))
		{
			text = "N/A";
		}
		person.AddData(Person.BaseData.DateOfBirth, text);
	}

	private void SetRecruiterLabel(Person person)
	{
		// A missing RecruiterSelectionWindow is treated the same as no selected name and ends up
		// as "N/A".
		string text = (RecruiterSelectionWindow.Instance == null) ? null : RecruiterSelectionWindow.Instance.GetSelectedRecruiterName();
		if (string.IsNullOrEmpty(text))
		{
			text = "N/A";
		}
		person.AddData(Person.BaseData.Residence, text);
	}

	private void SetOccupationLabel(Person person)
	{
		person.AddData(Person.BaseData.Occupation, "Agent");
	}

	private void SetOperatingSystemLabel(Person person)
	{
		string text = Environment.OSVersion.ToString();
		// "Microsoft " is ten characters long, so "Microsoft Windows NT 10.0.19045.0" becomes
		// "Windows NT 10.0.19045.0"; other strings are kept whole.
		if (text.StartsWith("Microsoft "))
		{
			text = text.Substring(10);
		}
		person.AddData(Person.BaseData.Relationship, text);
	}

	/// <summary>
	/// Does not call the base method: it only appends the document ID to the step list, and each
	/// call adds one more step, duplicates included.
	/// </summary>
	public override void AddBookmark(ReaderBookmarkData b, bool playSound, bool displayNotification)
	{
		this._documentSteps.Add(b._documentID);
		ProfileManager.Instance.HideErrorLabel();
	}

	/// <summary>
	/// True while a later step has a document; with eight IDs it holds for steps 0 to 6 and is
	/// false at step 7.
	/// </summary>
	public bool CanOpenNextScreen()
	{
		return this._currentStep < this._documentSteps.Count - 1;
	}

	/// <summary>
	/// The Profile panel is shown from the second step on, so any step past index 0 counts as
	/// visible.
	/// </summary>
	private bool IsProfilerVisible()
	{
		return this._currentStep > 0;
	}

	public void OpenMenu(AptitudeTestScreenHandler.AptitudeTestView view, bool animate = false, bool animateClosing = false)
	{
		// StartCoroutine runs CloseOpenendMenu until its first yield right away, so it reads
		// CurrentlyOpenView while that is still the old view, before the next line replaces it.
		base.StartCoroutine(this.CloseOpenendMenu(view, animateClosing));
		this.CurrentlyOpenView = view;
		switch (view)
		{
		case AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step1:
			if (animate)
			{
				UnityEngine.Events.UnityAction call = delegate()
				{
					MainMenuScreenHandler.Instance.ActivateAllCreateProfileMasterButtons(true, false);
				};
				// The callback turns the create-profile buttons back on, which CloseOpenendMenu
				// turned off, once the fade-in has run.
				base.StartCoroutine(this.AptitudeTest_Step1.FadeAllAtOnce(true, AptitudeTestScreenHandler.DEFAULT_TRANSITION_TIME, 0.5f, call, 0, -1));
				if (GameConfiguration.IsExhibitionMode())
				{
					// Needs at least two FadeInOutAnimator components on CreateProfile_Master; the
					// second one is faded in.
					base.StartCoroutine(MainMenuScreenHandler.Instance.CreateProfile_Master.GetComponents<FadeInOutAnimator>()[1].FadeAllAtOnce(true, AptitudeTestScreenHandler.DEFAULT_TRANSITION_TIME, AptitudeTestScreenHandler.DEFAULT_TRANSITION_TIME, null, 0, -1));
				}
			}
			this._currentStep = 0;
			// Throws if fewer document IDs were added than this step needs; this applies to every
			// case below.
			this.OpenDocument(this._documentSteps[this._currentStep], true);
			MainMenuScreenHandler.Instance.CreateProfile_Master.SetActive(true);
			break;
		case AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step2:
			if (animate)
			{
				UnityEngine.Events.UnityAction call2 = delegate()
				{
					MainMenuScreenHandler.Instance.ActivateAllCreateProfileMasterButtons(true, false);
				};
				base.StartCoroutine(this.AptitudeTest_Step2.FadeAllAtOnce(true, AptitudeTestScreenHandler.DEFAULT_TRANSITION_TIME, 0.5f, call2, 0, -1));
				// _currentStep still holds the previous step here, so the profile is built and
				// faded in only when coming from step one.
				if (!this.IsProfilerVisible())
				{
					this.InitializeProfile();
					UnityEngine.Events.UnityAction call3 = delegate()
					{
						MainMenuScreenHandler.Instance.ActivateAllCreateProfileMasterButtons(true, false);
					};
					base.StartCoroutine(this.Profile.FadeAllAtOnce(true, AptitudeTestScreenHandler.DEFAULT_TRANSITION_TIME, 0.5f, call3, 0, -1));
				}
			}
			this._currentStep = 1;
			this.OpenDocument(this._documentSteps[this._currentStep], true);
			MainMenuScreenHandler.Instance.CreateProfile_Master.SetActive(true);
			break;
		case AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step3:
			if (animate)
			{
				UnityEngine.Events.UnityAction call4 = delegate()
				{
					MainMenuScreenHandler.Instance.ActivateAllCreateProfileMasterButtons(true, false);
				};
				base.StartCoroutine(this.AptitudeTest_Step3.FadeAllAtOnce(true, AptitudeTestScreenHandler.DEFAULT_TRANSITION_TIME, 0.5f, call4, 0, -1));
			}
			this._currentStep = 2;
			this.OpenDocument(this._documentSteps[this._currentStep], true);
			MainMenuScreenHandler.Instance.CreateProfile_Master.SetActive(true);
			break;
		case AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step4:
			if (animate)
			{
				UnityEngine.Events.UnityAction call5 = delegate()
				{
					MainMenuScreenHandler.Instance.ActivateAllCreateProfileMasterButtons(true, false);
				};
				base.StartCoroutine(this.AptitudeTest_Step4.FadeAllAtOnce(true, AptitudeTestScreenHandler.DEFAULT_TRANSITION_TIME, 0.5f, call5, 0, -1));
			}
			this._currentStep = 3;
			this.OpenDocument(this._documentSteps[this._currentStep], true);
			MainMenuScreenHandler.Instance.CreateProfile_Master.SetActive(true);
			break;
		case AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step5:
			if (animate)
			{
				UnityEngine.Events.UnityAction call6 = delegate()
				{
					MainMenuScreenHandler.Instance.ActivateAllCreateProfileMasterButtons(true, false);
				};
				base.StartCoroutine(this.AptitudeTest_Step5.FadeAllAtOnce(true, AptitudeTestScreenHandler.DEFAULT_TRANSITION_TIME, 0.5f, call6, 0, -1));
			}
			this._currentStep = 4;
			this.OpenDocument(this._documentSteps[this._currentStep], true);
			MainMenuScreenHandler.Instance.CreateProfile_Master.SetActive(true);
			break;
		case AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step6:
			if (animate)
			{
				UnityEngine.Events.UnityAction call7 = delegate()
				{
					MainMenuScreenHandler.Instance.ActivateAllCreateProfileMasterButtons(true, false);
				};
				base.StartCoroutine(this.AptitudeTest_Step6.FadeAllAtOnce(true, AptitudeTestScreenHandler.DEFAULT_TRANSITION_TIME, 0.5f, call7, 0, -1));
			}
			this._currentStep = 5;
			this.OpenDocument(this._documentSteps[this._currentStep], true);
			MainMenuScreenHandler.Instance.CreateProfile_Master.SetActive(true);
			break;
		case AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step7:
			if (animate)
			{
				UnityEngine.Events.UnityAction call8 = delegate()
				{
					MainMenuScreenHandler.Instance.ActivateAllCreateProfileMasterButtons(true, false);
				};
				base.StartCoroutine(this.AptitudeTest_Step7.FadeAllAtOnce(true, AptitudeTestScreenHandler.DEFAULT_TRANSITION_TIME, 0.5f, call8, 0, -1));
			}
			this._currentStep = 6;
			this.OpenDocument(this._documentSteps[this._currentStep], true);
			MainMenuScreenHandler.Instance.CreateProfile_Master.SetActive(true);
			break;
		case AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step8:
			if (animate)
			{
				// Step eight uses a named callback that also plays the connection-lost sound after
				// re-enabling the buttons.
				base.StartCoroutine(this.AptitudeTest_Step8.FadeAllAtOnce(true, AptitudeTestScreenHandler.DEFAULT_TRANSITION_TIME, 0.5f, new UnityEngine.Events.UnityAction(this.OnAptitudeTestStep8Opened), 0, -1));
			}
			this._currentStep = 7;
			this.OpenDocument(this._documentSteps[this._currentStep], true);
			MainMenuScreenHandler.Instance.CreateProfile_Master.SetActive(true);
			break;
		}
	}

	private void OnAptitudeTestStep8Opened()
	{
		MainMenuScreenHandler.Instance.ActivateAllCreateProfileMasterButtons(true, false);
		AudioPlayer.PlaySoundForEvent(AudioEvent.SystemConnectionLostNotification, false, 1);
	}

	/// <summary>
	/// Passes the current view as the target, so the create-profile master is deactivated only when
	/// that view is None.
	/// </summary>
	public void CloseCurrentMenu(bool animate)
	{
		base.StartCoroutine(this.CloseOpenendMenu(this.CurrentlyOpenView, animate));
	}

	private IEnumerator CloseOpenendMenu(AptitudeTestScreenHandler.AptitudeTestView newView, bool animate)
	{
		// Buttons stay off until a fade callback turns them on again; with no animation, only the
		// Profile fade-out below does that.
		MainMenuScreenHandler.Instance.ActivateAllCreateProfileMasterButtons(false, false);
		// Going back to step one from a later step hides the Profile panel that step two showed.
		if (newView == AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step1 && this.IsProfilerVisible())
		{
			UnityEngine.Events.UnityAction call = delegate()
			{
				MainMenuScreenHandler.Instance.ActivateAllCreateProfileMasterButtons(true, false);
			};
			base.StartCoroutine(this.Profile.FadeAllAtOnce(false, AptitudeTestScreenHandler.DEFAULT_TRANSITION_TIME, 0.5f, call, 0, -1));
		}
		// Switches on the view being left; with animate set, the coroutine waits for that panel's
		// fade-out before going on.
		switch (this.CurrentlyOpenView)
		{
		case AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step1:
			if (animate)
			{
				yield return base.StartCoroutine(this.AptitudeTest_Step1.FadeAllAtOnce(false, AptitudeTestScreenHandler.DEFAULT_TRANSITION_TIME, 0f, null, 0, -1));
			}
			break;
		case AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step2:
			if (animate)
			{
				yield return base.StartCoroutine(this.AptitudeTest_Step2.FadeAllAtOnce(false, AptitudeTestScreenHandler.DEFAULT_TRANSITION_TIME, 0f, null, 0, -1));
			}
			break;
		case AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step3:
			if (animate)
			{
				yield return base.StartCoroutine(this.AptitudeTest_Step3.FadeAllAtOnce(false, AptitudeTestScreenHandler.DEFAULT_TRANSITION_TIME, 0f, null, 0, -1));
			}
			break;
		case AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step4:
			if (animate)
			{
				yield return base.StartCoroutine(this.AptitudeTest_Step4.FadeAllAtOnce(false, AptitudeTestScreenHandler.DEFAULT_TRANSITION_TIME, 0f, null, 0, -1));
			}
			break;
		case AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step5:
			if (animate)
			{
				yield return base.StartCoroutine(this.AptitudeTest_Step5.FadeAllAtOnce(false, AptitudeTestScreenHandler.DEFAULT_TRANSITION_TIME, 0f, null, 0, -1));
			}
			break;
		case AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step6:
			if (animate)
			{
				yield return base.StartCoroutine(this.AptitudeTest_Step6.FadeAllAtOnce(false, AptitudeTestScreenHandler.DEFAULT_TRANSITION_TIME, 0f, null, 0, -1));
			}
			break;
		case AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step7:
			if (animate)
			{
				yield return base.StartCoroutine(this.AptitudeTest_Step7.FadeAllAtOnce(false, AptitudeTestScreenHandler.DEFAULT_TRANSITION_TIME, 0f, null, 0, -1));
			}
			break;
		case AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step8:
			if (animate)
			{
				yield return base.StartCoroutine(this.AptitudeTest_Step8.GetComponent<FadeInOutAnimator>().FadeAllAtOnce(false, AptitudeTestScreenHandler.DEFAULT_TRANSITION_TIME, 0f, null, 0, -1));
			}
			break;
		case AptitudeTestScreenHandler.AptitudeTestView.None:
			MainMenuScreenHandler.Instance.CreateProfile_Master.SetActive(false);
			break;
		}
		// Hides the master object when the test is being left entirely.
		if (newView == AptitudeTestScreenHandler.AptitudeTestView.None)
		{
			MainMenuScreenHandler.Instance.CreateProfile_Master.SetActive(false);
		}
		yield break;
	}

	public FadeInOutAnimator AptitudeTest_Step1;

	public FadeInOutAnimator AptitudeTest_Step2;

	public FadeInOutAnimator AptitudeTest_Step3;

	public FadeInOutAnimator AptitudeTest_Step4;

	public FadeInOutAnimator AptitudeTest_Step5;

	public FadeInOutAnimator AptitudeTest_Step6;

	public FadeInOutAnimator AptitudeTest_Step7;

	public FadeInOutAnimator AptitudeTest_Step8;

	public FadeInOutAnimator Profile;

	private UnityEngine.UI.Button[] mCreateProfileMasterButtons;

	/// <summary>
	/// Index of the current step into _documentSteps, from 0 to 7.
	/// </summary>
	private int _currentStep;

	private AptitudeTestScreenHandler.AptitudeTestView mCurrentlyOpenView;

	public AptitudeTestScreenHandler.MainMenuViewChangedEvent OnMainMenuViewChanged = new AptitudeTestScreenHandler.MainMenuViewChangedEvent();

	public UnityEngine.Events.UnityEvent OnMainMenuFirstStartEnded = new UnityEngine.Events.UnityEvent();

	/// <summary>
	/// Document IDs in the order AddBookmark received them; OpenMenu indexes this list by step.
	/// </summary>
	private List<string> _documentSteps = new List<string>();
}
