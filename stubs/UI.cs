// Stand-in for the Unity engine's UI and event system (not the engine): values only, nothing drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    /// <summary>The value stays clamped between minValue and maxValue, as the engine keeps it.</summary>
    public class Slider : Behaviour
    {
        float _min, _max = 1, _value;
        public float minValue { get { return _min; } set { _min = value; this.value = _value; } }
        public float maxValue { get { return _max; } set { _max = value; this.value = _value; } }
        public float value { get { return _value; } set { _value = Mathf.Clamp(value, _min, _max); } }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        void OnEnable() { current = this; }

        /// <summary>The host's pointer is never on the UI: its buttons are clicked by name.</summary>
        public bool IsPointerOverGameObject() { return false; }
    }
}
