// Stand-in for UnityEngine.UI (the engine is a host: plain stand-in, nothing is drawn). The components keep
// what they would show, which the player's `screen` command prints.
using System;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour { }

    public class Slider : Behaviour
    {
        float current;
        public float minValue = 0f;
        public float maxValue = 1f;
        // The slider's On Value Changed event, wired by the scene.
        public Action onValueChanged;

        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                if (onValueChanged != null) onValueChanged();
            }
        }
    }
}
