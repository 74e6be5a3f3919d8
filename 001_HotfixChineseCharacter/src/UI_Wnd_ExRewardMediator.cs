/*
 * Runs the extra-reward window. It looks up the reward data for an id, pops a picture-book item
 * into view with tweens and plays one or two voice clips. It then flies the item toward the
 * bottom-right entry bar, or shrinks it, and hides the window. OnRegistered lays out the
 * bottom-right buttons. OnShowed checks the data and starts ShowItem, which loads segments and the
 * item prefab, records the reward and starts the ShowCurrentBookStep coroutine. The coroutine and
 * PlayVoice coordinate through _isInLoadingItem, _isPlayVoice and _countTime. Early exits and the
 * end of the coroutine call Hide, which also sends the finish notification.
 */
using System.Collections;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.AgeReading;
using Hotfix.ChineseCharacter.Main;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_ExRewardMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_ExRewardMediator";
        /// <summary>
        /// This is null if the view component is not a UI_Wnd_ExRewardView.
        /// </summary>
        private readonly UI_Wnd_ExRewardView _view;

        //当前传入数据
        private int _currentId;   //传入Id
        
        private CourseRewardData _courseRewardData; //当前Data数据
        
        ArMainContentTopItemNormal _item;

        //资源
        private string _path1;
        /// <summary>
        /// This holds the reward's key music path, played after _path1 when it is not empty.
        /// </summary>
        private string _path2;
        
        private AssetUtilityProxy _assetUtilityProxy;

        //计时相关
        private bool _isPlayVoice;
        private bool _isInLoadingItem;
        /// <summary>
        /// One counter serves both wait loops in the coroutine and is reset before each. It
        /// advances 0.02 per frame, so it counts frames rather than seconds.
        /// </summary>
        private float _countTime;
        
        public UI_Wnd_ExRewardMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_ExRewardView;
        }

        public override System.Collections.Generic.List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {

        }

        protected override void OnRegistered()
        {
            _assetUtilityProxy = AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy");
            SetButtonActive();
        }

        public override void OnShowed()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                Hide();
                return;
            }
            // data[0] must hold a boxed int, or the unboxing cast throws.
            _currentId = (int)_view.data[0];
            
            _view.transform.localPosition = new Vector3(0, 0, -500);
            _courseRewardData = AppCore.Facade.GetProxy<CourseRewardProxy>("CourseRewardProxy").GetCourseRewardData(_currentId);
            
            // Missing data or an empty ExRewardId still goes through Hide, so the finish
            // notification is always sent.
            if (_courseRewardData == null)
            {
                Hide();
                return;
            }
            if (string.IsNullOrEmpty(_courseRewardData.ExRewardId))
            {
                Hide();
                return;
            }
            ShowItem();
        }

        protected override void OnRemoved() 
        {
            
        }

        /// <summary>
        /// 设置所有按钮的可用性
        /// </summary>
        private void SetButtonActive()
        {
            var ssimulation = AppCore.Facade.GetProxy<StorageBabyInfoProxy>("StorageBabyInfoProxy");
            // With all three switches off, the whole bar is hidden and no layout is done. This
            // also sends the coroutine into its shrink branch.
            if (!ssimulation.HistorySwitch && !ssimulation.PoemSwitch && !ssimulation.ReadingSwitch)
            {
                _view.RightDown_RectTransform.gameObject.SetActive(false);
                return;
            }
            // buttonCount counts the expected buttons: 4 by default, one more for a holiday entry, one
            // less when the sprite entry is hidden.
            int buttonCount = 4;
            if (GetHolidayButton())
            {
                buttonCount++;
            }
            StorageCommonDataProxy storageCommonDataProxy = AppCore.Facade.GetProxy<StorageCommonDataProxy>("StorageCommonDataProxy");
            // The sprite entry is hidden when the island state is off, or when at most one sprite
            // has been got and no tools are unlocked.
            if (!ssimulation.SpriteIslandState || (storageCommonDataProxy.GotSprites.Count <= 1 && storageCommonDataProxy.UnlockToolDatas.Count <= 0))
            {
                _view.Sprite.SetActive(false);
                buttonCount--;
            }
            int placedCount = 0;
            for (int i = 0; i < _view.RightDown_RectTransform.childCount; i++)
            {
                if (_view.RightDown_RectTransform.GetChild(i).gameObject.activeSelf)
                {
                    // Active children are placed right to left in hierarchy order, 155 apart from
                    // x -80. The third active child, for example, lands at -80 - 2*155 = -390. The
                    // holiday entry was shown or hidden just before this loop, so it is counted.
                    _view.RightDown_RectTransform.GetChild(i).GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-80 - (placedCount * 155), 48f, 0);
                    placedCount++;
                }
            }
            // Width grows 125 per button, e.g. buttonCount = 5 gives 305 + 625 = 930.
            _view.RightDown_RectTransform.sizeDelta = new Vector2(305 + (buttonCount * 125), 86);
        }
        
        /// <summary>
        /// 获取“当前时间有无节日活动”的回调。
        /// </summary>
        private bool GetHolidayButton()
        {
            HolidayType currentHolidayType = AppCore.Facade.GetProxy<HomelandCommonProxy>("HomelandCommonProxy").GetCurrentHolidayType(true);
            // This entry is both filled in and shown or hidden here, so calling this also changes
            // the layout.
            Transform transform = _view.RightDown_RectTransform.Find("EntryHolidayGame");
            switch (currentHolidayType)
            {
                case HolidayType.端午节:
                {
                    IRes<Sprite> res = AppCore.Res.Load<Sprite>("_com#storymap/ui/地图ui加载/赛龙舟 .png");
                    Image component = transform.Find("Button/Icon").GetComponent<Image>();
                    component.sprite = res.Result;
                    component.SetNativeSize();
                    component.gameObject.SetActive(true);
                    transform.Find("Button/Text (TMP)").GetComponent<TMP_Text>().text = "赛龙舟";
                    transform.gameObject.SetActive(true);
                    return true;
                }
                case HolidayType.游泳比赛:
                {
                    IRes<Sprite> res2 = AppCore.Res.Load<Sprite>("_com#storymap/ui/地图ui加载/游泳比赛.png");
                    Image component2 = transform.Find("Button/Icon").GetComponent<Image>();
                    // Only the swimming icon is raised by 8 units.
                    component2.GetComponent<RectTransform>().anchoredPosition = Vector2.up * 8f;
                    component2.sprite = res2.Result;
                    component2.SetNativeSize();
                    component2.gameObject.SetActive(true);
                    transform.Find("Button/Text (TMP)").GetComponent<TMP_Text>().text = "游泳比赛";
                    transform.gameObject.SetActive(true);
                    return true;
                }
                default:
                    // Any other holiday type hides the entry and returns false, leaving
                    // buttonCount unchanged.
                    transform.gameObject.SetActive(false);
                    return false;
            }
        }

        private void Hide()
        {
            AppCore.UI.Hide(UIs.WndExReward);
            SendNotification("characterConsolidateCmds_ex_reward_finish");
        }

        /// <summary>
        /// 展示当前需要展示的绘本
        /// </summary>
        private async void ShowItem()
        {
            // Every await is followed by a Destroyed check, so nothing touches the view once the
            // window is gone.
            await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSegmentCatalog("agereading");
            if (Destroyed)
            {
                return;
            }
            await AppCore.Facade.GetProxy<AssetUtilityProxy>("AssetUtilityProxy").LoadSegmentCatalog("agereadingextra");
            if (Destroyed)
            {
                return;
            }

            var prefab = await AppCore.Res.LoadAsync<GameObject>("agereading.seg/prefab/maincontenttopitem_normal.prefab", Token);
            // A failed prefab load hides the window and ends the flow.
            if (prefab == null || prefab.Result == null)
            {
                Hide();
                return;
            }
            if (Destroyed)
            {
                return;
            }
            // The item is instantiated under the view, wrapped as a widget and anchored at the
            // centre, 59 units up. Clicking is disabled, and it stays hidden until the coroutine
            // shows it.
            var obj = Object.Instantiate(prefab.Result, _view.transform);
            _item = AddWidget<ArMainContentTopItemNormal>(obj.transform);
            _item.SetLayOut();
            _item.SetIsCanClick(false);
            var rectTransform = _item.transform.GetComponent<RectTransform>();
            rectTransform.anchorMin = Vector2.one * 0.5f;
            rectTransform.anchorMax = Vector2.one * 0.5f;
            rectTransform.anchoredPosition3D = new Vector3(0f, 59f, 0f);
            _item.InitData(_courseRewardData,false);
            _item.HideItem();

            // Voice 00020 plays when ExRewardType equals "音频"; any other type plays voice 00021.
            _path1 = _courseRewardData.ExRewardType == "音频"
                ? "characterconsolidate.seg/audio/voice/vhzty00020.ogg"
                : "characterconsolidate.seg/audio/voice/vhzty00021.ogg";
            _path2 = _courseRewardData.ExRewardKeyMusic;
            
            //增加奖励记录
            AppCore.Facade.GetProxy<StorageGuideDataProxy>("StorageGuideDataProxy").AddAgeReadingRewards(_currentId);
            // The coroutine runs alongside LoadContentItem, and its first wait loop reads the two
            // fields set just below.
            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, ShowCurrentBookStep());
            _countTime = 0;
            _isInLoadingItem = true;
            await _item.LoadContentItem();
            if (Destroyed)
            {
                return;
            }
            // The flag is cleared only when the window survived the load.
            _isInLoadingItem = false;
        }

        //展示当前
        private IEnumerator ShowCurrentBookStep()
        {
            //等待展示item出来
            while (_isInLoadingItem && _countTime < 1f)
            {
                _countTime += 0.02f;
                yield return null;
            }
            //加载成功，展示预先准备好的绘本
            _item.ShowItem();
            // PlayVoice is not awaited. It sets _isPlayVoice before its first await, so the later
            // voice wait sees the flag already set.
            PlayVoice();
            _item.ShowNewState();
            Audio.Sound.PlayAsync("characterconsolidate.seg/audio/sound/sfxcggg01137.ogg", Token);
            _item.transform.localPosition = Vector3.zero;
            _item.transform.DOLocalMoveY(50, 0.5f).SetLink(_item.gameObject);
            _item.transform.localScale = Vector3.zero;
            // Without ComplexData, a flat constant curve stands in for both easing curves.
            var animationCurve1 = AppCore.ComplexData != null ? AppCore.ComplexData.GetCurve("climbTreeJump") : AnimationCurve.Constant(0, 1, 0);
            _item.transform.DOScale(0.9f, 1f).SetLink(_item.gameObject).SetEase(animationCurve1);
           var rotate = Vector3.zero;
            var animationCurve2 = AppCore.ComplexData != null ? AppCore.ComplexData.GetCurve("pcPositionCure") : AnimationCurve.Constant(0, 1, 0);
            // This tweens a value from 0 to 360 into the y Euler angle, giving one full turn in
            // 0.5 s.
            DOTween.To(() => 0, x =>
            {
                rotate.y = x;
                _item.transform.localEulerAngles = rotate;
            }, 360, 0.5f).SetLink(_item.gameObject).SetEase(animationCurve2);
            yield return Coro.Wait(2);
            _countTime = 0;
            // After the fixed 2 s, this waits at most 250 frames (5 / 0.02) for the voice flag to
            // clear.
            while (_isPlayVoice && _countTime < 5f)
            {
                _countTime += 0.02f;
                yield return null;
            }

            //引导到额外奖励
            if (_view.RightDown_RectTransform.gameObject.activeSelf)
            {
                GameObject effect = _view.Extracurricular.transform.Find("汉字训练光圈提示").gameObject;
                _item.FlyToTarget(_view.Extracurricular.transform, () =>
                {
                    Transform transform = _view.Extracurricular.transform.Find("Button");
                    // When the item arrives, the button gets its own canvas at order 3 and the
                    // glow effect a sorting group at order 2. Both are on Window Layer, so the
                    // button draws above the effect.
                    Canvas canvas = transform.gameObject.AddComponent<Canvas>();
                    canvas.overrideSorting = true;
                    canvas.sortingLayerName = "Window Layer";
                    canvas.sortingOrder = 3;
                    UnityEngine.Rendering.SortingGroup sortingGroup = effect.AddComponent<UnityEngine.Rendering.SortingGroup>();
                    sortingGroup.sortingLayerName = "Window Layer";
                    sortingGroup.sortingOrder = 2;
                    EffectManager.PlayHolders(effect.name, effect);
                    var text = transform.Find("Text (TMP)").gameObject;
                    text.SetActive(false);
                    text.SetActive(true);
                });
                Audio.Sound.PlayAsync("characterconsolidate.seg/audio/sound/sfxcggg01138.ogg", Token);
                yield return Coro.Wait(1f);
                // The effect is hidden one second after the fly starts, by the coroutine and not
                // by the arrival callback.
                EffectManager.HideHolders(effect.name, effect);
            }
            else
            {
                _item.FlyToTarget(null);
                // This shrink takes 0.5 s, and the wait below matches it before Hide runs.
                _item.transform.DOScale(0, 0.5f).SetLink(_item.gameObject);
                yield return Coro.Wait(0.5f);
            }
            Hide();
        }

        /// <summary>
        /// 播放语音
        /// </summary>
        private async void PlayVoice()
        {
            // The flag stays true across both clips. It is cleared on a missing server clip or at
            // the end.
            _isPlayVoice = true;
            var info = await Audio.Voice.PlayAsync(_path1, Token);
            if (Destroyed)
            {
                return;
            }
            // A null result skips the second clip and goes straight to clearing the flag.
            if (info != null)
            {
                var length = (info).Length;
                if (length > 0)
                {
                    await UniTask.DelaySeconds(length);
                    if (Destroyed)
                    {
                        return;
                    }
                }

                if (!string.IsNullOrEmpty(_path2))
                {
                    var audioClip = await AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy").GetServerAudio(_path2, null, false);
                    // A destroyed window, null clip or zero-length clip clears the flag and stops
                    // before playing.
                    if (Destroyed || audioClip == null || audioClip.length <= 0)
                    {
                        _isPlayVoice = false;
                        return;
                    }
                    Audio.Voice.Play(audioClip.name, audioClip);
                    await UniTask.DelaySeconds(audioClip.length);
                    if (Destroyed)
                    {
                        return;
                    }
                }
            }
            _isPlayVoice = false;
        }
    }
}
