// Stand-in for the engine's EventSystem: whether the pointer is over the UI is what the host set.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>Set by the host.</summary>
        public static bool pointerOverGameObject;

        public bool IsPointerOverGameObject() => pointerOverGameObject;
    }
}
