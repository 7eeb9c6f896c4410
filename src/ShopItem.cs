/*
 * An in-app purchase shop entry. On start it works out a bonus from OriginalValue and
 * ExtraPercentage, shows the base amount, bonus and total, and registers a purchase-complete
 * handler on the child IAPButton.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Events;

public class ShopItem : MonoBehaviour {

	IAPButton iAPButton;
	[SerializeField] Text ExtraPercent;
	[SerializeField] Text AdditionValueText;
	[SerializeField] Text FinalValueText;
	[SerializeField] long OriginalValue;
	[SerializeField] float ExtraPercentage;
	long finalValue;

	private void Awake()
	{
		iAPButton = GetComponentInChildren<IAPButton>();
	}

	private void Start()
	{
		// ExtraPercentage is a fraction: 0.25 on 1000 gives 250 extra and a total of 1250, shown
		// as "25% EXTRA"; the cast drops any fractional part of the bonus.
		var extraValue = (long)(OriginalValue * ExtraPercentage);
		finalValue = OriginalValue + extraValue ;
		ExtraPercent.text = (ExtraPercentage * 100) + "% EXTRA";
		AdditionValueText.text = MoneyManager.MoneyString(OriginalValue, string.Empty) + "+" + MoneyManager.MoneyString(extraValue, string.Empty);
		FinalValueText.text = MoneyManager.MoneyString(finalValue, string.Empty);

		iAPButton.onPurchaseComplete.RemoveAllListeners();
		iAPButton.onPurchaseComplete.AddListener((product)=> {
			if (product.hasReceipt)
			{
			}

		});

	}


	// Update is called once per frame
	void Update () {
		
	}
}
