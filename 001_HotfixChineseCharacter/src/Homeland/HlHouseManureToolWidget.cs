/*
 * Drives the fertilizer tool that the player drags across the garden, from the first press to the
 * return to its resting place. A press or drag start enters the drag state. Each drag step moves
 * the tool with a clamped x position and raycasts for a collider whose name contains "种植点". A hit
 * sends a notification carrying that collider and this widget; a miss plays the "Flow" animation.
 * PlayManureAnim sets _isManuring for about two seconds, and while it is set all input except
 * release is ignored. A release during that time is deferred by polling every 0.1 seconds until
 * RemoveDragState can tween the tool back. InitTool must run before any input, because it sets the
 * animator and effect objects every later step uses.
 */
using System;
using Animancer;
using App.Main;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;
using Hotfix.ChineseCharacter.Download;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseManureToolWidget : HlHouseToolBaseWidget
    {
        /// <summary>
        /// Serves as the input name given to the input control, the name sent to
        /// HouseProxy.SendInteractive and the name read aloud on pickup.
        /// </summary>
        private string _toolName;
        private Animator _animator;
        /// <summary>
        /// Set by PlayManureAnim and cleared when its delay ends or by RemoveDragState; while set,
        /// ClickDown, BeginDrag and OnDragAction return early, and ClickUp defers the return
        /// animation.
        /// </summary>
        private bool _isManuring;
        /// <summary>
        /// Effect holder inside the tool model; its first child carries the particle systems whose
        /// collision planes are set in PlayManureAnim.
        /// </summary>
        private GameObject _fertilizarEffect;
        /// <summary>
        /// Holder supplied by the owning furniture widget; its first child becomes the particle
        /// collision plane, so particles land on the ground rather than passing through it.
        /// </summary>
        private GameObject _fertilizerEffectPlane;

        /// <summary>
        /// Looks up the animator and effect holder by their hierarchy paths under this transform,
        /// enables dragging and binds the input control to the tool name. It then limits input to
        /// the garden planting area.
        /// </summary>
        public void InitTool(string toolName, GameObject effectPlane)
        {
            _animator = BaseView.FindObject("汉字@肥料_NOani_0", transform).GetComponent<Animator>();
            _fertilizarEffect = BaseView.FindObject("汉字@肥料_NOani_0/fertilizer_1/fertilizer_2/fertilizer_3/fertilizer_6/tx_001/FertilizerEffect_Holder",
                transform);
            _fertilizerEffectPlane = effectPlane;
            _toolName = toolName;
            SetIsCanDrag(true);
            InitNormalData();
            _inputControl.ResetInputName(_toolName);
            SetInputLimit(HouseLimitAreaType.花园种植限制区); 
        }

        /// <summary>
        /// Tells HouseProxy the tool is in use, switches to the "PickUp" animation and reads the
        /// tool name before the base class takes over the drag.
        /// </summary>
        protected override void SetDragState()
        {
            HouseProxy.SendInteractive(_toolName, false);
            SetTriggerAnim("PickUp");
            ReadToolName(_toolName);
            base.SetDragState();
        }

        /// <summary>
        /// A zero position is treated as no position and ignored. Otherwise x is raised to at least
        /// 35; for example, a computed x of 20 becomes 35 while y and z are kept.
        /// </summary>
        protected override void InEdgeCallback(Vector3 pos)
        {
            if (pos != Vector3.zero && _dragTrans != null)
            {
                Vector3 p = GetPosition(pos);
                if (p.x < 35)
                {
                    p.x = 35;
                }

                _dragTrans.position = p;
            }
        }

        /// <summary>
        /// Setting _isClicking here keeps BeginDrag from entering the drag state a second time for
        /// the same press.
        /// </summary>
        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive() || _isManuring)
            {
                return;
            }

            _isClicking = true;
            SetDragState();
        }

        /// <summary>
        /// A drag can begin without a prior ClickDown, so the drag state is entered here only when
        /// no click has already done it.
        /// </summary>
        protected override void BeginDrag(PointerEventData data)
        {
            if (!CheckIsCanInteractive() || _isManuring)
            {
                return;
            }

            _isDraging = true;
            if (!_isClicking)
            {
                _isClicking = true;
                SetDragState();
            }
        }

        protected override void OnDragAction(Vector3 pos)
        {
            if (!_isCanDrag || !_isDraging || _isManuring)
            {
                return;
            }

            // The clamp here is 33.8, so a computed x of 30 becomes 33.8.
            Vector3 point2D = GetPosition(pos);
            if (point2D.x < 33.8f)
            {
                point2D.x = 33.8f;
            }

            _dragTrans.position = point2D;
            Vector3 mousePos = pos;
            Ray ray = _mainCamera.ScreenPointToRay(mousePos);
            // The ten-slot buffer keeps only the first ten hits within 500 units; the loop then
            // takes the first one in buffer order whose name matches.
            RaycastHit[] targetHit = new RaycastHit[10];
            int hitNum = Physics.RaycastNonAlloc(ray, targetHit, 500);
            Transform targetTrans = null;
            for (int i = 0; i < hitNum; i++)
            {
                Transform target = targetHit[i].collider.transform;
                if (target.name.Contains("种植点"))
                {
                    targetTrans = target;
                    break;
                }
            }

            if (targetTrans)
            {
                Facade.SendNotification("hlhouseplantingcmds_manure_growing_plant", targetTrans, this);
            }
            else
            {
                // PlayFlowAnim switches animation only while both _isDraging and _isClicking are
                // true.
                PlayFlowAnim();
            }
        }

        /// <summary>
        /// Only a press that began through ClickDown or BeginDrag is handled. Flags are cleared
        /// first so that a PlayFlowAnim call later in PlayManureAnim does not restart "Flow" after
        /// release.
        /// </summary>
        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking)
            {
                return;
            }

            EndInput();
            _isClicking = false;
            _isDraging = false;
            if (_isManuring)
            {
                CheckIsManuring();
            }
            else
            {
                RemoveDragState();
            }
        }

        /// <summary>
        /// An empty 0.1-second tween serves as a timer that re-checks _isManuring until
        /// PlayManureAnim clears it, then returns the tool. SetLink kills the timer with this game
        /// object, which ends the polling.
        /// </summary>
        private void CheckIsManuring()
        {
            DOTween.To(() => 0, x => { }, 1, 0.1f).OnComplete(() =>
            {
                if (_isManuring)
                {
                    CheckIsManuring();
                }
                else
                {
                    RemoveDragState();
                }
            }).SetLink(gameObject);
        }

        /// <summary>
        /// Stops the effect and plays "PutBack", and removes the edge callback registered for this
        /// input name. It then kills running tweens so the 0.25-second move and scale back to the
        /// original values are not fought by an older tween. ResetDragLayer runs only when the
        /// scale tween completes.
        /// </summary>
        protected override void RemoveDragState(bool isSuccess = false)
        {
            _isManuring = false;
            EffectManager.StopIdentities(_fertilizarEffect.GetComponent<EffectHolder>().Address, _fertilizarEffect);
            StopManureAnim();
            HouseProxy.RemoveSceneObjDragEdgeCallback(_inputControl.InputName);
            _dragTrans.DOKill();
            _dragTrans.DOLocalMove(_oriLocalPos, 0.25f).SetLink(_dragTrans.gameObject);
            _dragTrans.DOScale(_oriScale, 0.25f).SetLink(_dragTrans.gameObject).OnComplete(() => { ResetDragLayer(); });
        }

        /// <summary>
        /// Runs as async void, so callers do not wait for it. The effect holders are hidden and
        /// then shown, which restarts the effects each time.
        /// </summary>
        public async void PlayManureAnim()
        {
            _isManuring = true;
            EffectManager.HideHolders("FertilizerEffect_Holder", _fertilizarEffect);
            EffectManager.ShowHolders("FertilizerEffect_Holder", _fertilizarEffect);
            EffectManager.HideHolders("FertilizerEffectPlane_Holder", _fertilizerEffectPlane);
            EffectManager.ShowHolders("FertilizerEffectPlane_Holder", _fertilizerEffectPlane);
            // The planes are set only when both holders have a child, which is when the effects
            // have been instantiated. The particle systems are child 0 and child 2 of the first
            // effect child.
            if (_fertilizarEffect.transform.childCount > 0 && _fertilizerEffectPlane.transform.childCount > 0)
            {
                Transform effectPrefab = _fertilizarEffect.transform.GetChild(0);
                Transform effectPlanePrefab = _fertilizerEffectPlane.transform.GetChild(0);
                ParticleSystem.CollisionModule shuawa = effectPrefab.GetChild(0).GetComponent<ParticleSystem>().collision;
                shuawa.SetPlane(0, effectPlanePrefab);
                ParticleSystem.CollisionModule xingxing = effectPrefab.GetChild(2).GetComponent<ParticleSystem>().collision;
                xingxing.SetPlane(0, effectPlanePrefab);
            }

            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01087.ogg", true);
            SetTriggerAnim("Scatter");
            // The widget can be disposed during the 2.05-second wait, so the rest is skipped in
            // that case. The looping sound started above is stopped only after the wait.
            await UniTask.DelaySeconds(2.05f).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }

            IAudioPlaybackInfo m_LoopSound = Audio.Sound.GetInfo("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01087.ogg");
            if (m_LoopSound.IsPlaying)
            {
                m_LoopSound.Stop();
            }

            _isManuring = false;
            EffectManager.StopIdentities(_fertilizarEffect.GetComponent<EffectHolder>().Address, _fertilizarEffect);
            // No "PutBack" is played here, so a tool still held returns to "Flow", and a released
            // tool is returned by the pending CheckIsManuring poll.
            PlayFlowAnim();
        }

        public void StopManureAnim()
        {
            SetTriggerAnim("PutBack");
        }

        public void PlayFlowAnim()
        {
            if (_isDraging && _isClicking)
            {
                SetTriggerAnim("Flow");
            }
        }

        /// <summary>
        /// Clears all four animation bools before setting the requested one, so at most one of them
        /// is true at a time.
        /// </summary>
        public void SetTriggerAnim(string animName)
        {
            _animator.SetBool("PickUp", false);
            _animator.SetBool("Flow", false);
            _animator.SetBool("PutBack", false);
            _animator.SetBool("Scatter", false);
            _animator.SetBool(animName, true);
        }

        /// <summary>
        /// Depth-first search: a direct Find on the target comes first, then each child is searched
        /// recursively in index order. The first match is returned, or null if none is found.
        /// </summary>
        protected Transform GetTransform(Transform target, string childName)
        {
            Transform trans = target.Find(childName);
            if (trans != null)
            {
                return trans;
            }

            Transform targetTrans = null;
            for (int i = 0; i < target.childCount; i++)
            {
                trans = target.GetChild(i);
                targetTrans = GetTransform(trans, childName);
                if (targetTrans != null)
                {
                    return targetTrans;
                }
            }

            return null;
        }

        protected HlHouseManureToolWidget(Transform transform) : base(transform)
        {
        }
    }
}
