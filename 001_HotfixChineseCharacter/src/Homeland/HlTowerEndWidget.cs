/*
 * Shows the challenge-tower settlement panel with the review count, accuracy, a rate drawn as
 * digit sprites, a title sprite and the settlement words, then makes the panel visible and sends
 * notifications to the other tower and share parts. InitFinder fills the UI fields that Initialize
 * and Show rely on. Show awaits sprite loads and stops whenever the widget has been disposed
 * between awaits. The back button, Escape and a 5-second auto-close timer all lead to Close, which
 * runs its work once. OnDispose restores time scale and removes the Escape handler.
 */
using Animancer;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using App.Main;
using Object = UnityEngine.Object;
using Babybus.Evo.ScreenAdapter;


namespace  Hotfix.ChineseCharacter.Homeland
{
    
    public class HlTowerEndWidget :BaseWidget
    {
        /// <summary>
        /// Set by the first Close call; later calls from the button, Escape or the timer return
        /// early, so the share notification and EndBack happen once.
        /// </summary>
        bool _isClose = false;//退出按钮是否点击状态
        /// <summary>
        /// Created only by AutoClose when the rate is below 80 and null otherwise, which is why
        /// Share and Close use null-conditional calls.
        /// </summary>
        private Tween _autoCloseTween;
        private HlChallengeTowerProxy _towerProxy;
        private ShareInformationProxy _shareInformationProxy;
        TextMeshProUGUI _wordCountText;                  //段位单词数量
        TextMeshProUGUI _accuracyRateText;               //准确率
        private TextMeshProUGUI[] _wordTexts;              //结算词语
        private Button _backButton;                      //退出按钮
        private Image _titleImage;
        private Image[] _transcendenceImages;               //超越率
        private ShareButtonWidget _shareButtonWidget;    //分享按钮
        
        
        
        protected override void Initialize()
        {
            _shareInformationProxy = AppCore.Facade.GetProxy<ShareInformationProxy>(ShareInformationProxy.NAME);
            _towerProxy = AppCore.Facade.GetProxy<HlChallengeTowerProxy>(HlChallengeTowerProxy.NAME);
            _backButton.onClick.AddListener(Close);
        }

        /// <summary>
        /// Because this is async void, callers cannot await it: the panel only appears after the
        /// sprite loads finish.
        /// </summary>
        public async void Show(SafeAreaAdaptiveContainer safeAreaAdaptiveContainer)
        {
            // If either check reports the last boss dead, the floor is set to its maximum before
            // the counts and rates below are read.
            if (_towerProxy.CheckIsLastBossDie() || _towerProxy.CheckIsLastBossDieForHp())
            {
                _towerProxy.SetToMaxFloor();
            }
            AppCore.Facade.SendNotification("shareinformationcmds_give_up_share", ShareType.挑战塔复活);
            int count = _towerProxy.GetReviseCount();
            // Counts above 999 are capped for display, so 1200 shows "999" and 999 shows "999".
            _wordCountText.text = count > 999? "999":count.ToString();                                //段位单词数量
            _accuracyRateText.text = _towerProxy.GetAccuracyRate().ToString();                        //准确率
            //超越率设置
            await SetTranscendenceRate().SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            //称号设置
            Image titleImage = _titleImage;
            var titleLoader = await _towerProxy.LoadTitleSprite().SuppressCancellationThrow();
            titleImage.sprite = titleLoader.Item2;
            if (IsDisposed)
            {
                return;
            }
            SetShowWord();
            // The panel becomes visible only after the rate, title and words are set.
            gameObject.SetActive(true);
            AppCore.Facade.SendNotification("homelandchallengetowercmds_hide_question_panel");
            AppCore.Facade.SendNotification("homelandchallengetowercmds_hide_gift_box");
            AppCore.Facade.SendNotification("homelandchallengetowercmds_black_mask_switch",false);
            if (AppCore.Facade.GetProxy<GameProxy>(GameProxy.NAME).IsLoginAccount())
            {
                // The settlement share is initialised only for logged-in accounts.
                AppCore.Facade.SendNotification("shareinformationcmds_init_share", ShareType.挑战塔结算);
            }
            AppCore.Facade.SendNotification("screenadaptivecmds_adapt_ui", safeAreaAdaptiveContainer);
            AppCore.Facade.SendNotification("homelandchallengetowercmds_settlement_showed");
            // PlayVoice may also start the auto-close timer.
            PlayVoice();
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }
        
        private void AutoClose()
        {
            // SetUpdate(true) runs the 5-second interval on unscaled time, so it still fires while
            // Time.timeScale is 0. SetLink ties the tween's life to this gameObject.
            _autoCloseTween = DOTween.Sequence().AppendInterval(5f).AppendCallback(Close).SetUpdate(true).SetLink(gameObject);
        }
        
        /// <summary>
        /// 播放配音
        /// </summary>
        private void PlayVoice()
        {
            // At 80 or more, the first voice plays and the panel stays open. Below 80, for example
            // 79, the other voice plays and Close is scheduled for 5 seconds later.
            if (_towerProxy.GetTranscendenceRate() >= 80)
            {
                Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00302.ogg", false);
            }
            else
            {
                Audio.Voice.Play("homelandchallengetower.seg/audio/voice/vjld00303.ogg", false);
                AutoClose();
            }
        }
        
        
        /// <summary>
        /// Draws the rate with one digit sprite per image in slots 0 and 1. Values of 9 or less,
        /// including any negative value, go to the single-image branch.
        /// </summary>
        private async UniTask SetTranscendenceRate()
        {
            var transcendenceRate = _towerProxy.GetTranscendenceRate();
            // From 0 to 9 only the first digit image gets a sprite and is activated.
            if (transcendenceRate <= 9)
            {
                var image = _transcendenceImages[0];
                var imageLoader = await _towerProxy.LoadTranscendenceRateSprite(transcendenceRate).SuppressCancellationThrow();
                image.sprite = imageLoader.Item2;
                image.gameObject.SetActive(true);
                return;
            }

            // Values above 99 are shown as 99: for example, 100 loads digit 9 into both images.
            if (transcendenceRate > 99)
            {
                var image1 = _transcendenceImages[0];
                var image2 = _transcendenceImages[1];
                var imageLoader = await _towerProxy.LoadTranscendenceRateSprite(9).SuppressCancellationThrow();
                var sprite = imageLoader.Item2;
                if (IsDisposed)
                {
                    return;
                }
                image1.sprite = sprite;
                image2.sprite = sprite;
                image1.gameObject.SetActive(true);
                image2.gameObject.SetActive(true);
                return;
            }
            // For 10 to 99, the tens digit (rate/10)%10 goes to image 0 and the units digit
            // rate%10 to image 1, so 47 loads 4 and then 7. Both images are activated only after
            // both loads finish without disposal.
            var ten = _transcendenceImages[0];
            var unit = _transcendenceImages[1];
            var temp = ten;
            var transcendenceLoader = await _towerProxy.LoadTranscendenceRateSprite((transcendenceRate/10)%10).SuppressCancellationThrow();
            temp.sprite = transcendenceLoader.Item2;
            temp = null;
            if (IsDisposed)
            {
                return;
            }
            
            temp = unit;
            var transcendenceLoader1 = (await _towerProxy.LoadTranscendenceRateSprite(transcendenceRate%10).SuppressCancellationThrow());
            temp.sprite = transcendenceLoader1.Item2;
            temp = null;
            if (IsDisposed)
            {
                return;
            }
            
            ten.gameObject.SetActive(true);
            unit.gameObject.SetActive(true);
        }


        private void SetShowWord()
        {
            // Asks for five words. Each result indexes _wordTexts directly, so the result count
            // must not exceed the number of children under 显示字.
            var results= _towerProxy.GetSettlementWord(5);
            for (var index = 0; index < results.Length; index++)
            {
                var text = _wordTexts[index];
                var result = results[index];
                text.text = result.word;
                // Wrong-character words show the child corner marker and turn red. Each returned
                // word also activates its parent slot, and unused slots are left untouched.
                if (result.wordType == HlTowerWordType.错字)
                {
                    text.transform.Find("错误角标").gameObject.SetActive(true);
                    text.color = Color.red;
                }
                text.transform.parent.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The share button calls this. It pauses the auto-close timer rather than killing it, so
        /// the panel does not close during sharing.
        /// </summary>
        private void Share()
        {
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            _autoCloseTween?.Pause();
            Log.Info("分享");
        }
         /// <summary>
         /// 加载分享按钮
         /// </summary>
        public void LoadShareButton()
        {
            // Does nothing while the panel is inactive in the hierarchy, for example before Show
            // has activated it.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            _shareButtonWidget.InitButton(LoginSource.挑战塔结算, Share);
        }

        public void Close()
        {
            if (_isClose)
            {
                return;
            }
            Audio.Sound.Play("_com/audio/sound/sfxcgty01001.ogg", false);
            // The timer is killed before the flag is set, so a pending auto close cannot call
            // Close again.
            _autoCloseTween?.Kill();
            _isClose = true;
            _shareButtonWidget?.Cancel();
            AppCore.Facade.SendNotification("shareinformationcmds_give_up_share", ShareType.挑战塔结算);
            // Hands control back to the tower proxy after the share state is dropped.
            _towerProxy.EndBack();
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }
        
        private bool OnPressEscape() {
            Close();
            return true;
        }

        protected override void OnDispose()
        {
            // Disposal always restores normal time scale. It also unregisters Escape again, which
            // covers disposal without a prior Close.
            Time.timeScale = 1;
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                App.Main.EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        protected HlTowerEndWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _wordCountText = BaseView.FindObject("复习字数/Text (TMP)", transform).GetComponent<TextMeshProUGUI>();
            _accuracyRateText = BaseView.FindObject("准确率/Text (TMP)", transform).GetComponent<TextMeshProUGUI>();
            _titleImage = BaseView.FindObject("段位称号", transform).GetComponent<Image>();
            Transform showCharacterWord = BaseView.FindObject("显示字", transform).transform;
            var count = showCharacterWord.childCount;
            // Sized from the children of 显示字, each of which must hold a "Text (TMP)" child.
            _wordTexts = new TextMeshProUGUI[count]; 
            for (int index = 0; index < count; index++)
            {
                _wordTexts[index] = showCharacterWord.GetChild(index).Find("Text (TMP)").GetComponent<TextMeshProUGUI>();
            }

            _backButton = BaseView.FindObject("SafeArea/Back", transform).GetComponent<Button>();
            var transcendenceTransform = BaseView.FindObject("超越率", transform).transform;
            // Exactly three children are required under 超越率, though SetTranscendenceRate uses only
            // the first two.
            count = 3;
            _transcendenceImages = new Image[count];
            for (int index = 0; index < count; index++)
            {
                _transcendenceImages[index] = transcendenceTransform.GetChild(index).GetComponent<Image>();
            }
            // The share button is wrapped as a child widget; Close cancels it and LoadShareButton
            // initialises it.
            _shareButtonWidget = this.AddWidget<ShareButtonWidget>(BaseView.FindObject("ShareButton", transform).transform);
        }
    }
}
