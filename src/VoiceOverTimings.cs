/*
 * Looks up per-word voice-over timings for a call or podcast id. They come from a ScriptableObject
 * asset loaded lazily from Resources by the name "VoiceOverTimings".
 */
using System;
using UnityEngine;


/// <summary>
/// Wraps a float array so it can serve as a serializable dictionary value.
/// </summary>
[Serializable]
public class FloatArray
{
    [SerializeField]
    public float[] _values;

    public FloatArray(float[] values)
    {
        _values = values;
    }
}

[Serializable]
public class DictionaryStringFloatArray : SerializableDictionary<string, FloatArray>
{
}


[Serializable]
public class VoiceOverTimingsCollectionObject : ScriptableObject
{
    [SerializeField]
    public DictionaryStringFloatArray _timings;
}

public class VoiceOverTimings
{
    private const string OBJECT_PATH = @"Resources_Ignorance\Resources\";
    private const string OBJECT_NAME = "VoiceOverTimings";

    private static VoiceOverTimingsCollectionObject TimingsObject
    {
        get
        {
            // A missing asset leaves this null, so the load is retried on every access.
            if (_timingsObject == null)
            {
                LoadTimingsObject();
            }

            return _timingsObject;
        }
    }

    public static float GetTiming(string messageOrPodcastId, int word, out bool hasTiming)
    {
        if (TimingsObject == null)
        {
            hasTiming = false;
            return 0;
        }

        FloatArray floatArray;
        // A missing id and a word index past the end of the array both return 0 with hasTiming
        // false and log a warning.
        if (TimingsObject._timings.TryGetValue(messageOrPodcastId, out floatArray) && word < floatArray._values.Length)
        {
            hasTiming = true;
            return floatArray._values[word];
        }

        hasTiming = false;
        Debug.LogWarning("GetTiming: No timing for the " + word + "th word found in the call or podcast '" + messageOrPodcastId + "'.");
        return 0;
    }

    private static void LoadTimingsObject()
    {
        if (_timingsObject == null)
        {
            _timingsObject = Resources.Load<VoiceOverTimingsCollectionObject>(OBJECT_NAME);
        }
    }

    private static VoiceOverTimingsCollectionObject _timingsObject;
}
