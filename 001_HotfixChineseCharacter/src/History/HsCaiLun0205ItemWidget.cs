/*
 * Links an item to its scene cloth Transform and makes that cloth the inherited shake target,
 * shaking by 0.3 on X and Z.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCaiLun0205ItemWidget : HsGameItemBaseWidget
    {
        public Transform TheBu { get; private set; }

        protected HsCaiLun0205ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            TheBu = item;
            _shakeVec3 = new Vector3(0.3f, 0, 0.3f);
            _shakeTran = item;
        }
    }
}
