/*
 * Runs a picture-based check: it picks two categories from a fixed list, fills the option grid
 * with three pictures from those categories plus pictures from other categories, and passes once
 * three correct pictures are picked. ShowVerification builds the question and the option paths,
 * loads the segment catalog, and then loads the sprites into the option widgets in two halves.
 * SelectOption judges each pick. The _isPreparing flag links these steps: it is set when a round
 * starts and cleared after the icons finish loading and a short delay, and new rounds and picks
 * are ignored while it is set.
 */
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
	public class VerificationPictureWidget : VerificationTypeWidget
	{
        /// <summary>
        /// One entry per category. Each links the enum value, a substring that identifies its
        /// sprite paths, and its list of sprite paths.
        /// </summary>
        private VerificationInfo[] _allInfos;
        /// <summary>
        /// Reshuffled every round. Its first two entries become the question, and the remaining
        /// entries supply the wrong pictures.
        /// </summary>
        private VerificationType[] _questionTypes;
        /// <summary>
        /// The two categories asked in this round; a picture from either one is a correct pick.
        /// </summary>
        private VerificationType[] _currentQuestions;
        private List<VerificationOptionItemWidget> _optionItemList;
        /// <summary>
        /// The sprite paths for this round, one per option widget, in the same order as
        /// _optionItemList.
        /// </summary>
        private string[] _currentOptionPathes;
        /// <summary>
        /// Counts correct picks in this round; reaching 3 passes the check.
        /// </summary>
        private int _rightCount;
        /// <summary>
        /// Set while a round is being built and its icons are loading; blocks SelectOption and any
        /// new round.
        /// </summary>
        private bool _isPreparing;
        /// <summary>
        /// Ensures the TV remote buttons are registered only once per widget.
        /// </summary>
        private bool _isBindTv;
        private GameObject _defaultButtonObj;

        public GameObject Type3 { get; private set; }
        public GameObject Question { get; private set; }
        public TextMeshProUGUI Question_TextMeshProUGUI { get; private set; }
        public GameObject Refresh { get; private set; }
        public Button Refresh_Button { get; private set; }
        public GameObject Options { get; private set; }
        public GameObject Close { get; private set; }
        public Button CloseButton { get; private set; }
        public GameObject Bg { get; private set; }

        protected VerificationPictureWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Paths are relative to this widget's transform; Type3 holds the question text, the
            // refresh button and the option grid.
            Type3 = BaseView.FindObject("Type3", transform);
            Question = BaseView.FindObject("Type3/Question", transform);
            Question_TextMeshProUGUI = Question.GetComponent<TextMeshProUGUI>();
            Refresh = BaseView.FindObject("Type3/Refresh", transform);
            Refresh_Button = Refresh.GetComponent<Button>();
            Options = BaseView.FindObject("Type3/Options", transform);
            Close = BaseView.FindObject("Close", transform);
            CloseButton = Close.GetComponent<Button>();
            Bg = BaseView.FindObject("背景", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();
            VerificationStateType = 3;
            // Refresh starts a new round through RefreshOptionIcons, which swaps pictures with
            // HideAndShowNewOption instead of hiding every item first.
            Refresh_Button.onClick.AddListener(() => { ShowVerification(true); });
            // InitConfig must run before any round, because GetQuestion and GetOptions read the
            // arrays it fills.
            InitConfig();
            InitOptionItems();
            CloseButton.onClick.AddListener(ClickClose);
        }

        private void InitConfig()
        {
            _allInfos = new VerificationInfo[]
            {
                new VerificationInfo(){type = VerificationType.海洋生物, describe = "marineanimals",spritePathes = R.Main.ParentCenter.parentcenter_seg.ui.parentverification.optionicons.marineanimals.all},
                new VerificationInfo(){type = VerificationType.陆地生物, describe = "terrestrialanimals",spritePathes = R.Main.ParentCenter.parentcenter_seg.ui.parentverification.optionicons.terrestrialanimals.all},
                new VerificationInfo(){type = VerificationType.裙子, describe = "dress",spritePathes = R.Main.ParentCenter.parentcenter_seg.ui.parentverification.optionicons.dress.all},
                new VerificationInfo(){type = VerificationType.裤子, describe = "pants",spritePathes = R.Main.ParentCenter.parentcenter_seg.ui.parentverification.optionicons.pants.all},
                new VerificationInfo(){type = VerificationType.水果, describe = "fruit",spritePathes = R.Main.ParentCenter.parentcenter_seg.ui.parentverification.optionicons.fruit.all},
                new VerificationInfo(){type = VerificationType.蔬菜, describe = "vegetable",spritePathes = R.Main.ParentCenter.parentcenter_seg.ui.parentverification.optionicons.vegetable.all},
                new VerificationInfo(){type = VerificationType.饮料, describe = "drinks",spritePathes = R.Main.ParentCenter.parentcenter_seg.ui.parentverification.optionicons.drinks.all},
            };

            _questionTypes = new[] { VerificationType.海洋生物, VerificationType.陆地生物, VerificationType.裙子, VerificationType.裤子, VerificationType.水果, VerificationType.蔬菜, VerificationType.饮料, };
        }

        private void InitOptionItems()
        {
            // Creates one option widget per child of Options, in child order, so the number of
            // children sets how many pictures a round shows.
            _optionItemList = new List<VerificationOptionItemWidget>();
            var trans = Options.transform;
            for (int i = 0; i < trans.childCount; i++)
            {
                var optionItem = AddWidget<VerificationOptionItemWidget>(trans.GetChild(i));
                optionItem.SetSelectCallback(SelectOption);
                _optionItemList.Add(optionItem);
            }
        }

        private void GetQuestion()
        {
            // The shuffled array is stored back, so each round shuffles the order left by the
            // previous round.
            _questionTypes = ChineseCharacterUtility.OutOfOrder(_questionTypes);
            _currentQuestions = new VerificationType[2];
            for (int i = 0; i < _currentQuestions.Length; i++)
            {
                _currentQuestions[i] = _questionTypes[i];
            }
            // The enum values are turned into text with ToString, so their names appear in the
            // question.
            Question_TextMeshProUGUI.text = "请点击下图所有的 <color=#6a9afc>" + _currentQuestions[0] + "</color> 和 <color=#6a9afc>" + _currentQuestions[1] + "</color> ";
        }

        /// <summary>
        /// With 8 option widgets, slots 0-1 get two pictures from one question category and slot 2
        /// gets one from the other. Slots 3-7 get five pictures from the pool of non-question
        /// categories, and then all 8 slots are shuffled.
        /// </summary>
        private void GetOptions()
        {
            _currentOptionPathes = new string[_optionItemList.Count];
            // The integer Random.Range excludes its upper bound, so index is 0 or 1 and decides
            // which question category supplies two pictures.
            int index = Random.Range(0, 2);

            var array = new string[] { };
            array = AddRange(array, GetSpritePathes(_currentQuestions[index]));
            // GetRandomCountType shuffles the category's paths and takes the first two, so the two
            // pictures come from different positions in the list.
            var randoms = GetRandomCountType(array, 2);
            for (int i = 0; i < 2; i++)
            {
                _currentOptionPathes[i] = randoms[i];
            }
            // Switches to the other question category, which supplies a single picture.
            index = index == 0 ? 1 : 0;
            array = new string[] { };
            array = AddRange(array, GetSpritePathes(_currentQuestions[index]));
            randoms = GetRandomCountType(array,1);
            _currentOptionPathes[2] = randoms[0];
            array = new string[] { };
            // Starts at 2 because, after the shuffle in GetQuestion, entries 0 and 1 are the
            // question categories, so the pool holds only wrong answers.
            for (int i = 2; i < _questionTypes.Length; i++)
            {
                array = AddRange(array, GetSpritePathes(_questionTypes[i]));
            }
            array = ChineseCharacterUtility.OutOfOrder(array);
            // The pool must hold at least (option count - 3) paths to fill these slots.
            for (int i = 3; i < _currentOptionPathes.Length; i++)
            {
                _currentOptionPathes[i] = array[i - 3];
            }
            // The final shuffle moves the three correct pictures out of the first three slots.
            _currentOptionPathes = ChineseCharacterUtility.OutOfOrder(_currentOptionPathes);
        }

        private async void RefreshOptionIcons(string[] optionPathes)
        {
            // Loads sprites in two batches of half the options. With 8 paths, count is 4: the
            // first batch fills items 0-3, and the second fills items 4-7.
            int count = (int)(optionPathes.Length * 0.5f);
            var tasks = new UniTask<IRes<Sprite>>[count];
            for (int i = 0; i < count; i++)
            {
                tasks[i] = AppCore.Res.LoadAsync<Sprite>(optionPathes[i], Token).AsUniTask();
            }
            // SuppressCancellationThrow returns a tuple of (canceled, value). On cancellation
            // Item2 is null, and the method stops there.
            var results = (await UniTask.WhenAll(tasks).SuppressCancellationThrow()).Item2;
            if (IsDisposed || results == null)
            {
                return;
            }
            for (int index = 0; index < count; index++)
            {
                // Only sprites that loaded are applied; an item whose sprite failed keeps its
                // previous picture and type.
                if (results[index].IsLoaded == true)
                {
                    _optionItemList[index].SetType(GetVerificationType(optionPathes[index]));
                    _optionItemList[index].HideAndShowNewOption(results[index].Result);
                }
            }
            // Reuses the task array for the second half; results[index] maps to option index +
            // count.
            for (int i = 0; i < count; i++)
            {
                tasks[i] = AppCore.Res.LoadAsync<Sprite>(optionPathes[i + count], Token).AsUniTask();
            }
            results = (await UniTask.WhenAll(tasks).SuppressCancellationThrow()).Item2;
            if (IsDisposed || results == null)
            {
                return;
            }
            for (int index = 0; index < count; index++)
            {
                if (results[index].IsLoaded == true)
                {
                    _optionItemList[index + count].SetType(GetVerificationType(optionPathes[index + count]));
                    _optionItemList[index + count].HideAndShowNewOption(results[index].Result);
                }
            }
            // The delay ignores the time scale. Picks stay blocked for 700 ms after the last icon
            // is set, and only then is _isPreparing cleared.
            await UniTask.Delay(700, true).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            _isPreparing = false;
        }

        /// <summary>
        /// Used on the first show: hides every item, then shows each item once its sprite is
        /// loaded, in the same two halves as RefreshOptionIcons.
        /// </summary>
        private async void SetOptionIcons(string[] optionPathes)
        {
            for (int i = 0; i < _optionItemList.Count; i++)
            {
                _optionItemList[i].Hide();
            }

            int count = (int)(optionPathes.Length * 0.5f);
            var tasks = new UniTask<IRes<Sprite>>[count];
            for (int i = 0; i < count; i++)
            {
                tasks[i] = AppCore.Res.LoadAsync<Sprite>(optionPathes[i], Token).AsUniTask();
            }
            var results = (await UniTask.WhenAll(tasks).SuppressCancellationThrow()).Item2;
            if (IsDisposed || results == null)
            {
                return;
            }
            for (int index = 0; index < count; index++)
            {
                if (results[index].IsLoaded == true)
                {
                    _optionItemList[index].SetType(GetVerificationType(optionPathes[index]));
                    _optionItemList[index].SetIcon(results[index].Result);
                    _optionItemList[index].Show();
                }
            }
            for (int i = 0; i < count; i++)
            {
                tasks[i] = AppCore.Res.LoadAsync<Sprite>(optionPathes[i + count], Token).AsUniTask();
            }
            results = (await UniTask.WhenAll(tasks).SuppressCancellationThrow()).Item2;
            if (IsDisposed || results == null)
            {
                return;
            }
            for (int index = 0; index < count; index++)
            {
                if (results[index].IsLoaded == true)
                {
                    _optionItemList[index + count].SetType(GetVerificationType(optionPathes[index + count]));
                    _optionItemList[index + count].SetIcon(results[index].Result);
                    _optionItemList[index + count].Show();
                }
            }
            // A shorter 400 ms wait before picks are accepted.
            await UniTask.Delay(400, true).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }

            _isPreparing = false;
        }

        public override void ShowVerification(int sourceType)
        {
            base.ShowVerification(sourceType);
            // Any nonzero sourceType hides the first two children of the 背景 node. For 0 they keep
            // whatever state they already had.
            if (sourceType != 0)
            {
                Transform Bg = this.Bg.gameObject.transform;
                Bg.GetChild(0).gameObject.SetActive(false);
                Bg.GetChild(1).gameObject.SetActive(false);            
            }
            // false chooses SetOptionIcons, which hides every item and then shows each one as it
            // loads.
            ShowVerification(false);
        }

        private async void ShowVerification(bool isRefresh)
        {
            // Ignores the call while a round is still being prepared, so rapid refreshes or wrong
            // picks cannot overlap.
            if (_isPreparing)
            {
                return;
            }
            _isPreparing = true;
            _rightCount = 0;
            for (int i = 0; i < _optionItemList.Count; i++)
            {
                // Clears the right or wrong marks from the previous round before the new question
                // is built.
                _optionItemList[i]?.Reset();
            }
            GetQuestion();
            GetOptions();
            // The question and paths are chosen before the "parentcenter" catalog is awaited; the
            // sprite loads need that catalog.
            var suc = await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSegmentCatalog("parentcenter", ProjectID.Main);
            if (IsDisposed)
            {
                return;
            }
            // If the catalog fails to load, the check passes without any user input.
            if (!suc)
            {
                XPI.Log.Error("-----家长验证-图片-家中中心catalog加载失败, 直接验证成功---");
                PassVerification();
                return;
            }
            if (isRefresh)
            {
                // Both icon methods are async void and are not awaited, so SetDefaultButton runs
                // before the icons have loaded.
                RefreshOptionIcons(_currentOptionPathes);
            }
            else
            {
                SetOptionIcons(_currentOptionPathes);
            }
            SetDefaultButton();
        }

        private void SelectOption(VerificationOptionItemWidget optionItem)
        {
            if (_isPreparing)
            {
                return;
            }
            // A pick is correct if its type matches either of the two question categories.
            if (optionItem.VerificationType == _currentQuestions[0] || optionItem.VerificationType == _currentQuestions[1])
            {
                optionItem.SetSelectRight();
                _rightCount++;
                // Three matches the number of correct pictures placed by GetOptions, two from one
                // category and one from the other.
                if(_rightCount >= 3)
                {
                    // Locks every option after the third correct pick so no further picks reach
                    // this method.
                    for (int i = 0; i < _optionItemList.Count; i++)
                    {
                        _optionItemList[i].SetOptionSelectable(false);
                    }
                    PassVerification();
                }
            }
            else
            {
                // Any wrong pick starts a fresh round with a new question and new pictures.
                ShowVerification(true);
            }
        }

        /// <summary>
        /// Returns null for a type not in _allInfos; AddRange would then fail on the null array.
        /// </summary>
        private string[] GetSpritePathes(VerificationType type)
        {
            for (int i = 0; i < _allInfos.Length; i++)
            {
                if (_allInfos[i].type == type)
                {
                    return _allInfos[i].spritePathes;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first count entries of a shuffled copy; count must not exceed total.Length.
        /// </summary>
        private string[] GetRandomCountType(string[] total, int count)
        {
            string[] newTypes = new string[count];
            var strArray = ChineseCharacterUtility.OutOfOrder(total);
            for (int i = 0; i < newTypes.Length; i++)
            {
                newTypes[i] = strArray[i];
            }
            return newTypes;
        }

        /// <summary>
        /// Concatenates the two arrays into a new array, with oriArray's items first.
        /// </summary>
        private string[] AddRange(string[] oriArray,string[] addArray)
        {
            string[] newArray = new string[oriArray.Length + addArray.Length];
            for (int i = 0; i < oriArray.Length; i++)
            {
                newArray[i] = oriArray[i];
            }
            int length = oriArray.Length;
            for (int i = 0; i < addArray.Length; i++)
            {
                newArray[length + i] = addArray[i];
            }
            return newArray;
        }

        /// <summary>
        /// Returns the type of the first entry, in _allInfos order, whose describe text occurs in
        /// the path. If no entry matches, it falls back to 海洋生物.
        /// </summary>
        private VerificationType GetVerificationType(string pathName)
        {
            for (int i = 0; i < _allInfos.Length; i++)
            {
                if (pathName.Contains(_allInfos[i].describe))
                {
                    return _allInfos[i].type;
                }
            }
            return VerificationType.海洋生物;
        }
        public override void ShowPanel()
        {
            base.ShowPanel();
            Type3.SetActive(true);
            Close.SetActive(true);
            Bg.SetActive(true);
            // Called on every show, but the _isBindTv check inside makes the registration happen
            // only once.
            BindTvButtons();
        }

        public override void HidePanel()
        {
            base.HidePanel();
            Type3.SetActive(false);
            Close.SetActive(false);
            Bg.SetActive(false);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Option listeners and widgets, and the refresh listener, are released only while the
            // game object still exists; the close listener is always removed.
            if (null != gameObject)
            {
                if (null != _optionItemList)
                {
                    for (int i = 0; i < _optionItemList.Count; i++)
                    {
                        _optionItemList[i].ResetListener();
                        _optionItemList[i].Dispose(false);
                    }
                }
                Refresh_Button.onClick.RemoveAllListeners();
            }
            CloseButton.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// 绑定电视遥控器的按钮
        /// </summary>
        private void BindTvButtons()
        {
            // Only TV builds register remote-control buttons.
            if (!ChineseCharacterUtility.IsTV())
                return;
            if (_isBindTv)
                return;
            _isBindTv = true;
            // Refresh is added first, then the options in grid order; this list order is what is
            // sent to the remote controller.
            var btnList = new List<GameObject>();
            btnList.Add(Refresh);
            for (int i = 0; i < _optionItemList.Count; i++)
            {
                btnList.Add(_optionItemList[i].gameObject); 
            }
            AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", new object[] { "UI_Wnd_VerificationMediator", btnList.ToArray() });
            // Index 1 is the first option item, because index 0 is Refresh.
            _defaultButtonObj = btnList[1];
        }

        /// <summary>
        /// 设置默认选中的按钮
        /// </summary>
        public void SetDefaultButton()
        {
            // Does nothing until BindTvButtons has registered the buttons.
            if (!_isBindTv)
                return;
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", new object[] { "UI_Wnd_VerificationMediator", _defaultButtonObj });
        }

	}
}
