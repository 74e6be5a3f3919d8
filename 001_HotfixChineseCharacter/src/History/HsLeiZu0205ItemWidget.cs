/*
 * Widget that owns the copy handed to `SetItem`. It places the copy at a fixed local pose and
 * remembers it, so that `ShowItem` restores the pose before showing. After a wrong-answer
 * animation, only the position is put back before the caller's callback. The copy is also set as
 * the transform to shake.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLeiZu0205ItemWidget : HsGameItemBaseWidget
    {
        public Transform JianDao { get; private set; }

        private Vector3 _oriPos;
        private Quaternion _oriQua;

        protected HsLeiZu0205ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            JianDao = item;
            item.localPosition = new Vector3(33f, -37f, 0f);
            item.localEulerAngles = new Vector3(0f, 180f, 0f);
            item.localScale = Vector3.one * 189;
            // The pose is recorded after the fixed values are applied, so restores always go back
            // to them.
            _oriPos = JianDao.localPosition;
            _oriQua = JianDao.localRotation;
            _shakeTran = item;
        }

        public override void ShowItem()
        {
            JianDao.localPosition = _oriPos;
            JianDao.localRotation = _oriQua;
            JianDao.gameObject.SetActive(true);
            // The copy may have been hidden and moved by the block's correct-answer sequence, so
            // it is reset and shown before the base display.
            base.ShowItem();
        }

        public override void SelectWrong(System.Action callback)
        {
            base.SelectWrong(() =>
            {
                JianDao.localPosition = _oriPos;
                callback?.Invoke();
            });
        }
    }
}
