/*
 * Routes global notifications about failed resource loads, parent-center requests and shared
 * segment downloads. This block creates the GlobalEventProxy in RegisterProxies. It forwards
 * download finish, cancel and verification notices to that proxy, which fires its stored
 * callbacks. Load failures are ignored until the start-game notice sets _isStartGame. After that,
 * the failing segment or the default cache is deleted, and the player is either sent back at once
 * or shown a tip whose button sends the clear-segment-back notice. Parent-center requests store
 * their arguments and open either through verification or directly, depending on which notice
 * arrived.
 */
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter
{
    public class GlobalEventHandleBlock : BlockMediator
    {
        public const string NAME = "GlobalEventHandleBlock";

        /// <summary>
        /// Created by this block in RegisterProxies rather than looked up from the facade.
        /// </summary>
        GlobalEventProxy _globalEventProxy;

        ConfigProxy _configProxy;
        AssetUtilityProxy _assetUtilityProxy;
        /// <summary>
        /// Always called with ?., so if this proxy is missing only the map-state reports are
        /// skipped.
        /// </summary>
        SharjahEventProxy _sharjahEventProxy;
        /// <summary>
        /// Only the start-game notice sets this, and nothing in this class clears it, so load
        /// failures before game start are dropped.
        /// </summary>
        bool _isStartGame;
        /// <summary>
        /// Number of load-failure tips shown so far. Tips appear while the count is 0 to 3, so at
        /// most four are shown.
        /// </summary>
        int _tipCount;
        /// <summary>
        /// Arguments of the latest parent-center request, kept for OpenParentCenter.
        /// </summary>
        object[] _parentCenterArgs;
        /// <summary>
        /// Set by whichever parent-center notice arrived last, and read by OpenParentCenter.
        /// </summary>
        bool _isNeedVerOpenParentCenter;
        string[] _globalSegments;

        public GlobalEventHandleBlock() : base(NAME, null)
        {

        }

        public override List<IProxy> RegisterProxies()
        {
            _globalEventProxy = new GlobalEventProxy();
            return new List<IProxy> { _globalEventProxy };
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return new List<string>
            {
                "nativeloginmanagercmds_start_game",
                "appcmd_res_load_fail",
                "globaleventhandlecmds_clear_segment_back",
                "globaleventhandlecmds_open_parent_center",
                "globaleventhandlecmds_open_parent_center_not_ver",

                "globaleventhandlecmds_global_download_segment_check",
                "globaleventhandlecmds_global_download_segment_finish",
                "globaleventhandlecmds_global_download_segment_cancel",
                "globaleventhandlecmds_global_download_verification",
            };
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "nativeloginmanagercmds_start_game":
                    _isStartGame = true;
                    break;
                case "appcmd_res_load_fail":
                    // args[0] is the name of the failing resource and args[1] says whether it is a
                    // segment.
                    if (_isStartGame) LoadSegFail(args[0].ToString(), (bool)args[1]);
                    break;
                case "globaleventhandlecmds_clear_segment_back":
                    ClearSegmentBack();
                    break;
                case "globaleventhandlecmds_open_parent_center":
                    _isNeedVerOpenParentCenter = true;
                    CheckOpenParentCenter(args);
                    break;
                case "globaleventhandlecmds_open_parent_center_not_ver":
                    _isNeedVerOpenParentCenter = false;
                    CheckOpenParentCenter(args);
                    break;
                case "globaleventhandlecmds_global_download_segment_check":
                    CheckDownloadSegment(args);
                    break;
                case "globaleventhandlecmds_global_download_segment_finish":
                    try
                    {
                       // A missing argument counts as success. A first argument that is not an
                       // Exception also becomes null through as. If DownloadFinish itself throws,
                       // the error is logged and DownloadFinish runs again with a generic failure.
                       if (args == null || args.Length == 0)
                       {
                           DownloadFinish(null);
                       }
                       else
                       {
                           DownloadFinish(args[0] as Exception);
                       }
                    }
                    catch (Exception e)
                    {
                        XPI.Log.Exception(e);
                        DownloadFinish(new Exception("下载完成解析失败"));
                    }
                    break;
                case "globaleventhandlecmds_global_download_segment_cancel":
                    DownloadCancel();
                    break;
                case "globaleventhandlecmds_global_download_verification":
                    NetflowVerifySuccess();
                    break;
            }
        }

        protected override void OnRegistered()
        {
            _configProxy = AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy");
            _assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
        }

        protected override void OnRemoved()
        {

        }

        void LoadSegFail(string seg, bool isSeg)
        {
            XPI.Log.Info($"片段加载失败，自动删除：{seg} - {isSeg}");
            // A non-segment failure whose name starts with unittestingdriving is treated as the
            // whole unittestingdriving segment. That segment is then deleted instead of the
            // default cache.
            if (!isSeg && seg.StartsWith("unittestingdriving"))
            {
                seg = "unittestingdriving";
                isSeg = true;
                XPI.Log.Info($"片段分组加载失败，自动删除：{seg}");
            }
            _sharjahEventProxy?.SendMapState("自动删除片段-" + seg);
            if (isSeg)
            {
                _assetUtilityProxy.DeleteSegment(seg);
            }
            else
            {
                _assetUtilityProxy.DeleteDafultCache();
            }

            // A dynamicfont failure stops after the deletion, with no tip and no return.
            if (seg == "dynamicfont")
                return;

            // If loading is in progress on the loading scene, both asset and scene state are
            // force-cleared and the player is sent back immediately instead of seeing a tip.
            if (_assetUtilityProxy.CheckIsLoading() && _configProxy.GetActiveSceneName() == _configProxy.loadingSceneName)
            {
                _assetUtilityProxy.ForceClear();
                XPI.Scene.ForceClear();
                ClearSegmentBack();
                return;
            }
            if (_tipCount > 3)
            {
                return;
            }
            _tipCount++;
            // The tip's first element is the notice its button sends, so confirming it runs
            // ClearSegmentBack.
            AppCore.Facade.SendNotification("appcmd_show_message_tip", new object[] { "globaleventhandlecmds_clear_segment_back", "资源检测异常\r\n请返回，重新下载后进入", "", false, "立即返回", 52f, false, true });
        }

        void ClearSegmentBack()
        {
            GameProxy gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            // Returns to the welcome scene and resets hasEnterWelcome when the player is on the
            // map, on Welcome, or has never entered the map. Otherwise the map is reopened.
            if (_configProxy.IsMapScene() || _configProxy.GetActiveSceneName() == "Welcome" ||  !gameProxy.hasEnterMap)
            {
                _sharjahEventProxy?.SendMapState("自动删除片段-自动返回-欢迎界面");
                AppCore.Facade.GetProxy<StroageKeyProxy>("StroageKeyProxy").hasEnterWelcome = false;
                _assetUtilityProxy.LoadDefaultScene("welcome/welcome.unity");
            }
            else
            {
                _sharjahEventProxy?.SendMapState("自动删除片段-自动返回-地图");
                SendNotification("appcmd_open_map");
            }
        }

        void CheckOpenParentCenter(object[] args)
        {
            _parentCenterArgs = args;
            OpenParentCenter();
        }

        void OpenParentCenter()
        {
            if (_isNeedVerOpenParentCenter)
            {
                // The verification window receives the target notice name and the stored
                // arguments. In the branch below, with no verification, the arguments are wrapped
                // in a one-element array.
                SendNotification("appcmd_open_verification", "appcmd_open_parent_center", _parentCenterArgs);
                return;
            }
            SendNotification("appcmd_open_parent_center", new object[] { _parentCenterArgs });
        }

        void CheckDownloadSegment(object[] args)
        {
            // An empty or missing segment list finishes at once as a success, so the caller's
            // callbacks still fire.
            if (args == null || args.Length == 0)
            {
                DownloadFinish(null);
                return;
            }
            // as yields null when args is not actually a string[], and the download view then
            // receives that null.
            _globalSegments = args as string[];

            AppCore.UI.Show(Hotfix.ChineseCharacter.Main.UIs.WndDownloadView, new object[] { _globalSegments });
        }


        void DownloadFinish(Exception ex)
        {
            // Each of these forwarders hands the outcome to GlobalEventProxy, which owns the
            // pending callbacks.
            _globalEventProxy.DownloadSuccess(ex);
        }

        void DownloadCancel()
        {
            _globalEventProxy.DownloadCancel();
        }

        void NetflowVerifySuccess()
        {
            _globalEventProxy.NetflowVerifySucess();
        }
    }
}
