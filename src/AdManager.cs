using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
   

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    public void ShowUnityAds()
    {
        // Delegates to the UnityAds singleton; this component holds no ad state of its own.
        UnityAds.Instance.ShowRewardedVideoAd();
    }
}
