using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class BotPlayer : NetworkBehaviour
{
    public Text PlayerName;
    public Image Avatar;
    public Image Fill;
    public bool IsPlaying;
    public long SeatID;
    public Seat seat;
    public long BotMoney;
    public SyncPlayerCompanyDetails companies = new SyncPlayerCompanyDetails();

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.RemoveAllListeners();
        GetComponent<Button>().onClick.AddListener(delegate { PlayerSharesDisplayBox.instance.DisplayBox(this); });
        Avatar.sprite = GameUIManager.singleton.Avatars[Random.Range(0, GameUIManager.singleton.Avatars.Count)];
        for (int i = 0; i < CompanyListHandler.singleton.ListOfCompany.Count; i++)
        {
            PlayerCompanyDetails details = new PlayerCompanyDetails(CompanyListHandler.singleton.ListOfCompany[i].Name, 0);
            companies.Add(details);
        }
        BotMoney = StockExchange.GameManager.singleton.StartingMoney;
    }

    // Update is called once per frame
    void Update()
    {
        // Play is started only once per turn because IsPlaying stays true until the seat changes
        // or PlayTurn finishes.
        if(SeatID == StockExchange.GameManager.singleton.CurrentPlayingSeat && !IsPlaying)
        {
            Play();
        }
        if(StockExchange.GameManager.singleton.CurrentPlayingSeat == SeatID)
        {
            // The bar shrinks as currentTime falls toward zero, assuming the timer counts down
            // from MaxTime. For example, 5 of 20 seconds left gives 0.25.
            Fill.fillAmount = StockExchange.GameManager.singleton.currentTime / StockExchange.GameManager.singleton.MaxTime;
            if (Fill.fillAmount < .25f)
            {
                Fill.color = Color.red;
            }
            else
            {
                Fill.color = Color.green;
            }
        }
        else
        {
            Fill.fillAmount = 0;
            // Clearing IsPlaying when it is not our seat lets the next turn for this seat trigger
            // Play again.
            IsPlaying = false;
        }
    }
    public void Play()
    {
        IsPlaying = true;
        // The integer overload of Random.Range excludes the maximum, so the delay is 3 to 6 whole
        // seconds.
        long TimeToWait = Random.Range(3, 7);
        // PlayTurn is invoked by name, so renaming that method silently stops the bot from acting.
        Invoke("PlayTurn", TimeToWait);
    }
    public void PlayTurn()
    {
        if (seat != null)
        {
            Company MaxCompany = null;
            long MaxCompanyValue = 0;
            Company MinCompany = null;
            long MinCompanyValue = 0;

            GetCompanyWithMaxValue(seat.CardsOnSeat, ref MaxCompanyValue, ref MaxCompany);
            GetCompanyWithMinValue(seat.CardsOnSeat, ref MinCompanyValue, ref MinCompany);

            // Strategy depends on the round: round 1 uses the card-based evaluation, round 2 picks
            // randomly, and round 3 only sells. In any other round nothing is played and the turn
            // is not passed here.
            if (StockExchange.GameManager.singleton.CurrentRound == 1)
            {
                StartCoroutine(SelfCardPlay(MaxCompany, MaxCompanyValue, MinCompany, MinCompanyValue));
            }
            else if (StockExchange.GameManager.singleton.CurrentRound == 2)
            {
                PlayRandom(MinCompany, MaxCompany);
            }
            else if (StockExchange.GameManager.singleton.CurrentRound == 3)
            {
                TrySelling(MinCompany);
            }
        }
        // This runs before the coroutine or the Invoke work completes, so IsPlaying no longer
        // guards against re-entry past this point.
        IsPlaying = false;

    }

    /// <summary>
    /// Buy Shares of a Company.
    /// </summary>
    /// <param name="Value"></param>
    /// <param name="company"></param>
    public void BuyShares(long Value, Company company)
    {
        if (company.CurrentValue > 0 && Value>0)
        {
            // The full cost is Value times the price, for example 500 shares at 12 gives 6000. If
            // the bot cannot afford it, it passes rather than buying fewer shares.
            if (BotMoney >= Value * company.CurrentValue)
            {
                PopManager.Instance.Pop(transform, 10, 1, $"Bought {Value}Shares of {company.Name}", Color.green);
                int index = -1;
                for (int i = 0; i < companies.Count; i++)
                {
                    if (companies[i].CompanyName == company.Name)
                    {
                        index = i;
                    }
                }
                // If the company name is not found, index stays -1 and this indexer throws.
                PlayerCompanyDetails Details = companies[index];
                Details.ShareValue += Value;
                companies[index] = Details;
                BotMoney -= (company.CurrentValue * Value);
                // Every successful trade ends the turn through the local player's PlayNext.
                StockExchange.GameManager.LocalPlayer.PlayNext();
            }
            else
            {
                PassTurn();
                return;
            }
        }
        else
        {
            PassTurn();
        }
    }
    /// <summary>
    /// Sell Shares of a Company.
    /// </summary>
    /// <param name="Value"></param>
    /// <param name="company"></param>
    public void SellShares(long Value, Company company)
    {
        if (company.CurrentValue > 0 && Value>0)
        {
            PopManager.Instance.Pop(transform, 10, 1, $"Sold {Value}Shares of {company.Name}", Color.red);
            int index = -1;
            for (int i = 0; i < companies.Count; i++)
            {
                if (companies[i].CompanyName == company.Name)
                {
                    index = i;
                }
            }
            PlayerCompanyDetails Details = companies[index];
            // There is no check against current holdings here; callers must limit Value to what is
            // owned.
            Details.ShareValue -= Value;
            companies[index] = Details;
            // Money is credited at the current price. For example, 1000 shares at 8 gives 8000.
            BotMoney += (company.CurrentValue * Value);
            StockExchange.GameManager.LocalPlayer.PlayNext();
        }
        else
        {
            PassTurn();
        }
    }

    public void PassTurn()
    {
        PopManager.Instance.Pop(transform, 10, 1, "Passed", Color.white);
        StockExchange.GameManager.LocalPlayer.PlayNext();
    }
    /// <summary>
    /// Get the company with max total value on a provided card.
    /// </summary>
    /// <param name="Cards"></param>
    /// <param name="Value"></param>
    /// <param name="company"></param>
    public void GetCompanyWithMaxValue(Seat.CardSList Cards, ref long Value, ref Company company)
    {
        List<PlayerCompanyDetails> PlayersCompanies = new List<PlayerCompanyDetails>();
        foreach (var item in companies)
        {
            PlayersCompanies.Add(new PlayerCompanyDetails(item.CompanyName, GetTotalCardValue(item, Cards)));
        }
        // PlayersCompanies[0] throws when the bot tracks no companies.
        long MaxValue = PlayersCompanies[0].ShareValue;
        for (int i = 0; i < PlayersCompanies.Count; i++)
        {
            if (PlayersCompanies[i].ShareValue > MaxValue)
            {
                MaxValue = PlayersCompanies[i].ShareValue;
            }
        }
        Value = MaxValue;
        foreach (var item in PlayersCompanies)
        {
            // On a tie, the last matching company in list order wins because each match overwrites
            // the earlier one.
            if (item.ShareValue == MaxValue)
            {
                company = CompanyListHandler.FindCompanyByName(item.CompanyName);
            }
        }

    }
    /// <summary>
    /// Gets the total value of a specific company on a specific list of cards .
    /// </summary>
    /// <param name="Details"></param>
    /// <param name="Cards"></param>
    /// <returns></returns>
    private long GetTotalCardValue(PlayerCompanyDetails Details, Seat.CardSList Cards)
    {
        long TotalValue = 0;
        foreach (Card item in Cards)
        {
            if (item.CompanyName == Details.CompanyName)
            {
                // A company's card value is the sum over matching cards. For example, cards of +5
                // and -2 for the same company give 3.
                TotalValue += item.CardValue;
            }
        }
        return TotalValue;
    }
    /// <summary>
    /// Get the Company With Minimum total value on a provided card.
    /// </summary>
    /// <param name="Cards"></param>
    /// <param name="Value"></param>
    /// <param name="company"></param>
    public void GetCompanyWithMinValue(Seat.CardSList Cards, ref long Value, ref Company company)
    {
        List<PlayerCompanyDetails> PlayersCompanies = new List<PlayerCompanyDetails>();
        foreach (var item in companies)
        {
            PlayersCompanies.Add(new PlayerCompanyDetails(item.CompanyName, GetTotalCardValue(item, Cards)));
        }
        long MinValue = PlayersCompanies[0].ShareValue;
        for (int i = 0; i < PlayersCompanies.Count; i++)
        {
            if (PlayersCompanies[i].ShareValue < MinValue)
            {
                MinValue = PlayersCompanies[i].ShareValue;
            }
        }
        Value = MinValue;
        foreach (var item in PlayersCompanies)
        {
            if (item.ShareValue == MinValue)
            {
                // Ties resolve to the last matching company, the same as in
                // GetCompanyWithMaxValue.
                company = CompanyListHandler.FindCompanyByName(item.CompanyName);
            }
        }
    }
    /// <summary>
    /// Check if Bot has shares of a company and returns the total number of shares in ref.
    /// </summary>
    /// <param name="company"></param>
    /// <param name="MaxSellValue"></param>
    /// <returns></returns>
    public bool CheckForShareValues(Company company, ref long MaxSellValue)
    {
        // FindCompanyIndex returns 0 when no name matches, so an unknown company reads the first
        // entry's holdings.
        MaxSellValue = companies[(int)FindCompanyIndex(company)].ShareValue;
        if (MaxSellValue > 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Check if Bot has shares of a company.
    /// </summary>
    /// <param name="company"></param>
    /// <returns></returns>
    public bool CheckForShareValues(Company company)
    {
        long MaxSellValue = companies[(int)FindCompanyIndex(company)].ShareValue;
        if (MaxSellValue > 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Base AI For Playing a self card. That takes all of the possible scenarios in mind and make an informed decision
    /// </summary>
    /// <param name="Maxcompany"></param>
    /// <param name="MaxCompValue"></param>
    /// <param name="Mincompany"></param>
    /// <param name="MinCompValue"></param>
    /// <returns></returns>
    public IEnumerator SelfCardPlay(Company Maxcompany, long MaxCompValue, Company Mincompany, long MinCompValue)
    {
        // This is the expected price rise from the cards held. For example, cards summing to 15
        // with a price of 10 give a buying profit of 5. Maxcompany is dereferenced before the null
        // check on Mincompany.
        long profitforbuying = MaxCompValue - Maxcompany.CurrentValue;
        if (Mincompany == null)
        {
            //Pass The Turn

            PassTurn();
            yield break;
        }
        // This is the expected price drop for the weakest company. For example, a price of 10 and
        // cards of -4 give 14.
        long profitforselling = Mincompany.CurrentValue - MinCompValue;


        long MaxsellValue = 0;

        bool WishesToSell = false;
        bool CanNeitherBuyNorSell = false;

        // Buying is preferred only when its expected gain beats selling strictly; ties go to
        // selling.
        if (profitforbuying > profitforselling)
        {
            WishesToSell = false;
            if (Maxcompany.CurrentValue > 0)
            {
                WishesToSell = false;
            }
            else
            {
                WishesToSell = true;
            }
        }
        else if (profitforselling >= profitforbuying)
        {
            WishesToSell = true;
            // MaxsellValue is filled with the whole holding, so any sale disposes of all shares in
            // that company.
            if (CheckForShareValues(Mincompany, ref MaxsellValue))
            {
                WishesToSell = true;
            }
            else
            {
                WishesToSell = false;
            }
        }
        else if (Maxcompany.CurrentValue <= 0 && CheckForShareValues(Mincompany) == false)
        {
            CanNeitherBuyNorSell = true;
        }
        else
        {
            //PASS
            PassTurn();
        }
        if (WishesToSell == true && CanNeitherBuyNorSell == false)
        {
            // Selling is skipped unless the weakest company's card total is negative, since no drop
            // is expected otherwise.
            if (MinCompValue < 0)
            {
                SellShares(MaxsellValue, Mincompany);
            }
            else
            {
                //PASS
                PassTurn();
            }
        }
        else if (WishesToSell == false && CanNeitherBuyNorSell == false)
        {
            //Buy Something
            if (profitforbuying >= 5 && profitforbuying < 10)
            {
                BuyShares(500, Maxcompany);
            }
            else if (profitforbuying >= 10 && profitforbuying < 15)
            {
                BuyShares(1000, Maxcompany);
            }
            else if (profitforbuying >= 15 && profitforbuying < 20)
            {
                BuyShares(1500, Maxcompany);
            }
            else if (profitforbuying >= 20 && profitforbuying < 30)
            {
                BuyShares(2000, Maxcompany);
            }
            else if (profitforbuying >= 30 && profitforbuying < 45)
            {
                BuyShares(4000, Maxcompany);
            }
            else if (profitforbuying >= 45)
            {
                BuyShares(5000, Maxcompany);
            }
            else
            {
                PassTurn();
                yield return null;
            }
        }
        else if (CanNeitherBuyNorSell)
        {
            //Pass
            PassTurn();
            yield return null;
        }
        else
        {
            //PASS
            PassTurn();
            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// A Not so smart approach to play on Normal Cards.
    /// </summary>
    /// <param name="Min"></param>
    /// <param name="Max"></param>
    public void PlayRandom(Company Min, Company Max)
    {
        // The integer range 0 to 10 makes values 5 to 10 (six of eleven) choose selling.
        long Decision = Random.Range(0, 11);

        if (Decision >= 5)
        {
            //If The decision is of needing to sell 
            //Sell if possible

            TrySelling(Min);
            return;
        }



        int[] SharesPossibilities = { 1000, 2000, 3000, 4000, 5000, 1500, 2500, 3500, 4500 };

        int SharesIndex = Random.Range(0, SharesPossibilities.Length);

        int CompanyIndex = Random.Range(0, CompanyListHandler.singleton.ListOfCompany.Count);

        // Random buys ignore the cards held and may pass inside BuyShares if unaffordable.
        BuyShares(SharesPossibilities[SharesIndex], CompanyListHandler.singleton.ListOfCompany[CompanyIndex]);
    }
    /// <summary>
    /// Check if Bot has nice cards for a specific company.
    /// </summary>
    /// <param name="CompanyName"></param>
    /// <returns></returns>
    public bool HasNiceCardsForCompany(string CompanyName)
    {
        long TotalValue = 0;
        foreach (var item in seat.CardsOnSeat)
        {
            if (item.CompanyName == CompanyName)
            {
                TotalValue += item.CardValue;
            }
        }
        // The threshold is strict: a total of exactly 5 is not counted as nice.
        if (TotalValue > 5)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Sells if possible else passes the turn.
    /// </summary>
    /// <param name="Mincompany"></param>
    public void TrySelling(Company Mincompany)
    {
        long Sell = 0;
        if (CheckForShareValues(Mincompany,ref Sell))
        {
            // CheckForShareValues already guarantees Sell is greater than 0, so the pass branch
            // only covers holding no shares.
            if (Sell>0)
            {
                //Sell
                SellShares(Sell, Mincompany);
            }
        }
        else
        {
            //PASS
            PassTurn();
        }
    }
    /// <summary>
    /// Find The Index of the company in the sync list.
    /// </summary>
    /// <param name="company"></param>
    /// <returns></returns>
    private long FindCompanyIndex(Company company)
    {
        int Index = 0;
        for (int i = 0; i < companies.Count; i++)
        {
            // Matching here ignores case, unlike BuyShares and SellShares, which compare names
            // exactly.
            if (companies[i].CompanyName.ToUpper() == company.Name.ToUpper())
            {
                Index = i;
            }
        }
        return Index;
    }
    /// <summary>
    /// Gets the Share Value Status of a company
    /// </summary>
    /// <param name="CompanyName"></param>
    /// <returns></returns>
    public long GetShareStatus(string CompanyName)
    {
        long Value = 0;
        foreach (var item in companies)
        {
            if (item.CompanyName == CompanyName)
            {
                // On duplicate names, the last entry's holding is returned; an unknown name
                // returns 0.
                Value = item.ShareValue;
            }
        }
        return Value;
    }
}
