/*
 * Tracks how many dumbbells have landed in the basket and reveals them one at a time. Init gathers
 * the basket's children in order, and each UpdateDumbbellNum call activates the next child, so the
 * basket needs at least six children.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5de5
{
    public class BasketController_Widget : BaseWidget
    {
        List<GameObject> _dumbbells;
        private Transform _thisTrans;
        private int _dumbbellNum;

        protected BasketController_Widget(Transform transform) : base(transform)
        {
        }

        public void Init()
        {
            _thisTrans = transform;
            _dumbbells = new List<GameObject>();
            for (int i = 0; i < _thisTrans.childCount; i++)
            {
                _dumbbells.Add(_thisTrans.GetChild(i).gameObject);
            }
        }

        public void UpdateDumbbellNum()
        {
            // Once six are shown, the count wraps back to 3. The next call reactivates child 3 and
            // leaves the count at 4, and GetDumbbellNum likewise reports 3 for a count of 6.
            if (_dumbbellNum == 6)
                _dumbbellNum = 3;
            _dumbbells[_dumbbellNum].SetActive(true);
            _dumbbellNum++;
        }

        public int GetDumbbellNum()
        {
            return _dumbbellNum == 6 ? 3 : _dumbbellNum;
        }
    }
}
