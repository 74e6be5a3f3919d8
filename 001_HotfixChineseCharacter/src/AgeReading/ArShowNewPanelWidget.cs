/*
 * Plays the reveal of newly added top items. AddNewItem collects items and moves them under
 * Content. ShowNewShowPanel needs at least one item, because it reads _items[0]. It marks every
 * item as new, plays a voice line, waits 3.5 seconds and turns off the layout groups. If the
 * moving row fits inside the outer container, all items move out on a 0.1 second stagger before a
 * completion notification is sent. Otherwise StartMove scrolls to each item in turn, and each
 * move's callback starts the next step. Every wait is followed by a disposal check.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static Hotfix.ChineseCharacter.AgeReading.AgeReadingProxy;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArShowNewPanelWidget:BaseWidget
    {
        private List<ArMainContentTopItemNormal> _items = new List<ArMainContentTopItemNormal>();

        private RectTransform _contentRectTrans;

        /// <summary>
        /// Target row x position for each item, keyed by GetNewShowIndex. Each index must be
        /// distinct, because Dictionary.Add throws on a duplicate key.
        /// </summary>
        private Dictionary<int,float> _movePosDic;
        
        private RectTransform _moveContentRect;
        
        private RectTransform _containerRect;

        public void AddNewItem(ArMainContentTopItemNormal item)
        {
            _items.Add(item);
            item.transform.SetParent(_contentRectTrans);
        }

        public bool CheckIsEmptyNewItem()
        {
            return _items.Count == 0;
        }

        
        public async void ShowNewShowPanel()
        {
            gameObject.SetActive(true);

            // The moving row is the first item's parent, the container sits two levels above it,
            // and the outer container one level above that.
            _moveContentRect = _items[0].GetParent();
            _containerRect =_moveContentRect.parent.parent.GetComponent<RectTransform>();
            RectTransform containerOutRect =_containerRect.parent.GetComponent<RectTransform>();
            if (_moveContentRect.sizeDelta.x <= containerOutRect.sizeDelta.x)
            {
                for (int i = 0; i < _items.Count; i++)
                {
                    _items[i].ShowNewState();
                    _items[i].SetTempObjShow();
                }

                Audio.Voice.Play("agereading.seg/audio/voice/vtz00074.mp3");
                await UniTask.Delay(TimeSpan.FromSeconds(3.5f));
                
                if (IsDisposed)
                    return;
                
                StopContentLayout();
                
                for (int i = 0; i < _items.Count; i++)
                {
                    _items[i].ShowNewMove();
                    await UniTask.Delay(TimeSpan.FromSeconds(0.1f));
                    if (IsDisposed)
                        return;
                }
                // Waits 0.2 seconds plus 0.1 seconds per item after the last move starts; for
                // example, 4 items give 0.6 seconds.
                await UniTask.Delay(TimeSpan.FromSeconds(0.2f + _items.Count * 0.1f));
                
                if (IsDisposed)
                    return;
                
                AppCore.Facade.SendNotification("armainpanelcmds_complete_show_new_panel");
            }
            else
            {
                _movePosDic = new Dictionary<int, float>();
                
                // The x component is the largest row position, with the row's left edge at the
                // container start. The y component is the smallest, with the row's right edge at
                // the outer container's width. For example, a row 2000 wide in an outer container
                // 1200 wide gives 1000 and 200.
                Vector2 maxMinPos = new Vector2(0.5f * _moveContentRect.sizeDelta.x,
                    containerOutRect.sizeDelta.x - 0.5f * _moveContentRect.sizeDelta.x);
                
                _moveContentRect.anchoredPosition = new Vector2( 0.5f* _moveContentRect.sizeDelta.x, 0 );

                float offset = 0;

                // The first target is the start position minus 1016 plus 360, and each later
                // target is 360 further left, all clamped. In the 2000/1200 example the targets
                // are 344, then 200 for every later item.
                float movePos = _moveContentRect.anchoredPosition.x - 1016 - offset + 360 ;

                movePos = Mathf.Clamp(movePos, maxMinPos.y, maxMinPos.x);
                
                for (int i = 0; i < _items.Count; i++)
                {
                    _movePosDic.Add(_items[i].GetNewShowIndex(), movePos);
                    
                    movePos -= 360 + offset;

                    movePos = Mathf.Clamp(movePos, maxMinPos.y, maxMinPos.x);
                    
                    _items[i].ShowNewState();
                    _items[i].SetTempObjShow();
                }

                Audio.Voice.Play("agereading.seg/audio/voice/vtz00075.mp3");
                await UniTask.Delay(TimeSpan.FromSeconds(3.5f));

                if (IsDisposed)
                    return;
                
                StopContentLayout();

                StartMove();
            }
            
        }
        
        /// <summary>
        /// Hides the 背景 child and turns off both layout groups, so the layout no longer repositions
        /// the items while they are animated.
        /// </summary>
        private void StopContentLayout()
        {
            BaseView.FindObject("背景",transform).SetActive(false);
            _contentRectTrans.GetComponent<GridLayoutGroup>().enabled = false;
            _moveContentRect.GetComponent<HorizontalLayoutGroup>().enabled = false;
        }
        
        /// <summary>
        /// Takes the head of _items on each call. ShowNewMove gets StartMove as its callback, so
        /// the chain keeps going until the list is empty, and then the completion notification is
        /// sent.
        /// </summary>
        private void StartMove()
        {
            if (_items.Count==0)
            {
                AppCore.Facade.SendNotification("armainpanelcmds_complete_show_new_panel");
                return;
            }

            // Skips the scroll when only one item remains or the row is already within 1 unit of
            // the target.
            if (_items.Count == 1 || Mathf.Abs(_moveContentRect.anchoredPosition.x - _movePosDic[_items[0].GetNewShowIndex()]) < 1f)
            {
                _items[0].ShowNewMove(StartMove);
                _items.RemoveAt(0);
                return;
            }
            // Scrolls the row over 0.25 seconds. SetLink ties the tween to the row's GameObject,
            // so the tween is killed if that object is destroyed.
            _moveContentRect.DOAnchorPosX(_movePosDic[_items[0].GetNewShowIndex()], 0.25f).SetLink(_moveContentRect.gameObject).OnComplete(
                () =>
                {
                    _items[0].ShowNewMove(StartMove);
                    _items.RemoveAt(0);
                    
                });
        }
        
        protected ArShowNewPanelWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            
            _contentRectTrans = BaseView.FindObject("Content",transform).GetComponent<RectTransform>();
        }
    }
}
