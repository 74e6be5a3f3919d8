/*
 * Board for a test checkpoint that shows its flower only when stored test data exists for the
 * lesson with a positive flower count.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardUnlockedTestingWidget : WordBoardBaseWidget
    {
        public GameObject Flower { get; private set; }

        protected WordBoardUnlockedTestingWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Flower = BaseView.FindObject("描边小红花", transform).gameObject;
        }

        public void Init(int lessonId)
        {
            // Missing test data or a flower count of 0 both leave the flower hidden.
            var data =
                AppCore.Facade.GetProxy<StorageLessonTaskDataProxy>("StorageLessonTaskDataProxy").GetTestData(lessonId);
            //是否完成学习
            Flower.SetActive(data != null && data.flower > 0);
        }
        
        public override void HideFlower()
        {
            base.HideFlower();
            Flower.SetActive(false);
        }

        public override void ShowRightUp(bool isVip)
        {
            // Sets the local position outright rather than adding to it, so repeated calls land in
            // the same place.
            Vip.transform.localPosition = new Vector3(0.59f, 0.6f, 0);
            base.ShowRightUp(isVip);
        }
    }
}
