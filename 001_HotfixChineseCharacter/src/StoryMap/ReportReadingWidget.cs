/*
 * Manages a grid of read-along result items for a lesson report and the button that turns
 * read-along on. Initialize builds one item widget per child of the content object, takes the
 * shared style sprites from the first three items and hooks the disable and pause events; it
 * relies on InitFinder having set ReportObj and the enter button. Either Init overload then
 * activates one item per word and gives each a voice record or a stored score. The enter button
 * starts OpenRead, which may wait for a permission answer from SetAllowMicrophonePermission before
 * saving the read flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.StoryMap {
    public class ReportReadingWidget : BaseWidget {
        public RectTransform TheRect { get; private set; }
        public GameObject ReportObj { get; private set; }
        public GameObject NoReportObj { get; private set; }
        public GridLayoutGroup TheGridLayout { get; private set; }

        /// <summary>
        /// Created in Initialize and handed to every item by both Init overloads.
        /// </summary>
        private AudioSource _audioSource;
        private ReportReadingStyle _itemStyle;

        private StroageKeyProxy _stroageKeyProxy;
        private NativeProtocolProxy _nativeProtocolProxy;
        private GameProxy _gameProxy;

        /// <summary>
        /// _items holds every item built from ReportObj's children; _currentItems is the leading
        /// part of it that FillItems activated for the current words.
        /// </summary>
        private ReportReadingItemWidget[] _items;
        private List<ReportReadingItemWidget> _currentItems = new List<ReportReadingItemWidget>();
        /// <summary>
        /// Kept so OnDisable and OnDispose can remove a running OpenRead from the current scene.
        /// </summary>
        private CoroutineID _recordCoroutine;

        /// <summary>
        /// Handshake with SetAllowMicrophonePermission: OpenRead loops while the wait flag is true
        /// and then reads the allow flag.
        /// </summary>
        private bool _isWaitMicrophonePermission;
        private bool _isAllowMicrophonePermission;
        private float _showWordTip;
        private Button _enterButton;
        protected override void Initialize() {
            _stroageKeyProxy = AppCore.Facade.GetProxy<StroageKeyProxy>(nameof(StroageKeyProxy));
            _nativeProtocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>(nameof(NativeProtocolProxy));
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>(nameof(GameProxy));
            _enterButton.onClick.AddListener(OnClickEnterButton);
            _audioSource = gameObject.AddComponent<AudioSource>();

            // One item per child; the style setup below reads indices 0, 1 and 2, so the content
            // object needs at least three children.
            _items = new ReportReadingItemWidget[ReportObj.transform.childCount];
            for (int i = 0; i < _items.Length; i++) {
                _items[i] = AddWidget<ReportReadingItemWidget  >(ReportObj.transform.GetChild(i));
                _items[i].SetNoClipCallback(OnNoClip);
            }

            _itemStyle = new ReportReadingStyle();
            _itemStyle.blueWordColor = new Color32(14,  104, 135, 255);
            _itemStyle.grayWordColor = new Color32(123, 113, 106, 255);
            _itemStyle.lightGrayWordColor = new Color32(194, 194, 191, 255);
            _itemStyle.redWordColor =  new Color32(251, 83,  70,  255);
            // Sprites come from the items' own prefab images: item 0 supplies blue, item 1 red,
            // item 2 gray.
            _itemStyle.blueBgSprite = _items[0].rightImage.sprite;
            _itemStyle.redBgSprite = _items[1].rightImage.sprite;
            _itemStyle.grayBgSprite = _items[2].rightImage.sprite;
            _itemStyle.orangeBtSprite = _items[0].standardVoiceImage.sprite;
            _itemStyle.grayBtSprite = _items[0].playerVoiceImage.sprite;

            for (int i = 0; i < _items.Length; i++) {
                _items[i].SetStyle(_itemStyle);
            }
            
            gameObject.HandleOnDisableEvent(OnDisable);
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
        }

        protected override void OnDispose() {
            // If the game object is already destroyed, nothing is unhooked.
            if (gameObject == null) {
                return;
            }

            _enterButton.onClick.RemoveAllListeners();
            if (_recordCoroutine != null) {
                SGlobal.CurrentScene?.Coroutine?.Remove(_recordCoroutine);
            }

            gameObject.UnHandleOnDisableEvent(OnDisable);
            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
        }
        
        
        /// <summary>
        /// Stops every item, not only the current ones, and also cancels a pending OpenRead,
        /// including one waiting for permission.
        /// </summary>
        private void OnDisable() {
            if (_audioSource != null) {
                _audioSource.clip = null;
            }

            if (_recordCoroutine != null) {
                SGlobal.CurrentScene?.Coroutine?.Remove(_recordCoroutine);
            }
            
            for (var i = 0; i < _items.Length; i++) {
                _items[i].StopVoiceEffect();
            }
        }
        
        public void OnApplicationPause(object obj) {
            
            // obj is the pause flag; only a true value on an active panel stops playback, and only
            // the current items are stopped.
            if ((bool)obj && gameObject.activeInHierarchy) {
                _audioSource.Stop();
                for (var i = 0; i <_currentItems.Count; i++) {
                    _currentItems[i].StopVoiceEffect();
                }
            }
        }

        /// <summary>
        /// Each shown word takes the first record with the same word; words with no record get a
        /// placeholder ReadVoice built from the word, 0 and an empty string. Example: words [A, B]
        /// with records only for B give item 0 a placeholder and item 1 B's record.
        /// </summary>
        public void Init(ReportDataResult data, int checkPoint,  List<string> words) {
            FillItems(words.Count);

            List<ReadVoice> totalVoices = new List<ReadVoice>();
            totalVoices.AddRange(data.wordAudio);
            for (int i = 0; i < _currentItems.Count; i++) {
                ReadVoice voice = null;
                for (int j = 0; j < totalVoices.Count; j++) {
                    if (totalVoices[j].word == words[i]) {
                        voice = totalVoices[j];
                        break;
                    }
                }

                if (voice == null) {
                    voice = new ReadVoice(words[i], 0, "");
                }

                _currentItems[i].Init(voice, _audioSource);
            }
            
        }
        
        
        /// <summary>
        /// Variant without report data: each item's score comes from the per-word read score stored
        /// through StroageKeyProxy.
        /// </summary>
        public void Init(int checkPoint, List<string> words) {
            FillItems(words.Count);
            
            for (int i = 0; i < _currentItems.Count; i++) {
                if (i < words.Count) {
                    _currentItems[i].Init(words[i], _stroageKeyProxy.GetWordReadScore(words[i]), _audioSource);
                }
            }
            
        }
        
        
        private void OnClickEnterButton() {
            // Without a logged-in baby, the login view opens and read-along is not started.
            if (_gameProxy.IsLoginBaby()) {
                _recordCoroutine = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, OpenRead());
            } else {
                AppCore.Facade.SendNotification("appcmd_open_login", nameof(LoginSource.学习报告));
            }
        }

        /// <summary>
        /// Called with the item that started playing; all other current items stop their voice
        /// effect.
        /// </summary>
        public void OnStopItemVoiceEffect(ReportReadingItemWidget item) {
            for (var i = 0; i < _currentItems.Count; i++) {
                if (_currentItems[i] != item) {
                    _currentItems[i].StopVoiceEffect();
                }
            }
        }

        /// <summary>
        /// Activates the first count items and hides the rest: count 5 with 8 items shows 0–4 and
        /// hides 5–7; a count above the item total shows all and drops the extra words.
        /// </summary>
        private void FillItems(int count) {
            _currentItems.Clear();
            for (int i = 0; i < _items.Length; i++) {
                if (i < count) {
                    _currentItems.Add(_items[i]);
                    _items[i].gameObject.SetActive(true);
                } else {
                    _items[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Throttles the toast to one per two seconds of real time: after a toast at 10.0, a call
        /// at 11.5 is dropped and one at 12.1 shows.
        /// </summary>
        private void OnNoClip() {
            if (Time.realtimeSinceStartup - _showWordTip < 2) {
                return;
            }
            _showWordTip = Time.realtimeSinceStartup;
            AppCore.Facade.SendNotification("appcmd_skip_show_toast", "获取宝贝发音失败");
        }
        

        private IEnumerator OpenRead() {
            // With permission already granted, no dialog is shown and the flow goes straight to
            // saving.
            bool hasRecordPermission = _nativeProtocolProxy.HasRecordPermission();
            if (hasRecordPermission) {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "跟读已开启");
            } else {
                _isAllowMicrophonePermission = false;
                _isWaitMicrophonePermission = true;
                // Under this config flag no dialog is shown; permission is read once more and the
                // wait loop is skipped.
                if (AppCore.Facade.GetProxy<ConfigProxy>("CommonProxy").isTianMao) {
                    _isWaitMicrophonePermission = false;
                    _isAllowMicrophonePermission = _nativeProtocolProxy.HasRecordPermission();
                } else {
                    AppCore.UI.Show(Main.UIs.WndSettingView, "跟读汉字，需要<color=#EF9714>录音权限</color>哦。快去开启吧！", "storymapcmds_report_send_request_permission",
                    "storymapcmds_report_cancel_request_permission", false, "开启");
                }
                
                // Polls once per frame until SetAllowMicrophonePermission clears the flag or the
                // coroutine is removed.
                while (_isWaitMicrophonePermission) {
                    yield return null;
                }

                if (_isAllowMicrophonePermission) {
                    AppCore.Facade.SendNotification("appcmd_skip_show_toast", "录音权限已开启。界面展示该课的字跟读情况");
                } else {
                    AppCore.Facade.SendNotification("appcmd_skip_show_toast", "录音权限已关闭，开启才能继续跟读");
                }
            }

            // The read flag is saved and sent whatever the permission outcome was.
            StorageBabyInfoProxy storageBabyInfoProxy = AppCore.Facade.GetProxy<StorageBabyInfoProxy>(nameof(StorageBabyInfoProxy));

            storageBabyInfoProxy.LearningHasRead = true;
            _stroageKeyProxy.SaveHasSetRead();
            // Read is set to true; the write and review flags keep their stored values.
            var learningLink = new Tuple<bool, bool, bool>(true, storageBabyInfoProxy.LearningHasWrite,
                storageBabyInfoProxy.LearningHasReview);
            
            var paramMap= new Dictionary<string, object>();
            paramMap["BabyID"] = storageBabyInfoProxy.BabyId;
            paramMap["LearningLink"] = learningLink;
            
            var saveBabyConfigRequest = new SaveBabyConfigRequest();
            saveBabyConfigRequest.body = paramMap;
            // Only failure is handled: the error callback shows a toast, and no success callback
            // is passed.
            AppCore.Facade.GetProxy<NetworkMessageProxy>("NetworkMessageProxy").SendGameMessage(saveBabyConfigRequest, null, delegate (string eode, string info) {
                AppCore.Facade.SendNotification("appcmd_skip_show_toast", "网络连接失败，数据未能同步");
            });
            
            // Sent as soon as SendGameMessage returns, without waiting for the server reply.
            AppCore.Facade.SendNotification("storymapcmds_report_open_read");
        }

        /// <summary>
        /// Ends the wait loop in OpenRead; if it is never called after the dialog is shown,
        /// OpenRead stays suspended.
        /// </summary>
        public void SetAllowMicrophonePermission(bool isAllow) {
            _isWaitMicrophonePermission = false;
            _isAllowMicrophonePermission = isAllow;
        }
        
        

        protected ReportReadingWidget(Transform transform) : base(transform) { }

        protected override void InitFinder() {
            TheRect = transform.GetComponent<RectTransform>();
            _enterButton = BaseView.FindObject("没有跟读/点击前往Button", transform).GetComponent<Button>();
            ReportObj = BaseView.FindObject("内容", transform);
            NoReportObj = BaseView.FindObject("没有跟读", transform);
            TheGridLayout = ReportObj.GetComponent<GridLayoutGroup>();
        }

        

        /// <summary>
        /// One instance filled in Initialize and shared by every item through SetStyle.
        /// </summary>
        public class ReportReadingStyle
        {
            public Sprite blueBgSprite;
            public Sprite redBgSprite;
            public Sprite grayBgSprite;
            public Sprite orangeBtSprite;
            public Sprite grayBtSprite;

            public Color blueWordColor;
            public Color grayWordColor;
            public Color redWordColor;
            public Color lightGrayWordColor;
            
        }
    }
}
