/*
 * Sets up and handles a clickable thought bubble shown over a homeland building. InitThinkPop
 * stores the building type, sprite id and sex. For the holiday entrance it writes a greeting
 * chosen by the current holiday; for other buildings it loads a building texture asynchronously
 * and puts it on the bubble's mesh. A click on the holiday bubble plays a voice line, clears the
 * sprite id so ShowPop no longer shows it, and hides the bubble a second later. A click on any
 * other bubble sends the building type as a notification and stores the sprite id on
 * HomelandProxy.
 */
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlLandSpriteThinkPopWidget : HlSpriteThinkPopBaseWidget
    {
        private HlBuildingType _buildingType;
        private string _spriteId;
        private int _sex;
        private HomelandProxy _homelandProxy;

        public async void InitThinkPop(HlBuildingType buildingType, string spriteId, int sex)
        {
            _homelandProxy = AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy");
            _buildingType = buildingType;
            _spriteId = spriteId;
            _sex = sex;
            // The holiday entrance bubble sits on the opposite side in x from the building bubbles
            // and never loads a texture.
            if (_buildingType == HlBuildingType.节日入口)
            {
                _offsetPos = new Vector3(-0.5f, 1, -0.5f);
                HlMainLandProxy hlMainLandProxy = AppCore.Facade.GetProxy<HlMainLandProxy>("HlMainLandProxy");
                // Holidays not listed here leave the text as it already is.
                switch (hlMainLandProxy.CurrentHolidayType)
                {
                    case HolidayType.端午节:
                        FindObject("Text (TMP)", transform).GetComponent<TMP_Text>().text = "端午安康";
                        break;
                    case HolidayType.游泳比赛:
                        FindObject("Text (TMP)", transform).GetComponent<TMP_Text>().text = "暑假快乐";
                        break;
                }
                return;
            }
            _offsetPos = new Vector3(0.5f, 1, -0.5f);
            var res = await AppCore.Res.LoadAsync<Texture>(GetPopPath(),Token);
            // The widget can be disposed while the load is pending, and a failed load has no
            // texture to apply, so both cases stop here.
            if (IsDisposed || !res.IsLoaded)
            {
                return;
            }
            // Replaces the main texture on the bubble's mesh material with the building picture
            // chosen by GetPopPath.
            FindObject("浮想框/建筑", transform).GetComponent<MeshRenderer>().material.SetTexture("_MainTex", res.Result);
        }

        protected override void ClickUp(PointerEventData data)
        {
            base.ClickUp(data);
            if (_buildingType == HlBuildingType.节日入口)
            {
                switch (AppCore.Facade.GetProxy<HlMainLandProxy>("HlMainLandProxy").CurrentHolidayType)
                {
                    case HolidayType.端午节:
                        // Sex 1 selects one voice file; any other value selects the second.
                        if (_sex == 1)
                        {
                            _homelandProxy.PlayVoice("homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09010.ogg");
                        }
                        else
                        {
                            _homelandProxy.PlayVoice("homelandaudio.seg/homelandholiday/dagonboat/audio/voice/vjld09011.ogg");
                        }
                        break;
                    case HolidayType.游泳比赛:
                        if (_sex == 1)
                        {
                            _homelandProxy.PlayVoice("homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10018.ogg");
                        }
                        else
                        {
                            _homelandProxy.PlayVoice("homelandaudio.seg/homelandholiday/swimminggame/audio/voice/vjld10019.ogg");
                        }
                        break;
                }
                // An empty id makes ShowPop return early, so the holiday bubble stays hidden after
                // being clicked.
                _spriteId = string.Empty;
                // Hides the bubble after 1 second, which leaves time for the voice line to start.
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { gameObject.SetActive(false); }, 1f, true);
                return;
            }
            // Non-holiday clicks send the building type as a notification and record this sprite
            // id on HomelandProxy.
            AppCore.Facade.SendNotification("homelandmainlandcmds_click_pop_to_building",_buildingType);
            AppCore.Facade.GetProxy<HomelandProxy>("HomelandProxy").SetTempSpriteId(_spriteId);
        }
        
        public override void ShowPop()
        {
            // Skips showing once the id has been cleared by a holiday click.
            if(_spriteId == string.Empty)
            {
                return;
            }
            base.ShowPop();
        }

        private string GetPopPath()
        {
            switch (_buildingType)
            {
                case HlBuildingType.公园:
                    return "homelandmainland.seg/texture/公园.png";
                case HlBuildingType.超市:
                    return "homelandmainland.seg/texture/超市.png";
                case HlBuildingType.精灵之家:
                    return "homelandmainland.seg/texture/精灵小屋.png";
                // 挑战塔 and any type not listed above both use the 挑战塔 texture.
                case HlBuildingType.挑战塔:
                default:
                    return "homelandmainland.seg/texture/挑战塔.png";
            }
        }

        protected HlLandSpriteThinkPopWidget(UnityEngine.Transform transform) : base(transform)
        {

        }
    }
}
