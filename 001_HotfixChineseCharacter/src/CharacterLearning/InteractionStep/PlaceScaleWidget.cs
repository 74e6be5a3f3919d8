/*
 * Plays a short squash-and-stretch on its own transform. The transform first goes to scaleRate
 * times its current scale and back, then to scaleRate2 times that scale and back. The first pair
 * of steps each take duration and the second pair each take duration + 0.02 s. With the default
 * 0.1 s that totals 0.1 + 0.1 + 0.12 + 0.12 = 0.44 s.
 */
using UnityEngine;
using DG.Tweening;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    /// <summary>
    /// 放置缩放组件
    /// </summary>
    public class PlaceScaleWidget: BaseWidget
    {
        /// <summary>
        /// 缩放所用时间
        /// </summary>
        public float duration = 0.1f;

        /// <summary>
        /// 第一次缩放倍率
        /// </summary>
        public Vector3 scaleRate = new Vector3(1.15f,0.9f,0.9f);

        /// <summary>
        /// 第二次缩放倍率
        /// </summary>
        public Vector3 scaleRate2 = new Vector3(1.08f, 1f,0.95f);

        public void Init(float duration, Vector3 scaleRate, Vector3 scaleRate2)
        {
            this.duration = duration;
            this.scaleRate = scaleRate;
            this.scaleRate2 = scaleRate2;
        }

        /// <summary>
        /// 开始缩放
        /// </summary>
        public void Scale()
        {
            // Any running bounce targeted on this transform is completed first. This works because
            // the sequence is targeted on the transform. Without it, beginScale would capture a
            // mid-bounce size, and the object would settle at that size.
            transform.DOKill(true);
            Vector3 beginScale = transform.localScale;
            DOTween.Sequence()
            .Append(transform.DOScale(new Vector3(scaleRate.x * beginScale.x,
                scaleRate.y * beginScale.y, scaleRate.z * beginScale.z), duration).SetEase(Ease.Linear))
            .Append(transform.DOScale(beginScale, duration).SetEase(Ease.Linear))
            .Append(transform.DOScale(new Vector3(scaleRate2.x * beginScale.x,
                scaleRate2.y * beginScale.y, scaleRate2.z * beginScale.z), duration + 0.02f).SetEase(Ease.Linear))
            .Append(transform.DOScale(beginScale, duration + 0.02f).SetEase(Ease.Linear))
            .SetTarget(transform).SetLink(this.gameObject);
        }

        protected PlaceScaleWidget(Transform transform) : base(transform)
        {
        }
    }
}
