/*
 * Drives one answer slot whose visible piece is a randomly picked child of a shared container.
 * SetItem must run first: it moves the container under the widget's grandparent, scales it by 1.4
 * and records the first child's local pose. Each ShowItem then picks a child, gives it that pose
 * and grows it from zero scale, and Hide shrinks it back to zero.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using App.Main;

namespace Hotfix.ChineseCharacter.History
{
    public class HsFengHuang0403ItemWidget : HsGameItemBaseWidget
    {
        public Transform yuMaoAll;
        private Vector3 _oriPos;
        private Vector3 _oriScale;
        private Quaternion _oriQua;
        private List<Transform> _yuMaoLists = new List<Transform>();
        public Transform currentTrans;
        public string basketType = "";

        protected HsFengHuang0403ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform yuMaoAll)
        {
            this.yuMaoAll = yuMaoAll;
            this.yuMaoAll.localPosition = Vector3.zero;
            this.yuMaoAll.localEulerAngles = Vector3.zero;
            // SetParent here keeps world placement, so the zeroed local position and rotation are
            // the ones under the previous parent.
            this.yuMaoAll.SetParent(transform.parent.parent);
            this.yuMaoAll.localScale = Vector3.one * 1.4f;
            foreach (Transform item in this.yuMaoAll)
            {
                _yuMaoLists.Add(item);
            }

            // The first child's pose becomes the template for every child shown later; an empty
            // container makes this index throw.
            currentTrans = _yuMaoLists[0];
            _shakeTran = currentTrans;
            _oriPos = currentTrans.localPosition;
            _oriScale = currentTrans.localScale;
            _oriQua = currentTrans.localRotation;
            currentTrans.localScale = Vector3.zero;
        }

        public override void ShowItem()
        {
            // Rebuilt on every show so the list matches the container's current children.
            _yuMaoLists.Clear();
            foreach (Transform item in yuMaoAll)
            {
                _yuMaoLists.Add(item);
            }


            // Integer Random.Range excludes the max, so three children give index 0, 1 or 2.
            int index = Random.Range(0, _yuMaoLists.Count);
            currentTrans = _yuMaoLists[index];
            _shakeTran = currentTrans;
            currentTrans.localPosition = _oriPos;
            currentTrans.localScale = Vector3.zero;
            currentTrans.localRotation = _oriQua;
            currentTrans.gameObject.SetActive(true);
            currentTrans.DOScale(_oriScale, 0.3f).SetLink(currentTrans.gameObject);
            base.ShowItem();
        }

        public override void Hide()
        {
            base.Hide();
            if (currentTrans != null)
            {
                currentTrans.localScale = Vector3.zero;
            }
        }
    }
}
