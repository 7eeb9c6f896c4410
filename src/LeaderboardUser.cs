/// <summary>
/// A leaderboard row's data: a player's name and XP.
/// </summary>
public class LeaderboardUser
{
    public string Playername;
    public long PlayerXp;

    public LeaderboardUser(string Playername, long PlayerXp)
    {
        this.Playername = Playername;
        this.PlayerXp = PlayerXp;
    }
}
