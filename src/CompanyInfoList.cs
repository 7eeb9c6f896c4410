/*
 * Drives a single shared window that shows one company's value history. OpenList shows the window,
 * clears the rows from the previous opening, and creates one row per history record.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompanyInfoList : MonoBehaviour {

    public static CompanyInfoList instance;

    // Text
    public Text CompanyName;
    public Text StartingValuText;

    public Transform ListHolder;
    public GameObject ListPrefab;
    public GameObject Window;

    private void Awake()
    {
        // Each Awake overwrites the static, so the last instance to wake is the one companies use.
        instance = this;
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    
    public void OpenList(Company company)
    {
        Window.SetActive(true);

        CompanyName.text = company.Name;
        // The first history record is taken as the starting value, so the history must hold at
        // least one entry.
        StartingValuText.text = "Starting Value = " + company.CompanyinfoList[0].Value.ToString();

        // Old rows are destroyed first so rows do not pile up across openings. Destroy takes
        // effect at the end of the frame.
        CompanyInfoPrefab[] Objects = ListHolder.GetComponentsInChildren<CompanyInfoPrefab>();
        foreach(CompanyInfoPrefab Obj in Objects)
            GameObject.Destroy(Obj.gameObject);

        foreach (CompanyData Data in company.CompanyinfoList)
        {

            GameObject item = GameObject.Instantiate(ListPrefab, ListHolder);
            item.GetComponent<CompanyInfoPrefab>().BargainPeriod.text =Data.BargainPeriod.ToString();
            item.GetComponent<CompanyInfoPrefab>().Value.text = Data.Value.ToString();
        }


    }

    public void Close()
    {
        Window.SetActive(false);
    }
}
