/*
 * Exercises small parts of a stock-exchange game with helpers inherited from GameTest, such as
 * Lobby, Started, Do, TextAt and Shown. Each test reaches a scene state, acts through scripted
 * commands or direct singleton calls, then checks shown text, captured output, saved files or
 * returned values. The money, save and network tests call their code directly.
 */
using System.IO;
using StockExchange;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class PartsTests : GameTest
{
    [Fact]
    public void MessageBoxAndConfirmationBox()
    {
        Lobby();
        Assert.Equal("0 Found", TextAt("MessageBox/Box/Message"));
        bool confirmed = false;
        MessageBox.singleton.ShowMessage("Sure?", () => confirmed = true);
        Do("click Cancel");
        Assert.False(confirmed);
        Assert.False(Shown("MessageBox/Box"));
        // With a callback the confirm button reads Leave; without one, as below, it reads Okay and
        // Cancel is hidden.
        MessageBox.singleton.ShowMessage("Sure?", () => confirmed = true);
        Assert.Equal("Leave", TextAt("Okay/Text"));
        Do("click Okay");
        Assert.True(confirmed);
        MessageBox.singleton.ShowMessage("Hello");
        Assert.Equal("Okay", TextAt("Okay/Text"));
        Assert.False(Shown("Cancel"));
        // Reset so the next click proves a plain message runs no earlier callback.
        confirmed = false;
        Do("click Okay");
        Assert.False(confirmed);
        Assert.False(Shown("MessageBox/Box"));
    }

    [Fact]
    public void SoundsPlayUnlessTheSoundIsOff()
    {
        Lobby();
        Do("click FriendsTab");
        Assert.Contains("Sound: click", Output.ToString());
        Settings.GameSound = false;
        // Clearing the captured output leaves only sounds played after the setting changed.
        Output.GetStringBuilder().Clear();
        Do("wait 0.1", "click GlobalTab");
        Assert.DoesNotContain("Sound:", Output.ToString());
    }

    [Fact]
    public void PopupsRiseAndAreThenDestroyed()
    {
        Started();
        PopManager.Instance.Pop(Me.transform, 5, 1, "Hi", Color.red);
        Assert.Equal("Hi", TextAt("Popups/Popup"));
        Assert.Equal(Color.red, Find<UnityEngine.UI.Text>("Popups/Popup").color);
        Do("wait 2");
        // After two seconds the popup has risen into this height band; five seconds later it is
        // gone.
        Assert.InRange(Program.Find("Popups/Popup").position.y, 0.3f, 0.5f);
        Do("wait 5");
        Assert.False(Shown("Popups/Popup"));
    }

    [Theory]
    [InlineData(999, "999.00")]
    [InlineData(1500, "1.50K")]
    [InlineData(2500000, "2.50M")]
    [InlineData(3000000000, "3.00B")]
    [InlineData(0, "0.00")]
    public void MoneyTextUsesKMAndB(long money, string text)
    {
        Assert.Equal(text, MoneyManager.MoneyString(money));
    }

    [Fact]
    public void XpIsSavedEncryptedBehindItsPassword()
    {
        XpManager.AddXp(1234, true);
        // The saved file must not hold the plain digits.
        Assert.DoesNotContain("1234", File.ReadAllText(Application.persistentDataPath + "/DataFiles/PlayerXp.data"));
        Restart();
        Assert.Equal(1234, XpManager.GetXp());
        Assert.Equal(1234, DataSaver.GetXpFromBytes(DataSaver.GetXpBytes()));
        // Loading with a different password throws instead of returning data.
        Assert.Equal("Wrong Password", Assert.Throws<System.Exception>(() => syvanex.DataSaving.Saver.LoadData("PlayerXp", "guess")).Message);
    }

    [Fact]
    public void CompaniesAreFoundByNameAndBankruptOnesListed()
    {
        Started();
        Co("Pharma").CurrentValue = 0;
        Co("Power").CurrentValue = -5;
        // Both zero and negative values count as bankrupt.
        Assert.Equal(new[] { Co("Pharma"), Co("Power") }, CompanyListHandler.singleton.GetBankruptCompanies());
        Assert.Equal("Bank", Co("Bank").Name);
        Assert.Null(Co("Nope"));
    }

    [Fact]
    public void HoldingsRoundTripThroughTheNetworkEncoding()
    {
        SyncPlayerCompanyDetails details = new SyncPlayerCompanyDetails();
        NetworkWriter writer = new NetworkWriter();
        details.SerializeItem(writer, new PlayerCompanyDetails("Steel", 150000));
        // Reading back the written bytes must restore both fields.
        PlayerCompanyDetails read = details.DeserializeItem(new NetworkReader(writer.ToArray()));
        Assert.Equal("Steel", read.CompanyName);
        Assert.Equal(150000, read.ShareValue);
    }
}
