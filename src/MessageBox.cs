/*
 * Runs a single shared dialog panel with an information variant that has one Okay button and a
 * confirm variant that has Leave and Cancel. The two variants share the same buttons and label, so
 * each Show call rewrites the text and replaces the click listeners before making the panel
 * visible. Start registers the first instance as the singleton and hides the panel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MessageBox : MonoBehaviour
{
    public static MessageBox singleton;
    public GameObject messageBox;
    public Text Message;
    public Button OkayButton;
    public Button CancelButton;

    void Start()
    {
        if(singleton != null)
        {
            Destroy(gameObject);
        }
        else
        {
            singleton = this;
        }
        messageBox.SetActive(false);
        // Removing the listeners first keeps repeated setups from stacking extra close handlers.
        OkayButton.onClick.RemoveAllListeners();
        OkayButton.onClick.AddListener(delegate 
        {
            CloseBox();
        });
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowMessage(string message)
    {
        this.Message.text = message;
        // The label and listener are reset because the confirm variant renames this button to "Leave"
        // and replaces its listener.
        OkayButton.GetComponentInChildren<Text>().text = "Okay";
        OkayButton.onClick.RemoveAllListeners();
        OkayButton.onClick.AddListener(CloseBox);
        OkayButton.gameObject.SetActive(true);
        CancelButton.gameObject.SetActive(false);
        messageBox.SetActive(true);
    }
    /// <summary>
    /// Leave runs only ConfirmationEvent, so the panel closes only if that event closes it, while
    /// Cancel always closes it.
    /// </summary>
    public void ShowMessage(string message, UnityAction ConfirmationEvent)
    {
        this.Message.text = message;
        OkayButton.gameObject.SetActive(true);
        CancelButton.gameObject.SetActive(true);
        OkayButton.GetComponentInChildren<Text>().text = "Leave";
        CancelButton.GetComponentInChildren<Text>().text = "Cancel";
        // Clearing the listeners drops any earlier confirmation action, so one click never fires
        // the handlers from previous calls.
        OkayButton.onClick.RemoveAllListeners();
        OkayButton.onClick.AddListener(ConfirmationEvent);
        CancelButton.onClick.RemoveAllListeners();
        CancelButton.onClick.AddListener(delegate
        {
            CloseBox();
        });
       
        messageBox.SetActive(true);
    }

    public void CloseBox()
    {
        messageBox.SetActive(false);
    }
}
