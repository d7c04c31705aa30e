// Stand-in for UnityEngine.EventSystems (the engine is not here): no input events are raised.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }

    public class PointerEventData
    {
        public bool dragging { get; set; }
    }
}
