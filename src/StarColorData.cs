using System;
using UnityEngine;

/// <summary>
/// Win panel colours for one star count.
/// </summary>
[Serializable]
public struct StarColorData
{
    public int stars;
    public Color holeColor;
    public Color shadowColor;
}
