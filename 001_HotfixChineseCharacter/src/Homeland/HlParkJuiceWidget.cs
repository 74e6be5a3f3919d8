/*
 * A draggable juice cup that can be given to a scene sprite. InitTool must run first: it stores
 * the press and release callbacks and both parents, and gives the juice mesh its own material copy
 * with a set level. A press or drag start fires the press callback and moves the cup under the
 * drag parent. A tap release sends it home and reports false. A drag end raycasts for a "场景精灵检测"
 * object whose sprite is neither eating nor in a kite, then sends the put-juice notification and
 * reports true; otherwise it reports false and pops the cup back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlParkJuiceWidget : HlParkToolBaseWidget
    {
        private float _fullHeight = 0.2f;

        private MeshRenderer _juiceMeshrender;
        private System.Action _downCallback;
        private System.Action<bool> _upCallback;
        private Transform _oriParent;
        private Transform _dragParent;

        protected HlParkJuiceWidget(Transform transform) : base(transform)
        {
        }

        public void InitTool(System.Action downCallback, System.Action<bool> upCallback, Transform dragParent)
        {
            _downCallback = downCallback;
            _upCallback = upCallback;
            _dragParent = dragParent;
            _oriParent = transform.parent;
            InitNormalData();
            //初始化材质
            _juiceMeshrender = _dragTrans.GetChild(0).GetChild(0).GetComponent<MeshRenderer>();
            // A private copy, so setting "_high" and "amplitude" affects only this cup and not
            // other renderers sharing the material.
            _juiceMeshrender.material = new Material(_juiceMeshrender.material);
            _juiceMeshrender.material.name = "new_" + _juiceMeshrender.material.name;
            _juiceMeshrender.material.SetFloat("_high", 0.17f);
            _juiceMeshrender.material.SetFloat("amplitude", 0.003f);
            // The home pose used by both resets is the original parent's origin at unit scale,
            // whatever pose the cup started with.
            _oriScale = Vector3.one;
            _oriLocalPos = Vector3.zero;
        }


      
        public void SetShowState()
        {
            _juiceMeshrender.material.SetFloat("_high", 0.17f);
            gameObject.SetActive(true);
            _boxCollider.enabled = true;
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive()) return;
            _downCallback?.Invoke();
            _isClicking = true;
            SetDragState();
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (_isClicking)
            {
                // A tap without a drag sends the cup straight home and reports false to the
                // release callback.
                _isClicking = false;
                RemoveDragState(false);
                transform.SetParent(_oriParent);
                _dragTrans.localPosition = _oriLocalPos;
                _dragTrans.localScale = _oriScale;
                _upCallback?.Invoke(false);
            }
        }

        protected override void BeginDrag(PointerEventData data)
        {
            // If a press already entered the drag state, only the mark is cleared. Otherwise the
            // interaction check, press callback and drag state happen here.
            if (_isClicking)
            {
                _isClicking = false;
            }
            else
            {
                if (!CheckIsCanInteractive()) return;
                _downCallback?.Invoke();
                SetDragState();
            }

            _isDraging = true;
        }

        protected override void EndDrag(PointerEventData data)
        {
            if (_isDraging)
            {
                // The collider is off during the raycast so the cup cannot hit itself. On success
                // it stays off; on failure FailResetTool re-enables it after the scale-in.
                _boxCollider.enabled = false;
                _isDraging = false;
                _ray = _mainCamera.ScreenPointToRay(data.position);
                _hits = Physics.RaycastAll(_ray);
                bool isSucess = false;
                for (var i = 0; i < _hits.Length; i++)
                {
                    // The first qualifying hit in RaycastAll's order receives the juice.
                    // RaycastAll does not sort hits by distance.
                    if (_hits[i].transform.name.Contains("场景精灵检测") &&
                        !ParkProxy.CheckIsSpriteEat(_hits[i].transform.name) &&
                        !ParkProxy.CheckIsSpriteInKite(_hits[i].transform.name))
                    {
                        Log.Info("检测到目标对象" + _hits[i].transform.name);
                        _dragTrans.localScale = Vector3.one;
                        ParkProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName);
                        EndInput();
                        isSucess = true;
                        // The notification carries the hit object's name and this widget.
                        AppCore.Facade.SendNotification("hlparkspritecmds_put_juice_to_sprite", _hits[i].transform.name, this);
                        //成功
                        _upCallback?.Invoke(true);
                        break;
                    }
                }

                if (!isSucess)
                {
                    _upCallback?.Invoke(false);
                    FailResetTool();
                }
            }
        }

        protected override void SetDragState()
        {
            base.SetDragState();
            transform.SetParent(_dragParent);
        }

        public void FailResetTool()
        {
            RemoveDragState(false);
            transform.SetParent(_oriParent);
            transform.localPosition = _oriLocalPos;
            transform.localEulerAngles = Vector3.zero;
            // Scale starts at zero and tweens to the home scale over 0.125 s. The collider is
            // switched on only when that finishes, so the cup cannot be grabbed mid-pop.
            transform.localScale = Vector3.zero;
            transform.DOScale(_oriScale, 0.125f).SetLink(this.gameObject)
                .OnComplete(() => { _boxCollider.enabled = true; });
        }

        /// <summary>
        /// Hides the cup and puts it back home with no animation. The collider is left as it was,
        /// and SetShowState later refills the level and switches it back on.
        /// </summary>
        public void SuccessResetTool()
        {
            ResetDragLayer();
            gameObject.SetActive(false);
            transform.SetParent(_oriParent);
            transform.localPosition = _oriLocalPos;
            transform.localScale = _oriScale;
            transform.localEulerAngles = Vector3.zero;
        }
    }
}
