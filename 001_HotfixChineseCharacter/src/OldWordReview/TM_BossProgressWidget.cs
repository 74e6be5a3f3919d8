/*
 * Drives a row of progress icons. Each ProgressUp call flies a trail effect from a world position
 * to the next unfilled icon, then pops that icon, tints it with _color, replays a highlight effect
 * and flashes the _desHpImage marker at the icon's x. Initialize must run first, since it caches
 * the icons in Group child order and the proxy that converts the start position into UI space.
 */
using static Hotfix.Audio;
using Babybus.CodingTools;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class TM_BossProgressWidget : BaseWidget
    {
        private OldWordReviewProxy _oldWordReviewProxy;
        private Image[] _images;
        /// <summary>
        /// Index of the next icon to fill. It only grows, so the number of calls is bounded by the
        /// Group child count.
        /// </summary>
        private int _count;
        private GameObject _effect;
        /// <summary>
        /// Grey-out tint for a filled icon, applied after the pop finishes.
        /// </summary>
        private readonly Color _color = new Color(0.875f, 0.875f, 0.875f, 1f);
        private GameObject _trailEffect;
        private Image _desHpImage;


        protected TM_BossProgressWidget(Transform transform) : base(transform)
        {

        }

        protected override void Initialize()
        {
            _effect = BaseView.FindObject("UI点亮特效", transform);
            _trailEffect = BaseView.FindObject("通用UI光球拖尾01", transform);
            _desHpImage = BaseView.FindObject("扣血", transform).GetComponent<Image>();
            
            var groupTf = BaseView.FindObject("Group", transform).transform;
            var count = groupTf.childCount;
            // Sibling order under Group sets the order in which icons fill.
            _images = new Image[count];
            for (int i = 0; i < count; i++)
            {
                _images[i] = groupTf.GetChild(i).GetComponent<Image>();
            }

            _oldWordReviewProxy = AppCore.Facade.GetProxy<OldWordReviewProxy>("OldWordReviewProxy");
        }

        public void ProgressUp(Vector3 position)
        {
            // The icon is captured by the closures below, so a later call that advances _count
            // does not change which icon this animation finishes.
            var image = _images[_count];
            _count++;

            var trailEffectTf = _trailEffect.transform;
            var imageTargetPos = image.transform.position;
            trailEffectTf.position = _oldWordReviewProxy.WordToUIPosition(position);
            
            App.Main.EffectManager.ShowHolders(_trailEffect.name,_trailEffect);
            
            // After a 0.25 s wait the trail grows to scale 60, during the second half of its 0.5 s
            // flight.
            trailEffectTf.DOScale(Vector3.one * 60, 0.25f)
                .SetDelay(0.25f)
                .SetEase(Ease.Linear)
                .SetLink(_trailEffect);
            
            Sound.PlayAsync("oldwordreviewcommon.seg/audio/sound/sfxcgfx01038.ogg",Token);
            
            CurveMover.Move(_trailEffect, imageTargetPos, 0.5f, ()=>
            {
                var imageTf = image.transform;
                var targetPos = imageTf.position;
                
                _effect.transform.position = targetPos;
                PlayBleedingEffect(targetPos.x);
                
                DOTween.Sequence()
                    .Append(imageTf.DOScale(Vector3.one * 1.8f, 0.1f).SetLink(imageTf.gameObject))
                    .Append(imageTf.DOScale(Vector3.one, 0.1f).SetLink(imageTf.gameObject))
                    .AppendCallback(() =>
                    {
                        image.color = _color;
                        App.Main.EffectManager.HideHolders(_effect.name,_effect);
                        App.Main.EffectManager.ShowHolders(_effect.name,_effect);
                    })
                    .SetLink(_effect)
                    .SetLink(imageTf.gameObject);
                
                trailEffectTf.DOScale(Vector3.zero, 0.1f)
                    .SetDelay(0.1f)
                    .SetEase(Ease.Linear)
                    .SetLink(_trailEffect)
                    .OnComplete(()=>
                    {
                        App.Main.EffectManager.HideHolders(_trailEffect.name,_trailEffect);
                        // Restores scale 140 so the next call starts the trail from the same size.
                        trailEffectTf.localScale = Vector3.one * 140;
                    });
            },0.15f);
        }

        private void PlayBleedingEffect(float x)
        {
            var go = _desHpImage.gameObject;
            var tf = _desHpImage.transform;
            // Stops a scale tween left on the transform by an earlier hit before restarting it.
            tf.DOKill();
            var targetPos = tf.position;
            targetPos.x = x;
            tf.position = targetPos;
            
            go.SetActive(true);
            
            tf.localScale = Vector3.one * 1.4f;
            tf.DOScale(Vector3.one, 0.3f)
                .SetEase(Ease.Linear)
                .SetLink(go);
            
            // A zero-length fade sets alpha straight to 1, so each hit restarts the 1 s fade-out
            // from fully visible.
            _desHpImage.DOFade(1, 0).SetLink(go);
            
            _desHpImage.DOFade(0, 1)
                .SetEase(Ease.Linear)
                .OnComplete(()=>
                {
                    go.SetActive(false);
                })
                .SetLink(go);
        }
    }
}
