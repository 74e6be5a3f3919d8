/*
 * Manages the wind launcher. A template wind found under the first child is cloned into a waiting
 * wind (windPre) and into flying winds that MoveWindToTarget sends to a world target. When a
 * flying wind lands, the transform and character effects move to that spot, pronunciation is
 * requested, the caller's callback runs, and the flying wind is torn down. Meanwhile the waiting
 * wind regrows. Init must run first, because it sets the template and creates windPre, which the
 * other methods rely on.
 */
using UnityEngine;
using UnityEngine.UI;
using App.Main;
using Babybus.Evo.DrawMask;
using DG.Tweening;
using System;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x98ce
{
    public class WindPointCtrl_Widget : BaseWidgetWithSObject
    {
        #region 属性对象

        public GameObject CharacterEffect { get; private set; }

        public GameObject DisEffect { get; private set; }

        #endregion
        #region 其他变量

        public WindCtrl_Widget windPreController;

        public GameObject wind;

        public GameObject windPre;

        /// <summary>
        /// Seconds a flying wind takes to reach its target.
        /// </summary>
        private float _tempWindSpeed = 0.2f;

        /// <summary>
        /// Winds currently in flight: raised on launch, lowered on landing, capped at 2.
        /// </summary>
        private int _windCount = 0;

        public Vector3 idlePosV3 = new Vector3(0f, 0f, -2.65f);
        
        /// <summary>
        /// Scale for the first waiting wind; later regrowths use _idleScale.
        /// </summary>
        private float _talkScale = 1f;
        private float _idleScale = 0.7f;
        #endregion

        protected WindPointCtrl_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            DisEffect = FindObject("通用变身效果", transform);
            CharacterEffect = FindObject("字特效", transform);
        }
        public void FindOutside(Transform outParent)
        {
        }

        public void Init(string character)
        {
            LoadCharacterEffect(character);
            // The first grandchild serves as the template that every wind is cloned from.
            wind = transform.GetChild(0).GetChild(0).gameObject;
            InstanceWind(_talkScale);
        }

        /// <summary>
        /// async void, so Init continues before the prefab has loaded.
        /// </summary>
        private async void LoadCharacterEffect(string character)
        {

            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            CharacterEffect.SetActive(true);
            var effect = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token, XPI.Res.ReleasePolicy.Segment);
            // Stops if the load produced nothing or this widget was disposed while awaiting.
            if (effect == null || IsDisposed) return;
            GameObject characterEffect = GameObject.Instantiate(effect.Result,CharacterEffect.transform);
            var characterWidget = AddWidget<CharacterEffectWidget>(characterEffect.transform);
            characterWidget.GetCharacterEffect(character, CharacterEffectType.少位移字);
            characterWidget.SetFaceColor(ColorType.蓝色);
            characterWidget.SetOutLineColor(Color.white);
            // Hidden once built; it is shown again when a flying wind lands.
            CharacterEffect.SetActive(false);
        }

        private void InstanceWind(float scale)
        {
            // The template is cloned only once; later calls reuse the same windPre.
            if (null == windPre)
            {
                windPre = GameObject.Instantiate(wind, transform);
            }

            // Each call adds another WindCtrl_Widget on windPre, and windPreController keeps the
            // latest one.
            windPreController = AddWidget<WindCtrl_Widget>(windPre.transform);

            windPre.SetActive(true);
            windPre.transform.localScale = Vector3.zero;
            // Kills an unfinished grow or shrink, so the new tween starts cleanly from zero.
            windPre.transform.DOKill();
            windPre.transform.DOScale(scale, 0.7f).SetDelay(0.5f).SetLink(windPre);
            App.Main.EffectManager.ShowHolders("龙卷风特效", windPre);
        }

        public bool MoveWindToTarget(Vector3 target, Action callback)
        {
            // Example: two launches in quick succession raise the count to 2. A third call returns
            // false until one wind lands and the count drops to 1.
            if (_windCount < 2)
            {
                GameObject movewind = GameObject.Instantiate(wind, transform);
                // Launches from the same local spot as idlePosV3 and MoveToIdlePos.
                movewind.transform.localPosition = new Vector3(0f, 0f, -2.65f);
                movewind.SetActive(true);
                _windCount = _windCount + 1;
                Audio.Sound.Play("z_0x98ce.seg/audio/sound/sfxcgxzfeng05107.ogg", false);
                movewind.transform.DOMove(target, _tempWindSpeed, false).SetEase(Ease.InQuad).OnComplete(() => {
                    App.Main.EffectManager.HideHolders("龙卷风特效", movewind);
                    App.Main.EffectManager.HideHolders("通用变身效果", gameObject);

                    // Parenting under the landed wind and zeroing the local position places the
                    // effect there. Reparenting back keeps that world position while returning the
                    // effect to this transform.
                    DisEffect.transform.SetParent(movewind.transform);
                    DisEffect.transform.localPosition = Vector3.zero;
                    DisEffect.transform.SetParent(transform);
                    DisEffect.transform.localScale = new Vector3(2.8f, 2.8f, 2.8f);
                    App.Main.EffectManager.ShowHolders("通用变身效果", gameObject);

                    CharacterEffect.transform.SetParent(movewind.transform);
                    CharacterEffect.transform.localPosition = Vector3.zero;
                    CharacterEffect.transform.SetParent(transform);
                    // Deactivating then reactivating restarts the character effect at its new
                    // spot.
                    CharacterEffect.SetActive(false);
                    AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                    CharacterEffect.SetActive(true);
                    _windCount -= 1;
                    // Invoked without a null check, so callers must pass a callback.
                    callback.Invoke();
                    var windCtrl = AddWidget<WindCtrl_Widget>(movewind.transform);
                    // The landed wind hides its wind part now and is destroyed 1.2 seconds later.
                    windCtrl.DestroyWind();
                }).SetLink(movewind);

                // The waiting wind regrows from zero to 0.7 for the next launch.
                InstanceWind(_idleScale);
                return true;
            }
            else
                return false;

        }
        public void MoveToIdlePos(Action callback)
        {
            // windPre returns to the launch spot and idle scale over 0.5 seconds. The callback
            // fires when the scale tween completes.
            windPre.transform.DOLocalMove(new Vector3(0, 0, -2.65f), 0.5f, false).SetLink(windPre);
            windPre.transform.DOScale(0.7f, 0.5f).OnComplete(() => {
                callback();
            }).SetLink(windPre);
            // Resets and hides the template. Clones still show themselves because MoveWindToTarget
            // activates each one.
            wind.transform.localPosition = new Vector3(0, 0, -0.51f);
            wind.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            wind.SetActive(false);
        }

        public void Hide()
        {
            // Shrinks the waiting wind over 1.5 seconds, then removes its tornado effect.
            windPre.transform.DOScale(0, 1.5f).OnComplete(()=>{
               App. Main.EffectManager.HideHolders("龙卷风特效", windPre);
            }).SetLink(windPre);
        }
    }
}
