/*
 * Manages a draggable ball in the home garden that exists as three copies: one the player drags,
 * one played by an AnimancerComponent while a sprite plays with it, and one parented to a slide.
 * At most one copy is visible at a time, and each state method hides one and shows another. A drop
 * is resolved by raycasting from the release point: a sprite hit sends a notification, a slide hit
 * calls the slide widget's PutBall, and anything else tweens the ball back home. Animation clips
 * are cached in _ballAnimaDic, keyed by "待机" or a sprite id. ResetState and ExitSliderState take a
 * callback that runs once the ball is back in its draggable form.
 */
using ILRuntime.Redstone;
using DG.Tweening;
using static Hotfix.AppCore;
using App.Main;
using UnityEngine;
using XPI;
using UnityEngine.EventSystems;
using Animancer;
using System;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseBallItemWidget : HlHouseToolBaseWidget
    {
        private Transform _moveBallTrans;
        private Transform _animatorBallTrans;
        private Transform _sliderBallTrans;
        /// <summary>
        /// Each clip is loaded once and then reused. The "待机" entry must exist before ResetState
        /// runs, or the indexer throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, AnimationClip> _ballAnimaDic;
        private AnimancerComponent _animancer;
        private GameObject _ballShadow;

        protected HlHouseBallItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Finds the three copies of the ball (the one the child drags, the one the animancer
        /// moves while a sprite plays with it, and the one that rides the slide) and its shadow,
        /// caches the ball's own clip under "待机" for ResetState and makes the dragged copy a
        /// tool of the garden.
        /// </summary>
        public void InitBall()
        {
            _moveBallTrans = FindObject("移动球", transform).transform;
            _animatorBallTrans = FindObject("动画球", transform).transform;
            _sliderBallTrans = FindObject("滑梯球", transform).transform;
            _ballShadow = FindObject("阴影", transform);
            _animancer = _animatorBallTrans.GetComponent<AnimancerComponent>();
            _ballAnimaDic = new Dictionary<string, AnimationClip>();
            var idleClip = AppCore.Res.Load<AnimationClip>(R.Main.Homeland.homelandspritehouse_seg.animation._qiu__jing_ling_zhi_jia__diao_luo_anim);
            // The idle clip is added only when the load succeeded, so a failed load here surfaces
            // later in ResetState.
            if (idleClip.IsLoaded)
            {
                _ballAnimaDic.Add("待机", idleClip.Result);
            }

            // The base drag code moves _dragTrans, so only the draggable copy follows the pointer.
            _dragTrans = _moveBallTrans;
            InitNormalData();
            SetInputLimit(HouseLimitAreaType.花园限制区);
            // Start with only the draggable copy visible.
            _animatorBallTrans.gameObject.SetActive(false);
            _sliderBallTrans.gameObject.SetActive(false);
        }

        public void SetBallShadow(bool isShow)
        {
            _ballShadow.SetActive(isShow);
        }

        protected override void BeginDrag(PointerEventData data)
        {
            // The base is called before the interactivity check. When the check fails, _isDraging
            // stays false and EndDrag returns right after its own base call.
            base.BeginDrag(data);
            if (!CheckIsCanInteractive())
            {
                return;
            }
            _isDraging = true;
            SetDragState();
            SetBallShadow(false);
        }

        protected override void EndDrag(PointerEventData data)
        {
            base.EndDrag(data);
            if (!_isDraging)
                return;
            _isDraging = false;
            _ray = _mainCamera.ScreenPointToRay(data.position);
            // RaycastAll gives no nearest-first ordering, so the first hit in the array that
            // matches a rule wins, not the closest one.
            _hits = Physics.RaycastAll(_ray);
            for (int i = 0; i < _hits.Length; i++)
            {
                var name = _hits[i].transform.name;
                if (name.Contains("场景精灵检测"))
                {
                    if (!HouseProxy.CheckIsSpriteEat(name))
                    { // 不在进食状态
                        // A sprite collider whose parent name contains "精灵点位" is skipped. It still
                        // falls through to the slide check below for the same hit.
                        if (!(_hits[i].transform.parent.name.Contains("精灵点位")))
                        {
                            Log.Info("检测到目标对象" + name);
                            RemoveDragState(true);
                            // 精灵玩球
                            Facade.SendNotification("hlhousespritecmds_find_target_sprite_widget", name, FurnitureType.玩耍区_玩耍道具_球.ToString());
                            return;
                        }
                    }
                }
                if (name.Contains(FurnitureType.玩耍区_家具_滑滑梯.ToString()))
                {
                    Log.Info("检测到目标对象" + name);
                    RemoveDragState(true);
                    //球 玩滑滑梯
                    HouseProxy.sliderWidget.PutBall();
                    return;
                }
            }
            // No sprite or slide was hit, so the ball is returned to where it started.
            RemoveDragState(false);
        }

        protected override void RemoveDragState(bool isSuccess)
        {
            // On success the collider stays closed and the shadow stays hidden (BeginDrag hid it).
            // The later play or slide state restores them.
            base.RemoveDragState(isSuccess);
            CloseBoxCollider();
            if (!isSuccess)
            {
                _dragTrans.localScale = _oriScale;
                // SetLink kills the tween if the ball object is destroyed, so the completion
                // callback cannot touch a dead object.
                _dragTrans.DOLocalMove(_oriLocalPos, _removeTime).SetLink(_dragTrans.gameObject).OnComplete(() =>
                {
                    OpenBoxCollider();
                    SetBallShadow(true);
                });
            }
        }

        /// <summary>
        /// Passes layer 0 for the draggable copy.
        /// </summary>
        public void ResetLayer()
        {
            ChineseCharacterUtility.ChangeLayer(_moveBallTrans, 0);
        }

        public void SetBallPos(Vector3 pos)
        {
            // Both copies get the same world position, so the animated copy appears exactly where
            // the dragged one was.
            _moveBallTrans.transform.position = pos;
            _animatorBallTrans.transform.position = pos;
        }

        public void EnterPlayBallState(string spriteId)
        {
            _boxCollider.enabled = false;
            ResetLayer();
            // The check short-circuits, so a cached clip skips loading. If the clip is not cached
            // and cannot be loaded, the method leaves the draggable copy visible but with its
            // collider already disabled.
            if (!_ballAnimaDic.ContainsKey(spriteId) && !LoadAnimationClip(spriteId))
            {
                return;
            } 
            _moveBallTrans.gameObject.SetActive(false);
            _animatorBallTrans.gameObject.SetActive(true);
            // The clip cross-fades in over 0.25 using FixedSpeed fade mode.
            _animancer.Play(_ballAnimaDic[spriteId], 0.25f, FadeMode.FixedSpeed);
        }

        private bool LoadAnimationClip(string spriteId)
        {
            var spriteBallClip = AppCore.Res.Load<AnimationClip>(GetSpriteAnimationClipPath(spriteId, SpriteAnimationType.精灵之家_玩球_dj));
            if (spriteBallClip.IsLoaded == false)
            {
                return false;
            }
            // The load is synchronous, but the widget may already be disposed; in that case
            // nothing is cached.
            if (IsDisposed)
            {
                return false;
            }
            _ballAnimaDic.Add(spriteId, spriteBallClip.Result);
            return true;
        }

        private string GetSpriteAnimationClipPath(string spriteId, SpriteAnimationType animationType)
        {
            string typeid = Facade.GetProxy<TableDataProxy>("TableDataProxy").GetSpriteTypeID(spriteId);
            string typeName = Facade.GetProxy<TableDataProxy>("TableDataProxy").GetSpriteTypeName(spriteId);
            // For a type id T and a type name N, this yields "T.seg/animation/N_精灵之家_玩球_dj.anim",
            // because the enum value is formatted by its name.
            string path = string.Format("{0}.seg/animation/{1}_{2}.anim", typeid, typeName, animationType);
            return path;
        }

        public void ResetState(Action resetEndCallback)
        {
            _moveBallTrans.LocalIdentity();
            _animatorBallTrans.LocalIdentity();

            // The timeout below uses the idle clip's length, so the copies swap back only when
            // that clip has finished.
            var playState = _animancer.Play(_ballAnimaDic["待机"], 0.25f, FadeMode.FixedSpeed);
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene,()=>
            {
                _moveBallTrans.gameObject.SetActive(true);
                _animatorBallTrans.gameObject.SetActive(false);
                OpenBoxCollider();
                resetEndCallback?.Invoke();
            }, playState.Length, true);
        }

        public void EnterSliderState(Transform parent)
        {
            SetBallShadow(false);
            ResetLayer();
            // The slide copy is moved under the slide's transform, 0.1 up, so it moves with the
            // slide. The draggable copy is hidden and re-parented to this widget at identity,
            // ready for ExitSliderState.
            _sliderBallTrans.SetParent(parent);
            _sliderBallTrans.LocalIdentity();
            _sliderBallTrans.localPosition = Vector3.up * 0.1f;
            _sliderBallTrans.gameObject.SetActive(true);
            _moveBallTrans.gameObject.SetActive(false);
            _moveBallTrans.SetParent(transform);
            _moveBallTrans.LocalIdentity();
        }

        public void ExitSliderState(Action resetEndCallback)
        {
            // The slide copy moves 3 units along its local Z, relative to where it is, over 0.45.
            // Then the draggable copy grows from scale 0 to 1 over 0.4, so the callback fires
            // about 0.85 after the call.
            _sliderBallTrans.DOLocalMoveZ(3, 0.45f).SetRelative().SetLink(_moveBallTrans.gameObject)
                .OnComplete(()=>
                {
                    _sliderBallTrans.gameObject.SetActive(false);
                    _sliderBallTrans.SetParent(transform);
                    _sliderBallTrans.LocalIdentity();
                    SetBallShadow(true);

                    _moveBallTrans.localScale = Vector3.zero;
                    _moveBallTrans.gameObject.SetActive(true);
                    _moveBallTrans.DOScale(1, 0.4f).SetLink(_moveBallTrans.gameObject).OnComplete(() =>
                    {
                        OpenBoxCollider();
                        resetEndCallback?.Invoke();
                    });
                });
        }
    }
}
