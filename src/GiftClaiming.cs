/*
 * Shows a gift box when the scene starts: an 800000 startup gift on the first launch, and
 * otherwise a random daily gift whenever the saved claim day differs from today. Claiming a
 * startup or daily gift saves today's day number and clears the first-startup flag. A video gift
 * only closes the box.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Linq;
public class GiftClaiming : MonoBehaviour {
    public static GiftClaiming instance;
    private DateTime Current;
    private long currentDay;
    private long LastDay;
    public GameObject GiftBox;
    public Text GiftText;
    public Button claimButton;
    public Text Title;
    long Gift;
    bool IsStartupMoney = false;
    bool IsVideoGift = false;

    private void Awake()
    {
        instance = this;
    }
    void Start () {
        claimButton.onClick.RemoveAllListeners();
        claimButton.onClick.AddListener(() => ClaimGift());

        // Days are counted from the start of the calendar.
        Current = DateTime.Now;
        // Dropping the time of day means every moment of one date gives the same number, and the
        // following date gives one more.
        currentDay = Current.Date.Ticks / TimeSpan.TicksPerDay;
        LastDay = LastDate();
        if (!StockExchange.Settings.WasFirstStartup)
        {
            // Any difference, including a clock set back, shows the daily gift.
            if (currentDay != LastDay)
            {
                GiveGift();
            }
        }
        else
        {
            StartupMoney();
        }
        
    }

    // Update is called once per frame
    void Update () {
		
	}

    void GiveGift()
    {
        Title.text = "Daily Gift";
        GiftBox.SetActive(true);
        List<long> gifts = new List<long>() { 1000,2000,3000,4000,5000,7000,8000,9000,10000,15000,20000,25000,30000,35000,40000,45000,50000, };
        // Range with int bounds excludes the maximum, so each of the 17 amounts is equally likely.
        int i = UnityEngine.Random.Range(0, gifts.Count);
        Gift = gifts[i];
        GiftText.text = MoneyManager.MoneyString(Gift, "00");

    }

    void StartupMoney()
    {
        Title.text = "Startup Gift";
        GiftBox.SetActive(true);
        Gift = 800000;
        GiftText.text = MoneyManager.MoneyString(Gift, "00");
        IsStartupMoney = true;
    }

    void ClaimGift()
    {

        // Only startup and daily gifts record the claim day; a video gift leaves the daily
        // schedule untouched.
        if (!IsVideoGift)
        {
            SaveClaimDate();
            GiftBox.SetActive(false);
            StockExchange.Settings.WasFirstStartup = false;

        }else
        {
            GiftBox.SetActive(false);
        }
        SoundManager.Instance.PlayMoneyEarnedSound();
    }

    public void GiveVideoGift()
    {
        Title.text = "Video Gift";
        IsVideoGift = true;
        GiftBox.SetActive(true);
        List<long> gifts = new List<long>() { 1000, 2000, 3000, 4000, 5000, 7000, 8000, 9000, 10000 };
        int i = UnityEngine.Random.Range(0, gifts.Count);
        Gift = gifts[i];
        GiftText.text = MoneyManager.MoneyString(Gift, "00");

    }


    public void SaveClaimDate()
    {
        syvanex.DataSaving.Saver.SaveData("LastClaimDay", "ClaimDay", currentDay);
    }

    public long LastDate()
    {
        // The saved value is unboxed as a long, matching the long currentDay that SaveClaimDate
        // writes.
        return (long)syvanex.DataSaving.Saver.LoadData("LastClaimDay", "ClaimDay");
    }
}
