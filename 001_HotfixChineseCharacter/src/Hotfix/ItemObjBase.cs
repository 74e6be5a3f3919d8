/*
 * Abstract base for a panel tile that downloads one subpackage, shows its progress and enters it.
 * Subclasses supply widgets, keys and the finish effect through abstract hooks that the base
 * fetches lazily and caches. Init must run first: it sets PanelItemID, reads ViewName and
 * DownloadKey, then refreshes the text, the badges and the canvas sorting layers. A click plays a
 * scale animation, then OnSuccessClick either starts a download through SubpackageDownloadProxy or
 * asks the facade to play a voice and enter. The download callbacks drive the progress fill, the
 * finished badge and auto-entry, and GameStateProxy.WillEnterSubpackage stops clicks and
 * auto-entry once entry is under way.
 */
using System.Threading.Tasks;
using App.Main;
using Babybus.Evo.Product;
using Babybus.Evo.Product.Analytics;
using Babybus.Evo.SubAppSys;
using Hotfix.Table;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix
{
    public abstract class ItemObjBase : BaseWidget
    {
        private Image _progressImage;

        /// <summary>
        /// 从未下载过就去下载，下载过之后显示完成下载状态，此时点击会进入包
        /// </summary>
        private GameObject _finishDownloadGo;

        private Image _iconImage;

        /// <summary>
        /// 完成下载时候的特效
        /// </summary>
        private GameObject _finishDownloadEffect;

        public abstract GameDataProxy.PanelType PanelType { get; }
        public abstract ItemSize ItemSize { get; }
        public string PanelItemID { get; private set; }
        public string ViewName { get; private set; }
        public string DownloadKey { get; private set; }

        private Image ProgressImage
        {
            get
            {
                // The lazy caches compare with Unity's overloaded ==, so a destroyed widget counts
                // as null and is fetched again from the subclass hook.
                if (_progressImage == null)
                {
                    _progressImage = GetProgressImage();
                }

                return _progressImage;
            }
        }

        private GameObject FinishDownloadGo
        {
            get
            {
                if (_finishDownloadGo == null)
                {
                    _finishDownloadGo = GetFinishDownloadGo();
                }

                return _finishDownloadGo;
            }
        }

        public Image IconImage
        {
            get
            {
                if (_iconImage == null)
                    _iconImage = GetIconImage();
                return _iconImage;
            }
        }

        public GameObject FinishDownloadEffect
        {
            get
            {
                // Created on first access by instantiating the subclass prefab under the icon's
                // transform; later reads reuse that instance unless it has been destroyed.
                if (_finishDownloadEffect == null)
                {
                    GameObject prefab = LoadFinishDownloadEffectPrefab();
                    _finishDownloadEffect = Object.Instantiate(prefab, IconImage.transform);
                }

                return _finishDownloadEffect;
            }
        }

        protected abstract string GetViewName();
        protected abstract string GetDownloadKey();
        protected abstract string GetNameVoiceKey();
        protected abstract void UpdateText(string viewName);
        protected abstract void UpdateNewGoState();
        protected abstract Image GetProgressImage();

        /// <summary>
        /// 从未下载过就去下载，下载过之后显示完成下载状态，此时点击会进入包
        /// </summary>
        protected abstract GameObject GetFinishDownloadGo();

        protected abstract Image GetIconImage();

        /// <summary>
        /// 加载完成下载的特效prefab
        /// </summary>
        protected abstract GameObject LoadFinishDownloadEffectPrefab();

        private GameStateProxy _gameStateProxy;
        private GameConfigProxy _gameConfigProxy;
        private StoryConfigProxy _storyConfigProxy;

        protected GameStateProxy GameStateProxy
        {
            get
            {
                // Proxies are fetched from the facade on first use and cached; MainSceneMediator
                // registers all three.
                if (_gameStateProxy == null)
                {
                    _gameStateProxy = AppCore.Facade.GetProxy<GameStateProxy>(GameStateProxy.NAME);
                }

                return _gameStateProxy;
            }
        }

        protected GameConfigProxy GameConfigProxy
        {
            get
            {
                if (_gameConfigProxy == null)
                {
                    _gameConfigProxy = AppCore.Facade.GetProxy<GameConfigProxy>(GameConfigProxy.NAME);
                }

                return _gameConfigProxy;
            }
        }

        protected StoryConfigProxy StoryConfigProxy
        {
            get
            {
                if (_storyConfigProxy == null)
                {
                    _storyConfigProxy = AppCore.Facade.GetProxy<StoryConfigProxy>(StoryConfigProxy.NAME);
                }

                return _storyConfigProxy;
            }
        }

        public void Init(string panelItemID)
        {
            // PanelItemID is set before the hooks run, because each subclass hook looks up its
            // config by that ID.
            PanelItemID = panelItemID;
            ViewName = GetViewName();
            DownloadKey = GetDownloadKey();
            Debug.LogWarning(PanelItemID + "创建时更新下载状态");
            // UpdateDownloadedState is async void, so the downloaded badge may appear after Init
            // has returned.
            UpdateView();
            UpdateSortingLayer();
        }

        /// <summary>
        /// Cleared by OnClick and set again in OnSuccessClick, so a second click is ignored in
        /// between.
        /// </summary>
        private bool _couldClick = true;

        public void OnClick()
        {
            if (!_couldClick)
                return;

            // The permission request is sent only while the TempData flag is unset, that is, on
            // the first click that sees it unset.
            if (!TempData.GetBool("hasCalledRequestPermissions"))
            {
                TempData.SetBool("hasCalledRequestPermissions", true);
                OpenProtocol.Invoke("base/requestPermissions");
            }

            _couldClick = false;
            // Needs the tile to have at least one child; PlayScale gets a click-sound callback and
            // OnSuccessClick.
            gameObject.transform.GetChild(0).PlayScale(() =>
            {
                Audio.GetSoundChannel().Play("main/audio/sound/sfxbbbs00001.ogg");
            }, OnSuccessClick);
        }

        private async void OnSuccessClick()
        {
            // Re-enabled first, so each early return below still leaves the tile clickable.
            _couldClick = true;

            if (GameStateProxy.WillEnterSubpackage)
            {
                Debug.LogError(PanelItemID + "操作无效，因为即将进入子包");
                return;
            }

            // An active progress image means a download is running: ShowProgress turns it on and
            // OnFinishDownload turns it off.
            if (ProgressImage.gameObject.activeSelf)
            {
                //正在下载则播放正在下载的提示音
                Audio.GetVoiceChannel().Play("main/audio/voice/vbbbs00133.mp3");
                return;
            }

            // An installed package that needs an update counts as not downloaded, so the click
            // starts an update download.
            if (!await IsDownloaded())
            {
                //开始下载
                TryDownload();
            }
            else
            {
                string subpackageVoiceKey = SubpackageVoiceKeyGetter.GetSubpackageVoiceKey(GetNameVoiceKey());
                // The finish window is hidden before the voice-and-enter notice;
                // PlayVoiceToSubpackageCmd then plays the voice and sends ToSubpackage when
                // playback completes.
                await AppCore.Facade.SendNotificationAsync(NoticeName.HideFinishDownloadWindow);
                await AppCore.Facade.SendNotificationAsync(NoticeName.PlayVoiceToSubpackage,
                    PanelItemID, subpackageVoiceKey);
            }

        }

        public async void UpdateDownloadedState()
        {
            // Only turns the badge on; ShowProgress and OnFinishDownload are what hide it.
            if (await IsDownloaded())
            {
                FinishDownloadGo.SetActive(true);
            }
        }

        public bool IsInScreen()
        {
            return gameObject.GetComponent<RectTransform>().IsUIInScreen(AppCore.UI.uiCamera);
        }

        private void TryDownload()
        {
            // The same event key goes to both Umeng and Aiolos, with the network label from
            // AnalyticsHelper and the item ID.
            Umeng.Event("QMW0052", AnalyticsHelper.GetReachableInfoString(), PanelItemID);
            Aiolos.Event("QMW0052",
                AnalyticsHelper.GetReachableInfoString(),
                PanelItemID);

            // 应该保证在下载 Bundle 的阶段进入过游戏
            if (!BundleSubAppData.HasData)
            {
                // Without bundle data no download starts; the failure event and voice are the same
                // as when offline.
                Umeng.Event("QMW0055",
                    AnalyticsHelper.GetReachableInfoString(),
                    PanelItemID);
                Aiolos.Event("QMW0055",
                        AnalyticsHelper.GetReachableInfoString(),
                        PanelItemID);
                Audio.GetVoiceChannel().Play("main/audio/voice/vbbbs00130.mp3");
                return;
            }
            
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                // ShowProgress and OnFinishDownload are passed as the progress and completion
                // callbacks.
                AppCore.Facade.GetProxy<SubpackageDownloadProxy>(SubpackageDownloadProxy.NAME)
                    .Download(DownloadKey, ShowProgress, OnFinishDownload);
            }
            else
            {
                Umeng.Event("QMW0055",
                    AnalyticsHelper.GetReachableInfoString(),
                    PanelItemID);
                Aiolos.Event("QMW0055",
                    AnalyticsHelper.GetReachableInfoString(),
                    PanelItemID);
                Audio.GetVoiceChannel().Play("main/audio/voice/vbbbs00130.mp3");
            }
        }

        private void OnFinishDownload(bool success)
        {
            // Success is logged before the destroyed-tile check, so the event is sent even if the
            // tile is gone.
            if (success)
            {
                Umeng.Event("QMW0053",
                    AnalyticsHelper.GetReachableInfoString(),
                    PanelItemID);
                Aiolos.Event("QMW0053",
                    AnalyticsHelper.GetReachableInfoString(),
                    PanelItemID);
            }

            // Unity's == treats a destroyed object as null, which covers a callback arriving after
            // the tile was disposed.
            if (gameObject == null) return;

            ProgressImage.gameObject.SetActive(false);
            // A failed download hides the finished badge as well as the progress fill.
            FinishDownloadGo.SetActive(success);

            // Once entry is under way, no effect, window or auto-entry follows.
            if (GameStateProxy.WillEnterSubpackage)
            {
                return;
            }

            if (success)
            {
                PlayFinishDownloadEffect();

                //如果item在屏幕之外，则弹出弹框的弹窗
                var itemInScreen = IsInScreen();
                // An off-screen tile shows the finish-download window and returns, so auto-entry
                // below happens only for a visible tile.
                if (!gameObject.GetComponent<RectTransform>().IsUIInScreen(AppCore.UI.uiCamera))
                {
                    AppCore.Facade.SendNotification(NoticeName.ShowFinishDownloadWindow, PanelItemID);
                    return;
                }

                var isAutoIntoSubpackage = AppCore.Facade.GetProxy<SubpackageDownloadProxy>(SubpackageDownloadProxy.NAME).AutoToSubpackage;
                bool windowState = GameStateProxy.FinishDownloadWindowState;
                // Auto-entry needs the proxy's AutoToSubpackage flag and a closed finish window,
                // and then plays a fixed voice before entering.
                if (isAutoIntoSubpackage && itemInScreen && !windowState)
                {
                    AppCore.Facade.SendNotification(NoticeName.PlayVoiceToSubpackage,
                        PanelItemID, "main/audio/voice/vbbbs00132.mp3");
                }
            }
        }

        private void PlayFinishDownloadEffect()
        {
            FinishDownloadEffect.PlayEffect();
            Audio.GetSoundChannel().Play("main/audio/sound/sfxbbbs01015.ogg");
        }

        private void UpdateView()
        {
            UpdateText(ViewName);
            UpdateDownloadedState();
            UpdateNewGoState();
        }

        private void UpdateSortingLayer()
        {
            // Each active Canvas on the tile and its children is moved to the window sorting
            // layer.
            Canvas[] canvases = gameObject.GetComponentsInChildren<Canvas>();
            foreach (Canvas canvas in canvases)
            {
                canvas.sortingLayerID = AppCore.WindowSortingLayerID;
            }
        }

        private void ShowProgress(float progress)
        {
            if (gameObject == null) return;

            if (!ProgressImage.gameObject.activeSelf)
            {
                ProgressImage.gameObject.SetActive(true);
            }

            if (FinishDownloadGo.gameObject.activeSelf)
            {
                FinishDownloadGo.gameObject.SetActive(false);
            }

            // The fill is inverted: progress 0.25 gives fillAmount 0.75, so the overlay shrinks as
            // the download advances.
            ProgressImage.fillAmount = 1 - progress;
        }

        /// <summary>
        /// Not installed gives false; installed without bundle data gives true with no update
        /// check; otherwise true only when NeedsUpdate reports false.
        /// </summary>
        private async Task<bool> IsDownloaded()
        {
            if (!SubAppSystem.Manager.IsInstalled(DownloadKey))
            {
                Debug.Log(DownloadKey + "未安装");
                return false;
            }

            if (!BundleSubAppData.HasData)
            {
                Debug.Log("BundleSubAppData.HasData false");
                return true;
            }

            var needsUpdate = await SubAppSystem.Manager.NeedsUpdate(DownloadKey);
            Debug.Log(DownloadKey + "是否需要更新："+ needsUpdate);
            return !needsUpdate;
        }

        protected override void OnDispose()
        {
           Log.Info("============= ItemObjBase");
        }

        protected ItemObjBase(Transform trans) : base(trans)
        {
        }
    }
}
