/*
 * Drives the shared screen of the sprite-training exercises: it loads the progress widget, back
 * button and any subclass UI, and turns training notices into UI updates. OnInitData fetches the
 * training, common and event proxies that later handlers read. OnInitWidget then starts the
 * asynchronous loads side by side, so widgets can still be null when early notices arrive. Notices
 * carry progress, answer, tail-effect, report and finish events, and the answer, update, hide and
 * finish handlers are virtual so derived mediators fill in the question UI. The back path, from
 * either the button or the back notice, picks its exit by the proxy's review type.
 */
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using System;
using System.Collections.Generic;
using UnityEngine;
using static Hotfix.Audio;
using DG.Tweening;
using static XPI.Res;
using static Hotfix.ChineseCharacter.SpriteTrain.SpriteTrainCommonProxy;
using Hotfix.ChineseCharacter.Table;
using Hotfix.ChineseCharacter.Main;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// Subclasses extend this by overriding the question hooks and LoadOtherUI. The base
    /// LoadOtherUI sends the finish-load notice, so an override that replaces it should call it
    /// once its own UI is ready.
    /// </summary>
    public class UI_Frm_SpriteTrainBaseMediator : ViewMediator
    {
        /// <summary>
        /// The view cast from the view component. It must be a UI_Frm_SpriteTrainBaseView for the
        /// view handlers below to work, because the as cast yields null for any other type.
        /// </summary>
        protected UI_Frm_SpriteTrainBaseView lns;
        /// <summary>
        /// Only one of the two progress widgets is created, chosen by the common proxy's Progress
        /// type. Each stays null until its prefab has loaded.
        /// </summary>
        protected CircleProgressWidget _circleProgress;
        protected NumberProgressWidget _numberProgress;
        /// <summary>
        /// Set once the back-button prefab loads. OnShowed, the back handler and the report notice
        /// read it.
        /// </summary>
        protected BackButtonWidget _backButton;
        /// <summary>
        /// Holds the review type, the question count and the self-chosen review data (autoData),
        /// which decide progress counts and the back route.
        /// </summary>
        TrainingProxy _proxy;
        protected SpriteTrainCommonProxy _commonProxy;
        SharjahEventProxy _sharjahProxy;
        public UI_Frm_SpriteTrainBaseMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
        {
            lns = viewComponent as UI_Frm_SpriteTrainBaseView;
        }

        public override void OnInitData()
        {
            // Every handler below reads these three fields, so they are fetched once when the data
            // is initialised.
            _proxy = AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy");
            _commonProxy = AppCore.Facade.GetProxy<SpriteTrainCommonProxy>("SpriteTrainCommonProxy");
            _sharjahProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
        }

        public override void OnInitWidget()
        {
            // This only starts the loads. Each one runs as an async void without being awaited, so
            // the call returns before any widget exists.
            LoadUIObj();
        }


        #region 界面刷新
        /// <summary>
        /// 界面显示刷新
        /// </summary>
        public override void OnShowed()
        {
            base.OnShowed();
            // The back button may already exist when the screen is shown, so its safe-area
            // container is adapted again here. If it loads later, LoadBackButton sends the same
            // notice itself.
            if (_backButton != null)
            {
                SendNotification("screenadaptivecmds_adapt_ui", _backButton.transform.GetComponent<SafeAreaAdaptiveContainer>());
            }
        }
        protected override void OnRegistered()
        {
            // The tail glow starts hidden and is shown only while PlayProgressTail moves it.
            lns.ProgressTailEffect.SetActive(false);

            // Places the UI camera at z = -1000 divided by the UI root's z scale. A root scale of
            // 1 gives -1000, and a scale of 0.5 gives -2000.
            AppCore.UI.UICamera.transform.localPosition = new Vector3(0, 0, -1000 / AppCore.UI.UIRoot.transform.localScale.z);

            RectTransform fin = lns.FinishedEffect.GetComponent<RectTransform>();

            // Width over height; for example, a 1080x1920 portrait screen gives 0.5625.
            float currentScreenRatio = (float)Screen.width / Screen.height;

            // Raises the bottom edge of the finish effect on narrower screens. A ratio of 0.5625
            // gives 400; 1024x768 gives 200, because the literal equals 4/3 rounded to float; and
            // 1920x1080 (about 1.78) gives 0.
            if (currentScreenRatio <= 1)
            {
                fin.offsetMin = new Vector2(fin.offsetMin.x, 400);
            }
            else if (currentScreenRatio <= 1.3333334f)
            {
                fin.offsetMin = new Vector2(fin.offsetMin.x, 200);
            }
            else
            {
                fin.offsetMin = new Vector2(fin.offsetMin.x, 0);
            }

            // Registers a debug cheat button that opens the all-settlement window with sample
            // results: 14 words whose isRights holds 8 true flags, matching rightCount 8 and sum
            // 14, plus 5 original flowers. flowerSum comes from GetFlowers(8, 14).
            XPI.Cheat.GetGroup("精灵训练", true).AddCheat(XPI.Cheat.Entry.Button("全部结算测试", () =>
            {
                SettlementData item = new SettlementData();
                item.rightCount = 8;
                item.sum = 14;
                item.words = new string[] { "一", "二", "三", "四", "五", "六", "七", "人", "口", "手", "书", "是", "与", "发" };
                item.isRights = new bool[] { false, true, false, false, false, false, true, true, true, true, true, true, true, false };
                item.oriFlowers = 5;
                item.flowerSum = AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy").GetFlowers(item.rightCount, item.sum);
                item.shareType = ShareType.新字测试;
                // The window opens through a scene timeout of 2 rather than at once.
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    AppCore.UI.ShowAsync(UIs.WndAllSettlement, item);
                }, 2);
            }));
        }
        /// <summary>
        /// Every name listed here is routed to HandleNotices. A derived mediator that overrides
        /// this adds its own names and appends these.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> res = new List<string>();
            res.Add("spritetraincommoncmds_progress_up");
            res.Add("spritetraincommoncmds_play_progress_tail");
            res.Add("spritetraincommoncmds_play_finished_effect");
            res.Add("spritetraincommoncmds_answer_right_ui");
            res.Add("spritetraincommoncmds_answer_wrong_ui");
            res.Add("spritetraincommoncmds_close_panel");
            res.Add("spritetraincommoncmds_update_ui");
            res.Add("spritetraincommoncmds_show_report");
            res.Add("appcmd_back");
            return res;
        }
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "spritetraincommoncmds_progress_up":
                    // The number bar shows finished exams out of questionCount and returns at
                    // once. The circle also receives args[0] as a bool answer result.
                    if (_commonProxy.Progress == ProgressType.数字进度条)
                    {
                        _numberProgress?.ProgressUp(_commonProxy.FinishExamCount, _proxy.questionCount);
                        return;
                    }
                    else
                    {
                        // In self-chosen review (汉字复习自选), the circle counts from autoData: the
                        // number of recorded word results against its word sum, instead of
                        // finished exams.
                        if (_proxy.reviewType == TrainingReviewType.汉字复习自选)
                        {
                            _circleProgress.ProgerssUp((bool)args[0], _proxy.autoData.IsWordRights.Count, _proxy.autoData.GetWordSum());
                        }
                        else
                        {
                            _circleProgress?.ProgerssUp((bool)args[0], _commonProxy.FinishExamCount, _proxy.questionCount);
                        }
                    }
                    break;
                case "spritetraincommoncmds_play_progress_tail":
                    PlayProgressTail((Vector3)args[0]);
                    break;
                case "spritetraincommoncmds_play_finished_effect":
                    FinishTraining();
                    break;
                case "spritetraincommoncmds_answer_right_ui":
                    AnswerSuccess();
                    break;
                case "spritetraincommoncmds_answer_wrong_ui":
                    AnswerFaile();
                    break;
                case "spritetraincommoncmds_close_panel":
                    HideCommonPanel();
                    break;
                case "spritetraincommoncmds_update_ui":
                    // Re-fetches the common proxy and passes its current test list and
                    // right-answer index, plus args[0] as a string, to the virtual UpdateExamUI.
                    SpriteTrainCommonProxy spriteTrainCommonProxy = AppCore.Facade.GetProxy<SpriteTrainCommonProxy>("SpriteTrainCommonProxy");
                    UpdateExamUI(spriteTrainCommonProxy.CurrentTestList, spriteTrainCommonProxy.RightAnswerID, (string)args[0]);
                    break;
                case "spritetraincommoncmds_show_report":
                    // The report window receives the back button's transform.
                    AppCore.UI.ShowAsync(UIs.WndWordTableReport, _backButton.transform);
                    break;
                case "appcmd_back":
                    // A back notice takes the same path as a click, including the TV guards.
                    OnClickBackButton();
                    break;
            }
        }

        /// <summary>
        /// 播放进度条尾巴特效
        /// </summary>
        /// <param name="beginPos"></param>
        void PlayProgressTail(Vector3 beginPos)
        {
            // beginPos is a screen position. It is converted to a world position through the UI
            // camera and lifted one unit on y before the glow flies to the progress widget and
            // hides itself on arrival.
            if (lns.ProgressTailEffect == null) return;
            Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb00002.ogg", Token, false);
            lns.ProgressTailEffect.SetActive(true);
            Vector3 temp = AppCore.UI.uiCamera.ScreenToWorldPoint(beginPos);
            lns.ProgressTailEffect.transform.position = temp + new Vector3(0, 1, 0);
            // The number-bar target is its effectProgress, reached over 0.6. The circle target is
            // the dot for the latest result, reached over the proxy's tailTime. SetLink ties each
            // tween to the glow object, so the tween stops if that object is destroyed.
            if (_commonProxy.Progress == ProgressType.数字进度条)
            {
                if (_numberProgress == null) return;
                lns.ProgressTailEffect.transform.DOMove(_numberProgress.effectProgress.transform.position, 0.6f).SetLink(lns.ProgressTailEffect).OnComplete(() =>
                {
                    lns.ProgressTailEffect.SetActive(false);
                });
            }
            else
            {
                if (_circleProgress == null) return;
                Vector3 endPos;
                if (_proxy.reviewType == TrainingReviewType.汉字复习自选)
                {
                    // The dot index is the count minus one. With 5 dots and 3 results, the glow
                    // goes to circleImage[2]; with 7 results, beyond the 5 dots, it goes to the
                    // content position instead.
                    if (_proxy.autoData.IsWordRights.Count <= _circleProgress.circleImage.Length)
                    {
                        endPos = _circleProgress.circleImage[_proxy.autoData.IsWordRights.Count - 1].transform.position;
                    }
                    else
                    {
                        endPos = _circleProgress.content.position;
                    }
                }
                else
                {
                    // Applies the same rule to finished exams.
                    if (_commonProxy.FinishExamCount <= _circleProgress.circleImage.Length)
                    {
                        endPos = _circleProgress.circleImage[_commonProxy.FinishExamCount - 1].transform.position;
                    }
                    else
                    {
                        endPos = _circleProgress.content.position;
                    }
                }
                

                lns.ProgressTailEffect.transform.DOMove(endPos, _commonProxy.tailTime).SetLink(lns.ProgressTailEffect).OnComplete(() =>
                {
                    lns.ProgressTailEffect.SetActive(false);
                });
            }
        }

        /// <summary>
        /// 两种进度条都加载
        /// </summary>
        async void LoadProgress()
        {
            // Only the prefab for the current Progress type is loaded, and it is parented under
            // the safe area.
            if (_commonProxy.Progress == ProgressType.数字进度条)
            {
                IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("spritetraincommon.seg/prefab/numberprogress.prefab", Token);
                // Destroyed is checked after the await, so a mediator torn down during loading
                // creates no widget.
                if (!Destroyed)
                {
                    if (res != null)
                    {
                        GameObject go = GameObject.Instantiate(res.Result, lns.SafeArea_Transform);
                        _numberProgress = AddWidget<NumberProgressWidget>(go.transform);
                        // Both the bar and its text start at 0 of questionCount.
                        _numberProgress.SetProgress(0, _proxy.questionCount);
                        _numberProgress.SetContent(0, _proxy.questionCount);
                    }
                }
            }
            else
            {
                IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("spritetraincommon.seg/prefab/circleprogress.prefab", Token);
                if (!Destroyed)
                {
                    if (res != null)
                    {
                        GameObject go = GameObject.Instantiate(res.Result, lns.SafeArea_Transform);
                        _circleProgress = AddWidget<CircleProgressWidget>(go.transform);
                        // Self-chosen review seeds the circle with its word sum and the results
                        // already recorded; other modes pass only questionCount.
                        if (_proxy.reviewType == TrainingReviewType.汉字复习自选)
                        {
                            _circleProgress.Init(_proxy.autoData.GetWordSum(), _proxy.autoData.IsWordRights);
                        }
                        else
                        {
                            _circleProgress.Init(_proxy.questionCount);
                        }
                    }
                }
            }

        }
        #endregion

        #region UI
        void LoadUIObj()
        {
            // The three loads run side by side, and which one finishes first is not fixed.
            LoadProgress();
            LoadBackButton();
            LoadOtherUI();
        }
        async void LoadBackButton()
        {
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("_com/prefab/backbutton.prefab", Token);
            if (!Destroyed)
            {
                if (res != null)
                {
                    // The back button is parented to the view root, not to the safe area.
                    GameObject go = GameObject.Instantiate(res.Result, lns.transform);
                    _backButton = AddWidget<BackButtonWidget>(go.transform);
                    _backButton.BindTVButton();

                    _backButton.SetClickCallBack(OnClickBackButton);
                    // The button stays disabled until a scene timeout of 2 fires, and is then
                    // re-enabled only if it is still disabled.
                    _backButton.SetButtonInteractable(false);
                    SendNotification("screenadaptivecmds_adapt_ui", _backButton.transform.GetComponent<SafeAreaAdaptiveContainer>());
                    SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                    {
                        if (!_backButton.BackButton_Button.interactable)
                        {
                            _backButton.SetButtonInteractable(true);
                        }
                    }, 2);

                    //(目前精灵训练各个系统传进来的类型值在以下)
                    TrainingProxy trainingProxy = AppCore.Facade.GetProxy<TrainingProxy>("TrainingProxy");
                    // The OpenGit, OpenDoor and Zither training types keep the widget's own
                    // button, except on TV, where it is hidden. Every other type hides it and
                    // shows the separate FrmBack window instead.
                    if (trainingProxy.CurrentSpriteTrainingType == TrainingItemType.OpenGit || trainingProxy.CurrentSpriteTrainingType == TrainingItemType.OpenDoor || trainingProxy.CurrentSpriteTrainingType == TrainingItemType.Zither)
                    {
                        if (ChineseCharacterUtility.IsTV())
                        {
                            _backButton.BackButton.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        _backButton.BackButton.gameObject.SetActive(false);

                        //等待识字表界面结构瑶加载完毕后再加载back按钮
                        SpriteTrainCommonProxy spriteTrainCommonProxy = AppCore.Facade.GetProxy<SpriteTrainCommonProxy>("SpriteTrainCommonProxy");
                        if (spriteTrainCommonProxy != null)
                        {
                            // Polls finishLoad every 0.1 on Update timing until the common proxy
                            // reports loading done, with cancellation through Token. If the proxy
                            // is missing, it goes straight to showing the window.
                            while (!spriteTrainCommonProxy.finishLoad) { await UniTask.DelaySeconds(0.1f, false, PlayerLoopTiming.Update, Token); }
                        }
                        // The first option passed to FrmBack is true for every review type except
                        // 随堂练习.
                        await AppCore.UI.ShowAsync(UIs.FrmBack, trainingProxy.reviewType != TrainingReviewType.随堂练习, false, false);
                    }
                }
            }
        }
        /// <summary>
        /// ui加载方法，可重写
        /// </summary>
        protected virtual void LoadOtherUI()
        {
            // The base has no extra UI, so it reports that loading is finished at once.
            SendNotification("spritetraincommoncmds_finish_load_ui");
        }
        /// <summary>
        /// 击返回按钮
        /// </summary>
        void OnClickBackButton()
        {
            // On TV the back path is also reached through appcmd_back, so it is ignored while the
            // settlement window is up or while the button is still disabled.
            if (ChineseCharacterUtility.IsTV())
            {
                if (AppCore.UI.IsShowing(UIs.WndAllSettlement)) return;
                if (!_backButton.BackButton_Button.interactable) return;
            }
            // Disabling the button first keeps a second press from starting another exit. Nothing
            // here re-enables it.
            _backButton.SetButtonInteractable(false);
            
            // Picks the exit route by review type. Word-table types return to the word table; 随堂练习
            // and 学习限制 open the map and reset the review type; the two review modes enter the room
            // scene and send loss and finish events with the game's CName. Any other type only
            // disables the button.
            if (_proxy.reviewType == TrainingReviewType.汉字识字 || _proxy.reviewType == TrainingReviewType.识字表错字复习)
            {
                WordTableCommonProxy wordTableCommonProxy = AppCore.Facade.GetProxy<WordTableCommonProxy>("WordTableCommonProxy");
                wordTableCommonProxy.BackToWordTable();
            }
            else if (_proxy.reviewType == TrainingReviewType.随堂练习)
            {
                SendNotification("appcmd_open_map");
                _proxy.ReSetReviewType();
            }
            else if (_proxy.reviewType == TrainingReviewType.汉字复习练习库)
            {
                _proxy.EnterRoomScene();
                _sharjahProxy.SendReviewLoss(SharjahEventProxy.AutoReivewLink.互动, false);
                _sharjahProxy.SendReviewFinish(SharjahEventProxy.ReviewEnter.练习库, _commonProxy.trainingGameData.CName, false);
            }
            else if (_proxy.reviewType == TrainingReviewType.汉字复习自选)
            {
                _proxy.EnterRoomScene();
                _sharjahProxy.SendReviewLoss(SharjahEventProxy.AutoReivewLink.互动, false);
                _sharjahProxy.SendReviewFinish(SharjahEventProxy.ReviewEnter.自选复习, _commonProxy.trainingGameData.CName, false);
            }
            else if (_proxy.reviewType == TrainingReviewType.学习限制)
            {
                SendNotification("appcmd_open_map");
                _proxy.ReSetReviewType();
            }
        }
        /// <summary>
        /// 屏幕刷新，提供给子类做刷新
        /// </summary>
        /// <param name="testList"></param>
        /// <param name="rightID"></param>
        /// <param name="otherString"></param>
        public virtual void UpdateExamUI(List<WordLibrary> testList, int rightID, string otherString) { }
        /// <summary>
        /// 答对显示
        /// </summary>
        public virtual void AnswerSuccess() { }
        /// <summary>
        /// 答错显示
        /// </summary>
        public virtual void AnswerFaile() { }
        /// <summary>
        /// 隐藏训练通用UI
        /// </summary>
        public virtual void HideCommonPanel() { }
        /// <summary>
        /// 播放结算动画
        /// </summary>
        public virtual void FinishTraining()
        {
            // Shows the finish effect, whose bottom offset OnRegistered set from the screen ratio,
            // and plays the finish sound.
            lns.FinishedEffect.SetActive(true);
            Sound.PlayAsync("spritetraincommon.seg/audio/sound/sfxcgszb00006.ogg", Token, false);
        }
        #endregion
        /// <summary>
        /// 开始点击播放按钮
        /// </summary>
        void StartClickPlayButton()
        {
            // Enables the back button if it is still disabled, and does nothing otherwise.
            if (!_backButton.BackButton_Button.interactable)
            {
                _backButton.SetButtonInteractable(true);
            }
        }
    }
}
