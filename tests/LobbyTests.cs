/*
 * Drives the start-up and lobby screens: the loading scene, the gifts, the ad and shop offers, the
 * free cash counter, the leaderboards and the ways to host or join a game. Lobby() sends a later
 * start straight from loading to the lobby, while a Restart() in mid-test acts as a new run of the
 * program that keeps the saved data, which several tests use to check what carries over between
 * runs.
 */
using System;
using GooglePlayGames;
using StockExchange;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LobbyTests : GameTest
{
    [Fact]
    public void FirstStartLoadsTutorialAndLaterStartsTheLobbyWithSavedSettings()
    {
        SceneManager.LoadScene("Loading");
        Do("wait 4");
        // After 4 s the loading bar is between 0.5 and 0.9 and the text reads 90%, the progress an
        // asynchronous load reports before activation.
        Assert.InRange(Find<Slider>("LoadingBar").value, 0.5f, 0.9f);
        Assert.Equal("90%", TextAt("Percent"));
        Do("wait 4");
        // On a first start the loading screen ends at the tutorial's Continue rather than the
        // lobby.
        Assert.True(Shown("Continue"));
        UserData.GamingName = "Ann";
        DataSaver.SaveSettings();

        // Only the saved data survives Restart, so the name and the cleared first-start flag must
        // come from it.
        Restart();
        SceneManager.LoadScene("Loading");
        Do("wait 8");
        Assert.True(Shown("SinglePlayer"));
        Assert.Equal("Ann", UserData.GamingName);
        Assert.False(Settings.isFirstStartup);
    }

    [Fact]
    public void StartupGiftAfterTheTutorialThenTheDailyGiftOnceADay()
    {
        SceneManager.LoadScene("Loading");
        Do("wait 8", "click Continue");
        // Continuing past the tutorial offers the 800000 startup gift; after a restart the lobby
        // shows no gift on the same day.
        Assert.Equal("Startup Gift", TextAt("GiftBox/Title"));
        Assert.Equal("800.00K", TextAt("GiftBox/Gift"));
        Do("click Claim");
        Assert.False(Shown("GiftBox"));

        Restart();
        Lobby();
        Assert.False(Shown("GiftBox"));

        // A month later the day of the month is the same, but it is another day.
        syvanex.DataSaving.Saver.SaveData("LastClaimDay", "ClaimDay", DateTime.Now.AddMonths(-1).Date.Ticks / TimeSpan.TicksPerDay);
        Restart();
        Lobby();
        Assert.Equal("Daily Gift", TextAt("GiftBox/Title"));
    }

    [Fact]
    public void WatchedAdOffersAVideoGiftWhoseClaimRecordsNoDay()
    {
        Lobby();
        Do("click WatchAd");
        Assert.Equal("Video Gift", TextAt("GiftBox/Title"));
        Do("click Claim");
        Assert.False(Shown("GiftBox"));
        // Claiming the video gift leaves the stored claim day at 0, as in a fresh data folder.
        Assert.Equal(0, (long)syvanex.DataSaving.Saver.LoadData("LastClaimDay", "ClaimDay"));
    }

    [Fact]
    public void ShopOffersShowTheirExtraAndAClickBuysNothing()
    {
        Lobby();
        // 25% of 500K is 125K, so the offer shows 625K; the click reaches no purchase-complete
        // listener and the console reports it unpaid.
        Assert.Equal("25% EXTRA", TextAt("Offer2/Extra"));
        Assert.Equal("500K+125K", TextAt("Offer2/Addition"));
        Assert.Equal("625K", TextAt("Offer2/Final"));
        bool completed = false;
        Find<IAPButton>("Offer2/Buy").onPurchaseComplete.AddListener(product => completed = true);
        Do("click Offer2/Buy");
        Assert.False(completed);
        Assert.Contains("unpaid", Output.ToString());
    }

    [Fact]
    public void FreeStockCashCountsDownEachSecond()
    {
        Lobby();
        FreeStockCashHandler cash = Find<FreeStockCashHandler>("FreeStockCash");
        int before = cash.counterValue;
        Do("wait 61");
        // 61 s take 61 off the counter, shown as minutes and seconds: a counter that was 3600
        // becomes 3539, shown as 58:59.
        Assert.Equal(before - 61, cash.counterValue);
        Assert.Equal("58:" + (cash.counterValue % 60).ToString("00"), TextAt("FreeStockCash/Counter"));
    }

    [Fact]
    public void LeaderboardTabsShowTheReportedScore()
    {
        Lobby();
        // No row shows until a score is posted and Refresh is clicked; the row then gives rank
        // "1.", the system user's name and the score.
        Assert.False(Shown("Global/Row"));
        PlayServiceManager.instance.PostScoreToLeaderboard(42);
        Do("click Refresh", "wait 0.1");
        Assert.Equal("1.", TextAt("Global/Row/Id"));
        Assert.Equal(Environment.UserName, TextAt("Global/Row/PlayerName"));
        Assert.Equal("42", TextAt("Global/Row/PlayerScore"));
        Do("click FriendsTab");
        // The chosen tab's own button is disabled and the other list hidden; the friends list
        // shows the same score.
        Assert.False(Find<Button>("FriendsTab").interactable);
        Assert.False(Shown("Global"));
        Assert.Equal("42", TextAt("Friends/Row/PlayerScore"));
        Do("click GlobalTab");
        Assert.True(Shown("Global/Row"));
    }

    [Fact]
    public void SinglePlayerHostsTheGameWithThePlayerInSeatOne()
    {
        Lobby();
        Do("click SinglePlayer");
        // Single player hosts the game itself and seats the local player in seat 1, which can
        // play.
        Assert.True(LANManager.instance.IsSinglePlayer);
        Assert.True(Shown("Table/Seat1/Player"));
        Assert.True(Manager.Seats[0].CanPlay);
        Assert.True(Me.isLocalPlayer);
    }

    [Fact]
    public void CreateServerAnnouncesTheGameOnTheLan()
    {
        UserData.GamingName = "Ann";
        Lobby();
        Do("click CreateServer");
        Assert.False(LANManager.instance.IsSinglePlayer);
        Assert.True(Shown("Table/Seat1/Player"));
        // The LAN discovery runs as a server and broadcasts the gaming name.
        Assert.True(LANManager.instance.Discovery.isServer);
        Assert.Equal("Ann", LANManager.instance.Discovery.broadcastData);
    }

    [Fact]
    public void LanGamesAreListedOnceAndJoinConnectsToTheirAddress()
    {
        Lobby();
        // The same announcement twice gives one room, and Join connects to the address it came
        // from.
        Do("lan 127.0.0.1 Ann's game", "lan 127.0.0.1 Ann's game", "wait 0.1");
        Assert.Equal("Ann's game", TextAt("Rooms/Room/RoomName"));
        Assert.False(Shown("Rooms/Room#2"));
        Do("click Rooms/Room/Join");
        Assert.Equal("127.0.0.1", LANManager.instance.networkAddress);
        Assert.Contains("Connecting to 127.0.0.1", Output.ToString());
    }
}
