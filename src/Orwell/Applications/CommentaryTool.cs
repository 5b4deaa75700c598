/*
 * Queues and shows modal items one at a time: server connection changes, objective changes and
 * commentary sequences. Each display attempt takes a pending connection change first, then the
 * oldest objective change, then the commentary with the lowest Priority. _sequenceIsRunning gates
 * every attempt. Connection and objective items clear it themselves after _timeBetweenSequences
 * and start the next attempt. A commentary is started by ticking its own FSM, and it ends through
 * UnregisterNewCommentarySequence. Space, Esc or SkipCurrentComment sets _modalWindowClicked,
 * which releases whichever modal wait loop is running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using Orwell.Saving;
using UnityEngine.UI;

namespace Orwell.Applications
{
    [RequireComponent(typeof(CommentaryPresenter))]
    public class CommentaryTool : MonoBehaviour
    {
		public bool _useSpeechAudioFiles;

		private float _displayTimeCommentariesCopy;

		/// <summary>
		/// Seconds of pause after an item closes before the next one is looked for.
		/// </summary>
		public float _timeBetweenSequences = 0.6f;
        /// <summary>
        /// Cap on _log. When 10 entries are stored, logging an 11th comment drops the oldest.
        /// </summary>
        public int _numberOfMaxLogEntries = 10;
		public Image _image;
		
        public bool SkipCommentaries { get; set; }
        /// <summary>
        /// Kept sorted by ascending Priority, and index 0 is shown next. OrderBy is stable, so
        /// equal priorities keep their arrival order.
        /// </summary>
        public List <NewCommentaryState> _commentarySequences = new List <NewCommentaryState>();
        /// <summary>
        /// Handled first-in, first-out.
        /// </summary>
        public List <FlowState> _objectiveChangesToDisplay = new List <FlowState>();
        /// <summary>
        /// Objectives that have been announced but not yet solved. The presenter's header mirrors
        /// this list.
        /// </summary>
        public List <NewObjectiveState> _objectivesToSolve = new List <NewObjectiveState>();

        private CommentaryPresenter _presenter;
        public OverlayController _overlay;

        /// <summary>
        /// At most one pending change. A second one arriving while this is set is logged and
        /// discarded.
        /// </summary>
        public OrwellServerConnectionState _newConnectionChange;

        private bool _sequenceIsRunning;
        /// <summary>
        /// Each modal coroutine resets this before showing and polls it every frame until a skip
        /// sets it.
        /// </summary>
        private bool _modalWindowClicked;
        /// <summary>
        /// True while a shown comment waits for its conditions with the modal hidden. It makes the
        /// hide-and-resume step run once per wait.
        /// </summary>
        private bool _pausedCommentWaitsForInteraction;
        private bool _blockNewComments;
        private bool _blockInnerNewComments;

        private Queue <string> _log;

        /// <summary>
        /// Number of delayed registrations still sleeping. These count as pending in
        /// IsCommentaryPending.
        /// </summary>
        private int _commentCountWaitingToRegister;

        void Awake()
        {
            _presenter = GetComponent <CommentaryPresenter>();
            _log = new Queue<string>();
            // _overlay must be assigned before Awake runs, since it is used here.
            ShowOverlay(false);
        }

        void Start()
        {
            _presenter.HideNonModalItems();
        }

        void Update()
        {
            if (InputManager.GetSpaceDown() || InputManager.GetESCKeyDown())
            {
                SkipCurrentComment();
            }
        }

        public void SkipCurrentComment()
        {
            _modalWindowClicked = true;
        }

        public void BlockCommentaries(bool b)
        {
            // Blocking also completes queued commentaries without showing them. Ones registered
            // later are completed at once, without being shown.
            _blockNewComments = b;
            if (b)
            {
                List<NewCommentaryState> dropped = new List<NewCommentaryState>(_commentarySequences);
                _commentarySequences.Clear();
                foreach (NewCommentaryState droppedState in dropped)
                {
                    droppedState.OnAllMessagesExecuted();
                }
                if (dropped.Count > 0)
                {
                    TimeManager.Resume(TimeManager.TimeType.UploadTime);
                    // Resume and Tick run once for the whole batch, and only if something was
                    // dropped. Clearing the block later does not bring dropped items back.
                    FlowFSMController.GetInstance().Tick();
                }
            }
        }

        public void BlockInnerCommentaries(bool b)
        {
            // Checked at registration time only, for commentaries flagged as inner. Already queued
            // ones are unaffected.
            _blockInnerNewComments = b;
        }

        public Queue<string> GetLog()
        {
            return _log;
        }

        public void RegisterNewObjectiveChange(FlowState objectiveChange)
        {
            _objectiveChangesToDisplay.Add(objectiveChange);
            StartCoroutine(DisplayNextCommentaryOrObjectiveOrConnectionChange());
        }

        IEnumerator RegisterNewCommentarySequenceDelayed(NewCommentaryState commentaryState, bool isInnerCommentary, bool startWithoutDelay)
        {
            // The delay is skipped when requested, while loading a save game, or in fast-forward
            // mode. Inner commentaries wait 1.4 s and others 0.5 s.
            if (!startWithoutDelay && !SaveGameManager.Instance.UpdatingGameFromSaveGame && !FlowFSMController.GetInstance().GetCurrentFlowOptions()._fastForwardMode)
            {
                _commentCountWaitingToRegister++;
                yield return new WaitForSeconds(isInnerCommentary ? 1.4f : 0.5f);
                _commentCountWaitingToRegister--;
            }
            RegisterNewCommentarySequenceInstant(commentaryState, isInnerCommentary);
        }

        public bool IsCommentaryPending()
        {
            return _commentCountWaitingToRegister > 0 || _commentarySequences.Count > 0;
        }

        public bool IsCommentaryActive()
        {
            return _sequenceIsRunning;
        }

        private void RegisterNewCommentarySequenceInstant(NewCommentaryState commentaryState, bool isInnerCommentary)
        {
            // A blocked commentary is completed on the spot, and upload time resumes with an FSM
            // tick so the flow does not stall waiting on it.
            if (_blockNewComments)
            {
                commentaryState.OnAllMessagesExecuted();
                TimeManager.Resume(TimeManager.TimeType.UploadTime);
                FlowFSMController.GetInstance().Tick();
                return;
            }
            if (isInnerCommentary && _blockInnerNewComments)
            {
                commentaryState.OnAllMessagesExecuted();
                TimeManager.Resume(TimeManager.TimeType.UploadTime);
                FlowFSMController.GetInstance().Tick();
                return;
            }

            _commentarySequences.Add(commentaryState);
            // Re-sorted after every addition so index 0 stays the lowest Priority.
            _commentarySequences = _commentarySequences.OrderBy(commentary => commentary.Priority).ToList();
            // Each registration tries to display. The attempt returns at once if something is
            // already running.
            StartCoroutine(DisplayNextCommentaryOrObjectiveOrConnectionChange());
        }

        public void RegisterNewCommentarySequence(NewCommentaryState commentaryState, bool isInnerCommentary, bool startWithoutDelay)
        {
            StartCoroutine(RegisterNewCommentarySequenceDelayed(commentaryState, isInnerCommentary, startWithoutDelay));
        }

        public void RegisterNewOrwellConnectionChange (OrwellServerConnectionState connectionChangeState)
        {
            if (_newConnectionChange != null)
            {
                Debug.LogError(this + ": there is a new connection change before the message of a change beforehand was clicked by the player");
                return;
            }
            _newConnectionChange = connectionChangeState;
            StartCoroutine (DisplayNextCommentaryOrObjectiveOrConnectionChange ());
        }

        IEnumerator DisplayNextCommentaryOrObjectiveOrConnectionChange()
        {
            // Only one item runs at a time. Every finish path calls this again, so queued items
            // are picked up in turn.
            if (_sequenceIsRunning)
            {
                yield break;
            }
            int objectiveIndex;
            // Fetched even when a connection change wins. It is removed from the list only in its
            // own branch, so it remains queued.
            FlowState objective = GetPendingObjectiveChange(out objectiveIndex);
            if (_newConnectionChange != null)
            {
                StartCoroutine(StartConnectionChange ());
            }
            else if (objective != null)
            {
                _objectiveChangesToDisplay.RemoveAt(objectiveIndex);
                StartCoroutine(StartObjectiveChange(objective));
            } else
            {
                int sequenceIndex;
                NewCommentaryState pendingSequence = GetPendingSequence(out sequenceIndex);
                if (pendingSequence != null)
                {
                    _commentarySequences.RemoveAt(sequenceIndex);
                    Debug.Log("starting a commentary at " + TimeTool.Instance.GetCurrentTime() + ": " + pendingSequence);
                    // The flag stays set until UnregisterNewCommentarySequence clears it. The FSM
                    // tick is expected to drive the lines through ShowCommentaryLine.
                    _sequenceIsRunning = true;
                    pendingSequence.TickFSM();
                    TimeManager.Pause(TimeManager.TimeType.UploadTime);
                }
            }
        }

        public void ShowModalUi()
        {
            _presenter.ShowModalUi(true);
            ShowOverlay(true);
            // Opening any modal also closes the chunk info window.
            ApplicationManager.ChunkInfoWindowTool.CloseWindow();
        }

        IEnumerator StartConnectionChange()
        {
            _sequenceIsRunning = true;
            // The change is applied before the message is shown. Its direction is read after
            // applying, from HasConnectionToOrwellServer.
            _newConnectionChange.DoConnectionChange();
            bool losesConnection = !_newConnectionChange.HasConnectionToOrwellServer;
            yield return new WaitForSeconds(0.8f);

            _presenter.ShowModalUi(true);
            ShowOverlay(true);

            if (losesConnection)
            {
                yield return StartCoroutine(ShowConnectionLost(
                    "Orwell has lost the connection to the main server."
                ));
                _newConnectionChange.SystemMessageClicked = true;
            } else
            {
                yield return StartCoroutine(ShowConnectionReestablished(
                    "The connection to the main server has been re-established."
                ));
                _newConnectionChange.SystemMessageClicked = true;
            }
            // Cleared before the FSM tick, so a connection change registered during that tick is
            // accepted instead of being rejected.
            _newConnectionChange = null;
            FlowFSMController.GetInstance().Tick();

            _presenter.ShowModalUi(false);
            ShowOverlay(false);

            yield return new WaitForSeconds(_timeBetweenSequences);
            _sequenceIsRunning = false;
            _presenter.CloseLog();

            StartCoroutine(DisplayNextCommentaryOrObjectiveOrConnectionChange());
        }

        IEnumerator StartObjectiveChange(FlowState objective)
        {
            _sequenceIsRunning = true;
            // The modal opens before the type check, so a FlowState of neither type still opens
            // and closes the modal and ticks the FSM.
            _presenter.ShowModalUi(true);
            ShowOverlay(true);

            NewObjectiveState newObjective = null;
            ObjectiveSolvedState solvedObjective = null;
            if (objective is NewObjectiveState)
            {
                newObjective = objective as NewObjectiveState;
                yield return StartCoroutine(ShowNewObjective(
                    newObjective.ObjectiveText.GetText()
                ));
                _objectivesToSolve.Add(newObjective);
                _presenter.AddObjectiveInHeader(newObjective);
            } else if (objective is ObjectiveSolvedState)
            {
                solvedObjective = objective as ObjectiveSolvedState;
                NewObjectiveState solvedNewObjective = solvedObjective.ObjectiveState;
                yield return StartCoroutine(ShowObjectiveSolved(
                    solvedNewObjective.ObjectiveText.GetText()
                ));
                _objectivesToSolve.Remove(solvedNewObjective);
                _presenter.RemoveObjectiveFromHeader(solvedNewObjective);
            }
            FlowFSMController.GetInstance().Tick();

            _presenter.ShowModalUi(false);
            ShowOverlay(false);

            yield return new WaitForSeconds(_timeBetweenSequences);
            _sequenceIsRunning = false;
            _presenter.CloseLog();
            StartCoroutine(DisplayNextCommentaryOrObjectiveOrConnectionChange());
        }

        public void ShowCommentaryLine(NewCommentaryLineState comment, NewCommentaryState commentary)
        {
            StartCoroutine(ShowCommentaryLineRoutine(comment, commentary));
        }

		/// <summary>
		/// Object id of the commentary that last resumed upload time. Both the line routine and the
		/// unregister routine check it, so each commentary resumes time at most once.
		/// </summary>
		private long _commentaryIdThatResumedTime;

        /// <summary>
        /// Shows the line modally until it is clicked, marks it clicked and ticks the commentary
        /// FSM. It then waits each frame for the line's conditions, switching once to a non-modal
        /// header comment with time resumed. If another commentary is queued meanwhile, the line is
        /// flagged SkipDisplayUntilStateDone and the wait ends. Afterwards the FSM ticks again and
        /// the text is logged.
        /// </summary>
        public IEnumerator ShowCommentaryLineRoutine(NewCommentaryLineState comment, NewCommentaryState commentary)
        {
            Person person = Cosmos.GetInstance().GetPerson(comment.SpeakerId);
            yield return StartCoroutine(ShowComment (comment.Text, person.RealName, comment.SpeakerId, person.FileNumber));
            comment.CommentClicked = true;
            commentary.TickFSM();

            yield return new WaitForSeconds(0.1f);
            // Snapshot taken after the short delay. Only commentaries added after this point end
            // the wait early.
            int commentCount = _commentarySequences.Count;
            while (!comment.ConditionsMet)
            {
                if (!_pausedCommentWaitsForInteraction)
                {
                    _presenter.ShowModalUi(false);
                    _presenter.SetCommentNotModal(comment.SpeakerId, Cosmos.GetInstance().GetPerson(comment.SpeakerId).RealName);
                    FlowEventManager.GetInstance().ShowCounterInUI(false);
                    _presenter.PrioritizeCommentInHeader(true);
                    ShowOverlay(false);
					if (_commentaryIdThatResumedTime != commentary._objectId){
						TimeManager.Resume(TimeManager.TimeType.UploadTime);
						_commentaryIdThatResumedTime = commentary._objectId;
					}
                    _pausedCommentWaitsForInteraction = true;
                }
                if (_commentarySequences.Count > commentCount)
                {
                    comment.SkipDisplayUntilStateDone = true;
                    break;
                }
                yield return null;
            }
            commentary.TickFSM();
            _pausedCommentWaitsForInteraction = false;
            _presenter.PrioritizeCommentInHeader(false);
            if (_log.Count >= _numberOfMaxLogEntries)
            {
                _log.Dequeue();
            }
            _log.Enqueue(comment.Text);
        }

        public void UnregisterNewCommentarySequence(NewCommentaryState commentaryState)
        {
            StartCoroutine(UnregisterNewCommentarySequenceRoutine(commentaryState));
        }

        IEnumerator UnregisterNewCommentarySequenceRoutine(NewCommentaryState commentaryState)
        {
            // Does nothing unless an item is running. Otherwise it closes the modal, resumes time
            // if this commentary has not already done so, and after the gap frees the gate for the
            // next item.
            if (_sequenceIsRunning)
            {
                _presenter.ShowModalUi(false);
                ShowOverlay(false);
                _presenter.CloseLog();
				if (_commentaryIdThatResumedTime != commentaryState._objectId){
					TimeManager.Resume(TimeManager.TimeType.UploadTime);
					_commentaryIdThatResumedTime = commentaryState._objectId;
				}
                yield return new WaitForSeconds(_timeBetweenSequences);
                _sequenceIsRunning = false;
                FlowFSMController.GetInstance().Tick();
                StartCoroutine(DisplayNextCommentaryOrObjectiveOrConnectionChange());
            }
        }

        public bool IsModalWindowOpened()
        {
            return _presenter.IsModalWindowOpened;
        }

        private void ShowOverlay(bool show)
        {
            _overlay.ShowOverlay(show);
        }

        private NewCommentaryState GetPendingSequence(out int sequenceIndex)
        {
            // Always the first element, which is the lowest Priority because of the sort.
            if (_commentarySequences.Count == 0)
            {
                sequenceIndex = 0;
                return null;
            }
            sequenceIndex = 0;
            return _commentarySequences[0];
        }

        /// <summary>
        /// Always the oldest queued change, or null with index 0 when empty.
        /// </summary>
        private FlowState GetPendingObjectiveChange(out int objectiveIndex)
        {
            if (_objectiveChangesToDisplay.Count == 0)
            {
                objectiveIndex = 0;
                return null;
            }
            objectiveIndex = 0;
            return _objectiveChangesToDisplay[0];
        }

        /// <summary>
        /// This and the next three routines share one pattern: reset the click flag, show a
        /// specific modal, then wait until a skip sets the flag.
        /// </summary>
        IEnumerator ShowConnectionLost(string connectionLostText)
        {
            _modalWindowClicked = false;
            _presenter.ShowConnectionLostModal(connectionLostText);
            while (!_modalWindowClicked)
            {
                yield return null;
            }
        }

        IEnumerator ShowConnectionReestablished(string connectionReestablishedText)
        {
            _modalWindowClicked = false;
            _presenter.ShowConnectionReestablishedModal(connectionReestablishedText);
            while (!_modalWindowClicked)
            {
                yield return null;
            }
        }

        IEnumerator ShowNewObjective(string text)
        {
            _modalWindowClicked = false;
            _presenter.ShowNewObjectiveModal(text);
            while (!_modalWindowClicked)
            {
                yield return null;
            }
        }

        IEnumerator ShowObjectiveSolved(string solvedStateText)
        {
            _modalWindowClicked = false;
            _presenter.ShowSolvedObjectiveModal("Solved: " + solvedStateText);
            while (!_modalWindowClicked)
            {
                yield return null;
            }
        }

        IEnumerator ShowComment(string text, string speakerName, string speakerId, string fileNumber)
        {
            if (!IsModalWindowOpened())
            {
                ShowModalUi();
            }
            
            // During a save-game load the click flag is not reset. A click left over from earlier
            // then lets the comment pass without waiting.
            if (!SaveGameManager.Instance.UpdatingGameFromSaveGame)
            {
                _modalWindowClicked = false;
            }
            
            _presenter.SetCommentModal(text, speakerName, speakerId, fileNumber);
            AudioPlayer.PlaySoundForEvent(AudioEvent.SystemNewCommentary, false, 1);
            while (!_modalWindowClicked)
            {
                yield return null;
            }
        }
    }
}
