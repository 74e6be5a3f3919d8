/*
 * Runs a ridable scooter piece in the homeland house. When a sprite is put on it, the sprite is
 * parented to a seat point, a looping sound starts and a coroutine rocks the car back and forth
 * along its local Z axis. SetNormalState looks up the car, seat, landing point and sit trigger, so
 * it must run before PutSprite or RevertSpriteByDrag use those fields. Both methods share
 * _playCoroutine, _currentSprite and _loopInfo: each placement restarts the rocking and the sound,
 * and a drag-off stops both, slides the car back and sets the sprite idle.
 */
using ILRuntime.Redstone;
using UnityEngine;
using App.Main;
using DG.Tweening;
using XPI;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.Homeland
{

    public class HlHouseDriveCarWidget : HlHouseFurnitureBaseWidget
    {
        private Transform _car;
        private Transform _spritePoint;
        private Transform _spriteFallPoint;
        private GameObject _sitTriggerObj;
        private HlHouseSpriteWidget _currentSprite;
        /// <summary>
        /// Handle of the rocking coroutine; it is set while the car is moving and cleared on
        /// drag-off.
        /// </summary>
        private ILRSCoroutine.CoroutineID _playCoroutine;
        /// <summary>
        /// Handle of the looping sound; it is null when no sound is playing.
        /// </summary>
        private XPI.Aud.IAudioPlaybackInfo _loopInfo;

        protected HlHouseDriveCarWidget(Transform transform) : base(transform)
        {
        }

        public override async Cysharp.Threading.Tasks.UniTask InitFurniture(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            await base.InitFurniture(newShowUnlockTool, unlockTool);
            // Only unlocked furniture takes its check collider from the sit-trigger object; for
            // locked furniture this override leaves _checkBoxCollider as the base set it.
            if (!_isLock)
            {
                _checkBoxCollider = BaseView.FindObject("正常/检测区/坐检测区_玩耍区_玩耍道具_滑板车_无进度条", transform).GetComponent<BoxCollider>();
            }
        }
        public override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);
            // _sitTriggerObj is only assigned in SetNormalState, so it can still be null when this
            // is called.
            if(_sitTriggerObj != null)
            {
                _sitTriggerObj.SetActive(isCanInteractive);
            }
        }
        public override async Cysharp.Threading.Tasks.UniTask SetNormalState()
        {
            // The lookups happen before the base call is awaited, so the fields are already set
            // while it runs.
            if(IsNeedInitNormal())
            {
                _car = BaseView.FindObject("正常/移动车父节点/汉字出版本_精灵岛_精灵之家_滑板车",transform).transform;
                _spritePoint = BaseView.FindObject("正常/移动车父节点/汉字出版本_精灵岛_精灵之家_滑板车/玩耍区_玩耍道具_滑板车|精灵点位",transform).transform;
                _sitTriggerObj = BaseView.FindObject("正常/检测区/坐检测区_玩耍区_玩耍道具_滑板车_无进度条",transform);
                _spriteFallPoint = BaseView.FindObject("正常/玩耍区_玩耍道具_滑板车_落地点位",transform).transform;
            }
            await base.SetNormalState();
        }
        public override void PutSprite(HlHouseSpriteWidget sprite, int posState)
        {
            base.PutSprite(sprite, posState);
            HouseProxy.SetToolTipPosByName(_spritePoint.name, _spriteFallPoint.position);
            // This is checked before the new sprite is parented, so child 0 is a sprite that is
            // already riding; it is sent back to the landing point first.
            if (_spritePoint.childCount > 0)
            {
                AppCore.Facade.SendNotification("hlhousespritecmds_revert_sprite_by_force", _spritePoint.GetChild(0).name, _spriteFallPoint.position, false);
            }

            _currentSprite = sprite;
            _currentSprite.transform.SetParent(_spritePoint);
            _currentSprite.transform.LocalIdentity();
            _currentSprite.ShowShadow();

            // An older coroutine and its sound are stopped before new ones start, so a second
            // placement does not run two rocking loops.
            if (_playCoroutine != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_playCoroutine);
                StopLoopEnvironmentSound();
            }
            PlayLoopEnvironmentSound();
            _playCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayCoroutine());
        }
        private IEnumerator PlayCoroutine()
        {
            // Kills leftover tweens on the car, such as the return slide started in
            // RevertSpriteByDrag.
            _car.DOKill();
            while(true)
            {
                // Each move takes 0.35 s of a 0.5 s wait, so the car pauses 0.15 s at +0.25 and at
                // -0.25, making one full swing per second.
                _car.DOLocalMoveZ(0.25f, 0.35f).SetLink(_car.gameObject);
                yield return Coro.Wait(0.5f);
                _car.DOLocalMoveZ(-0.25f, 0.35f).SetLink(_car.gameObject);
                yield return Coro.Wait(0.5f);
            }
        }
        public override void RevertSpriteByDrag(string spriteParentName)
        {
            base.RevertSpriteByDrag(spriteParentName);
            _sitTriggerObj.SetActive(true);
            if (_playCoroutine != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_playCoroutine);
                _playCoroutine = null;
            }
            // Slides the car back to the -0.25 offset in 0.125 s.
            _car.DOLocalMoveZ(-0.25f, 0.125f).SetLink(gameObject);
            if (_currentSprite != null)
            {
                _currentSprite.PlayIdle(0);
                _currentSprite = null;
            }
            StopLoopEnvironmentSound();
        }
        public override void ForceRemoveSprite(string spriteParentName)
        {
            base.ForceRemoveSprite(spriteParentName);
        }

        public override float ShowNew()
        {
            // The base return value is dropped, so callers always get 0.6.
            base.ShowNew();
            ShowNewEffect(transform.position, 2f);
            // Schedules SetNewState to run 0.1 s later.
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, SetNewState, 0.1f, true);
            return 0.6f;
        }

        private void PlayLoopEnvironmentSound()
        {
            _loopInfo = Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01188.ogg", new XPI.Aud.PlayOptions()
            {
                Loop = true,
                FadeOptions = new XPI.Aud.FadeOptions(0, 0.5f, 1),
            });
        }
        private void StopLoopEnvironmentSound()
        {
            // Nulling the handle makes repeated stops do nothing.
            if (_loopInfo != null)
            {
                _loopInfo.Stop(false, true);
                _loopInfo = null;
            }
        }
    }
}
