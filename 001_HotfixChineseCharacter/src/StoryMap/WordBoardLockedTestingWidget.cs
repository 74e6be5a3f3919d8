/*
 * Locked board variant that pins the Vip object to a fixed local position before running the base
 * top-right display.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardLockedTestingWidget : WordBoardLockBaseWidget
    {
        protected WordBoardLockedTestingWidget(Transform transform) : base(transform)
        {
        }

        public override void ShowRightUp(bool isVip)
        {
            Vip.transform.localPosition = new Vector3(0.59f, 0.48f, 0);
            base.ShowRightUp(isVip);
        }
    }
}
