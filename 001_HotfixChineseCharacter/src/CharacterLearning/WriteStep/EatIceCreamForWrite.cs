/*
 * Plays the ice-cream reaction after the character has eaten the bowls. The base class clones the
 * food and empties the bowls into the mouth, and this subclass supplies the item, two effect
 * objects and the Feedback coroutine. Feedback freezes the character's animator under an ice
 * effect and opens the WndEatIceCream window. It then breaks the ice with a camera-shaking pop
 * effect and plays a random dance with a matching sound. ResetItem undoes what Feedback leaves
 * behind (frozen animator speed, effects parented under the character, the open window), which is
 * what lets the sequence run again or be cut off midway.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ILRuntime.Redstone;
using DG.Tweening;
using BabybusEffectToolkit;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class EatIceCreamForWrite : EatItemForWriteBase
    {
        #region 接口引用
        /// <summary>
        /// Fetched from AppCore.Facade the first time Feedback needs the scene camera and reused
        /// after that.
        /// </summary>
        private SceneCameraProxy _cameraProxy;
        #endregion

        #region 组件
        /// <summary>
        /// Shown while the character is frozen; Feedback moves it under SpriteTrans and ResetItem
        /// moves it back under this widget.
        /// </summary>
        public GameObject IceEffectObj { get; private set; }
        /// <summary>
        /// Shown when the ice breaks; its SfxShake target is set to the scene camera each time
        /// before it is enabled.
        /// </summary>
        public GameObject IcePopEffectObj { get; private set; }
        #endregion

        protected EatIceCreamForWrite(Transform transform) : base(transform)
        {

        }

        #region 初始化 / 帧循环 / 检视Inspector

        /// <summary>
        /// 初始化控件
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            IceEffectObj = BaseView.FindObject("冰块生成特效", this.transform);
            IcePopEffectObj = BaseView.FindObject("冰块破裂特效", this.transform);
            // Sets the base class's EatItem, the template that PlayCor clones for each piece of
            // food.
            EatItem = BaseView.FindObject("冰淇淋", this.transform);
        }
        #endregion

        #region 业务逻辑

        public override void ResetItem()
        {
            // Stops the coroutines on RefSObject and destroys the food clones before the ice-cream
            // state is restored.
            base.ResetItem();
            if (null != (SpriteAnimator))
            {
                // Feedback sets the speed to 0 while the ice is shown, so restoring it here keeps
                // the character from staying frozen if Feedback was stopped before it resumed the
                // animator.
                SpriteAnimator.speed = 1f;
            }
            // Both effects may still sit under SpriteTrans from an earlier Feedback, so they are
            // reparented to this widget before being hidden.
            IceEffectObj.transform.SetParent(this.transform);
            IcePopEffectObj.transform.SetParent(this.transform);
            IceEffectObj.SetActive(false);
            IcePopEffectObj.SetActive(false);
            // Closes the window only if it exists, since Feedback can be stopped between showing
            // and closing it.
            if (AppCore.UI.Exists(UIs.WndEatIceCream))
                AppCore.UI.Close(UIs.WndEatIceCream);
        }

        protected override IEnumerator Feedback(Action finish)
        {
            if (null != (SpriteAnimator))
            {
                SpriteAnimator.SetTrigger("PlayDizzy");
            }
            // The short wait lets the dizzy trigger take effect before speed 0 freezes the
            // animator on that pose.
            yield return Coro.Wait(0.1f);
            SpriteAnimator.speed = 0f;
            IceEffectObj.transform.SetParent(this.SpriteTrans);
            // Characters whose name contains 冬至 get the ice effect 0.15 units lower; every other
            // character uses the sprite's own origin.
            if (SpriteTrans.name.Contains("冬至"))
            {
                IceEffectObj.transform.localPosition = new Vector3(0f, -0.15f, 0f);
            }
            else
            {
                IceEffectObj.transform.localPosition = Vector3.zero;
            }
            // SetParent keeps the world transform, so the local values are reset to sit the effect
            // exactly on the sprite.
            IceEffectObj.transform.localEulerAngles = Vector3.zero;
            IceEffectObj.transform.localScale = Vector3.one;
            IceEffectObj.SetActive(true);
            Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty159.ogg", false);
            yield return Coro.Wait(0.3f);
            // The window appears 0.3 s after the ice and is held for 1.5 s, after which the
            // notification is sent and the ice is swapped for the pop effect.
            AppCore.UI.Show(UIs.WndEatIceCream);
            yield return Coro.Wait(1.5f);
            // Broadcasts this named notification through AppCore.Facade just before the ice
            // breaks.
            AppCore.Facade.SendNotification("w_eatfoodcmds_ice_cream_hide_canvas");
            IceEffectObj.SetActive(false);
            IcePopEffectObj.transform.SetParent(this.SpriteTrans);
            IcePopEffectObj.transform.localPosition = Vector3.zero;
            IcePopEffectObj.transform.localEulerAngles = Vector3.zero;
            IcePopEffectObj.transform.localScale = Vector3.one;

            if (this._cameraProxy == null)
                this._cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");

            // The shake needs the scene camera's transform as its target, which is why the proxy
            // is resolved before IcePopEffectObj is enabled.
            IcePopEffectObj.GetComponent<SfxShake>().target =
                this._cameraProxy.SceneCamera.transform;
            IcePopEffectObj.SetActive(true);
            // Unfreezes the animator so the dance triggered next actually plays.
            SpriteAnimator.speed = 1f;

            // ShowDance returns the dance's length, so this wait is 2.2 s for dance 1 and 2.8 s
            // for dance 2 or 3.
            yield return Coro.Wait(this.ShowDance());

            AppCore.UI.Close(UIs.WndEatIceCream);
            // When isFinish is set, the Idle trigger is skipped and the character is left in its
            // current state.
            if (!isFinish && null != (SpriteAnimator))
            {
                SpriteAnimator.SetTrigger("Idle");
            }
            yield return Coro.Wait(0.3f);
            // finish is the callback PlayFeedback passed in; it runs 0.3 s after the window
            // closes.
            finish();
        }

        /// <summary>
        /// 播放跳舞动画及声音
        /// </summary>
        /// <returns>动画时长</returns>
        public float ShowDance()
        {
            // Random.Range with int bounds excludes the upper bound, so i is 1, 2 or 3, matching
            // the triggers Dance1 to Dance3 and the three cases of PlayDanceSound.
            int i = UnityEngine.Random.Range(1, 4);
            SpriteAnimator.SetTrigger($"Dance{i}");
            PlayDanceSound(i);
            // Feedback waits exactly this long, so these numbers decide how long the dance is
            // given before the window closes.
            if (i == 1)
                return 2.2f;
            else
                return 2.8f;
        }

        /// <summary>
        /// Picks the sound by dance number and by the first name SpriteTrans contains, checked in
        /// the order shown, with a fallback for any other name. A type outside 1 to 3 plays
        /// nothing.
        /// </summary>
        public void PlayDanceSound(int type)
        {
            switch (type)
            {
                case 1:
                    if (this.SpriteTrans.name.Contains("太一"))
                    {
                        Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty161.ogg", false);
                    }
                    else if (this.SpriteTrans.name.Contains("心月狐"))
                    {
                        Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty169.ogg", false);
                    }
                    else if (this.SpriteTrans.name.Contains("房日兔"))
                    {
                        Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty165.ogg", false);
                    }
                    else if (this.SpriteTrans.name.Contains("猛豹"))
                    {
                        Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty173.ogg", false);
                    }
                    else
                    {
                        Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty177.ogg", false);
                    }
                    break;
                case 2:
                    if (this.SpriteTrans.name.Contains("太一"))
                    {
                        Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty162.ogg", false);
                    }
                    else if (this.SpriteTrans.name.Contains("心月狐"))
                    {
                        Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty170.ogg", false);
                    }
                    else if (this.SpriteTrans.name.Contains("房日兔"))
                    {
                        Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty166.ogg", false);
                    }
                    else if (this.SpriteTrans.name.Contains("猛豹"))
                    {
                        Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty174.ogg", false);
                    }
                    else
                    {
                        Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty178.ogg", false);
                    }
                    break;
                case 3:
                    if (this.SpriteTrans.name.Contains("太一"))
                    {
                        Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty163.ogg", false);
                    }
                    else if (this.SpriteTrans.name.Contains("心月狐"))
                    {
                        Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty171.ogg", false);
                    }
                    else if (this.SpriteTrans.name.Contains("房日兔"))
                    {
                        Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty167.ogg", false);
                    }
                    else if (this.SpriteTrans.name.Contains("猛豹"))
                    {
                        Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty175.ogg", false);
                    }
                    else
                    {
                        Audio.Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty179.ogg", false);
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region 界面回调
        #endregion
        #region 代码响应
        #endregion

    }
}
