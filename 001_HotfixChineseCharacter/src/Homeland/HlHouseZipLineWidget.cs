/*
 * Runs a zip line that a sprite can ride. SetNormalState looks up the animator, the seat mount,
 * the sit trigger and the drop-off point. PutSprite relies on these, so it needs SetNormalState to
 * have run first. PutSprite sends any sprite already seated back to the drop-off point, parents
 * the new sprite to the mount, sets the animator's run flag and starts two looping sounds.
 * RevertSpriteByDrag undoes this: it re-enables the trigger, clears the run flag, puts the sprite
 * back to idle and stops the loops. The two playback handles are the shared state, and a null
 * handle means no loop is playing.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using App.Main;
using Babybus.Evo.ScreenAdapter;
using DG.Tweening;
using TMPro;
using UnityEngine;
using ILRuntime.Redstone;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 滑索
    /// </summary>
    public class HlHouseZipLineWidget : HlHouseFurnitureBaseWidget
    {
        /// <summary>
        /// These four are assigned only in SetNormalState, so until it runs they stay null.
        /// </summary>
        private Animator _animator;
        private Transform _spritePoint;
        private Transform _spriteFallPoint;
        private GameObject _sitTriggerObj;
        private HlHouseSpriteWidget _currentSprite;

        private XPI.Aud.IAudioPlaybackInfo _loopInfo;
        private XPI.Aud.IAudioPlaybackInfo _loopSpriteInfo;

        public override async UniTask InitFurniture(List<string> newShowUnlockTool, List<string> unlockTool)
        {
            await base.InitFurniture(newShowUnlockTool, unlockTool).SuppressCancellationThrow();
            if (!_isLock)
            {
                // When unlocked, the sit detection area's BoxCollider becomes the check collider.
                _checkBoxCollider = BaseView.FindObject("正常/检测区/坐检测区_卧室_家具_滑索_无进度条", transform).GetComponent<BoxCollider>();
            }
        }

        public override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);
            // Null until SetNormalState has found it, so a call before that only updates the base.
            if (_sitTriggerObj != null)
            {
                _sitTriggerObj.SetActive(isCanInteractive);
            }
        }

        public override async UniTask SetNormalState()
        {
            if (IsNeedInitNormal())
            {
                //动画
                _animator = BaseView.FindObject("正常/汉字@索道_精灵之家_NOani_0", transform).GetComponent<Animator>();
                //任务精灵坐的位置 
                _spritePoint = BaseView.FindObject("正常/汉字@索道_精灵之家_NOani_0/hs_000/hs_001/hs_002/hs_003/hs_004/hs_005/hs_006/hs_007/hs_008/角色挂点_/卧室_家具_滑索|精灵点位", transform).transform;
                //触发（位置动画时关闭触发）
                _sitTriggerObj = BaseView.FindObject("正常/检测区/坐检测区_卧室_家具_滑索_无进度条", transform);
                //精灵在外面的落地点
                _spriteFallPoint = BaseView.FindObject("正常/卧室_家具_滑索_落地点位", transform).transform;
            }

            await base.SetNormalState().SuppressCancellationThrow();
        }

        /// <summary>
        /// 放入精灵
        /// </summary>
        public override void PutSprite(HlHouseSpriteWidget sprite, int posState)
        {
            base.PutSprite(sprite, posState);
            ReadToolName();
            // Registers the tooltip position for the seat under the mount point's name, at the
            // drop-off point.
            HouseProxy.SetToolTipPosByName(_spritePoint.name, _spriteFallPoint.position);
            // A child already on the mount means another sprite is riding. It is sent back to the
            // drop-off point first, so only one sprite sits on the line.
            if (_spritePoint.childCount > 0)
            {
                AppCore.Facade.SendNotification("hlhousespritecmds_revert_sprite_by_force", _spritePoint.GetChild(0).name, _spriteFallPoint.position, false);
            }
            _currentSprite = sprite;
            _currentSprite.transform.SetParent(_spritePoint);
            _currentSprite.transform.LocalIdentity();
            // The "运行" bool drives the ride animation; RevertSpriteByDrag sets it back to false.
            _animator.SetBool("运行", true);
            //播放环境音效
            PlayLoopEnvironmentSound();
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01185.ogg", false);
        }

        public override void RevertSpriteByDrag(string spriteParentName)
        {
            base.RevertSpriteByDrag(spriteParentName);
            // Re-enables the sit trigger so another sprite can be placed.
            _sitTriggerObj.SetActive(true);
            _animator.SetBool("运行", false);
            if (_currentSprite != null)
            {
                _currentSprite.PlayIdle(0);
                _currentSprite = null;   
            }
            //停止环境音效
            StopLoopEnvironmentSound();
        }

        protected HlHouseZipLineWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Plays the new-item effect at the line's position and schedules SetNewState 0.1 seconds
        /// later. It returns 0.6 to the caller.
        /// </summary>
        public override float ShowNew()
        {
            base.ShowNew();
            ShowNewEffect(transform.position, 2f);
            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, SetNewState, 0.1f, true);
            return 0.6f;
        }

        //播放环境音效
        private void PlayLoopEnvironmentSound()
        {
            //播放环境音效+循环
            if (_loopInfo == null)
            {
                _loopInfo = Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01186.ogg", new PlayOptions() { Loop = true, Delay = 0.2f });
            }
            //播放0187
            if (_loopSpriteInfo == null)
            {
                _loopSpriteInfo = Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01187.ogg", new PlayOptions() { Loop = true });
            }
        }
        
        //停止环境音效
        private void StopLoopEnvironmentSound()
        {
            // Each handle is stopped and then set to null, so the next PlayLoopEnvironmentSound
            // starts fresh and calling this again does nothing.
            if (_loopInfo != null)
            {
                _loopInfo.Stop(false, true);
                _loopInfo = null;
            }
            if (_loopSpriteInfo != null)
            {
                _loopSpriteInfo.Stop(false, true);
                _loopSpriteInfo = null;
            }
        }
    }
}
