/*
 * Represents one chapter button on a course-plan page. Init colours the button and toggles the
 * studying sign from the chapter, the study-stage flag and the stored current lesson. The owning
 * page then injects click and drag callbacks through the Set methods. On non-TV builds both the
 * item button and the tip button forward drag gestures through one shared _isDrag flag, so each
 * gesture reports one begin, its drags and one release. StopButton disables the item button for a
 * while, and OnDisable or OnDispose cancel that pending timer.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using ILRuntime.Redstone.UGUIProxies;
using Babybus.Evo.RemoteControl;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public partial class CoursePlanPartItemWidget : BaseWidget
    {
        public Button tipButton;
        public Button itemButton;
        private Image _itemImage;
        private TMP_Text _itemText;
        private GameObject _studyingSign;
        
        public int chapter;
        public GradeType grade;
        
        /// <summary>
        /// True only when the page is in its study stage and this item's chapter equals the study
        /// chapter; the page uses it to pick the TV default selection.
        /// </summary>
        public bool isStudyChapter;
        
        /// <summary>
        /// Set by the first BeginDrag on either button and cleared by PointerUp; Drag and PointerUp
        /// events outside that window are dropped.
        /// </summary>
        private bool _isDrag;
        
        /// <summary>
        /// Most recent Drag event, handed to the pointer-up callback.
        /// </summary>
        private PointerEventData _lastData;
        
        /// <summary>
        /// Pending re-enable timeout from StopButton; removed from the scene timer whenever the
        /// item is disabled, disposed or stopped again.
        /// </summary>
        private ITimeHandler _timeHnadler;
        
        private Action<CoursePlanPartItemWidget> _clickItemTipButton;
        private Action<CoursePlanPartItemWidget> _clickItemButton;
        private Action<PointerEventData> _onBeginDragCallback;
        private Action<PointerEventData> _onDragCallback;
        private Action<PointerEventData> _onUpCallback;
        
        
        protected override void Initialize()
        {
            gameObject.HandleOnDisableEvent(OnDisable);
            itemButton.onClick.AddListener(OnClickItemButton);
            // On TV the tip button is hidden and no drag handlers are registered; OnDispose checks
            // the same condition so it only unregisters what was registered.
            if (ChineseCharacterUtility.IsTV())
            {
                tipButton.gameObject.SetActive(false);
            }
            else
            {
                tipButton.onClick.AddListener(OnClickTipButton);
                tipButton.gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.BeginDrag,
                    OnBeginDrag));
                tipButton.gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Drag,
                    OnDrag));
                tipButton.gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerUp,
                    OnPointerUp));
                itemButton.gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.BeginDrag,
                    OnBeginDrag));
                itemButton.gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Drag,
                    OnDrag));
                itemButton.gameObject.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerUp,
                    OnPointerUp));
            }
        }
        
        protected override void OnDispose()
        {
            //这里是有意为之
            //当同步一个场景销毁时,Dispose的时候,gameObject无法访问,必须判断null来解决,因为unity销毁物体但是未释放.net
            if (gameObject == null)
            {
                return;
            }
            if (_timeHnadler!= null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_timeHnadler);
            }
            itemButton.onClick.RemoveAllListeners();
            gameObject.UnHandleOnDisableEvent(OnDisable);
            if (ChineseCharacterUtility.IsTV() == false)
            {
                tipButton.onClick.RemoveAllListeners();
                tipButton.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.BeginDrag,
                    OnBeginDrag));
                tipButton.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Drag,
                    OnDrag));
                tipButton.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerUp,
                    OnPointerUp));
                itemButton.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.BeginDrag,
                    OnBeginDrag));
                itemButton.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.Drag,
                    OnDrag));
                itemButton.gameObject.UnHandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.PointerUp,
                    OnPointerUp));
            }
        }

        public void Init(int chapter, bool isStudyStage, int studyChapter,GradeType grade)
        {
            this.chapter = chapter;
            this.grade = grade;
            var configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            var minLessonId = configProxy.GetChapterMinCheckpoint(chapter);
            var maxLessonId = configProxy.GetChapterMaxCheckpoint(chapter);
            var currentLessonId = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy")
                .CurrentLessonId;
            // The label shows the chapter's lesson range, e.g. min 11 and max 20 give "11-20课".
            _itemText.text = $"{minLessonId}-{maxLessonId}课";
            // In the study stage the colour follows chapter order. With studyChapter 5, chapters
            // up to 5 get the yellow and orange style and chapter 6 onward the grey and white one.
            // Only chapter 5 sets isStudyChapter.
            if (isStudyStage)
            {
                isStudyChapter = studyChapter == chapter;
                if (chapter <= studyChapter  )
                {
                    _itemImage.color = new Color32(255, 215, 119, 255);
                    _itemText.color = new Color32(213, 107, 48, 255);
                }
                else
                {
                    _itemImage.color = new Color32(221, 221, 221, 255);
                    _itemText.color = Color.white;
                }
            }
            else
            {
                isStudyChapter = false;
                // Outside the study stage a chapter is greyed only when its first lesson lies
                // beyond the stored current lesson, e.g. min 21 with current lesson 20.
                if (minLessonId > currentLessonId)
                {
                    _itemImage.color = new Color32(221, 221, 221, 255);
                    _itemText.color = Color.white;
                }
                else
                {
                    _itemImage.color = new Color32(255, 215, 119, 255);
                    _itemText.color = new Color32(213, 107, 48, 255);
                }
            }

            _studyingSign.SetActive(isStudyChapter);
        }
        
        private void OnDisable()
        {
            if (_timeHnadler!= null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_timeHnadler);
            }
            // The button is re-enabled at once, so an item hidden during a StopButton wait does
            // not come back disabled after its timer was removed.
            itemButton.enabled = true; 
        }

        
        public void SetClickItemTipButton(Action<CoursePlanPartItemWidget> callback,Action<CoursePlanPartItemWidget> tipCallback)
        {
            _clickItemButton = callback;
            _clickItemTipButton = tipCallback;
        }
        
        public void SetBeginDragCallback(Action<PointerEventData> callback)
        {
            _onBeginDragCallback = callback;
        }
        
        public void SetDragCallback(Action<PointerEventData> callback)
        {
            _onDragCallback = callback;
        }

        public void SetOnUpCallback(Action<PointerEventData> callback)
        {
            _onUpCallback = callback;
        }
        
        private void OnClickItemButton()
        {
            _clickItemButton?.Invoke(this);
        }

        private void OnClickTipButton()
        {
            _clickItemTipButton?.Invoke(this);
        }

        private void OnBeginDrag(PointerEventData obj)
        {
            // A second BeginDrag while a drag is active is ignored, so the begin callback fires
            // once per gesture.
            if(_isDrag)
            {
                return;
            }
            _isDrag = true;
            _onBeginDragCallback?.Invoke(obj);
        }
        
        private void OnDrag(PointerEventData obj)
        {
            if(_isDrag == false)
            {
                return;
            }
            _lastData = obj;
            _onDragCallback?.Invoke(obj);
        }

        private void OnPointerUp(PointerEventData obj)
        {
            if(_isDrag == false)
            {
                return;
            }
            _isDrag = false;
            // Passes the last recorded Drag event, not the pointer-up event itself.
            _onUpCallback?.Invoke(_lastData);
        }

        /// <summary>
        /// Locks the item button for the given time. Calling again removes the earlier timeout, so
        /// the wait restarts instead of two timeouts stacking.
        /// </summary>
        public void StopButton(float time)
        {
            itemButton.enabled = false; 
            if (_timeHnadler!= null)
            {
                SGlobal.CurrentScene?.Time?.Remove(_timeHnadler);
            }
            _timeHnadler = SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
            {
                itemButton.enabled = true;
            }, time, true);
        }
    }
}
