/*
 * Holds twelve point effects and one finish effect found under the first child. PlayPoint turns on
 * one point with a sound, and PlayFinishEffect shows the finish effect with another sound.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class MagicCircleWidget : BaseWidget
    {
        public Transform[] Points { get; private set; }
        public GameObject FinishEffect { get; private set; }

        protected MagicCircleWidget(Transform transform) : base(transform)
        {
            
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            var holder = transform.GetChild(0);

            Points = new Transform[12];
            for (int i = 1; i <= 12; i++)
            {
                // Names are zero-padded: i = 3 looks up Eff_符号03 and stores it in Points[2].
                Points[i-1] = BaseView.FindObject($"Eff_符号{i:00}", holder).transform;
            }
            FinishEffect = BaseView.FindObject("Eff_法阵完成", holder);
        }

        public void PlayFinishEffect()
        {
            FinishEffect.SetActive(true);
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty10005.ogg", Token);
        }

        public void PlayPoint(int index)
        {
            // Indexes of 12 or more are ignored, and no sound plays for them.
            if (index < Points.Length)
            {
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty10004.ogg", Token);
                Points[index].gameObject.SetActive(true);
            }
        }
    }
}
