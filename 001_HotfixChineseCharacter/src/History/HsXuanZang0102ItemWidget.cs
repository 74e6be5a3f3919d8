/*
 * Answer widget that SetItem binds to one 3D item. The item is stored as Vagetable and becomes the
 * base class's shake target with a (0.3, 0.3, 0) shake vector.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsXuanZang0102ItemWidget : HsGameItemBaseWidget
    {
        public Transform Vagetable { get; private set; }
        
        protected HsXuanZang0102ItemWidget(Transform transform) : base(transform)
        {
        }
        
        public void SetItem (Transform item)
        {
            Vagetable = item;
            _shakeVec3 = new Vector3(0.3f,0.3f,0);
            _shakeTran = item;
        }
    }
}
