/*
 * Wraps the progress list in an object so that JsonUtility, which cannot serialize a bare list,
 * can write and read it.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class LvlStatusListSerializable
{
    public List<LevelProgress> LevelsCompleted = new List<LevelProgress>();

    public LvlStatusListSerializable(List<LevelProgress> serializeList)
    {
        LevelsCompleted = serializeList;
    }
}
