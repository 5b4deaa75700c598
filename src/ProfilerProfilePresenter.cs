/*
 * Drives the profile page of a person: a header with name, portrait, file number and four
 * single-value fields, plus seven tabbed data categories whose entries are built as label objects
 * under a per-person container. ShowProfile fills the header from the first entry of each list,
 * activates that person's container and selects the first category with entries. UpdateDataFields
 * adds or rebuilds content as new data arrives, creating the container on first use. Start must
 * run first: it wires the category tab buttons and caches the drag components that ShowProfile and
 * UpdateDataFields write to. Every frame, the drag highlights follow whether an update drop target
 * is showing, and a portrait picker slides open and shut with a tween and reorders the person's
 * portrait list when one is chosen.
 */
using System;
using System.Collections.Generic;
using Orwell.Applications;
using Orwell.Applications.Presenter.Animations;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using UnityEngine.Events;
using TMPro;
using UnityEngine.UI.Extensions.Tweens;
using UnityQuery;

public class ProfilerProfilePresenter : MonoBehaviour
{
	/// <summary>
	/// Only its member count is read: HookupDataCatagoriesButtons requires exactly that many
	/// buttons, seven here, in the order listed.
	/// </summary>
	private enum DataCatagories
	{
		Appearance = 0,
		Background = 1,
		Attitude = 2,
		Activities = 3,
		Aliases = 4,
		Communication = 5,
		Social = 6,
	};

	/// <summary>
	/// Localization keys for the tab label, indexed by the button index held in
	/// _currentDataCategory, so their order must follow the buttons and the mapping in
	/// GetCategoryIndexForMultipleEntryData.
	/// </summary>
	public string[] _dataCategoryLocaKeys = { "PROFILER_DATALABEL_APPEARANCE", "PROFILER_DATALABEL_BACKGROUND", "PROFILER_DATALABEL_PERSONALITYATTITUDE", "PROFILER_DATALABEL_ACTIVITIES", "PROFILER_DATALABEL_ALIASES", "PROFILER_DATALABEL_COMMUNICATION", "PROFILER_DATALABEL_CONTACTS" };

	public CanvasGroup _canvas;

	public TextMeshProUGUI _unknownPersonLabel;
	public TextMeshProUGUI _nameLabel;
	public TextMeshProUGUI _fileNumberLabel;

	[Header("ProfileImageManager")]
	public Image _portrait;

	/// <summary>
	/// Fallbacks used by SetProfileImage when no default portrait is given and the named sprite
	/// can't be loaded; the female one is picked when PortraitManager reports the person as female.
	/// </summary>
	public Sprite _anonymousPortrait, _anonymousPortraitFemale;

	/// <summary>
	/// Sprites of the shown person's portraits, rebuilt by CreateProfileImageManagerPortraits and
	/// turned into picker icons by ToggleProfileImages.
	/// </summary>
	List<Sprite> _portraits;

	public GameObject _profileIconPrefab;

	public GameObject _arrowButton;

	[Header("Profile Image Grid")]
	public Transform _profileImageContainer;

	public Image _gridScrollbarHandle;

	public GameObject _profileImageManager;

	/// <summary>
	/// Background of the portrait picker, found by child name in Start; its x scale is tweened
	/// between 0 and 1 to open and close the picker.
	/// </summary>
	GameObject _profileImageManagerBG;

	/// <summary>
	/// True from the moment an opening tween starts until the next closing toggle;
	/// CloseProfileImageSelectionWindow toggles only when this is set.
	/// </summary>
	bool _isProfilImageManagerOpen;

	/// <summary>
	/// Runner for the picker background tween, initialised with this component in Start.
	/// </summary>
	TweenRunner<UnityEngine.UI.Extensions.Tweens.FloatTween> _floatTweenRunnerSpacing;
	[Header("Categories")]
	public TextMeshProUGUI _birthdayLabel;
	public TextMeshProUGUI _residenceLabel;
	public TextMeshProUGUI _occupationLabel;
	public TextMeshProUGUI _relationshipLabel;

	/// <summary>
	/// Drag components of the header labels, assigned in SetProfileDrags; they are typed as
	/// UpdateDrag but fetched as DocumentUpdateDrag.
	/// </summary>
	UpdateDrag _nameLabelDrag;
	UpdateDrag _birthdayLabelDrag;
	UpdateDrag _residenceLabelDrag;
	UpdateDrag _occupationLabelDrag;
	UpdateDrag _relationshipLabelDrag;

	/// <summary>
	/// Index of the selected tab button, 0 to 6, not a Person.BaseData value; it starts at 0 to
	/// match the first button, which Start styles as selected.
	/// </summary>
	int _currentDataCategory = 0;

	public TextMeshProUGUI _currentCategoryLabel;

	/// <summary>
	/// Button i is wired to the Person.BaseData value i plus the value of Appearance, and
	/// ShowDataCategory maps a category back to this list through
	/// GetCategoryIndexForMultipleEntryData.
	/// </summary>
	[Header("Appearance, Background, Attitude, Activities, Aliases, Communication, Social (keep order)")]
	public List<Button> _dataCatagoriesButtons;
	/// <summary>
	/// Icons tinted per tab, indexed like _dataCatagoriesButtons.
	/// </summary>
	public Graphic[] _dataCategoriesIcons;
	/// <summary>
	/// After Start this holds the original sprite of the first button, which ShowDataCategory puts
	/// back on a tab when it is deselected.
	/// </summary>
	public Sprite _dataCategoryBackground;
	public Color _activeIconColor;
	public Sprite _activeIconSprite;
	public Color _inactiveIconColor;
	public Color _inactiveIconBGColor;
	public Color _entryBackgroundColor;
	public GameObject _dataCategoriesLine;

	/// <summary>
	/// Set by HighlightDraggableUpdates and cleared in ShowProfile; UpdateDraggableUpdates reads it
	/// so highlighting is switched only on a change, not every frame.
	/// </summary>
	public bool _areDraggablesHighlighted = false;
	/// <summary>
	/// Colour pairs for task drop slots, a main colour plus an outline colour in the OL fields:
	/// default, highlighted, hovered and inactive.
	/// </summary>
	[SerializeField]
	Color _defaultColor;
	[SerializeField]
	Color _defaultColorOL;
	[SerializeField]
	Color _highlightColor;
	[SerializeField]
	Color _highlightColorOL;
	[SerializeField]
	Color _mouseoverColor;
	[SerializeField]
	public Color _mouseoverColorOL;
	[SerializeField]
	public Color _inactiveColor;
	[SerializeField]
	public Color _inactiveColorOL;

	[Header("Personal Data List")]
	[SerializeField]
	private GameObject _personalDataUIParent;
	[SerializeField]
	private GameObject _personalDataUIPersonParentPrefab;

	public GameObject _profilerNameHeader;
	public GameObject _profilerBaseCategoryHeader;

	/// <summary>
	/// Per-person category containers keyed by person id, created lazily in CreateCategoryLabels;
	/// ShowDataLabels keeps only the shown person's container active.
	/// </summary>
	private Dictionary<string, GameObject> _personTaskUIs;
	private Dictionary<string, ProfileCategories> _personalProfileCategories;
	public GameObject _categoriesPrefab;
	public GameObject _dataEntryLabel;

	/// <summary>
	/// Lazily created map from task id to the slot image that the drop-slot methods recolour; every
	/// key here needs a matching entry in TaskEntryIsActive, because the drop-slot loops index that
	/// map with these keys and its indexer throws on a missing one.
	/// </summary>
	private Dictionary<uint, Image> TaskEntryImages
	{
		get
		{
			if (_taskEntryImages == null)
				_taskEntryImages = new Dictionary<uint, Image>();

			return _taskEntryImages;
		}
	}

	/// <summary>
	/// Whether a task slot still reacts to drag highlighting; MarkTaskAsInactive sets it to false,
	/// and the highlight and hover methods skip slots that are false.
	/// </summary>
	private Dictionary<uint, bool> TaskEntryIsActive
	{
		get
		{
			if (_taskEntryIsActive == null)
				_taskEntryIsActive = new Dictionary<uint, bool>();

			return _taskEntryIsActive;
		}
	}

	private Dictionary<uint, Image> _taskEntryImages;

	private Dictionary<uint, bool> _taskEntryIsActive;

	/// <summary>
	/// Id of the person whose profile is shown, set in ShowProfile and read by category switching
	/// and the portrait picker; null before the first ShowProfile.
	/// </summary>
	private string _personCurrentlyShown;

	public delegate void ButtonEvent(int categoryIndex);

	/// <summary>
	/// Gates the per-frame highlight in UpdateDraggableUpdates: header and entry drags light up
	/// only while this is true.
	/// </summary>
	public bool _isTargetPersonOpened;

	// ************ //
	// Inherited
	// ************ //

	// Use this for initialization
	void Start()
    {
        // The tabs are hooked up disabled; GetFirstNonEmptyDataCategory enables those with data
        // each time a profile is shown.
        HookupDataCatagoriesButtons(ShowDataCategory);
        SetProfileHeaderActive(false);
		_portraits = new List<Sprite>();
        // Found by child name, so the picker object must have a child called
        // profile_image_manager_bg.
        _profileImageManagerBG = _profileImageManager.transform.Find("profile_image_manager_bg").gameObject;
		_profileImageManager.SetActive(false);
		if (_floatTweenRunnerSpacing == null)
			_floatTweenRunnerSpacing = new TweenRunner<UnityEngine.UI.Extensions.Tweens.FloatTween>();

		_floatTweenRunnerSpacing.Init(this);

		// Swap first category button to bg sprite as default
		var defaultCatBG = _dataCatagoriesButtons[0].GetComponent<Image>().sprite;
		// The first tab takes the background sprite and the field keeps the tab's own sprite, so
		// from here on _dataCategoryBackground holds the unselected look that ShowDataCategory
		// restores.
		_dataCatagoriesButtons[0].GetComponent<Image>().sprite = _dataCategoryBackground;
		_dataCategoryBackground = defaultCatBG;
		_dataCatagoriesButtons[0].transform.GetComponent<RectTransform>().sizeDelta = new Vector2(128, 100);

		// Must run before any ShowProfile or UpdateDataFields call, because both write through
		// these drag fields.
		SetProfileDrags();
    }

	// Update is called once per frame
	void Update ()
	{
		UpdateDraggableUpdates();
	}

	/// <summary>
	/// When some drop target other than the influencer one is visible and the target person is
	/// open, highlights are switched on once. When no drop is visible, or the influencer drop is
	/// visible, they are switched off once with animation. If a drop shows but the target person
	/// isn't open, nothing changes.
	/// </summary>
	private void UpdateDraggableUpdates()
	{
		// update draggable nodes
		if (UpdateDrop.IsAnyDropVisible() && !UpdateDrop.IsInfluencerDropVisible())
		{
			// highlight own nodes
			if (_isTargetPersonOpened && !_areDraggablesHighlighted)
				HighlightDraggableUpdates(true);
		}
		else
		{
			if (_areDraggablesHighlighted)				
				HighlightDraggableUpdates(false, false);
		}
	}

	/// <summary>
	/// Equivalent to a plain assignment; ShowProfile calls it with its isTarget argument.
	/// </summary>
	private void SetTargetPersonIsOpened(bool isOpen)
	{
		if (_isTargetPersonOpened != isOpen)
			_isTargetPersonOpened = isOpen;
	}

	/// <summary>
	/// Only ever sets the flag to true, and only when personId is the one on screen; for any other
	/// id nothing changes.
	/// </summary>
	public void UpdateTargetPersonIsOpened(string personId)
	{
		if (personId == _personCurrentlyShown)
			_isTargetPersonOpened = true;
	}

	public void Open()
	{
		Show(true);
	}

	public void Close()
	{
		Show(false);
	}

	/// <summary>
	/// Hides by alpha and raycast blocking only, so the GameObject stays active and Update keeps
	/// running while closed.
	/// </summary>
	private void Show(bool b)
	{
		if (_canvas != null)
		{
			_canvas.alpha = (b ? 1 : 0);
			_canvas.blocksRaycasts = b;
		}
	}

	/// <summary>
	/// Each button removes its runtime listeners before adding one, so repeated hookups don't stack
	/// handlers. If the list is missing or its count differs from the DataCatagories member count,
	/// a message is logged and no button is wired.
	/// </summary>
	private void HookupDataCatagoriesButtons(ButtonEvent e)
	{
		if (_dataCatagoriesButtons == null)
		{
			Debug.LogWarning(this + ": There are no _dataCatagoriesButtons set.");
			return;
		}

		var categoryCount = Enum.GetValues(typeof(DataCatagories)).Length;
		if (_dataCatagoriesButtons.Count != categoryCount)
		{
			Debug.LogError(this + ": Please set " + categoryCount + " data category buttons.");
			return;
		}

		for (int i = 0; i < categoryCount; i++)
		{
			int baseDataValue = i + (int)Person.BaseData.Appearance; // This is a hack ... the actual number greater that 6

			_dataCatagoriesButtons[i].onClick.RemoveAllListeners();
			// baseDataValue is declared inside the loop, so each lambda captures its own value
			// rather than the last one.
			_dataCatagoriesButtons[i].onClick.AddListener( ()=> { e(baseDataValue); } );

			_dataCatagoriesButtons[i].interactable = false;
		}
	}

	/// <summary>
	/// Throws NotImplementedException for a field outside the seven multi-entry kinds.
	/// </summary>
	private void MakeCategoryButtonInteractable(bool canBeClicked, Person.BaseData field)
	{
		var index = GetCategoryIndexForMultipleEntryData(field);
		_dataCatagoriesButtons[index].interactable = canBeClicked;
	}

	/// <summary>
	/// Maps each multi-entry kind to its tab button index in DataCatagories order; any other kind
	/// throws, which CategoryCanHaveSeveralEntries uses as its test.
	/// </summary>
	public int GetCategoryIndexForMultipleEntryData(Person.BaseData data)
	{
		switch (data)
		{
			case Person.BaseData.Appearance: return 0;
			case Person.BaseData.Background: return 1;
			case Person.BaseData.PersonalityAttitude: return 2;
			case Person.BaseData.Activities: return 3;
			case Person.BaseData.Aliases: return 4;
			case Person.BaseData.Communication: return 5;
			case Person.BaseData.Contacts: return 6;
            default: throw new NotImplementedException();
		}
	}

	/// <summary>
	/// True only for the seven kinds that GetCategoryIndexForMultipleEntryData maps; the exception
	/// signals every other kind.
	/// </summary>
	public bool CategoryCanHaveSeveralEntries(Person.BaseData data)
	{
		try
		{
			GetCategoryIndexForMultipleEntryData(data);
		}
		catch (NotImplementedException)
		{
			return false;
		}

		return true;
	}


	/// <summary>
	/// Returns the index for the first data category that has entries. Returns 0 if all categories are empty.
	/// </summary>
	/// <returns>0 - 6, depending on the index of the first non-empty datacategory</returns>
	private int GetFirstNonEmptyDataCategory(string personId)
	{
		var person = Cosmos.GetInstance().GetPerson(personId);
		if (person == null)
			return 0; // This happens probably on the very first node for some reason

		// As a side effect, every multi-entry tab button is enabled or disabled here according to
		// whether the person has entries. The value found is the Person.BaseData value of the
		// first such category, which ShowDataCategory then maps to a tab. The loop casts each name
		// position to Person.BaseData, so it relies on the enum values running 0, 1, 2 and so on
		// in declaration order.
		var firstCategory = -1;

		var allCategories = Enum.GetNames(typeof(Person.BaseData));
		for (int i = 0; i < allCategories.Length; i++)
		{
			var category = (Person.BaseData)i;

			if (!CategoryCanHaveSeveralEntries(category))
				continue;
			
			var categoryData = person.GetData(category);

			var entriesExist = categoryData != null && categoryData.Count > 0;
			if (entriesExist && firstCategory == -1)
				firstCategory = i;

			MakeCategoryButtonInteractable(entriesExist, category);
		}

		// ShowDataCategory casts the fallback 0 to Person.BaseData, and if that kind is not
		// multi-entry it selects tab 0.
		return firstCategory == -1 ? 0 : firstCategory;
	}

	/// <summary>
	/// Selects a tab from a Person.BaseData value. It restyles the previous tab as normal and the
	/// new one as active, moves and animates the marker line, and shows the matching child of the
	/// shown person's container. It then instantly re-applies drag highlighting to the entries now
	/// visible. Kinds without several entries fall back to tab 0.
	/// </summary>
	public void ShowDataCategory(int dataIndex)
	{
		var category = (Person.BaseData)dataIndex;

		int selectedButtonIndex;
		if (CategoryCanHaveSeveralEntries(category))
			selectedButtonIndex = GetCategoryIndexForMultipleEntryData(category);
		else
			selectedButtonIndex = 0;

		// Swap sprites on previous and pressed button
		var previousCatButtonIndex = _currentDataCategory;
		// Updated before the label text, which reads it.
		_currentDataCategory = selectedButtonIndex;

		// Update label at the top of the category buttons
		UpdateCategoryLabelText();

		//////////////
		// Background Texture
		//////////////
		var categoryButtonImage = _dataCatagoriesButtons[previousCatButtonIndex].GetComponent<Image>();
		
		// When the same tab is chosen again, it is not restored, so it keeps the active look set
		// below.
		if (previousCatButtonIndex != _currentDataCategory)
		{
			// Make previous button act as normal button
			categoryButtonImage.sprite = _dataCategoryBackground;
			// Fade out BG of normal button
			categoryButtonImage.color = _inactiveIconBGColor;
			// Keep the shapre
			categoryButtonImage.type = Image.Type.Simple;
			// SetNativeSize restores the sprite's own size, undoing the width of 125 given to a
			// selected tab.
			categoryButtonImage.SetNativeSize();
			// Set normal image and white icon
			_dataCatagoriesButtons[previousCatButtonIndex].enabled = true;
			_dataCategoriesIcons[previousCatButtonIndex].color = _inactiveIconColor;
		}

		categoryButtonImage = _dataCatagoriesButtons[selectedButtonIndex].GetComponent<Image>();

		categoryButtonImage.sprite = _activeIconSprite;
	
		// In case of jump in time
		var buttonAlpha = categoryButtonImage.color.a;
		// If the tab is currently fully transparent, it keeps alpha 0 so the recolouring doesn't
		// pop it into view; otherwise it takes the full active colour. The icon below follows the
		// same rule.
		categoryButtonImage.color = buttonAlpha != 0 ? _activeIconColor : new Color(_activeIconColor.r, _activeIconColor.g, _activeIconColor.b, 0);
		categoryButtonImage.type = Image.Type.Sliced;
		(categoryButtonImage.transform as RectTransform).sizeDelta = new Vector2(125, (categoryButtonImage.transform as RectTransform).sizeDelta.y);

		// Disabling the Button component stops the selected tab from reacting to clicks until
		// another tab is chosen.
		_dataCatagoriesButtons[selectedButtonIndex].enabled = false;
		_dataCategoriesIcons[selectedButtonIndex].color = buttonAlpha !=0 ? Color.white : new Color(1,1,1,buttonAlpha);

		// Both edges of the line snap to the selected tab's row, 110 units per tab below -1210;
		// for tab 3 that is -1540. AnimateCategoryLine then tweens the top edge back to -1210, so
		// the line grows upward from the selected tab to the first one. For tab 0 it has no
		// height.
		_dataCategoriesLine.GetComponent<RectTransform>().offsetMin = new Vector2(_dataCategoriesLine.GetComponent<RectTransform>().offsetMin.x, -1210 - selectedButtonIndex * 110);
		_dataCategoriesLine.GetComponent<RectTransform>().offsetMax = new Vector2(_dataCategoriesLine.GetComponent<RectTransform>().offsetMax.x, -1210 - selectedButtonIndex * 110);
		AnimateCategoryLine();

		// Show the current category
		var j = 0;
		ProfileCategories categories = null;
		if (_personalProfileCategories != null && _personalProfileCategories.TryGetValue(_personCurrentlyShown, out categories))
		{
			// Children of the container are matched to tabs by position, so their order must
			// follow the button order.
			foreach (Transform categoryTransform in categories.transform)
			{
				categoryTransform.gameObject.SetActive(selectedButtonIndex == j);
				if (selectedButtonIndex == j)
					categoryTransform.GetComponentsInParent<ScrollRect>(true)[0].content = categoryTransform as RectTransform;
				j++;
			}
		}


		// Make sure all draggables in the are highlighted
		HighlightDraggableCategoryUpdates(UpdateDrop.IsAnyDropVisible(), true);
	}

	/// <summary>
	/// Uses a fresh runner on each call, so this tween is separate from the picker's; it runs for
	/// 0.3 seconds and ignores time scale.
	/// </summary>
	private void AnimateCategoryLine()
	{
		var floatTweenRunnerSpacing = new TweenRunner<UnityEngine.UI.Extensions.Tweens.FloatTween>();
		floatTweenRunnerSpacing.Init(this);

		var lineTween = new FloatTween() { duration = .3f, startFloat = _dataCategoriesLine.GetComponent<RectTransform>().offsetMax.y, targetFloat = -1210f };
		lineTween.AddOnChangedCallback(SetLineHeight);
		lineTween.ignoreTimeScale = true;
		floatTweenRunnerSpacing.StartTween(lineTween, null);
	}

	/// <summary>
	/// Tween callback: only the top edge moves, and the bottom edge keeps the position
	/// ShowDataCategory gave it.
	/// </summary>
	private void SetLineHeight(float value)
	{
		_dataCategoriesLine.GetComponent<RectTransform>().offsetMax = new Vector2(_dataCategoriesLine.GetComponent<RectTransform>().offsetMax.x, value);
	}

	/// <summary>
	/// Reads the key for _currentDataCategory. For the Appearance key, a missing or empty
	/// translation falls back to the literal Physique; other keys show whatever the language
	/// manager returns.
	/// </summary>
	void UpdateCategoryLabelText()
	{
		var locaLabelName = _dataCategoryLocaKeys[_currentDataCategory];

		// This has to be a hack because of Empire Strikes Back. Hopefully, won't be required going forward
		if (locaLabelName == "PROFILER_DATALABEL_APPEARANCE")
		{
			if (string.IsNullOrEmpty(LanguageManager.Instance.GetTextValue(locaLabelName)))
				_currentCategoryLabel.text = "Physique";
			else
				_currentCategoryLabel.text = LanguageManager.Instance.GetTextValue(locaLabelName);
		}
		else
			_currentCategoryLabel.text = LanguageManager.Instance.GetTextValue(locaLabelName);
	}

	/// <summary>
	/// Creates a person's container once, named after the id and parented under
	/// _personalDataUIParent, with all category children hidden and the root active only if that
	/// person is on screen. Later calls for the same id change nothing, including its visibility.
	/// </summary>
	private void CreateCategoryLabels(string personId, bool isCurrentlyDisplayedPerson)
	{
		if (_personalProfileCategories == null) 
			_personalProfileCategories = new Dictionary<string, ProfileCategories>();

		ProfileCategories profileCategories;
		if (!_personalProfileCategories.TryGetValue(personId, out profileCategories))
		{
			var categoryGO = Instantiate(_categoriesPrefab);
			categoryGO.name = personId;
			categoryGO.SetParent(_personalDataUIParent);
			categoryGO.transform.localScale = Vector3.one;
			categoryGO.transform.localPosition = Vector3.zero;

			// Searches inactive objects too and takes the first ProfileCategories found.
			profileCategories = categoryGO.GetComponentsInChildren<ProfileCategories>(true)[0];
			_personalProfileCategories.Add(personId, profileCategories);

			// Deactivate all by default
			foreach (var transform in categoryGO.GetChildren())
				transform.gameObject.SetActive(false);


			categoryGO.SetActive(isCurrentlyDisplayedPerson);
		}

	}

	/// <summary>
	/// Entry point for incoming data; null or empty lists return before anything is created.
	/// Single-value kinds use only fieldData[0] and touch the header only for the person on screen,
	/// so for other people only their container is made. Every other non-Empty kind rebuilds that
	/// category's entries for any person, shown or not.
	/// </summary>
	public void UpdateDataFields(string personId, Person.BaseData category, List<Person.DataEntry> fieldData, Sprite defaultPortrait, bool isCurrentlyDisplayedPerson)
	{
		if (fieldData == null )
			return;
		
		if (fieldData.Count == 0)
		{
			return;
		}
		
		CreateCategoryLabels(personId, isCurrentlyDisplayedPerson);

		switch (category)
		{
			case Person.BaseData.Name:
				if (isCurrentlyDisplayedPerson)
				{
					// Name gets no AddUpdateDragBox call here, because SetNameLabelHeader adds its
					// box with low boxes off.
					SetDragUpdateParameter(personId, fieldData[0].updateStateId, fieldData[0].GetUpdateDropText,
						_nameLabelDrag, fieldData[0].IsInfluencerUpload, fieldData[0].DragTextStartIndex.GetTextIndex(),
						fieldData[0].DragTextEndIndex.GetTextIndex());

					SetNameLabelHeader(fieldData[0].Text);
				}
			break;

			case Person.BaseData.Portrait:
				// A non-null defaultPortrait overrides the portrait named in the entry.
				if (isCurrentlyDisplayedPerson)
					SetProfileImage(fieldData[0].Text, defaultPortrait, personId);
				break;

			case Person.BaseData.DateOfBirth:
				if (isCurrentlyDisplayedPerson)
				{
					SetDragUpdateParameter(personId, fieldData[0].updateStateId, fieldData[0].GetUpdateDropText,
						_birthdayLabelDrag, fieldData[0].IsInfluencerUpload, fieldData[0].DragTextStartIndex.GetTextIndex(),
						fieldData[0].DragTextEndIndex.GetTextIndex());
					
					SetLabelDateOfBirth(fieldData[0].Text);
					// The drag box component is added only after the label text is set; the other
					// single-value fields keep the same order.
					AddUpdateDragBox(_birthdayLabelDrag, true);
				}
				break;

			case Person.BaseData.Occupation:
                if (isCurrentlyDisplayedPerson)
				{
					SetDragUpdateParameter(personId, fieldData[0].updateStateId, fieldData[0].GetUpdateDropText, 
						_occupationLabelDrag, fieldData[0].IsInfluencerUpload, fieldData[0].DragTextStartIndex.GetTextIndex(), 
						fieldData[0].DragTextEndIndex.GetTextIndex());

					SetLabelOccupation(fieldData[0].Text);
					AddUpdateDragBox(_occupationLabelDrag, true);
				}
				break;

			case Person.BaseData.Residence:
                if (isCurrentlyDisplayedPerson)
				{
					SetDragUpdateParameter(personId, fieldData[0].updateStateId, fieldData[0].GetUpdateDropText,
						_residenceLabelDrag, fieldData[0].IsInfluencerUpload, fieldData[0].DragTextStartIndex.GetTextIndex(),
						fieldData[0].DragTextEndIndex.GetTextIndex());

					SetLabelResidence(fieldData[0].Text);
					AddUpdateDragBox(_residenceLabelDrag, true);
				}
				break;

			case Person.BaseData.Relationship:
				if (isCurrentlyDisplayedPerson)
				{
					SetDragUpdateParameter(personId, fieldData[0].updateStateId, fieldData[0].GetUpdateDropText,
						_relationshipLabelDrag, fieldData[0].IsInfluencerUpload, fieldData[0].DragTextStartIndex.GetTextIndex(),
						fieldData[0].DragTextEndIndex.GetTextIndex());

					SetLabelRelationship(fieldData[0].Text);
					AddUpdateDragBox(_relationshipLabelDrag, true);
				}
				break;

			default:

				// Every remaining non-Empty kind is treated as multi-entry. GetCategroyParent
				// returns null for kinds it does not list, which the caller then dereferences.
				if (category != Person.BaseData.Empty)
					CreateEntriesForCategory(personId, category, fieldData, isCurrentlyDisplayedPerson);

				break;
		}
	}

	/// <summary>
	/// Looks the container up by id, so CreateCategoryLabels must already have run for that id, or
	/// the dictionary indexer throws.
	/// </summary>
	private GameObject GetCategroyParent(string personId, Person.BaseData field)
	{
		switch (field)
		{
			case Person.BaseData.Appearance:
				return _personalProfileCategories[personId]._appearanceGO;

			case Person.BaseData.PersonalityAttitude:
				return _personalProfileCategories[personId]._attitudeGO;
			
			case Person.BaseData.Background:
				return _personalProfileCategories[personId]._backgroundGO;
			
			case Person.BaseData.Contacts:
				return _personalProfileCategories[personId]._contactsGO;

			case Person.BaseData.Communication:
				return _personalProfileCategories[personId]._communicationGO;
			
			case Person.BaseData.Activities:
				return _personalProfileCategories[personId]._activitiesGO;
			
			case Person.BaseData.Aliases:
				return _personalProfileCategories[personId]._aliasesGO;
		}

		return null;
	}

	/// <summary>
	/// Replaces every entry line of one category. Old lines are destroyed and their text
	/// unregistered from NameResolver; then one label per entry is instantiated, filled, marked
	/// seen and given drag settings. Destroy is deferred to the end of the frame, so the loop can
	/// still read components of the old lines.
	/// </summary>
	private void CreateEntriesForCategory(string personId, Person.BaseData field, List<Person.DataEntry> categoryData, bool isCurrentlyDisplayedPerson)
	{
        var categroyParent = GetCategroyParent(personId, field);

		// Delete old category lines
		foreach (Transform categoryLine in categroyParent.transform)
		{
			Destroy(categoryLine.gameObject);
			var text = categoryLine.GetComponentsInChildren<TextMeshProUGUI>(true)[0];
			NameResolver.Instance.UnregisterOccurrences(text);
			
		}

        for (int i = 0; i < categoryData.Count; i++)
        {
			var dataEntry = categoryData[i];
            var dataSnippetGO = Instantiate<GameObject>(_dataEntryLabel);
            dataSnippetGO.SetParent(categroyParent);
            dataSnippetGO.transform.localScale = Vector3.one;
            dataSnippetGO.transform.localPosition = Vector3.zero;
			
			var personDataEntry = dataSnippetGO.GetComponent<PersonDataEntry>();
            personDataEntry.ApplyData(dataEntry, _entryBackgroundColor );
            
			Debug.LogWarning("setting entry to seen: " + dataEntry.Text);
			// Marks the caller's entry object as seen, so the person data itself changes, not just
			// the UI.
			dataEntry.WasSeen = true;

			// Drag settings come from the same entry that filled the label.
			SetDragUpdateId(personId, dataEntry.updateStateId, dataEntry.GetUpdateDropText, dataSnippetGO, 
				dataEntry.IsInfluencerUpload, dataEntry.DragTextStartIndex.GetTextIndex(), dataEntry.DragTextEndIndex.GetTextIndex());
			personDataEntry._text.gameObject.SetActive(true);
		}

		Debug.LogWarning( "Recreated profile data entries for category '" + field + "'");

		// Update the corresponding bookmark button color
		MakeCategoryButtonInteractable((categoryData.Count > 0), field);
	}

	/// <summary>
	/// Fetches the drag component from each header label, so each label object must carry a
	/// DocumentUpdateDrag.
	/// </summary>
	private void SetProfileDrags()
	{
		_nameLabelDrag = _nameLabel.GetComponent<DocumentUpdateDrag>();
		_birthdayLabelDrag = _birthdayLabel.GetComponent<DocumentUpdateDrag>();
		_residenceLabelDrag = _residenceLabel.GetComponent<DocumentUpdateDrag>();
		_occupationLabelDrag = _occupationLabel.GetComponent<DocumentUpdateDrag>();
		_relationshipLabelDrag = _relationshipLabel.GetComponent<DocumentUpdateDrag>();
	}

	/// <summary>
	/// Covers the five header labels plus every active drag under the data container, then records
	/// the state for UpdateDraggableUpdates.
	/// </summary>
	public void HighlightDraggableUpdates(bool b, bool instant = false)
	{
		_nameLabelDrag.ShowBackgroundBoxes(b, instant);
		_birthdayLabelDrag.ShowBackgroundBoxes(b, instant);
		_residenceLabelDrag.ShowBackgroundBoxes(b, instant);
		_occupationLabelDrag.ShowBackgroundBoxes(b, instant);
		_relationshipLabelDrag.ShowBackgroundBoxes(b, instant);

		HighlightDraggableCategoryUpdates(b, instant);

		_areDraggablesHighlighted = b;
	}

	private void HighlightDraggableCategoryUpdates(bool b, bool instantly)
	{
		// Without the include-inactive flag this finds only drags on active objects, in effect the
		// visible tab of the shown person.
		var draggableNodes = _personalDataUIParent.GetComponentsInChildren<DocumentUpdateDrag>();
		for (var i = 0; i < draggableNodes.Length; i++)
		{
			draggableNodes[i].ShowBackgroundBoxes(b, instantly);
		}
	}

	/// <summary>
	/// Applies the drag settings to the first UpdateDrag under the entry object, inactive ones
	/// included.
	/// </summary>
	private void SetDragUpdateId(string personId, long updateId, string updateText, GameObject entryGO, 
		bool isInfluencerUpload, int dragTextStartIndex, int dragTextEndIndex)
	{
		var drag = entryGO.GetComponentsInChildren<UpdateDrag>(true)[0];
		if (drag == null)
			Debug.LogError("MakeUpdateDraggable: no update drag component found.");
		else
			SetDragUpdateParameter(personId, updateId, updateText, drag, isInfluencerUpload, 
				dragTextStartIndex, dragTextEndIndex);
	}

	/// <summary>
	/// An entry is draggable only with non-empty drop text and no influencer upload: text with the
	/// upload flag false gives true, while an influencer upload is never draggable. An updateId of
	/// 0 leaves the drag's previous UpdateProfileStateId in place.
	/// </summary>
	void SetDragUpdateParameter(string personId, long updateId, string dropText, UpdateDrag drag, 
		bool isInfluencerUpload, int dragTextStartIndex, int dragTextEndIndex)
	{
		drag.UpdateText = dropText;

		drag.CanBeDragged = !string.IsNullOrEmpty(dropText) && !isInfluencerUpload;
		drag.IsInfluencerUpload = isInfluencerUpload;

		drag.DragTextStartIndex = dragTextStartIndex;
		drag.DragTextEndIndex = dragTextEndIndex;

		if (updateId != 0)
			drag.UpdateProfileStateId = updateId;
	}

	private void SetFilenumberLabelInHeader(string filenumber)
	{
		_fileNumberLabel.text = filenumber;
	}

	/// <summary>
	/// Rebuilds the picker sprite list first, then picks the sprite in this order: defaultPortrait
	/// if given, else Portraits/ plus the image name from Resources, else the anonymous sprite for
	/// the person's sex.
	/// </summary>
	private void SetProfileImage(string image, Sprite defaultPortrait = null, string personId = "" )
	{
		CreateProfileImageManagerPortraits();
		Sprite portrait = null;

		if (defaultPortrait != null)
			portrait = defaultPortrait;
		else
		{
			portrait = Resources.Load<Sprite>("Portraits/" + image);
			if (portrait == null)
			{
				Debug.Log("UpdateDataFields: Couldn't load portrait image '" + image + "', setting to anonymous image.");

				// load sex specific anonymous portrait
				var isFemale = PortraitManager.IsFemaleCharacter(personId);
				portrait = isFemale ? _anonymousPortraitFemale : _anonymousPortrait;
			}
		}

		_portrait.sprite = portrait;
	}

	/// <summary>
	/// With a null or empty name, shows the unknown-person label, hides the name label and clears
	/// its boxes; otherwise shows the name with a fresh drag box. Returns whichever object is now
	/// visible.
	/// </summary>
	public GameObject SetNameLabelHeader(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			_unknownPersonLabel.gameObject.SetActive(true);
			_nameLabel.gameObject.SetActive(false);
			_nameLabelDrag.RemoveAllBackgroundBoxes();

			return _unknownPersonLabel.gameObject;
		}
		else
		{
			_unknownPersonLabel.gameObject.SetActive(false);
			_nameLabel.SetText(name);
			AddUpdateDragBox(_nameLabelDrag, false);
			_nameLabel.gameObject.SetActive(true);
		}

		return _nameLabel.gameObject;
	}

	private void SetLabelDateOfBirth(string dateOfBirth)
	{
		_birthdayLabel.text = dateOfBirth;
	}

	private void SetLabelOccupation(string occupation)
	{
		_occupationLabel.text = occupation;
	}

	/// <summary>
	/// Unregistering before and registering after the text change lets NameResolver drop the old
	/// text and track the new one.
	/// </summary>
	private void SetLabelResidence(string residence)
	{
        NameResolver.Instance.UnregisterOccurrences(_residenceLabel);
		_residenceLabel.text = residence;
        NameResolver.Instance.RegisterAndUpdateNames(_residenceLabel, NameOccurrence.DocumentType.Neither);
	}

	private void SetLabelRelationship(string relationship)
	{
		NameResolver.Instance.UnregisterOccurrences(_relationshipLabel);
		_relationshipLabel.text = relationship;
		NameResolver.Instance.RegisterAndUpdateNames(_relationshipLabel, NameOccurrence.DocumentType.Neither);
	}

	/// <summary>
	/// The object is deactivated while UpdateBoxDrawing is added and configured. Unity defers Awake
	/// and OnEnable of a component added to an inactive object until it is reactivated, so both see
	/// UpdateDrag and DrawLowBoxes already set.
	/// </summary>
	private void AddUpdateDragBox(UpdateDrag updateDrag, bool drawLowBoxes)
	{
		updateDrag.RemoveAllBackgroundBoxes();
		updateDrag.gameObject.SetActive(false);
		var updateBoxDrawing = updateDrag.gameObject.AddComponent<UpdateBoxDrawing>();
		updateBoxDrawing.UpdateDrag = updateDrag;
		updateBoxDrawing.DrawLowBoxes = drawLowBoxes;
		updateDrag.gameObject.SetActive(true);
	}

	/// <summary>
	/// Fills the header for one person and switches the page to them. Each single-value field uses
	/// only its list's first entry; a null or empty list yields empty text, id 0 and no influencer
	/// flag.
	/// </summary>
	public void ShowProfile(string personId, string name, string fileNumber, Sprite defaultPortrait, List<Person.DataEntry> portraitsEntries, List<Person.DataEntry> nameEntries, List<Person.DataEntry> dateOfBirthEntries, List<Person.DataEntry> residenceEntries, List<Person.DataEntry> occupationEntries, List<Person.DataEntry> relationshipEntries, bool isTarget)
	{
		var usedName = nameEntries != null && nameEntries.Count > 0;
		var usedPortrait = portraitsEntries != null && portraitsEntries.Count > 0; 
		var usedDateOfBirth = dateOfBirthEntries != null && dateOfBirthEntries.Count > 0;
		var usedResidence = residenceEntries != null && residenceEntries.Count > 0;
		var usedOccupation = occupationEntries != null && occupationEntries.Count > 0;
		var usedRelationship = relationshipEntries != null && relationshipEntries.Count > 0;

		#region Update Parameter Setup
		var nameUpdateId = usedName ? nameEntries[0].updateStateId : 0L;
		var nameUpdateIsInfluencerUpload = usedName ? nameEntries[0].IsInfluencerUpload : false;
		var nameTextFragmentStartIndex = usedName ? nameEntries[0].DragTextStartIndex.GetTextIndex() : 0;
		var nameTextFragmentEndIndex = usedName ? nameEntries[0].DragTextEndIndex.GetTextIndex() : 0;

		var portrait = usedPortrait ? portraitsEntries[0].Text : string.Empty;

		var dateOfBirth = usedDateOfBirth ? dateOfBirthEntries[0].Text : string.Empty;
		var dateOfBirthUpdateId = usedDateOfBirth ? dateOfBirthEntries[0].updateStateId : 0L;
		var dateOfBirthUpdateIsInfluencerUpload = usedDateOfBirth ? dateOfBirthEntries[0].IsInfluencerUpload : false;
		var dateOfBirthUpdateText = usedDateOfBirth ? dateOfBirthEntries[0].GetUpdateDropText : string.Empty;
		var dateOfBirthTextFragmentStartIndex = usedDateOfBirth ? dateOfBirthEntries[0].DragTextStartIndex.GetTextIndex() : 0;
		var dateOfBirthTextFragmentEndIndex = usedDateOfBirth ? dateOfBirthEntries[0].DragTextEndIndex.GetTextIndex() : 0;

		var residence = usedResidence ? residenceEntries[0].Text : string.Empty;
		var residenceUpdateId = usedResidence ? residenceEntries[0].updateStateId : 0L;
		var residenceUpdateIsInfluencerUpload = usedResidence ? residenceEntries[0].IsInfluencerUpload : false;
		var residenceUpdateText = usedResidence ? residenceEntries[0].GetUpdateDropText : string.Empty;
		var residenceTextFragmentStartIndex = usedResidence ? residenceEntries[0].DragTextStartIndex.GetTextIndex() : 0;
		var residenceTextFragmentEndIndex = usedResidence ? residenceEntries[0].DragTextEndIndex.GetTextIndex() : 0;

		var occupation = usedOccupation ? occupationEntries[0].Text : string.Empty;
		var occupationUpdateId = usedOccupation ? occupationEntries[0].updateStateId : 0L;
		var occupationUpdateIsInfluencerUpload = usedOccupation ? occupationEntries[0].IsInfluencerUpload : false;
		var occupationUpdateText = usedOccupation ? occupationEntries[0].GetUpdateDropText : string.Empty;
		var occupationTextFragmentStartIndex = usedOccupation ? occupationEntries[0].DragTextStartIndex.GetTextIndex() : 0;
		var occupationTextFragmentEndIndex = usedOccupation ? occupationEntries[0].DragTextEndIndex.GetTextIndex() : 0;

		var relationship = usedRelationship ? relationshipEntries[0].Text : string.Empty;
		var relationshipUpdateId = usedRelationship ? relationshipEntries[0].updateStateId : 0L;
		var relationshipUpdateIsInfluencerUpload = usedRelationship ? relationshipEntries[0].IsInfluencerUpload : false;
		var relationshipUpdateText = usedRelationship ? relationshipEntries[0].GetUpdateDropText : string.Empty;
		var relationshipTextFragmentStartIndex = usedRelationship ? relationshipEntries[0].DragTextStartIndex.GetTextIndex() : 0;
		var relationshipTextFragmentEndIndex = usedRelationship ? relationshipEntries[0].DragTextEndIndex.GetTextIndex() : 0;
		#endregion

		// Cleared so the next Update re-evaluates and, if a drop target is visible, highlights
		// this person's drags.
		_areDraggablesHighlighted = false;
		SetFilenumberLabelInHeader(fileNumber);
		SetTargetPersonIsOpened(isTarget);

		// For the name, the drop text is the name argument itself rather than the entry's drop
		// text.
		SetDragUpdateParameter(personId, nameUpdateId, name, _nameLabelDrag, nameUpdateIsInfluencerUpload, 
			nameTextFragmentStartIndex, nameTextFragmentEndIndex);

		SetDragUpdateParameter(personId, dateOfBirthUpdateId, dateOfBirthUpdateText, _birthdayLabelDrag, dateOfBirthUpdateIsInfluencerUpload,
			 dateOfBirthTextFragmentStartIndex, dateOfBirthTextFragmentEndIndex);

		SetDragUpdateParameter(personId, occupationUpdateId, occupationUpdateText, _occupationLabelDrag, 
			occupationUpdateIsInfluencerUpload, occupationTextFragmentStartIndex, occupationTextFragmentEndIndex);

		SetDragUpdateParameter(personId, residenceUpdateId, residenceUpdateText, _residenceLabelDrag, 
			residenceUpdateIsInfluencerUpload,residenceTextFragmentStartIndex, residenceTextFragmentEndIndex);

		SetDragUpdateParameter(personId, relationshipUpdateId, relationshipUpdateText, _relationshipLabelDrag, 
			relationshipUpdateIsInfluencerUpload, relationshipTextFragmentStartIndex, relationshipTextFragmentEndIndex);
	
		// Labels are set after their drag parameters and before AddUpdateDragBox, which runs last
		// for the four fields; the name box is added inside SetNameLabelHeader.
		SetNameLabelHeader(name);
		SetProfileImage(portrait, defaultPortrait, personId);
		SetLabelDateOfBirth(dateOfBirth);
		SetLabelOccupation(occupation);
		SetLabelResidence(residence);
		SetLabelRelationship(relationship);

		AddUpdateDragBox(_occupationLabelDrag, true);
		AddUpdateDragBox(_residenceLabelDrag, true);
		AddUpdateDragBox(_relationshipLabelDrag, true);
		AddUpdateDragBox(_birthdayLabelDrag, true);

		ShowDataLabels(personId);

		// Must be set before the picker is closed and the category is chosen, since both read it.
		_personCurrentlyShown = personId;

		CloseProfileImageSelectionWindow();

		// Show profiler page with data catagory with the most data in it, dependent on person who is shown
		var firstNonEmptyCat = GetFirstNonEmptyDataCategory(personId);
		ShowDataCategory(firstNonEmptyCat);

		SetProfileHeaderActive(true);

		// grey out profile image manager 
		_portrait.GetComponent<Button>().enabled = portraitsEntries != null;
		// The portrait button stays enabled for an empty but non-null list, while the arrow needs
		// at least one entry.
		_arrowButton.GetComponent<Button>().interactable = portraitsEntries != null && portraitsEntries.Count > 0;
	}

	/// <summary>
	/// Closes the picker only if it is open, using the same tween as a click.
	/// </summary>
	public void CloseProfileImageSelectionWindow()
    {
        if (_isProfilImageManagerOpen)
            ToggleProfileImageManager();
    }

	/// <summary>
	/// Clears the sprite list and schedules the old picker icons for destruction, then loads one
	/// sprite per portrait entry of the shown person. Any exception while fetching, such as a
	/// missing person or portrait list, is logged as a warning and leaves the list partial or
	/// empty. A name with no matching resource adds null, since Resources.Load returns null then.
	/// </summary>
	private void CreateProfileImageManagerPortraits()
	{
        _portraits.Clear();

        // Delete old images
        foreach (Transform image in _profileImageContainer)
			Destroy(image.gameObject);

        // Create new images
		if (_personCurrentlyShown != null)
		{
			try {
				var availablePortraits = Cosmos.GetInstance().GetPerson(_personCurrentlyShown).GetData(Person.BaseData.Portrait);

				for (int i = 0; i < availablePortraits.Count; i++)
					_portraits.Add(Resources.Load<Sprite>("Portraits/" + availablePortraits[i].Text));
			}
			catch {
				Debug.LogWarning("No profile image found for person " + _personCurrentlyShown);
			}
		}
    }

	private void SetProfileHeaderActive(bool active)
	{
		_profilerNameHeader.SetActive(active);
	    _profilerBaseCategoryHeader.SetActive(active);
	}

	/// <summary>
	/// Activates only the container whose key equals personId and hides all others; before the
	/// first container exists it does nothing.
	/// </summary>
	private void ShowDataLabels(string personId)
	{
		if ( _personalProfileCategories == null)
			return;

		foreach (KeyValuePair<string, ProfileCategories> keyValuePair in _personalProfileCategories ) 		
			keyValuePair.Value.gameObject.SetActive(keyValuePair.Key == personId);		
	}

	/// <summary>
	/// Writes the answer into the second Text under the task slot, and an empty answer leaves the
	/// old text. Unknown task ids log a warning and return.
	/// </summary>
	public void UpdateTaskAnswer(uint taskId, string solutionText)
	{
		Image slot;
		if (!TaskEntryImages.TryGetValue(taskId, out slot))
		{
			Debug.LogWarning("UpdateTaskAnswer: Trying to update a task which is non present at the profiler's ui.");
			return;
		}

		if (!string.IsNullOrEmpty(solutionText))
			slot.GetComponentsInChildren<Text>()[1].text = solutionText;
	}

	/// <summary>
	/// Greys the slot with the inactive colours and flags it, so the highlight and hover methods
	/// leave it alone from then on.
	/// </summary>
	public void MarkTaskAsInactive(uint taskId)
	{
		Image slot;
		if (!TaskEntryImages.TryGetValue(taskId, out slot))
		{
			Debug.LogWarning("UpdateTaskAnswer: Trying to update a task which is non present at the profiler's ui.");
			return;
		}

		SetMainAndOutlineColors(slot, _inactiveColor, _inactiveColorOL);

		TaskEntryIsActive[taskId] = false;
	}

	public void GreyEverythingOutButProfiler(bool b)
	{
		GreyOutTool.GetInstance().ShowOverlay(GreyOutTool.Area.AllButProfiler, b, false);
	}

	public void GreyEverythingOut(bool b)
	{
		GreyOutTool.GetInstance().ShowOverlay(GreyOutTool.Area.All, b, false);
	}

	/// <summary>
	/// Plays the blaze animation on the first ToolIconAnimator under the image, inactive ones
	/// included; with none found nothing plays.
	/// </summary>
	public void PlayNewTaskAnimation(Image image)
	{
		var toolIconAnimators = image.gameObject.GetComponentsInChildren<ToolIconAnimator>(true);

		if (toolIconAnimators != null && toolIconAnimators.Length >= 1)
		{
			toolIconAnimators[0].PlayBlazeAnimation();
		}
	}

	public void StopNewTaskAnimation(uint taskId)
	{
		Image slot;
		if (!TaskEntryImages.TryGetValue(taskId, out slot))
		{
			Debug.LogWarning("StopNewTaskAnimation: Trying to stop animation of a task which is non present at the profiler's ui.");
			return;
		}
	}

	/// <summary>
	/// Gives every active slot the highlight colours; each key must also be in TaskEntryIsActive.
	/// </summary>
	public void HighlightDropSlot()
	{
		foreach (uint key in TaskEntryImages.Keys)
		{
			if (TaskEntryIsActive[key])
				SetMainAndOutlineColors(TaskEntryImages[key], _highlightColor, _highlightColorOL);
		}
	}

	/// <summary>
	/// Hovering moves an active slot to the mouseover colours, and leaving returns it to the
	/// highlight colours; StopDropSlotAnimation restores the defaults.
	/// </summary>
	public void PlayDropSlotHoveredAnimation(uint taskIdHovered)
	{
		if (TaskEntryIsActive[taskIdHovered])
			SetMainAndOutlineColors(TaskEntryImages[taskIdHovered], _mouseoverColor, _mouseoverColorOL);
	}

	public void StopDropSlotHoveredAnimation(uint taskIdHovered)
	{
		if (TaskEntryIsActive[taskIdHovered])
			SetMainAndOutlineColors(TaskEntryImages[taskIdHovered], _highlightColor, _highlightColorOL);
	}

	public void StopDropSlotAnimation()
	{
		foreach (uint key in TaskEntryImages.Keys)
		{
			if (TaskEntryIsActive[key])
				SetMainAndOutlineColors(TaskEntryImages[key], _defaultColor, _defaultColorOL);
		}
	}

	/// <summary>
	/// The image must carry an Outline component, whose effect colour takes the outline colour.
	/// </summary>
	private void SetMainAndOutlineColors(Image image, Color mainColor, Color outlineColor)
	{
		image.color = mainColor;
		image.GetComponent<Outline>().effectColor = outlineColor;
	}

	/// <summary>
	/// The manager is activated and the sprite list rebuilt on every call. Opening sets the flag,
	/// tweens the background x scale from 0 to 1 over 0.3 seconds, then builds and shows the icons.
	/// Closing clears the flag, fades the icons out at once, tweens from 1 to 0, then deactivates
	/// the manager.
	/// </summary>
	private void ToggleProfileImageManager()
	{
		_profileImageManager.SetActive(true);
		CreateProfileImageManagerPortraits();

		var floatTween = new FloatTween() { duration = .3f, startFloat = 1, targetFloat = 0 };

		if (_isProfilImageManagerOpen)
		{
			_isProfilImageManagerOpen = false;
			ToggleProfileImages();

			floatTween.AddOnFinishCallback(DisableProfileImageManager);
		}
		else
		{	
			_isProfilImageManagerOpen = true;
			floatTween.startFloat = 0;
			floatTween.targetFloat = 1;

			floatTween.AddOnFinishCallback(ToggleProfileImages);
		}

		floatTween.AddOnChangedCallback(SetChangeBG);
		floatTween.ignoreTimeScale = true;
		_floatTweenRunnerSpacing.StartTween(floatTween, null);
	}

	private void SetChangeBG( float value)
	{
		_profileImageManagerBG.transform.localScale = new Vector3(value, _profileImageManagerBG.transform.localScale.y, _profileImageManagerBG.transform.localScale.z);
	}

	/// <summary>
	/// Runs after the opening tween finishes, or straight away on closing. Icons are added only
	/// while the container has fewer children than there are sprites. With 3 sprites and an empty
	/// container, i = 0, 1 and 2 each add one, since childCount rises as each icon is parented.
	/// </summary>
	private void ToggleProfileImages()
	{ 
		if (_isProfilImageManagerOpen)
		{ 
			for (int i = 0; i < _portraits.Count; i++)
			{
				if (_portraits.Count > _profileImageContainer.childCount)
				{
					var image = Instantiate(_profileIconPrefab);
					image.GetComponent<Image>().sprite = _portraits[i];
					// Only the first icon created, matching portrait position 0, gets the dark
					// outline; ChangeProfileImage keeps the chosen portrait at position 0.
					if ( _profileImageContainer.childCount == 0)
					{
						var outline = image.AddComponent<Outline>();
						outline.effectColor = new Color(80 / 255f, 80 / 255f, 80 / 255f);
						outline.effectDistance = new Vector2(4, -4);
					}

					// image is declared per iteration, so each listener reads its own icon's
					// sprite name.
					image.GetComponent<Button>().onClick.AddListener(()=> { ChangeProfileImage(image.GetComponent<Image>().sprite.name);	});
					image.SetParent( _profileImageContainer );
					image.transform.localScale = new Vector3(1f, 1f, 1f);
				}

				FadeProfileImagesGrid(true);
			}
		}
		else
		{
			FadeProfileImagesGrid(false);
		}
	}

	/// <summary>
	/// Fading in sets icon colours to white directly and fades the scrollbar handle in over 0.3
	/// seconds. Fading out cross-fades icons and handle to alpha 0 over 0.05 seconds.
	/// </summary>
	private void FadeProfileImagesGrid(bool fadeIn)
	{ 
		if (fadeIn)
		{

			foreach (Transform image in _profileImageContainer)
				image.GetComponent<Image>().color = Color.white;

			_gridScrollbarHandle.GetComponent<Image>().CrossFadeAlpha(1, 0.3f, false);

		}
		else
		{
			foreach (Transform image in _profileImageContainer)
				image.GetComponent<Image>().CrossFadeAlpha(0, 0.050f, false);


			_gridScrollbarHandle.GetComponent<Image>().CrossFadeAlpha(0, 0.050f, false);
		}
	}

	private void DisableProfileImageManager()
	{
		_profileImageManager.SetActive(false);
	}

	/// <summary>
	/// Closes the picker. When the chosen name differs from the current sprite's name, it shows
	/// that portrait, notifies the profile application, moves the entry to position 0 in the
	/// person's data and refreshes every portrait of the person. Sprite names match entry text
	/// because sprites are loaded from Portraits/ plus that text.
	/// </summary>
	public void ChangeProfileImage(string imageName)
	{
		ToggleProfileImageManager();

		if (imageName != _portrait.sprite.name) {
			SetProfileImage(imageName);

			var person = Cosmos.GetInstance().GetPerson(_personCurrentlyShown);

			// Notify that portraed profile image changed
			ApplicationManager.Profile.NotifyPortraitChange(_personCurrentlyShown, imageName, person.DefaultPortraitRelationshipBookmark);

			var portraitData = person.GetData(Person.BaseData.Portrait);

			// Set active portrait to the position 0
			for (int i = 0; i < portraitData.Count; i++)
			{
				// Removing at i and inserting at 0 shifts the earlier entries along by one:
				// picking C in [A, B, C] gives [C, A, B].
				if (portraitData[i].Text == imageName)
				{
					// Swap element at 0 and current position
					var selectedPortraitEntry = portraitData[i];
					person.GetData(Person.BaseData.Portrait).RemoveAt(i);
					person.GetData(Person.BaseData.Portrait).Insert(0, selectedPortraitEntry);
				}
			}
			
			PortraitManager.GetInstance().UpdateAllPortraits(person.Id);
		}
			
	}
}
