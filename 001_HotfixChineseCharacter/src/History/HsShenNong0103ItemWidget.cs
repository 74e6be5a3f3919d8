/*
 * Binds an answer widget to one herb in the scene, caching the herb's wrong-answer effect and
 * pointing the base shake at the herb.
 */
using Hotfix.ChineseCharacter;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsShenNong0103ItemWidget : HsGameItemBaseWidget
    {
        public GameObject Effectt { get; private set; }
        public Transform MedicineTransform { get; private set; }
        
        protected HsShenNong0103ItemWidget(Transform transform) : base(transform)
        {
          
        }
        /// <summary>
        /// This must run before any answer is handled, because the block reads both properties when
        /// an answer is given.
        /// </summary>
        public void SetItem(Transform item)
        {
            MedicineTransform = item;
            Effectt = item.Find("答错题目草药抖动").gameObject;
            _shakeVec3 = new Vector3(0.3f, 0.3f, 0f);
            _shakeTran = MedicineTransform;
        }
    }
}
