/*
 * Formats a Color32 as a six-digit uppercase hex string and drops alpha.
 */
using UnityEngine;

public class ColorExtension
{
    public static string ColorToHex(Color32 color)
    {
        string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
        return hex;
    }
}
