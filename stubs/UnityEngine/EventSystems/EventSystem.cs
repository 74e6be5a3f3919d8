// Stand-in for the engine's EventSystem: the host's injected clicks, selection, and raycasts that hit only the clicked object.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> _systems = new List<EventSystem>();
        static EventSystem _current;
        /// <summary>The object the host's click went to: the pointer is on it from the press to the end of the release frame.</summary>
        static GameObject _clickTarget;
        static PointerEventData _clickData;
        static int _clickFrames;

        GameObject _selected;

        /// <summary>The live event system: the last one enabled, or a new one when none is left.</summary>
        public static EventSystem current
        {
            get
            {
                if (_current)
                {
                    return _current;
                }
                _systems.RemoveAll(s => !s);
                if (_systems.Count > 0)
                {
                    _current = _systems[_systems.Count - 1];
                    return _current;
                }
                var go = new GameObject("EventSystem");
                DontDestroyOnLoad(go);
                _current = go.AddComponent<EventSystem>();
                go.AddComponent<StandaloneInputModule>();
                return _current;
            }
        }

        public int pixelDragThreshold { get; set; } = 10;

        protected virtual void OnEnable()
        {
            _systems.Remove(this);
            _systems.Add(this);
            _current = this;
        }

        protected virtual void OnDestroy()
        {
            _systems.Remove(this);
            if (_current == this)
            {
                _current = null;
            }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            _selected = selected;
        }

        /// <summary>
        /// Nothing is drawn to test against: while the host's click is on an object, that object is
        /// hit when it is UI or a raycaster (a camera's physics raycaster) sees it; otherwise nothing.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            if (_clickTarget != null && (_clickTarget.transform is RectTransform || _clickData.pointerCurrentRaycast.module != null))
            {
                raycastResults.Add(_clickData.pointerCurrentRaycast);
            }
        }

        /// <summary>
        /// The click the host injects, sent as the engine's input module sends a touch: pointer enter
        /// to the target and its parents; down, up, then click to the first object up the target's
        /// parent chain that handles each; then pointer exit. A Button there invokes onClick, a Toggle flips.
        /// </summary>
        internal static void DispatchClick(GameObject target)
        {
            if (target == null || !target.activeInHierarchy)
            {
                Debug.LogWarning($"Click on {(target == null ? "null" : target.name)}: the object is not active.");
                return;
            }
            var system = current;
            if (!system.isActiveAndEnabled)
            {
                Debug.LogWarning($"Click on {target.name}: the EventSystem is disabled.");
                return;
            }
            if (!BlocksRaycasts(target))
            {
                Debug.LogWarning($"Click on {target.name}: a CanvasGroup above it lets raycasts through.");
                return;
            }
            // There is no mesh to hit, so the hit point is the object's own position.
            var hit = new RaycastResult { gameObject = target, module = RaycasterFor(target), worldPosition = target.transform.position };
            var data = new PointerEventData(system)
            {
                button = PointerEventData.InputButton.Left,
                position = RectTransformUtility.WorldToScreenPoint(null, target.transform.position),
                pointerCurrentRaycast = hit,
                pointerPressRaycast = hit,
                rawPointerPress = target,
            };
            if (_clickFrames == 0)
            {
                EngineLoop.EndOfFrame += EndClickFrame;
            }
            _clickTarget = target;
            _clickData = data;
            _clickFrames = 2;
            for (var t = target.transform; t != null; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
            }
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler);
            for (var t = target ? target.transform : null; t != null; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
            }
        }

        /// <summary>The finger is lifted on the frame after the press; after that frame the pointer is on nothing.</summary>
        static void EndClickFrame()
        {
            if (--_clickFrames > 0)
            {
                return;
            }
            _clickTarget = null;
            _clickData = null;
            EngineLoop.EndOfFrame -= EndClickFrame;
        }

        /// <summary>False when a CanvasGroup up the chain lets raycasts through, so the click would not land.</summary>
        static bool BlocksRaycasts(GameObject target)
        {
            for (var t = target.transform; t != null; t = t.parent)
            {
                foreach (var group in t.gameObject.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.blocksRaycasts)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>The canvas's raycaster for a UI object, else a camera's physics raycaster.</summary>
        static BaseRaycaster RaycasterFor(GameObject target)
        {
            if (target.transform is RectTransform)
            {
                for (var t = target.transform; t != null; t = t.parent)
                {
                    var found = t.gameObject.GetComponents<BaseRaycaster>();
                    if (found.Length > 0)
                    {
                        return found[0];
                    }
                }
            }
            return FindObjectOfType<PhysicsRaycaster>();
        }
    }
}
