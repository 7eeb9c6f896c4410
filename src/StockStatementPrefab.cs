using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the stock statement, filled by DataList.MakeEntry.
/// </summary>
public class StockStatementPrefab : MonoBehaviour
{
    public Text SrNO;
    public Text CompanyName;
    public Text SharePrice;
    public Text StockQuantity;
    public Text Credit;
    public Text Debit;
    public Text Balance;
}
