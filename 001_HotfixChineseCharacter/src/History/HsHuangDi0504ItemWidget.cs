/*
 * Wraps one answer item bound to a hailstone: SetIce looks up the stone, its shatter effect and
 * its flying effect under the given transform, hides the stone group and remembers the stone's
 * local pose. ShowItem restores that pose and hides the shatter effect on each call, and drops the
 * stone group in from above only while isNeedGenerate is set.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHuangDi0504ItemWidget : HsGameItemBaseWidget
    {
        // 冰雹的位置
        private Vector3 _oriPos;
        private Vector3 _oriScale;
        // 冰雹
        public Transform Ice { get; private set; }
        // 结束特效
        public GameObject EndEffect { get; private set; }
        // 拖曳特效
        public Transform DragEffect { get; private set; }
        // 冰雹是否需要生成效果
        public bool isNeedGenerate = true;

        protected HsHuangDi0504ItemWidget(Transform transform) : base(transform)
        {

        }

        public void SetIce(Transform ice)
        {
            // Transform.Find with a plain name searches direct children only, so Ice.parent is the
            // passed transform, which also becomes the shake target.
            Ice = ice.Find("冰雹02");
            EndEffect = ice.Find("冰雹碎裂").gameObject;
            DragEffect = ice.Find("汉字魔法特效");
            _oriPos = Ice.localPosition;
            _oriScale = Ice.localScale;
            _shakeTran = ice;
            Ice.parent.gameObject.SetActive(false);
        }

        public override void ShowItem()
        {
            Ice.localPosition = _oriPos;
            Ice.localScale = _oriScale;
            App.Main.EffectManager.HideHolders(EndEffect.name, EndEffect);
            if (isNeedGenerate)
            {
                Ice.parent.gameObject.SetActive(true);
                // From() makes the group start 800 units higher and ease back to its place over
                // 0.5s.
                Ice.parent.DOBlendableMoveBy(Vector3.up * 800f, 0.5f).From().SetEase(Ease.OutBack).SetLink(Ice.parent.gameObject);
                // Cleared so later calls skip the drop until the block shatters the stone and sets
                // it again.
                isNeedGenerate = false;
            }
            base.ShowItem();
        }
    }
}
