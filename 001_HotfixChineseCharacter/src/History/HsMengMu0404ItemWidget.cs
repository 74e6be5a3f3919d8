/*
 * Answer item that shows a copy of the round's target cloth. Initialize adds a hidden holder child
 * with a fixed pose and scale, and makes it the shake target with its own strength and vibrato.
 * SetCloth swaps the copy inside the holder each round, and ShowItem reveals the holder after the
 * block hides it on a right answer.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsMengMu0404ItemWidget:HsGameItemBaseWidget
    {
        public   Transform ClothParent { get; private set; }
        private Transform _clothClone;

        protected HsMengMu0404ItemWidget(Transform transform) : base(transform)
        {
        }
        protected override void Initialize()
        {
            base.Initialize();
            var cloth = new GameObject("Cloth");
            cloth.transform.SetParent(transform);
            cloth.transform.localPosition = new Vector3(0, -26, 0);
            cloth.transform.localEulerAngles = new Vector3(-57, -180, 8);
            cloth.transform.localScale = Vector3.one * 201.6f;
            cloth.SetActive(false);
            ClothParent = cloth.transform;
            _shakeVec3 = new Vector3(50, 50, 0);
            _shakeVibrato = 25;
            _shakeTran = ClothParent;
        }

        public void SetCloth(Transform cloth)
        {
            // The previous round's copy is destroyed so only one copy sits in the holder. The new
            // copy takes the holder's pose through a zeroed local position and rotation and a unit
            // scale.
            if (null != _clothClone)
            {
                Object.Destroy(_clothClone.gameObject);
            }
            _clothClone = null;
            _clothClone = Object.Instantiate(cloth, ClothParent);
            _clothClone.localPosition = Vector3.zero;
            _clothClone.localEulerAngles = Vector3.zero;
            _clothClone.localScale = Vector3.one;
            _clothClone.gameObject.SetActive(true);
        }

        public override void ShowItem()
        {
            base.ShowItem();
            ClothParent.gameObject.SetActive(true);
        }
    }
}
