/*
 * Performs the gauze-wiping stage. EnterThisStep points the gauze tool's hitAction at Wipe and
 * slides the tool onto the screen. When the drag reaches the wound, Wipe moves the gauze to the
 * centre and scrubs it back and forth while fading the wound material's _Transitions value. It
 * then switches the wound state, slides the gauze off and hands control to the controller's spray
 * step.
 */
using static Hotfix.AppCore;
using XPI;
using static XPI.Res;

using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using ILRuntime.Redstone;
using DG.Tweening;
using Babybus.Evo.Gestures;
using static XPI.Aud;
using Babybus.Evo.InformationSave;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5934
{
    public class TouCleanWound : BaseWidgetWithSObject
    {
        public TouGauzeTool touGauzeTool;
        public TouGameController touGameController;


        public void EnterThisStep()
        {
            // hitAction is set before EnterScreen, so the very first hit already calls Wipe.
            touGauzeTool.hitAction = Wipe;
            touGauzeTool.EnterScreen();
        }

        /// <summary>
        /// 擦拭
        /// </summary>
        public void Wipe(Transform dragTrans)
        {
            Audio.Sound.Play("z_0x5934.seg/audio/sound/sfxcgxzshou00302.ogg", false);
            // The gauze moves to local (0, -1.4) in 0.1 s and keeps its z.
            dragTrans.DOLocalMove(new Vector3(0, -1.4f, dragTrans.localPosition.z), 0.1f).SetLink(gameObject).SetEase(Ease.Linear).OnComplete(() => //进入屏幕中部
            {
                AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                // Skips the scrub if the object was deactivated while the move was running.
                if (gameObject.activeInHierarchy)
                {
                    FadeToCleanWound(1.2f);
                    // One loop moves x by +0.35, -0.7 and +0.35 (and y by +0.1, -0.2 and +0.1),
                    // which brings the gauze back to its start point. Each loop takes 0.4 s, so
                    // three loops take 1.2 s, matching the 1.2 s fade.
                    DOTween.Sequence().SetLink(gameObject).Append(dragTrans.DOBlendableMoveBy(new Vector3(0.35f, 0.1f), 0.1f).SetLink(gameObject).SetEase(Ease.Linear)). //左右擦拭
                                Append(dragTrans.DOBlendableMoveBy(new Vector3(-0.7f, -0.2f), 0.2f).SetLink(gameObject).SetEase(Ease.Linear)).
                                Append(dragTrans.DOBlendableMoveBy(new Vector3(0.35f, 0.1f), 0.1f).SetLink(gameObject).SetEase(Ease.Linear)).SetLoops(3).
                                OnComplete(() =>
                                {
                                    Audio.Sound.GetInfo("z_0x5934.seg/audio/sound/sfxcgxzshou00302.ogg")?.Stop(false, true);
                                    touGameController.woundControl.SetWoundStete(WoundState.干净伤口);
                                    if (gameObject.activeInHierarchy)
                                    {
                                        touGauzeTool.IsInOutScreen(false, () =>   //退出屏幕
                                        {
                                            FinishWipe();
                                        });
                                    }
                                });
                }
            });
        }

        void FinishWipe()
        {
            touGameController.EnterSprayStep();
        }

        /// <summary>
        /// Tweens the material's _Transitions from 1, the value GameInit sets, down to 0 over time
        /// seconds. SetLink ties the tween to this GameObject, so the tween is killed if the object
        /// is destroyed.
        /// </summary>
        void FadeToCleanWound(float time = 1f)
        {
            DOVirtual.Float(1, 0, time, x =>
            {
                touGameController.woundControl.WoundRendrer.material.SetFloat("_Transitions", x);

            }).SetLink(gameObject);
        }

        protected TouCleanWound(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();


        }

        public void FindOutside(Transform outParent)
        {

        }
    }
}
