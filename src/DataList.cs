using System.Collections.Generic;
using StockExchange;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A single instance that builds rows for the stock statement window and opens and closes that
/// window.
/// </summary>
public class DataList : MonoBehaviour {


    private static DataList Instance;
    public GameObject StockStatementPrefab;
    private List<GameObject> DataLists;
    public GameObject StatementWindow;
    public Transform ListParent;


    // Use this for initialization
    void Awake () {
        // Any later copy destroys its whole GameObject, so GetInstance keeps returning the first
        // one.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
    }

    void Start()
    {
        DataLists = new List<GameObject>();
    }

    public static DataList GetInstance()
    {
        return Instance;
    }

    public StockStatementPrefab MakeEntry(string CompanyName, long Quantity, long SharePrice, long Credit, long Debit, long Balance)
    {
        GameObject Object = Instantiate(this.StockStatementPrefab, ListParent);

        StockStatementPrefab STPrefab = Object.GetComponent<StockStatementPrefab>();
        // Serial numbers come from the count of rows made so far, so the first row is 1, the
        // second 2, and so on.
        STPrefab.SrNO.text = (DataLists.Count + 1).ToString();
        STPrefab.CompanyName.text = CompanyName;
        STPrefab.SharePrice.text = SharePrice.ToString();
        STPrefab.StockQuantity.text = Quantity.ToString();
        // Credit and debit are shown without sign and use format "00", while the balance keeps its
        // sign and uses "0.00".
        STPrefab.Credit.text = MoneyManager.MoneyString(Abs(Credit), "00");
        STPrefab.Debit.text = MoneyManager.MoneyString(Abs(Debit), "00");
        STPrefab.Balance.text = MoneyManager.MoneyString(Balance, "0.00");

        // The long converts to float for Mathf.Abs. Only a nonzero amount gets coloured.
        if (Mathf.Abs(Debit) > 0)
            STPrefab.Debit.color = Color.red;
        if (Mathf.Abs(Credit) > 0)
            STPrefab.Credit.color = Color.green;

        DataLists.Add(Object);

        return STPrefab;
    }

    public void OpenStatementWindow()
    {
        StatementWindow.SetActive(true);
    }

    public void CloseStatementWindow()
    {
        StatementWindow.SetActive(false);
    }

    /// <summary>
    /// long.MinValue has no positive counterpart, so it comes back unchanged.
    /// </summary>
    public static long Abs(long Value)
    {
        if (Value < 0)
            return -Value;
        else
            return Value;
    }
}
