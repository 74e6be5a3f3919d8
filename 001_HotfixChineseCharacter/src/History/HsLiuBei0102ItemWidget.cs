/*
 * Item widget tied to one scene straw. SetItem records the straw and its shadow child for the
 * block's flight animation, and points the inherited shake fields at the straw with a (0.3, 0.3,
 * 0) vector.
 */
using App.Main;
using UnityEngine;


namespace Hotfix.ChineseCharacter.History
{
    public class HsLiuBei0102ItemWidget : HsGameItemBaseWidget
    {
        public Transform StrawTran { get; private set; }
        
        public GameObject Shadow { get; private set; }
        
        protected HsLiuBei0102ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            StrawTran = item;
            Shadow = item.Find("影子").gameObject;
            _shakeVec3=new Vector3(0.3f,0.3f,0f);
            _shakeTran = item;
        }
    }
}
