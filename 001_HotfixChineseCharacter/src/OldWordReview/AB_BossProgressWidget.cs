/*
 * Fills a row of progress images, one per ProgressUp call. The given objects shrink and fly on a
 * curve to the next image, which then pulses, is tinted and replays a highlight effect at its
 * position. Initialize collects the images from the Group children in hierarchy order, and the
 * shared _count picks which image the next call fills.
 */
using Babybus.CodingTools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    /// <summary>
    /// 陪跑小游戏 小怪兽打击5块石头 进度条
    /// </summary>
    public class AB_BossProgressWidget : BaseWidget
    {
        private OldWordReviewProxy _oldWordReviewProxy;
        private Image[] _images;
        /// <summary>
        /// Index of the next image to fill; each ProgressUp call advances it once, however many
        /// objects it flies.
        /// </summary>
        private int _count;
        private GameObject _effect;
        private readonly Color _color = new Color(1f, 0.356f, 0.356f, 1f);

        protected AB_BossProgressWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            _effect = FindObject("UI点亮特效", transform);
            var group = FindObject("Group", transform).transform;
            int len = group.childCount;
            _images = new Image[len];
            for (int i = 0; i < len; i++)
            {
                _images[i] = group.GetChild(i).GetComponent<Image>();
            }

            _oldWordReviewProxy = AppCore.Facade.GetProxy<OldWordReviewProxy>("OldWordReviewProxy");
        }
        
        public void ProgressUp(GameObject[] objs)
        {
            var image = _images[_count];
            _count++;
            for (var i = 0; i < objs.Length; i++)
            {
                var obj = objs[i];
                var target = _oldWordReviewProxy.ScreenPos2WorldPos(obj.transform.position, image.transform.position);
                obj.transform.DOScale(Vector3.one * 0.2f, 0.5f).SetEase(Ease.Linear).SetLink(obj);
                CurveMover.Move(obj, target, 0.5f, () =>
                {
                    _effect.transform.position = image.transform.position;
                    // On arrival the image grows to 1.8x and back over 0.2s in total, then is
                    // tinted. The effect is restarted by hiding and then showing it, and 0.5s
                    // later the flown object is hidden.
                    DOTween.Sequence().Append(image.transform.DOScale(Vector3.one * 1.8f, 0.1f).SetLink(image.gameObject))
                        .Append(
                            image.transform.DOScale(Vector3.one, 0.1f).SetLink(image.gameObject))
                        .AppendCallback(() =>
                        {
                            image.color = _color;
                            App.Main.EffectManager.HideHolders(_effect.name, _effect);
                            App.Main.EffectManager.ShowHolders(_effect.name, _effect);
                        })
                        .AppendInterval(0.5f).AppendCallback(() =>
                        {
                            obj.SetActive(false);
                        }).SetLink(_effect).SetLink(image.gameObject).SetLink(obj.gameObject);
                    // Runs at once, before the sequence above plays, so the arrived object stays
                    // almost invisible until it is deactivated.
                    obj.transform.localScale = Vector3.one * 0.01f;
                }, 0.15f);
            }
        }
    }
}
