/*
 * Wraps a food transform given by SetItem, placing it at a fixed local pose and recording that
 * pose. ShowItem and SelectWrong restore the pose so earlier tweens do not carry over. The same
 * transform is handed to _shakeTran as the object to shake.
 */
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
    public class HsShenNong0505ItemWidget : HsGameItemBaseWidget
    {
        public Transform Food { get; private set; }
        
        private Vector3 _oriPos;
        private Vector3 _oriScale;
        protected HsShenNong0505ItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Must be called before ShowItem or SelectWrong, which both use Food.
        /// </summary>
        public void SetItem(Transform item)
        {
            Food = item;
            Food.localPosition = new Vector3(-10, 0, 0);
            Food.localEulerAngles = new Vector3(0, 180, -40);
            Food.localScale = Vector3.one * 784;
            
            // The recorded originals are the fixed pose set just above, so a scale of 784 is what
            // gets restored.
            _oriScale = Food.localScale;
            _oriPos = Food.localPosition;
            
            _shakeTran = item;//实现抖动效果
        }

        public override void ShowItem()
        {
            Food.localPosition = _oriPos;
            Food.localScale = _oriScale;
            Food.gameObject.SetActive(true);
            base.ShowItem();
        }

        public override void SelectWrong(System.Action callback)
        {
            // The position is reset inside the base callback, before the caller's callback runs.
            base.SelectWrong(() =>
            {
                Food.localPosition = _oriPos;
                callback?.Invoke();
            });
        }
    }
}
