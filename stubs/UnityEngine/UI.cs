// Stand-in for Unity's events (UnityEngine.Events), the UI components (UnityEngine.UI, UIBehaviour) and the
// TextMesh Pro text components (TMPro): plain objects that hold their state; events call their listeners in order.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    /// <summary>
    /// Listeners are plain delegates in a list, and Invoke calls a copy of it. Slider and Toggle
    /// raise onValueChanged from their setters only when the value actually changes.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // The listeners added at run time, in the order they were added.
        internal readonly List<Delegate> calls = new List<Delegate>();

        public void RemoveAllListeners()
        {
            calls.Clear();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        /// <summary>
        /// Removes only the first copy of a listener that was added more than once, whereas Unity's
        /// RemoveListener removes every matching one.
        /// </summary>
        public void RemoveListener(UnityAction call)
        {
            calls.Remove(call);
        }

        // Listeners added or removed while invoking take effect from the next Invoke.
        public void Invoke()
        {
            foreach (Delegate call in calls.ToArray())
                ((UnityAction)call)();
        }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            calls.Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in calls.ToArray())
                ((UnityAction<T0>)call)(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        private float fill = 1f;

        public Sprite sprite { get; set; }

        // Kept between 0 and 1, as in Unity.
        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float minimum;
        private float maximum = 1f;
        private float current;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        // The value stays between minValue and maxValue; a change calls onValueChanged, as in Unity.
        public float value
        {
            get { return current; }
            set { Set(value); }
        }

        public float minValue
        {
            get { return minimum; }
            set { minimum = value; Set(current); }
        }

        public float maxValue
        {
            get { return maximum; }
            set { maximum = value; Set(current); }
        }

        private void Set(float input)
        {
            float clamped = Math.Clamp(input, Math.Min(minimum, maximum), Math.Max(minimum, maximum));
            if (clamped == current)
                return;
            current = clamped;
            onValueChanged.Invoke(current);
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool on = true;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        // Setting a new value calls onValueChanged, as in Unity.
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(on);
            }
        }
    }
}

namespace TMPro
{
    public abstract class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
