// Stand-in for UnityEngine.EventSystems (Unity UI package): UIBehaviour, the EventSystem and pointer
// events. Nothing is drawn, so a raycast into the UI finds nothing under the pointer.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        /// <summary>The first enabled EventSystem in the scene, or null.</summary>
        public static EventSystem current => systems.Count > 0 ? systems[0] : null;
        void OnEnable() => systems.Add(this);
        void OnDisable() => systems.Remove(this);

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => raycastResults.Clear();
    }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
