using UnityEngine.Networking;

/// <summary>
/// The shares a player holds: one entry per company, at 0 from the start.
/// </summary>
public class PlayerShares : NetworkBehaviour
{
    public SyncPlayerCompanyDetails playerDetails = new SyncPlayerCompanyDetails();

    void Start()
    {
        foreach (Company company in CompanyListHandler.singleton.ListOfCompany)
            playerDetails.Add(new PlayerCompanyDetails(company.Name, 0));
    }

    public long GetShareStatus(string CompanyName)
    {
        long Value = 0;
        foreach (PlayerCompanyDetails details in playerDetails)
        {
            if (details.CompanyName == CompanyName)
                Value = details.ShareValue;
        }
        return Value;
    }

    /// <summary>
    /// Adds Value to the holding; a sale passes a negative Value.
    /// </summary>
    [Command]
    public void CmdUpdateShareQuantity(string CompanyName, long Value)
    {
        for (int i = 0; i < playerDetails.Count; i++)
        {
            if (playerDetails[i].CompanyName == CompanyName)
            {
                PlayerCompanyDetails details = playerDetails[i];
                details.AddShareValue(Value);
                playerDetails[i] = details;
            }
        }
    }
}
