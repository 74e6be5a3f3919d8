/*
 * Binds a paper transform to an answer item, exposing it and its shadow object and making it the
 * base class's _shakeTran.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZuChongZhi0404ItemWidget : HsGameItemBaseWidget
    {
        public Transform PaperTran { get; private set; }
        public GameObject Shadow { get; private set; }

        protected HsZuChongZhi0404ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform item)
        {
            PaperTran = item;
            // The paper needs a first child that has a child of its own.
            Shadow = PaperTran.GetChild(0).GetChild(0).gameObject;
            _shakeTran = item;
        }
    }
}
