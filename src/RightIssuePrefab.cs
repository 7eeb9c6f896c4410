/*
 * A list entry offering a right issue for company CoName. Clicking it lets the local player buy
 * half of their held shares in that company, and then the entry removes itself.
 */
using StockExchange;
using UnityEngine;
using UnityEngine.UI;

public class RightIssuePrefab : MonoBehaviour
{
	public Text CompanyName;
	public Button UseButton;
	public string CoName;
	private void Start()
	{
		CompanyName.text = CoName + "(Right Issue)";
		UseButton.onClick.RemoveAllListeners();
		UseButton.onClick.AddListener(() =>
		{
			ApplyRightIssue();
		});

	}
	private void Update()
	{

	}

	private void ApplyRightIssue()
	{
		// The affordability check prices each new share at 10. Holding 8 shares means buying 4,
		// which needs 40 money; with too little money the click does nothing.
		if (GameManager.LocalPlayer.Money >= (GameManager.LocalPlayer.Shares.GetShareStatus(CoName) / 2) * 10)
		{
			if (CompanyListHandler.FindCompanyByName(CoName).CurrentValue > 0)
			{
				GameManager.LocalPlayer.BuyShares(GameManager.LocalPlayer.Shares.GetShareStatus(CoName) / 2, CompanyListHandler.FindCompanyByName(CoName), " using RightIssue", true);
				Destroy(gameObject);
			}
			else
				MessageBox.singleton.ShowMessage("Bankrupted company's Share cannot be bought");
		}
	}
}
