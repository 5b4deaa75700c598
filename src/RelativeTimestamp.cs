using System;
using System.Globalization;
using TMPro;
using UnityEngine;

/// <summary>
/// A clock time inside a text that shows MinutesAgo minutes before a given time, written over the
/// characters StampStartIndex .. StampStartIndex + StampLength of TextField.
/// </summary>
public class RelativeTimestamp : MonoBehaviour
{
    public string Id;

    public int MinutesAgo;

    public int StampStartIndex;

    public int StampLength;

    public TextMeshProUGUI TextField;

    /// <summary>
    /// Same format as the game clock, e.g. "02:05 PM".
    /// </summary>
    public void UpdateTimeStampText(DateTime time)
    {
        string stamp = time.AddMinutes(-MinutesAgo).ToString("hh:mm tt", CultureInfo.GetCultureInfo("en-US"));
        TextField.text = TextField.text.Remove(StampStartIndex, StampLength).Insert(StampStartIndex, stamp);
        StampLength = stamp.Length;
    }
}
