/*
 * Wraps a GameObject's 2D or 3D drag gesture so callers supply down, drag and drag-end callbacks,
 * while the widget itself plays a press sound. SetDrag stores the callbacks and registers the
 * widget's private handlers with the gesture library; those handlers forward to whatever callbacks
 * are stored. SetDrag must run before SetPlane or SetOffset, because those use the drag event it
 * creates. Both kinds clamp dragging to screen margins. The 3D kind widens its margins by the
 * screen adaptation offsets, and sets them only when that proxy is found.
 */
using Babybus;
using UnityEngine;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class DragEvent2DWidget : BaseWidget
    {
        public DragEvent2D dragEvent;

        private System.Action<DragEvent2D> _downAction;
        private System.Action<DragEvent2D> _dragAction;
        private System.Action<DragEvent2D> _dragEndAction;
        
        protected DragEvent2DWidget(Transform transform) : base(transform)
        {
            
        }
        
        /// <summary>
        /// Any callback may be null, because each forwarding handler uses a null-conditional call
        /// and skips a missing one.
        /// </summary>
        public DragEvent2D SetDrag(Canvas canvas,System.Action<DragEvent2D> downAction,System.Action<DragEvent2D> dragAction,System.Action<DragEvent2D> dragEndAction)
        {
            _downAction = downAction;
            _dragAction = dragAction;
            _dragEndAction = dragEndAction;
            
            dragEvent = gameObject.OnDrag2D(canvas,OnDown,OnDrag,OnDragEvent);
            // Fixed margins, passed in the same argument order as the 3D version.
            dragEvent.SetPositionLimit(50,50,100,30);

            return dragEvent;
        }

        /// <summary>
        /// Forwards the press first, then starts the press sound, which is tied to the widget's
        /// Token.
        /// </summary>
        private void OnDown(DragEvent2D de)
        {
            _downAction?.Invoke(de);
            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01001.ogg",Token);
        }
        
        private void OnDrag(DragEvent2D de)
        {
            _dragAction?.Invoke(de)
            ;
        }
        
        private void OnDragEvent(DragEvent2D de)
        {
            _dragEndAction?.Invoke(de);
        }
    }
    public class DragEvent3DWidget : BaseWidget
    {
        public DragEvent3D dragEvent;

        private System.Action<DragEvent3D> _downAction;
        private System.Action<DragEvent3D> _dragAction;
        private System.Action<DragEvent3D> _dragEndAction;
        
        protected DragEvent3DWidget(Transform transform) : base(transform)
        {
            
        }
        
        public DragEvent3D SetDrag(Camera camera,System.Action<DragEvent3D> downAction,System.Action<DragEvent3D> dragAction = null,System.Action<DragEvent3D> dragEndAction = null)
        {
            _downAction = downAction;
            _dragAction = dragAction;
            _dragEndAction = dragEndAction;
            
            dragEvent = gameObject.OnDrag3D(camera,OnDown,OnDrag,OnDragEvent);
            ScreenAdaptiveProxy screenAdaptiveProxy = AppCore.Facade.GetProxy<ScreenAdaptiveProxy>("ScreenAdaptiveProxy");
            // Without the proxy, SetPositionLimit is not called for the 3D drag.
            if (null != screenAdaptiveProxy)
            {
                // Half the horizontal offset is added to each side's base of 50, so a
                // LeftRightOffset of 100 gives 100 per side. The int cast truncates, so an offset
                // of 101 also gives 50 + 50.
                int leftDistance = 50 + (int)((float)screenAdaptiveProxy.LeftRightOffset / 2);
                int rightDistance = 50 + (int)((float)screenAdaptiveProxy.LeftRightOffset / 2);
                // A third of the vertical offset is added to the bases 180 and 30, so an
                // UpDownOffset of 90 gives 210 and 60.
                int upDistance = 180 + (int)((float)screenAdaptiveProxy.UpDownOffset / 3);
                int downDistance = 30 + (int)((float)screenAdaptiveProxy.UpDownOffset / 3);
                dragEvent.SetPositionLimit(leftDistance, rightDistance, upDistance, downDistance);//默认16：9
            }

            return dragEvent;
        }
        
        public void SetPlane(Plane plane)
        {
            dragEvent.SetPlane(plane);
        }
        
        public void SetOffset()
        {
            dragEvent.SetOffset(new Vector2());     
        }
        
        private void OnDown(DragEvent3D de)
        {
            _downAction?.Invoke(de);
            Audio.Sound.PlayAsync("_com/audio/sound/sfxcgty01001.ogg",Token);
        }
        
        private void OnDrag(DragEvent3D de)
        {
            _dragAction?.Invoke(de);
        }
        
        private void OnDragEvent(DragEvent3D de)
        {
            _dragEndAction?.Invoke(de);
        }
        
    }
}
