using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Orwell.Saving;

/// <summary>
/// Handles Io's past actions.
/// </summary>
public class GameEventManager : MonoBehaviour
{
	/// <summary>
	/// One list per EventType value, indexed by the enum's integer; a slot stays null until its
	/// first event is added.
	/// </summary>
	private List<string>[] _pastEvents;


	/// <summary>
	/// The event manager instance.
	/// </summary>
	public static GameEventManager Instance { get; private set; }

	private void Awake()
	{
		// Only the first instance becomes the singleton; later instances keep running but are
		// never returned by Instance.
		if(Instance == null)
		{
			Instance = this;
		}
	}

	/// <summary>
	/// The array is created in Start, so AddEvent or DidEventOccur called before Start throws on
	/// the null array.
	/// </summary>
	private void Start ()
	{
		// Instantiate all lists of passed events.
		_pastEvents = new List<string>[Enum.GetNames(typeof(EventType)).Length];
	}

	/// <summary>
	/// Registers the event occurance.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="id">Identifier.</param>
	public void RegisterEventOccurance(EventType type, string id)
	{
		// The event is recorded before the tick so that states checking DidEventOccur during this
		// tick already see it.
		AddEvent(type, id);

		// Store in save game manager.
		SaveGameManager.Instance.AddEventToSaveGame((int)type, id);
		
		FlowFSMController.GetInstance().Tick();
	}

	/// <summary>
	/// Duplicates are kept: registering the same id twice stores it twice.
	/// </summary>
	public void AddEvent(EventType type, string id)
	{
		
		if(_pastEvents[(int)type] == null)
		{
			_pastEvents[(int)type] = new List<string>();
		}
		_pastEvents[(int)type].Add(id);
	}

	/// <summary>
	/// Describes, whether the event already occurred in the past.
	/// </summary>
	/// <returns><c>true</c>, if did event occur was done, <c>false</c> otherwise.</returns>
	/// <param name="type">Type.</param>
	/// <param name="eventId">Event identifier.</param>
	public bool DidEventOccur (EventType type, string eventId)
	{
		if(_pastEvents[(int)type] == null)
		{
			return false;
		}
		return _pastEvents[(int)type].Contains (eventId);
	}

	/// <summary>
	/// Event type that can occur.
	/// </summary>
	public enum EventType
	{
		PodcastCompleted
	}
}
