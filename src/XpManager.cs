/// <summary>
/// The player's XP, kept by DataSaver.
/// </summary>
public static class XpManager
{
    public delegate void XpChanged();

    public static XpChanged OnXpChanged;

    static long Xp;
    static bool Loaded;

    /// <summary>
    /// The saved XP is read once, on first use.
    /// </summary>
    public static long GetXp()
    {
        if (!Loaded)
        {
            Xp = DataSaver.GetSavedXp();
            Loaded = true;
        }
        return Xp;
    }

    public static void AddXp(long Amount, bool Save)
    {
        Xp = GetXp() + Amount;
        if (Save)
            DataSaver.SaveXp();
        if (OnXpChanged != null)
            OnXpChanged();
    }
}
