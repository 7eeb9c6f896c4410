/*
 * Plays a single-player game through the text commands a user would give (click, type, wait, key)
 * and checks the game state and the UI text found by object path. Most tests begin with Started(),
 * so the player sits in seat 1 with 200000 money, Steel at a price of 40 is the selected company,
 * and each Add or Subtract moves the amount by 500. To reach a case quickly, tests also set state
 * directly, such as holdings, company values, the playing seat or the round, and then call the
 * game's own methods. Amounts in the text are thousands with two decimals, so 40000 reads
 * "40.00K".
 */
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : GameTest
{
    /// <summary>
    /// Company names in list order, used to build the expected bot holdings text.
    /// </summary>
    static string[] Names => CompanyListHandler.singleton.ListOfCompany.Select(c => c.Name).ToArray();

    /// <summary>
    /// Steps 0.1 s of game time at a time, at most 600 steps (60 s), until seat 1 plays again; if
    /// that never happens it returns quietly and leaves the next assertion to fail.
    /// </summary>
    static void WaitForMyTurn()
    {
        for (int i = 0; i < 600 && Manager.CurrentPlayingSeat != 1; i++)
            Do("wait 0.1");
    }

    [Fact]
    public void StartGameSeatsBotsDealsTheCardsAndStartsRoundOneOnce()
    {
        Started();
        Assert.Equal(4, Find<BotPlayer>("Seat4/Bot").SeatID);
        // Every seat, bots included, holds five cards after the deal.
        Assert.All(Manager.Seats, seat => Assert.Equal(5, seat.CardsOnSeat.Count));
        Card first = Me.seat.CardsOnSeat[0];
        // The first card's name shows its company for a standard card and the special card's name
        // otherwise.
        Assert.Equal(first.Type == cardtype.standard ? first.CompanyName : first.SpecialCard, TextAt("Card1/Name"));
        Assert.Equal("ROUND 1", TextAt("GameUI/Round"));
        Assert.Equal(1, Manager.CurrentPlayingSeat);
        Assert.True(Find<Button>("GameUI/Play").interactable);
        // A second StartGame click must change nothing: the first card stays the same and no
        // second bot (a "#2" path) appears in seat 2.
        Do("click StartGame");
        Assert.Equal(first, Me.seat.CardsOnSeat[0]);
        Assert.False(Shown("Seat2/Bot#2"));
    }

    [Fact]
    public void NextAndPreviousWrapAroundTheCompanies()
    {
        Started();
        Assert.Equal("Steel", TextAt("GameUI/CompanyName"));
        Assert.Equal("Steel logo", Find<Image>("GameUI/CompanyLogo").sprite.name);
        // Previous from Steel wraps to Telecom, so Steel is first in the list and Telecom last;
        // Add then Next comes back to Steel with the amount kept, 500 × 40 = 20000 payable.
        Do("click Previous");
        Assert.Equal("Telecom", TextAt("GameUI/CompanyName"));
        Assert.Equal("Telecom logo", Find<Image>("GameUI/CompanyLogo").sprite.name);
        Do("click Add", "click Next");
        Assert.Equal("Steel", TextAt("GameUI/CompanyName"));
        Assert.Equal("Amount Payable 20.00K", TextAt("AmountPayable"));
    }

    [Fact]
    public void AmountButtonsAndTypingSetTheSignColourAndCost()
    {
        Started();
        // Two Adds give +1000 in green, 1000 × 40 = 40000 payable; three Subtracts then give -500
        // in red, 500 × 40 = 20000 receivable; typing 700 keeps the minus sign, so the amount is
        // -700 and 700 × 40 = 28000 receivable.
        Do("click Add", "click Add");
        Assert.Equal("+1000", TextAt("Amount/Text"));
        Assert.Equal(Color.green, Find<Text>("Amount/Text").color);
        Assert.Equal("Amount Payable 40.00K", TextAt("AmountPayable"));
        Do("click Subtract", "click Subtract", "click Subtract");
        Assert.Equal(Color.red, Find<Text>("Amount/Text").color);
        Assert.Equal("Amount Receivable 20.00K", TextAt("AmountPayable"));
        Do("type Amount 700");
        Assert.Equal("-700", TextAt("Amount/Text"));
        Assert.Equal(-700, GameUIManager.singleton.NewAmount);
        Assert.Equal("Amount Receivable 28.00K", TextAt("AmountPayable"));
    }

    [Fact]
    public void BuyingPaysForTheSharesRecordsThemAndPassesTheTurn()
    {
        Started();
        // Buying 1000 at 40 costs 40000, leaving 160000, and hands the turn to seat 2, which
        // disables Play for the player.
        Do("click Add", "click Add", "click Play");
        Assert.Equal(160000, Me.Money);
        Assert.Equal(1000, Me.Shares.GetShareStatus("Steel"));
        Assert.Equal("Bought 1000 Shares of Steel", TextAt("Popups/Popup"));
        Assert.Equal(2, Manager.CurrentPlayingSeat);
        Assert.False(Find<Button>("GameUI/Play").interactable);
        Do("click OpenStatement");
        // The statement's first row records the buy: price 40, quantity 1000, no credit and a
        // 40000 debit shown in red.
        Assert.Equal(new[] { "1", "Steel", "40", "1000", "0.00", "40.00K" }, new[] { "SrNo", "Company", "Price", "Quantity", "Credit", "Debit" }.Select(n => TextAt("Rows/Row/" + n)));
        Assert.Equal(Color.red, Find<Text>("Rows/Row/Debit").color);
        Do("click Statement/Window/Close");
        Assert.False(Shown("Statement/Window"));
    }

    [Fact]
    public void BuyingIsRefusedBeyondTheMoneyAndForABankruptCompany()
    {
        Started();
        // 10000 shares at 40 would cost 400000, twice the 200000 the player holds; after both
        // refusals money and turn are unchanged.
        Do("type Amount 10000", "click Play");
        Assert.Equal("Sorry You Dont Have Enough Money", TextAt("MessageBox/Box/Message"));
        Co("Steel").CurrentValue = 0;
        Do("click Add", "click Play");
        Assert.Equal("Bankrupted company's Share cannot be bought", TextAt("MessageBox/Box/Message"));
        Assert.Equal(200000, Me.Money);
        Assert.Equal(1, Manager.CurrentPlayingSeat);
    }

    [Fact]
    public void SellingCreditsTheSharesAtTheCurrentValue()
    {
        Started();
        // Holdings are set directly; two Subtracts make -1000, and selling them at 40 adds 40000
        // to 200000.
        Me.Shares.CmdUpdateShareQuantity("Steel", 1000);
        Do("click Subtract", "click Subtract", "click Play");
        Assert.Equal(240000, Me.Money);
        Assert.Equal(0, Me.Shares.GetShareStatus("Steel"));
        Assert.Equal("Sold 1000 Shares of Steel", TextAt("Popups/Popup"));
        Assert.Equal(2, Manager.CurrentPlayingSeat);
    }

    [Fact]
    public void SellingIsRefusedBeyondTheHoldingAndForABankruptCompany()
    {
        Started();
        // One Subtract asks to sell 500 with nothing held; the later refusal for a bankrupt
        // company keeps the 500 shares set just before it.
        Do("click Subtract", "click Play");
        Assert.Equal("Sorry You Dont Have Enough Shares To Sell", TextAt("MessageBox/Box/Message"));
        Me.Shares.CmdUpdateShareQuantity("Steel", 500);
        Co("Steel").CurrentValue = 0;
        Do("click Subtract", "click Play");
        Assert.Equal("Chance Lost, Bankrupted company's Share cannot be sold", TextAt("MessageBox/Box/Message"));
        Assert.Equal(500, Me.Shares.GetShareStatus("Steel"));
    }

    [Fact]
    public void TheTimerFillsAndPassesTheTurnAndPassDoesSoAtOnce()
    {
        Started();
        // After 5 s the fill reads 0.75, which fits a 20-second turn (1 - 5/20); it is red by 16
        // s, and the turn passes to seat 2 once 20.1 s have gone.
        Do("wait 5");
        Assert.Equal(0.75f, Find<Image>("Seat1/Player/Fill").fillAmount, 2);
        Assert.Equal(Color.green, Find<Image>("Seat1/Player/Fill").color);
        Do("wait 11");
        Assert.Equal(Color.red, Find<Image>("Seat1/Player/Fill").color);
        Do("wait 4.1");
        Assert.Equal(2, Manager.CurrentPlayingSeat);
        WaitForMyTurn();
        Do("click Pass");
        Assert.Equal(2, Manager.CurrentPlayingSeat);
        Assert.Equal("Passed", TextAt("Popups/Popup"));

        // A seat 1 that sits out the period is skipped, and the round still moves on.
        long round = Manager.CurrentRound;
        // With seat 4 playing and seat 1 barred, PlayNext wraps past seat 4, skips seat 1 and
        // lands on seat 2, and the round goes up by one.
        Manager.Seats[0].CanPlay = false;
        Manager.NetworkCurrentPlayingSeat = 4;
        Me.PlayNext();
        Assert.Equal(2, Manager.CurrentPlayingSeat);
        Assert.Equal(round + 1, Manager.CurrentRound);
    }

    [Fact]
    public void BotsTakeTheirTurnsAfterThePlayer()
    {
        Started();
        // Seat 2 still plays 2.9 s after the pass and has moved on by 6.1 s, so its turn ends
        // between those two times.
        Do("click Pass", "wait 2.9");
        Assert.Equal(2, Manager.CurrentPlayingSeat);
        Do("wait 3.2");
        Assert.True(Manager.CurrentPlayingSeat > 2);
    }

    [Fact]
    public void BotsBuyByTheirCardsThenSellTheWeakestCompany()
    {
        Started();
        BotPlayer bot = Find<BotPlayer>("Seat2/Bot");
        // Five Steel cards worth +10 each make Steel the company the bot's cards favour; in round
        // 1 it buys 1000 at 40, 200000 - 40000 = 160000.
        bot.seat.CardsOnSeat.Clear();
        for (int i = 0; i < 5; i++)
            bot.seat.CardsOnSeat.Add(new Card { Type = cardtype.standard, CompanyName = "Steel", CardValue = 10 });
        Manager.NetworkCurrentRound = 1;
        bot.PlayTurn();
        Assert.Equal(1000, bot.GetShareStatus("Steel"));
        Assert.Equal(160000, bot.BotMoney);

        // Round 2 plays at random, but a sale is of the company the cards favour least, never the strongest.
        for (int i = 0; i < 10; i++)
        {
            Manager.NetworkCurrentRound = 2;
            bot.PlayTurn();
            Assert.True(bot.GetShareStatus("Steel") >= 1000);
        }
        // Telecom at index 5 of the bot's holdings is given 500 shares; the round 3 sale of all
        // 500 at its value of 35 adds 17500.
        bot.companies[5] = new PlayerCompanyDetails("Telecom", 500);
        long money = bot.BotMoney;
        Manager.NetworkCurrentRound = 3;
        bot.PlayTurn();
        Assert.Equal(0, bot.GetShareStatus("Telecom"));
        Assert.Equal(money + 500 * 35, bot.BotMoney);

        // In round 1 it sells the holding whose cards predict a drop.
        for (int i = 0; i < 5; i++)
            bot.seat.CardsOnSeat[i] = new Card { Type = cardtype.standard, CompanyName = "Telecom", CardValue = -5 };
        bot.companies[5] = new PlayerCompanyDetails("Telecom", 500);
        // Another 500 Telecom sold at 35 adds a further 17500, so money ends 35000 above the
        // figure taken before round 3.
        Manager.NetworkCurrentRound = 1;
        bot.PlayTurn();
        Assert.Equal(0, bot.GetShareStatus("Telecom"));
        Assert.Equal(money + 1000 * 35, bot.BotMoney);

        // A buy of a bankrupt company passes the turn, as a sale of one does.
        Co("Pharma").CurrentValue = 0;
        Manager.NetworkCurrentRound = 2;
        long playing = Manager.CurrentPlayingSeat;
        // BuyShares is called directly, outside PlayTurn, to hit the bankrupt case.
        bot.BuyShares(500, Co("Pharma"));
        Assert.Equal(0, bot.GetShareStatus("Pharma"));
        Assert.NotEqual(playing, Manager.CurrentPlayingSeat);
    }

    [Fact]
    public void AfterRoundThreeValuesMoveByTheCardsAndRoundOneStartsAgain()
    {
        Started();
        long[] start = CompanyListHandler.singleton.ListOfCompany.Select(c => c.CurrentValue).ToArray();
        // Each company's expected value is its current value plus the card values for it across
        // all seats' hands; for example 40 with cards of +10 and -5 gives 45.
        long[] expected = CompanyListHandler.singleton.ListOfCompany.Select(c => c.CurrentValue + Manager.Seats.Sum(s => s.CardsOnSeat.Where(card => card.CompanyName == c.Name).Sum(card => card.CardValue))).ToArray();
        Card[] dealt = Me.seat.CardsOnSeat.ToArray();
        // Seat 1 passes and the bots play until the bargain period is no longer 1, within 3000
        // steps; one more 0.1 s step runs before the checks.
        for (int i = 0; i < 3000 && Manager.BarginPeriod == 1; i++)
            Do(Manager.CurrentPlayingSeat == 1 ? "click Pass" : "wait 0.1");
        Do("wait 0.1");
        Assert.Equal(expected, CompanyListHandler.singleton.ListOfCompany.Select(c => c.CurrentValue));
        for (int i = 0; i < expected.Length; i++)
        {
            Company company = CompanyListHandler.singleton.ListOfCompany[i];
            // The second entry of each company's history records period 2 with the new value; the
            // profit-and-loss icon shows only for a changed value, green for a rise and red for a
            // fall.
            Assert.Equal(new CompanyData(2, expected[i]), company.CompanyinfoList[1]);
            Assert.Equal(expected[i] != start[i], company.PandLIcon.enabled);
            if (expected[i] != start[i])
                Assert.Equal(expected[i] > start[i] ? Color.green : Color.red, company.PandLIcon.color);
        }
        Assert.Equal("ROUND 1", TextAt("GameUI/Round"));
        Assert.Equal(1, Manager.CurrentPlayingSeat);
        // Round 1 starts again with seat 1 playing, and a fresh deal gives the player different
        // cards.
        Assert.NotEqual(dealt, Me.seat.CardsOnSeat.ToArray());
    }

    [Fact]
    public void CompanyInfoListsTheValueOfEachBargainPeriodOnceTheGameRuns()
    {
        Lobby();
        // Before StartGame a click on a company opens no info window.
        Do("click SinglePlayer", "click Companies/Steel");
        Assert.False(Shown("CompanyInfo/Window"));
        Do("click StartGame", "click Companies/Steel");
        Assert.Equal("Steel", TextAt("CompanyInfo/Window/CompanyName"));
        Assert.Equal("Starting Value = 40", TextAt("CompanyInfo/Window/StartingValue"));
        // The period list's first row is bargain period 1 at the starting value of 40.
        Assert.Equal("1", TextAt("Periods/Period/BargainPeriod"));
        Assert.Equal("40", TextAt("Periods/Period/Value"));
        Do("click CompanyInfo/Window/Close");
        Assert.False(Shown("CompanyInfo/Window"));
    }

    static void PlaySpecial(string card, string company)
    {
        // Puts a special card first and refreshes the card UI so Card1 shows it; clicking it opens
        // the company picker, which closes once a company is chosen.
        Me.seat.CardsOnSeat[0] = new Card { Type = cardtype.special, SpecialCard = card };
        GameUIManager.singleton.OnGameCardsGenerated();
        Do("click Card1");
        Assert.True(Shown("SelectCompany"));
        Do("click SelectCompany/" + company);
        Assert.False(Shown("SelectCompany"));
    }

    [Fact]
    public void RightIssueBuysHalfTheHoldingAtTenAndItsCardIsUsedOnce()
    {
        Started();
        // Half of the 1000 held is 500 shares at 10, 5000 in all; the used card keeps its name but
        // is disabled, and the right issue waits in a list until used.
        Me.Shares.CmdUpdateShareQuantity("Steel", 1000);
        PlaySpecial("Right Issue", "Steel");
        Assert.Equal("Right Issue", TextAt("Card1/Name"));
        Assert.False(Find<Button>("Card1").interactable);
        Assert.Equal("Steel(Right Issue)", TextAt("RightIssues/RightIssue/CompanyName"));
        // Affordable at 10, though not at the market price of 40.
        Me.NetworkMoney = 10000;
        Do("click RightIssue/Use");
        // 1000 + 500 = 1500 shares and 10000 - 5000 = 5000 money, and the entry leaves the list.
        Assert.Equal(1500, Me.Shares.GetShareStatus("Steel"));
        Assert.Equal(5000, Me.Money);
        Assert.False(Shown("RightIssues/RightIssue"));
    }

    [Fact]
    public void DebenturePaysABankruptCompanysSharesAtTheStartingValue()
    {
        Started();
        Me.Shares.CmdUpdateShareQuantity("Steel", 1000);
        Co("Steel").CurrentValue = 0;
        PlaySpecial("Debenture", "Steel");
        Assert.False(Find<Button>("Card1").interactable);
        // Debenture pays the 1000 shares at the starting value of 40 though the current value is
        // 0: 200000 + 40000.
        Assert.Equal(240000, Me.Money);
        Assert.Equal(0, Me.Shares.GetShareStatus("Steel"));
        Assert.Equal("Sold 1000 Shares of Steel using Debenture", TextAt("Popups/Popup"));
    }

    [Fact]
    public void SuspendSetsTheValueBackToTheStartingValue()
    {
        Started();
        Co("Steel").CurrentValue = 70;
        // Out of turn the card does nothing and can still be played.
        Manager.NetworkCurrentPlayingSeat = 2;
        PlaySpecial("Suspend", "Steel");
        Assert.Equal(70, Co("Steel").CurrentValue);
        Assert.True(Find<Button>("Card1").interactable);
        Manager.NetworkCurrentPlayingSeat = 1;
        // The card stayed playable, so it is played again in turn, and Suspend brings 70 back to
        // the starting 40.
        Do("click Card1", "click SelectCompany/Steel");
        Assert.Equal(40, Co("Steel").CurrentValue);
    }

    [Fact]
    public void LoadStockMaturedAddsTenThousandWithoutXp()
    {
        Started();
        PlaySpecial("Load Stock Matured", "Steel");
        // The money is checked after 3 s of game time: 200000 + 10000, with XP still 0.
        Do("wait 3");
        Assert.Equal(210000, Me.Money);
        Assert.Equal(0, XpManager.GetXp());
    }

    [Fact]
    public void MoneyAboveItsLastHighGivesXpThatIsPostedToTheLeaderboard()
    {
        Started();
        Me.Shares.CmdUpdateShareQuantity("Steel", 500);
        // Selling 500 Steel at 40 brings money to 220000, 20000 above the 200000 high, and the XP
        // comes to 20, one per 1000 of the rise.
        Do("click Subtract", "click Play", "wait 3");
        Assert.Equal(20, XpManager.GetXp());
        Assert.Equal("20", TextAt("GameUI/XP"));
        long posted = 0;
        // The assertion right after the call needs the callback to have run before
        // GetLeaderboardUsers returns.
        PlayServiceManager.instance.GetLeaderboardUsers(GooglePlayGames.BasicApi.LeaderboardCollection.Public, GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime, data => posted = data.Scores[0].value);
        Assert.Equal(20, posted);
        // Pressing B and waiting raises the XP from 20 to 70.
        Do("key B", "wait 3");
        Assert.Equal(70, XpManager.GetXp());
    }

    [Fact]
    public void ClickingABotShowsItsMoneyAndHoldings()
    {
        Started();
        Do("click Seat2/Bot");
        // A bot starts with 200000, shown as 200.00K, and no shares: one "name: 0" line per
        // company in list order.
        Assert.Equal("200.00K", TextAt("BotHoldings/Window/Money"));
        Assert.Equal(string.Join("\n", Names.Select(n => n + ": 0")), TextAt("BotHoldings/Window/Holdings"));
        Do("click BotHoldings/Window/Close");
        Assert.False(Shown("BotHoldings/Window"));
    }

    [Fact]
    public void LeavingSellsAllSavesTheXpAndTheGameAndReturnsToTheLobby()
    {
        Started();
        Player me = Me;
        me.Shares.CmdUpdateShareQuantity("Steel", 1000);
        XpManager.AddXp(30, false);
        // Leave asks to confirm; Okay sells the 1000 Steel at 40 (240000), stores the 30 XP and
        // loads the lobby.
        Do("click Leave");
        Assert.Equal("Are you sure you want to exit?", TextAt("MessageBox/Box/Message"));
        Do("click Okay");
        Assert.True(Shown("SinglePlayer"));
        Assert.Equal(240000, me.Money);
        Assert.Equal(30, DataSaver.GetSavedXp());
        byte[] saved = null;
        SavedGameClient games = PlayGamesPlatform.Instance.SavedGame;
        // Reads the XP back from the "PlayerXp" saved game; both callbacks must run before
        // OpenWithAutomaticConflictResolution returns for saved to be set at the assertion.
        games.OpenWithAutomaticConflictResolution("PlayerXp", DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, (status, game) => games.ReadBinaryData(game, (s, bytes) => saved = bytes));
        Assert.Equal(30, DataSaver.GetXpFromBytes(saved));
    }
}
