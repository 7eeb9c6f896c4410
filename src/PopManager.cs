/*
 * Shows floating text popups over a canvas. Pop starts a coroutine that spawns the Popup prefab
 * under ParentCanvas, sets its text and color and starts a fade to transparent. The coroutine then
 * moves the popup upward each frame until it has risen past Offset.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

public class PopManager : NetworkBehaviour {
    /// <summary>
    /// Set in Awake with no check, so callers reach whichever instance woke most recently.
    /// </summary>
    public static PopManager Instance;

    public GameObject Popup;
    public GameObject ParentCanvas;

    public void Awake()
    {
        Instance = this;
    }

    public void Pop(Transform Target, float FadeTime, float Offset, string Text,Color color) {
        StartCoroutine(_Pop(Target, FadeTime, Offset, Text,color));
    }

     
    /// <summary>
    /// Target's position is read once, so the popup rises from where Target stood at the call even
    /// if Target later moves.
    /// </summary>
    IEnumerator _Pop(Transform Target, float FadeTime, float Offset, string Text,Color color) {
        float x = Target.position.x;
        float Y = Target.position.y;
        float z = Target.position.z;
        GameObject pu = AddChild(ParentCanvas, Popup);
        pu.GetComponent<Text>().text = Text;
        pu.GetComponent<Text>().color = color;
        pu.GetComponent<Text>().CrossFadeAlpha(0, FadeTime, true);
        float y = 0;
        while (y < Offset) {
            // The popup rises at 0.2 units per second: an Offset of 0.5 takes about 2.5 seconds,
            // and it is destroyed one second after passing that height.
            y += Time.deltaTime * 0.2f;
            pu.GetComponent<RectTransform>().position = new Vector3(x, (Y + y), z);
            if (y > Offset)
            {
                Destroy(pu, 1f);
            }
            yield return null;
        }

        yield return new WaitForFixedUpdate();
    }

    public GameObject AddChild(GameObject Parent, GameObject Child) {
        return Instantiate(Child, Parent.transform);
    }

}
