/*
 * Item widget that keeps the scene stone it stands for, which the block reads back as Stone to
 * animate after a right answer.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Playables;

using TMPro;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    public class HsKuaFu0302ItemWidget : HsGameItemBaseWidget
    {
        #region --  属性 --

        public Transform Stone { get; private set; }

        #endregion
        
        #region  构造函数

        protected HsKuaFu0302ItemWidget(Transform transform) : base(transform)
        {
        }

        #endregion

        public void SetItem(Transform item)
        {
            Stone = item;
            // 设置小动画
            _shakeVec3 = new Vector3(0.3f, 0.3f, 0f);
            // The shake acts on the stone itself, 0.3 on x and y and nothing on z.
            _shakeTran = item;
        }
    }
}
