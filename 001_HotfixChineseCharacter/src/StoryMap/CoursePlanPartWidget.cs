/*
 * Builds one grade section of the course plan. Init derives the grade from the object's name,
 * fills the word, phrase and sentence counts from the StageWordsNumLimit table, decides whether
 * the user is studying inside this section and creates one CoursePlanPartItemWidget per chapter in
 * the section's range. The owner then wires callbacks through SetCallback, dims the section with
 * the mask methods and, on TV, registers or removes the item buttons with the remote-control
 * system. Init must run before SetCallback, BindTVButton or UnBindTVButton, since they iterate
 * _items.
 */
using DG.Tweening;
using Babybus.Evo.RemoteControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public partial class CoursePlanPartWidget : BaseWidget
    {
        public GradeType grade;
        
        public RectTransform rectTran;
        
        private Text _wordSum;
        private Text _wordGroupSum;
        private Text _stoneSum;

        private RectTransform _content;
        
        private Image _maskImage;
        /// <summary>
        /// Cached mask colour. Its alpha is the value the mask methods compare against to skip
        /// repeated changes.
        /// </summary>
        private Color _color = new Color(0,0,0,0);
        
        public bool inStudying;
        
        private CoursePlanPartItemWidget[] _items;
        
        private bool _isInit;
        
        public void Init(int studyChapter)
        {
            // Runs only once, so a later call with another studyChapter does not recolour the
            // items.
            if (_isInit)
            {
                return;
            }

            _isInit = true;
            // Any object name other than the two checked falls back to the first grade.
            grade = GradeType.识字启蒙;
            if (transform.name == "识字基础")
            {
                grade = GradeType.识字基础;
            }
            else if (transform.name == "识字拓展")
            {
                grade = GradeType.识字拓展;
            }
            var limit =  Hotfix.Table.Finder.Get<Table.StageWordsNumLimit>((int)grade);
            
            _wordSum.text=$"{limit.Words.Length}";
            // Phrase and sentence totals are four and three times the word count, e.g. 50 words
            // show 50, 200 and 150.
            _wordGroupSum.text=$"{limit.Words.Length*4}";
            _stoneSum.text=$"{limit.Words.Length*3}";
            var configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            var minMapIndex = configProxy.ConvertToChapter(limit.MinCheckpoint);
            var maxMapIndex = configProxy.ConvertToChapter(limit.MaxCheckpoint);
            inStudying=   IsStudying(minMapIndex, maxMapIndex,limit);
            InitItems(minMapIndex, maxMapIndex, studyChapter);
        }

        private void InitItems(int minMapIndex, int maxMapIndex, int studyChapter)
        {
            // One item per chapter, both ends included: chapters 3 to 7 give 5 items. The existing
            // CoursePartItem child becomes item 0 and is cloned for the rest, so the range must
            // hold at least one chapter.
            var length = maxMapIndex - minMapIndex + 1;
            var items = new GameObject[length];
            items[0] = _content.Find("CoursePartItem").gameObject;
            for (int i = 1; i < items.Length; i++)
            {
                items[i] = Object.Instantiate(items[0], _content);
            }
            _items = new CoursePlanPartItemWidget[length];
            for (int i = 0; i < items.Length; i++)
            {
                _items[i] = AddWidget<CoursePlanPartItemWidget>(items[i].transform);
                // Item i gets chapter minMapIndex + i, and the section's inStudying flag serves as
                // its study stage.
                _items[i].Init(minMapIndex + i,inStudying, studyChapter,grade);
            }
        }

        public void SetCallback( System.Action<CoursePlanPartItemWidget> itemCallback,
            System.Action<CoursePlanPartItemWidget> tipCallback,
            System.Action<PointerEventData> beginDragCallback,
            System.Action<PointerEventData> dragCallback,
            System.Action<PointerEventData> upCallback)
        {
            for (int i = 0; i < _items.Length; i++)
            {
                _items[i].SetClickItemTipButton(itemCallback, tipCallback);
                _items[i].SetBeginDragCallback(beginDragCallback);
                _items[i].SetDragCallback(dragCallback);
                _items[i].SetOnUpCallback(upCallback);
            }
        }

        //是不是正在学习的部分
        private bool IsStudying(int minMapIndex, int maxMapIndex, Table.StageWordsNumLimit limit)
        {
            var currentLesson = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy")
                .CurrentLessonId;
            // For min 10 and max 20, lesson 15 gives true and lessons 5 and 22 give false. Lessons
            // 10, 20 and 21 fall through to the per-map check below.
            if (limit.MinCheckpoint < currentLesson && limit.MaxCheckpoint > currentLesson)
            {
                return true;
            }

            if (limit.MinCheckpoint > currentLesson)
            {
                return false;
            }

            if (limit.MaxCheckpoint + 1 < currentLesson)
            {
                return false;
            }

            var length = maxMapIndex - minMapIndex + 1;
            var mapProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            // At the boundaries the answer depends on whether any chapter in the section has a map
            // in the 学习中 state.
            for (int i = 0; i < length; i++)
            {
                if (mapProxy.GetMapLearnState(minMapIndex + i) == MapState.学习中)
                {
                    return true;
                }
            }
            return false;
        }
        
        public void HideMask()
        {
            if (_maskImage.gameObject.activeSelf)
            {
                _maskImage.gameObject.SetActive(false);
            }

            // Alpha is reset even when the mask was already hidden, so a later FadeMask(0) or
            // SetMaskColor(0) returns early as already reached.
            _color.a = 0;
            _maskImage.color = _color;

        }
        
        public void ShowMask()
        {
            if (!_maskImage.gameObject.activeSelf)
            {
                _maskImage.gameObject.SetActive(true);
            }
            _color.a = 0.8f;
            _maskImage.color = _color;
        }
        
        public void FadeMask(float a, float time)
        {
            // _color.a already holds the target of any earlier fade, so repeating that target does
            // nothing even while the fade is still running.
            if (a == _color.a)
            {
                return;
            }
            if (!_maskImage.gameObject.activeSelf)
            {
                _maskImage.gameObject.SetActive(true);
            }

            _color.a = a;

            _maskImage.DOColor(_color, time).SetLink(_maskImage.gameObject).SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    // A fade to zero ends by deactivating the mask; other targets leave it active.
                    if (a == 0)
                    {
                        HideMask();   
                    }
                });
        }

        public void SetMaskColor(float value)
        {
            if (value == _color.a)
            {
                return;
            }

            // Zero hides the mask outright instead of leaving an invisible but active image.
            if (value == 0)
            {
                HideMask();
                return;
            }
            
            if (!_maskImage.gameObject.activeSelf)
            {
                _maskImage.gameObject.SetActive(true);
            }
            _color.a = value;
            _maskImage.color = _color;
        }

        public void BindTVButton(string key, bool isStudying)
        {
            var remoteControlItemConfig = gameObject.GetComponent<RemoteControlItemConfig>();
            // An existing config component is reused; each call appends one entry per item to its
            // list.
            if (remoteControlItemConfig == null)
            {
                remoteControlItemConfig = gameObject.AddComponent<RemoteControlItemConfig>();
            }
            var arr = new GameObject[_items.Length];
            for (int i = 0; i < _items.Length; i++)
            {
                arr[i] = _items[i].itemButton.gameObject; 
                
                var info = new RemoteControlItemConfigInfo();
                info.item = arr[i];
                info.anchor = arr[i];
                info.screenOffset = new Vector2(20f, -10f);
                remoteControlItemConfig.configs.Add(info);
            }
            
            // Registers the buttons, the item config and an unlocked cursor under the given key.
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons",key,1,arr);
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config",key,remoteControlItemConfig);
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_cursor_lock_config",key,CursorLockConfig.NoLock);
            //如果是用学习中 就设置学习中的默认选择
            if (isStudying)
            {
                for (int i = 0; i < _items.Length; i++)
                {
                    if (_items[i].isStudyChapter)
                    {
                        ChineseCharacterUtility.SetTVDefault(key, _items[i].itemButton.gameObject);
                        return;
                    }
                }
            }
           
            // Falls back to the first item when not studying or when no item is marked as the
            // study chapter.
            ChineseCharacterUtility.SetTVDefault(key, _items[0].itemButton.gameObject);
        }

        public void UnBindTVButton(string key, bool isLock)
        {
            var arr = new GameObject[_items.Length];
            for (int i = 0; i < _items.Length; i++)
            {
                arr[i] = _items[i].itemButton.gameObject; 
            }
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config",key);
            AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons",key,1,arr);
            // The cursor is hidden and the lock config sent only when locking is requested;
            // otherwise the cursor setting is left as it was.
            if (isLock)
            {
                RemoteControlManager.IsShowCursor = false;
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_cursor_lock_config",key,CursorLockConfig.Lock);
            }
           
        }
        
    }
}
