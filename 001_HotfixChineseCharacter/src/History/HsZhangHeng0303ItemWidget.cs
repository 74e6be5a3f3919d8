/*
 * Binds an answer widget to one herb, which the block flies into the bag, and makes that herb its
 * shake target with a fixed shake vector.
 */
using UnityEngine;
using App.Main;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhangHeng0303ItemWidget : HsGameItemBaseWidget
    {
        public Transform Grass { get; private set; }

        protected HsZhangHeng0303ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Grass = item;
            _shakeVec3 = new Vector3(0.3f, 0.3f, 0);
            _shakeTran = item;
        }
    }
}
