/*
 * Plain serializable containers that JsonUtility maps to and from JSON by matching public field
 * names to JSON keys. MainJson nests AllPlayListGroup lists, and each of those nests
 * CurrentPlayListGroup key events. PostSoundListJson wraps named lists of entries in a
 * code/data/message envelope. SoundListJson lists sounds by type, and UserKeyRecord holds timed
 * key presses.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// System.Serializable is what lets JsonUtility include these classes when they sit inside lists of
/// other classes.
/// </summary>
[System.Serializable]
public class MainJson
{
    
    public string SoundId;
    public string Name;
    public int BeatRate;
    public List<AllPlayListGroup> AllPlayList;
}

[System.Serializable]
public class AllPlayListGroup
{
    public int CurrentType;
    public List<CurrentPlayListGroup> CurrentPlayList;
}

[System.Serializable]
public class CurrentPlayListGroup
{
    public string HandType;
    public int DelaySound;
    public int Volume;
    public int PianoNum;
}

[System.Serializable]
public class PostSoundListJson
{
    public int code;
    public List<PostCurrentListType> data;
    public string message;
}

[System.Serializable]
public class PostCurrentListType
{
    
    public string name;
    public List<PostCurrentListPlay> list;
}

[System.Serializable]
public class PostCurrentListPlay
{
    
    public int id; 
    public string name;
    public string duration;
    public string url;
}

[System.Serializable]
public class SoundListJson
{
    public string SoundType;
    public List<AllSoundListGroup> SoundList;
}

[System.Serializable]
public class AllSoundListGroup
{
    public string SoundId;
    public string SoundName;
    public string SoundTime;
}

[System.Serializable]
public class UserKeyRecord
{
    public string SoundName;
    public string SecondPercent;
    public List<AllKeyDownListGroup> AllPlayList;
}

[System.Serializable]
public class AllKeyDownListGroup
{
    public int CurrentSecond;
    public int PianoNum;
}
