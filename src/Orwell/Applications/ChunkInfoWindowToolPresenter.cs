/*
 * Builds and positions the popup that describes a clicked data chunk. A colour scheme is chosen
 * from the chunk's state flags and drives the background, arrow, header and buttons. The window
 * gets one column per person the chunk updates, then conflict footers, and finally the ToolTip
 * singleton receives footer strings, link occurrences, a hover outline and the ignore toggle.
 * Conflict footers are built twice, as ChunkWindow footers and as rich-text strings, and both
 * passes tag each link with the chunk Id plus its index in the filtered conflict list. Only one
 * window exists at a time, held in _currentWindowUI.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Orwell.Applications
{
	public class ChunkInfoWindowToolPresenter : MonoBehaviour
	{
		/// <summary>
		/// Instantiated once per CreateWindow call. Its hierarchy must hold a ChunkWindow, possibly
		/// inactive, because CreateWindow takes element [0] of GetComponentsInChildren(true).
		/// </summary>
		public GameObject _windowPrefab;

		/// <summary>
		/// The one live window. DestroyWindow does not clear this field, but Unity's overloaded
		/// null check treats a destroyed object as null.
		/// </summary>
		private GameObject _currentWindowUI;

		public void DestroyWindow ()
		{
			Object.Destroy (_currentWindowUI);
		}

		/// <summary>
		/// The checks run in priority order and the first match wins. An expired chunk that was
		/// also submitted yields DataExpired. A submitted chunk that AlreadyHasMorePreciseData
		/// yields DataInvalid rather than DataSubmitted.
		/// </summary>
		private ChunkWindow.ColorScheme GetColorScheme (DataChunk chunk)
		{
			if (chunk.HasExpired) 
			{
				return ChunkWindow.ColorScheme.DataExpired;
			}	
			if (chunk.WasSubmitted || chunk.WasInsertedIntoProfile)
			{
				if (!chunk.AlreadyHasMorePreciseData) {
					return ChunkWindow.ColorScheme.DataSubmitted;
				} else {
					return ChunkWindow.ColorScheme.DataInvalid;
				}
			}
			if (chunk.InactiveDueToInsertingOtherConflictingChunk || chunk.AlreadyHasMorePreciseData) 
			{
				return ChunkWindow.ColorScheme.DataInvalid;
			}
			if (chunk.IsIgnored) 
			{
				return ChunkWindow.ColorScheme.DataDisabled;
			}
			if (chunk.HasConflictingDataChunks ()) 
			{
				return ChunkWindow.ColorScheme.ConflictingUpdate;
			}
			return ChunkWindow.ColorScheme.ProfileUpdate;
		}

		/// <summary>
		/// Maps person id to a pending name for every updated person who is locked or has no name
		/// yet, using the first Name update aimed at that person. The ids come from a dictionary's
		/// key collection, so Add never sees a duplicate. Persons without a Name update are left
		/// out.
		/// </summary>
		private Dictionary<string, string> GetNewPersonNameUpdates (DataChunk chunkStateClicked)
		{
			Dictionary<string, string> newNames = new Dictionary<string, string> ();
			foreach (var key in chunkStateClicked.ChunkState.ProfileUpdateStates.Keys)
			{
				Person updated = Cosmos.GetInstance ().GetPerson (key);
				if (!updated.IsUnlocked || string.IsNullOrEmpty (updated.GetNameData ()))
				{
					UpdateProfileState nameUpdate = GetFirstNameUpdate (chunkStateClicked.ChunkState.GetProfileUpdatesForPerson (key), key);
					if (nameUpdate != null)
					{
						newNames.Add (key, nameUpdate.Data.Text);
					}
				}
			}
			return newNames;
		}

		/// <summary>
		/// Shifts the window vertically by yOffset times 100 local units, so 0.5 moves it up 50.
		/// The two-argument Vector3 constructor sets z to 0.
		/// </summary>
		public void AddWindowOffset (float yOffset)
		{
			_currentWindowUI.transform.localPosition = new Vector3 (
				_currentWindowUI.transform.localPosition.x, _currentWindowUI.transform.localPosition.y + yOffset * 100f);
		}

		/// <summary>
		/// Pairs a conflicting chunk with its position in the filtered conflict list. That Index is
		/// appended to the chunk Id to form the link id in the footers.
		/// </summary>
		public struct ChunkLinkOccurrence
		{
			public DataChunk Chunk;
			public int Index;
		}


		/// <summary>
		/// Rebuilds the window from scratch on each click, destroying any previous one first.
		/// </summary>
		public void CreateWindow (DataChunk chunkClicked)
		{
			if (_currentWindowUI != null)
				DestroyWindow ();
			
			// Parented under the tooltip, then scale and position are reset so the window starts
			// at the tooltip's origin with unit scale.
			var window = Instantiate (_windowPrefab);
			window.transform.SetParent (ToolTip.Instance.transform);
			window.transform.localScale = Vector3.one;
			window.transform.localPosition = Vector3.zero;

			var colorScheme = GetColorScheme (chunkClicked);
			var windowPresenter = window.GetComponentsInChildren<ChunkWindow> (true) [0];

			windowPresenter.SetDataBackgroundColor (colorScheme);
			windowPresenter.SetArrowColor (colorScheme, false);
			windowPresenter.AddHeader (colorScheme);

			_currentWindowUI = window;

			// Computed before the loop so each person row can show a name that the chunk is about
			// to reveal, and so update texts can have names substituted.
			var newPersonNames = GetNewPersonNameUpdates (chunkClicked);
			var personUpdatesInOrder = GetPersonUpdatesDisplayOrder (chunkClicked.ChunkState);

			int personUpdateCount = personUpdatesInOrder.Count;
			Cosmos cosmos = Cosmos.GetInstance ();
			for (int i = 0; i < personUpdateCount; i++)
			{
				string updatedName;
				// Falls back to the name already known when this chunk adds no name for the
				// person.
				if (!newPersonNames.TryGetValue (personUpdatesInOrder [i], out updatedName))
				{
					updatedName = NameResolver.Instance.GetKnownName (personUpdatesInOrder [i], null);
				}
				Person person = cosmos.GetPerson (personUpdatesInOrder [i]);
				// Target persons get a portrait-and-name row. Side persons get a name row, plus a
				// "Create new profile" row while their profile is still locked.
				if (person.IsTarget)
				{
					windowPresenter.AddTargetPersonDataColumn (colorScheme);
					windowPresenter.AddPortraitAndNameRow (colorScheme, personUpdatesInOrder [i], updatedName);
				} else
				{
					windowPresenter.AddSidePersonDataColumn (colorScheme);
					windowPresenter.AddSidePersonNameRow (colorScheme, personUpdatesInOrder [i], updatedName);
					if (!person.IsUnlocked)
					{
						windowPresenter.AddDataRow (colorScheme, Person.BaseData.Empty, "Create new profile");
					}
				}
				var updates = chunkClicked.ChunkState.GetProfileUpdatesForPerson (personUpdatesInOrder [i]);
				if (updates != null)
				{
					for (int j = 0; j < updates.Count; j++)
					{
						// Portrait updates show placeholder text. Every other text goes through
						// GetUpdatedNames with the pending names.
						string updatedData = (updates [j].Field == Person.BaseData.Portrait) ? "new portrait" : updates [j].Data.Text;
						string resolvedUpdate = NameResolver.Instance.GetUpdatedNames (updatedData, newPersonNames);
						windowPresenter.AddDataRow (colorScheme, updates [j].Field, resolvedUpdate);
					}
				} else
				{
					Debug.LogError ("There are no updates specified within the clicked chunk");
				}
			}


			// Submitted or conflicting chunks offer a disable button, and disabled chunks offer an
			// enable button. Other schemes get neither.
			if (colorScheme == ChunkWindow.ColorScheme.DataSubmitted || colorScheme == ChunkWindow.ColorScheme.ConflictingUpdate) 
			{
				windowPresenter.AddDisableButton (chunkClicked, colorScheme);
			} else if (colorScheme == ChunkWindow.ColorScheme.DataDisabled) 
			{
				windowPresenter.AddEnableButton (chunkClicked);
			}

			if (chunkClicked.ChunkState.AlreadyHasMorePreciseData) 
			{
				windowPresenter.AddMorePreciseDataFooter ();
			}

			// First pass: adds ChunkWindow footers and collects the link occurrences for the
			// tooltip.
			var chunkLinks = new List <ChunkLinkOccurrence>();
			for (int i = 0; i < chunkClicked.ChunkState.ConflictingDataChunks.Count; i++) 
			{
				string conflictChunkId = chunkClicked.ChunkState.ConflictingDataChunks [i];
				var dataChunks = Cosmos.GetInstance ().GetDataChunks (conflictChunkId);
				List<DataChunk> conflictingDataChunks = null;
				if (dataChunks != null) {
					// Only conflicting chunks whose document exists and is reachable by bookmarks
					// are kept. If none remain, a single unknown-conflict footer is shown.
					conflictingDataChunks = dataChunks.Where (c => c.Document != null && c.Document.IsReachableByBookmarks ()).ToList ();
				}

				if (conflictingDataChunks != null && conflictingDataChunks.Count > 0)
				{
					int unknownChunkCount = 0;
					// If this chunk, or a rival to it, was already inserted, the conflict counts
					// as solved and the "already solved" wording is used.
					bool wasInserted = chunkClicked.WasInsertedIntoProfile || chunkClicked.InactiveDueToInsertingOtherConflictingChunk;
					int chunkIndex = 0;
					for (int k = 0; k < conflictingDataChunks.Count; k++)
					{
						DataChunk conflictChunk = conflictingDataChunks [k];
						Debug.LogError ("conflictChunk chunk: " + conflictChunk  
							+ ", conflictChunk.WasDiscovered: " + conflictChunk.WasDiscovered 
							+ ", conflictChunk.Document.IsReachableByBookmarks(): " + conflictChunk.Document.IsReachableByBookmarks() 
							+ ", conflictChunk.ChunkStateUnlocked: " + conflictChunk.ChunkStateUnlocked
                        );
                        // Only unlocked, discovered conflicts get a named link footer. The rest
                        // are counted into one summary footer.
                        if (conflictChunk.ChunkStateUnlocked && conflictChunk.WasDiscovered) {
							string conflictingDataChunkId = conflictChunk.Id + chunkIndex;
							string docName = conflictChunk.Document.DisplayName;

                            Debug.LogError("==========================");
                            Debug.LogError("conflictChunk.Id: " + conflictChunk.Id);
                            Debug.LogError("conflictChunk.Document: " + conflictChunk.Document);
                            Debug.LogError("conflictChunk.Document._id: " + conflictChunk.Document._id);
							Debug.LogError("conflictChunk.Document.DisplayName: " + docName);
							Debug.LogError("==========================");

                            if (wasInserted) 
							{
								windowPresenter.AddFormerConflictSolvedFooter (docName, conflictingDataChunkId, conflictChunk);
							} else
							{
								windowPresenter.AddConflictFooter (docName, conflictingDataChunkId, conflictChunk);
							}
                            var chunkLinkOccurrence = new ChunkLinkOccurrence ();
                            chunkLinkOccurrence.Chunk = conflictChunk;
                            chunkLinkOccurrence.Index = chunkIndex;
							chunkLinks.Add (chunkLinkOccurrence);
						} else
						{
							unknownChunkCount++;
						}
						// Increments for every filtered chunk, unknown ones included. With three
						// chunks where the second is unknown, the links get indices 0 and 2, and
						// one chunk is counted as unknown.
						chunkIndex++;
					}

					if (unknownChunkCount > 0)
					{
						if (wasInserted)
						{
							windowPresenter.AddUnknownConflictFooterAlreadySolved (unknownChunkCount);
						} else
						{
							windowPresenter.AddUnknownConflictFooter (unknownChunkCount);
						}
					}
				} else
				{
					Debug.LogWarning ("While openening Datachunk window: There is a conflict referenced with a chunk which wasn't yet created (most likely chat or phonecall) or it is not reachable due to website-update or insider device went offline.");
					windowPresenter.AddUnknownConflictFooter (1);
				}
			}

			windowPresenter.AdjustLayoutToWindowWidth ();

			// Second pass over the same conflicts. It produces the tooltip's rich-text footers,
			// using the same Id+index link ids as the first pass.
			List<string> footers = new List<string> ();
			for (int i = 0; i < chunkClicked.ChunkState.ConflictingDataChunks.Count; i++) 
			{
				string conflictChunkId = chunkClicked.ChunkState.ConflictingDataChunks [i];
				var dataChunks = Cosmos.GetInstance ().GetDataChunks (conflictChunkId);
				List<DataChunk> conflictingDataChunks = null;
				if (dataChunks != null) {
					conflictingDataChunks = dataChunks.Where (c => c.Document != null && c.Document.IsReachableByBookmarks ()).ToList ();
				}

				if (conflictingDataChunks != null && conflictingDataChunks.Count > 0)
				{
					int unknownChunkCount = 0;
					bool wasInserted = chunkClicked.WasInsertedIntoProfile || chunkClicked.InactiveDueToInsertingOtherConflictingChunk;
					int chunkIndex = 0;
					foreach (DataChunk conflictChunk in conflictingDataChunks)
					{
						if (conflictChunk.ChunkStateUnlocked && conflictChunk.WasDiscovered)
						{
							if (wasInserted)
							{
								footers.Add ("A conflict with another <link=" + conflictChunk.Id + chunkIndex + "><u><i>datachunk</i></u></link> was already solved.");
							} else
							{
								footers.Add ("There is a conflict with another <link=" + conflictChunk.Id + chunkIndex + "><u><i>datachunk</i></u></link>.");
							}
						} else
						{
							unknownChunkCount++;
						}
						chunkIndex++;
					}

					if (unknownChunkCount > 0)
					{
						if (wasInserted)
						{
							footers.Add ("A conflict with " + unknownChunkCount + " unknown datachunk was already solved.");
						} else
						{
							footers.Add ("There is a conflict with " + unknownChunkCount + " unknown datachunk.");
						}
					}
				} else
				{
					footers.Add ("There is a conflict with unknown datachunks.");
				}
			}

			// Runs after the layout has been fitted to the window width.
			VerticalLayoutGroup verticalLayoutGroup = windowPresenter._headerAndFooterContainer.GetComponentsInChildren<VerticalLayoutGroup> (true) [0];
			ToolTip.Instance.SetHorizontalLayoutGroup (verticalLayoutGroup);

			// SetTooltip reports whether the window was placed above the chunk. In that case the
			// arrow is flipped to point down.
			var isAbove = ToolTip.Instance.SetTooltip (chunkClicked.GetChunkBounds (), footers.ToArray ());
			if (isAbove && windowPresenter != null) 
			{
				windowPresenter.FlipArrowToBottom ();
			}
			if (chunkClicked == null) {
				Debug.LogError ("The chunk is null");
			}


			// Computed after placement so the window's world position and size are final.
			var hoverBounds = GetChunkWindowBounds (windowPresenter.transform as RectTransform, chunkClicked.GetChunkBounds (), isAbove);
			windowPresenter.SetChunkWindowHoverBounds (hoverBounds);

			ToolTip.Instance.SetChunkLinks (chunkLinks);
			ToolTip.Instance.SetChunkIgnoreToggle (chunkClicked.CanBeIgnoredOrUnIngnored (), chunkClicked.ToggleChunkIgnore);
		}

		/// <summary>
		/// Returns a polygon that joins the chunk's text outline to the window rectangle. The
		/// result is passed to SetChunkWindowHoverBounds. chunkBounds holds four corners per text
		/// line (top-left, top-right, bottom-right, bottom-left), so 12 points mean three lines.
		/// The window's top-left is its position, and its width and height are sizeDelta scaled by
		/// the tooltip's current scale factors.
		/// </summary>
		Vector2[] GetChunkWindowBounds (RectTransform windowRectTrans, Vector2[] chunkBounds, bool aboveChunk)
		{
			Vector2 topLeft = windowRectTrans.position;
			Vector2 topRight = new Vector2 (topLeft.x + windowRectTrans.sizeDelta.x * ToolTip.Instance.currentXScaleFactor, topLeft.y);
			Vector2 bottomLeft = new Vector2 (topLeft.x, topLeft.y - windowRectTrans.sizeDelta.y * ToolTip.Instance.currentYScaleFactor);
			Vector2 bottomRight = new Vector2 (topRight.x, bottomLeft.y);

			var windowBounds = new List<Vector2> ();

			int chunkLineCount = chunkBounds.Length / 4;

			// Window below the chunk: the outline walks the first line's corners and down the
			// right ends of lines that reach the window's right edge. It then goes around the
			// window and back up the left ends of the later lines.
			if (!aboveChunk)
			{
				if (chunkBounds [3].x < topLeft.x)
				{
					windowBounds.Add (chunkBounds [0]); // top left
				}
				windowBounds.Add (chunkBounds [1]); // top right (first)
				windowBounds.Add (chunkBounds [2]); // bottom right (first)
				if (chunkBounds [3].x > topRight.x)
				{
					windowBounds.Add (chunkBounds [3]); // bottom left (first)
				} 

				for (int i = 1; i < chunkLineCount; i++) // from top to bottom
				{
					if (chunkBounds [i * 4 + 2].x >= topRight.x)
					{
						windowBounds.Add (chunkBounds [i * 4 + 2]);
						windowBounds.Add (chunkBounds [i * 4 + 3]);
					}
				}

				// last chunk
				if (chunkBounds [3].x < topRight.x)
				{
					windowBounds.Add (topRight);
				}
				windowBounds.Add (bottomRight);
				windowBounds.Add (bottomLeft);
				windowBounds.Add (topLeft);
				for (int i = chunkLineCount - 1; i > 0; i--)
				{
					windowBounds.Add (chunkBounds [i * 4]);
					windowBounds.Add (chunkBounds [i * 4 + 1]);
				}
			} else
			{
				// Window above the chunk: the walk starts from the last line and goes upward, then
				// around the window.
				windowBounds.Add (chunkBounds [(chunkLineCount - 1) * 4 + 1]); // top right (first)
				windowBounds.Add (chunkBounds [(chunkLineCount - 1) * 4]); // top left (first)
				windowBounds.Add (chunkBounds [(chunkLineCount - 1) * 4 + 3]); // bottom left (first)
				if (chunkBounds [(chunkLineCount - 1) * 4 + 2].x > topRight.x)
				{
					windowBounds.Add (chunkBounds [(chunkLineCount - 1) * 4 + 2]); // bottom right (first)
				}
				for (int i = chunkLineCount - 2; i >= 0; i--) // from bottom to top
				{
					if (chunkBounds [i * 4 + 2].x >= topRight.x)
					{
						windowBounds.Add (chunkBounds [i * 4 + 3]);
						windowBounds.Add (chunkBounds [i * 4 + 2]);
					}
				}

				// last chunk
				if (chunkBounds [3].x < topRight.x)
				{
					windowBounds.Add (bottomRight);
				}
				windowBounds.Add (topRight);
				windowBounds.Add (topLeft);
				windowBounds.Add (bottomLeft);
				// Adds the left corners of lines above the last one, but only where they lie left
				// of the window's left edge.
				for (int i = 0; i < chunkLineCount - 1; i++)
				{
					if (chunkBounds [i * 4].x <= bottomLeft.x)
					{
						windowBounds.Add (chunkBounds [i * 4 + 1]);
						windowBounds.Add (chunkBounds [i * 4]);
					}
				}
			}
			return windowBounds.ToArray ();
		}

		private List<string> GetPersonUpdatesDisplayOrder (NewDataChunkState state)
		{
			List<string> targets = new List<string> ();
			List<string> side = new List<string> ();
			Cosmos cosmos = Cosmos.GetInstance ();
			foreach (var personId in state.ProfileUpdateStates.Keys)
			{
				if (personId != state.FirstPersonInUpdates)
				{
					if (cosmos.GetPerson (personId).IsTarget)
					{
						targets.Add (personId);
					} else
					{
						side.Add (personId);
					}
				}
			}
			if (!string.IsNullOrEmpty (state.FirstPersonInUpdates))
			{
				targets.Insert (0, state.FirstPersonInUpdates);
			}
			targets.AddRange (side);
			return targets;
		}

		private UpdateProfileState GetFirstNameUpdate (List<UpdateProfileState> updates, string personId)
		{
			foreach (var update in updates)
			{
				if (update.Field == Person.BaseData.Name && update.PersonId == personId)
				{
					return update;
				}
			}
			return null;
		}
	}
}
