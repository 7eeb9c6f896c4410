using System;

/// <summary>
/// The content of the settings file that DataSaver writes and reads.
/// </summary>
[Serializable]
public class SavedSettings
{
    public int AvatarIndex;
    public float GameMusic;
    public bool GameSound;
    public string GamingName;
    public bool IsFirstStartUp;
}
