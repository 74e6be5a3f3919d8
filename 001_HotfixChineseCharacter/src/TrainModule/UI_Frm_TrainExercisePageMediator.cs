/*
 * Shows the exercise library page once its UI assets have loaded. OnInitData lists the expected
 * asset names, and OnRegistered hides the view and registers its content, top bar and download
 * blocks. Each EXERCISE_PAGE_LOAD_FINISH notice removes one name, and when the list is empty
 * OnLoadFinish activates the view, sends START_GAME if a training room existed at registration,
 * and announces SHOW_PAGE_FINISH as PageType.练习库. The settings button sends a verification notice
 * and loads the settings window. On TV, SHOW_PAGE_FINISH and HIDE_PAGE for 练习库 bind and unbind the
 * settings button with the remote controller.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using Hotfix.ChineseCharacter.Main;
using Babybus.Evo.RemoteControl;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.TrainModule
{
	public class UI_Frm_TrainExercisePageMediator : ViewMediator
	{
		public new const string NAME = "UI_Frm_TrainExercisePageMediator";
        private readonly UI_Frm_TrainExercisePageView _view;

		#region 私有
		/// <summary>
        /// 加载资源
        /// </summary>
		private List<string> _loadAsset;

        /// <summary>
        /// 加载是否完成
        /// </summary>
        private bool _isLoadFinshed;

        /// <summary>
        /// 是否开始游戏
        /// </summary>
        private bool _isSendStartGame;

        private TrainModuleProxy _moduleProxy;
		#endregion

		public UI_Frm_TrainExercisePageMediator(object viewComponent) : base(NAME, viewComponent)
		{
			_view = viewComponent as UI_Frm_TrainExercisePageView;
		}

		public override List<string> ListenNotices()
		{
			var list = new List<string>();
            list.Add(TrainModuleCmds.EXERCISE_PAGE_LOAD_FINISH);
            list.Add(TrainModuleCmds.SHOW_PAGE_FINISH);
            list.Add(TrainModuleCmds.HIDE_PAGE);

            return list;
		}

		public override void HandleNotices(string name, object[] args)
		{
			if (name == TrainModuleCmds.EXERCISE_PAGE_LOAD_FINISH)       //ui加载通知
            {
                // Removes one matching occurrence. An unknown name changes nothing but still
                // triggers the emptiness check.
                if (!_isLoadFinshed)
                {
                    string asset = (string)args[0];
                    if (_loadAsset.Contains(asset)) _loadAsset.Remove(asset);
                    OnLoadFinish();
                }
            }

            // Every notice is passed on, and only show and hide affect the TV path. Because this
            // mediator listens to SHOW_PAGE_FINISH, the notices it sends itself reach this path
            // too.
            HandleNoticesOnTV(name, args);
		}

		public override void OnInitData()
        {
            _isLoadFinshed = false;
            _loadAsset = new List<string>();
            _loadAsset.AddRange(R.Main.TrainModule.trainmodule_seg.ui.exercisepageload.all);
            _loadAsset.AddRange(R.Main.TrainModule.trainmodule_seg.ui.itemicon.all);
            _moduleProxy = AppCore.Facade.GetProxy<TrainModuleProxy>(TrainModuleProxy.NAME);

		}

		public override void OnInitWidget()
        {
        }

		protected override void OnRegistered()
        {
            // Stays hidden until OnLoadFinish finds every expected asset loaded.
            _view.gameObject.SetActive(false);
            if (AppCore.Facade.GetProxy<TrainingProxy>(TrainingProxy.NAME).trainExerciseRoom != null)
            {
                _isSendStartGame = true;
            }
            RegisterBlock<TrainExContentBlock>(_view);
            RegisterBlock<TrainExTopBarBlock>(_view);
            RegisterBlock<TrainExDownloadBlock>(_view);
            _view.Setting_Button.onClick.AddListener(OnClickSettingButton);
		}

		protected override void OnRemoved()
        {
            _view.Setting_Button.onClick.RemoveAllListeners();
		}

		public override void OnShowed()
        {
            if(_isLoadFinshed)
            {
                SendNotification(TrainModuleCmds.SHOW_PAGE_FINISH,TrainModuleProxy.PageType.练习库,_view.transform);
            }
            else
            { //冷启动
                // Cold start: this does nothing unless all assets have already arrived.
                OnLoadFinish();
            }
            // Sends the safe-area container holding the settings button for screen adaptation.
            SendNotification("screenadaptivecmds_adapt_ui", _view.Setting_Button.transform.parent.GetComponent<SafeAreaAdaptiveContainer>());
        }

        private void OnLoadFinish()
        {
            // For example, with three names listed, the first two notices leave the view hidden
            // and the third empties the list and shows it.
            if(_loadAsset.Count == 0)
            {
                _isLoadFinshed = true;
                if(!_view.gameObject.activeSelf)
                {
                    _view.gameObject.SetActive(true);
                }
                if(_isSendStartGame)
                {
                    _isSendStartGame = false;
                    SendNotification(TrainModuleCmds.START_GAME);
                }
                SendNotification(TrainModuleCmds.SHOW_PAGE_FINISH,TrainModuleProxy.PageType.练习库,_view.transform);
            }
        }

        private void OnClickSettingButton()
        {
            // Clicks are dropped when the module proxy refuses them.
            if (!AppCore.Facade.GetProxy<TrainModuleProxy>(TrainModuleProxy.NAME).CanClick())
            {
                return;
            }
            AppCore.Facade.SendNotification("appcmd_open_verification", new object[] { TrainModuleCmds.SHOW_SETTING_PANEL });
            LoadSettingUI();
        }

        async void LoadSettingUI()
        {
            // Skips opening when the settings window already exists. SuppressCancellationThrow
            // returns cancellation as a result instead of throwing, so a cancelled load ends
            // quietly.
            if (!AppCore.UI.Exists(Main.UIs.WndTrainSettingWindow))
                await AppCore.UI.ShowAsync(Main.UIs.WndTrainSettingWindow).SuppressCancellationThrow();

        }
        public override void OnPrepareDispose()
        {
            base.OnPrepareDispose();
            // Removes the TV remote binding before disposal.
            UnBindTVButton();
        }

        private void HandleNoticesOnTV(string name, object[] args)
        {
            if (!_moduleProxy.isTV) return;
            // For these two notices, args[0] must be a PageType.
            if (name == TrainModuleCmds.SHOW_PAGE_FINISH && (TrainModuleProxy.PageType)args[0] == TrainModuleProxy.PageType.练习库)
            {
                BindTVButton();
            }
            else if (name == TrainModuleCmds.HIDE_PAGE && (TrainModuleProxy.PageType)args[0] == TrainModuleProxy.PageType.练习库)
            {
                UnBindTVButton();
            }
        }
        private void BindTVButton()
        {
            if (!_moduleProxy.isTV) return;
            // Registers the settings button under the Exercise UI type and sets navigation mode to
            // Begin.
            SendNotification(TVRemoteControllerCmds.ADD_BUTTON, new object[] { TVRemoteProxy.DefaultManifestName, (int)TrainModuleProxy.UIType.Exercise, _view.Setting_Button.gameObject });
            SendNotification(TVRemoteControllerCmds.SET_NAVIGATION_MODE, new object[] { TVRemoteProxy.DefaultManifestName, (int)TrainModuleProxy.UIType.Exercise, RemoteControlNavigation.Mode.Begin});
        }
        private void UnBindTVButton()
        {
            if (!_moduleProxy.isTV) return;
            SendNotification(TVRemoteControllerCmds.REMOVE_BUTTON, new object[] { TVRemoteProxy.DefaultManifestName, (int)TrainModuleProxy.UIType.Exercise, _view.Setting_Button.gameObject });
        }
    }
}
