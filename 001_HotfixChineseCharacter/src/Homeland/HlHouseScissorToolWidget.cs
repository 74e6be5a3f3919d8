/*
 * Handles a draggable scissor tool in the planting area. InitTool locates the drag transform,
 * animator and effect holder, enables the collider and sets the input name and limit area, so it
 * must run before any pointer input. Pressing scales the tool up, and dragging moves it and
 * raycasts for planting points. Each frame over a point sends a cut notification carrying the
 * point and this widget. Releasing tweens the tool back and then runs the flower check.
 * PlayCutAnim sets _isCutting for 0.46 s, which blocks presses, drag starts and drag moves.
 */
using System;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseScissorToolWidget :HlHouseToolBaseWidget
    {

        private int _price;
        private ToolGetType _getType;
        private string _toolName;
        /// <summary>
        /// A locked tool still reacts to a press, but it cannot be dragged and ShowObj will not
        /// show it.
        /// </summary>
        private bool _isLock;
        private Animator _animator;
        /// <summary>
        /// True while the cut animation runs. ClickDown, BeginDrag and OnDragAction all return
        /// early while it is set.
        /// </summary>
        private bool _isCutting;
        
        private GameObject _scissorsEffect;
        
        private Action _reduceFlower;
        /// <summary>
        /// Invoked once the return tween finishes. It is null-checked because nothing here assigns
        /// it.
        /// </summary>
        private Action _checkFlower;

        protected HlHouseScissorToolWidget(Transform transform) : base(transform)
        {
        }

        public void InitTool(string toolName, bool isLock) {
            _dragTrans = BaseView.FindObject("种植区_种植道具_剪刀",transform).transform;
            // The collider is switched on so the tool can receive pointer hits.
            _dragTrans.GetComponent<BoxCollider>().enabled = true;
            _animator = BaseView.FindObject("种植区_种植道具_剪刀/汉字@剪刀_NOani_0",transform).GetComponent<Animator>();
            _scissorsEffect = BaseView.FindObject("种植区_种植道具_剪刀/汉字@剪刀_NOani_0/ScissorEffect_Holder",transform);
            _toolName=toolName;
            _isLock = isLock;
            SetIsCanDrag(true);
            InitNormalData();
            SetInputLimit(HouseLimitAreaType.花园种植限制区);
            _inputControl.ResetInputName(_toolName);
            // Hiding before showing leaves the effect holder shown, whatever state it was in
            // before.
            App.Main.EffectManager.HideHolders("ScissorEffect_Holder", _scissorsEffect.gameObject);
            App.Main.EffectManager.ShowHolders("ScissorEffect_Holder", _scissorsEffect.gameObject);
        }

        protected override void SetDragState()
        {
            HouseProxy.SendInteractive(_toolName, false);
            // The scissor effect stays hidden while the tool is dragged. RemoveDragState shows it
            // again once the tool is back.
            App.Main.EffectManager.HideHolders("ScissorEffect_Holder", _scissorsEffect.gameObject);
            ReadToolName(_toolName);
            base.SetDragState();
        }

        protected override void InEdgeCallback(Vector3 pos)
        {
            // Vector3.zero is treated as "no position" and ignored.
            if (pos != Vector3.zero && _dragTrans != null)
            {
                var newPos = GetPosition(pos);
                // Clamps x to at least 35 while at the edge. For example, a position at x 30 is
                // placed at 35. Normal dragging clamps at 34.
                if (newPos.x < 35f)
                {
                    newPos.x = 35f;
                }
                _dragTrans.position = newPos;
            }
        }

        protected override void ClickDown(PointerEventData data)
        {
            if(!CheckIsCanInteractive() || _isCutting)return;
            StartInput();
            _isClicking = true;
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false); 
            // Earlier tweens are killed first so they do not fight the new scale-up.
            _dragTrans.DOKill();
            _dragTrans.DOScale(_oriScale*_dragScale,0.125f).SetLink(_dragTrans.gameObject);
        }

        protected override void BeginDrag(PointerEventData data)
        {
            if (!CheckIsCanInteractive() || _isCutting) return;
            // A locked tool neither marks itself dragging nor enters the drag state, so it
            // stays in place.
            if(_isLock)return;
            _isDraging=true;
            SetDragState();
        }

        protected override void OnDragAction(Vector3 pos)
        {
            if(!_isDraging||_isCutting)return;
            var newPos =GetPosition(pos);
            if (newPos.x < 34f)
            {
                newPos.x = 34f;
            }
            _dragTrans.position = newPos;
            
            Vector3 screenPos = pos;
            
            Ray ray = _mainCamera.ScreenPointToRay(screenPos);  
            RaycastHit[] hits = new RaycastHit[10];  
            // Up to 10 hits within 500 units fill the buffer. The first one, in buffer order,
            // whose name contains the planting-point marker is used.
            int len= Physics.RaycastNonAlloc(ray, hits, 500);
            Transform tf=null;
            for (int i = 0; i < len; i++)
            {
                var hit = hits[i].collider.transform;
                if (hit.name.Contains("种植点"))
                {
                    tf = hit;
                    break;
                }
            }
            if (tf)
            {
                // Sent on every drag frame while the ray is over a point. Passing this widget lets
                // the handler reach the tool, for example to call PlayCutAnim.
                AppCore.Facade.SendNotification("hlhouseplantingcmds_scissor_cut_plant",new object[]{tf,this});
            }
            else
            {
                // Moving off all planting points stops the cut animation straight away.
                StopCutAnim();
            }
        }

        protected override void ClickUp(PointerEventData data)
        {
            // Only a press that ClickDown accepted leads to the release handling.
            if (!_isClicking) return;
            _isClicking = false;
            _isDraging=false;
            RemoveDragState(false);

        }

        /// <summary>
        /// Clears cutting and input, then tweens position and scale back over 0.25 s. Only after
        /// the scale tween completes are the effect and drag layer restored and _checkFlower run.
        /// </summary>
        protected override void RemoveDragState(bool isSuccess)
        {
            EndInput();
            _isCutting = false;
            StopCutAnim();
            HouseProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName, true);
            _dragTrans.DOKill();
            _dragTrans.DOLocalMove(_oriLocalPos,0.25f).SetLink(_dragTrans.gameObject);
            _dragTrans.DOScale(_oriScale,0.25f).SetLink(_dragTrans.gameObject).OnComplete(()=>
            {
                App.Main.EffectManager.HideHolders("ScissorEffect_Holder", _scissorsEffect.gameObject);
                App.Main.EffectManager.ShowHolders("ScissorEffect_Holder", _scissorsEffect.gameObject);
                ResetDragLayer();
                _checkFlower?.Invoke();
            });
        }

        /// <summary>
        /// Not awaitable. _isCutting blocks input for 0.46 s, unless RemoveDragState clears it
        /// earlier.
        /// </summary>
        public async void PlayCutAnim()
        {   
            _isCutting = true;
            _animator.SetBool("Cut",true);
            await UniTask.DelaySeconds(0.46f).SuppressCancellationThrow();
            _isCutting = false;
            StopCutAnim();
        }

        public void StopCutAnim()
        {
            _animator.SetBool("Cut",false);
        }

        public void ShowObj()
        {
            if (_isLock)
            {
                return;
            }
            gameObject.SetActive(true);
        }
    }
}
