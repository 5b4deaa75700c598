/*
 * Runs the influencer upload sequence as a row of drop slots, with only one slot active at a time.
 * HandleUpdateDrop stores the dropped update and shows its text. The upload button then starts
 * UploadData, which saves the in-progress flag, marks the drop correct and ticks the flow FSM.
 * CompleteUploading later marks the upload done and advances _uploadCount. _uploadCount is the
 * shared state behind the active slot id, the completed-slot check, slot activation and update
 * expiry. A drop must be stored before uploading, and UploadData must run before
 * CompleteUploading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Orwell.Applications.Presenter;
using Orwell.Documents;
using Orwell.Saving;
using UnityEngine;
using Input = UnityEngine.Input;

namespace Orwell.Applications
{
    public class Influencer :  App
    {
        /// <summary>
        /// Slot ids are this prefix followed by a zero-based upload number, as built in
        /// GetActiveDropSlotId and DeactivateDrags.
        /// </summary>
        public static readonly string INFLUENCER_DROP_SLOT_ID = "slot_influencer";

        [SerializeField] private InfluencerPresenter Presenter;

        /// <summary>
        /// Set by HandleUpdateDrop and cleared by ResetInsertedUpdate; while it is null,
        /// HandleUpdateUploading refuses to start an upload.
        /// </summary>
        private UpdateDropRepeatableState _insertedDropState;
        private UpdateDrag _draggedUpdate;
        private string _droppedUpdateOntoSlot;
        /// <summary>
        /// Number of finished uploads, which is also the index of the active entry in _updateDrops.
        /// </summary>
        private int _uploadCount;

        /// <summary>
        /// Indexed by upload number; ActivateCurrentDropSlot enables only the entry at
        /// _uploadCount.
        /// </summary>
        [SerializeField] private InfluencerUpdateDrop[] _updateDrops;

        public bool IsUploadingData { get; private set; }

        public string GetActiveDropSlotId()
        {
            // For example, after two finished uploads this returns the prefix followed by 2.
            return INFLUENCER_DROP_SLOT_ID + _uploadCount;
        }

        public bool WasDropCompleted(int onDropSlotIdNumber)
        {
            // With _uploadCount at 2, slots 0 and 1 return true and slot 2 returns false.
            return onDropSlotIdNumber < _uploadCount;
        }

        private void Start()
        {
            base.Start();

            Presenter.ShowInsertDataWidget();
            Presenter.SetOnUploadingButtonClick(HandleUpdateUploading);
            // Closing only swaps the widgets back and leaves the stored drop state in place.
            Presenter.SetOnCloseXButtonClick(Presenter.TransitionDataInfoWidgetToInsertDataWidget);

            ActivateCurrentDropSlot();
        }

        public override void Unlock()
        {
            base.Unlock();
            
            //must be after base.Unlock()
            if(HasIconPresenter()){
                _appIconPresenter.ShowNotificationIcon();
            }
        }

        public void ShowAppIconNotification()
        {
            if(HasIconPresenter()){
                if(IsUnlocked){
                    _appIconPresenter.ShowNotificationIcon();
                }else{
                    // While the app is locked, the notification is only recorded in this flag
                    // instead of being shown.
                    _hasNotificationBeforeUnlocking = true;
                }
            }
        }

        public override void ResetApp()
        {
            
        }

        public override void SetOrwellServerConnection(bool isOnline)
        {
            
        }

        protected override void SetAppType() {
            Type = AppType.Influencer;
        }

        protected override void SetWindowTarget() {
            Window = WindowTarget.Right;
        }

        public override void Open()
        {
            ApplicationManager.ChunkInfoWindowTool.CloseWindow();
            ResetUI();
            ApplicationManager.Profile.OpenInfluencerProfile();
            base.Open();
            Presenter.HighlightInfluencerNode();
        }

        public override void Close()
        {
            ApplicationManager.Profile.CloseInfluencerProfile();
            base.Close();
        }

        public void HandleUpdateDrop(string dropId, UpdateDropRepeatableState dropState, string updateText, UpdateDrag updateDrag)
        {
            _insertedDropState = dropState;
            _draggedUpdate = updateDrag;
            _droppedUpdateOntoSlot = dropId;

            Presenter.TransitionInsertDataWidgetToDataInfoWidget(updateText);
        }

        public void ResetInsertedUpdate()
        {
            _insertedDropState = null;
        }

        public void ResetUI()
        {
            // During an upload the stored drop state is kept, so CompleteUploading can still mark
            // it.
            if (!IsUploadingData)
            {
                ResetInsertedUpdate();
                Presenter.HideBackgroundWidget();
            }
        }

        private void HandleUpdateUploading()
        {
            if(_insertedDropState == null)
            {
                Debug.LogError(this + ": You are trying to upload something before setting a drop.");
                return;
            }

            StartCoroutine(UploadData());
        }

        /// <summary>
        /// IsUploadingData is set here and cleared only by CompleteUploading. When resuming from a
        /// save game, the widget, saving and marking steps are skipped and only the FSM tick runs.
        /// </summary>
        public IEnumerator UploadData(bool fromSavegame = false)
        {
            IsUploadingData = true;

            ApplicationManager.DataChunkEvaluationTool.ShowInfluencerUploadScreen(true);
            GreyOutTool.GetInstance().ShowOverlay(GreyOutTool.Area.AllButChunkEvaluation, false);
            if(!fromSavegame)
            {
                yield return StartCoroutine(Presenter.ShowUploadingWidget());
                // If flows are paused after the widget animation, the coroutine ends with
                // IsUploadingData still true and without ticking the FSM.
                if (OrwellFlowFSM.PauseAllFlows) {
                    yield break;
                }
                // The in-progress flag is saved before the drop is remembered and marked correct.
                SaveGameManager.Instance.SaveInfluencerDropCurrentlyUploading(true);
                TimeTool.Instance.AddInfluencerUploadTime();
                UpdateDrop.RememberUpdateDrop(_draggedUpdate.UpdateProfileStateId, _droppedUpdateOntoSlot);
                _insertedDropState.CorrectUpdateDropped = true;
            }
            
            FlowFSMController.GetInstance().Tick();
        }

        public void CompleteUploading()
        {
            if (IsUploadingData)
            {
                // With no stored drop state, every correct drop state of the current slot whose
                // conditions are met is marked as uploaded instead.
                if (_insertedDropState != null)
                {
                    Debug.Log("Completing upload of influencer drag: " + _insertedDropState);
                    _insertedDropState.UploadCompleted = true;
                }
                else
                {
                    // This indexes _updateDrops by _uploadCount before SetUploadCount advances it
                    // below.
                    List<UpdateDropRepeatableState> correctDropStates = _updateDrops[_uploadCount].CorrectDropStates;
                    for (int i = 0; i < correctDropStates.Count; i++)
                    {
                        if (correctDropStates[i].ConditionsMet) {
                            correctDropStates[i].UploadCompleted = true;
                        }
                    }
                }

                IsUploadingData = false;
                SaveGameManager.Instance.SaveInfluencerDropCurrentlyUploading(false);
                // Advancing the count enables the next slot and deactivates the drags of every
                // slot before it.
                SetUploadCount(_uploadCount + 1);
                StartCoroutine(Presenter.ShowMainNodeCompletionState());

                FlowFSMController.GetInstance().TickAllFSMs();
            }

            // This hides the upload screen even when no upload was in progress.
            ApplicationManager.DataChunkEvaluationTool.ShowInfluencerUploadScreen(false);
        }

        public void NotifyDocumentUpdate(string newDocumentId, long stateId)
        {
            // Graph nodes are added only during a live upload and not while the game is being
            // restored from a save.
            if (!IsUploadingData || SaveGameManager.Instance.UpdatingGameFromSaveGame) 
            {
                return;
            }

            InfluencerGraphPresenter.Instance.CreateDocumentGraphNode(newDocumentId, stateId);
        }

        public InfluencerPresenter GetPresenter()
        {
            return Presenter;
        }

        private void DeactivateDrags(int uploadNumber)
        {
            string slotId = INFLUENCER_DROP_SLOT_ID + uploadNumber;
            Debug.Log("deactivating drags of slot (id: " + slotId + ")");
            List<UpdateDrop> slotDrops = UpdateDrop.GetUpdateDrops(slotId);
            // Exactly one drop must be registered under the slot id; otherwise an error is logged
            // and nothing is deactivated.
            if(slotDrops == null || slotDrops.Count != 1)
            {
                Debug.LogError("There are no or more than one updateDrops registered but there should exactly be one (id: '" + slotId + "'.");
            }
            else
            {
                // Each correct update profile for the slot is remembered as dropped there, and its
                // drag, if one is found, has its box colours updated.
                for (int i = 0; i < slotDrops[0].CorrectDropStates.Count; i++)
                {
                    Debug.LogWarning("deactivating drop for update: " + slotDrops[0].CorrectDropStates[i].name + ", id: " + slotDrops[0].CorrectDropStates[i].CorrectUpdateProfile );
                    UpdateDrop.RememberUpdateDrop(slotDrops[0].CorrectDropStates[i].CorrectUpdateProfile, slotId);
                    UpdateDrag updateDrag = UpdateDrag.GetInfluencerUpdateDrag(slotDrops[0].CorrectDropStates[i].CorrectUpdateProfile);
                    Debug.LogWarning("updating color on updates: " + updateDrag);
                    if(updateDrag != null)
                    {
                        updateDrag.UpdateBoxColors(true);
                    }
                }
            }
        }

        /// <summary>
        /// This reprocesses every earlier slot, not just the newest: a count of 3 activates slot 3
        /// and deactivates the drags of slots 0, 1 and 2.
        /// </summary>
        public void SetUploadCount(int count)
        {
            _uploadCount = count;
            ActivateCurrentDropSlot();
            for(int i = 0; i < count; i++)
            {
                DeactivateDrags(i);
            }
        }

        public void DrawExtendingGraphEdge(int minuteDuration, long influencerGraphDocumentNodeId, string targetDocumentId)
        {
            InfluencerGraphPresenter.Instance.DrawExtendingGraphEdge(minuteDuration, influencerGraphDocumentNodeId, targetDocumentId);
        }

        private void ActivateCurrentDropSlot()
        {
            for (int i = 0; i < _updateDrops.Length; i++)
            {
                _updateDrops[i].gameObject.SetActive(i == _uploadCount);
            }
        }

        public bool IsUpdateExpired(long updateId)
        {
            // An update counts as expired if any finished slot accepts it; with _uploadCount at 0
            // this always returns false.
            for(int i=0; i < _uploadCount; i++)
            {
                if(_updateDrops[i].AcceptsUpdateDrop(updateId))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
