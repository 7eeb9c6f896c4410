using StockExchange;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One card on the game screen, showing the card at the same place on the local player's seat. A click on an
/// unused special card opens the company selection box.
/// </summary>
public class VisualCard : MonoBehaviour
{
    public Text ValueText;
    public Text CompanyName;
    public Image CompanyLogo;
    public Image InnerBorder;

    void Start()
    {
        GetComponent<Button>().onClick.RemoveAllListeners();
        GetComponent<Button>().onClick.AddListener(() =>
        {
            Card card = GameManager.LocalPlayer.seat.CardsOnSeat[VisualCardList.singleton.VisualCardsList.IndexOf(this)];
            if (card.Type == cardtype.special)
                GameUIManager.singleton.OpenSelectionBox(card.SpecialCard, this);
        });
    }

    /// <summary>
    /// A new deal can be played again.
    /// </summary>
    public void OnCardsGenerated()
    {
        GetComponent<Button>().interactable = true;
    }

    public void SetUsed()
    {
        GetComponent<Button>().interactable = false;
    }
}
