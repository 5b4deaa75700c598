/*
 * A scene component that holds prefabs and ColorBlocks set in the inspector and grouped there by
 * the Header attributes. Instance finds it by a scene search on first use and caches it in a
 * static field, so the search runs once. It runs again if the cached object has been destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Prefabs and colours for imported texts, chunk boxes, chunk windows and objective entries.
/// </summary>
public class ContentImportPrefabs : MonoBehaviour
{
    /// <summary>
    /// Unity's overloaded null check treats a destroyed component as null, so after a scene change
    /// the getter searches again instead of returning the stale object.
    /// </summary>
    private static ContentImportPrefabs _instance;

    public static ContentImportPrefabs Instance
    {
        get
        {
            // If no such component exists, the search returns null and Instance returns null too;
            // the next call searches again.
            if (_instance == null)
            {
                // Finds only active objects; if several exist, any one of them may be returned.
                _instance = FindObjectOfType<ContentImportPrefabs>();
            }
            return _instance;
        }
    }

    [Header("Import")]
    public GameObject _dummyElementContainer;
    public GameObject _dummyTextTMPImportPrefab;
    public GameObject _dummyImagePrefab;
    public GameObject _newObjectiveIngameMenuEntry;
    public GameObject _completedObjectiveIngameMenuEntry;

    [Header("Chunk boxes")]
    public GameObject _chunkBoxNormal;
    public GameObject _chunkBoxConflicting;
    /// <summary>
    /// Each block starts from Unity's default block rather than an all-zero struct. A block left
    /// untouched in the inspector still has visible colours and a colour multiplier of one.
    /// </summary>
    public ColorBlock ChunkColorNormal = ColorBlock.defaultColorBlock;
    public ColorBlock ChunkColorNormalEnding = ColorBlock.defaultColorBlock;
    public ColorBlock ChunkColorInserted = ColorBlock.defaultColorBlock;
    public ColorBlock ChunkColorIgnored = ColorBlock.defaultColorBlock;
    public ColorBlock ChunkColorConflicted = ColorBlock.defaultColorBlock;

    [Header("Chunk window")]
    public Sprite _chunkWindowOutlineFlipped;
    public GameObject _headerProfileUpdate;
    public GameObject _headerConflictingProfileUpdate;
    public GameObject _headerDataDisabled;
    public GameObject _headerDataExpired;
    public GameObject _headerDataInvalid;
    public GameObject _headerDataSubmitted;
    public GameObject _nameRow;
    public GameObject _nameRowSmall;
    public GameObject _nameRowConflicting;
    public GameObject _nameRowDataDisabled;
    public GameObject _nameRowDisabledOrConflictingSmall;
    public GameObject _dataColumn;
    public GameObject _dataRow;
    public GameObject _dataRowSmall;
    public GameObject _dataRowConflicting;
    public GameObject _dataRowConflictingSmall;
    public GameObject _dataRowDisabled;
    public GameObject _dataRowDisabledSmall;
    public GameObject _dataRowSubmittedSmall;
    public GameObject _newSidePersonProfileLabelRow;
    public GameObject _newSidePersonProfileLabelRowConflictingOrDisabled;
    public GameObject _enableButtonRow;
    public GameObject _disableButtonRow;
    public GameObject _disableButtonConflictingRow;
    public GameObject _footerHorizontalLine;
    public GameObject _verticalLinePersonSeperator;
    public GameObject _verticalLinePersonSeperatorProfileUpdate;
    public GameObject _conflictFooterRow;
    public GameObject _formerConflictFooterRow;
    public GameObject _unknownConflictFooterRow;
    public GameObject _unknownConflictAlreadySolvedFooterRow;
    public GameObject _morePreciseDataFooter;
}
