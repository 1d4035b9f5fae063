/*
 * Stores a world's id, display name and color, parsed from a hex string whose first six characters
 * are red, green and blue pairs.
 */
using UnityEngine;

public class WorldData
{
    public int worldId;
    public string worldName;
    public Color32 worldColor;

    public WorldData(int worldId, string worldName, string worldColor)
    {
        this.worldId = worldId;
        this.worldName = worldName;
        this.worldColor = StringToColor(worldColor);
    }

    Color32 StringToColor(string color)
    {
        // For example, "FF8000" gives red 255, green 128 and blue 0 with full alpha. A string
        // shorter than six characters, or one with non-hex digits, throws.
        byte red = byte.Parse(color.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte green = byte.Parse(color.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte blue = byte.Parse(color.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);

        return new Color32(red, green, blue, 255);
    }
}
