/*
 * Mediator for the train main page. It waits until a fixed list of eight page images has been
 * reported through MAIN_PAGE_LOAD_FINISH notices, then announces SHOW_PAGE_FINISH for
 * PageType.主界面. After that it either sends START_GAME or opens the 练习库 page, depending on whether
 * TrainingProxy.trainExerciseRoom is null. OnInitData has to run before OnInitWidget, OnRegistered
 * and the TV helpers, because all of them read _moduleProxy. On TV, the self-part widget is built
 * from a separately loaded prefab. The exercise and self-part buttons are then added to the
 * default remote-control manifest when the main page finishes showing, and removed when it is
 * hidden or disposed.
 */
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.TrainModule
{
    public class UI_Frm_TrainMainPageMediator : ViewMediator
    {
        public const string NAME = nameof(UI_Frm_TrainMainPageMediator);
        /// <summary>
        /// Set with an `as` cast, so it is null if the component is not a UI_Frm_TrainMainPageView;
        /// every later member access would then throw.
        /// </summary>
        private readonly UI_Frm_TrainMainPageView _view;

        /// <summary>
        /// On TV this stays null until LoadTVSelfUI completes. BindTVButton and UnBindTVButton use
        /// that null check to choose between the one-button and two-button manifest calls.
        /// </summary>
        private TrainSelfPartWidget _selfPart;
        private AREntranceWidget _arEntranceWidget;
        private TrainModuleProxy _moduleProxy;
        
        /// <summary>
        /// Asset paths not yet reported as loaded; OnLoadFinish only proceeds once this is empty.
        /// </summary>
        private List<string> _loadAsset;
        /// <summary>
        /// Set once every path is reported. After that, further load notices are ignored, and
        /// OnShowed re-announces the page instead of re-checking the list.
        /// </summary>
        private bool _isLoadFinshed;
        
        public UI_Frm_TrainMainPageMediator(object viewComponent) : base(UI_Frm_TrainMainPageMediator.NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_TrainMainPageView;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                TrainModuleCmds.MAIN_PAGE_LOAD_FINISH,
                TrainModuleCmds.SHOW_PAGE_FINISH,
                TrainModuleCmds.HIDE_PAGE,
            };
        }

        /// <summary>
        /// Only the load notice is handled directly; every notice, including that one, is also
        /// passed on to the TV handler.
        /// </summary>
        public override void HandleNotices(string name, object[] args)
        {
            if (name == TrainModuleCmds.MAIN_PAGE_LOAD_FINISH)
            {
                if (_isLoadFinshed)
                    return;
                // args[0] must be a string path or the cast throws. Unknown or repeated paths
                // leave the list unchanged but still trigger a completion check. For example, with
                // seven of eight paths reported, Count is 1 and nothing happens; the eighth brings
                // it to 0.
                string asset = (string)args[0];
                if (_loadAsset.Contains(asset))
                {
                    _loadAsset.Remove(asset);
                }
                OnLoadFinish();
            }
            HandleNoticesOnTV(name, args);
        }

        public override void OnInitData()
        {
            // Resets both the pending list and the finished flag, so the page starts over on each
            // data init.
            InitLoadAsset();
            _moduleProxy = AppCore.Facade.GetProxy<TrainModuleProxy>(TrainModuleProxy.NAME);
        }

        /// <summary>
        /// On TV the view's own SelfPart object is hidden, and the widget is created later by the
        /// async prefab load. Elsewhere the existing SelfPart is wrapped right away.
        /// </summary>
        public override void OnInitWidget()
        {
            if (_moduleProxy.isTV)
            {
                ChangeSelfPart();
            }
            else
            {
                this._selfPart = this.AddWidget<TrainSelfPartWidget>(this._view.SelfPart.transform);
            }
            
            this._arEntranceWidget = this.AddWidget<AREntranceWidget>(this._view.AREntrance.transform);
        }

        protected override void OnRegistered()
        {
            RegisterBlock<TrainStageMenuBlock>(this._view);
            RegisterBlock<TrainStageDownloadBlock>(this._view);
            this._view.Exrecise_Button.onClick.AddListener(OnClickExerciseButton);

            // Both AR callbacks are gated by CanClick before they reach the widget.
            this._arEntranceWidget.ShowEntry(OnClickArCardButton, OnEnterArCardButton,ArEntryType.汉字复习);
        }

        protected override void OnRemoved()
        {
            this._view.Exrecise_Button.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// If loading already finished, this re-sends SHOW_PAGE_FINISH, which on TV rebinds the
        /// remote buttons through HandleNoticesOnTV. Otherwise it re-checks completion, which also
        /// covers the case where every path was reported before the page was shown.
        /// </summary>
        public override void OnShowed()
        {
            if (_isLoadFinshed)
            {
                SendNotification(TrainModuleCmds.SHOW_PAGE_FINISH, TrainModuleProxy.PageType.主界面, _view.transform);
            }
            else
            {
                OnLoadFinish();
            }
            
            // Adapts the safe-area container that holds the exercise button, found on that
            // button's parent.
            SendNotification(ScreenAdaptiveCmds.ADAPT_UI, _view.Exrecise_Button.transform.parent.GetComponent<SafeAreaAdaptiveContainer>());
        }

        private void InitLoadAsset()
        {
            _isLoadFinshed = false;
            // Each entry must equal the string sent with MAIN_PAGE_LOAD_FINISH, because
            // List.Contains on strings compares them exactly.
            _loadAsset = new List<string>()
            {
                "trainmodule.seg/ui/mainpage/极速飞车.png",
                "trainmodule.seg/ui/mainpage/冰淇淋.png",
                "trainmodule.seg/ui/mainpage/海底抓鱼.png",
                "trainmodule.seg/ui/mainpage/射击.png",
                "trainmodule.seg/ui/mainpage/打地鼠.png",
                "trainmodule.seg/ui/mainpage/找食物.png",
                "trainmodule.seg/ui/mainpage/烤串.png",
                "trainmodule.seg/ui/mainpage/钓鱼.png"
            };
        }

        /// <summary>
        /// Does nothing while any path is still pending.
        /// </summary>
        private void OnLoadFinish()
        {
            if (_loadAsset.Count == 0)
            {
                _isLoadFinshed = true;
                SendNotification(TrainModuleCmds.SHOW_PAGE_FINISH, TrainModuleProxy.PageType.主界面, _view.transform);

                var proxy = AppCore.Facade.GetProxy<TrainingProxy>(TrainingProxy.NAME);
                // With no exercise room the game starts. Otherwise, on TV the cursor is hidden and
                // set to Follow lock before the 练习库 page is shown.
                if (proxy.trainExerciseRoom == null)
                {
                    SendNotification(TrainModuleCmds.START_GAME);
                }
                else
                {
                    if (_moduleProxy.isTV)
                    {
                        RemoteControlManager.IsShowCursor = false;
                        SendNotification(TVRemoteControllerCmds.SET_CURSOR_LOCK_CONFIG,TVRemoteProxy.DefaultManifestName,CursorLockConfig.Follow);
                    }
                    SendNotification(TrainModuleCmds.SHOW_PAGE, TrainModuleProxy.PageType.练习库);
                }
            }
        }

        void OnClickExerciseButton()
        {
            if (!this._moduleProxy.CanClick())
                return;
            
            if (this._moduleProxy.isTV)
            {
                RemoteControlManager.IsShowCursor = false;
            }
            // The voice clip is started without awaiting it, so the page switch below follows
            // immediately.
            Audio.Voice.PlayAsync("trainmodule.seg/audio/voice/vfx09001.ogg", Token);
            SendNotification(TrainModuleCmds.SHOW_PAGE, TrainModuleProxy.PageType.练习库);
            //上报数数
            AppCore.Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME).SendReviewModuleEntry(SharjahEventProxy.ReviewEnter.练习库);
        }

        void OnClickArCardButton()
        {
            if (!this._moduleProxy.CanClick())
                return;

            _arEntranceWidget.OnClickAction();
        }

        void OnEnterArCardButton()
        {
            if (!this._moduleProxy.CanClick())
                return;

            _arEntranceWidget.EnterArCardAction();
        }

        public override void OnPrepareDispose()
        {
            base.OnPrepareDispose();
            UnBindTVButton();
        }

        private void HandleNoticesOnTV(string name, object[] args)
        {
            // Only TV builds react, and only to notices whose args[0], cast to PageType, is 主界面.
            if (!_moduleProxy.isTV) return;

            if (name == TrainModuleCmds.SHOW_PAGE_FINISH)
            {
                if ((TrainModuleProxy.PageType)args[0] != TrainModuleProxy.PageType.主界面) return;
                BindTVButton();
            }
            else if (name == TrainModuleCmds.HIDE_PAGE)
            {
                if ((TrainModuleProxy.PageType)args[0] != TrainModuleProxy.PageType.主界面) return;
                UnBindTVButton();
            }
        }
        
        private void ChangeSelfPart()
        {
            _view.SelfPart.SetActive(false);
            LoadTVSelfUI();
        }
        
        /// <summary>
        /// Each 200 ms wait suppresses cancellation, so a cancelled token falls through to the
        /// Destroyed check instead of throwing. That check stops the method from touching a
        /// torn-down view.
        /// </summary>
        private async void BindTVButton()
        {
            if (!_moduleProxy.isTV) return;
            RemoteControlManager.IsShowCursor = false;
            
            await UniTask.Delay(200, cancellationToken: Token).SuppressCancellationThrow();
            if (Destroyed) return;

            // If the self-part prefab has not loaded yet, only the exercise button is added;
            // LoadTVSelfUI adds the self part itself once it arrives.
            if (_selfPart == null)
            {
                SendNotification(TVRemoteControllerCmds.ADD_BUTTON, TVRemoteProxy.DefaultManifestName,0,_view.Exrecise_Button.gameObject);
            }
            else
            {
                SendNotification(TVRemoteControllerCmds.ADD_BUTTONS, TVRemoteProxy.DefaultManifestName, 0,
                    new GameObject[]
                    {
                        _view.Exrecise_Button.gameObject, _selfPart.gameObject
                    });
            }
            SendNotification(TVRemoteControllerCmds.SET_NAVIGATION_MODE,TVRemoteProxy.DefaultManifestName, 0, RemoteControlNavigation.Mode.Horizontal);
            
            await UniTask.Delay(200, cancellationToken: Token).SuppressCancellationThrow();
            if (Destroyed) return;

            // For lesson id 1 or lower, the exercise button becomes the default remote selection.
            if (AppCore.Facade.GetProxy<StorageCommonDataProxy>(StorageCommonDataProxy.NAME).CurrentLessonId <= 1)
            {
                ChineseCharacterUtility.SetTVDefault(TVRemoteProxy.DefaultManifestName,_view.Exrecise_Button.gameObject);
            }
        }
        
        /// <summary>
        /// Removes exactly the objects that BindTVButton added for the current state of _selfPart.
        /// </summary>
        private void UnBindTVButton()
        {
            if (!_moduleProxy.isTV) return;
            if (_selfPart == null)
            {
                SendNotification(TVRemoteControllerCmds.REMOVE_BUTTON,TVRemoteProxy.DefaultManifestName,0,_view.Exrecise_Button.gameObject);
                return;
            }
            SendNotification(TVRemoteControllerCmds.REMOVE_BUTTONS,TVRemoteProxy.DefaultManifestName,0,
                new GameObject[]
                {
                    _view.Exrecise_Button.gameObject,_selfPart.gameObject
                });
        }

        private async void LoadTVSelfUI()
        { 
            // Returns without creating anything if the mediator was destroyed during the load or
            // the load returned null.
            var res = await AppCore.Res.LoadAsync<GameObject>("trainmodule.seg/prefab/selfbutton.prefab", Token);
            if (Destroyed || res == null) return;
            // Parented next to the exercise button, under the same safe-area container, then
            // placed at a fixed anchored position.
            var obj = UnityEngine.Object.Instantiate(res.Result, _view.Exrecise_Button.transform.parent);
            var rect = obj.GetComponent<RectTransform>();
            rect.anchoredPosition3D = new Vector3(-312, -127, 0);
            _selfPart = this.AddWidget<TrainSelfPartWidget>(obj.transform);
            // Registered in group 0 of the default manifest, the same group BindTVButton uses for
            // the exercise button.
            SendNotification(TVRemoteControllerCmds.ADD_BUTTON,TVRemoteProxy.DefaultManifestName,0,_selfPart.gameObject);
        }
    }
}
