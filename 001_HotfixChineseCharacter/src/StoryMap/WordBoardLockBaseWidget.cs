/*
 * Adds an optional lock icon to a word board and, in ShowRightUp, shows either the lock or the VIP
 * marker.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardLockBaseWidget: WordBoardBaseWidget
    {
        public GameObject Lock { get; private set; }

        protected WordBoardLockBaseWidget(Transform transform) : base(transform)
        {
        }

        public override void ShowRightUp(bool isVip)
        {
            // When VIP, Vip takes the lock's world position before the base call; a missing "锁图标"
            // child leaves Lock null, and both steps are skipped.
            if (isVip && null != Lock)
            {
                Vip.transform.position = Lock.transform.position;
            }
            base.ShowRightUp(isVip);
            if (null != Lock)
            {
                Lock.SetActive(!isVip);
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Lock = transform.Find("锁图标")?.gameObject;
        }
    }
}
