/*
 * Runs the window that tells the child their daily lesson limit is reached and offers one review
 * exercise instead. OnInitWidget starts JudgePush, which chooses either the challenge tower or a
 * rotating word or term exercise, loads its cover sprite and only then creates the review item
 * widget. OnShowed reads the lesson id and tip flag from the view data, fills the limit text,
 * plays a voice clip and starts the button's breathing animation. Taps on the panel or button
 * bounce the button and trigger the item, and DownloadFinish enters the scene. The settings tip
 * opens verification for VIP users, and the back button, mask or Escape closes the window.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Aud;
using static XPI.Res;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class UI_Wnd_LearnedLimitMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_LearnedLimitMediator";
        private readonly UI_Wnd_LearnedLimitView _view;
        private GameProxy _gameProxy;
        private AssetUtilityProxy _assetUtilityProxy;
        private SharjahEventProxy _sharjahEventProxy;
        private BackButtonWidget _backButton;
        /// <summary>
        /// Set once the close path has run, so that the back button callback, the mask and Escape
        /// cannot close the window twice.
        /// </summary>
        private bool _isClickBack = false;
        private LimitReviewItemWidget _currentReviewItemWidget;
        private LearnedLimitType _currentSceneType;
        /// <summary>
        /// Shared by OnClickReviewItem and OnClickSetting, so a tap on either one blocks both for
        /// 0.5 seconds.
        /// </summary>
        private float _clickButtonTime = 0;
        private bool _isGotoLearn;
        private int _lessonId;
        /// <summary>
        /// True from OnShowed until the back path runs; DownloadFinish enters no scene while it is
        /// false.
        /// </summary>
        private bool _isShow;
        private bool _isShowTipText = true;
        private IAudioPlaybackInfo _audioPlaybackInfo;
        private Sequence _scalseBtnT;
        private Sequence _breathScaleT;
        /// <summary>
        /// Key in persistent DataSave that counts visits since the challenge tower was last pushed;
        /// HavePushDate compares it against 3.
        /// </summary>
        private const String PUSHEXERCISES = "推送专题复习";
        /// <summary>
        /// Each list holds three entries, so the rotating index in PushSpecializedExercises must
        /// stay within 0 to 2.
        /// </summary>
        private List<LearnedLimitType> _wordlist;
        private List<LearnedLimitType> _termlist;

        public UI_Wnd_LearnedLimitMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_LearnedLimitView;
        }

        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add("storymapcmds_show_set_learn_speed");
            list.Add("storymapcmds_refresh_learn_speed");
            list.Add("storymapcmds_limit_download_ver");
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "storymapcmds_show_set_learn_speed":
                    ShowLearnedSpeedWnd();
                    break;
                case "storymapcmds_refresh_learn_speed":
                    RefreshLearnedSpeed();
                    break;
                case "storymapcmds_limit_download_ver":
                    // The widget is null until JudgePush finishes or after the back path clears
                    // it, so this notice may do nothing.
                    _currentReviewItemWidget?.StartDownload();
                    break;
            }
        }

        public override void OnInitData()
        {
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            _sharjahEventProxy = AppCore.Facade.GetProxy<SharjahEventProxy>("SharjahEventProxy");
            _wordlist = new List<LearnedLimitType>() { LearnedLimitType.捕鱼, LearnedLimitType.打靶, LearnedLimitType.打稻草人 };
            _termlist = new List<LearnedLimitType>() { LearnedLimitType.摘水果, LearnedLimitType.过河, LearnedLimitType.敲鼓 };
        }

        public override void OnInitWidget()
        {
            LoadBackButton();
            // Fire-and-forget: the review widget appears only after the sprite loads, so the click
            // handlers below use null checks.
            JudgePush().Forget();
            _view.Learnpanel.OnClick(() =>
            {
                _currentReviewItemWidget?.TriggerClick();
            });
            _view.GotoLearnBtn.OnClick(() =>
            {
                if (_currentReviewItemWidget != null)
                    OnClickReviewItem(_currentReviewItemWidget);
            });
        }

        protected override void OnRegistered()
        {
            _view.TipParent.OnClick(OnClickSetting);
        }

        protected override void OnRemoved()
        {
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
            _scalseBtnT?.Kill();
            _breathScaleT?.Kill();
        }

        public override async void OnShowed()
        {
            base.OnShowed();

            // data[0] is cast to int and data[1] to bool; when either is missing, the field keeps
            // its default.
            if (_view.data.Length > 0)
            {
                _lessonId = (int)_view.data[0];
            }

            if (_view.data.Length > 1)
            {
                _isShowTipText = (bool)_view.data[1];
            }
            SendNotification(AppCmd.HIDE_GUIDE);
            RefreshLearnedSpeed();
            SendNotification(AppCmd.CLOSE_WAITING_UI);
            SendNotification(StoryMapCmds.HIDE_MAP_ACTIVITY);
            _isShow = true;
            if (_backButton != null)
                SendNotification(ScreenAdaptiveCmds.ADAPT_UI, _backButton.transform.GetComponent<SafeAreaAdaptiveContainer>());
            if (_isShowTipText)
            {
                // The branch matches RefreshLearnedSpeed: a positive max speed means some lessons
                // a day, otherwise none.
                if (_gameProxy.GetMaxSpeed() > 0)
                {
                    _audioPlaybackInfo = Audio.Voice.Play("_com#storymap/audio/voice/vdt00053.ogg");
                }
                else
                {
                    _audioPlaybackInfo = Audio.Voice.Play("_com#storymap/audio/voice/vdt00054.ogg");
                }
            }
            else
            {
                // This clip is not stored in _audioPlaybackInfo, so the back path does not stop
                // it.
                Audio.Voice.Play("_com#storymap/audio/voice/vjld02041.ogg");
            }

            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
            _view.TipParent.SetActive(_isShowTipText);
            BreathScaleSelf();
            _view.Finger.SetActive(true);
        }

        private async UniTaskVoid JudgePush()
        {
            // The tower is pushed only when all four checks pass. After a push the counter is 0,
            // the next three visits raise it to 3, and the fourth qualifying visit pushes the
            // tower again.
            if (AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy").SpriteIslandState &&
                !_gameProxy.HlCheckIsTargetBuildingLockState(HlBuildingType.挑战塔) &&
                HavePushDate() && _isShowTipText)
            {
                AppCore.DataSave.IntValue[PUSHEXERCISES] = 0;
                await PushChallengeTower();
            }
            else
            {
                // Raised only when the key already exists; while it is missing HavePushDate
                // already treats the tower as due.
                if (AppCore.DataSave.Has(PUSHEXERCISES))
                    AppCore.DataSave.IntValue[PUSHEXERCISES] = AppCore.DataSave.IntValue[PUSHEXERCISES] + 1;
                await PushSpecializedExercises();
            }

            // The awaits above can outlast the mediator, so no widget is added after it is
            // destroyed.
            if (Destroyed) return;
            _currentReviewItemWidget = AddWidget<LimitReviewItemWidget>(_view.ReviewItem.transform);
            _currentReviewItemWidget.Init(_currentSceneType, OnClickReviewItem, DownloadFinish);
            // The widget is given the lesson id minus one, so lesson 1 is checked as 0.
            _currentReviewItemWidget.CheckAssetExist(_lessonId - 1);
        }

        private bool HavePushDate()
        {
            // A missing counter counts as due, so the very first qualifying visit pushes the
            // tower.
            if (!AppCore.DataSave.Has(PUSHEXERCISES))
                return true;
            if (AppCore.DataSave.IntValue[PUSHEXERCISES] >= 3)
                return true;
            return false;
        }

        async UniTask PushChallengeTower()
        {
            _view.ChallengeTower.SetActive(true);
            _view.Text_TextMeshProUGUI.text = "综合题";
            // The sprite path lives in this segment catalog, so on a failed load the method
            // returns before touching the cover.
            bool isLoadScuess = await _assetUtilityProxy.LoadSegmentCatalog("storymapuiaddition", ProjectID.Main);
            if (Destroyed || !isLoadScuess) return;
            var result = await AppCore.Res.LoadAsync<Sprite>(
                    "storymapuiaddition.seg/ui/学习限制/type/挑战塔.png", Token).AsUniTask()
                    .SuppressCancellationThrow();
            // SuppressCancellationThrow returns a (canceled, result) pair instead of throwing when
            // Token is cancelled.
            bool haveBeenCanceled = result.Item1;
            IRes<Sprite> iRes = result.Item2;
            if (!Destroyed && !haveBeenCanceled && iRes != null && iRes.Result != null)
            {
                _view.Cover_Image.sprite = iRes.Result;
                // The scene type is set only when the cover sprite loaded; on any earlier return
                // it keeps its previous value.
                _currentSceneType = LearnedLimitType.挑战塔;
            }
        }

        async UniTask PushSpecializedExercises()
        {
            // A roll below 40 (40 in 100) picks the word list, otherwise the term list. Each group
            // keeps its own stored index, which starts as a random 0 to 2 when absent.
            int random = UnityEngine.Random.Range(0, 100);
            var index = AppCore.TempData.GetInt(random < 40 ? "限制学习类型1" : "限制学习类型2", UnityEngine.Random.Range(0, 3));
            if (random < 40)
            {
                _currentSceneType = _wordlist[index];
                _view.Text_TextMeshProUGUI.text = "听音辨字";
            }
            else
            {
                _currentSceneType = _termlist[index];
                _view.Text_TextMeshProUGUI.text = "听音组词";
            }
            // The index rotates and wraps after 2: a stored 2 shows entry 2 and saves 0, so the
            // next visit in that group shows entry 0.
            index++;
            if (index > 2)
                index = 0;
            AppCore.TempData.SetInt(random < 40 ? "限制学习类型1" : "限制学习类型2", index, false);
            // The scene type is chosen before loading because the sprite path below is built from
            // its name.
            _view.Drawcards.SetActive(true);

            bool isLoadScuess = await _assetUtilityProxy.LoadSegmentCatalog("storymapuiaddition", ProjectID.Main);

            if (Destroyed || !isLoadScuess) return;
            bool haveBeenCanceled = false;
            IRes<Sprite> iRes = null;
            var result = await AppCore.Res.LoadAsync<Sprite>(
                    $"storymapuiaddition.seg/ui/学习限制/type/{_currentSceneType}.png", Token).AsUniTask()
                    .SuppressCancellationThrow();
            haveBeenCanceled = result.Item1;
            iRes = result.Item2;
            if (!Destroyed && !haveBeenCanceled && iRes != null && iRes.Result != null)
            {
                _view.Cover_Image.sprite = iRes.Result;
            }
        }

        private void OnClickReviewItem(LimitReviewItemWidget item)
        {
            if (item == null)
                return;
            // Ignores taps within 0.5 seconds of the last accepted tap here or in OnClickSetting.
            if (Time.realtimeSinceStartup - _clickButtonTime < 0.5f)
                return;
            _clickButtonTime = Time.realtimeSinceStartup;
            _view.Finger.SetActive(false);
            _breathScaleT?.Kill();
            // Both the breathing loop and any other tween on the button are stopped, so the bounce
            // starts cleanly from scale 1.
            _view.GotoLearnBtn.transform.DOKill();
            // The item's TriggerClick runs only after the bounce animation completes.
            SetBtnScale(_view.GotoLearnBtn.transform, item.TriggerClick);
        }

        private void SetBtnScale(Transform tf, Action clickAction)
        {
            // Scales 1 to 1.15 to 1 over 0.15 seconds each, then runs the action, about 0.3
            // seconds after the tap. SetLink ties the tweens to the GameObject, so destroying it
            // kills them.
            tf.DOKill();
            tf.transform.localScale = Vector3.one;
            _scalseBtnT = DOTween.Sequence();
            _scalseBtnT.Append(tf.DOScale(Vector3.one * 1.15f, 0.15f).SetLink(tf.gameObject))
                .Append(tf.DOScale(Vector3.one, 0.15f).SetLink(tf.gameObject))
                .AppendCallback(() =>
                {
                    clickAction?.Invoke();
                }).SetLink(tf.gameObject);
        }

        void DownloadFinish(LimitReviewItemWidget item)
        {
            if (!_isShow)
                return;
            // Ignores finishes from any widget other than the current one, including after the
            // back path has cleared it.
            if (_currentReviewItemWidget != item)
                return;
            // No scene is entered while the verification or lesson limit window is on screen.
            if (AppCore.UI.IsShowing(UIs.WndVerification) || AppCore.UI.IsShowing(UIs.WndLessonLimit))
                return;
            _currentReviewItemWidget?.EnterScene();
            _sharjahEventProxy.SendLevelRestrictions("跳转");
        }

        private void RefreshLearnedSpeed()
        {
            // With a max speed of 2, the text shows 2 in bold yellow as the daily lesson count.
            if (_gameProxy.GetMaxSpeed() > 0)
            {
                _view.Tip1_TextMeshProUGUI.text =
                    string.Format("已设置每天只能学习<color=#FFD200><b>{0}</b></color>课！", _gameProxy.GetMaxSpeed());
            }
            else
            {
                _view.Tip1_TextMeshProUGUI.text = "已设置不能学习新课！";
            }
        }

        private void OnClickSetting()
        {
            if (Time.realtimeSinceStartup - _clickButtonTime < 0.5f)
                return;
            _clickButtonTime = Time.realtimeSinceStartup;
            // VIP users get verification with the notice name this mediator listens for, which
            // later opens the lesson limit window; others get a toast.
            if (_gameProxy.IsVip())
            {
                Audio.Voice.StopAll();
                AppCore.Facade.SendNotification(AppCmd.OPEN_VERIFICATION,
                    "storymapcmds_show_set_learn_speed");
            }
            else
            {
                SendNotification(AppCmd.SHOW_TOAST, "还不是会员哦，无法进行会员权益修改");
            }
        }

        private void ShowLearnedSpeedWnd()
        {
            _sharjahEventProxy.SendLevelRestrictions(SharjahDataSend.去设置);
            // The current lesson id is passed on to the lesson limit window.
            AppCore.UI.Show(UIs.WndLessonLimit, _lessonId);
        }

        private void LoadBackButton()
        {
            _backButton = AddWidget<BackButtonWidget>(_view.CloseBtn.transform);
            // The back button bounces and then closes, and is disabled so repeat taps are ignored;
            // the mask closes at once with no animation.
            _backButton.SetClickCallBack(() =>
            {
                SetBtnScale(_backButton.transform, OnClickBackButton);
                _backButton.SetButtonInteractable(false);
            });
            _view.Mask.OnClick(OnClickBackButton);
        }

        private void OnClickBackButton()
        {
            if (_isClickBack)
                return;
            _isClickBack = true;
            _isShow = false;
            _view.Finger.SetActive(false);
            // Clearing the widget makes later download notices, panel taps and DownloadFinish
            // calls do nothing.
            _currentReviewItemWidget = null;
            SendNotification(StoryMapCmds.SHOW_MAP_ACTIVITY);
            _audioPlaybackInfo?.Stop();
            _sharjahEventProxy.SendLevelRestrictions(SharjahDataSend.关闭);
            AppCore.UI.Close(UIs.WndLearnedLimit);
            if (ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.UnRegisterHandler(OnPressEscape);
            }
        }

        private void BreathScaleSelf()
        {
            var tf = _view.GotoLearnBtn.transform;
            // Grows 1 to 1.1 to 1 over one second and loops forever. SetUpdate(true) keeps it
            // independent of time scale, and it stops on a click or in OnRemoved.
            _breathScaleT?.Kill();
            tf.localScale = Vector3.one;
            _breathScaleT = DOTween.Sequence();
            _breathScaleT.Append(tf.DOScale(1.1f, 0.5f).SetEase(Ease.Linear))
                .Append(tf.DOScale(1f, 0.5f).SetEase(Ease.Linear))
                .SetUpdate(true)
                .SetLoops(-1)
                .SetLink(_view.GotoLearnBtn);
        }

        /// <summary>
        /// Runs the same close path as the back button and returns true for every press.
        /// </summary>
        private bool OnPressEscape()
        {
            OnClickBackButton();
            return true;
        }
    }
}
