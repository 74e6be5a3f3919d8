/*
 * Shows one stage entry of the course plan. When the current map's first checkpoint falls inside
 * the stage's checkpoint range, the entry is highlighted and shows a learned/total word count;
 * otherwise it gets a plain look. Init stores the 1-based stage number and the click callback,
 * then immediately computes the state from the stage table row, the current map and the stored
 * learned and skipped word lists. A click only hands the stage number back to the owner's
 * callback, and SetButtonState only toggles interactivity.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using Hotfix.ChineseCharacter.Table;

namespace Hotfix.ChineseCharacter.StoryMap
{
    /// <summary>
    /// 目录中每关的按钮
    /// </summary>
    public class LearningPlanItemWidget : BaseWidget
    {
        /// <summary>
        /// Label colors for the plain and the highlighted state; SetSelectState and
        /// SetUnSelectState swap between them.
        /// </summary>
        private readonly Color32 _unSelectColor = new Color32(97,124,147,255);
        private readonly Color32 _selectColor = new Color32(203,107,5,255);
        private GameProxy _gameProxy;
        private StorageCommonDataProxy _commonDataProxy;
        
        // int:关卡数
        private Action<int> _onClickCallback;

        private int _lv;// 当前关，1开始

        private Button _selfButton;
        private GameObject _selectObj;
        private GameObject _infoObj;
        private TextMeshProUGUI _infoText;
        private RectTransform _infoRect;
        private GameObject _wordsObj;
        private TextMeshProUGUI _wordsText;

        public LearningPlanItemWidget(Transform trans) : base(trans)
        {
        }

        protected LearningPlanItemWidget(Transform trans, object parent) : base(trans, parent)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _selfButton = transform.GetComponent<Button>();
            _selectObj = BaseView.FindObject("选中", transform);
            _infoObj = BaseView.FindObject("Info", transform);
            _infoText = _infoObj.GetComponent<TextMeshProUGUI>();
            _infoRect = _infoObj.GetComponent<RectTransform>();
            _wordsObj = BaseView.FindObject("LearnedWords", transform);
            _wordsText = _wordsObj.GetComponent<TextMeshProUGUI>();
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME);
            _commonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME);
            _selfButton.onClick.AddListener(OnClickButton);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _selfButton.onClick.RemoveAllListeners();
        }

        public void Init(int lv,Action<int> onClickCallback)
        {
            _lv = lv;
            _onClickCallback = onClickCallback;

            InitButtonState();
        }

        private void InitButtonState()
        {
            // The stage row is fetched by _lv, so _lv must be a valid table key before this runs.
            var data = Hotfix.Table.Finder.Get<StageWordsNumLimit>(_lv);
            var checkSelect = CheckSelectState(data);
            if (!checkSelect)
            {
                SetUnSelectState();
                return;
            }
            
            // Counts learned words that belong to this stage, then skipped stage words that are
            // not already learned. Example: stage words A, B, C; learned A; skipped A and B gives
            // 1 + 1 = 2, shown as 2/3.
            var learnedWordsCount = 0;
            if (_commonDataProxy.LearnedWords != null)
            {
                for (var i = 0; i < _commonDataProxy.LearnedWords.Count; i++)
                {
                    if (data.Words.Contains(_commonDataProxy.LearnedWords[i]))
                    {
                        learnedWordsCount += 1;
                    }
                }
            }
            
            // A null list simply adds nothing. The learned-list check below stops a word that is
            // both learned and skipped from being counted twice.
            if (_commonDataProxy.SkipWordsList != null)
            {
                for (var i = 0; i < _commonDataProxy.SkipWordsList.Count; i++)
                {
                    if (_commonDataProxy.LearnedWords != null &&
                        _commonDataProxy.LearnedWords.Contains(_commonDataProxy.SkipWordsList[i]))
                    {
                        continue;
                    }

                    if (data.Words.Contains(_commonDataProxy.SkipWordsList[i]))
                    {
                        learnedWordsCount += 1;
                    }
                }
            }
            SetSelectState(learnedWordsCount,data.Words.Length);
        }

        // 只要当前真实关数在校验组里面就显示当前关
        private bool CheckSelectState(StageWordsNumLimit data)
        {
            // The range check is inclusive at both ends. For example, a current first checkpoint
            // of 30 selects a stage with Min 21 and Max 40, and so does 21 or 40.
            var temp = _gameProxy.Config.GetChapterMinCheckpoint(_gameProxy.CurrentMapID);
            return temp >= data.MinCheckpoint && temp <= data.MaxCheckpoint;
        }

        public void SetButtonState(bool isUnlock)
        {
            _selfButton.interactable = isUnlock;
        }

        private void OnClickButton()
        {
            // If Init was never called, the callback is null and the click does nothing.
            _onClickCallback?.Invoke(_lv);
        }

        private void SetSelectState(int learndWords,int totalWords)
        {
            _selectObj.SetActive(true);
            _infoText.color = _selectColor;
            // The label moves up 12 units to make room for the word count; SetUnSelectState puts
            // it back at zero.
            _infoRect.localPosition = new Vector3(0,12f,0);
            _wordsObj.SetActive(true);
            // The count is clamped to the total, so 25 counted for a 20-word stage shows 20/20.
            if (learndWords > totalWords)
            {
                learndWords = totalWords;
            }
            _wordsText.text = $"{learndWords}/{totalWords}";
        }

        private void SetUnSelectState()
        {
            _selectObj.SetActive(false);
            _infoText.color = _unSelectColor;
            _infoRect.localPosition = Vector3.zero;
            _wordsObj.SetActive(false);
        }
    }
}
