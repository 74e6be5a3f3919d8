/*
 * Drives a holiday-event entry button on the story map. LoadIcon stores the holiday type and fills
 * in the button's icon and label. GetDownloadModule and GetModuleType map that stored type to
 * SharjahEventProxy values, falling back to the 精灵岛 entries for any other type. EnterScene instead
 * reads the current holiday type from HomelandCommonProxy, plays that holiday's voice and loads
 * its scene with the holiday segments. LoadSuccess then calls SetTempIsFormMapToHomeland(1).
 */
using Cysharp.Threading.Tasks;

using TMPro;

using UnityEngine;
using UnityEngine.UI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class EntryHolidayGameWidget : EntryButtonBaseWidget
    {
        /// <summary>
        /// Set only by LoadIcon. Until then it holds the enum's default value, and that value
        /// decides what the two mapping methods return.
        /// </summary>
        private HolidayType _holidayType;

        public GameObject Icon { get; private set; }

        public Image Icon_Image { get; private set; }
    
        public const string AB = "_com#storymap/prefab/ui/entrybutton/entryholidaygame.prefab";
        public EntryHolidayGameWidget(UnityEngine.Transform transform) : base(transform) { }

        protected EntryHolidayGameWidget(UnityEngine.Transform transform, object parent) : base(transform, parent)
        {
        }

        #region build-in

        protected override void InitFinder() {
            base.InitFinder();
            Icon = BaseView.FindObject("Button/Icon", transform);
            Icon_Image = Icon.GetComponent<Image>();
        }
        #endregion
        
        protected override async void EnterScene()
        {
            // 这里要进的场景，是没有重定向的活动场景
            var holidayType = AppCore.Facade.GetProxy<HomelandCommonProxy>(nameof(HomelandCommonProxy)).GetCurrentHolidayType(true);
            // Any holiday type other than the two handled here plays no voice and loads no scene.
            switch (holidayType)
            {
                case HolidayType.端午节:
                    var dragonBoatVoice = await Audio.Voice.PlayAsync("_com#storymap/audio/voice/vjld09009.ogg", Token);
                    // Each branch checks IsDisposed again after the awaited voice, because the
                    // widget may be gone before the scene load starts.
                    if (IsDisposed) return;
                    dragonBoatVoice.MarkAsCrossSceneAudio();//切换场景音频淡出操作
                    _assetUtility.LoadScene("homelanddragonboat.seg/homelanddragonboat.unity", AppCore.Facade.GetProxy<SegmentProxy>(nameof(SegmentProxy)).GetHolidaySegments().ToArray(),ProjectID.Main,
                        LoadSuccess,LoadFail);
                    break;
                case HolidayType.游泳比赛:
                    var swimmingVoice = await Audio.Voice.PlayAsync("_com#storymap/audio/voice/vjld10017.ogg", Token);
                    if (IsDisposed) return;
                    swimmingVoice.MarkAsCrossSceneAudio();//切换场景音频淡出操作
                    _assetUtility.LoadScene("homelandswimminggame.seg/homelandswimminggame.unity", AppCore.Facade.GetProxy<SegmentProxy>(nameof(SegmentProxy)).GetHolidaySegments().ToArray(),ProjectID.Main,
                    LoadSuccess,LoadFail);
                    break;
                default:
                    break;
            }
        }
        
        void LoadSuccess()
        {
            AppCore.Facade.GetProxy<HomelandCommonProxy>(nameof(HomelandCommonProxy)).SetTempIsFormMapToHomeland(1);
        }

        void LoadFail()
        {

        }

        protected override SharjahEventProxy.DownloadModule GetDownloadModule()
        {
            switch (_holidayType)
            {
                case HolidayType.端午节:
                    return SharjahEventProxy.DownloadModule.端午节;
                case HolidayType.游泳比赛:
                    return SharjahEventProxy.DownloadModule.游泳比赛;
                default:
                    return SharjahEventProxy.DownloadModule.精灵岛;
            }
        }

        protected override SharjahEventProxy.ModuleType GetModuleType()
        {
            switch (_holidayType)
            {
                case HolidayType.端午节:
                    return SharjahEventProxy.ModuleType.端午节;
                case HolidayType.游泳比赛:
                    return SharjahEventProxy.ModuleType.游泳比赛;
                default:
                    return SharjahEventProxy.ModuleType.精灵岛;
            }
        }

        public async UniTaskVoid LoadIcon(HolidayType holidayType,  string spritePath, string iconName)
        {
            _holidayType = holidayType;
            if (_holidayType == HolidayType.游泳比赛)
            {
                // The swimming-contest icon is moved to anchored position (0, 8); every other type
                // keeps its position.
                Icon_Image.GetComponent<RectTransform>().anchoredPosition = Vector2.up * 8;
            }
            // The sprite load is synchronous. If the widget is disposed or the load fails, the
            // method returns without setting the sprite, showing the icon or changing the label.
            var operation = AppCore.Res.Load<Sprite>(spritePath);
            if (IsDisposed || operation == null || !operation.IsLoaded) return;
            Icon_Image.sprite = operation.Result;
            // SetNativeSize resizes the image to the loaded sprite's own size before the icon is
            // shown.
            Icon_Image.SetNativeSize(); 
            Icon_Image.gameObject.SetActive(true);
            var nameText = BaseView.FindObject("Button/Text (TMP)", transform).GetComponent<TMP_Text>();
            nameText.text = iconName;
            await UniTask.CompletedTask;
        }
    }
}
