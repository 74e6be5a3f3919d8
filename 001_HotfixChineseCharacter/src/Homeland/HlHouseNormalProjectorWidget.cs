/*
 * A clickable projector that toggles a shadow effect on each tap. Turning it on also starts a
 * 5-second timeout that turns it off again with the same sound. Turning it off early removes that
 * timeout through the stored handle. A separate catch-sprite effect and the isInCatchSprite flag
 * are set from outside through SetSCatchSpriteEffectState. Both effect holders are found and
 * preloaded on first use.
 */
using System.Collections.Generic;
using System.Data.Common;
using App.Main;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseNormalProjectorWidget : HlHouseNormalClickToolBaseWidget
    {
        private BoxCollider _boxCollider;
        private bool _isShowing;
         /// <summary>
         /// Holds the pending auto-hide timeout so that a manual switch-off can cancel it.
         /// </summary>
         private ILRuntime.Redstone.ITimeHandler _waitShowShadow;
        /// <summary>
        /// 是否正在展示
        /// </summary>
        public bool IsShowing { get { return _isShowing;}}

         /// <summary>
        /// 特效Holder
        /// </summary>
        private GameObject _shadowEffectHolder;

        /// <summary>
        /// 是否被投影仪吸入
        /// </summary>
        public bool isInCatchSprite;  
        /// <summary>
        /// 精灵被吸入时的吸入点
        /// </summary>
        public Transform catchSpritePoint;

        private GameObject _catchSpriteEffectHolder;

        public override void InitTool()
        {
            base.InitTool();
            _boxCollider = transform.GetComponent<BoxCollider>();
            // The catch point is resolved at InitTool, so it is ready before any sprite is pulled
            // in.
            catchSpritePoint = BaseView.FindObject("投影灯节点", transform).transform;
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive()) return;
            base.ClickDown(data);
            _isClicking = true;
        }
        protected override void ClickUp(PointerEventData data)
        {
            if (!_isClicking)
            {
                return;
            }
            _isClicking = false;
            base.ClickUp(data);
            HouseProxy.SendHideTrigger("卧室_投影仪");
            if (_isShowing)
            {
                _isShowing = false;
                Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01067.ogg", false);
                SetShowShadowEffectState(false);
                // Removing the timeout stops it from later playing the off sound a second time and
                // hiding an effect that may have been shown again.
                SGlobal.CurrentScene.Time.Remove(_waitShowShadow);
            }
            else
            {
                _isShowing = true;
                Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01066.ogg", false);
                SetShowShadowEffectState(true);
                // If no tap comes first, the effect and _isShowing are cleared after 5 seconds.
                _waitShowShadow = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    Audio.Sound.Play("homelandaudio.seg/homelandspritehouse/audio/sound/sfxcgjld01067.ogg", false);
                    _isShowing = false;
                    SetShowShadowEffectState(false);
                }, 5f);
            }
        }

        /// <summary>
        /// 设置投影相关表现
        /// </summary>
        public void SetShowShadowEffectState(bool isShow)
        {
            // The lookup and preload run only on the first call. Later calls just toggle the
            // cached holder.
            if (_shadowEffectHolder == null)
            {
                _shadowEffectHolder = BaseView.FindObject("汉字主版本-精灵之家-卧室-玩耍区-藤蔓01/投影仪特效_Holder", transform);
                // 特效预加载
                EffectManager.ShowHolders(_shadowEffectHolder.name, _shadowEffectHolder);
            }
            _shadowEffectHolder.SetActive(isShow);
        }

        /// <summary>
        /// 设置吸收精灵时的特效
        /// </summary>
        /// <param name="isShow"></param>
        public void SetSCatchSpriteEffectState(bool isShow)
        {
            // The flag is set before the effect, so readers of isInCatchSprite see the new state
            // even on the call that first loads the holder.
            isInCatchSprite = isShow;
            if (_catchSpriteEffectHolder == null)
            {
                _catchSpriteEffectHolder = BaseView.FindObject("灯吸入精灵特效_Holder", transform);
                // 特效预加载
                EffectManager.ShowHolders(_catchSpriteEffectHolder.name, _catchSpriteEffectHolder);
            }
            _catchSpriteEffectHolder.SetActive(isShow);
        }

        protected HlHouseNormalProjectorWidget(Transform transform) : base(transform)
        {
        }
    }
}
