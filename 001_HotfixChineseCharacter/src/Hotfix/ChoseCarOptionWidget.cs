/*
 * Shows one car option in a UI list as a child image that can be pressed and dragged. A press
 * enlarges the image and lets the drag component move it. If the first drag motion is mostly
 * vertical, the gesture goes to the drag-bar callbacks instead, and the option snaps back. On
 * release, an option still being dragged snaps back and sends its id as a selection, unless it is
 * already the chosen car. Set SetDownUpCallback and SetDragBarCallback before any pointer input,
 * because the handlers call those delegates directly.
 */
using Babybus.Evo.Gestures;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix
{
    public class ChoseCarOptionWidget : BaseWidget
    {
        /// <summary>
        /// Compared with ChoseCarProxy.currentChoseCarId and sent as the notification payload in
        /// ClickBtn.
        /// </summary>
        public string id;
        /// <summary>
        /// Original local position and uniform scale (the x component only) of the image, captured
        /// in Initialize and restored after each gesture.
        /// </summary>
        Vector3 _oriLocalP;
        float _oriLocalS;
        Transform _imgT;
        DragEvent2D _dragEvent;
        /// <summary>
        /// True from a press until a mostly vertical begin-drag clears it; decides whether drag and
        /// release act on the option or go to the bar callbacks.
        /// </summary>
        bool _isDragOption;
        Action<PointerEventData> _beginDragBar;
        Action<PointerEventData> _dragBar;
        Action<PointerEventData> _endDragBar;
        Action<ChoseCarOptionWidget> _downOption;
        Action<ChoseCarOptionWidget> _upOption;

        public const string AB = "vehicleworld/prefab/ui/chosecaroption.prefab";

        protected override void Initialize()
        {
            base.Initialize();

            // Child 2 is the draggable image, and children 0 and 1 are toggled by SetChose and
            // SetNotChose, so the prefab's child order must match.
            _imgT = transform.GetChild(2);
            _oriLocalP = _imgT.localPosition;
            _oriLocalS = _imgT.localScale.x;

            // Press, drag and end handlers are bound to the image relative to the UI canvas;
            // begin-drag is registered separately on the returned component.
            _dragEvent = _imgT.OnDrag2D(AppCore.UI.uiCanvas, DownOption, DragOption, DragEndOption);
            _dragEvent.OnBeginDrag(BeginDragOption);

            // Stays hidden until SetTex supplies a texture.
            gameObject.SetActive(false);
        }

        // designate callback for drag bar when drag option
        public void SetDragBarCallback(Action<PointerEventData> beginDragBar, Action<PointerEventData> dragBar, Action<PointerEventData> endDragBar)
        {
            _beginDragBar = beginDragBar;
            _dragBar = dragBar;
            _endDragBar = endDragBar;
        }

        public void SetDownUpCallback(Action<ChoseCarOptionWidget> down, Action<ChoseCarOptionWidget> up)
        {
            _downOption = down;
            _upOption = up;
        }

        void DownOption(DragEvent2D de)
        {
            _downOption(this);

            _isDragOption = true;
            // Enlarges to 1.45 times the original scale; for example, an original of 0.8 becomes
            // 1.16.
            _imgT.localScale = Vector3.one * _oriLocalS * 1.45f;
            _dragEvent.SetUpdatePositionState(true);
        }

        void BeginDragOption(DragEvent2D de)
        {
            var delta = de.PointerEventData.delta;
            // Vertical test: a delta of (2, 4) gives 4 > 3, so the gesture goes to the bar; a
            // delta of (4, 5) gives 5 > 6 false, so the option keeps dragging.
            if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x) * 1.5f)
            {
                _isDragOption = false;
                // Re-parents first in case SetImgParent moved the image, because the restored
                // local position is relative to the parent.
                ReturnImgParent();
                _imgT.localPosition = _oriLocalP;
                _imgT.localScale = Vector3.one * _oriLocalS;
                _dragEvent.SetUpdatePositionState(false);
                _beginDragBar(de.PointerEventData);
            }
        }

        void DragOption(DragEvent2D de)
        {
            if (_isDragOption)
            {
                _imgT.Translate(-100f, 100f, 0f, Space.Self);
            }
            else
            {
                _dragBar(de.PointerEventData);
            }
        }

        void DragEndOption(DragEvent2D de)
        {
            // Fires on every release, whichever branch follows.
            _upOption(this);

            if (_isDragOption)
            {
                _imgT.localScale = Vector3.one * _oriLocalS;
                _imgT.localPosition = _oriLocalP;
                // Only a release that stayed an option drag counts as a selection.
                ClickBtn();
            }
            else
            {
                _endDragBar(de.PointerEventData);
            }
        }

        public void SetTex(Texture tex)
        {
            var img = _imgT.GetComponent<Image>();
            // A new material copied from the current one receives the texture, so the shared
            // material is left unchanged.
            var material = new Material(img.material)
            {
                mainTexture = tex
            };
            img.material = material;
            gameObject.SetActive(true);
        }

        public Texture GetTex()
        {
            return _imgT.GetComponent<Image>().mainTexture;
        }

        void ClickBtn()
        {
            // Sends nothing when this option is already the current car, so re-tapping it has no
            // effect.
            if (AppCore.Facade.GetProxy<ChoseCarProxy>("ChoseCarProxy").currentChoseCarId != id)
            {
                AppCore.Facade.SendNotification("mapcmds_click_chose_car_option", id);
            }
        }

        public void SetChose()
        {
            // Chosen state shows child 1, hides child 0 and disables dragging; SetNotChose
            // reverses all three.
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
            _dragEvent.enabled = false;
        }

        public void SetNotChose()
        {
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(0).gameObject.SetActive(true);
            _dragEvent.enabled = true;
        }

        public void SetDragable(bool isDragable)
        {
            // A later SetChose or SetNotChose overrides this value.
            _dragEvent.enabled = isDragable;
        }

        protected override void OnDispose()
        {
            base.OnDispose();

            var img = _imgT.GetComponent<Image>();
            // Destroys the texture assigned through SetTex, then the Image component itself.
            UnityEngine.Object.Destroy(img.material.mainTexture);
            UnityEngine.Object.Destroy(img);
        }

        public void SetImgParent(Transform p)
        {
            _imgT.SetParent(p);
        }

        public void ReturnImgParent()
        {
            // Last sibling renders above children 0 and 1 in the UI.
            _imgT.SetParent(transform);
            _imgT.SetAsLastSibling();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChoseCarOptionWidget"/> class.
        /// </summary>
        protected ChoseCarOptionWidget(UnityEngine.Transform transform) : base(transform) { }

        /// <summary>
        /// Inits the finder. Usually in the form "Transform XXXXX; void InitFinder(){ this.XXXXX = this.transform.Find("%XXXXX"); }".
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
