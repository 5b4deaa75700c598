/*
 * A scene component holding prefabs and a sprite, reached through a static Instance that is looked
 * up once and then cached.
 */
using UnityEngine;

/// <summary>
/// Prefabs for update boxes, drop slots and podcast spectra.
/// </summary>
public class ContentImportPrefabsIgnorance : MonoBehaviour
{
    private static ContentImportPrefabsIgnorance _instance;

    public static ContentImportPrefabsIgnorance Instance
    {
        get
        {
            // Same as ContentImportPrefabs: it searches the scene again only while the cache is
            // null or destroyed.
            if (_instance == null)
            {
                _instance = FindObjectOfType<ContentImportPrefabsIgnorance>();
            }
            return _instance;
        }
    }

    public GameObject UpdateBoxPrefab;
    public GameObject InfluencerUpdateBoxPrefab;
    public GameObject SoundSpectrumVisualizer;
    public Sprite DropSlotLoadingCircle;
}
