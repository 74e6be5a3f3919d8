/*
 * Skipped board with two word slots. Its ShowRightUp runs the base display and then hides the node
 * at "跳过按钮". It overrides no InitWord, so this class does not fill the index and word texts it
 * finds.
 */
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardSkipped02Widget : WordBoardBaseWidget
    {
        public const string AB = "_com#storymap/prefab/wordboardskipped02.prefab";

        public GameObject Index { get; private set; }
        public TextMeshPro Index_TextMeshPro { get; private set; }
        public GameObject Word01 { get; private set; }
        public TextMeshPro Word01_TextMeshPro { get; private set; }
        public GameObject Word02 { get; private set; }
        public TextMeshPro Word02_TextMeshPro { get; private set; }

        protected WordBoardSkipped02Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Index = BaseView.FindObject("已解锁编号/Index", transform);
            Index_TextMeshPro = Index.GetComponent<TextMeshPro>();
            Word01 = BaseView.FindObject("Word01", transform);
            Word01_TextMeshPro = Word01.GetComponent<TextMeshPro>();
            Word02 = BaseView.FindObject("Word02", transform);
            Word02_TextMeshPro = Word02.GetComponent<TextMeshPro>();
        }

        public override void ShowRightUp(bool isVip)
        {
            base.ShowRightUp(isVip);
            // The node is looked up again on every call rather than cached. Hiding it after the
            // base call means it is inactive at the end of each call.
            BaseView.FindObject("跳过按钮", transform).SetActive(false);
        }
    }
}
