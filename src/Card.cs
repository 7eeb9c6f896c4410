/*
 * Creates random cards: GenerateRandom returns a new Card that is either special, named from the
 * special card list, or standard, tied to a random company with a value from the selected tier's
 * range.
 */
using UnityEngine;
using UnityEngine.Networking;

[System.Serializable]
public struct Card
{
    public string CompanyName;
    public long CardValue;
    public cardtype Type;
    public string SpecialCard;

    void Start()
    {
        
    }

    void Update()
    {
        
    }
    public Card GenerateRandom()
    {
        int CompanyPos = Random.Range(0, CompanyListHandler.singleton.ListOfCompany.Count);
        int[] CardValues = TierManager.GetCardValuesRange(StockExchange.GameManager.singleton.SelectedTier);
        int CardPos = Random.Range(0, CardValues.Length);

        int val = CardValues[CardPos];

        Card card = new Card();

        int SpecialChance = Random.Range(0, 50);

        // A drawn zero becomes 1, so standard cards never carry zero.
        if(val == 0)
        {
            val = 1;
        }

        // SpecialChance runs 0 to 49, so only 48 or 49 make a special card, 2 chances in 50.
        if(SpecialChance > 47)
        {
            card.Type = cardtype.special;
            card.SpecialCard = SpecialCardList.instance.SelectOne().Name;
        }
        else 
        {
            card.Type = cardtype.standard;
            card.CompanyName = CompanyListHandler.singleton.ListOfCompany[CompanyPos].Name;
            card.CardValue = val;
        }

        return card;
    }
}
