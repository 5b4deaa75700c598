/*
 * Replaces {CHAR_...} placeholders in text with each person's currently known name. It keeps track
 * of where those names sit so they can be rewritten later. Registered occurrences are stored
 * twice. They are kept by person id, so UpdateNameTexts can rewrite every field that shows that
 * person. They are also kept by the text field's instance ID, so the index shift after one
 * replacement reaches the other names in the same field. Each occurrence's start index and length
 * describe its current span, and each replacement updates the length and moves later starts by the
 * length difference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using SmartLocalization;
using TMPro;
using UnityEngine;

public class NameResolver : MonoBehaviour
{
	public static readonly string NAME_OPENING_TOKEN = "{";
	public static readonly string NAME_CLOSENING_TOKEN = "}";
	public static readonly string TECHNICAL_NAME_PREFIX = "CHAR_";
	private static NameResolver _instance;


	/// <summary>
	/// Dictionary containing the person id as key and a List of strings needed to be updated as value
	/// </summary>
	Dictionary<string, List<NameOccurrence>> _namesToBeUpdated;

	/// <summary>
	/// Dictionary containing the text id as key and a List of strings as value
	/// </summary>
	Dictionary<int, List<NameOccurrence>> _namesWithinTexts;

	public static NameResolver Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<NameResolver> ();
			}
			return _instance;
		}
	}

	void Awake ()
	{
		// Sets the instance directly, so FindObjectOfType is only used if Instance is read before
		// this Awake has run.
		_instance = this;
	}

	Dictionary<string, List<NameOccurrence>> NamesToBeUpdated {
		get {
			if (_namesToBeUpdated == null) {
				_namesToBeUpdated = new Dictionary<string, List<NameOccurrence>> ();
			}
			return _namesToBeUpdated;
		}
	}

	Dictionary<int, List<NameOccurrence>> NamesWithinTexts {
		get {
			if (_namesWithinTexts == null) {
				_namesWithinTexts = new Dictionary<int, List<NameOccurrence>> ();
			}
			return _namesWithinTexts;
		}
	}

	/// <summary>
	/// Finds placeholders in the field's current text, registers them by person and by field, then
	/// replaces them. The field is written back only when at least one placeholder was found.
	/// </summary>
	public void RegisterAndUpdateNames (TextMeshProUGUI textField, NameOccurrence.DocumentType docType = NameOccurrence.DocumentType.Neither)
	{
		string text = textField.text;

		List<NameOccurrence> occurrences = FindNameOccurrences (text, textField, docType);
		RegisterOccurrences (occurrences, textField);
		if (UpdateOccurrences (occurrences, ref text)) {
			textField.text = text;
		}
	}

	/// <summary>
	/// Does the same replacement as RegisterAndUpdateNames but registers nothing, so
	/// UpdateNameTexts will later leave this field alone.
	/// </summary>
	public void UpdateOccurences (TextMeshProUGUI textField, NameOccurrence.DocumentType docType = NameOccurrence.DocumentType.Neither)
	{
		string text = textField.text;
		List<NameOccurrence> occurrences = FindNameOccurrences (text, textField, docType);
		if (UpdateOccurrences (occurrences, ref text)) {
			textField.text = text;
		}
	}

	/// <summary>
	/// Treats the field's whole text as one occurrence starting at index 0, so the entire content
	/// becomes the person's name and stays registered for later updates.
	/// </summary>
	public void RegisterAndUpdateName (TextMeshProUGUI text, string personId, NameOccurrence.DocumentType docType = NameOccurrence.DocumentType.Neither)
	{
		string textContent = text.text;
		NameOccurrence occurrence = new NameOccurrence
		{
			_personId = personId,
			_currentNameText = textContent,
			_textField = text,
			_startIndex = 0,
			_length = textContent.Length,
			_docType = docType
		};
		List<NameOccurrence> occurrences = new List<NameOccurrence> { occurrence };
		RegisterOccurrences (occurrences, text);
		if (UpdateOccurrences (occurrences, ref textContent)) {
			text.text = textContent;
		}
	}

	/// <summary>
	/// Resolves placeholders in a plain string with no text field and no registration. Entries in
	/// additionalNameKnowledge take precedence over the person's known name.
	/// </summary>
	public string GetUpdatedNames (string text, Dictionary<string, string> additionalNameKnowledge = null)
	{
		string result = text;
		List<NameOccurrence> occurrences = FindNameOccurrences (text);
		UpdateOccurrences (occurrences, ref result, additionalNameKnowledge);

		return result;
	}

	void RegisterOccurrences (List<NameOccurrence> occurrences, TextMeshProUGUI text)
	{
		foreach (NameOccurrence occurrence in occurrences) {
			AddNameOccurrence (occurrence);
			AddNameOccurrencesWithinText (text, occurrence);
		}
	}

	/// <summary>
	/// Removes the field from the by-field map, then from every person's list. Person lists may be
	/// left empty but stay in the map.
	/// </summary>
	public void UnregisterOccurrences (TextMeshProUGUI text)
	{
		NamesWithinTexts.Remove (text.GetInstanceID ());

		Dictionary<string, List<NameOccurrence>>.ValueCollection occurrences = NamesToBeUpdated.Values;

		for (int i = 0; i < NamesToBeUpdated.Count; i++) {
			List<NameOccurrence> personOccurrences = occurrences.ElementAt (i);

			// Walks backwards so that removing an entry does not skip the one after it.
			for (int j = personOccurrences.Count - 1; j >= 0; j--) {
				NameOccurrence occurrence = personOccurrences [j];
				if (occurrence._textField == text) {
					personOccurrences.Remove (occurrence);
				}
			}
		}
	}


	void AddNameOccurrence (NameOccurrence occurrence)
	{
		List<NameOccurrence> occurrences;

		if (!NamesToBeUpdated.TryGetValue (occurrence._personId, out occurrences)) {
			occurrences = new List<NameOccurrence> ();
			NamesToBeUpdated.Add (occurrence._personId, occurrences);
		}

		occurrences.Add (occurrence);
	}

	void AddNameOccurrencesWithinText (TextMeshProUGUI text, NameOccurrence occurrence)
	{
		int id = text.GetInstanceID ();
		List<NameOccurrence> occurrences;
		if (!NamesWithinTexts.TryGetValue (id, out occurrences)) {
			occurrences = new List<NameOccurrence> ();
			NamesWithinTexts.Add (id, occurrences);
		}

		occurrences.Add (occurrence);
	}

	/// <summary>
	/// Updates the name.
	/// </summary>
	/// <returns>The length difference.</returns>
	int UpdateName (NameOccurrence occurrence, ref string text, Dictionary<string, string> additionalNameKnowledge = null)
	{
		// Cuts out the current span and inserts the new name at the same start. For {CHAR_A} at 0
		// with length 8 resolved to "Al", the result is 2 - 8 = -6.
		text = text.Remove (occurrence._startIndex, occurrence._length);

		string knownName = GetKnownName (occurrence._personId, additionalNameKnowledge, occurrence._docType);

		text = text.Insert (occurrence._startIndex, knownName);

		occurrence._currentNameText = knownName;
		int oldLength = occurrence._length;
		occurrence._length = knownName.Length;

		int lengthDifference = occurrence._length - oldLength;

		return lengthDifference;
	}

	/// <summary>
	/// Does nothing for a null field and only shifts occurrences registered for that field.
	/// </summary>
	void AdjustIndices (TextMeshProUGUI textField, int startingIndex, int indexOffset)
	{
		if (textField == null) {
			return;
		}

		List<NameOccurrence> occurrences = null;
		if (NamesWithinTexts.TryGetValue (textField.GetInstanceID (), out occurrences)) {
			AdjustIndices (occurrences, startingIndex, indexOffset);
		}
	}

	void AdjustIndices (List<NameOccurrence> occurrences, int startingIndex, int indexOffset)
	{
		if (indexOffset == 0) {
			return;
		}

		for (int i = 0; i < occurrences.Count; i++) {
			// Only spans at or after startingIndex move, so names before the replaced one keep
			// their start.
			if (occurrences [i]._startIndex >= startingIndex) {
				occurrences [i]._startIndex += indexOffset;
			}
		}
	}

	/// <summary>
	/// Picks the person's default name for the document type. Neither uses the known name, and an
	/// unmatched value gives an empty string.
	/// </summary>
	public string GetCommunicationDefaultName (Person person, NameOccurrence.DocumentType docType)
	{
		switch (docType) {
		case NameOccurrence.DocumentType.Chat:
			return person.DefaultChatName;
		case NameOccurrence.DocumentType.Mail:
			return person.DefaultMailName;
		case NameOccurrence.DocumentType.Telephone:
			return person.DefaultTelephoneName;
		case NameOccurrence.DocumentType.Neither:
			return person.GetKnownName ();
		}
		return string.Empty;
	}

	public string GetKnownName (string personId, Dictionary<string, string> additionalNameKnowledge = null, NameOccurrence.DocumentType docType = NameOccurrence.DocumentType.Neither)
	{
		string personName = string.Empty;
		// An override is returned as it stands, which skips the unknown-person fallback below.
		if (additionalNameKnowledge != null && additionalNameKnowledge.ContainsKey (personId)) {
			return additionalNameKnowledge [personId];
		} else {
			Person person = Cosmos.GetInstance ().GetPerson (personId);
			personName = person.GetKnownName ();
			// A locked person, or one with no known name, is shown by the default name for the
			// document type.
			if (!person.IsUnlocked || string.IsNullOrEmpty (personName)) {
				personName = GetCommunicationDefaultName (person, docType);
			}
		}

		// Uses the localized unknown-person text when every source gives nothing.
		if (string.IsNullOrEmpty (personName)) {
			personName = LanguageManager.Instance.GetTextValue (LocaKeys.PROFILER_UNKNOWN_PERSON);
		}

		return personName;
	}

	List<NameOccurrence> FindNameOccurrences (string text, TextMeshProUGUI textField = null, NameOccurrence.DocumentType doctype = NameOccurrence.DocumentType.Neither)
	{
		List<NameOccurrence> occurrences = new List<NameOccurrence> ();

		// The lazy .*? stops at the first closing brace, so "{CHAR_A} and {CHAR_B}" gives two
		// matches rather than one spanning both.
		string pattern = NAME_OPENING_TOKEN + TECHNICAL_NAME_PREFIX + ".*?" + NAME_CLOSENING_TOKEN;
		MatchCollection matches = Regex.Matches (text, pattern);
		foreach (Match m in matches) {
			// Strips the first and last character, so "{CHAR_A}" becomes the id "CHAR_A". The
			// start and length refer to the text before any replacement.
			string personID = m.Value.Remove (m.Value.Length - 1).Remove (0, 1);
			NameOccurrence occurrence = new NameOccurrence
			{
				_personId = personID,
				_currentNameText = m.ToString (),
				_textField = textField,
				_startIndex = m.Index,
				_length = m.Length,
				_docType = doctype
			};
			occurrences.Add (occurrence);
		}

		return occurrences;
	}

	public void UpdateNameTexts (string personId)
	{
		List<NameOccurrence> occurrences;
		if (NamesToBeUpdated.TryGetValue (personId, out occurrences)) {
			foreach (var occurrence in occurrences) {
				string text = occurrence._textField.text;
				int nameChangementOffset = UpdateName (occurrence, ref text);
				// Start plus (new length minus difference) is start plus the old length, which is
				// the end of the old span. Max keeps that point past the start when the old span
				// was empty, so the updated occurrence itself does not move.
				AdjustIndices (occurrence._textField, occurrence._startIndex + Math.Max (occurrence._length - nameChangementOffset, 1), nameChangementOffset);
				occurrence._textField.text = text;
			}
		}
	}

	bool UpdateOccurrences (List<NameOccurrence> occurrences, ref string text, Dictionary<string, string> additionalNameKnowledge = null)
	{
		bool changed = false;
		foreach (NameOccurrence occurrence in occurrences) {
			int lengthDifference = UpdateName (occurrence, ref text, additionalNameKnowledge);
			// Occurrences are handled in text order. Take {CHAR_A} at 0 and {CHAR_B} at 13, both
			// of length 8, with A resolving to "Al". The difference of -6 applies from index 8,
			// which moves B to 7, where its brace now sits in "Al and {CHAR_B}".
			AdjustIndices (occurrences, occurrence._startIndex + Math.Max (occurrence._length - lengthDifference, 1), lengthDifference);
			changed = true;
		}

		// Is true whenever the list was non-empty, even if every name ended up equal to its
		// placeholder.
		return changed;
	}

	/// <summary>
	/// Builds comma-separated placeholders, such as "{CHAR_A}, {CHAR_B}" for two ids, and an empty
	/// list gives "". FindNameOccurrences only matches ids that begin with CHAR_.
	/// </summary>
	public static string GetPersonsAppendedText (List<string> personIds)
	{
		StringBuilder stringBuilder = new StringBuilder ();
		for (int i = 0; i < personIds.Count; i++) {
			if (i > 0) {
				stringBuilder.Append (", ");
			}
			stringBuilder.Append (NAME_OPENING_TOKEN).Append (personIds [i]).Append (NAME_CLOSENING_TOKEN);
		}

		return stringBuilder.ToString ();
	}
}
