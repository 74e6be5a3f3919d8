using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// Wardrobe decoration assets that WardrobeAssetsLoader.Preload keeps for the decoration
    /// labels: the item cell, the selected-item frame, the tab images and the list backgrounds of
    /// the hat, headwear and sticker tabs.
    /// </summary>
    public class WardrobeDecorationAssets
    {
        public Transform Decorative_item_001;
        public Sprite Decorative_ToolSelectImage;
        public Sprite Decorative_labelSelect;
        public Sprite Decorative_labelUnSelect;
        public Sprite DecorarativeWidgetBg_Hat;
        public Sprite DecorarativeWidgetBg_HeadGear;
        public Sprite DecorarativeWidgetBg_BrandedAffixed;
    }
}
