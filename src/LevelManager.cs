/*
 * Holds the list of levels and remembers which one is current. Start fills the list by parsing the
 * levelDescriptor text asset with fastJSON into LevelInfo objects, replacing any table set in the
 * inspector. Other states read and change these shared LevelInfo objects, such as their isLocked
 * and isCompleted flags, directly.
 */
using System.Collections.Generic;
using UnityEngine;
using fastJSON;


[System.Serializable]
public class LevelInfo
{
    public string name;
    public bool isCompleted = false;
    public int startScore = 25;
    public int twoStarPartCount = 2;
    public int threeStarPartCount = 1;

    public bool isLocked = true;
}

public class LevelManager : MonoBehaviour
{
    public TextAsset levelDescriptor;
    public List<LevelInfo> levelTable = new List<LevelInfo>();

    private LevelInfo mCurrentLevel;

    // Use this for initialization
    void Start()
    {
        if (levelDescriptor != null)
        {
            levelTable.Clear();
            levelTable = JSON.Instance.ToObject<List<LevelInfo>>(levelDescriptor.text);
        }
        else
        {
            throw new System.Exception("Missing levelDescriptor");
        }
    }
    
    public LevelInfo GetCurrentLevel()
    {
        return mCurrentLevel;
    }
    
    public void SetCurrentLevel(LevelInfo current_level)
    {
        mCurrentLevel = current_level;
    }
}
