/*
 * Item widget that stores its paired scene straw as StrawTran and makes that straw the target of
 * the base shake, with a fixed amplitude of 0.3 on x and y.
 */
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsQiJiGuang0302ItemWidget : HsGameItemBaseWidget
    {
        public Transform StrawTran{ get; private set; }
        protected HsQiJiGuang0302ItemWidget(Transform transform) : base(transform)
        {
        }
        

        public void SetItem(Transform item)
        {
            StrawTran = item;
            _shakeVec3 = new Vector3(0.3f, 0.3f, 0f);
            _shakeTran = item;

        }
        
    }
}
