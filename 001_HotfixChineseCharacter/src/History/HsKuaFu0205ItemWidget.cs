/*
 * Item widget that keeps the scene food it stands for, so the block can read it back as Food and
 * animate it after a right answer.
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
    public class HsKuaFu0205ItemWidget : HsGameItemBaseWidget
    {
        #region --  属性 --

        public Transform Food { get; private set; }

        #endregion
        
        #region  构造函数
        
        protected HsKuaFu0205ItemWidget(Transform transform) : base(transform)
        {

        }
        
        #endregion

        public void SetItem(Transform item)
        {
            Food = item;
            // 设置小动画
            _shakeVec3 = new Vector3(0.3f, 0.3f, 0f);
            // Points the inherited shake fields at the food itself, shaking 0.3 on x and y and
            // nothing on z.
            _shakeTran = item;
        }
    }
}
