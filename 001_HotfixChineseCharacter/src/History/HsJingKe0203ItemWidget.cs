/*
 * Item widget that links itself to one scene herb, exposed as MedicineTransform, and makes that
 * herb the shaken object with a custom range.
 */
using App.Main;
using static Hotfix.Audio;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsJingKe0203ItemWidget : HsGameItemBaseWidget
    {
        public Transform MedicineTransform { get; private set; }

        protected HsJingKe0203ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            MedicineTransform = item;
            _shakeVec3 = new Vector3(0.3f, 0.3f, 0);//需要自定义摇晃的范围就自己调整
            _shakeTran = item;//赋值你要碰到执行抖动的对象
        }
    }
}
