/*
 * Question panel for the homeland scene. InitPanel finds the back button and the two bar objects
 * and must run first. Each ShowQuestion draws a target word and question type, requests four
 * option words, loads the tile sprite and attaches the matching bar widget. The bar reports the
 * chosen word through CompleteQuestionCallback, which compares it with the target and forwards
 * true or false together with _type. _learnedWords and _questionTypes are pools drawn without
 * replacement across rounds and refilled when empty. ButtonHide, FailHide and SuccessHide each
 * dispose the current bar but differ in what else they close and notify.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;
using XPI;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// 问题面板
    /// </summary>
    public class HlQuestionPanelWidget : BaseWidget
    {
        /// <summary>
        /// 答题对错回调
        /// </summary>
        private Action<bool, QuestionMachineType> _completeCallback;
        
        /// <summary>
        /// 退出回调
        /// </summary>
        private Action<QuestionMachineType> _closeButtonCallback;


        /// <summary>
        /// 正处于回答正确后等待播放成功动画状态
        /// </summary>
        private bool _isWaitingPlaySettlement;
        
        /// <summary>
        /// 已学完的字库
        /// </summary>
        private List<string> _learnedWords;

        /// <summary>
        /// 问题类型列表
        /// </summary>
        private List<QuestionType> _questionTypes;
        
        /// <summary>
        /// 当前操作条对象
        /// </summary>
        protected HlQuestionBarBaseWidget _currentBar;

        /// <summary>
        /// 目标字
        /// </summary>
        protected WordLibrary _targetWord;
        
        /// <summary>
        /// 目标问题题型
        /// </summary>
        protected QuestionType _targetQuestionType;

        /// <summary>
        /// 选项字列表
        /// </summary>
        protected List<string> _options;
        
        /// <summary>
        /// 放学符返回按钮
        /// </summary>
        protected Button _backButton;
        
        /// <summary>
        /// 听音辩字条
        /// </summary>
        protected GameObject _barTYBZ;
        
        /// <summary>
        /// 听音组词条
        /// </summary>
        protected GameObject _barTYZC;

        /// <summary>
        /// 问题类型（入口）
        /// </summary>
        private QuestionMachineType _type;
        
        /// <summary>
        /// 当前方块的图片
        /// </summary>
        protected Sprite _norSprite;
        
        /// <summary>
        /// 是否显示了图片
        /// </summary>
        protected bool _isShowTipPic;

        /// <summary>
        /// Created lazily in SetQuestionWord; GetWordItems relies on that having run first.
        /// </summary>
        private DrawWord _drawWord;
        
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="completeCallback">完成回调</param>
        /// <param name="closeButtonCallback">关闭回调</param>
        /// <param name="type">问题类型（入口）</param>
        public virtual void InitPanel(Action<bool, QuestionMachineType> completeCallback, Action<QuestionMachineType> closeButtonCallback, QuestionMachineType type)
        {
            _type = type;
            _completeCallback = completeCallback;
            _closeButtonCallback = closeButtonCallback;
            _backButton = BaseView.FindObject("SafeArea/Back", transform).GetComponent<Button>();
            _barTYBZ = BaseView.FindObject("听音辨字", transform);
            _barTYZC = BaseView.FindObject("听音组词", transform);
            
            _barTYBZ.SetActive(false);
            _barTYZC.SetActive(false);
            // Each call adds another listener; OnDispose removes all of them.
            _backButton.onClick.AddListener(ButtonHide);
        }

        /// <summary>
        /// 安全区域调整
        /// </summary>
        public void UpdateUiAdapt()
        {
            AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui", _backButton.transform.parent.GetComponent<SafeAreaAdaptiveContainer>());
        }

        /// <summary>
        /// 显示问题
        /// </summary>
        /// <param name="isShowArrow">是否显示箭头</param>
        public virtual async UniTask ShowQuestion(bool isShowArrow)
        {
            // Both bars are hidden first; GetCurrentBar re-enables only the one matching the drawn
            // type.
            _barTYBZ.SetActive(false);
            _barTYZC.SetActive(false);
            
            // 获取题型
            SetQuestionWord();
            
            // 重置展示提示图片
            _isShowTipPic = false;
            
            Log.Info($"类型：{_targetQuestionType}  目标字：{_targetWord.WORD} ");

            // 获取全部选项字
            _options = GetWordItems(_targetWord, 4);
            
            for (int i = 0; i < _options.Count; i++)
            {
                Log.Info($"选项字：{_options[i]}");
            }


            // 获取方块底图
            IRes<Sprite> res = await AppCore.Res.LoadAsync<Sprite>("_segment/ui/答题/正常底板裁剪.png", Token);
            
            // If the sprite failed to load or the panel was disposed during the await, no bar is
            // attached and the pictogram window is not opened.
            if (res.IsLoaded && !IsDisposed)
            {
                _norSprite = res.Result;
                
                
                // 挂载并展示操作条
                GetCurrentBar();
                if(IsDisposed) return;
                _currentBar.SetShowBottomPart(isShowArrow);

                if (!AppCore.UI.IsShowing(UIs.WndPictogram))
                {
                    // Opened only when not already showing; a cancelled open is swallowed instead
                    // of throwing out of ShowQuestion.
                    await AppCore.UI.ShowAsync(UIs.WndPictogram).SuppressCancellationThrow();
                }
            }
        }

        protected void GetCurrentBar()
        {
            // SetQuestionWord only ever yields these two types.
            switch (_targetQuestionType)
            {
                case QuestionType.听音辨字:
                    _barTYBZ.SetActive(true);
                    _currentBar = AddWidget<HlQuestionTYBZBarWidget>(_barTYBZ.transform);
                    break;
                    
                case QuestionType.听音组词:
                    _barTYZC.SetActive(true);
                    _currentBar = AddWidget<HlQuestionTYZCBarWidget>(_barTYZC.transform);
                    break;
            }

            // 选择项顺序打乱
            _options.OutOfOrder();

            _currentBar.InitBar(_norSprite, _targetQuestionType, _targetWord, _options,
                CompleteQuestionCallback, ShowTipPicture, HideTipPicture);
            
            SetBarPos();
            _currentBar.ShowBar();
            // As the last sibling, the back button draws above the newly shown bar.
            _backButton.transform.SetAsLastSibling();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _backButton?.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// 设置操作条位置
        /// </summary>
        public virtual void SetBarPos()
        {
            // Virtual so derived panels can place the bar elsewhere; the default is centred at z
            // −500.
            _currentBar.transform.localPosition = new Vector3(0,0,-500);
        }

        /// <summary>
        /// 点击点名
        /// </summary>
        /// <param name="index">第几个点名</param>
        public virtual void ClickPopToQuestion(int index)
        {
            
        }

        /// <summary>
        /// 关闭按钮回调
        /// </summary>
        public virtual void CloseButtonCallBack()
        {

        }

        /// <summary>
        /// Empty in this class, like ClickPopToQuestion and CloseButtonCallBack; derived panels
        /// override them.
        /// </summary>
        public virtual void SuccessSettlementEndCallback()
        {
            
        }
        
        /// <summary>
        /// 设置问题的字和类别
        /// </summary>
        protected void SetQuestionWord()
        {
            if (_drawWord == null)
            {
                _drawWord = new DrawWord();
            }
            
            // 抽取已学完的字，如果抽取光了，重新填充
            if (_learnedWords == null || _learnedWords.Count == 0)
            {
                // Refilled from GetLearnedWordLists(true) whenever the pool is missing or drawn
                // dry, so every learned word comes up once before any repeats.
                _learnedWords = new List<string>(AppCore.Facade
                    .GetProxy<HomelandProxy>("HomelandProxy").GetLearnedWordLists(true));
            }
            
            // 随机拿取目标字
            _targetWord =
                AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetWordData(_learnedWords[UnityEngine.Random.Range(0, _learnedWords.Count)]);
            // Random.Range with ints excludes the upper bound, so indices 0..Count−1 can be drawn;
            // removing the word keeps it out until the next refill.
            _learnedWords.Remove(_targetWord.WORD);
            
            // 检查有没有改字片段，没有的话就抽下一个
            SegmentProxy segmentProxy = AppCore.Facade.GetProxy<SegmentProxy>("SegmentProxy");

            // If the word's segment still needs updating, the pool is replaced by
            // GetPreviousLessonWord(5), or by the default download list when that is empty. One
            // replacement word is drawn from it and used without a second segment check.
            if (AppCore.Facade.GetProxy<Download.SegmentDownloadProxy>("SegmentDownloadProxy")
                .CheckNeedUpdateSegment(segmentProxy.GetTargetWordSegmentName(_targetWord.WORD), false))
            {
                _learnedWords = new List<string>(AppCore.Facade
                    .GetProxy<HomelandProxy>("HomelandProxy").GetPreviousLessonWord(5));

                if (_learnedWords.Count == 0)
                {
                    _learnedWords = new List<string>(AppCore.Facade
                        .GetProxy<HomelandProxy>("HomelandProxy").GetDefaultDownloadWordLists());
                }

                _targetWord =
                    AppCore.Facade.GetProxy<TableDataProxy>("TableDataProxy").GetWordData(_learnedWords[UnityEngine.Random
                        .Range(0, _learnedWords.Count)]);
                
                Log.Info("选择抽取字："+_targetWord.WORD);
                
                _learnedWords.Remove(_targetWord.WORD);
            }
            
            // 隨機拿取目標問題類型
            if (_questionTypes == null || _questionTypes.Count == 0)
            {
                // The type pool is refilled with both types when empty.
                _questionTypes = new List<QuestionType>{QuestionType.听音辨字 , QuestionType.听音组词};
            }
            
            _targetQuestionType = _questionTypes[UnityEngine.Random.Range(0, _questionTypes.Count)];
            
            _questionTypes.Remove(_targetQuestionType);
            
            // 听音组词类型字必须要有两个字才能做
            if (_targetQuestionType == QuestionType.听音组词)
            {
                // 听音组词 is kept only if some term has exactly two characters, the form
                // HlQuestionTYZCBarWidget builds on.
                for (int i = 0; i < _targetWord.Terms.Length; i++)
                {
                    if (_targetWord.Terms[i].Length == 2)
                    {   
                        return;
                    }
                }
            }

            
            // Reached both when 听音辨字 was drawn and when 听音组词 had no two-character term, and in
            // either case the pool becomes just 听音组词. For example, 听音组词 drawn for a word with no
            // two-character term turns into 听音辨字 this round, and the next round draws 听音组词. The
            // log line prints on both paths.
            _targetQuestionType = QuestionType.听音辨字;
            _questionTypes = new List<QuestionType> { QuestionType.听音组词 };
            Log.Info($"{_targetWord.WORD} 不存在两个字的词 强制变成： {_targetQuestionType}");
        }
        
        /// <summary>
        /// 获取当前字的选项字
        /// </summary>
        protected List<string> GetWordItems(WordLibrary wordData, int targetCount)
        {
            // Only the target character and count are passed; the selection rules and the true
            // flag are handled inside DrawWord.
            return _drawWord.GetSelectedWordsByLearned(wordData.WORD, targetCount, true);
        }
        
        /// <summary>
        /// 完成一次题目后的回调
        /// </summary>
        /// <param name="word"></param>
        protected void CompleteQuestionCallback(string word)
        {
            // Plain string equality with the target character; _type is passed back unchanged.
            if (word == _targetWord.WORD)
            {
                _completeCallback?.Invoke(true,_type);
            }
            else
            {
                _completeCallback?.Invoke(false,_type);
            }
        }

        protected void ButtonHide()
        {
            // Ignored while _isWaitingPlaySettlement is set.
            if (_isWaitingPlaySettlement)
            {
                return;
            }
            
            // 关闭按钮音效
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);

            
            gameObject.SetActive(false);
            if (_currentBar != null)
            {
                _currentBar.HideBar();
                _currentBar.Dispose(false);
            }

            // Cleared so a later hide does not dispose the same bar twice.
            _currentBar = null;
            AppCore.Facade.SendNotification("appcmd_show_back");
            // Only this close through the back button reports to _closeButtonCallback; FailHide
            // and SuccessHide do not.
            _closeButtonCallback?.Invoke(_type);
        }
        
        /// <summary>
        /// 失败关闭
        /// </summary>
        public void FailHide()
        {
            _isShowTipPic = false;
            
            if (_currentBar != null)
            {
                _currentBar.HideBar();
                _currentBar.Dispose(false);
            }

            _currentBar = null;
            
            // FailHide hides the panel and restores the app back button, whereas SuccessHide
            // leaves the panel active and closes only WndPictogram and the bar.
            gameObject.SetActive(false);
            AppCore.Facade.SendNotification("appcmd_show_back");
            
        }
        
        /// <summary>
        /// 成功关闭
        /// </summary>
        public void SuccessHide()
        {
            AppCore.UI.Close(UIs.WndPictogram);
            
            if (_currentBar != null)
            {
                _currentBar.HideBar();
                _currentBar.Dispose(false);
            }

            _currentBar = null;
        }

        public void SetPanelHideColor()
        {
            // Fully transparent black; SetPanelShowColor uses alpha 0.78 for a dimming overlay.
            transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);

        }
        
        public void SetPanelShowColor()
        {
            transform.GetComponent<Image>().color = new Color(0, 0, 0, 0.78f);

        }

        /// <summary>
        /// 展示图片
        /// </summary>
        protected void ShowTipPicture()
        {
            // The flag limits the show notification to once until HideTipPicture, FailHide or the
            // next ShowQuestion clears it.
            if (_isShowTipPic)
            {
                return;
            }
            
            _isShowTipPic = true;
            
            AppCore.Facade.SendNotification("opengiftcommoncmds_tips_image_button_switch",true,_targetWord.WORD);
                
            
        }


        /// <summary>
        /// 隐藏提示图片
        /// </summary>
        protected void HideTipPicture()
        {
            _isShowTipPic = false;
            // Sent without arguments, unlike the show call, which passes true and the word.
            AppCore.Facade.SendNotification("opengiftcommoncmds_tips_image_button_switch");
        }
        
        //*****************************************
        // 需要引擎绑定
        //*****************************************
        protected HlQuestionPanelWidget(Transform transform) : base(transform) { }
        

        /// <summary>
        /// 寻找控件
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();

        }
    }
}
