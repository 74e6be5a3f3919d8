using System;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// The component a drag binding passes the drag on to.
    /// </summary>
    public enum DragComponentType
    {
        ScrollRect,
    }

    /// <summary>
    /// Callbacks of one drag binding made by UIComBinder.BindDragComponent.
    /// </summary>
    public class UIDragBinding
    {
        public Action onBeginDrag;
        public Action onEndDrag;
        public Action onClick;
    }

    /// <summary>
    /// Binds the pointer events of a UI object to callbacks while the bound component (a scroll
    /// rect on the target) still gets the drag itself.
    /// </summary>
    public static class UIComBinder
    {
        public static UIDragBinding BindDragComponent(GameObject target, Transform eventRoot, DragComponentType type)
        {
            var binding = new UIDragBinding();
            var scrollRect = type == DragComponentType.ScrollRect ? target.GetComponent<ScrollRect>() : null;
            var eventObj = eventRoot.gameObject;
            eventObj.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.BeginDrag, data =>
            {
                scrollRect?.OnBeginDrag(data);
                binding.onBeginDrag?.Invoke();
            }));
            eventObj.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Drag, data => scrollRect?.OnDrag(data)));
            eventObj.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.EndDrag, data =>
            {
                scrollRect?.OnEndDrag(data);
                binding.onEndDrag?.Invoke();
            }));
            eventObj.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerClick, data => binding.onClick?.Invoke()));
            return binding;
        }
    }
}
