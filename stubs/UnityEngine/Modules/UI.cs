// Stand-in for the Unity engine: uGUI widgets as state holders. Nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        Image explicitImage;

        public bool interactable { get; set; } = true;

        // The Image on the same object unless one was set.
        public Image image
        {
            // Unlike Unity, where Selectable.image returns only the target graphic cast to Image,
            // this stub falls back to the Image on the same object when none was set.
            get { return explicitImage != null ? explicitImage : GetComponent<Image>(); }
            set { explicitImage = value; }
        }
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        float min = 0f, max = 1f, val = 0f;
        bool whole;

        public float minValue { get { return min; } set { min = value; this.value = val; } }
        public float maxValue { get { return max; } set { max = value; this.value = val; } }
        public bool wholeNumbers { get { return whole; } set { whole = value; this.value = val; } }

        public float value
        {
            get { return val; }
            set
            {
                float v = whole ? (float)Math.Round(value) : value;
                val = max >= min ? Math.Clamp(v, min, max) : Math.Clamp(v, max, min);
            }
        }
    }

    public class ContentSizeFitter : MonoBehaviour
    {
        public enum FitMode { Unconstrained = 0, MinSize = 1, PreferredSize = 2 }

        public FitMode verticalFit { get; set; }
    }
}
