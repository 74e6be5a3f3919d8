/*
 * Wraps one draggable grill item: it finds the item's scaled child, renderer and collider, gives
 * the item a camera-facing drag plane, and reports presses and releases to callbacks supplied by
 * its owner. InitDrag must run before SetEnable or MoveBack, since it creates the drag widget and
 * records the home position that MoveBack returns to. While dragged, the item sits on layer 12 and
 * goes back to layer 0 on release or on a TV confirm. Once AddRemoteControlButtonListen has been
 * called, an Ok or Select press on the TV remote fires the one-shot trigger callback set through
 * InitTVEvent.
 */
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e00
{
    public class BbqItem : BaseWidgetWithSObject
    {
        public Transform Item { get; private set; }  
        public Transform ScalePoint { get; private set; }
        public Renderer Renderer { get; private set; }
        public Collider Coll { get; private set; }
        public DragEvent3D drag;
        public float targetPaintRate = 0.15f;
        public bool isGetEaten = false;

        private Vector3 _oriPos;
        private Material _mat;
        private Action<BbqItem> _onDown;
        private Action<BbqItem> _onUp;
        private Action<BbqItem> _triggerCallback;
        private DragEvent3DWidget _dragWidget;
        private bool _isChangeLayer;

        protected BbqItem(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            Item = transform;
            // Renderer and Coll both come from the first child of this point, so that child's
            // position in the hierarchy matters.
            ScalePoint = FindObject("缩放点", transform).transform;
            Renderer = ScalePoint.GetChild(0).GetComponent<Renderer>();
            Coll = ScalePoint.GetChild(0).GetComponent<Collider>();
        }
        protected override void Initialize()
        {
            base.Initialize();
            // Renderer.material gives this renderer its own material instance, so the mask set in
            // SetMaterialTex changes only this item.
            _mat = Renderer.material;
        }

        public void FindOutside(Transform outParent) 
        {
        }

        public void SetMaterialTex(RenderTexture tex)
        {
            _mat.SetTexture("_MaskTex", tex);
        }

        public void InitTVEvent(Action<BbqItem> triggerCallback)
        {
            _triggerCallback = triggerCallback;
        }

        /// <summary>
        /// This can be called again: the drag widget is created once and reused, while the plane,
        /// callbacks and home position are refreshed from the item's current position.
        /// </summary>
        public void InitDrag(Camera cam, Action<BbqItem> onDown, Action<BbqItem> onUp)
        {
            _isChangeLayer = true;
            if(_dragWidget == null)
            {
                _dragWidget = this.AddWidget<DragEvent3DWidget>(transform);
            }
            drag = _dragWidget.SetDrag(cam, OnDown, null, OnUp);
            // The drag plane faces along the camera's forward axis and passes 0.2 units toward
            // negative z from the item, so the dragged item stays at that depth.
            drag.SetPlane(new Plane(cam.transform.forward, Item.position + Vector3.forward * -0.2f));
            _onUp = onUp;
            _onDown = onDown;

            drag.SetUpdatePositionState(true);

            drag.enabled = true;
            _oriPos = Item.position;
        } 
        
        public void SetEnable(bool isEnable)
        {
            _dragWidget.dragEvent.enabled = isEnable;
        }

        public void RemoveUpCallback()
        {
            _onUp = null;
            RemoveRemoteControlButtonListen();
        }

        void OnDown(DragEvent3D ob)
        {
            ChineseCharacterUtility.ChangeLayer(transform, 12);
            _onDown?.Invoke(this);
        }

        void OnUp(DragEvent3D ob)
        {
            // _isChangeLayer is set only by InitDrag, so an item never set up for dragging keeps
            // its layer.
            if(_isChangeLayer)
            {
                ChineseCharacterUtility.ChangeLayer(transform, 0);
            }
            RemoveRemoteControlButtonListen();
            _onUp?.Invoke(this);
        }

        /// <summary>
        /// Drag stays off for the 0.4 s trip home, and the completion check skips re-enabling it if
        /// the object was destroyed or deactivated in the meantime, for example when it is hidden
        /// after being eaten.
        /// </summary>
        public void MoveBack()
        {
            drag.enabled = false;
            Item.DOMove(_oriPos, 0.4f)
                .SetLink(Item.gameObject)
                .OnComplete(() => 
                {
                    if (gameObject && gameObject.activeSelf)
                        drag.enabled = true;
                });
        }


        #region 绑定TV遥控器按键

        public void AddRemoteControlButtonListen()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
        }

        void RemoveRemoteControlButtonListen()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
        }

        /// <summary>
        /// This handler acts only while the default remote manifest is current. The listener is
        /// removed and the trigger callback is cleared right after it is invoked, so one press
        /// fires it once and InitTVEvent must run again before the next press.
        /// </summary>
        void OnPressTVButton(object buttonObject)
        {
            if(RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }

            var button = (RemoteControlButton)buttonObject;
            if (button == RemoteControlButton.Ok || button == RemoteControlButton.Select)
            {
                if(_isChangeLayer)
                {
                    ChineseCharacterUtility.ChangeLayer(transform, 0);
                }
                RemoveRemoteControlButtonListen();
                _triggerCallback.Invoke(this);
                _triggerCallback = null;
            }
        }
        #endregion
    }
}
