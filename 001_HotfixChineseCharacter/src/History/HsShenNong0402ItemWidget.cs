/*
 * Finds the 新汉字-仓颉关卡-草丛 and 种子 children of the given object. The former becomes the shake target,
 * with a (0.1, 0.1, 0) shake vector.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsShenNong0402ItemWidget : HsGameItemBaseWidget
    {
        public Transform CaoCong { get; private set; }
        public Transform ZhongZi { get; private set; }

        protected HsShenNong0402ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            CaoCong = item.Find("新汉字-仓颉关卡-草丛");
            ZhongZi = item.Find("种子");
            _shakeVec3 = new Vector3(0.1f, 0.1f, 0);
            _shakeTran = CaoCong;
        }
    }
}
