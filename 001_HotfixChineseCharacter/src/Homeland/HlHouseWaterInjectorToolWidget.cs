/*
 * Drives the draggable watering can. A tap scales it up and, on release, calls the callback given
 * to InitTool. A drag moves it inside a fixed height band and plays a continuous water effect; on
 * release the can tweens home and the idle stream resumes. The three water effects are looked up
 * under the tool's transform on first use and cached. While _isPlayingInteractiveEffect is set
 * from outside, new presses and drags return early; EndDrag clears it.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    //主线精灵之家使用
    public class HlHouseWaterInjectorToolWidget:HlHouseToolBaseWidget
    {
        private enum WaterEffectType
        {
            静止流水,
            点击喷水,
            拖拽喷水
        }
        
        private WaterEffectType _currentWaterEffect;

        private GameObject _idleEffect;
        
        private GameObject _normalWaterEffect;
        
        private GameObject _dragWaterEffect;

        private System.Action _clickWaterCallback;
        
        private Transform _plane;

        private bool _isPlayingInteractiveEffect; //是否正在播放可交互的动画 如果正在播放此时点击不能重复播放
        
        

        /// <summary>
        /// Must run before any input. It sets the tap callback, the pressed scale (1 × 1.1 = 1.1)
        /// and the plane for the drag particles, which PlayDragEffect and StopDragEffect read
        /// without a null check.
        /// </summary>
        public void InitTool(System.Action clickWaterCallback,Transform plane)
        {
            _clickWaterCallback = clickWaterCallback;
            InitNormalData();
            SetInputLimit(HouseLimitAreaType.花园种植限制区);
            _oriScale = Vector3.one;
            _dragScale = 1.1f;
            _plane = plane;
            _currentWaterEffect = WaterEffectType.静止流水;
        }
        
        public void ShowTool(System.Action action)
        {
            // Kills running tweens and starts from zero scale, so the tool pops to full size over
            // 0.2 s. Drag is enabled and the action runs only when that tween completes, and
            // SetLink stops the tween if the object is destroyed first.
            transform.DOKill();
            transform.localScale = Vector3.zero;
            gameObject.SetActive(true);
            transform.DOScale(1f, 0.2f).SetLink(gameObject).OnComplete(() =>
            {
                SetIsCanDrag(true);
                action?.Invoke();
            });
        }

        //显示待机流水
        public void ShowIdleWater()
        {
            if (_idleEffect == null)
            {
                _idleEffect = FindObject("汉字@浇水壶_NOani_0/浇水壶_1/浇水壶_2/浇水壶_3/浇水壶_4/浇水壶_5/tx_001/浇水壶流水特效",transform);
                EffectManager.ShowHolders(_idleEffect.name,_idleEffect);
            }
            
            _idleEffect.SetLayer(0);
            // Deactivating and then activating re-runs the activation even when the effect is
            // already visible.
            _idleEffect.SetActive(false);
            _idleEffect.SetActive(true);
            
        }

        void HideIdleWater()
        {
            if (_idleEffect == null)
            {
                return;
            }
            _idleEffect.SetActive(false);
        }
        
        
                
        //显示点击流水
        public void ShowNormalWater()
        {
            // The tap spray replaces the idle stream.
            HideIdleWater();
            if (_normalWaterEffect==null)
            {
                _normalWaterEffect = FindObject("汉字@浇水壶_NOani_0/浇水壶_1/浇水壶_2/浇水壶_3/浇水壶_4/浇水壶_5/tx_001/WateringEffect_Holder",transform);
                EffectManager.ShowHolders(_normalWaterEffect.name,_normalWaterEffect);
            }
            _normalWaterEffect.SetActive(false);
            _normalWaterEffect.SetActive(true);
        }
        
        void HideNormalWater()
        {
            if (_normalWaterEffect == null)
            {
                return;
            }
            _normalWaterEffect.SetActive(false);
        }
        
        //显示拖拽流水
        void PlayDragEffect()
        {
            HideIdleWater();
            HideNormalWater();

            if (_dragWaterEffect == null)
            {
                _dragWaterEffect = FindObject("汉字@浇水壶_NOani_0/浇水壶_1/浇水壶_2/浇水壶_3/浇水壶_4/浇水壶_5/tx_001/DragWaterEffect_Holder",transform);
                EffectManager.ShowHolders(_dragWaterEffect.name,_dragWaterEffect);
                // Runs once, with the cached holder: both particle systems get _plane as collision
                // plane 0, so their drops collide with that plane.
                FindObject("浇水壶持续浇水特效(Clone)/eff_shuizhu", _dragWaterEffect.transform).GetComponent<ParticleSystem>().collision.SetPlane(0, _plane.transform);
                FindObject("浇水壶持续浇水特效(Clone)/eff_shuidi", _dragWaterEffect.transform).GetComponent<ParticleSystem>().collision.SetPlane(0, _plane.transform);
            }
            // OnDragAction and InEdgeCallback call this each time they run, so the plane and
            // effect are re-activated and the notification is sent on every call.
            _plane.gameObject.SetActive(true);
            _dragWaterEffect.SetActive(true);
            AppCore.Facade.SendNotification("hlhouseplantingcmds_click_water_injector");
        }

        void StopDragEffect()
        {
            if (_dragWaterEffect != null)
            {
                _dragWaterEffect.SetActive(false);
            }
            // Ending a drag always falls back to the idle stream, whatever was showing before.
            _plane.gameObject.SetActive(false);
            ShowIdleWater();
        }
        
        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            } 
            // A press during the watering animation is ignored; because _isClicking stays false,
            // the matching ClickUp also returns early.
            if (_isPlayingInteractiveEffect)
            {
                return;
            }
            base.ClickDown(data);
            _isClicking = true;
            // Scales to _oriScale × _dragScale over 0.125 s as press feedback.
            _dragTrans.DOScale(_oriScale * _dragScale, 0.125f).SetLink(_dragTrans.gameObject);
        }

        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking)
            {
                return;
            }
            _isClicking = false;
            base.ClickUp(data);
            if (_isPlayingInteractiveEffect)
            {
                return;
            }
            // Reached only for a press that did not turn into a drag, since BeginDrag clears
            // _isClicking.
            _clickWaterCallback?.Invoke();
        }
        
        
        
        

        protected override void BeginDrag(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }   
            if (_isPlayingInteractiveEffect)
            {
                return;
            }
            base.BeginDrag(data);
            // Clears the pending tap so that releasing after a drag does not fire the tap
            // callback.
            _isClicking = false;
            SetDragState();
            _isDraging = true;
        }

        protected override void SetDragState()
        {
            base.SetDragState();
            // Tilts the can about its local z-axis while dragging: Vector3.back * 15 gives z =
            // -15.
            _dragTrans.DOLocalRotate(Vector3.back * 15, 0.125f).SetLink(_dragTrans.gameObject);
        }

        private Vector3 _dragPos;

        protected override void OnDragAction(Vector3 pos)
        {
            if (!_isCanDrag)
            {
                return;
            }
            _dragPos = GetPosition(pos);

            // Keeps the can inside a vertical band. A y above 1.42 is set to 1.4, and a y below
            // 0.48 is set to 0.48. For example, y = 2.0 becomes 1.4, y = 0.3 becomes 0.48, and y =
            // 1.0 is kept.
            if (_dragPos.y > 1.42f)
            {
                _dragPos.y = 1.4f;
            }
            else if (_dragPos.y < 0.48f)
            {
                _dragPos.y = 0.48f;
            }
            _dragTrans.position = _dragPos;
            
            PlayDragEffect();
        }

        protected override void InEdgeCallback(Vector3 pos)
        {
            if (!_isCanDrag)
            {
                return;
            }
            // A zero position counts as no pointer position and leaves the can where it is.
            if (pos != Vector3.zero && _dragTrans!=null)
            {
                _dragPos = GetPosition(pos);

                if (_dragPos.y > 1.42f)
                {
                    _dragPos.y = 1.4f;
                }
                else if (_dragPos.y < 0.48f)
                {
                    _dragPos.y = 0.48f;
                }
                _dragTrans.position = _dragPos;
                
                PlayDragEffect();
            }
        }

        protected override void EndDrag(PointerEventData data)
        {
            if (!_isDraging)
            {
                return;
            }
            // Cleared first so a repeated EndDrag returns early. Clearing the playing flag last
            // reopens taps and drags.
            _isDraging = false;
            base.EndDrag(data);
            RemoveDragState(true);
            ResetPos();
            
            StopDragEffect();
            SetIsInShowingInteractiveEffect(false);
        }
        
        

        public void SetIsInShowingInteractiveEffect(bool isPlaying)
        {
            _isPlayingInteractiveEffect = isPlaying;
        }


        private void ResetPos()
        {
            // The collider stays off while the can tweens back, so it cannot be grabbed
            // mid-flight. It is re-enabled when the 0.25 s move completes; the 0.125 s scale
            // finishes earlier.
            _boxCollider.enabled = false;
            _dragTrans.DOScale(_oriScale, 0.125f).SetLink(_dragTrans.gameObject);
            _dragTrans.DOLocalRotate(Vector3.zero, 0.25f).SetLink(_dragTrans.gameObject);
            _dragTrans.DOLocalMove(_oriLocalPos, 0.25f).SetLink(_dragTrans.gameObject).OnComplete(() => { _boxCollider.enabled = true; });
        }

        protected HlHouseWaterInjectorToolWidget(Transform transform) : base(transform)
        {
        }
    }
}
