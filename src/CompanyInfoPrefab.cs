using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One history row in CompanyInfoList. OpenList fills both texts.
/// </summary>
public class CompanyInfoPrefab : MonoBehaviour {

    public Text BargainPeriod;
    public Text Value;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
