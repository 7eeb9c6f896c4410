/*
 * Formats an amount of money as a short string scaled by powers of 1000 with a K, M or B suffix,
 * and Decimal sets the digit pattern after the point.
 */
using System;
public class MoneyManager {


    public static string MoneyString(long money, string Decimal = "00")
    {
        // For example, 999 becomes "999.00", 1500 becomes 1.5 and then "1.50K", and 2,500,000
        // becomes "2.50M".
        if(money < 1000 && money > 0)
        return money.ToString("0." + Decimal);
        if(money >= 1000 && money < 1000000)
        {
            return ((decimal)money / 1000).ToString("0."+Decimal) + "K";
        }
        if (money >= 1000000 && money < 1000000000)
        {
            return ((decimal)money / 1000000).ToString("0." + Decimal) + "M";
        }
        if (money >= 1000000000)
        {
            return ((decimal)money / 1000000000).ToString("0." + Decimal) + "B";
        }
        
        // Zero and negative amounts reach this line and always give "0.00", whatever Decimal is.
        return 0.ToString("0.00");
    }
}
