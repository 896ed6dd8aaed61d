// Stand-in for the engine's UI controls: they hold their values and draw nothing.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour { }

    public class Button : Behaviour { }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    /// <summary>The value is kept within minValue..maxValue.</summary>
    public class Slider : Behaviour
    {
        public float minValue;
        public float maxValue = 1;
        float current;

        public float value
        {
            get => current;
            set => current = Mathf.Clamp(value, minValue, maxValue);
        }

        public float normalizedValue => maxValue == minValue ? 0 : (current - minValue) / (maxValue - minValue);
    }

    public class ScrollRect : Behaviour
    {
        public Vector2 normalizedPosition;
    }
}
