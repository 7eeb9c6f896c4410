// Stand-in for Unity IAP (UnityEngine.Purchasing), written for this project. There is no store here: a purchase is
// never paid, so a click completes none; only a test's own call may raise onPurchaseComplete.
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class Product
    {
        public bool hasReceipt { get; }
    }

    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();

        void Start()
        {
            GetComponent<Button>().onClick.AddListener(() => Debug.Log("Purchase of " + productId + " not completed: unpaid"));
        }
    }
}
