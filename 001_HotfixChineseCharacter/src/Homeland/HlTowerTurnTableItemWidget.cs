/*
 * Configures one turntable slot from a HlTowerGiftData: by gift type it writes a +count label,
 * swaps the slot image for a seed, food or building sprite looked up through
 * HlChallengeTowerProxy, or sets a fixed label, and keeps the data for GetCurrentData.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlTowerTurnTableItemWidget : BaseWidget
    {
        private HlTowerGiftData _currentGiftData;
        private TextMeshProUGUI _text;

        protected override void Initialize()
        {
            // The label must be the first child of the slot.
            _text = transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        }

        public void InitItemData(HlTowerGiftData giftData)
        {
            _currentGiftData = giftData;
            // Types not listed here fall to the default branch and leave the slot as the prefab
            // built it.
            switch (_currentGiftData.giftType)
            {
                default:
                    break;
                case HlTowerTurnTableGiftType.小红花:
                case HlTowerTurnTableGiftType.换题:
                    // With isSpecialWithSpriteHouse set, the label is left untouched and no count
                    // is shown.
                    if (!AppCore.Facade.GetProxy<HlChallengeTowerProxy>("HlChallengeTowerProxy")
                            .isSpecialWithSpriteHouse)
                    {
                        _text.gameObject.SetActive(true);
                        _text.text = $"+{giftData.count}";
                    }
                    break;
                case HlTowerTurnTableGiftType.种子:
                    var seedImage = transform.GetComponent<Image>();
                    // The seed sprite is looked up by the enum name of toolType.
                    seedImage.sprite = AppCore.Facade.GetProxy<HlChallengeTowerProxy>("HlChallengeTowerProxy")
                        .GetGiftSeedSprite(_currentGiftData.toolType.ToString());
                    seedImage.rectTransform.sizeDelta = new Vector2(160, 160);
                    _text.gameObject.SetActive(false);
                    break;
                case HlTowerTurnTableGiftType.食物:
                    var foodImage = transform.GetComponent<Image>();
                    foodImage.sprite = AppCore.Facade.GetProxy<HlChallengeTowerProxy>("HlChallengeTowerProxy")
                        .GetGiftMenuSprite();
                    foodImage.rectTransform.sizeDelta = new Vector2(160, 160);
                    _text.gameObject.SetActive(false);
                    break;
                case HlTowerTurnTableGiftType.建筑:
                    var buildingImage = transform.GetComponent<Image>();
                    buildingImage.sprite = AppCore.Facade.GetProxy<HlChallengeTowerProxy>("HlChallengeTowerProxy")
                        .GetToolSprite(_currentGiftData.toolType.ToString());
                    // Building icons are 280 instead of 160 and shifted 30 to the right; the shift
                    // adds to the current position, so a second call on the same slot moves it 60
                    // in total.
                    buildingImage.rectTransform.sizeDelta = new Vector2(280, 280);
                    var p = buildingImage.rectTransform.anchoredPosition;
                    p.x += 30;
                    buildingImage.rectTransform.anchoredPosition = p;
                    _text.gameObject.SetActive(false);
                    break;
                case HlTowerTurnTableGiftType.谢谢参与:
                    // Sets the text only; the label's active state stays whatever it was.
                    _text.text = "谢谢参与";
                    break;
            }
        }

        public HlTowerGiftData GetCurrentData()
        {
            // Null until InitItemData has run.
            return _currentGiftData;
        }

        protected HlTowerTurnTableItemWidget(Transform transform) : base(transform)
        {
        }
    }
}
