/*
 * Plays a short squash-and-stretch scale animation on the widget's transform and returns it to a
 * stored rest scale. Initialize records that rest scale and ResetOriScale replaces it. Play kills
 * running tweens, snaps back to the rest scale and, for 果冻效果, chains three DOScale tweens before
 * calling the callback.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class TransformSimpleAnimation : BaseWidget
    {
        private Vector3 _oriScale;

        protected override void Initialize()
        {
            base.Initialize();
            _oriScale = transform.localScale;
        }

        /// <summary>
        /// 重置原始strsform，如果这个transform在动画播放中改变了strsform
        /// </summary>
        public void ResetOriScale(Vector3 ori)
        {
            _oriScale = ori;
        }

        //简单的transform动画库，供外部使用，目前支持的动画有：果冻型
        public void Play(SimpleAnimationType simpleAnimationType, System.Action completeCallback = null)
        {
            //先查杀上次未播放完的动画，并将初始shrasform回归
            transform.DOKill();
            // Without this reset, a Play that interrupts a running jelly would start from a
            // stretched scale.
            transform.localScale = _oriScale;
            if (simpleAnimationType == SimpleAnimationType.果冻效果)
            {
                // Any other type only resets the scale, and the callback never fires.
                PlayJelly(completeCallback);
            }
        }

        //果冻动画效果
        private void PlayJelly(System.Action completeCallback = null)
        {
            // With rest scale (1,1,1), the steps are (1.15,0.85,1) over 0.12 s, (0.85,1.15,1) over
            // 0.08 s, then (1,1,1) over 0.08 s, about 0.28 s in all; z never changes.
            transform.DOScale(new Vector3(_oriScale.x * 1.15f, _oriScale.y * 0.85f, _oriScale.z), .12f)
                .SetLink(gameObject).OnComplete(() =>
                {
                    transform.DOScale(new Vector3(_oriScale.x * 0.85f, _oriScale.y * 1.15f, _oriScale.z),
                            .08f)
                        .SetLink(gameObject).OnComplete(() =>
                        {
                            transform.DOScale(_oriScale, 0.08f).SetLink(gameObject)
                                .OnComplete(() => { completeCallback?.Invoke(); });
                        });
                });
        }

        public TransformSimpleAnimation(Transform transform) : base(transform)
        {
        }
    }
}
