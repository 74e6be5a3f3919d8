/*
 * Groups three course tiles and shows one chapter on each, counting up from a given start chapter.
 * Any slot past the configured maximum chapter is hidden and marked inert. Initialize creates the
 * tiles from the objects that InitFinder located, so those lookups must already have run. The
 * batch methods pass reset, selection and wait-download updates to every tile. The list-based
 * variants touch only the tiles that List.Contains finds in the supplied list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class CourseFiveWidget : BaseWidget
    {
        public GameObject ItemObj001 { get; private set; }
        public GameObject ItemObj002 { get; private set; }
        public GameObject ItemObj003 { get; private set; }
        
        private CourseItemWidget[] _items;
        public CourseItemWidget[] Items => _items;
        
        protected CourseFiveWidget(Transform trans) : base(trans)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            // The fixed size of three matches the three slots found in InitFinder. Init and the
            // batch methods loop over this array and never over the child objects.
            _items = new CourseItemWidget[3];
            _items[0] = AddWidget<CourseItemWidget>(ItemObj001.transform);
            _items[1] = AddWidget<CourseItemWidget>(ItemObj002.transform);
            _items[2] = AddWidget<CourseItemWidget>(ItemObj003.transform);
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            ItemObj001 = BaseView.FindObject("Item001", transform);
            ItemObj002 = BaseView.FindObject("Item002", transform);
            ItemObj003 = BaseView.FindObject("Item003", transform);
        }

        public void Init(int startChapter, Action<CourseItemWidget> callback, GameProxy gameProxy)
        {
            // Slot i shows chapter startChapter + i. For example, with startChapter 7 and
            // maxChapter 8, slots 0 and 1 show chapters 7 and 8, and slot 2 (chapter 9) is hidden.
            for (var i = 0; i < _items.Length; i++)
            {
                var chapter = startChapter + i;
                // maxChapter is read from the ConfigProxy registered under "CommonProxy" on every
                // pass of the loop.
                if (chapter > AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").maxChapter)
                {
                    _items[i].gameObject.SetActive(false);
                    // Setting isNull makes the hidden tile's ReInit, SetSelected and click handler
                    // return early. Its own Init clears the flag again if a later call brings it
                    // back into range.
                    _items[i].isNull = true;
                    continue;
                }
                _items[i].gameObject.SetActive(true);
                _items[i].Init(chapter, gameProxy);
                // Only in-range tiles get the callback, so clicks always report one of the tiles
                // that was set up in the current Init.
                _items[i].SetOnClickCallback(callback);
            }
        }

        public void ReInit(bool total)
        {
            for (var i = 0; i < _items.Length; i++)
            {
                _items[i].ReInit(total);
            }
        }
    
        public void Refresh(bool select)
        {
            for (int i = 0; i < _items.Length; i++)
            {
                _items[i].SetSelected(select);
            }
        }
    
        public void Refresh(List<CourseItemWidget> sList, bool select)
        {
            for (int i = 0; i < _items.Length; i++)
            {
                if (sList.Contains(_items[i]))
                {
                    _items[i].SetSelected(select);
                }
            }
        }

        /// <summary>
        /// This moves only the listed tiles to the waiting state. CourseItemWidget makes that move
        /// only from ParentDownloadState.未下载, so other tiles just lose their selection.
        /// </summary>
        public void UpdateWaitDownloadState(List<CourseItemWidget> dList)
        {
            for (int i = 0; i < _items.Length; i++)
            {
                if (dList.Contains(_items[i]))
                {
                    _items[i].UpdateWaitDownloadState();
                }
            }
        }
    }
}
