using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The window that shows a bot's money and its holding in each company.
/// </summary>
public class PlayerSharesDisplayBox : MonoBehaviour
{
    public static PlayerSharesDisplayBox instance;
    public GameObject Window;
    public Text Money;
    public Text Holdings;

    private void Awake()
    {
        instance = this;
    }

    public void DisplayBox(BotPlayer Bot)
    {
        Money.text = MoneyManager.MoneyString(Bot.BotMoney, "00");
        Holdings.text = string.Join("\n", Bot.companies.Select(details => details.CompanyName + ": " + details.ShareValue));
        Window.SetActive(true);
    }

    public void Close()
    {
        Window.SetActive(false);
    }
}
