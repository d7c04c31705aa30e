// Stand-in for UnityEngine.UI's Selectable, Button, Slider, Scrollbar and InputField (the engine is not here):
// state holders; nothing is tapped or typed except by the host or a test.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        Image m_Image;

        public bool interactable { get; set; } = true;

        /// The target graphic; as in Unity, the object's own Image unless set.
        public Image image
        {
            get
            {
                if (m_Image == null) m_Image = GetComponent<Image>();
                return m_Image;
            }
            set { m_Image = value; }
        }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();
    }

    public class Slider : Selectable
    {
        float m_Value;

        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        /// Kept between minValue and maxValue.
        public float value { get => m_Value; set => m_Value = Math.Min(Math.Max(value, minValue), maxValue); }
    }

    public class Scrollbar : Selectable
    {
        public float size { get; set; }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }
}
