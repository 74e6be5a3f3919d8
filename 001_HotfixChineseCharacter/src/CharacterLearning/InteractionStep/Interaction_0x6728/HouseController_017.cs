/*
 * Plays the house-building sequence. Smoke, the wood model and its animator run for 3.333 seconds.
 * Then the wood model is hidden and the house spins in, hops and squashes before the caller's
 * callback runs.
 */
using System;
using static Hotfix.AppCore;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6728
{
    public class HouseController_017 : BaseWidgetWithSObject
    {
        public float effectWaitTime = 1.1f;

        /// <summary>
        /// The build sound is scheduled effectWaitTime (1.1) seconds in, independently of the
        /// 3.333-second switch to HouseAnim. Neither timer handle is kept, so neither can be
        /// cancelled here.
        /// </summary>
        public void ShowCreating(Action callBack)
        {
            ChineseCharacterUtility.Invoke(RefSObject, effectWaitTime, () => { Audio.Sound.Play("z_0x6728.seg/audio/sound/sfxcgxzmu04403.ogg"); });
            PluginIns.SetActive(true);
            CreatingEffect.SetActive(true);
            CreatingEffect.GetComponent<App.Main.EffectHolder>().Show();
            Anim.enabled = true;
            ChineseCharacterUtility.Invoke(RefSObject, 3.333f, () =>
            {
                PluginIns.SetActive(false);
                HouseAnim(callBack);
            });
        }


        /// <summary>
        /// Sequence timeline, linked to this object's lifetime. At 0, it shows the appear effect
        /// and starts a 720-degree spin (0.6 s), a scale to 1 (0.2 s) and a rise to y 2 (0.4 s). At
        /// 0.6, it drops to y 0 over 0.2. At 0.8, it squashes to 1.2 by 0.8. At 1.0, it starts
        /// restoring scale. Tweens started inside callbacks don't extend the sequence, so callBack
        /// fires at about 1.0 s while the 0.2 s scale restore is still running.
        /// </summary>
        private void HouseAnim(Action callBack)
        {
            DOTween.Sequence().SetLink(gameObject).AppendCallback(() =>
            {
                ShowEffect.SetActive(true);
                ShowEffect.GetComponent<App.Main.EffectHolder>().Show();
                HouseIns.DOBlendableRotateBy(new Vector3(0, 720, 0), 0.6f, RotateMode.FastBeyond360)
                    .SetEase(Ease.OutQuad).SetLink(HouseIns.gameObject);
                HouseIns.DOScale(1, 0.2f).SetEase(Ease.InOutBack).SetLink(HouseIns.gameObject);
                HouseIns.DOMoveY(2, 0.4f).SetEase(Ease.Linear).SetLink(HouseIns.gameObject);
            }).AppendInterval(0.6f).Append(HouseIns.DOMoveY(0, 0.2f).SetEase(Ease.Linear).SetLink(HouseIns.gameObject))
            .AppendCallback(() =>
            {
                HouseIns.DOScaleX(1.2f, 0.2f).SetLink(HouseIns.gameObject);
                HouseIns.DOScaleY(0.8f, 0.2f).SetLink(HouseIns.gameObject);
            }).AppendInterval(0.2f).AppendCallback(() => { HouseIns.DOScale(1, 0.2f).SetLink(HouseIns.gameObject); })
            .OnComplete(() => { callBack?.Invoke(); });
        }

        #region UI生成

        public GameObject ShowEffect { get; private set; }
        public GameObject CreatingEffect { get; private set; }
        public Animator Anim { get; private set; }
        public Transform HouseIns { get; private set; }
        public GameObject PluginIns { get; private set; }
        protected HouseController_017(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ShowEffect = BaseView.FindObject("房子出现效果", transform);
            CreatingEffect = BaseView.FindObject("建筑烟雾", transform);
            // Anim and PluginIns come from the same wood-model object: one as its Animator, the
            // other as the GameObject that ShowCreating toggles.
            Anim = BaseView.FindObject("汉字新字教学@木头_汉字木_NOani_0", transform).GetComponent<Animator>();
            HouseIns = BaseView.FindObject("新汉字-新字教学-第12课场景-汉字木-房子", transform).transform;
            PluginIns = BaseView.FindObject("汉字新字教学@木头_汉字木_NOani_0", transform);
        }

        public void FindOutside(Transform outParent)
        {
        }

        #endregion
    }
}
