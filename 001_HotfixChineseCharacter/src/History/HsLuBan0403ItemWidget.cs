/*
 * Holds the prefab copy shown on an answer option, places it at a fixed local pose, and restores
 * that pose each time the option is shown again.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLuBan0403ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect
        {
            get; private set;
        }
        private Vector3 _oriScle;
        private Vector3 _oriPos;
        private Quaternion _oriRot;
        protected HsLuBan0403ItemWidget(Transform transform) : base(transform)
        {
        }
        public void SetItem(Transform item)
        {
            Effect = item;
            item.localPosition = new Vector3(-1,35,103);
            item.localEulerAngles = Vector3.zero;
            item.localScale = Vector3.one * 1.4f;
            _oriPos = Effect.localPosition;
            _oriScle = Effect.localScale;
            // Rotation is stored in world space, while position and scale are stored as local
            // values.
            _oriRot = Effect.rotation;
            _shakeTran = item;
        }
        public override void ShowItem()
        {
            //选项回到原始状态
            Effect.localPosition = _oriPos;
            Effect.localScale = _oriScle;
            Effect.rotation = _oriRot;
            // Reactivates the copy that the block hides when an answer is right.
            Effect.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
