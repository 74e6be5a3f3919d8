/*
 * Shows one checkpoint row of the course plan tip: the checkpoint number, a "、" followed by that
 * lesson's words, and a sign marking the lesson being studied. Rows are recycled in a ring.
 * CoursePlanTipWidget links each row to lastItem and nextItem and calls OnScrollChangeCallBack on
 * every row each frame while the list scrolls. A row lying fully inside the visible band moves a
 * neighbour to its other side and gives it the adjacent checkpoint, so ten rows can show a longer
 * chapter.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class CoursePlanTipItemWidget : BaseWidget
    {
        /// <summary>
        /// Vertical step between neighbouring rows, matching the 55-unit row height used when the
        /// list is laid out.
        /// </summary>
        private Vector3 _addPos = new Vector3(0, 55, 0);

        public CoursePlanTipItemWidget lastItem;
        public CoursePlanTipItemWidget nextItem;
        private int _checkpoint;
        public RectTransform theRectTran;
        private RectTransform _courseTran;
        private RectTransform _wordTran;

        private TMPro.TMP_Text _courseText;
        private TMPro.TMP_Text _courseWordText;
        private GameObject _studyingSign;

        public void SetItem(int checkpoint, bool isStudyChapter)
        {
            // Skips the rebuild when the row already shows this checkpoint, so the per-frame
            // scroll check costs little for rows that have not moved. The studying sign is still
            // refreshed on this path.
            if (checkpoint == _checkpoint)
            {
                _studyingSign.SetActive(IsStudying(isStudyChapter));
                return;
            }

            _checkpoint = checkpoint;
            _courseText.text = checkpoint.ToString();
            // Widens the number box by 15 units per digit, up to three digits: 7 gives 15, 42
            // gives 30 and 120 gives 45.
            if (checkpoint < 10)
            {
                _courseTran.sizeDelta = new Vector2(15, 34);
            }
            else if (checkpoint < 100 && checkpoint >= 10)
            {
                _courseTran.sizeDelta = new Vector2(30, 34);
            }
            else
            {
                _courseTran.sizeDelta = new Vector2(45, 34);
            }

            _wordTran.anchoredPosition3D = new Vector3(_courseTran.sizeDelta.x, 0, 0);
            _courseWordText.text = "、";
            var positionToWords = AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetLessonWords(_checkpoint);
            for (int i = 0; i < positionToWords.Length; i++)
            {
                _courseWordText.text += positionToWords[i];
            }

            // One 35-unit slot per word plus one for the leading "、", so three words give 35 * 4 =
            // 140.
            _wordTran.sizeDelta = new Vector2(35 * (positionToWords.Length + 1), 34);

            _studyingSign.SetActive(IsStudying(isStudyChapter));
        }

        /// <summary>
        /// Only the current lesson of the studying chapter can show the sign. Checkpoints up to 5
        /// show it at once. Later ones are ruled out when the map at ConvertToChapter(checkpoint) -
        /// 2 is locked, and otherwise show it when the previous checkpoint is not a unit test or
        /// passes IsPassBeforeTestingCheckpoint.
        /// </summary>
        bool IsStudying(bool isStudyChapter)
        {
            if (!isStudyChapter)
                return false;
            if (_checkpoint != AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy").CurrentLessonId)
                return false;
            if (_checkpoint <= 5)
                return true;
            var configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            if (AppCore.Facade.GetProxy<StorageGameDataProxy>("StorageGameDataProxy").IsLockMap(configProxy.ConvertToChapter(_checkpoint) - 2))
                return false;
            if (!configProxy.CheckIsUnitTest(_checkpoint - 1))
                return true;
            if (AppCore.Facade.GetProxy<GameProxy>("GameProxy").IsPassBeforeTestingCheckpoint(_checkpoint - 1))
                return true;
            return false;
        }

        /// <summary>
        /// Acts only when the row lies wholly between the markers: its top below upperPos and its
        /// top minus its height above bottomPos. Rows partly outside the band leave their
        /// neighbours alone.
        /// </summary>
        public void OnScrollChangeCallBack(int minCheckpoint, int maxCheckpoint, bool isStudyChapter,
            Transform upperPos, Transform bottomPos)
        {
            if (theRectTran.position.y >= upperPos.position.y)
            {
                return;
            }

            if (theRectTran.position.y - theRectTran.sizeDelta.y <= bottomPos.position.y)
            {
                return;
            }

            CompareLastItem(minCheckpoint, isStudyChapter);
            CompareNextItem(maxCheckpoint, isStudyChapter);
        }

        /// <summary>
        /// Pulls nextItem 55 units below this row with checkpoint plus one when it is not already
        /// lower, unless this row shows the chapter's last checkpoint. Making it the last sibling
        /// keeps the draw order in line with the list order.
        /// </summary>
        private void CompareNextItem(int maxCheckpoint, bool isStudyChapter)
        {
            if (_checkpoint >= maxCheckpoint)
                return;
            if (nextItem.theRectTran.position.y < this.theRectTran.position.y)
                return;

            nextItem.SetItem(_checkpoint + 1, isStudyChapter);
            nextItem.theRectTran.anchoredPosition3D = theRectTran.anchoredPosition3D - _addPos;
            nextItem.theRectTran.SetAsLastSibling();
        }

        /// <summary>
        /// Mirror of CompareNextItem: pulls lastItem above this row with checkpoint minus one,
        /// unless this is the chapter's first checkpoint.
        /// </summary>
        private void CompareLastItem(int minCheckpoin, bool isStudyChapter)
        {
            if (_checkpoint <= minCheckpoin)
                return;
            if (lastItem.theRectTran.position.y > this.theRectTran.position.y)
                return;

            lastItem.SetItem(_checkpoint - 1, isStudyChapter);

            lastItem.theRectTran.anchoredPosition3D = theRectTran.anchoredPosition3D + _addPos;
            lastItem.theRectTran.SetAsFirstSibling();
        }

        protected CoursePlanTipItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            theRectTran = transform.GetComponent<RectTransform>();
            _courseText = FindObject("课程号Text", transform).GetComponent<TMPro.TMP_Text>();
            _courseWordText = FindObject("文字Text", transform).GetComponent<TMPro.TMP_Text>();
            _courseTran = _courseText.GetComponent<RectTransform>();
            _wordTran = _courseWordText.GetComponent<RectTransform>();
            _studyingSign = FindObject("正在学", _courseWordText.transform);
        }
    }
}
