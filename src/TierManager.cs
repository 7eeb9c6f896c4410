using System.Collections.Generic;

/// <summary>
/// The card values dealt in each tier, in steps of 5: tier 0 deals -10 to 10, tier 1 -15 to 15, and so on.
/// </summary>
public class TierManager
{
    public static int[] GetCardValuesRange(int Tier)
    {
        int Max = (Tier + 2) * 5;
        List<int> Values = new List<int>();
        for (int Value = -Max; Value <= Max; Value += 5)
            Values.Add(Value);
        return Values.ToArray();
    }
}
