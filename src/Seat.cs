using StockExchange;
using UnityEngine.Networking;

/// <summary>
/// A place at the table: the cards dealt to it, who sits there and whether it plays in this bargain period.
/// </summary>
public class Seat : NetworkBehaviour
{
    public CardSList CardsOnSeat = new CardSList();
    [SyncVar]
    public bool CanPlay;
    [SyncVar]
    public bool IsOccupied;
    public Player AssignedPlayer;

    /// <summary>
    /// A seat taken while a game runs waits for the next bargain period before it can play.
    /// </summary>
    public void OccupieSeat()
    {
        IsOccupied = true;
        CanPlay = !GameManager.singleton.HasGameStarted;
    }

    public class CardSList : SyncListStruct<Card>
    {
    }
}
