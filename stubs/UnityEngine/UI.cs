// Stand-in for the Unity engine's UI: a slider is only its values; nothing is drawn.
namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float maxValue, value;
    }
}
