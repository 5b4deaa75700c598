/*
 * Holds one person's identity strings and portrait sprites plus a profile of categorized text
 * entries, stored as one entry list per BaseData value. Every addition ends in AddData(BaseData,
 * DataEntry), which grows the storage, applies the category's rule and marks the category dirty.
 * Single-value categories replace their entry, and the others put new entries first. The string
 * overload, the list overload and MergePersons all call it. GetData hands out the stored lists
 * themselves, and the name and portrait getters read their first entry. Adding a name also asks
 * NameResolver to refresh texts for this person's id.
 */
using System;
using System.Text;
using UnityEngine;
using Orwell.Applications;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class Person {
    /// <summary>
    /// One profile fact with its text and drop text per language and a drag start and end index per
    /// language. RemoveData matches entries by updateStateId, which stays 0 for entries built from
    /// a plain string.
    /// </summary>
    [Serializable]
    public class DataEntry {
        public TextLocalized value;
        public TextLocalized DropTextLocalized;
        public TextIndexLocalized DragTextStartIndex;
        public TextIndexLocalized DragTextEndIndex;
        public long updateStateId;
        public bool IsInfluencerUpload;

        public string Text {
            get {
                // value is read without a null check, unlike the drop text below, which falls back
                // to an empty string.
                return value.GetText();
            }
        }
        public string GetUpdateDropText {
            get {
                if (DropTextLocalized == null) {
                    return string.Empty;
                }
                return DropTextLocalized.GetText();
            }
        }
        /// <summary>
        /// WasSeen is a property, so Unity's serializer does not store it and it is false again
        /// after loading.
        /// </summary>
        public bool WasSeen { get; set; }
    }

    [Serializable]
    public class DataEntryList {
        [SerializeField]
        public List<DataEntry> _entries;

        /// <summary>
        /// Returns the live list, so changes made through it change the person's data directly.
        /// </summary>
        public List<DataEntry> Entries {
            get {
                return _entries;
            }
        }

        public DataEntryList() {
            _entries = new List<DataEntry>();
        }
    }

    /// <summary>
    /// Each value's integer is its slot in _baseData: 14 values give slots 0 to 13, with Empty at 0
    /// and Contacts at 13. Reordering the values changes which stored list belongs to which
    /// category.
    /// </summary>
    public enum BaseData {
        Empty,
        Name,
        Portrait,
        DateOfBirth,
        Occupation,
        Residence,
        Relationship,
        Appearance,
        Background,
        PersonalityAttitude,
        Activities,
        Aliases,
        Communication,
        Contacts,
    }

    /// <summary>
    /// Shared by all persons and created by the first GenerateFileNumber call.
    /// </summary>
    private static System.Random _random;
    [SerializeField]
    private string _realName;
    [SerializeField]
    private string _id;
    [SerializeField]
    private string _fileNumber;
    [SerializeField]
    private string _displayName;
    [SerializeField]
    private string _defaultChatName;
    [SerializeField]
    private string _defaultChatImageId;
    [SerializeField]
    private string _defaultTelephoneName;
    [SerializeField]
    private string _defaultTelephoneImageId;
    [SerializeField]
    private string _defaultMailName;
    [SerializeField]
    private string _defaultMailImageId;
    [SerializeField]
    private Sprite _defaultPortraitPath;
    [SerializeField]
    private Sprite _defaultPortraitRelationshipBookmark;

    private bool _isUnlocked;

    /// <summary>
    /// Indexed by (int)BaseData. It may be null or shorter than the enum until the first AddData,
    /// and a slot stays null until its category receives data.
    /// </summary>
    [SerializeField]
    private DataEntryList[] _baseData;
    /// <summary>
    /// Not serialized, so it is null after loading until AddData or RemoveData sizes it to match
    /// _baseData. This class only ever sets flags to true.
    /// </summary>
    private bool[] _categoryIsDirty;

    private bool _wasViewedInProfiler;
    /// <summary>
    /// Starts at 0.05 and changes only through AddSuspisionValue, which adds without any bound. It
    /// is not serialized.
    /// </summary>
    private float _suspicionLevel = 0.05f;
    private bool _isTarget;
    [SerializeField]
    private bool _isFemale;

    public string RealName {
        get {
            return _realName;
        }
    }

    public string Id {
        get {
            return _id;
        }
    }

    public string FileNumber {
        get {
            return _fileNumber;
        }
    }

    public string DisplayName {
        get {
            return _displayName;
        }
        set {
            _displayName = value;
        }
    }

    public string DefaultChatName {
        get {
            return _defaultChatName;
        }
    }
    public string DefaultChatImageId {
        get {
            return _defaultChatImageId;
        }
    }

    public string DefaultTelephoneName {
        get {
            return _defaultTelephoneName;
        }
    }
    public string DefaultTelephoneImageId {
        get {
            return _defaultTelephoneImageId;
        }
    }

    public string DefaultMailName {
        get {
            return _defaultMailName;
        }
    }

    public string DefaultMailImageId {
        get {
            return _defaultMailImageId;
        }
    }

    public Sprite DefaultPortraitPath {
        get {
            return _defaultPortraitPath;
        }
        set {
            _defaultPortraitPath = value;
        }
    }

    public Sprite DefaultPortraitRelationshipBookmark {
        get {
            return _defaultPortraitRelationshipBookmark;
        }
        set {
            _defaultPortraitRelationshipBookmark = value;
        }
    }

    public bool IsUnlocked {
        get {
            return _isUnlocked;
        }
        set {
            _isUnlocked = value;
        }
    }

    public bool[] CategoryIsDirty {
        get {
            return _categoryIsDirty;
        }
    }

    public float SuspicionLevel {
        get {
            return _suspicionLevel;
        }
    }

    public bool WasViewedInProfiler {
        get {
            return _wasViewedInProfiler;
        }
        set {
            _wasViewedInProfiler = value;
        }
    }

    public bool IsTarget {
        get {
            return _isTarget;
        }
        set {
            _isTarget = value;
        }
    }

    public bool IsFemale {
        get {
            return _isFemale;
        }
    }

    public Person(string realName, string id, string displayName, string defaultChatName, string defaultChatImageId,
        string defaultTelephoneName, string defaultTelephoneImageId, string defaultMailName,
        string defaultMailImageId, bool isFemale) {
        _realName = realName;
        _id = id;
        _fileNumber = UIProfileSlot.GetOrwellId(id);
        _displayName = displayName;
        _defaultChatName = defaultChatName;
        _defaultChatImageId = defaultChatImageId;
        _defaultTelephoneName = defaultTelephoneName;
        _defaultTelephoneImageId = defaultTelephoneImageId;
        _defaultMailName = defaultMailName;
        _defaultMailImageId = defaultMailImageId;
        _isFemale = isFemale;
    }

    /// <summary>
    /// Builds three random digits, a dash, two digits, a dash and three digits, for example
    /// 042-71-938. Each digit comes from Next(0, 10), so it is 0 to 9.
    /// </summary>
    public static string GenerateFileNumber() {
        if (_random == null) {
            _random = new System.Random();
        }
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append(_random.Next(0, 10));
        stringBuilder.Append(_random.Next(0, 10));
        stringBuilder.Append(_random.Next(0, 10));
        stringBuilder.Append("-");
        stringBuilder.Append(_random.Next(0, 10));
        stringBuilder.Append(_random.Next(0, 10));
        stringBuilder.Append("-");
        stringBuilder.Append(_random.Next(0, 10));
        stringBuilder.Append(_random.Next(0, 10));
        stringBuilder.Append(_random.Next(0, 10));
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Wraps one string as an entry: the same text in English and German, and a drag range of 0 to
    /// 0 in both. The drop text is set only in English, with the German drop text empty, and
    /// updateStateId stays 0.
    /// </summary>
    public void AddData(BaseData field, string data) {
        TextLocalized valueLocalized = new TextLocalized();
        valueLocalized.SetText(GameLanguage.Type.En, data);
        valueLocalized.SetText(GameLanguage.Type.De, data);

        TextIndexLocalized dragTextStartIndex = new TextIndexLocalized();
        dragTextStartIndex.SetTextIndex(GameLanguage.Type.En, 0);
        dragTextStartIndex.SetTextIndex(GameLanguage.Type.De, 0);

        TextIndexLocalized dragTextEndIndex = new TextIndexLocalized();
        dragTextEndIndex.SetTextIndex(GameLanguage.Type.En, 0);
        dragTextEndIndex.SetTextIndex(GameLanguage.Type.De, 0);

        TextLocalized dropTextLocalized = new TextLocalized();
        dropTextLocalized.SetText(GameLanguage.Type.En, data);
        dropTextLocalized.SetText(GameLanguage.Type.De, string.Empty);

        DataEntry entry = new DataEntry {
            value = valueLocalized,
            DropTextLocalized = dropTextLocalized,
            DragTextStartIndex = dragTextStartIndex,
            DragTextEndIndex = dragTextEndIndex
        };

        AddData(field, entry);
    }

    /// <summary>
    /// A null list is ignored. Entries go through one by one in list order, so in a category that
    /// inserts at the front they end up reversed: adding [A, B, C] to [X] gives [C, B, A, X].
    /// </summary>
    private void AddData(BaseData field, List<DataEntry> data) {
        if (data == null) {
            return;
        }
        for (int i = 0; i < data.Count; i++) {
            AddData(field, data[i]);
        }
    }

    public void AddData(BaseData field, DataEntry data) {

        // The arrays are created lazily on the first add, or extended, with one slot per BaseData value.
        int length = Enum.GetNames(typeof(BaseData)).Length;
        // Example: a 10-slot array is grown to 14, keeping the first 10 lists and leaving the new
        // slots null.
        if (_baseData == null || _baseData.Length < length) {
            Array.Resize(ref _baseData, length);
        }
        if (_categoryIsDirty == null || _categoryIsDirty.Length < _baseData.Length) {
            Array.Resize(ref _categoryIsDirty, _baseData.Length);
        }

        int index = (int)field;
        if (_baseData[index] == null) {
            _baseData[index] = new DataEntryList();
        }

        // Name, DateOfBirth, Occupation, Residence and Relationship hold one current value. An
        // empty list gets the entry appended, a one-entry list has it replaced, and a list with
        // two or more entries gets it appended. Through this method alone they therefore hold at
        // most one entry.
        switch (field) {
            case BaseData.Name:
            case BaseData.DateOfBirth:
            case BaseData.Occupation:
            case BaseData.Residence:
            case BaseData.Relationship:
                if (_baseData[index].Entries.Count == 1) {
                    _baseData[index].Entries[0] = data;
                } else {
                    _baseData[index].Entries.Add(data);
                }

                break;

            // Other categories keep the newest entry first, so GetPortrait, which reads index 0,
            // returns the latest portrait.
            default:
                _baseData[index].Entries.Insert(0, data);
                break;

        }

        if (field == BaseData.Name) {
            // Runs after the list is updated so the resolver sees the new name.
            NameResolver.Instance.UpdateNameTexts(this.Id);
        }

        _categoryIsDirty[index] = true;
    }

    /// <summary>
    /// Removes every entry in the category whose updateStateId matches, so passing 0 also removes
    /// all entries added from plain strings. The category is marked dirty even when nothing
    /// matched.
    /// </summary>
    public void RemoveData(BaseData field, long updateStateId) {
        int index = (int)field;

        if (_baseData == null || _baseData.Length == 0) {
            return;
        }

        if (_baseData[index] == null) {
            return;
        }

        _baseData[index].Entries.RemoveAll(x => x.updateStateId == updateStateId);

        if (_categoryIsDirty == null || _categoryIsDirty.Length < _baseData.Length) {
            Array.Resize(ref _categoryIsDirty, _baseData.Length);
        }
        _categoryIsDirty[index] = true;
    }

    public List<DataEntry> GetData(BaseData field) {
        if (_baseData == null) {
            return null;
        }
        int index = (int) field;
        if (_baseData.Count() <= index) {
            return null;
        }

        if (_baseData[index] == null) {
            return null;
        }

        return _baseData[index].Entries;
    }

    public string GetNameData() {
        var result = GetData(BaseData.Name);
        if (result == null) {
            return null;
        }
        if (result.Count == 0) {
            return null;
        }
        return result[0].Text;
    }

    /// <summary>
    /// DisplayName wins whenever it is non-empty. Otherwise the first Name entry is used, or null
    /// if there is none.
    /// </summary>
    public string GetKnownName() {
        if (!String.IsNullOrEmpty(DisplayName)) {
            return DisplayName;
        }
        return GetNameData();
    }

    public string GetPortrait() {
        var result = GetData(BaseData.Portrait);
        if (result == null) {
            return null;
        }
        if (result.Count == 0) {
            return null;
        }
        return result[0].Text;
    }

    public void AddSuspisionValue(float value) {
        _suspicionLevel += value;
    }

    public void OpenProfile() {
        ApplicationManager.Profile.OpenProfile(this);
    }

    /// <summary>
    /// Copies profile data from originPerson into this person without changing originPerson. The
    /// DataEntry objects are shared, not copied, so a later change to one shows in both persons.
    /// Name and Portrait are not copied.
    /// </summary>
    public void MergePersons(Person originPerson) {
        if (originPerson == null) {
            Debug.LogErrorFormat("Trying to merge person '{0}' into '{1}' failed: originPerson or targetPerson not found within Cosmos.", null, this.Id);
            return;
        }

        // Multi-entry categories take all of the origin's entries, put at the front in reverse
        // order as AddData with a list does. Missing categories are skipped.
        AddData(BaseData.Appearance, originPerson.GetData(BaseData.Appearance));
        AddData(BaseData.Background, originPerson.GetData(BaseData.Background));
        AddData(BaseData.PersonalityAttitude, originPerson.GetData(BaseData.PersonalityAttitude));
        AddData(BaseData.Activities, originPerson.GetData(BaseData.Activities));
        AddData(BaseData.Aliases, originPerson.GetData(BaseData.Aliases));
        AddData(BaseData.Communication, originPerson.GetData(BaseData.Communication));
        AddData(BaseData.Contacts, originPerson.GetData(BaseData.Contacts));

        // Single-value categories take only the origin's first entry, which replaces this person's
        // current one. An empty or missing origin category leaves this person's value as it is.
        List<DataEntry> birthDay = originPerson.GetData(BaseData.DateOfBirth);
        if (birthDay != null && birthDay.Count > 0) {
            AddData(BaseData.DateOfBirth, birthDay[0]);
        }

        List<DataEntry> occupation = originPerson.GetData(BaseData.Occupation);
        if (occupation != null && occupation.Count > 0) {
            AddData(BaseData.Occupation, occupation[0]);
        }

        List<DataEntry> residence = originPerson.GetData(BaseData.Residence);
        if (residence != null && residence.Count > 0) {
            AddData(BaseData.Residence, residence[0]);
        }

        List<DataEntry> relationship = originPerson.GetData(BaseData.Relationship);
        if (relationship != null && relationship.Count > 0) {
            AddData(BaseData.Relationship, relationship[0]);
        }

    }
}
