// Stand-in for Unity's UI, event system and UnityEvent types: only the members the project calls,
// so its scripts can run without the engine.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Something drawn on a canvas: a rectangle of size pixels centred on transform.position (the
    /// stand-in for a RectTransform).
    /// </summary>
    public class Graphic : Behaviour
    {
        public Vector2 size;
    }

    /// <summary>
    /// A text label.
    /// </summary>
    public class Text : Graphic
    {
        public string text;
    }

    /// <summary>
    /// An image.
    /// </summary>
    public class Image : Graphic
    {
    }

    /// <summary>
    /// Finds the graphics under a pointer.
    /// </summary>
    public class GraphicRaycaster : MonoBehaviour
    {
        /// <summary>
        /// Adds each active Graphic under this object whose rectangle holds the pointer, topmost
        /// (drawn last) first.
        /// </summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            List<Graphic> hits = new List<Graphic>();
            this.collect(this.transform, eventData.position, hits);
            hits.Reverse();
            resultAppendList.AddRange(hits.Select(graphic => new RaycastResult { gameObject = graphic.gameObject }));
        }

        private void collect(Transform node, Vector2 point, List<Graphic> hits)
        {
            if (!node.gameObject.activeSelf)
                return;
            foreach (Graphic graphic in node.GetComponents<Graphic>())
            {
                Vector3 centre = graphic.transform.position;
                if (graphic.enabled && System.Math.Abs(point.x - centre.x) <= graphic.size.x / 2f && System.Math.Abs(point.y - centre.y) <= graphic.size.y / 2f)
                    hits.Add(graphic);
            }
            foreach (Transform child in node)
                this.collect(child, point, hits);
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// The scene's UI event system.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
    }

    /// <summary>
    /// Where a pointer is.
    /// </summary>
    public class PointerEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    /// <summary>
    /// A UI object under the pointer.
    /// </summary>
    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>
    /// A list of calls, wired in the scene, that Invoke makes in order.
    /// </summary>
    public class UnityEvent
    {
        internal List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            this.listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction listener in this.listeners.ToList())
                listener();
        }
    }
}
