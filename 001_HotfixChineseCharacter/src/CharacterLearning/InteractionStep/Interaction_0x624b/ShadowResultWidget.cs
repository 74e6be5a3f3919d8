/*
 * Plays the result animation chosen by `type` (0, 1 or 2). It starts a shadow that follows a
 * target for that type, schedules a 0.3-second shrink to zero scale, and returns the total
 * duration in seconds so the caller can wait for it. Hide stops the shadow follow.
 */
using DG.Tweening;
using DG.Tweening.Core.Easing;
using ILRuntime.Redstone.UGUIProxies;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x624b
{
    public class ShadowResultWidget : BaseWidgetWithSObject
    {
        public int type;
        private UpdateShadowWidget _shadowWidget;
        
        protected ShadowResultWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// The returned value is the shrink delay plus its 0.3-second length. Type 0 gives 2.7 +
        /// 0.3 = 3, type 1 gives 3 + 0.3 = 3.3 and type 2 gives 5.2 + 0.3 = 5.5.
        /// </summary>
        public float Play()
        {
            // Each call adds a new shadow widget, which replaces the reference kept from any
            // earlier call.
            InitShadow();
            gameObject.SetActive(true);
            switch (type)
            {
                case 0:
                    var mui = transform.GetChild(0);
                    // Sequence timing: 0.5 seconds of waiting, then a 0.5-second jump down and
                    // back, then the sound and pronunciation. After that the object scales to 1.8
                    // over 0.3 seconds and settles at 1.3 over 0.2 seconds, ending at 1.5 seconds.
                    DOTween.Sequence().AppendInterval(0.5f).Append(mui
                            .DOJump(mui.position + new Vector3(0, -0.4f, -2), 1.2f, 1, 0.5f, false))
                        .AppendCallback(() =>
                        {
                            Audio.Sound.Play("z_0x624b.seg/audio/sound/sfxcgxzshou00307.ogg", false);
                            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                        }).Append(mui.DOScale(1.8f, 0.3f).SetEase(Ease.InSine)).Append(mui.DOScale(1.3f, 0.2f).SetEase(Ease.OutSine)).SetLink(gameObject);
                    
                    RefSObject.Invoke(2.7f, () =>
                    {
                        transform.DOScale(0, 0.3f).SetLink(gameObject);
                    });
                    return 3;
                case 1:
                    RefSObject.Invoke(3,() =>
                    {
                        transform.DOScale(0, 0.3f).SetLink(gameObject);
                    });
                    Audio.Sound.Play("z_0x624b.seg/audio/sound/sfxcgxzshou00313.ogg", false);
                    return 3.3f;
                case 2:
                    RefSObject.Invoke(5.2f,() =>
                    {
                        transform.DOScale(0, 0.3f).SetLink(gameObject);
                    });
                    Audio.Sound.Play("z_0x624b.seg/audio/sound/sfxcgxzshou00314.ogg", false);
                    return 5.5f;
            }

            // Any other type schedules no shrink and plays no sound, yet still reports 3 seconds.
            return 3;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            // Requires Play to have run first, because _shadowWidget is only assigned in
            // InitShadow.
            _shadowWidget.StopFollow();
        }

        private void InitShadow()
        {
            _shadowWidget = AddWidget<UpdateShadowWidget>(BaseView.FindObject("影子",transform).transform);
            switch (type)
            {
                case 0:
                    _shadowWidget.SetFollowTarget(transform.GetChild(0));
                    break;
                case 1:
                    _shadowWidget.SetFollowTarget(BaseView.FindObject("Rectangle001/Rectangle002/Point001/Point002/pelvis/Spine1",transform).transform);
                    break;
                case 2:
                    _shadowWidget.SetFollowTarget(BaseView.FindObject("汉字新字教学-31课@狗_NOani_0/pelvis/Spine1/Spine2/ribcage",transform).transform);
                    break;
            }
            _shadowWidget.StartFollow();
        }
    }
}
