/*
 * Marks a puzzle piece as part of a numbered group: it reads its group number from the name of the
 * Canvas's first child and calls a count-change callback each time the piece flies to its target.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class PuzzleGroupOptionDragWidget : PuzzleOptionDragBaseWidget
    {
        System.Action _changeNumberCallBack;
        
        int _imageCount;

        public int number;
        
        public void SetChangeNumberCallBack(System.Action changeNumberCallBack)
        {
            // The child's name must be a plain integer, or Convert.ToInt32 throws; this call
            // assumes Initialize has already set Canvas.
            number = System.Convert.ToInt32(Canvas.transform.GetChild(0).name);
            this._changeNumberCallBack = changeNumberCallBack;
        }

        public override void DoFlyToTarget()
        {
            _changeNumberCallBack?.Invoke();
            base.DoFlyToTarget();
        }

        protected PuzzleGroupOptionDragWidget(Transform transform) : base(transform)
        {
        }
    }
}
