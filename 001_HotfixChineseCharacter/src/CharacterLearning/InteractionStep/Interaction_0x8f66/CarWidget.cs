/*
 * Builds the car's parking feedback and a short jolt. The voice line is chosen at once by type,
 * and the matching animation, effects and sounds follow in a callback one second later. ShowNoisy
 * adds a back-and-forth nudge on top of the base behaviour.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8f66
{
    public class CarWidget : VehicleWidget
    {
        /// <summary>
        /// 小汽车-0，气球车-1
        /// </summary>
        public int type;

        protected CarWidget(Transform transform) : base(transform) { }

        public override void ParkFeedback()
        {
            base.ParkFeedback();
            // Only 0 selects the first branch. Every other type value takes the else branch, both
            // here and in the delayed callback, so voice and visuals stay paired.
            if (type == 0)
            {
                Audio.Voice.Play("z_0x8f66.seg/audio/voice/vxzche007.ogg");
            }
            else
            {
                Audio.Voice.Play("z_0x8f66.seg/audio/voice/vxzche008.ogg");
            }
            ChineseCharacterUtility.Invoke(RefSObject, 1f, () =>
            {
                if (type == 0)
                {
                    CenterPoint.GetChild(0).GetComponent<Animator>().enabled = true;
                    BaseView.FindObject("汉字新字教学@小轿车_NOani_0/音符舞动特效", CenterPoint).GetComponent<EffectHolder>().Show();
                    Audio.Sound.Play("z_0x8f66.seg/audio/sound/sfxcgxzche01904.ogg");
                }
                else
                {
                    var qiqiu = BaseView.FindObject("汉字主版本-新字教学-车认环节-货车/货车_1/货车_2/dj_01/汉字新字教学@货车_气球_NOani_0",CenterPoint);
                    // The object is activated before its Animator is enabled, and both sounds in
                    // this branch start in the same frame.
                    qiqiu.SetActive(true);
                    qiqiu.GetComponent<Animator>().enabled = true;
                    CenterPoint.GetChild(0).GetComponent<Animator>().enabled = true;
                    Audio.Sound.Play("z_0x8f66.seg/audio/sound/sfxcgxzche01905.ogg");
                    Audio.Sound.Play("z_0x8f66.seg/audio/sound/sfxcgxzche01906.ogg");
                }
            });
        }

        public override void ShowNoisy()
        {
            base.ShowNoisy();
            var dir = transform.forward;
            // Each loop moves CenterPoint 0.1 units along the widget's forward axis in 0.3 s,
            // waits 0.1 s, then returns in 0.15 s. Two loops take about 1.1 s with no net offset.
            // Blendable moves add onto other position tweens, and SetLink ties the sequence to
            // CenterPoint's object.
            DOTween.Sequence().Append(CenterPoint.DOBlendableMoveBy(dir * 0.1f, 0.3f).SetEase(Ease.OutQuint))
                .AppendInterval(0.1f).Append(CenterPoint.DOBlendableMoveBy(dir * -0.1f, 0.15f).SetEase(Ease.Linear))
                .SetLoops(2).SetLink(CenterPoint.gameObject);
        }
    }
}
