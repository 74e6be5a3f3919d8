/*
 * Controls a sea-ball play piece that holds one sprite at a fixed point. InitFurniture takes the
 * sit-check collider when the piece is unlocked, and SetNormalState looks up the animator, the
 * sprite and fall points and the sit trigger before running the base normal-state setup. PutSprite
 * evicts any sprite already seated, seats the new one with an animation trigger and a sound, and
 * remembers it in _currentSprite. RevertSpriteByDrag re-enables the sit trigger, plays the
 * take-out trigger and returns the remembered sprite to idle.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using App.Main;
using ILRuntime.Redstone;
using System;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseSeaBallWidget : HlHouseFurnitureBaseWidget
    {
        private Animator _animator;
        private Transform _spritePoint;
        private Transform _spriteFallPoint;

        private GameObject _sitTriggerObj;

        private HlHouseSpriteWidget _currentSprite;

        protected HlHouseSeaBallWidget(Transform transform) : base(transform)
        {
        }
		
        public override async UniTask InitFurniture(List<string> newShowUnlockTool,List<string> unlockTool)
        {
            await base.InitFurniture(newShowUnlockTool,unlockTool).SuppressCancellationThrow();
            
            if (!_isLock)
            {
                _checkBoxCollider = BaseView.FindObject("正常/检测区/坐检测区_玩耍区_玩耍道具_海洋球_无进度条", transform).GetComponent<BoxCollider>();
            }
        }

        public override void SetIsCanInteractive(bool isCanInteractive)
        {
            base.SetIsCanInteractive(isCanInteractive);
            // _sitTriggerObj is assigned only in SetNormalState, so this may run before it exists.
            if (_sitTriggerObj != null)
            {
                _sitTriggerObj.SetActive(isCanInteractive);
            }
        }

        public override async UniTask SetNormalState()
        {
            // The lookups run only when the base reports that normal-state setup is needed.
            if (IsNeedInitNormal())
            {
                _tag = BaseView.FindObject("标签", transform);
                AddTagInteractive();
                _animator = BaseView.FindObject("正常/汉字@海洋球_精灵之家_NOani_0", transform).GetComponent<Animator>();
                _spritePoint = BaseView.FindObject("正常/玩耍区_玩耍道具_海洋球|精灵点位", transform).transform;
                _sitTriggerObj = BaseView.FindObject("正常/检测区/坐检测区_玩耍区_玩耍道具_海洋球_无进度条", transform);
                _spriteFallPoint = BaseView.FindObject("正常/玩耍区_玩耍道具_海洋球_落地点位", transform).transform;
            }

            await base.SetNormalState().SuppressCancellationThrow();
        }

        /// <summary> 放入精灵 </summary>
        public override void PutSprite(HlHouseSpriteWidget sprite, int posState)
        {
            base.PutSprite(sprite, posState);
            ReadToolName();
            // The tool tip for this seat is moved to the fall point before any eviction, keyed by
            // the sprite point's name.
            HouseProxy.SetToolTipPosByName(_spritePoint.name, _spriteFallPoint.position);
            // The seat holds one sprite: an existing child is sent back to the fall point by
            // notification before the new sprite is parented.
            if (0 < _spritePoint.childCount)
            {
                AppCore.Facade.SendNotification("hlhousespritecmds_revert_sprite_by_force", _spritePoint.GetChild(0).name, _spriteFallPoint.position, false);
            }
            _currentSprite = sprite;
            _currentSprite.transform.SetParent(_spritePoint);
            // Resets the local transform so the sprite sits exactly on the point.
            _currentSprite.transform.LocalIdentity();
            _animator.SetTrigger("放入");
            Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01189.ogg", false);
        }

        public override void RevertSpriteByDrag(string spriteParentName)
        {
            base.RevertSpriteByDrag(spriteParentName);
            _sitTriggerObj.SetActive(true);
            _animator.SetTrigger("拿出");
            // Cleared after idling so that a second revert does not act on the sprite again.
            if (_currentSprite != null)
            {
                _currentSprite.PlayIdle(0f);
                _currentSprite = null;
            }
        }

        public override float ShowNew()
        {
            // The base return value is ignored; this piece always reports 0.6 and runs SetNewState
            // after a 0.1 timeout.
            base.ShowNew();

            ShowNewEffect(transform.position, 2f);

            SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, new Action(SetNewState), 0.1f, true);
            return 0.6f;
        }
    }
}
