/*
 * Drives a pop-up thought bubble widget. InitFinder locates the "浮想内容" container, and Initialize
 * saves the original scale, collapses the bubble to zero and hides every idea under that
 * container, so it relies on ThinkContext already being set. ShowThinkBox bounces the bubble up to
 * unit scale, ShowThinkBoxScale loops a gentle pulse, HideThinkBox shrinks it back to zero, and
 * ShowThinkContext switches on only the idea whose name matches. Each show or hide call first
 * kills tweens on the transform, so a later call cuts off an earlier animation.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7247
{
    // Generate Date:2023/7/14
    public class PieceThinkBoxItem : BaseWidgetWithSObject
    {
        /// <summary>
        /// 想法上下文
        /// </summary>
        public Transform ThinkContext { get; private set; }

        /// <summary>
        /// 初始缩放
        /// </summary>
        private Vector3 _originScale;

        /// <summary>
        /// The looping pulse, kept so StopThinkBoxScale can end it without touching other tweens.
        /// </summary>
        private Tween _tween;

        protected PieceThinkBoxItem(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Saved before zeroing, because the pulse scales relative to this value, while
            // ShowThinkBox always ends at Vector3.one.
            _originScale      = transform.localScale;
            transform.localScale = Vector3.zero;

            //隐藏所有的想法
            for (int i = 0; i < ThinkContext.childCount; i++)
            {
                ThinkContext.GetChild(i).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 显示浮想框动效
        /// </summary>
        /// <param name="callback">设置的回调方法</param>
        public void ShowThinkBox(TweenCallback callback = null,float time = 0.4f)
        {
            // The sequence and the pulse both target this transform, so this also stops any
            // earlier show, pulse or shrink.
            transform.DOKill();
            Sequence sequence = DOTween.Sequence().SetTarget(transform).SetLink(this.gameObject);
            // Resetting to zero makes every bounce start collapsed, even when a previous show was
            // interrupted midway.
            transform.localScale = Vector3.zero;
            // With the default time 0.4, three linear steps of 0.08 s each go to 1.2, 0.85 and
            // 1.05, then 0.16 s of OutBack settles at 1, totalling 0.4 s before the callback.
            // SetAutoKill(false) keeps the finished sequence alive until it is killed or its
            // object goes away.
            sequence
                .Append(transform.DOScale(Vector3.one * 1.2f, time / 5).SetEase(Ease.Linear).SetLink(this.gameObject))
                .Append(transform.DOScale(Vector3.one * 0.85f, time / 5).SetEase(Ease.Linear).SetLink(this.gameObject))
                .Append(transform.DOScale(Vector3.one * 1.05f, time / 5).SetEase(Ease.Linear).SetLink(this.gameObject))
                .Append(transform.DOScale(Vector3.one, time / 5 * 2).SetEase(Ease.OutBack).SetLink(this.gameObject))
                .AppendCallback(() => { callback?.Invoke(); }).SetAutoKill(false);
        }

        /// <summary>
        /// 显隐藏浮想框动画变化
        /// </summary>
        public void ShowThinkBoxScale(float time = 0.3f)
        {
            //停止可能正在运行的动画
            StopThinkBoxScale();
            // Infinite yoyo between the current scale and 1.05 times the original, one leg every
            // time seconds.
            _tween = transform.DOScale(_originScale * 1.05f, time).SetEase(Ease.Linear).
                SetLoops(-1, LoopType.Yoyo).SetLink(transform.gameObject);
        }

        public void StopThinkBoxScale()
        {
            // Killing leaves the scale wherever the pulse stopped; it is not restored.
            _tween?.Kill();
        }

        /// <summary>
        /// 隐藏浮想框
        /// </summary>
        public void HideThinkBox(float time = 0.2f)
        {
            transform.DOKill();
            // Uses DOTween's default ease, unlike the show sequence.
            transform.DOScale(Vector3.zero, time).SetLink(this.gameObject);
        }


        /// <summary>
        /// 设置显示的想法
        /// </summary>
        /// <param name="name"></param>
        public void ShowThinkContext(string name)
        {
            for (int i = 0; i < ThinkContext.childCount; i++)
            {
                // Exact name comparison: with no match every idea is hidden, and several children
                // sharing the name would all be shown.
                if (ThinkContext.GetChild(i).name == name)
                {
                    ThinkContext.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    ThinkContext.GetChild(i).gameObject.SetActive(false);
                }
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ThinkContext = BaseView.FindObject("浮想内容", transform).transform;
        }
    }
}
