// Stand-in for UnityEngine.UI and UnityEngine.Events, written for this project: the widgets hold their state and
// raise their events; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() => listeners.ToList().ForEach(l => l());
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg0) => listeners.ToList().ForEach(l => l(arg0));
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
        public Color color = Color.white;

        /// <summary>Nothing is drawn here, so there is no alpha to fade.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
        }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }

    public class InputField : MonoBehaviour
    {
        [SerializeField] string m_Text = "";
        public Text textComponent;
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();

        /// <summary>A new value raises onValueChanged.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                if (m_Text == value)
                    return;
                m_Text = value;
                if (textComponent != null)
                    textComponent.text = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : MonoBehaviour
    {
        [SerializeField] float m_Value;
        public float minValue;
        public float maxValue = 1;

        public float value
        {
            get { return m_Value; }
            // System.Math.Clamp throws when minValue exceeds maxValue, unlike Unity's Slider,
            // which clamps without throwing; setting the value here also raises no onValueChanged,
            // while Unity's does.
            set { m_Value = System.Math.Clamp(value, minValue, maxValue); }
        }
    }
}
