/*
 * Builds the bike's parking feedback. It runs the shared base feedback and plays a voice line,
 * then after one second picks an animation trigger, an effect and a sound according to type.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8f66
{
    public class BikeWidget : VehicleWidget
    {
        /// <summary>
        /// 空气-0，铃-1，询问-2
        /// </summary>
        public int type;

        protected BikeWidget(Transform transform) : base(transform) { }

        public override void ParkFeedback()
        {
            base.ParkFeedback();
            Audio.Voice.Play("z_0x8f66.seg/audio/voice/vxzche006.ogg");
            ChineseCharacterUtility.Invoke(RefSObject, 1f, () =>
            {
                // type is read when the delayed callback runs, not when ParkFeedback is called. A
                // change to type within that second decides which branch plays.
                switch (type)
                {
                    case 0:
                        CenterPoint.GetChild(0).GetComponent<Animator>().SetTrigger("Show0");
                        BaseView.FindObject("车停好反馈特效", CenterPoint).GetComponent<EffectHolder>().Show();
                        Audio.Sound.Play("z_0x8f66.seg/audio/sound/sfxcgxzche01907.ogg");
                        break;
                    case 1:
                        CenterPoint.GetChild(0).GetComponent<Animator>().SetTrigger("Show1");
                        Audio.Sound.Play("z_0x8f66.seg/audio/sound/sfxcgxzche01909.ogg");
                        break;
                    // Every value other than 0 and 1, including 2 and any out-of-range number,
                    // lands here and shows the effect found by this path under CenterPoint.
                    default:
                        BaseView.FindObject("汉字主版本-新字教学-车认环节-自行车03/铃铛响特效", CenterPoint).GetComponent<EffectHolder>().Show();
                        Audio.Sound.Play("z_0x8f66.seg/audio/sound/sfxcgxzche01908.ogg");
                        break;
                }
            });
        }
    }
}
