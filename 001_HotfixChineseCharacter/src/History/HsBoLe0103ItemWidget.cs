/*
 * Item widget bound to one 3D prop, which serves as both its obstacle and its shake target. The
 * prop's "野鸡位置" and "pos" children mark where the pheasant appears and where the widget is placed
 * on screen.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBoLe0103ItemWidget : HsGameItemBaseWidget
    {
        protected HsBoLe0103ItemWidget(Transform transform) : base(transform)
        {
        }

        public Transform Obstacle { get; private set; }

        public Transform ChickenPosTran { get; private set; }

        public Transform Item3dPos { get; private set; }

        /// <summary>
        /// This must be called before the properties are read. Each call rebinds the widget and
        /// sets a 0.3 shake on x and y.
        /// </summary>
        public void SetItem(Transform item)
        {
            this.Obstacle = item;
            this.ChickenPosTran = item.Find("野鸡位置");
            this.Item3dPos = item.Find("pos");
            this._shakeVec3 = new Vector3(0.3f, 0.3f, 0f);
            this._shakeTran = item;
        }
    }
}
