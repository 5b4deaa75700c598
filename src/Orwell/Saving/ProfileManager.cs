using Orwell.Applications.Intro;
using Orwell.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Orwell.Saving
{
    /// <summary>
    /// Scene component for the profile screen; the public fields are wired in the inspector, and
    /// most methods dereference them without null checks.
    /// </summary>
    public class ProfileManager : MonoBehaviour
    {
        /// <summary>
        /// Colour a label is switched to when its input fails a check;
        /// FadeInInputPlaceholderAnimation then blends it back to the label's normal colour.
        /// </summary>
        private static readonly Color ERROR_COLOR = new Color(230.0f / 255.0f, 90.0f / 255.0f, 80.0f / 255.0f);
        /// <summary>
        /// Set by the first Awake only; a later ProfileManager leaves this reference unchanged and
        /// is not destroyed.
        /// </summary>
        public static ProfileManager Instance = null;
        /// <summary>
        /// Replaced with a fresh SaveGame by each LaunchProfileCreation, filled by the wizard (the
        /// name in step 1), and set to null by SaveNewProfileToSlot or a non-exhibition cancel.
        /// </summary>
        public SaveGame NewlyCreatedProfile { get; private set; }
        /// <summary>
        /// GetSaveGamesDelayed reads indices 0 to 3 directly, so all four entries must be assigned.
        /// </summary>
        public UIProfileSlot[] ProfileSlots = new UIProfileSlot[4];
        public TextMeshProUGUI SlotsOccupiedLabel = null;
        public Image MissingPortraitImage = null;
        public TMP_InputField ProfileNameInputField = null;
        public TMP_InputField ProfileEMailInputField = null;
        public TextMeshProUGUI ProfileNamePlaceholderLabel = null;
        public TextMeshProUGUI ProfileNameInputLabel = null;
        public TextMeshProUGUI ProfileEMailInputLabel = null;
        public TextMeshProUGUI ProfileCreationErrorMsgLabel = null; 
        public TextMeshProUGUI ProfileLoadingStatusLabel = null;
        public UIProfilePortraitSelection PortraitSelector = null;
        public TextMeshProUGUI Step2ApplicantsLabel = null;
        public GameObject NoProfilesFirstStartLabelsParent = null;
        public GameObject ProfilesExistLabelsParent = null;
        public Toggle TermsOfConditionToggle = null;
        public TextMeshProUGUI TOCLabel = null;
        public TextMeshProUGUI Step2TitleLabel = null;
        public Button CancelProfileCreationButton = null;
        public Button PreviousStepButton = null;
        public Button NextStepButton = null;
        public LoadingScreenAnimation ProfileLoadingAnimation = null;
        public Image SavegameLoadingBar = null;
        /// <summary>
        /// Set to true only when the save list is empty, not when both lookups return null. It
        /// picks which label group GetSaveGamesDelayed shows, and SaveAndResetRoutine sets it back
        /// to false once a profile exists.
        /// </summary>
        public bool NoProfileFirstStart = false;

        /// <summary>
        /// Slot whose profile DeleteSetProfile removes; it is set by SetProfileForDeletion and
        /// cleared after the deletion.
        /// </summary>
        private UIProfileSlot mProfileToDelete = null;
        /// <summary>
        /// Slot whose save RewindAndLoadProfile rewinds; it must be set before
        /// LaunchRewindAndLoadProfile runs.
        /// </summary>
        private UIProfileSlot mProfileToRewind = null;
        /// <summary>
        /// Slot that receives the profile being created; SaveAndResetRoutine copies it to a local
        /// variable before SaveNewProfileToSlot sets it to null.
        /// </summary>
        private UIProfileSlot mNewProfileSlot = null;
        /// <summary>
        /// Captured from the name placeholder in GetSaveGamesDelayed before any fade changes it. It
        /// is the target the name and email fades blend back to and the colour restored to the
        /// email placeholder when online.
        /// </summary>
        private Color mNormalPlaceholderColor = Color.black;
        /// <summary>
        /// Captured before any fade runs; the terms label is reset to this colour when its fade is
        /// stopped early.
        /// </summary>
        private Color mNormalTOCLabelColor = Color.black;
        /// <summary>
        /// Handle of the running portrait-hint fade; the fade sets it to null when it finishes.
        /// </summary>
        private Coroutine mMissingPortraitAnimationCoroutine = null;
        /// <summary>
        /// One handle shared by the name, email and terms-label fades, so starting any of them
        /// stops whichever is running.
        /// </summary>
        private Coroutine mMissingStringAnimationCoroutine = null;
        /// <summary>
        /// Re-entry guard for LaunchProfileAndGameSceneLoading; it is cleared only near the end of
        /// WaitForGameSceneLoadedAndUpdated.
        /// </summary>
        private bool _isLoadingProfile = false;
        /// <summary>
        /// Turned off during exhibition auto-creation so that no UI input arrives while the wizard
        /// opens by itself.
        /// </summary>
        public GameObject _eventSystemGO = null;


        /// <summary>
        /// Looked up once by IsLastAptitudeTestFlowStatedCompleted and then reused.
        /// </summary>
        private FlowStateCollectionObject _aptitudeTestFlowCollectionObject = null;

        private void Awake()
        {
            // First instance wins; a duplicate stays alive but is not reachable through Instance.
            if (Instance == null)
            {
                Instance = this;
            }
        }

        /// <summary>
        /// Has no yield before its final yield break, so it runs to completion inside the
        /// StartCoroutine call in Start. Filled slots are followed by one empty slot for a new
        /// profile, and any remaining slots are hidden. For example, two saves fill slots 0 and 1,
        /// slot 2 becomes the empty slot and slot 3 is hidden.
        /// </summary>
        private IEnumerator GetSaveGamesDelayed()
        {
            List<SaveGame> saves = SteamCloudReadWrite.GetAllProfileSaveGames();

            // Local saves are used only when the cloud returns null or an empty list; when the
            // cloud has any profile, local files are not read.
            if (saves == null || saves.Count == 0)
            {
                saves = SaveGameManager.Instance.GetAllSaveGamesWithPath();
            }
            
            if (saves != null)
            {
                switch (saves.Count)
                {
                    case 0:
                        {
                            // No saves: slot 0 becomes the empty new-profile slot, the other three
                            // are hidden, and the first-start labels are shown below.
                            ProfileSlots[0].SetSaveGame(null);

                            ProfileSlots[1].gameObject.SetActive(false);
                            ProfileSlots[2].gameObject.SetActive(false);
                            ProfileSlots[3].gameObject.SetActive(false);
                            NoProfileFirstStart = true;
                        }
                        break;
                    case 1:
                        {
                            ProfileSlots[0].SetSaveGame(saves[0]);

                            ProfileSlots[1].SetSaveGame(null);

                            ProfileSlots[2].gameObject.SetActive(false);
                            ProfileSlots[3].gameObject.SetActive(false);
                        }
                        break;
                    case 2:
                        {
                            ProfileSlots[0].SetSaveGame(saves[0]);
                            ProfileSlots[1].SetSaveGame(saves[1]);

                            ProfileSlots[2].SetSaveGame(null);

                            ProfileSlots[3].gameObject.SetActive(false);
                        }
                        break;
                    case 3:
                        {
                            ProfileSlots[0].SetSaveGame(saves[0]);
                            ProfileSlots[1].SetSaveGame(saves[1]);
                            ProfileSlots[2].SetSaveGame(saves[2]);

                            ProfileSlots[3].SetSaveGame(null);
                        }
                        break;
                    // Four or more saves: only the first four are shown, extra entries are
                    // ignored, and no empty slot remains, so EnableSlotsOccupiedLabel shows the
                    // full label.
                    default:
                        {
                            ProfileSlots[0].SetSaveGame(saves[0]);
                            ProfileSlots[1].SetSaveGame(saves[1]);
                            ProfileSlots[2].SetSaveGame(saves[2]);
                            ProfileSlots[3].SetSaveGame(saves[3]);
                        }
                        break;
                }
            }
            else
            {
                // Both lookups returned null: the layout matches the zero-save case, but
                // NoProfileFirstStart is left as it was.
                ProfileSlots[0].SetSaveGame(null);

                ProfileSlots[1].gameObject.SetActive(false);
                ProfileSlots[2].gameObject.SetActive(false);
                ProfileSlots[3].gameObject.SetActive(false);
            }

            if (NoProfileFirstStart)
            {
                NoProfilesFirstStartLabelsParent.gameObject.SetActive(true);
                ProfilesExistLabelsParent.gameObject.SetActive(false);
            }
            else
            {
                NoProfilesFirstStartLabelsParent.gameObject.SetActive(false);
                ProfilesExistLabelsParent.gameObject.SetActive(true);
            }

            // Stored before any fade can change these colours; every later fade and reset targets
            // the stored values.
            mNormalPlaceholderColor = ProfileNamePlaceholderLabel.color;
            mNormalTOCLabelColor = TOCLabel.color;

            EnableSlotsOccupiedLabel();

            // In exhibition mode profile creation starts on its own after 5.5 seconds, without a
            // click.
            if (GameConfiguration.IsExhibitionMode())
            {
                StartCoroutine(AutoProfileCreation(5.5f));
            }
            yield break;
        }
        /// <summary>
        /// Clears LoadSaveGameOnStart before the saves are read; SaveAndResetRoutine and
        /// LoadSaveAndStartGame also clear it before they hand a save to SaveGameManager.
        /// </summary>
        private void Start()
        {
            SaveGameManager sgm = SaveGameManager.Instance;
            sgm.LoadSaveGameOnStart = false;

            StartCoroutine(GetSaveGamesDelayed());
        }

        /// <summary>
        /// Input is blocked for the whole sequence: initialDelay seconds of waiting, creation
        /// opened on slot 0, then 2.5 seconds more before the event system and cursor return. With
        /// the 5.5 passed from GetSaveGamesDelayed, input comes back 8 seconds after the start.
        /// </summary>
        private IEnumerator AutoProfileCreation(float initialDelay)
        {
            _eventSystemGO.SetActive(false);
            Cursor.visible = false;

            yield return new WaitForSeconds(initialDelay);

            AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuNextStep);

            LaunchProfileCreation(ProfileSlots[0]);

            yield return new WaitForSeconds(2.5f);

            _eventSystemGO.SetActive(true);
            Cursor.visible = true;
        }

        /// <summary>
        /// The label is visible only when no slot, hidden ones included, lacks a save.
        /// </summary>
        public void EnableSlotsOccupiedLabel()
        {
            if (EmptyProfileExists())
            {
                SlotsOccupiedLabel.gameObject.SetActive(false);
            }
            else
            {
                SlotsOccupiedLabel.gameObject.SetActive(true);
            }
        }

        public void LaunchRewindAndLoadProfile()
        {
            StartCoroutine(RewindAndLoadProfile());
        }

        /// <summary>
        /// Needs mProfileToRewind and ProfileOptionsWindow.Instance.SelectedEpisode to be set. The
        /// saving name is set first, so the rewound save is written under this slot's name: the
        /// default name followed by its slot number, such as the default name plus "3" for slot 3.
        /// AttachedSaveGame is passed by ref, so RewindSavegame can replace the slot's save object
        /// before LoadAttachedSavegame reads it.
        /// </summary>
        IEnumerator RewindAndLoadProfile()
        {
            SaveGameManager.Instance.SavingSaveGameName = SaveGameManager.SAVEGAME_DEFAULT_NAME + mProfileToRewind.GetProfilSlotNumber();
            SaveGameManager.Instance.RewindSavegame(ProfileOptionsWindow.Instance.SelectedEpisode.EpisodeIndex, ref mProfileToRewind.AttachedSaveGame);

            mProfileToRewind.LoadAttachedSavegame();
            // The rewind target is cleared only after the load call, because LoadAttachedSavegame
            // runs on that slot.
            ResetProfileForRewinding();

            yield return null;
        }

        public void LaunchSetProfileDeletion()
        {
            StartCoroutine(DeleteSetProfile());
        }

        /// <summary>
        /// Returns to the profile view and waits 0.9 seconds and then until the pop-up animation
        /// stops. Only then does it animate and remove the profile, so the deletion plays on a
        /// settled screen.
        /// </summary>
        private IEnumerator DeleteSetProfile()
        {
            MainMenuScreenHandler.Instance.OpenMenu(MainMenuScreenHandler.MainMenuView.ProfileView, true, true);
            yield return new WaitForSeconds(0.9f);
            while (MenuPopUp.Instance.AnimationRunning)
            {
                yield return null;
            }

            AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuDeleteProfile);

            // The last argument is false only when the slot number is 4; the coroutine is awaited,
            // so the slot is rearranged only after its animation ends.
            yield return StartCoroutine(mProfileToDelete.DeletionAnimation(0.5f, 0.3f, mProfileToDelete.GetProfilSlotNumber() != 4));

            // Moving the slot to the end before renumbering lets the remaining profiles take the
            // lower numbers.
            mProfileToDelete.transform.SetAsLastSibling();
            UpdateAllProfileNumbers();
            // The deleted slot still holds its save here. If another slot is already empty, this
            // one is hidden. If every slot was full, this slot is reused as the empty new-profile
            // slot and fades in.
            if (EmptyProfileExists())
            {
                mProfileToDelete.gameObject.SetActive(false);
            }
            else
            {
                mProfileToDelete.SetActiveImmediately(false);
                StartCoroutine(mProfileToDelete.FadeInAnimation(0.5f));
            }

            mProfileToDelete.SetSaveGame(null);
            EnableSlotsOccupiedLabel();
            ResetProfileForDeletion();
            // The remaining profiles are rewritten under their renumbered slot names before the
            // two deletions below.
            UpdateSlotSaveGameFiles();

            // Runs after the rewrite, so one file fewer is needed; the last existing local save
            // and the last cloud profile are deleted.
            SaveGameManager.Instance.DeleteLastExistingLocalSaveGame();
            SteamCloudReadWrite.DeleteLastExistingProfile();
        }

        /// <summary>
        /// Makes sure that the SaveGame file always matches its profile slot no.
        /// </summary>
        private void UpdateSlotSaveGameFiles()
        {
            // Empty slots are skipped. newProfile is false, so each slot keeps its visibility, and
            // only its save is written again under the default name plus its current slot number.
            for (int i = 0; i < ProfileSlots.Length; i++)
            {
                UIProfileSlot slot = ProfileSlots[i];
                if (slot.AttachedSaveGame != null)
                {
                    SetNewSaveGameToSlot(slot, slot.AttachedSaveGame, false);
                }
            }
        }

        /// <summary>
        /// Clears everything the wizard collected: portrait, name, email, terms toggle and the
        /// recruiter window's selections. Both cancel and a completed profile call it.
        /// </summary>
        private void ResetAllElementsUsedDuringProfileCreation()
        {
            PortraitSelector.ResetPortrait();
            ProfileNameInputField.text = string.Empty;
            ProfileEMailInputField.text = string.Empty;
            TermsOfConditionToggle.isOn = false;

            RecruiterSelectionWindow.ResetAllElementsUsedDuringProfileCreation();
        }

        private void ResetAllElementsUsedDuringAptitudeTest()
        {
            StartCoroutine(ResetAllElementsUsedDuringAptitudeTestRoutine());
        }

        /// <summary>
        /// The flow reset is awaited before the aptitude scene is unloaded, so the flows reset
        /// while that scene still exists. The logo is shown again whether or not the scene was
        /// loaded.
        /// </summary>
        private IEnumerator ResetAllElementsUsedDuringAptitudeTestRoutine()
        {
            string aptTestSceneName = GameSceneManager.GetSceneName(GameSceneManager.GameScenes.AptitueTest);
            if (SceneManager.GetSceneByName(aptTestSceneName).isLoaded)
            {
                if (FlowFSMController.GetInstance() != null)
                {
                    yield return StartCoroutine(FlowFSMController.GetInstance().ResetCurrentFlows());
                }
                SceneManager.UnloadScene(SceneManager.GetSceneByName(aptTestSceneName));
            }
            
            LogoAnimationPlayer.Instance.ShowLogo(true);
        }

        /// <summary>
        /// The chosen slot is hidden at once while the wizard runs. The internet check started here
        /// runs in the background, and step 2 reads its last result to decide whether the email
        /// field is enabled.
        /// </summary>
        public void LaunchProfileCreation(UIProfileSlot slot)
        {
            mNewProfileSlot = slot;
            NewlyCreatedProfile = new SaveGame();

            slot.SetActiveImmediately(false);

            StartCoroutine(MailChimpSubscriber.Instance.CheckInternetConnectionExists());

            OpenProfileCreationStep1(true);
        }

        /// <summary>
        /// Listeners are removed before one is added, so returning to a step never stacks handlers.
        /// Step 1 has no previous step, so that button is hidden.
        /// </summary>
        public void OpenProfileCreationStep1(bool animated)
        {
            PreviousStepButton.gameObject.SetActive(false);

            NextStepButton.onClick.RemoveAllListeners();
            NextStepButton.onClick.AddListener(ProceedToProfileCreationStep2);
            NextStepButton.GetComponentInChildren<TextMeshProUGUI>(true).text = "Next step";

            HideErrorLabel();

            MainMenuScreenHandler.Instance.OpenMenu(MainMenuScreenHandler.MainMenuView.CreateProfile_Step1, animated, animated);
        }

        /// <summary>
        /// Stops any running label fade and resets the terms label to its normal colour; on the way
        /// back from step 3 that fade is the terms-label one.
        /// </summary>
        public void OpenProfileCreationStep2(bool animated)
        {
            if (mMissingStringAnimationCoroutine != null)
            {
                StopCoroutine(mMissingStringAnimationCoroutine);
                TOCLabel.color = mNormalTOCLabelColor;
                mMissingStringAnimationCoroutine = null;
            }

            PreviousStepButton.gameObject.SetActive(true);

            PreviousStepButton.onClick.RemoveAllListeners();
            PreviousStepButton.onClick.AddListener(delegate { OpenProfileCreationStep1(true); });

            NextStepButton.onClick.RemoveAllListeners();
            NextStepButton.onClick.AddListener(ProceedToProfileCreationStep3);
            NextStepButton.GetComponentInChildren<TextMeshProUGUI>().text = "Next step";
            if (MailChimpSubscriber.Instance.LastInternetConnectionTestResult)
            {
                Step2TitleLabel.text = "DID YOU KNOW?";
                // For a registered count of 41, the label reads "YOU ARE 1 OF 42 ACCEPTED
                // APPLICANTS", because this player is added to the count. A count of 0 or less
                // gives the first-applicant text.
                if (ProductManager.IsKeepingAnEye || (ProductManager.IsIgnorance && SteamManager.Initialized))
                {
                    int applicantSlotAmount = SteamStatsAndAchievements.Instance.GetTotalRegisteredProfilesAmount();
                    if (applicantSlotAmount > 0)
                    {
                        Step2ApplicantsLabel.text = string.Format("YOU ARE 1 OF {0} ACCEPTED APPLICANTS.", applicantSlotAmount+1);
                    }
                    else
                    {
                        Step2ApplicantsLabel.text = "YOU ARE THE FIRST ACCEPTED APPLICANT.";
                    }
                }
                else
                {
                    Step2ApplicantsLabel.text = "YOU ARE USING THE OFFICE VERSION OF ORWELL.";
                }

                // The email field is enabled only when the last connection test passed; offline it
                // is disabled and its placeholder is greyed, and an empty email still passes step
                // 2's check.
                ProfileEMailInputField.enabled = true;
                ProfileEMailInputField.placeholder.color = mNormalPlaceholderColor;
            }
            else
            {
                Step2TitleLabel.text = "NO CONNECTION";
                Step2ApplicantsLabel.text = "GO ONLINE TO SIGN-UP FOR OUR NEWSLETTER.";
                ProfileEMailInputField.enabled = false;
                ProfileEMailInputField.placeholder.color = Color.grey;
            }

            HideErrorLabel();
            MainMenuScreenHandler.Instance.OpenMenu(MainMenuScreenHandler.MainMenuView.CreateProfile_Step2, animated, animated);
        }

        /// <summary>
        /// The last creation step: Next is relabelled Finish and bound to FinishProfileCreation,
        /// which checks the terms toggle.
        /// </summary>
        public void OpenProfileCreationStep3(bool animated)
        {
            PreviousStepButton.gameObject.SetActive(true);

            PreviousStepButton.onClick.RemoveAllListeners();
            PreviousStepButton.onClick.AddListener(delegate { OpenProfileCreationStep2(true); });

            NextStepButton.onClick.RemoveAllListeners();
            NextStepButton.onClick.AddListener(FinishProfileCreation);
            NextStepButton.GetComponentInChildren<TextMeshProUGUI>().text = "Finish";

            HideErrorLabel();
            MainMenuScreenHandler.Instance.OpenMenu(MainMenuScreenHandler.MainMenuView.CreateProfile_Step3, animated, false);
        }

        /// <summary>
        /// Checks everything before it reports, so a portrait error and a name error appear
        /// together on two lines. The portrait counts as missing only when PlayerPortrait is -1 and
        /// no custom portrait file name is set. Each failed check restarts its own fade.
        /// </summary>
        public void ProceedToProfileCreationStep2()
        {
            bool portraitMissing = false;
            bool nameMissing = false;

            if (NewlyCreatedProfile.PlayerPortrait == -1 &&
                string.IsNullOrEmpty(NewlyCreatedProfile.CustomPortaitFileName))
            {
                if (mMissingPortraitAnimationCoroutine != null)
                {
                    StopCoroutine(mMissingPortraitAnimationCoroutine);
                }
                mMissingPortraitAnimationCoroutine = StartCoroutine(FadeOutMissingProfilePortraitAnimation(3.0f));
                portraitMissing = true;
            }
            // The typed text is passed through SplitNameAndCreateJson with false. Only an empty or
            // null result counts as a missing name; any other result becomes PlayerName.
            string name = MailChimpSubscriber.SplitNameAndCreateJson(ProfileNameInputField.text, false);
            if (string.IsNullOrEmpty(name))
            {
                if (mMissingStringAnimationCoroutine != null)
                {
                    StopCoroutine(mMissingStringAnimationCoroutine);
                }
                mMissingStringAnimationCoroutine = StartCoroutine(FadeInInputPlaceholderAnimation(3.0f, ProfileNamePlaceholderLabel, mNormalPlaceholderColor));
                nameMissing = true;
            }
            else
            {
                NewlyCreatedProfile.PlayerName = name;
                Debug.Log("Name passed: " + NewlyCreatedProfile.PlayerName);
            }

            if (portraitMissing || nameMissing)
            {
                // The label text is rebuilt from empty on every failed attempt, so messages from
                // earlier attempts do not pile up.
                ProfileCreationErrorMsgLabel.text = string.Empty;
                if (portraitMissing)
                {
                    ProfileCreationErrorMsgLabel.text += "Please choose a profile picture.";
                }

                if (portraitMissing && nameMissing)
                {
                    ProfileCreationErrorMsgLabel.text += System.Environment.NewLine;
                }

                if (nameMissing)
                {
                    ProfileCreationErrorMsgLabel.text += "Please enter a name.";
                }

                ProfileCreationErrorMsgLabel.gameObject.SetActive(true);
                AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuError);
            }
            else
            {
                AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuNextStep);
                OpenProfileCreationStep2(true);
            }
        }

        /// <summary>
        /// The email is optional: an empty field or one that IsValidEmail accepts moves on.
        /// Anything else fades the email label and shows the error.
        /// </summary>
        public void ProceedToProfileCreationStep3()
        {
            if (MailChimpSubscriber.IsValidEmail(ProfileEMailInputField.text) || string.IsNullOrEmpty(ProfileEMailInputField.text))
            {
                AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuNextStep);
                OpenProfileCreationStep3(true);
            }
            else
            {
                if (mMissingStringAnimationCoroutine != null)
                {
                    StopCoroutine(mMissingStringAnimationCoroutine);
                }
                mMissingStringAnimationCoroutine = StartCoroutine(FadeInInputPlaceholderAnimation(3.0f, ProfileEMailInputLabel, mNormalPlaceholderColor));

                ProfileCreationErrorMsgLabel.text = "Please enter a valid email address.";
                ProfileCreationErrorMsgLabel.gameObject.SetActive(true);
                AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuError);
            }
        }

        public void HideErrorLabel()
        {
            ProfileCreationErrorMsgLabel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Entered from WaitAndOpenRecruiterSelection once the profile-complete loading screen has
        /// finished.
        /// </summary>
        private void ProceedToRecruiterSelection()
        {
            AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuNextStep);
            OpenRecruiterSelection(true);
        }

        private void ProceedToAptitudeTestStep1()
        {
            AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuNextStep);
            OpenAptitudeTestStep1(true);
        }

        /// <summary>
        /// The ProceedToAptitudeTestStep methods below all follow this pattern: advance only when
        /// AptitudeTestScreenHandler reports that the current screen can be left, otherwise show
        /// the shared datachunk error.
        /// </summary>
        private void ProceedToAptitudeTestStep2()
        {
            if (AptitudeTestScreenHandler.Instance.CanOpenNextScreen())
            {
                AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuNextStep);
                OpenAptitudeTestStep2(true);
            }
            else
            {
                ShowErrorLabel();
            }
        }

        /// <summary>
        /// Sets the text every time, because the same label also carries the creation-wizard
        /// messages.
        /// </summary>
        private void ShowErrorLabel()
        {
            ProfileCreationErrorMsgLabel.text = "Please insert at least one datachunk.";
            ProfileCreationErrorMsgLabel.gameObject.SetActive(true);
            AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuError);
        }

        private void ProceedToAptitudeTestStep3()
        {
            if (AptitudeTestScreenHandler.Instance.CanOpenNextScreen())
            {
                AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuNextStep);
                OpenAptitudeTestStep3(true);
            }
            else
            {
                ShowErrorLabel();
            }
        }

        private void ProceedToAptitudeTestStep4()
        {
            if (AptitudeTestScreenHandler.Instance.CanOpenNextScreen())
            {
                AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuNextStep);
                OpenAptitudeTestStep4(true);
            }
            else
            {
                ShowErrorLabel();
            }
        }

        private void ProceedToAptitudeTestStep5()
        {
            if (AptitudeTestScreenHandler.Instance.CanOpenNextScreen())
            {
                AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuNextStep);
                OpenAptitudeTestStep5(true);
            }
            else
            {
                ShowErrorLabel();
            }
        }
         
        private void ProceedToAptitudeTestStep6()
        {
            if (AptitudeTestScreenHandler.Instance.CanOpenNextScreen())
            {
                AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuNextStep);
                OpenAptitudeTestStep6(true);
            }
            else
            {
                ShowErrorLabel();
            }
        }

        private void ProceedToAptitudeTestStep7()
        {
            if (AptitudeTestScreenHandler.Instance.CanOpenNextScreen())
            {
                AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuNextStep);
                OpenAptitudeTestStep7(true);
            }
            else
            {
                ShowErrorLabel();
            }
        }

        private void ProceedToAptitudeTestStep8()
        {
            if (AptitudeTestScreenHandler.Instance.CanOpenNextScreen())
            {
                AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuNextStep);
                OpenAptitudeTestStep8(true);
            }
            else
            {
                ShowErrorLabel();
            }
        }

        /// <summary>
        /// Previous is hidden and cleared, so the recruiter window has no way back. The aptitude
        /// menu is closed before the recruiter window opens, and the Reader application is closed
        /// when an ApplicationManager exists; aptitude step 1 reopens it.
        /// </summary>
        private void OpenRecruiterSelection(bool animated)
        {
            PreviousStepButton.gameObject.SetActive(false);

            PreviousStepButton.onClick.RemoveAllListeners();

            NextStepButton.onClick.RemoveAllListeners();
            NextStepButton.onClick.AddListener(ProceedToAptitudeTestStep1);
            NextStepButton.GetComponentInChildren<TextMeshProUGUI>(true).text = "Next step";

            HideErrorLabel();
            AptitudeTestScreenHandler.Instance.CloseCurrentMenu(true);
            MainMenuScreenHandler.Instance.OpenMenu(MainMenuScreenHandler.MainMenuView.RecruiterWindow, animated, false);
            RecruiterSelectionWindow.Instance.OnOpened();

            Orwell.Applications.ApplicationManager appManager = Orwell.Applications.ApplicationManager.GetInstance();
            if (appManager != null)
            {
                appManager.CloseApplication(Orwell.Applications.App.AppType.Reader);
            }
        }

        /// <summary>
        /// Hides the logo, closes the main menu and opens the first aptitude screen plus the Reader
        /// application. Previous is hidden here, and the later steps bind its listener without
        /// changing its visibility.
        /// </summary>
        private void OpenAptitudeTestStep1(bool animated)
        {
            LogoAnimationPlayer.Instance.ShowLogo(false);

            PreviousStepButton.gameObject.SetActive(false);

            NextStepButton.onClick.RemoveAllListeners();
            NextStepButton.onClick.AddListener(ProceedToAptitudeTestStep2);
            NextStepButton.GetComponentInChildren<TextMeshProUGUI>().text = "Next step";

            HideErrorLabel();
            MainMenuScreenHandler.Instance.CloseCurrentMenu(true);
            OpenAptitudeTestStep1Menu(animated);

            Orwell.Applications.ApplicationManager appManager = Orwell.Applications.ApplicationManager.GetInstance();
            if (appManager != null)
            {
                appManager.OpenApplication(Orwell.Applications.App.AppType.Reader);
            }
        }

        private void OpenAptitudeTestStep1Menu(bool animated)
        {
            AptitudeTestScreenHandler.Instance.OpenMenu(AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step1, animated, false);
        }

        /// <summary>
        /// Each step from 2 to 7 binds Previous to the step before it and Next to the Proceed
        /// method of the step after it, so the buttons always act relative to the screen shown.
        /// </summary>
        private void OpenAptitudeTestStep2(bool animated)
        {
            PreviousStepButton.onClick.RemoveAllListeners();
            PreviousStepButton.onClick.AddListener(delegate { OpenAptitudeTestStep1(true); });

            NextStepButton.onClick.RemoveAllListeners();
            NextStepButton.onClick.AddListener(ProceedToAptitudeTestStep3);

            HideErrorLabel();
            AptitudeTestScreenHandler.Instance.OpenMenu(AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step2, animated, false);
        }

        private void OpenAptitudeTestStep3(bool animated)
        {
            PreviousStepButton.onClick.RemoveAllListeners();
            PreviousStepButton.onClick.AddListener(delegate { OpenAptitudeTestStep2(true); });

            NextStepButton.onClick.RemoveAllListeners();
            NextStepButton.onClick.AddListener(ProceedToAptitudeTestStep4);

            HideErrorLabel();
            AptitudeTestScreenHandler.Instance.OpenMenu(AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step3, animated, false);
        }

        private void OpenAptitudeTestStep4(bool animated)
        {
            PreviousStepButton.onClick.RemoveAllListeners();
            PreviousStepButton.onClick.AddListener(delegate { OpenAptitudeTestStep3(true); });

            NextStepButton.onClick.RemoveAllListeners();
            NextStepButton.onClick.AddListener(ProceedToAptitudeTestStep5);

            HideErrorLabel();
            AptitudeTestScreenHandler.Instance.OpenMenu(AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step4, animated, false);
        }

        private void OpenAptitudeTestStep5(bool animated)
        {
            PreviousStepButton.onClick.RemoveAllListeners();
            PreviousStepButton.onClick.AddListener(delegate { OpenAptitudeTestStep4(true); });

            NextStepButton.onClick.RemoveAllListeners();
            NextStepButton.onClick.AddListener(ProceedToAptitudeTestStep6);

            HideErrorLabel();
            AptitudeTestScreenHandler.Instance.OpenMenu(AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step5, animated, false);
        }

        private void OpenAptitudeTestStep6(bool animated)
        {
            PreviousStepButton.onClick.RemoveAllListeners();
            PreviousStepButton.onClick.AddListener(delegate { OpenAptitudeTestStep5(true); });

            NextStepButton.onClick.RemoveAllListeners();
            NextStepButton.onClick.AddListener(ProceedToAptitudeTestStep7);

            HideErrorLabel();
            AptitudeTestScreenHandler.Instance.OpenMenu(AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step6, animated, false);
        }

        private void OpenAptitudeTestStep7(bool animated)
        {
            PreviousStepButton.onClick.RemoveAllListeners();
            PreviousStepButton.onClick.AddListener(delegate { OpenAptitudeTestStep6(true); });

            NextStepButton.onClick.RemoveAllListeners();
            NextStepButton.onClick.AddListener(ProceedToAptitudeTestStep8);
            // The Next label is reset here; steps 2 to 6 leave the label unchanged.
            NextStepButton.GetComponentInChildren<TextMeshProUGUI>().text = "Next step";

            HideErrorLabel();
            AptitudeTestScreenHandler.Instance.OpenMenu(AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step7, animated, false);
        }

        /// <summary>
        /// All three buttons are hidden at the last screen, so finishing goes through the public
        /// CheckEndOfAptitudeTest rather than a click.
        /// </summary>
        private void OpenAptitudeTestStep8(bool animated)
        {
            PreviousStepButton.gameObject.SetActive(false);
            NextStepButton.gameObject.SetActive(false);
            CancelProfileCreationButton.gameObject.SetActive(false);

            HideErrorLabel();
            AptitudeTestScreenHandler.Instance.OpenMenu(AptitudeTestScreenHandler.AptitudeTestView.AptitudeTest_Step8, animated, false);
        }

        /// <summary>
        /// In exhibition mode a cancel restarts creation on the same slot with a fresh SaveGame
        /// instead of returning to the profile list. Otherwise the creation state is cleared.
        /// </summary>
        public void CancelProfileCreation()
        {
            if (mMissingStringAnimationCoroutine != null)
            {
                StopCoroutine(mMissingStringAnimationCoroutine);
            }

            ResetAllElementsUsedDuringProfileCreation();

            if (GameConfiguration.IsExhibitionMode()) 
            {
                LaunchProfileCreation(mNewProfileSlot);
            }
            else
            {
                mNewProfileSlot = null;
                NewlyCreatedProfile = null;
                MainMenuScreenHandler.Instance.OpenMenu(MainMenuScreenHandler.MainMenuView.ProfileView, true, true);
            }

            AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuCancel);
        }

        /// <summary>
        /// Resets the aptitude scene and flows through a coroutine and switches the music back at
        /// once, without waiting for that reset.
        /// </summary>
        public void CancelAptitudeTest()
        {
            ResetAllElementsUsedDuringAptitudeTest();
            AtmoController.GetInstance().PlayMainTheme(false);
        }

        /// <summary>
        /// Nothing is saved here. With the terms accepted, it subscribes the name and email, shows
        /// the loading screen with the bar full, and hands over to WaitAndOpenRecruiterSelection.
        /// The profile is written to its slot only after the aptitude test.
        /// </summary>
        public void FinishProfileCreation()
        {
            if (TermsOfConditionToggle.isOn)
            {
                if (mMissingStringAnimationCoroutine != null)
                {
                    StopCoroutine(mMissingStringAnimationCoroutine);
                    TOCLabel.color = mNormalTOCLabelColor;
                    mMissingStringAnimationCoroutine = null;
                }

                AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuCreateProfile);

                MailChimpSubscriber.Instance.SubscibeToMailList(NewlyCreatedProfile.PlayerName, ProfileEMailInputField.text);

                MainMenuScreenHandler.Instance.OpenMenu(MainMenuScreenHandler.MainMenuView.CreateProfile_Complete_Loading, true, true);
                SavegameLoadingBar.fillAmount = 1.0f;
                ProfileLoadingStatusLabel.text = "Setting up profile";

                // With these arguments, the fade and aptitude scene load start after 2 seconds,
                // the flows start after 4, and the next screen opens after about 5 plus the
                // flow-reset time.
                StartCoroutine(WaitAndOpenRecruiterSelection(2.0f, 1.0f));
            }
            else
            {
                ProfileCreationErrorMsgLabel.gameObject.SetActive(true);
                ProfileCreationErrorMsgLabel.text = "You must agree to the stated terms.";

                if (mMissingStringAnimationCoroutine != null)
                {
                    StopCoroutine(mMissingStringAnimationCoroutine);
                }

                // The terms label uses the shared string-fade handle, which is why step 2 and the
                // success branch reset the terms colour when they stop it.
                mMissingStringAnimationCoroutine = StartCoroutine(FadeInInputPlaceholderAnimation(3.0f, TOCLabel, mNormalTOCLabelColor));

                AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuError);
            }
        }

        public void CheckEndOfAptitudeTest()
        {
            StartCoroutine(CheckEndOfAptitudeTestRoutine());
        }

        /// <summary>
        /// Waits 0.4 seconds first, then saves only if an ending state of the aptitude flow has its
        /// conditions met; otherwise nothing happens.
        /// </summary>
        IEnumerator CheckEndOfAptitudeTestRoutine()
        {
            yield return new WaitForSeconds(0.4f);

            if (IsLastAptitudeTestFlowStatedCompleted())
            {
                SaveAndReset();
            }
        }

        /// <summary>
        /// Returns true as soon as any ending state has its conditions met, and false when none do
        /// or the array is empty.
        /// </summary>
        private bool IsLastAptitudeTestFlowStatedCompleted()
        {
            if (_aptitudeTestFlowCollectionObject == null)
            {
                _aptitudeTestFlowCollectionObject = FlowData.GetFlowStateCollectionObject("Aptitude Test");
            }

            for (int i = 0; i < _aptitudeTestFlowCollectionObject._endingStates.Length; i++)
            {
                if (_aptitudeTestFlowCollectionObject._endingStates[i].ConditionsMet)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Like CheckEndOfAptitudeTestRoutine, but it runs without the delay and shows the
        /// datachunk error when no ending state is met.
        /// </summary>
        private void ProceedToSaveAndReset()
        {
            if (IsLastAptitudeTestFlowStatedCompleted())
            {
                AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuNextStep);
                SaveAndReset();
            }
            else
            {
                ShowErrorLabel();
            }
        }

        private void SaveAndReset()
        {
            StartCoroutine(SaveAndResetRoutine());
        }

        /// <summary>
        /// The slot is copied to a local variable first, because SaveNewProfileToSlot sets
        /// mNewProfileSlot to null and the saving name and UpdateGame below still need it. The
        /// registered-profile count is incremented afterwards, and step 2's applicant text is built
        /// from that count.
        /// </summary>
        private IEnumerator SaveAndResetRoutine()
        {
            SceneManager.UnloadScene(SceneManager.GetSceneByName(GameSceneManager.GetSceneName(GameSceneManager.GameScenes.AptitueTest)));

            AtmoController.GetInstance().FadeAllMusic(false);

            UIProfileSlot slot = mNewProfileSlot;
            SaveNewProfileToSlot(slot);

            ResetAllElementsUsedDuringProfileCreation();

            NoProfilesFirstStartLabelsParent.gameObject.SetActive(false);
            ProfilesExistLabelsParent.gameObject.SetActive(true);

            SaveGameManager sgm = SaveGameManager.Instance;
            sgm.LoadSaveGameOnStart = false;
            // The saving name must match the slot number, for example the default name plus "1"
            // for slot 1, before UpdateGame runs with that slot's save.
            sgm.SavingSaveGameName = SaveGameManager.SAVEGAME_DEFAULT_NAME + slot.GetProfilSlotNumber();
            sgm.UpdateGame(slot.AttachedSaveGame);

            LaunchIntro();
            SteamStatsAndAchievements.Instance.IncrementRegisteredProfileAmount();
            NoProfileFirstStart = false;

            yield break;
        }

        /// <summary>
        /// Does nothing when the save has no custom portrait file name; otherwise it writes the
        /// texture to that path.
        /// </summary>
        private void SaveCustomPortraitToFile(SaveGame savegame, Texture2D tex)
        {
            if (string.IsNullOrEmpty(savegame.CustomPortaitFileName))
            {
                return;
            }

            TextureTools.SaveTextureToFile(tex, savegame.CustomPortaitFileName);
            Debug.Log("Custom portrait created at path '" + savegame.CustomPortaitFileName + "'");
        }

        /// <summary>
        /// Activates the intro scene and starts a coroutine on GameSceneLoader that waits until it
        /// has loaded and updated.
        /// </summary>
        public void LaunchIntro()
        {
            GameSceneLoader.Instance.ActivateIntroScene();
            StartCoroutine(GameSceneLoader.Instance.WaitForIntroSceneLoadedAndUpdated());
        }
        
        /// <summary>
        /// Takes loadingTime twice plus fadeTime in total: it shows "Logging in" after the first
        /// wait, plays the completion animation after the second, and launches the intro after the
        /// fade. GetComponents returns the animators in component order, and index 1 needs at least
        /// two of them.
        /// </summary>
        private IEnumerator WaitThenPerformProfileFinishedAnimation(float loadingTime, float fadeTime)
        {
            yield return new WaitForSeconds(loadingTime);

            StartCoroutine(MainMenuScreenHandler.Instance.CreateProfile_Complete.GetComponents<FadeInOutAnimator>()[1].FadeAllAtOnce(true, MainMenuScreenHandler.DEFAULT_TRANSITION_TIME));
            ProfileLoadingStatusLabel.text = "Logging in";

            yield return new WaitForSeconds(loadingTime);

            //sync with sound success at beginning
            StartCoroutine(ProfileLoadingAnimation.StopAndDoCompletionAnimation(delegate
            {
                AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuLoadingFinished);
            }));

            yield return new WaitForSeconds(fadeTime);

            LaunchIntro();
        }

        /// <summary>
        /// Starts the aptitude scene load while the "Processing" text shows, and waits loadingTime
        /// again before setting the phase and starting flows, which gives the scene time to load.
        /// In exhibition mode recruiter selection is skipped and aptitude step 1 opens directly.
        /// </summary>
        private IEnumerator WaitAndOpenRecruiterSelection(float loadingTime, float fadeTime)
        {
            yield return new WaitForSeconds(loadingTime);

            StartCoroutine(MainMenuScreenHandler.Instance.CreateProfile_Complete.GetComponents<FadeInOutAnimator>()[1].FadeAllAtOnce(true, MainMenuScreenHandler.DEFAULT_TRANSITION_TIME));
            ProfileLoadingStatusLabel.text = "Processing";

            AptitudeTestSceneLoader.LoadAptitudeTestScene(false);
           
            yield return new WaitForSeconds(loadingTime);
            
            GamePhaseManager.Instance.SetPhase(GamePhaseManager.Phase.AptitudeTest);
            yield return StartCoroutine(ContinueWithNextFlowRoutine());

            //sync with sound success at beginning
            StartCoroutine(ProfileLoadingAnimation.StopAndDoCompletionAnimation(delegate
            {
                AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuLoadingFinished);
            }));

            yield return new WaitForSeconds(fadeTime);

            //Spagetti, hardcoded to skip recruiter selection and go directly to aptitude test for exhibition mode
            if (GameConfiguration.IsExhibitionMode()) 
            {
                OpenAptitudeTestStep1(true);
            }
            else
            {
                ProceedToRecruiterSelection();
            }
        }

        /// <summary>
        /// The order matters: the current flows are reset and awaited, the current FSM is stopped,
        /// and the next one is started. The global pause is cleared before the single Tick, so that
        /// first tick runs unpaused.
        /// </summary>
        IEnumerator ContinueWithNextFlowRoutine()
        {
            FlowFSMController fsmController = FlowFSMController.GetInstance();
            yield return StartCoroutine(fsmController.ResetCurrentFlows());
            fsmController.StopCurrentFSM();
            fsmController.StartNextFSM();
            OrwellFlowFSM.PauseAllFlows = false;
            fsmController.Tick();
        }

        /// <summary>
        /// Writes the profile and shows its slot, then clears the creation state. The first empty
        /// slot is shown, moved last and made invisible at once, so it becomes the next new-profile
        /// slot. If every slot is full, no slot is changed.
        /// </summary>
        private void SaveNewProfileToSlot(UIProfileSlot profileSlot)
        {
            SetNewSaveGameToSlot(profileSlot, NewlyCreatedProfile, true);
            NewlyCreatedProfile = null;
            mNewProfileSlot = null;

            for (int i = 0; i < ProfileSlots.Length; i++)
            {
                UIProfileSlot slot = ProfileSlots[i];
                if (slot.AttachedSaveGame == null)
                {
                    slot.gameObject.SetActive(true);
                    slot.transform.SetAsLastSibling();
                    slot.SetActiveImmediately(false);
                    break;
                }
            }

            UpdateAllProfileNumbers();
            EnableSlotsOccupiedLabel();
        }

        /// <summary>
        /// The saving name is set before SaveSessionToFile, so the save lands in the file for this
        /// slot number. newProfile only decides whether the slot is shown immediately.
        /// </summary>
        private void SetNewSaveGameToSlot(UIProfileSlot profileSlot, SaveGame savegame, bool newProfile = false)
        {
            profileSlot.SetSaveGame(savegame);
            if (newProfile)
            {
                profileSlot.SetActiveImmediately(true);
            }
            
            SaveGameManager sgm = SaveGameManager.Instance;
            sgm.SavingSaveGameName = SaveGameManager.SAVEGAME_DEFAULT_NAME + profileSlot.GetProfilSlotNumber();
            sgm.SaveSessionToFile(false, savegame, true);
        }

        /// <summary>
        /// Checks only AttachedSaveGame, so a hidden slot with no save also counts as empty.
        /// </summary>
        private bool EmptyProfileExists()
        {
            for (int i = 0; i < ProfileSlots.Length; i++)
            {
                if (ProfileSlots[i].AttachedSaveGame == null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Calls made while a load is already running return at once. The guard is set before the
        /// coroutine starts, so a second click in the same frame is ignored too.
        /// </summary>
        public void LaunchProfileAndGameSceneLoading(SaveGame session, int profileNumber)
        {
            if (_isLoadingProfile)
            {
                return;
            }

            AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuLogin);
            
            _isLoadingProfile = true;

            ProfileLoadingStatusLabel.text = "Logging in";
            MainMenuScreenHandler.Instance.OpenMenu(MainMenuScreenHandler.MainMenuView.CreateProfile_Complete_Loading, true, true);

            StartCoroutine(LoadSaveAndStartGame(session, profileNumber));
        }

        /// <summary>
        /// Shows the login screen for 3 seconds, then activates the game scene. The saving name
        /// comes from profileNumber, and UpdateGame is given the session before the wait for the
        /// scene begins.
        /// </summary>
        private IEnumerator LoadSaveAndStartGame(SaveGame session, int profileNumber)
        {
            yield return new WaitForSeconds(3.0f);

            GameSceneLoader.Instance.ActivateGameScene();

            SaveGameManager sgm = SaveGameManager.Instance;
            sgm.LoadSaveGameOnStart = false;
            sgm.SavingSaveGameName = SaveGameManager.SAVEGAME_DEFAULT_NAME + profileNumber;
            sgm.UpdateGame(session);

            yield return StartCoroutine(WaitForGameSceneLoadedAndUpdated());
        }

        /// <summary>
        /// If an intro-scene load is pending, it is activated and completed and the intro scene is
        /// unloaded, so it does not stay loaded next to the game. The game scene then becomes the
        /// active scene, and the loading bar follows SaveGameManager's progress while it applies
        /// the save.
        /// </summary>
        private IEnumerator WaitForGameSceneLoadedAndUpdated()
        {
            if (GameSceneLoader.LoadingIntroSceneOperation != null)
            {
                GameSceneLoader.Instance.ActivateIntroScene();
                while (!GameSceneLoader.LoadingIntroSceneOperation.isDone)
                {
                    yield return null;
                }
                GameSceneManager.UnloadScene(GameSceneManager.GameScenes.Intro);
            }

            while (!GameSceneLoader.LoadingGameSceneOperation.isDone)
            {
                yield return null;
            }

            SceneManager.SetActiveScene(SceneManager.GetSceneByName(GameSceneManager.GetSceneName(GameSceneManager.GameScenes.Game)));

            SaveGameManager sgm = SaveGameManager.Instance;
            while (sgm.UpdatingGameFromSaveGame)
            {
                SavegameLoadingBar.fillAmount = sgm.GetCurrentLoadingProgress(false);
                yield return null;
            }

            //sync with sound success at beginning
            yield return StartCoroutine(ProfileLoadingAnimation.StopAndDoCompletionAnimation(delegate
            {
                AudioPlayer.PlaySoundForEvent(AudioEvent.MainMenuLoadingFinished);
            }));

            // The guard is cleared and the main menu is unloaded only after the completion
            // animation and one more second.
            yield return new WaitForSeconds(1.0f);

            _isLoadingProfile = false;

            GameSceneManager.UnloadScene(GameSceneManager.GameScenes.MainMenu);
        }

        /// <summary>
        /// Called after slots are reordered, so each slot refreshes its number from its new
        /// position.
        /// </summary>
        private void UpdateAllProfileNumbers()
        {
            for (int i = 0; i < ProfileSlots.Length; i++)
            {
                ProfileSlots[i].UpdatePorfileSlotNumber();
            }
        }

        public void SetProfileForDeletion(UIProfileSlot profile)
        {
            mProfileToDelete = profile;
        }

        public void SetProfileForRewinding(UIProfileSlot profile)
        {
            mProfileToRewind = profile;
        }

        public void ResetProfileForDeletion()
        {
            mProfileToDelete = null;
        }

        public void ResetProfileForRewinding()
        {
            mProfileToRewind = null;
        }

        /// <summary>
        /// Each frame lerps from the current alpha toward 1 with a growing factor, so the fade is
        /// fastest at the start. Once the factor reaches 1 after about time seconds, the last step
        /// sets alpha to exactly 1; a time of 0 finishes on the first frame.
        /// </summary>
        private IEnumerator ProfileFadeInAnimation(CanvasGroup group, float time)
        {
            float i = 0.0f;
            float rate = 1.0f / time;

            while (i < 1.0f)
            {
                i += Time.deltaTime * rate;
                group.alpha = Mathf.Lerp(group.alpha, 1f, i);
                yield return null;
            }
        }

        /// <summary>
        /// Fades the hint out: it starts fully white and ends transparent
        /// after `time` seconds. The handle is cleared when done, so it is not stopped again.
        /// </summary>
        private IEnumerator FadeOutMissingProfilePortraitAnimation(float time)
        {
            // Blends from the current colour each frame, so the fade eases out. The last step,
            // with a factor of 1 or more, lands exactly on transparent white.
            float i = 0.0f;
            float rate = 1.0f / time;

            MissingPortraitImage.color = Color.white;

            while (i < 1.0f)
            {
                i += Time.deltaTime * rate;
                MissingPortraitImage.color = Color.Lerp(MissingPortraitImage.color, new Color(1.0f, 1.0f, 1.0f, 0.0f), i);
                yield return null;
            }

            mMissingPortraitAnimationCoroutine = null;
        }

        /// <summary>
        /// The label jumps to ERROR_COLOR and eases back to defaultColor over about time seconds.
        /// At the end it clears the shared string-fade handle, whichever label it was fading.
        /// </summary>
        private IEnumerator FadeInInputPlaceholderAnimation(float time, TextMeshProUGUI label, Color defaultColor)
        {
            float i = 0.0f;
            float rate = 1.0f / time;

            label.color = ERROR_COLOR;

            while (i < 1.0f)
            {
                i += Time.deltaTime * rate;
                label.color = Color.Lerp(label.color, defaultColor, i);
                yield return null;
            }

            mMissingStringAnimationCoroutine = null;
        }

        /// <summary>
        /// Puts the sprite on the selector's own Image for display and also passes it to the
        /// selector.
        /// </summary>
        public void SetCustomPortrait(Sprite sprite)
        {
            {
                Image img = PortraitSelector.GetComponent<Image>();
                img.sprite = sprite;
            }

            PortraitSelector.SetCustomPortrait(sprite);
        }

        /// <summary>
        /// Clears the placeholder so it does not show behind the name, then writes the name to both
        /// the input field and the display label.
        /// </summary>
        public void SetCustomName(string name)
        {
            ProfileNamePlaceholderLabel.text = string.Empty;
            ProfileNameInputField.text = name;
            Instance.ProfileNameInputLabel.text = name;
        }

        /// <summary>
        /// Clears the name, then types it one character at a time; "Ann" at the default 0.1 seconds
        /// takes 0.3 seconds. A null name leaves the field empty.
        /// </summary>
        public IEnumerator SetCustomNameAnimated(string name, float delayPerChar = 0.1f)
        {
            SetCustomName(string.Empty);
            if (name == null)
            {
                yield break;
            }
                
            char[] chars = name.ToCharArray();

            for (int i = 0; i < chars.Length; ++i)
            {
                ProfileNameInputField.text += chars[i];
                yield return new WaitForSeconds(delayPerChar);
            }
        }

        /// <summary>
        /// Returns the email exactly as typed, with no validation.
        /// </summary>
        public string GetProfileEMailText()
        {
            return ProfileEMailInputField.text;
        }
    }//class
}
