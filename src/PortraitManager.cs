/*
 * Picks portrait sprites for people and refreshes Image components that were registered for a
 * person when that person's portrait changes. Registered images are grouped by person id in a
 * dictionary created in Awake. GetPortrait decides the sprite in this order: a preset sprite, then
 * an unlocked person's own asset, then a female or male anonymous portrait.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PortraitManager : MonoBehaviour
{
	/// <summary>
	/// Only the keys are read, through ContainsKey. The true values are never checked.
	/// </summary>
	public static readonly Dictionary<string, bool> FEMALE_CHARACTERS = new Dictionary<string, bool>()
	{
		{ "CHAR_CASSANDRA", true },
		{ "CHAR_JULIET", true },
		{ "CHAR_ESTHER", true },
		{ "CHAR_SYLVIE", true },
		{ "CHAR_NINA", true },
		{ "CHAR_MARCA", true },

		{ "CHAR_CATHERINE", true },
		{ "CHAR_ALICE", true },
		{ "CHAR_MARY", true },
		{ "CHAR_ANGELA", true },
		{ "CHAR_BARBRA", true },
		{ "CHAR_EVA", true },
		{ "CHAR_MARGARETE", true },
		{ "CHAR_LAVERNE", true },
		{ "CHAR_JUNE", true }
	};
	private static PortraitManager _instance = null;
	Dictionary<string, List<Image>> _portraits;

	public static PortraitManager GetInstance ()
	{
		if (!_instance) {
			_instance = FindObjectOfType<PortraitManager> ();
		}

		return _instance;
	}

	void Awake ()
	{
		_portraits = new Dictionary<string, List<Image>> ();
	}

	public void RegisterPortraitToBeUpdated (string personId, Image portrait)
	{
		List<Image> list = null;
		if (!_portraits.TryGetValue (personId, out list)) {
			list = new List<Image> ();
			_portraits.Add (personId, list);
		}

		// The same Image can be added more than once, because the list keeps duplicates.
		list.Add (portrait);
	}

	/// <summary>
	/// Updates all of portraits that was registered in RegisterPortraitToBeUpdated() of a person.
	/// </summary>
	/// <param name="personId">Person identifier.</param>
	public void UpdateAllPortraits (string personId)
	{
		// Returns early for people with nothing registered. Otherwise it loads the sprite once and
		// skips images that Unity reports as destroyed or null.
		List<Image> portraitsOfPerson = null;
		if(!_portraits.TryGetValue(personId, out portraitsOfPerson)) {
			return;
		}

		Sprite portrait = GetPortrait (personId);
		for (int i = 0; i < portraitsOfPerson.Count; i++) {
			Image p = portraitsOfPerson [i];
			if (p != null) {
				p.sprite = portrait;
			}
		}
	}

	public static Sprite GetPortrait (string personId)
	{
		Person person = Cosmos.GetInstance ().GetPerson (personId);

		// A preset sprite wins over everything, whether or not the person is unlocked.
		if (person.DefaultPortraitPath != null) {
			return person.DefaultPortraitPath;
		}

		Sprite portrait;

		string assetPath = person.GetPortrait ();

		// A locked person such as CHAR_NINA gets profiler_anonymous_portrait_female, even with an
		// asset path set.
		if (person.IsUnlocked && !string.IsNullOrEmpty (assetPath)) {
			portrait = Resources.Load<Sprite> ("Portraits/" + assetPath);
		} else if (IsFemaleCharacter (personId)) {
			portrait = Resources.Load<Sprite> ("Portraits/profiler_anonymous_portrait_female");

		} else {
			portrait = Resources.Load<Sprite> ("Portraits/profiler_anonymous_portrait");
		}

		return portrait;
	}

	public static bool IsFemaleCharacter (string personId)
	{
		// The fixed list is checked first, then the person's IsFemale flag. An unknown person
		// gives false.
		if (FEMALE_CHARACTERS.ContainsKey (personId)) {
			return true;
		}

		Person person = Cosmos.GetInstance ().GetPerson (personId);
		return person != null && person.IsFemale;
	}

	public static Sprite GetAnonymousRelationshipFinderPortrait (string personId)
	{
		// Unlike IsFemaleCharacter, this checks only the fixed list and ignores the person's
		// IsFemale flag.
		if (FEMALE_CHARACTERS.ContainsKey (personId)) {
			return Resources.Load<Sprite> ("PortraitsRelationshipFinder/profiler_anonymous_portrait_female");
		} else {
			return Resources.Load<Sprite> ("PortraitsRelationshipFinder/profiler_anonymous_portrait");
		}
	}
}
