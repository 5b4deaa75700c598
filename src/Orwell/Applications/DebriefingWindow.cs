/*
 * Builds a debriefing screen from calls. Global entries with a headline and body go into one list,
 * and per-person entries go into columns kept per person id. A person's first entry adds a divider
 * line and a column with portrait and known name, and a column past the height limit is followed
 * by a continuation column. Every created object is tracked so ClearUi can destroy them, and
 * ClearUi must run first because it creates the lookup and tracking collections.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Orwell.Applications
{
	public class DebriefingWindow : MonoBehaviour
	{
		public GameObject _globalEntryUI;
		public Transform _globalEntryParent;

		public GameObject _personEntryUI;
		public GameObject _personDataColumnPrefab;
		public GameObject _personDataSecondColumnPrefab;
		public Transform _columnParent;
		public GameObject _verticalLinePrefab;

		private Dictionary<string, DebriefingPersonUI> _personEntries;
		private List<GameObject> _gameObjectsCreated;


		public void ClearUi()
		{
			if (_gameObjectsCreated != null)
			{
				foreach (GameObject go in _gameObjectsCreated)
				{
					Destroy(go);
				}
			}

			// New collections also drop the old person lookup, so a person's next entry starts a
			// new first column.
			_personEntries = new Dictionary<string, DebriefingPersonUI>();
			_gameObjectsCreated = new List<GameObject>();
		}

		public void CreateGlobalEntry(string text, string headlineText)
		{
			GameObject go = Instantiate(_globalEntryUI);
			go.transform.SetParent(_globalEntryParent);
			go.transform.SetAsLastSibling();
			// Reset after SetParent, which keeps world scale by default and could otherwise leave
			// the entry scaled by its parent.
			go.transform.localScale = Vector3.one;

			string updatedText = NameResolver.Instance.GetUpdatedNames(text);

			// Relies on the prefab's order of text fields: the first is the headline and the
			// second is the body.
			TextMeshProUGUI headlineTextField = go.GetComponentsInChildren<TextMeshProUGUI>()[0];
			headlineTextField.text = headlineText;

			TextMeshProUGUI textField = go.GetComponentsInChildren<TextMeshProUGUI>()[1];
			textField.text = updatedText;

			_gameObjectsCreated.Add(go);
		}

		public void CreatePersonEntry(string personId, string text)
		{
			DebriefingPersonUI ui = null;
			// check if person yet has an entry column
			if (_personEntries.TryGetValue(personId, out ui) == false)
			{
				CreateVerticalLine();
				ui = CreatePersonColumn(personId, true);
				_personEntries.Add(personId, ui);
			}
			// check if column height is maxed out
			else if ((ui.transform as RectTransform).sizeDelta.y > 1100)
			{
				// The height is read before this entry is added, so a column can run past 1100 by
				// one entry; the replaced column stays tracked for ClearUi.
				ui = CreatePersonColumn(personId, false);
				_personEntries[personId] = ui; // replace with the new column
			}


			GameObject go = Instantiate(_personEntryUI);
			go.transform.SetParent(ui.transform);
			go.transform.SetAsLastSibling();
			go.transform.localScale = Vector3.one;

			TextMeshProUGUI textField = go.GetComponentInChildren<TextMeshProUGUI>();
			string updatedText = NameResolver.Instance.GetUpdatedNames(text);
			textField.text = updatedText;
			_gameObjectsCreated.Add(go);
		}

		private DebriefingPersonUI CreatePersonColumn(string personId, bool firstColumnForThisPerson)
		{
			GameObject go;
			if (firstColumnForThisPerson)
			{
				go = Instantiate(_personDataColumnPrefab);
			}
			else
			{
				go = Instantiate(_personDataSecondColumnPrefab);
			}
			go.transform.SetParent(_columnParent);
			go.transform.localScale = Vector3.one;

			DebriefingPersonUI ui = go.GetComponent<DebriefingPersonUI>();
			// Portrait and name are filled only when the prefab provides both fields.
			if (ui._portrait != null && ui._nameLabel != null)
			{
				Sprite portrait = PortraitManager.GetPortrait(personId);
				ui._portrait.sprite = portrait;
				string knownName = Cosmos.GetInstance().GetPerson(personId).GetKnownName();
				ui._nameLabel.text = knownName;
			}

			_gameObjectsCreated.Add(go);
			return ui;
		}

		private void CreateVerticalLine()
		{
			GameObject go = Instantiate(_verticalLinePrefab);
			go.transform.SetParent(_columnParent);
			go.transform.localScale = Vector3.one;
			_gameObjectsCreated.Add(go);
		}
	}
}
