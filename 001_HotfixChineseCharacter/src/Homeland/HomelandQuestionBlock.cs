/*
 * Builds and drives the home-area question panel in response to notices. A "create" notice loads
 * the question panel prefab asynchronously and puts it under the window layer, replacing any panel
 * already there. The sprite-house variant also loads one of two balloon machine prefabs and keeps
 * copies of two of its materials. A later "click pop" notice builds the panel widget that matches
 * the machine type, wires its completion and close callbacks, and shows it. The widget is attached
 * under `_panelObj`, so a create notice must have finished before a click notice arrives.
 */
using System;
using Cysharp.Threading.Tasks;
using PureMVC.Interfaces;
using XPI;
using static XPI.Res;
using UnityEngine;
using System.Collections.Generic;
using Hotfix.ChineseCharacter.Main;
using UnityEngine.Video;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Registers no proxies or commands of its own; it only reacts to the notices listed in
    /// ListenNotices and reads the day/night proxy fetched on registration.
    /// </summary>
    public class HomelandQuestionBlock : BlockMediator
    {
        public const string NAME = "HomelandQuestionBlock";
        
        private HomelandDayNightProxy _homelandDayNightProxy;
        private GameObject _panelObj;
        private HlQuestionPanelWidget _panelWidget;
        private Vector3 _nextPos;
        private int _lastPosIndex = -1;
        private int _successCount;
        /// <summary>
        /// Filled only by the sprite-house path and passed to the balloon widget, so a balloon
        /// question opened after a plain create gets whatever value is left here, possibly null.
        /// </summary>
        private Material[] _balloonMachineMaterials;

        public HomelandQuestionBlock() : base(NAME)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            var nts = new List<string>();
            nts.Add("homelandquestioncmds_create_park_question_panel");
            nts.Add("homelandquestioncmds_create_sprite_house_question_panel");
            nts.Add("homelandquestioncmds_create_super_market_question_panel");
            nts.Add("homelandquestioncmds_click_pop_to_question");
            return nts;
        }

        /// <summary>
        /// The park and supermarket notices share one path; only the sprite-house notice carries an
        /// argument, a bool choosing the prefab variant.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "homelandquestioncmds_create_park_question_panel":
                    CreateNormalPanel();
                    break;
                
                case "homelandquestioncmds_create_sprite_house_question_panel":
                    CreatSpriteHousePanel((bool)args[0]);
                    break;
                
                case "homelandquestioncmds_create_super_market_question_panel":
                    CreateNormalPanel();
                    break;
                
                case "homelandquestioncmds_click_pop_to_question":
                    // Senders may omit the third argument, in which case showArrowImg falls back
                    // to its default of false; with three arguments the third is cast to bool.
                    if (args.Length == 2)
                    {
                        ClickPopToQuestion((int)args[0], (QuestionMachineType)args[1]);
                    }
                    else
                    {
                        ClickPopToQuestion((int)args[0], (QuestionMachineType)args[1], (bool)args[2]);
                    }
                    break;
            }
        }

        protected override void OnRegistered()
        {
            // Cached once on registration, and used by later methods without a null check.
            _homelandDayNightProxy = AppCore.Facade.GetProxy<HomelandDayNightProxy>("HomelandDayNightProxy");
        }

        
        private async void CreateNormalPanel()
        {
            var resRes = await AppCore.Res.LoadAsync<GameObject>("homeland.seg/prefab/question/questionpanel.prefab", Token);
            // The load is awaited, so the block may be removed meanwhile; checking Destroyed keeps
            // a late result from creating a panel on a dead block.
            if (resRes.IsLoaded && !Destroyed)
            {
                DestroyPanel();
                _panelObj = UnityEngine.Object.Instantiate(resRes.Result,AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer));
            }
        }

        /// <summary>
        /// Disposes the widget before destroying the object it lives on, and clears both references
        /// so a later create starts from nothing.
        /// </summary>
        private void DestroyPanel()
        {
            if (_panelObj != null)
            {
                _panelWidget?.Dispose();
                _panelWidget = null;
                UnityEngine.Object.Destroy(_panelObj);
                _panelObj = null;
            }
        }
        
        private async void CreatSpriteHousePanel(bool hasGetNew)
        {
            var resRes = await AppCore.Res.LoadAsync<GameObject>("homeland.seg/prefab/question/questionpanel.prefab", Token);
            if (resRes.IsLoaded && !Destroyed)
            {
                DestroyPanel();
                _panelObj = UnityEngine.Object.Instantiate(resRes.Result,AppCore.UI.GetLayerTransform(ViewLayer.WindowLayer));

                // Both branches reuse resRes, so the second load replaces the panel prefab result,
                // which has already been instantiated.
                if (hasGetNew)
                {
                    resRes = await AppCore.Res.LoadAsync<GameObject>("homelandspritehouse.seg/prefab/交互道具/气球机答题_换皮.prefab", Token);
                }
                else
                {
                    resRes = await AppCore.Res.LoadAsync<GameObject>("homelandspritehouse.seg/prefab/交互道具/气球机答题_正常.prefab", Token);
                }
                if (resRes.IsLoaded && !Destroyed)
                {
                    var go = UnityEngine.Object.Instantiate(resRes.Result, _panelObj.transform);
                    go.name = resRes.Result.name;
                    go.SetActive(false);
                    // The renderer must have at least three materials, since indices 1 and 2 are
                    // read.
                    var mats = go.transform.Find("汉字主版本-精灵之家-充气球机").GetComponent<MeshRenderer>().materials;
                    // new Material makes separate copies, so the widget can change these without
                    // touching the prefab's shared materials.
                    _balloonMachineMaterials = new[] { new Material(mats[1]), new Material(mats[2])};
                }
            }
        }

        protected override void OnRemoved()
        {
            DestroyPanel();
        }
        
        /// <summary>
        /// Contains no await, so it runs to the end synchronously and _panelWidget is already set
        /// when ClickPopToQuestion uses it on the next line. Any machine type not listed falls
        /// through to the base HlQuestionPanelWidget.
        /// </summary>
        private async void InitQuestion(QuestionMachineType type)
        {
            if (_panelWidget != null)
            {
                _panelWidget.Dispose();
            }
            Log.Info($"{type}:开始初始化题目");
            switch (type)
            {
                case QuestionMachineType.BalloonMachine:
                    var widget = AddWidget<HlHouseBalloonQuestionPanelWidget>(_panelObj.transform);
                    widget.SetChangeMats(_balloonMachineMaterials);
                    _panelWidget = widget;
                    break;
                
                case QuestionMachineType.KiteMachine:
                    _panelWidget = AddWidget<HlParkKiteQuestionPanelWidget>(_panelObj.transform);
                    break;
                case QuestionMachineType.Television:
                    _panelWidget = AddWidget<HlHouseTelevisionQuestionPanelWidget>(_panelObj.transform);
                    break;
                case QuestionMachineType.Bubble:
                    _panelWidget = AddWidget<HlHouseBubbleQuestionPanelWidget>(_panelObj.transform);
                    break;
                case QuestionMachineType.WheelBarrow:
                    _panelWidget = AddWidget<HlSuperMarketWheelBarrowQuestionPanelWidget>(_panelObj.transform);
                    break;
                
                default:
                    _panelWidget = AddWidget<HlQuestionPanelWidget>(_panelObj.transform);
                    break;
            }
            
            // Every branch leaves a widget in _panelWidget, so this call always has a target; the
            // two callbacks route answers and closing back into this block.
            _panelWidget.InitPanel(CompleteQuestionCallback,CloseButtonCallback,type);
            Log.Info("初始化题目完成",Color.green);
        }

        /// <summary>
        /// Order matters: the widget is built, pointed at the chosen question, colored and
        /// activated, and only then ShowQuestion brings it to the front and fades it in.
        /// </summary>
        private void ClickPopToQuestion(int index,QuestionMachineType type, bool showArrowImg = false)
        {
            // Marks the scene as showing another view; the close and success paths undo this
            // through ShowOtherFalseCheckIsNight.
            _homelandDayNightProxy.isShowOther = true;
            InitQuestion(type);
            _panelWidget.ClickPopToQuestion(index);
            
            AppCore.Facade.SendNotification("appcmd_hide_back");
            _panelWidget.SetPanelHideColor();
            _panelWidget.gameObject.SetActive(true);
            _panelWidget.UpdateUiAdapt();
            ShowQuestion(showArrowImg);
        }
        
        private async void ShowQuestion(bool showArrowImg)
        {
            _panelWidget.transform.SetAsLastSibling();
            // Resets per showing, so the success branch in CompleteQuestionCallback runs once for
            // each opened question.
            _successCount = 0;
            _panelWidget.SetPanelShowColor();
            // Cancellation is swallowed rather than thrown, so the notices below are still sent if
            // the showing is cancelled.
            await _panelWidget.ShowQuestion(showArrowImg).SuppressCancellationThrow();
        
            // All three hide notices are sent whichever area opened the panel.
            AppCore.Facade.SendNotification("homelandcmds_hide_click_mask");
            AppCore.Facade.SendNotification("homelandparkcmds_hide_click_mask");
            AppCore.Facade.SendNotification("homelandsupermarketcmds_hide_click_mask");
        }
        
        /// <summary>
        /// A correct answer hides the panel each time, but the settlement step runs only when the
        /// count first reaches 1. A wrong answer only logs and leaves the panel open for another
        /// try.
        /// </summary>
        private void CompleteQuestionCallback(bool isSuccess, QuestionMachineType type)
        {
            if (isSuccess)
            {
                _successCount++;
                _panelWidget.SuccessHide();
                if (_successCount==1)
                {
                    Log.Info("答对了 展示表现咯");
                    SuccessSettlementEndCallback();
                }
            }
            else
            {
                Log.Info("答错了 继续下一题");
            }
        }

        /// <summary>
        /// Restores the day/night state, closes the pictogram window, then lets the widget run its
        /// own close handling.
        /// </summary>
        private void CloseButtonCallback(QuestionMachineType type)
        {
            _homelandDayNightProxy.ShowOtherFalseCheckIsNight();
            
            AppCore.UI.Close(Hotfix.ChineseCharacter.Main.UIs.WndPictogram);
            _panelWidget.CloseButtonCallBack();
        }
        
        private void SuccessSettlementEndCallback()
        {
            // The state is restored when there is no HlHouseProxy, or when it exists and
            // isFirstInGuide is false; while the guide is running the flag is left set.
            if (AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy")==null)
            {
                _homelandDayNightProxy.ShowOtherFalseCheckIsNight();
            }
            else if (!AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").isFirstInGuide)
            {
                _homelandDayNightProxy.ShowOtherFalseCheckIsNight();
            }
            // Runs in all cases, after the optional state restore.
            _panelWidget.SuccessSettlementEndCallback();
        }
    }
}
