/*
 * Keeps the scene's companies in a static-access list, so they can be looked up by name and
 * filtered for bankruptcy.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using StockExchange;

public class CompanyListHandler : MonoBehaviour
{
    public static CompanyListHandler singleton;
    public List<Company> ListOfCompany = new List<Company>();

    private void Reset()
    {
        // Reset runs in the editor and fills the list from child Company components.
        ListOfCompany = GetComponentsInChildren<Company>().ToList();
    }

    private void Awake()
    {
        singleton = this;
    }

    public static Company FindCompanyByName(string Name)
    {
        Company c = null;

        // Every entry is checked, so the last one with a matching name is returned. The result is
        // null when no name matches.
        foreach (Company company in singleton.ListOfCompany)
            if (company.Name == Name)
                c = company;

        return c;
    }

    public List<Company> GetBankruptCompanies()
    {
        List<Company> Comp = new List<Company>();
        foreach(Company C in ListOfCompany)
        {
            // A value of zero counts as bankrupt, as does any negative value.
            if(C.CurrentValue<=0)
                Comp.Add(C);
        }
        return Comp;
    }
}
