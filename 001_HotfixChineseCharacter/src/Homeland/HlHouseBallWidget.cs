/*
 * Runs a ball toy in the homeland house. Once unlocked, it registers with HouseProxy. The first
 * normal-state setup caches the ball item widget, the sprite move point and the terrain-fill
 * objects. A sprite can be placed on the toy (PutSprite), or the ball can be carried to a sprite
 * (PutBallToSprite). Either way the sprite is parented under the move point and PlayBallCor plays
 * for the time the sprite reports, then restores the trigger, move point and terrain fill. The
 * slider methods lend the ball to another parent and restore the same objects when it returns, and
 * the stored coroutine ID lets OnDispose stop a running play.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using static XPI.Res;
using static ILRuntime.Redstone.SGlobal;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseBallWidget : HlHouseFurnitureBaseWidget
    {
        /// <summary>
        /// Detection-area object; hidden while the ball is in play or on a slider, and shown again
        /// from the ball's reset or exit callback.
        /// </summary>
        private GameObject _checkTriggerObj;
        private Transform _navTrans;
        private GameObject _navObjTemp;
        /// <summary>
        /// Terrain-fill position captured at setup; play and slider exits move _navTrans back here.
        /// </summary>
        private Vector3 _oriNavTransPos;
        private HlHouseSpriteWidget _spriteWidget;
        private HlHouseBallItemWidget _ballItemWidget;
        private Transform _spriteMovePoint;
        /// <summary>
        /// Move point minus ball position, captured before any play moves the ball. PutBallToSprite
        /// subtracts it from the sprite's position to place the ball. If the point was 1 unit right
        /// of the ball and the sprite stands at (5,0,0), the ball goes to (4,0,0).
        /// </summary>
        private Vector3 _ballToSpriteOffset;
        private CoroutineID _playBallCor;
        public HlHouseSpriteWidget SpriteWidget => _spriteWidget;

        protected HlHouseBallWidget(Transform transform) : base(transform)
        {
        }

        public override async UniTask InitFurniture(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            await base.InitFurniture(newShowUnlockTool, unlockTool).SuppressCancellationThrow();
            if (!_isLock)
            {
                HouseProxy.ballWidget = this;
                HouseProxy.AddToolMissionFurniture(this);
                // Only unlocked furniture gets the collider; the path is the same object later
                // cached as _checkTriggerObj.
                _checkBoxCollider = FindObject("正常/检测区/坐检测区_玩耍区_玩耍道具_球_无进度条", transform).GetComponent<BoxCollider>();
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_playBallCor != null)
            {
                CurrentScene.Coroutine.Remove(_playBallCor);
            }
        }

        public override async UniTask SetNormalState()
        {
            // The lookups run only when IsNeedInitNormal returns true, and they must finish before
            // the base normal-state setup is awaited.
            if (IsNeedInitNormal())
            {
                _checkTriggerObj = FindObject("正常/检测区/坐检测区_玩耍区_玩耍道具_球_无进度条", transform);
                _ballItemWidget = AddWidget<HlHouseBallItemWidget>(FindObject("正常/球", transform).transform);
                _ballItemWidget.InitBall();
                _ballItemWidget.SetIsCanDrag(true);
                _spriteMovePoint = FindObject("正常/玩耍区_玩耍道具_球|精灵点位/移动点位", transform).transform;
                _ballToSpriteOffset = _spriteMovePoint.position - _ballItemWidget.transform.position;
                _navTrans = FindObject("正常/地形填空区", transform).transform;
                _navObjTemp = FindObject("正常/地形填空区/地形填空区 (1)", transform);
                _oriNavTransPos = _navTrans.position;
            }
            await base.SetNormalState().SuppressCancellationThrow();
        }
        public override void PutSprite(HlHouseSpriteWidget sprite, int posState)
        {
            base.PutSprite(sprite, posState);
            sprite.CheckIsFinishToolMission(toolName, true);
            _spriteWidget = sprite;
            // Unlike PutBallToSprite, the move point stays where it is, so the sprite snaps to the
            // toy's own play spot.
            _spriteWidget.transform.SetParent(_spriteMovePoint);
            _navObjTemp.SetActive(true);
            _playBallCor = CurrentScene.Coroutine.Add(CurrentScene, PlayBallCor());
        }

        public void PutBallToSprite(HlHouseSpriteWidget sprite)
        {
            _spriteWidget = sprite;
            sprite.CheckIsFinishToolMission(toolName, true);
            // The move point is moved onto the sprite first; the ball and terrain-fill target is
            // then derived from that new position.
            _spriteMovePoint.position = _spriteWidget.transform.position;
            _spriteWidget.transform.SetParent(_spriteMovePoint);
            var toSpritePos = _spriteMovePoint.position - _ballToSpriteOffset;
            _navTrans.position = toSpritePos;
            _navObjTemp.SetActive(true);
            _ballItemWidget.SetBallPos(toSpritePos);

            // Each start overwrites _playBallCor, and OnDispose removes only the latest ID.
            _playBallCor = CurrentScene.Coroutine.Add(CurrentScene, PlayBallCor());
        }

        private IEnumerator PlayBallCor()
        {
            _ballItemWidget.SetBallShadow(false);
            _checkTriggerObj.SetActive(false);
            // The sprite's play state decides how long the coroutine waits before resetting.
            var playTime = _spriteWidget.EnterPlayBallState();
            _ballItemWidget.EnterPlayBallState(_spriteWidget.SpriteId);
            var tarPos = Vector3.zero;
            tarPos.y = 0.06832269f;
            // Running DOTween tweens on the sprite are killed before its local pose is set, so
            // they cannot move it off the fixed offset afterwards.
            _spriteWidget.transform.DOKill();
            _spriteWidget.transform.localPosition = tarPos;
            _spriteWidget.transform.localEulerAngles = Vector3.zero;
            yield return Coro.Wait(playTime);
            // Null-conditional calls, because the widgets are touched again after the wait.
            _ballItemWidget?.SetBallShadow(true);
            _spriteWidget?.ExitPlayBallState();
            // Restoring happens inside the ResetState callback, so the trigger, move point and
            // terrain fill change back only when the ball widget invokes it.
            _ballItemWidget?.ResetState(() =>
            {
                _checkTriggerObj.SetActive(true);
                _spriteMovePoint.LocalIdentity();
                _navTrans.position = _oriNavTransPos;
                _navObjTemp.SetActive(false);
            });
        }

        public void PutSlider(Transform parent)
        {
            // The trigger is hidden and the ball is handed to the given parent; ExitSlider undoes
            // both but leaves _spriteMovePoint untouched.
            _checkTriggerObj.SetActive(false);
            _ballItemWidget.EnterSliderState(parent);
        }

        public void ExitSlider()
        {
            _ballItemWidget.ExitSliderState(() =>
            {
                _checkTriggerObj.SetActive(true);
                _navTrans.position = _oriNavTransPos;
                _navObjTemp.SetActive(false);
            });
        }

        public override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);
            // The ball widget exists only after normal-state setup, hence the null check.
            _ballItemWidget?.SetIsCanInteractive(isCanInteractive);
        }

        public override float ShowNew()
        {
            base.ShowNew();
            ShowNewEffect(transform.position, 2);
            // SetNewState is deferred 0.1 s on the scene timer, while 0.6 is returned at once.
            CurrentScene.Time.AddTimeout(CurrentScene, () =>
            {
                SetNewState();
            }, 0.1f);
            return 0.6f;
        }
    }
}
