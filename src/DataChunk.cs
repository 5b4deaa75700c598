/*
 * Base behaviour for a piece of data inside a document's UI that the player must first see, and
 * can then drag, ignore, or open in the app that shows its document. Initialize finds the
 * enclosing Document and asks the Cosmos singleton whether an unlock was requested. It then calls
 * Unlock or Lock and registers the chunk. After that, Update times how long the chunk stays
 * continuously on screen until it counts as discovered. Most status flags are read from the
 * NewDataChunkState handed in by Unlock. Discovery, insertion and ignoring move the chunk between
 * the document's undiscovered, unprocessed and ignored counters, and mark colors dirty for the
 * subclass's UpdateColors.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using Orwell.Applications;
using Orwell.Documents;
using Orwell.Saving;

/// <summary>
/// RequireComponent keeps a CanvasGroup and a GraphicRaycaster on the object; Lock and Unlock
/// switch that group's blocksRaycasts to turn pointer events off and on. ExecuteInEditMode makes
/// Update run in the editor too.
/// </summary>
[RequireComponent(typeof(GraphicRaycaster))]
[RequireComponent(typeof(CanvasGroup))]
[System.Serializable]
[ExecuteInEditMode]
public abstract class DataChunk : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IPointerUpHandler, IPointerEnterHandler, IDragHandler, IPointerDownHandler, IPointerExitHandler
{
	public static readonly string NORMAL_COLOR_HEX = "000000";
	public static readonly string IGNORE_COLOR_HEX = "4C4C4C";
	public static readonly float DISCOVERY_ANIMATION_TIME = 0.1f;
	public static readonly float TIME_TO_DISCOVER = 0.5f;

	/// <summary>
	/// Ids found here get ChunkColorNormalEnding from GetColorBlock when no higher-priority color
	/// applies; only the keys are read, through ContainsKey.
	/// </summary>
	private static readonly Dictionary<string, bool> GAME_ENDING_CHUNK_ID = new Dictionary<string, bool>
	{
		{ "data_player_wonderland", true },
		{ "data_player_watergatefamily", true },
		{ "data_player_cassandradangerous", true },
		{ "data_player_cassandraprotection", true },
		{ "data_player_ignorescassandra", true },
		{ "data_player_contradictionjuliet", true },
		{ "data_player_failstoprevent", true },
		{ "data_player_warnsaboutarmed", true },
		{ "data_player_investigationsdeath", true },
		{ "data_player_letssuspectslip", true },
		{ "data_player_arrestlangley", true },
		{ "data_player_julietatrhosen", true },
		{ "data_player_misleadinghacker", true },
		{ "data_player_materialharrison", true },
		{ "data_player_materialjuliet", true },
		{ "data_player_nooutcome", true },
		{ "data_player_revealstruth", true },
		{ "data_player_investigationswounded", true },
		{ "data_player_pressurize", true },
		{ "data_catherine_bombingsjustified", true },
		{ "data_catherine_controlsleak", true },
		{ "data_abraham_sinisterintentions", true }
	};

	[SerializeField]
	private string _id;
	public string Id { get { return _id; } set { _id = value; } }

	/// <summary>
	/// Set on pointer enter and cleared on pointer exit, even for chunks not yet discovered.
	/// </summary>
	public bool _isHoveringTextOrImageArea;

	/// <summary>
	/// Together with the next flag, this lets OnPointerUp accept a click only when both the press
	/// and the release happen over the chunk with no exit in between.
	/// </summary>
	private bool _wasHoveringChunkOnLastPointerDown = false;
	private bool _didCoursorLeaveChunkBoundsSinceLastClick = false;

	private CanvasGroup _canvasGroupComponent;
	private CanvasGroup CanvasGroupComponent
	{
		get
		{
			if (_canvasGroupComponent == null)
			{
				// GetComponentsInParent includes this object itself first, so with the required
				// CanvasGroup element 0 is the chunk's own group; the result is cached after the
				// first access.
				_canvasGroupComponent = GetComponentsInParent<CanvasGroup>(true)[0];
			}
			return _canvasGroupComponent;
		}
	}

	/// <summary>
	/// Raised by setters and steps that change the inputs of GetColorBlock, as a signal for
	/// UpdateColors.
	/// </summary>
	public bool _colorsDirty;

	/// <summary>
	/// True between Unlock and Lock; it gates discovery timing, click handling and dragging, and
	/// tells Lock whether the undiscovered count must be taken back.
	/// </summary>
	public bool _chunkUIUnlocked;

	[SerializeField]
	private NewDataChunkState _chunkState;

	public List<string> RemovesDataChunks { get { return _chunkState.RemovesDataChunks; } }
	public List<string> ConflictingChunks { get { return _chunkState.ConflictingDataChunks; } }	

	public NewDataChunkState ChunkState
	{
		get { return _chunkState; }
	}

	/// <summary>
	/// Relies on the state type's implicit bool conversion, so a chunk without state reads as
	/// locked.
	/// </summary>
	public bool ChunkStateUnlocked { get { return _chunkState ? _chunkState.IsUnlocked : false; } }

	/// <summary>
	/// Set by Initialize for an unlock requested at another flow index and never submitted; an
	/// expired chunk is not counted as unprocessed or ignored when discovered.
	/// </summary>
	public bool HasExpired = false;

	[SerializeField]
	private bool _inactiveDueToInsertingOtherConflictingChunk;

	/// <summary>
	/// Without a state the value is parked in _wasInsertedBeforeUnlocking, and Unlock copies a true
	/// value onto the state once one arrives.
	/// </summary>
	public bool WasInsertedIntoProfile
	{
		get { return _chunkState ? _chunkState.WasInsertedIntoProfile : _wasInsertedBeforeUnlocking; }
		set
		{
			if (_chunkState == null)
			{
				_wasInsertedBeforeUnlocking = value;
			}
			else
			{
				_colorsDirty = true;
				_chunkState.WasInsertedIntoProfile = value;
			}
		}
	}

	public bool _wasInsertedBeforeUnlocking;

	public bool InactiveDueToInsertingOtherConflictingChunk
	{
		get { return _inactiveDueToInsertingOtherConflictingChunk; }
		set
		{
			_colorsDirty = true;
			_inactiveDueToInsertingOtherConflictingChunk = value;
		}
	}

	public bool WasSubmitted
	{
		get { return _chunkState == null ? false :_chunkState.WasSubmitted; }
		set { _chunkState.WasSubmitted = value; }
	}

	/// <summary>
	/// Setting this only flips the flag and marks colors dirty; the counter moves happen in Ignore.
	/// </summary>
	public bool IsIgnored
	{
		get { return _chunkState == null ? false : _chunkState.IsIgnored; }
		set
		{
			_colorsDirty = true;
			_chunkState.IsIgnored = value;
		}
	}

	public bool AlreadyHasMorePreciseData
	{
		get
		{
			return _chunkState == null ? false : _chunkState.AlreadyHasMorePreciseData;
		}
	}

	[SerializeField]
	public Document _document;

	public Document Document
	{
		get { return _document; }
	}

	private bool _initialized;

	public virtual void Initialize()
	{
		// Guard that makes repeated calls no-ops, so the chunk is registered and counted only
		// once.
		if (_initialized)
		{
			return;
		}

		SetDocument();

		NewDataChunkState unlockState = null;
		int unlockRequestedAtFlowIndex = -1;
		// Cosmos reports whether an unlock is queued for this id, together with the state to use
		// and the flow index at which it was requested.
		if (Cosmos.GetInstance().IsChunkUnlockRequested(_id, out unlockState, out unlockRequestedAtFlowIndex))
		{
			Debug.Log("unlock was requested, unlocking chunk with id: " + _id);
			Unlock(unlockState);
			// If the unlock was requested at a flow index other than the current one and the chunk
			// was never submitted, it is shown as expired and inserted. Passing true to
			// MarkChunkInserted also drops it from the ignored count.
			if (unlockRequestedAtFlowIndex != FlowFSMController.GetInstance().CurrentFlowIndex && !WasSubmitted)
			{
				HasExpired = true;
				MarkChunkInserted(true);
				WasInsertedIntoProfile = true;
				UpdateColors();
			}
		}
		else
		{
			// _chunkUIUnlocked starts false, so this Lock leaves the counts alone and only may
			// turn off raycasts.
			Lock();
		}
		// Runs after either branch. A chunk already inserted, or one whose conflicting counterpart
		// was inserted, is greyed out as inactive and leaves the unprocessed count. An expired
		// chunk has just had WasInsertedIntoProfile set, so it lands here too and
		// MarkChunkInserted runs a second time.
		if (Cosmos.GetInstance().IsConflictingChunkMarkInsertedRequested(_id) || WasInsertedIntoProfile)
		{
			InactiveDueToInsertingOtherConflictingChunk = true;
			MarkChunkInserted();
			UpdateColors();
		}
		Cosmos.GetInstance().Add(this);
		_initialized = true;
	}

	/// <summary>
	/// Reverses Unlock's undiscovered increment only while the UI is unlocked, so repeated Lock
	/// calls never decrement twice.
	/// </summary>
	public virtual void Lock()
	{
		if (_chunkUIUnlocked)
			DecreaseUndiscoveredChunkCount();
		_chunkUIUnlocked = false;
		// Turning the group's raycasts off would also stop pointer events for any TextLink under
		// this object, so they stay on while such a link exists or the subclass reports another
		// unlocked chunk UI.
		if (!IsThereAnotherUnlockedChunkUI() && !IsThereAnActiveLink())
		{
			CanvasGroupComponent.blocksRaycasts = false;
		}
	}

	/// <summary>
	/// Only the first non-null state is kept. Later calls log and return without changing counts,
	/// and since Lock does not clear _chunkState, an Unlock after a Lock returns early as well.
	/// </summary>
	public virtual void Unlock(NewDataChunkState state)
	{
		if (state == null)
		{
			Debug.LogError("Unlocking a chunk '" + name + "' with an empty state");
			return;
		}

		if (_chunkState != null)
		{
			Debug.LogError("Unlocking a chunk '" + name + "' with state '" + state + "': was already unlocked before by another chunk: '" + _chunkState + "'. This mustn't be an error 'per se': one datachunk can be unlocked by multiple chunk states throughout all days. JUST REMEMBER NEVER TO REFERENCE OTHER THAN THE FIRST UNLOCKING CHUNK STATE IN IF-ELSE OR AT-LEAST STATES, FOR THE OTHERS' STATES FIELDS WILL NEVER BE SET!");
			return;
		}

		CanvasGroupComponent.blocksRaycasts = true;
		_chunkState = state;
		_colorsDirty = true;
		_chunkUIUnlocked = true;

		IncreaseUndiscoveredChunkCount();

		// Carries an insertion recorded while locked onto the new state; going through the setter
		// also marks colors dirty.
		if (_wasInsertedBeforeUnlocking)
		{
			WasInsertedIntoProfile = true;
		}
	}

	public bool _wasDiscovered;
	public bool WasDiscovered
	{
		get
		{
			return _wasDiscovered;
		}
		// Only true is mirrored onto the state; false changes just the local field, and true
		// without a state logs an error but still sets the field.
		private set
		{
			_wasDiscovered = value;

			if (value)
			{
				if (ChunkState == null)
				{
					Debug.LogError(this + ": you are trying to set a was discovered flag but the chunk has no chunkstate set");
				}
				else
				{
					ChunkState.WasDiscovered = value;
				}
			}
		}
	}


	public float _chunkVisibilityTime;
	public bool _becameVisible;
	/// <summary>
	/// The chunk must stay visible for TIME_TO_DISCOVER seconds in a row. For example, if it is
	/// first seen at 10.0 s, it is discovered on the first frame at or after 10.5 s; leaving view
	/// at 10.3 s resets the timer.
	/// </summary>
	protected virtual void Update()
	{
		if (_chunkUIUnlocked && !WasDiscovered)
		{
			if (ChunkIsVisible())
			{
				if (!_becameVisible)
				{
					_becameVisible = true;
					_chunkVisibilityTime = Time.time;
				}
				else if (Time.time >= _chunkVisibilityTime + TIME_TO_DISCOVER)
				{
					ChunkWasDiscoveredByUser();
				}
			}
			else
			{
				_becameVisible = false;
				_chunkVisibilityTime = 0f;
			}
		}
	}

	/// <summary>
	/// Resets the timer so time spent disabled never counts toward discovery.
	/// </summary>
	protected void OnDisable()
	{
		_becameVisible = false;
		_chunkVisibilityTime = 0f;
	}

	/// <summary>
	/// Visible means that the app owning the document type is open and showing this document, and
	/// that the point from GetChunkPositionCenter lies inside that app's content rect under
	/// Camera.main. Document types other than the three handled leave parentScreen null and are
	/// never visible.
	/// </summary>
	private bool ChunkIsVisible()
	{
		if (_document == null)
			return false;
		RectTransform parentScreen = null;
		if (_document._documentType == Document.DocumentType.Website || _document._documentType == Document.DocumentType.WebsiteHeader)
		{
			Reader reader = ApplicationManager.Reader;
			if (reader == null)
				return false;
			else if (!ApplicationManager.GetInstance().IsOpened(reader))
				return false;
			else if (!reader.DocumentOrPersonCurrentlyVisible(_document, null))
				return false;
			parentScreen = reader.WebsitePresenter._websiteParent;
		}
		else if (_document._documentType == Document.DocumentType.Email || _document._documentType == Document.DocumentType.Chat)
		{
			Listener listener = ApplicationManager.Listener;
			if (listener == null)
				return false;
			else if (!ApplicationManager.GetInstance().IsOpened(listener))
				return false;
			else if (!listener.DocumentOrPersonCurrentlyVisible(_document, null))
				return false;
			parentScreen = listener.MailPresenter._mailParent;
		}
		else if (_document._documentType == Document.DocumentType.InsiderDocument)
		{
			Insider insider = ApplicationManager.Insider;
			if (insider == null)
				return false;
			else if (!ApplicationManager.GetInstance().IsOpened(insider))
				return false;
			else if (!insider.DocumentOrPersonCurrentlyVisible(_document, null))
				return false;
			parentScreen = insider.DocumentPresenter._websiteParent;
		}

		return parentScreen != null && RectTransformUtility.RectangleContainsScreenPoint(parentScreen, GetChunkPositionCenter(), Camera.main);
	}

	/// <summary>
	/// Editor aid: green marks the chunk rect's position, blue marks the point used by the
	/// visibility test.
	/// </summary>
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(GetChunkRect().position, 5);
		Gizmos.color = Color.blue;
		Gizmos.DrawSphere(GetChunkPositionCenter(), 5);
	}

	/// <summary>
	/// Unlike a direct FlagChunkAsDiscovered call, this also adds the id to the save manager's
	/// session chunks and plays the discovery animation.
	/// </summary>
	private void ChunkWasDiscoveredByUser()
	{
		if (!WasDiscovered)
		{
			Debug.Log("Chunk \"" + name + "\" was discovered!");
			FlagChunkAsDiscovered(false);
			SaveGameManager.Instance.AddDiscoveredChunkToSessionChunks(Id);
			ShowDiscoveryAnimation();
		}
	}

	/// <summary>
	/// Guarded by WasDiscovered so counts move once. The chunk leaves the undiscovered count and,
	/// if it is still actionable (not inserted, expired, inactive or superseded by more precise
	/// data), joins the unprocessed or the ignored count according to IsIgnored.
	/// </summary>
	public virtual void FlagChunkAsDiscovered(bool unblockInteractions = true)
	{
		if(!WasDiscovered)
		{
			WasDiscovered = true;
			_colorsDirty = true;
			UpdateColors();
            DecreaseUndiscoveredChunkCount();
            if(!WasInsertedIntoProfile && !HasExpired && !InactiveDueToInsertingOtherConflictingChunk && !AlreadyHasMorePreciseData)
            {
                if(!IsIgnored)
                {
                    IncreaseUnprocessedChunkCount();
                }
                else
                {
                    IncreaseIgnoredChunkCount();
                }
            }
		}
	}

	/// <summary>
	/// Each counter helper pairs a count change on the document with registering or unregistering
	/// this chunk there, and does nothing when the chunk has no document.
	/// </summary>
	private void IncreaseUnprocessedChunkCount()
	{
		if (_document != null)
		{
			_document.IncreaseUnprocessedChunkCount();
			_document.RegisterUnprocessedChunk(this);
		}
	}

	private void DecreaseUnprocessedChunkCount()
	{
		if (_document != null)
		{
			_document.DecreaseUnprocessedChunkCount();
			_document.UnregisterUnprocessedChunk(this);
		}
	}

	private void IncreaseUndiscoveredChunkCount()
	{
		if (_document != null)
		{
			_document.IncreaseUndiscoveredChunkAndUnvisitedLinkCount();
			_document.RegisterUndiscoveredChunk(this);
		}
	}

	private void DecreaseUndiscoveredChunkCount()
	{
		if (_document != null)
		{
			_document.DecreaseUndiscoveredChunkAndUnvisitedLinkCount();
			_document.UnregisterUndiscoveredChunk(this);
		}
	}

	private void IncreaseIgnoredChunkCount()
	{
		if (_document != null)
		{
			if (_document._id == "website_gallery_cassandra1")
			{
				Debug.LogError(this + " IncreaseIgnoredChunkCount and link count for document: " + _document);
			}
			_document.IncreaseIgnoredChunkCount();
			_document.RegisterIgnoredChunk(this);
		}
	}

	private void DecreaseIgnoredChunkCount()
	{
		if (_document != null)
		{
			_document.DecreaseIgnoredChunkCount();
			_document.UnregisterIgnoredChunk(this);
		}
	}

	public abstract List<ChunkFlashAnimation> GetFlashAnimator();

	/// <summary>
	/// Leaves the unprocessed count, and leaves the ignored count only when includeIgnored is set
	/// and the chunk is ignored, then stops every flash animation. Colors are only marked dirty;
	/// Initialize repaints afterwards with UpdateColors.
	/// </summary>
	public void MarkChunkInserted(bool includeIgnored = false)
	{
		DecreaseUnprocessedChunkCount();
		if (includeIgnored && IsIgnored)
		{
			DecreaseIgnoredChunkCount();
		}

		List<ChunkFlashAnimation> chunkFlashAnimators = GetFlashAnimator();
		for (int i = 0; i < chunkFlashAnimators.Count; ++i)
		{
			ChunkFlashAnimation chunkFlashAnimation = chunkFlashAnimators[i];
			if (chunkFlashAnimation != null)
				chunkFlashAnimation.enabled = false;
		}
		_colorsDirty = true;
	}



	public abstract RectTransform GetChunkRect();

	public abstract Vector2[] GetChunkBounds();

	public abstract void Highlight(bool b);



	/// <summary>
	/// Same counter changes as MarkChunkInserted(true), but the flash animations and colors are
	/// left alone.
	/// </summary>
	public void MarkHasMorePreciseData()
	{
		DecreaseUnprocessedChunkCount();
		if (IsIgnored)
		{
			DecreaseIgnoredChunkCount();
		}
	}

	private void SetDocument()
	{
		// Takes the nearest Document up the hierarchy, inactive ones included; if none is found,
		// _document keeps its serialized value.
		var componentsInParent = GetComponentsInParent<Document>(true);
		if (componentsInParent == null || componentsInParent.Length == 0)
		{
			Debug.Log("no document and no online presence for chunk with id: '" + Id + "' in parent of go with name: '" + gameObject.name + "' found. Probably a chunk in a chat message or evaluation tool?");
			return;
		}

		_document = componentsInParent[0];
	}

	public abstract void UpdateColors(bool force = false);

	public void OnBeginDrag(PointerEventData eventData)
	{
		// The chunk is handed to DragChunkTool only when CanBeDragged holds and the subclass
		// reports the pointer on the chunk; OnDrag and OnEndDrag forward without such checks.
		if (CanBeDragged() && IsChunkHovered())
		{
			ApplicationManager.DragChunkTool.BeginDrag(this, eventData);
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		ApplicationManager.DragChunkTool.EndDrag(eventData);
	}

	protected abstract bool IsChunkHovered();

	protected abstract bool IsThereAnotherUnlockedChunkUI();

	public void OnDrag(PointerEventData eventData)
	{
		ApplicationManager.DragChunkTool.Drag(eventData);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		bool chunkIsHoveredNow = IsChunkHovered();
		// While a save game is being applied, PointerDownEvent fires even without hover; the hover
		// value stored for OnPointerUp is still the real one.
		if (chunkIsHoveredNow || SaveGameManager.Instance.UpdatingGameFromSaveGame)
		{
			PointerDownEvent(eventData);
			_didCoursorLeaveChunkBoundsSinceLastClick = false;
		}

		_wasHoveringChunkOnLastPointerDown = chunkIsHoveredNow;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (_chunkUIUnlocked)
		{
			bool chunkIsHoveredNow = IsChunkHovered();
			// For example, if the player presses on a discovered chunk, moves out and back, and
			// releases, OnPointerExit has set the leave flag, so the info window does not toggle.
			if (chunkIsHoveredNow && _wasHoveringChunkOnLastPointerDown && !_didCoursorLeaveChunkBoundsSinceLastClick)
			{
				ApplicationManager.ChunkInfoWindowTool.ToggleWindow(this);

				PointerUpEvent(eventData);
			}
		}
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		_isHoveringTextOrImageArea = true;

		// Chunks not yet discovered only track the hover flag; the leave flag and the subclass
		// hooks need discovery.
		if (!WasDiscovered)
			return;

		PointerEnterEvent(eventData);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		_isHoveringTextOrImageArea = false;
		
		if (!WasDiscovered)
			return;

		_didCoursorLeaveChunkBoundsSinceLastClick = true;

		PointerExitEvent(eventData);

	}

	protected abstract void PointerExitEvent(PointerEventData eventData);

	public bool CanBeDragged()
	{
		// Requires both the UI unlock flag and an unlocked state, plus discovery, and no inserted,
		// ignored, inactive or superseded status.
		return _chunkUIUnlocked && ChunkStateUnlocked
			&& !WasInsertedIntoProfile && !IsIgnored && !InactiveDueToInsertingOtherConflictingChunk
			&& WasDiscovered
			&& !AlreadyHasMorePreciseData;
	}

	public bool CanBeIgnoredOrUnIngnored()
	{
		// Unlike dragging, this needs no discovery, and it is allowed while ignored (so the chunk
		// can be un-ignored) or while superseded by more precise data.
		return _chunkUIUnlocked && ChunkStateUnlocked
			&& !WasInsertedIntoProfile && !InactiveDueToInsertingOtherConflictingChunk;
	}

	public bool HasConflictingCounterpieceFound()
	{
		// Returns true as soon as any chunk registered under any conflicting id was discovered;
		// ids with no registered chunks are skipped.
		for (int i = 0; i < ConflictingChunks.Count; ++i)
		{
			List<DataChunk> conflictingChunks = Cosmos.GetInstance().GetDataChunks(ConflictingChunks[i]);
			if (conflictingChunks != null)
			{
				for (int j = 0; j < conflictingChunks.Count; ++j)
				{
					DataChunk conflictingChunk = conflictingChunks[j];
					if (conflictingChunk != null && conflictingChunk.WasDiscovered)
					{
						Debug.LogError("conflicting chunk: " + conflictingChunk + ", chunk.WasDiscovered: " + conflictingChunk.WasDiscovered + ", chunk.Document.IsReachableByBookmarks(): " + conflictingChunk.Document.IsReachableByBookmarks());
						return true;
					}
				}
			}
		}

		return false;
	}

	protected Vector2 GetChunkPositionCenter()
	{
		RectTransform chunkRect = GetChunkRect();
		// The rect's position is shifted right and down by a quarter of its sizeDelta: position
		// (100, 400) with size (80, 40) gives (120, 390).
		return new Vector2(chunkRect.position.x + (chunkRect.sizeDelta.x * 0.25f), chunkRect.position.y - (chunkRect.sizeDelta.y * 0.25f));
	}

	public virtual void OpenInTool()
	{
		RectTransform chunkRect = GetChunkRect();
		// Only when the chunk is off screen does this open the matching app, show the document and
		// scroll to the chunk; WebsiteHeader chunks open the presence's first document. The info
		// window closes and the subclass animation plays either way.
		if (!ChunkIsVisible() && _document != null)
		{
			if (_document._documentType == Document.DocumentType.Website)
			{
				ApplicationManager.GetInstance().OpenApplication(App.AppType.Reader);
				ApplicationManager.Reader.OpenDocument(_document._id, true);
				ApplicationManager.Reader.ScrollRectToTarget(chunkRect);
			}
			if (_document._documentType == Document.DocumentType.WebsiteHeader)
			{
				ApplicationManager.GetInstance().OpenApplication(App.AppType.Reader);
				ApplicationManager.Reader.OpenDocument((_document as WebsiteHeader)._presence.GetDocument(0)._id, true);
				ApplicationManager.Reader.ScrollRectToTarget(chunkRect);
			}
			else if (_document._documentType == Document.DocumentType.Email)
			{
				ApplicationManager.GetInstance().OpenApplication(App.AppType.Listener);
				ApplicationManager.Listener.OpenMail(_document as Mail);
				ApplicationManager.Listener.ScrollRectToTarget(chunkRect, _document);
			}
			else if (_document._documentType == Document.DocumentType.Chat)
			{
				ApplicationManager.GetInstance().OpenApplication(App.AppType.Listener);
				ApplicationManager.Listener.OpenCommunication(_document._id, false);
				ApplicationManager.Listener.ScrollRectToTarget(chunkRect, _document);

			}
			else if (_document._documentType == Document.DocumentType.InsiderDocument)
			{
				ApplicationManager.GetInstance().OpenApplication(App.AppType.Insider);
				ApplicationManager.Insider.OpenDocument(_document._id, false);
				ApplicationManager.Insider.ScrollRectToTarget(chunkRect);
			}
		}

		ApplicationManager.ChunkInfoWindowTool.CloseWindow();
		StartCoroutine(ShowOpenInToolAnimation());
	}

	protected abstract void ShowDiscoveryAnimation();

	protected abstract IEnumerator ShowOpenInToolAnimation();

	public void ToggleChunkIgnore()
	{
		// Cosmos flips the ignore state first, so the save flag and the sound below reflect the
		// new IsIgnored; nothing is saved while the game is being restored from a save.
		Cosmos.GetInstance().ToggleIgnoreChunks(this, _id);
		SaveGameManager sgm = SaveGameManager.Instance;

		if (sgm != null && !sgm.UpdatingGameFromSaveGame)
		{
			sgm.FlagChunkAsIgnored(_id, IsIgnored);
		}
		if (IsIgnored)
		{
			AudioPlayer.PlaySoundForEvent(AudioEvent.SystemDataChunkIgnore, false, 1);
		}
		else
		{
			AudioPlayer.PlaySoundForEvent(AudioEvent.SystemDataChunkUnIgnore, false, 1);
		}

	}

	/// <summary>
	/// Moves the chunk between the unprocessed and ignored counters and silences flash animations
	/// while ignored; IsIgnored itself is not changed here.
	/// </summary>
	public void Ignore(bool b)
	{
		if (b)
		{
			DecreaseUnprocessedChunkCount();
			IncreaseIgnoredChunkCount();
		}
		else
		{
			IncreaseUnprocessedChunkCount();
			DecreaseIgnoredChunkCount();
		}

		List<ChunkFlashAnimation> chunkFlashAnimators = GetFlashAnimator();
		for (int i = 0; i < chunkFlashAnimators.Count; ++i)
		{
			ChunkFlashAnimation chunkFlashAnimation = chunkFlashAnimators[i];
			if (chunkFlashAnimation != null)
				chunkFlashAnimation.enabled = !b;
		}

		ForceUpdateColors();
	}

	[ContextMenu("ForceUpdateColors")]
	public void ForceUpdateColors()
	{
		_colorsDirty = true;
		// Chat documents pass force as true to UpdateColors.
		UpdateColors(_document._documentType == Document.DocumentType.Chat);
	}

	protected virtual void PointerEnterEvent(PointerEventData eventData)
	{

	}

	protected virtual void PointerDownEvent(PointerEventData eventData)
	{

	}

	protected virtual void PointerUpEvent(PointerEventData eventData)
	{

	}

	private bool IsThereAnActiveLink()
	{
		// Any TextLink under this object counts, inactive ones included.
		TextLink[] componentsInChildren = GetComponentsInChildren<TextLink>(true);
		if (componentsInChildren == null) return false;
		return componentsInChildren.Length > 0;
	}

	public bool HasConflictingDataChunks()
	{
		// Conflicted means the state lists at least one conflicting id; a missing state or list
		// counts as none.
		return HasConflictingDataChunks(_chunkState);
	}

	private bool HasConflictingDataChunks(NewDataChunkState state)
	{
		if (state == null)
		{
			return false;
		}
		if (state.ConflictingDataChunks == null)
		{
			return false;
		}
		return state.ConflictingDataChunks.Count > 0;
	}

	private bool HasConflictingDataChunks(List<NewDataChunkState> states)
	{
		if (states == null)
		{
			return false;
		}
		if (states.Count == 0)
		{
			return false;
		}
		foreach(NewDataChunkState state in states)
		{
			if(HasConflictingDataChunks(state))
			{
				return true;
			}
		}
		return false;
	}

	public void GetNumberOfUnlockingBookmarks(ref int followingBookmarkCount, ref int followingBookmarkCountImmediatelyUnlocked)
	{
		_chunkState.GetNumberOfUnlockingBookmarks(ref followingBookmarkCount, ref followingBookmarkCountImmediatelyUnlocked);
	}

	private bool IsEndingChunk()
	{
		return GAME_ENDING_CHUNK_ID.ContainsKey(_id);
	}

	public ColorBlock GetColorBlock()
	{
		// Checks run in priority order, so an ignored chunk that also has conflicts shows the
		// ignored colors, and an inserted ending chunk shows the inserted ones.
		if (WasInsertedIntoProfile || InactiveDueToInsertingOtherConflictingChunk || AlreadyHasMorePreciseData)
		{
			return ContentImportPrefabs.Instance.ChunkColorInserted;
		}
		if (IsIgnored)
		{
			return ContentImportPrefabs.Instance.ChunkColorIgnored;
		}
		if (HasConflictingDataChunks())
		{
			return ContentImportPrefabs.Instance.ChunkColorConflicted;
		}
		if (IsEndingChunk())
		{
			return ContentImportPrefabs.Instance.ChunkColorNormalEnding;
		}
		return ContentImportPrefabs.Instance.ChunkColorNormal;
	}
}
