// Stands in for the Unity engine's UI slider: the values the scripts set, with no drawing.
namespace UnityEngine.UI {

    public class Slider : MonoBehaviour {
        public float maxValue = 1;
        public RectTransform fillRect;
        float current;

        // Kept between 0 and maxValue, as the slider shows it.
        public float value {
            get { return current; }
            set { current = System.Math.Clamp(value, 0, maxValue); }
        }
    }
}
