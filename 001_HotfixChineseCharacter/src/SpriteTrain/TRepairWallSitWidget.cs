/*
 * Represents one slot in the wall: it remembers the word it expects, the stone currently placed in
 * it and the slot marker's original scale, which AddStone and ShowShit reuse.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class TRepairWallSitWidget : BaseWidget
    {
        public Transform stone;
        private string _wordString;
        private Vector3 _oriSitScale;
        public Transform sit;
        public BoxCollider collider;
        public string GetWordValue => _wordString;

        protected override void Initialize()
        {
            // Captured only when sit is set; otherwise the stored scale keeps its default of zero.
            if (sit != null)
            {
                _oriSitScale = sit.localScale;
            }
        }

        protected TRepairWallSitWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            sit = BaseView.FindObject("SA", transform).transform;
            collider = BaseView.FindObject("SA/城墙", transform).GetComponent<BoxCollider>();
        }

        public void SetWord(string str)
        {
            _wordString = str;
        }

        public void AddStone(Transform stone)
        {
            // The stone is snapped to the slot's origin with the marker's original scale, so every
            // placed stone matches the slot size.
            this.stone = stone;
            stone.SetParent(transform);
            stone.localPosition = Vector3.zero;
            stone.localEulerAngles = Vector3.zero;
            stone.localScale = _oriSitScale;
        }

        public void ShowShit(bool isShow)
        {
            if (isShow)
            {
                sit.localScale = _oriSitScale;
            }
            else
            {
                // Hiding uses zero scale, so the object stays active.
                sit.localScale = Vector3.zero;
            }
        }

        public bool IsStoneEmpty()
        {
            return stone == null;
        }

        public void DeleteStone()
        {
            // Only clears the reference; the stone's transform is left where it is.
            stone = null;
        }
    }
}
