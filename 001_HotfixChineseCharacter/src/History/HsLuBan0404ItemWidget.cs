/*
 * Gives an answer option two wood copies: the instantiated prefab and a clone of it made under the
 * widget's transform. Both are set to the same fixed pose, and ShowItem puts them back between
 * rounds.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLuBan0404ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect1//木头
        {
            get; private set;
        }
        public Transform Effect2//木头
        {
            get; private set;
        }
        private Vector3 _oriScle;
        private Vector3 _oriPos;
        private Quaternion _oriRot;
        protected HsLuBan0404ItemWidget(Transform transform) : base(transform)
        {
        }
        public void SetItem(Transform item)
        {
            Effect1 = item;
            Effect1.localPosition = Vector3.zero;
            Effect1.localEulerAngles = new Vector3(37.313f, -6.369f, 46.155f);
            Effect1.localScale = Vector3.one * 117;

            // The clone gets the same pose values as the first copy, so the single stored pose
            // below serves both.
            Effect2 = Object.Instantiate(item, transform);
            Effect2.localPosition = Vector3.zero;
            Effect2.localEulerAngles = new Vector3(37.313f, -6.369f, 46.155f);
            Effect2.localScale = Vector3.one * 117;
            _oriPos = Effect1.localPosition;
            _oriScle = Effect1.localScale;
            // Rotation is stored in world space, while position and scale are stored as local
            // values.
            _oriRot = Effect1.rotation;
            _shakeTran = item;
        }
        public override void ShowItem()
        {
            //选项回到原始状态
            Effect1.localPosition = _oriPos;
            Effect1.localScale = _oriScle;
            Effect1.rotation = _oriRot;
            Effect2.localPosition = _oriPos;
            Effect2.localScale = _oriScle;
            Effect2.rotation = _oriRot;
            // Only the first copy is visible at rest; the block activates the second one during a
            // right answer.
            Effect2.gameObject.SetActive(false);
            base.ShowItem();
        }
    }
}
