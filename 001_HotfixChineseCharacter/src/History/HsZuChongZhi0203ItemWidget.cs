/*
 * Item widget that keeps the scene book it is given and makes that book the shake target with a
 * fixed shake vector.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZuChongZhi0203ItemWidget : HsGameItemBaseWidget
    {
        public Transform BookTran { get; private set; }
        protected HsZuChongZhi0203ItemWidget(Transform transform) : base(transform)
        {
        }
        public void SetItem(Transform item)
        {
            BookTran = item;
            _shakeVec3 =  new Vector3(0.3f,0.3f,0f);
            _shakeTran = item;
        }
    }
}
