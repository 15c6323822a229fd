/*
 * Turns a hex colour string without '#', RRGGBB, into an opaque Color.
 */
using System.Globalization;
using UnityEngine;

public static class UtilsColor
{
    public static Color GetColor(string hex)
    {
        byte Channel(int i) => byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber);
        return new Color32(Channel(0), Channel(1), Channel(2), 255);
    }
}
