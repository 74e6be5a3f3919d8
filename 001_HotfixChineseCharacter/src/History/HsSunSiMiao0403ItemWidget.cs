/*
 * Wraps one answer item with a spoon object that holds three ingredient models, shows the
 * ingredient the block chooses, and animates the spoon to a target and back. SetItem must run
 * before the other methods, since it stores the spoon, its ingredient children and its starting
 * pose. ShowItem restores that pose, and SetMaterial resets the ingredient scale that SpoonMoveTo
 * shrinks to zero.
 */
using UnityEngine;
using DG.Tweening;
using System;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunSiMiao0403ItemWidget : HsGameItemBaseWidget
    {
        /// <summary>
        /// 勺子
        /// </summary>
        public Transform Spoon { get; private set; }


        /// <summary>
        /// One slot per ingredient type, filled from the spoon's first child in child order.
        /// </summary>
        private GameObject[] _materials = new GameObject[3];
        private Transform _currentMat;
        private Transform _matParent;

        private Vector3 _spoonOriginalPos;
        private Vector3 _spoonOriginalRot;
        private Vector3 _spoonOriginalScale;

        protected HsSunSiMiao0403ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            Spoon = item;
            Spoon.localPosition = new Vector3(15, 26, -1);
            Spoon.localEulerAngles = new Vector3(28, 149, -40);
            Spoon.localScale = 490 * Vector3.one;
            _matParent = Spoon.GetChild(0);
            for (int i = 0; i < _matParent.childCount; i++)
            {
                _materials[i] = _matParent.GetChild(i).gameObject;
                _materials[i].gameObject.SetActive(false);
            }
            _currentMat = _materials[0].transform;
            _spoonOriginalPos = Spoon.localPosition;
            _spoonOriginalScale = Spoon.localScale;
            _spoonOriginalRot = Spoon.localEulerAngles;
            _shakeTran = item;
        }

        public void SetMaterial(int matType)
        {
            // Restores the scale that SpoonMoveTo tweens to 0, so the next round's ingredient is
            // visible.
            _matParent.localScale = Vector3.one;
            _currentMat.gameObject.SetActive(false);
            _currentMat = _materials[matType].transform;
            _currentMat.gameObject.SetActive(true);
        }

        public override void ShowItem()
        {
            // Undoes the move, tilt and reparenting done in SpoonMoveTo, using the pose saved in
            // SetItem.
            Spoon.localScale = _spoonOriginalScale;
            Spoon.localPosition = _spoonOriginalPos;
            Spoon.localEulerAngles = _spoonOriginalRot;
            base.ShowItem();
        }

        /// <summary>
        /// Moving under tempParent lets the spoon leave its item, and callback1 fires on arrival.
        /// The tilt and the 1.5 s ingredient shrink then run together. After a 1 s slide of 1400
        /// units to the right, the spoon returns to this widget before callback2. From arrival to
        /// callback2 takes 2.5 s.
        /// </summary>
        public void SpoonMoveTo(Vector3 targetPosition, Transform tempParent, Action callback1,Action callback2)
        {
            Spoon.SetParent(tempParent);
            Spoon.DOMove(targetPosition, 0.5f).SetLink(Spoon.gameObject).OnComplete(() =>
            {
                callback1?.Invoke();
                Spoon.DORotate(Spoon.eulerAngles + Spoon.forward * 70f, 0.5f)
                    .SetLink(Spoon.gameObject);
                _matParent.DOScale(0,1.5f).SetLink(_matParent.gameObject).OnComplete(() =>
                {
                    Spoon.DOBlendableMoveBy(Vector3.right * 1400, 1).SetLink(Spoon.gameObject).OnComplete(() =>
                    {
                        Spoon.SetParent(transform);
                        callback2?.Invoke();
                    });
                });
            });
        }

    }
}
