/*
 * One row of the skip-word table. Refresh loads a table line, fills its word widgets one character
 * each and places the row at the line's PosY. It also registers the row's transform in the proxy's
 * up, down or in-range list, depending on the given limits. OnScrollChangeCallBack recycles the
 * row to another line while scrolling. In slidable-choice mode it also sends a notification when
 * the drag edge enters this row.
 */
using UnityEngine;
using Hotfix.ChineseCharacter.Table;
using Hotfix.Table;

namespace Hotfix.ChineseCharacter.SkipTable
{
    public class SkipTableItemWidget:BaseWidget
    {
        public SkipTableWordWidget[] words;
        public int lineIndex;

        public RectTransform itemRectTran;
        private SkipTableProxy _skipTableProxy;
        private Transform _upperPos;
        private Transform _bottomPos;
        private bool _isIn = false;
        private Vector3 _pos;

        protected SkipTableItemWidget(Transform transform) : base(transform) { }

        protected override void Initialize()
        {
            _skipTableProxy = AppCore.Facade.GetProxy<SkipTableProxy>("SkipTableProxy");
            // One SkipTableWordWidget is created per child of Words, so the prefab sets how many
            // words a row can hold.
            Transform wordsTran=transform.Find("Words");
            words = new SkipTableWordWidget [wordsTran.childCount];
            for (int i = 0; i < wordsTran.childCount; ++i)
            {
                words[i] = AddWidget<SkipTableWordWidget>(wordsTran.GetChild(i));
                words[i].Init(_skipTableProxy);
            }
        }
        
        /// <summary>
        /// If the line is missing, only lineIndex is updated, and the row keeps its old words and
        /// position. Each character goes to one word widget with a 1-based column; extra widgets
        /// are hidden.
        /// </summary>
        public void Refresh(int lineIndex, Transform upperPos, Transform bottomPos) {
            this.lineIndex = lineIndex;
            var line = Finder.Get<SkipTableLine>(lineIndex);
            if (line == null)
                return;
            string line2Word = line.GetWords(lineIndex);
            for (int i = 0; i < words.Length; ++i)
            {
                if (i< line2Word.Length)
                {
                    words[i].Refresh(line2Word[i].ToString(), lineIndex, i + 1);
                }
                else {
                    words[i].gameObject.SetActive(false);
                }
            }
            _pos = itemRectTran.anchoredPosition3D;
            _pos.y = line.PosY;
            itemRectTran.anchoredPosition3D = _pos;
            
            // Classification uses the row's own markers. A bottom marker above upperPos means
            // above the view, and a top marker below bottomPos means below it; anything else is in
            // range. _isIn is cleared so the new line can fire its slide notification again.
            if (_bottomPos.position.y > upperPos.position.y)
            {
                _skipTableProxy.AddOnUpRangeItems(transform);
            }
            else if (_upperPos.position.y < bottomPos.position.y)
            {
                _skipTableProxy.AddOnDownRangeItems(transform);
            }
            else {
                _skipTableProxy.AddInRangeItems(transform);
            }

            _isIn = false;
        }
        
        /// <summary>
        /// When scrolling up, a row whose bottom marker is above upperPos moves forward itemPreSum
        /// lines, within maxLine. Otherwise, in slidable mode, the notification fires once when
        /// bottm lies between this row's bottom marker and its midpoint. It rearms after bottm
        /// leaves that span. Scrolling down mirrors this, using top and the upper half of the row.
        /// </summary>
        public void OnScrollChangeCallBack(bool isUp, Transform upperPos, Transform bottomPos, Transform top, Transform bottm)
        {
            if (isUp)
            {
                if (_bottomPos.position.y > upperPos.position.y)
                {
                    if (lineIndex + _skipTableProxy.itemPreSum > _skipTableProxy.maxLine)
                    {
                        return;
                    }

                    Refresh(lineIndex + _skipTableProxy.itemPreSum, upperPos, bottomPos);
                }
                else {
                    if (_skipTableProxy.IsSlidableChoice)
                    {
                        if (_bottomPos.position.y < bottm.position.y &&
                            bottm.position.y < (_upperPos.position.y + _bottomPos.position.y) * 0.5f)
                        {
                            if (!_isIn)
                            {
                                _isIn = true;
                                _skipTableProxy.slidablePoint2.x = lineIndex;
                                AppCore.Facade.SendNotification("skiptablecmds_slidable_word");
                            }
                        }
                        else {
                            if (_isIn)
                            {
                                _isIn = false;
                            }
                        }
                    }
                }
            }
            else {
                if (_upperPos.position.y < bottomPos.position.y)
                {
                    if (lineIndex - _skipTableProxy.itemPreSum <= 0)
                    {
                        return;
                    }
                    Refresh(lineIndex-_skipTableProxy.itemPreSum, upperPos, bottomPos);
                }
                else {
                    if (_skipTableProxy.IsSlidableChoice)
                    {
                        if ((_upperPos.position.y + _bottomPos.position.y) * 0.5f < top.position.y && top.position.y < _upperPos.position.y)
                        {
                            if (!_isIn)
                            {
                                _isIn = true;
                                _skipTableProxy.slidablePoint2.x = lineIndex;
                                AppCore.Facade.SendNotification("skiptablecmds_slidable_word");
                            }
                        }
                        else {
                            if (_isIn)
                            {
                                _isIn = false;
                            }
                        }
                    }
                }
            }
        }
        
        protected override void InitFinder()
        {
            itemRectTran = transform.GetComponent<RectTransform>();
            _upperPos = FindObject("upperPos", transform).transform;
            _bottomPos = FindObject("bottomPos", transform).transform;
        }
    }
}
