/*
 * Item widget bound to one material; SetItem stores it as Stone and makes it the target of the
 * base shake, with offset (5,5,0).
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWangXiMeng0402ItemWidget : HsGameItemBaseWidget
    {
        public Transform Stone { get; private set; }

        protected HsWangXiMeng0402ItemWidget(Transform transform) : base(transform) { }

        /// <summary>
        /// 设置item
        /// </summary>
        /// <param name="item"></param>
        public void SetItem(Transform item)
        {
            Stone = item;
            _shakeVec3 = new Vector3(5, 5, 0);
            _shakeTran = item;
        }
    }
}
