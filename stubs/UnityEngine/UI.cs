// Stand-in for Unity's UI and event system: graphics with a screen rect, and an EventSystem that
// finds the active graphics under a screen point.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Rect rect;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        void OnEnable() => current = this;

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.AddRange(FindObjectsOfType<Graphic>().Where(g => g.enabled && g.rect.Contains(eventData.position)).Select(g => new RaycastResult { gameObject = g.gameObject }));
        }
    }
}
