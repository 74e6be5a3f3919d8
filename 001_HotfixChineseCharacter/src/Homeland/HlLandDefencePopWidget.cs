/*
 * Makes the enemy's click button pulse. StartTip grows it to 1.2 times its original scale and
 * back, 0.35 seconds each after a 0.1 second delay, then calls itself again, giving an 0.8 second
 * loop. StopTip kills the tween and restores the original scale.
 */
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandDefencePopWidget : HlNormalClickBaseWidget
    {
        public void StartTip()
        {
            transform.DOKill();
            transform.DOScale(_oriScale * 1.2f, 0.35f).SetDelay(0.1f).SetLink(gameObject).OnComplete(() =>
            {
                transform.DOScale(_oriScale, 0.35f).SetLink(gameObject).OnComplete(StartTip);
            });
        }

        public void StopTip()
        {
            transform.DOKill();
            transform.localScale = _oriScale;
        }

        #region 组件获取
        protected HlLandDefencePopWidget(Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
        }
        #endregion
    }
}
