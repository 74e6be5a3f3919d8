/*
 * Binds the sprite atlas window's prefab objects to typed properties and creates its mediator.
 * InitFinder looks up each object by its path under the window root and caches the component the
 * mediator uses. InitMediator builds the mediator with this view and registers both through
 * PureMVCUtil. Every path here must match the hierarchy of the prefab at AB.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix.ChineseCharacter.Homeland
{
    /// <summary>
    /// The properties have private setters and only InitFinder assigns them, so they hold null
    /// until it runs.
    /// </summary>
    public class UI_Frm_HlLandSpriteAtlasView : WindowView
    {
        //UI_Frm_HlLandSpriteAtlasPrefab
        public const string AB = "homelandspeiteatlas.seg/prefab/ui_frm_hllandspriteatlas.prefab";

        //Panel
        public GameObject Panel { get; private set; }

        //Panel/NextPagePos
        public GameObject NextPagePos { get; private set; }

        //Panel/LastPagePos
        public GameObject LastPagePos { get; private set; }

        //SafeArea
        public GameObject SafeArea { get; private set; }
        public SafeAreaAdaptiveContainer SafeArea_SafeAreaAdaptiveContainer { get; private set; }

        //ReturnButton
        public GameObject ReturnButton { get; private set; }
        public Button ReturnButton_Button { get; private set; }

        //LastButoon
        public GameObject LastButoon { get; private set; }
        public Button LastButoon_Button { get; private set; }

        //NextButton
        public GameObject NextButton { get; private set; }
        public Button NextButton_Button { get; private set; }

        //PointBar
        public GameObject PointBar { get; private set; }

        //TitleText
        public GameObject TitleText { get; private set; }
        public TextMeshProUGUI TitleText_TextMeshProUGUI { get; private set; }

        //Effect
        public GameObject Effect { get; private set; }

        //ClickMask
        public GameObject ClickMask { get; private set; }
        public Image ClickMask_Image { get; private set; }

        protected override void InitMediator()
        {
            // The mediator is handed this view, so it reads the properties cached by InitFinder.
            UI_Frm_HlLandSpriteAtlasMediator UI_Frm_HlLandSpriteAtlasMediator = new UI_Frm_HlLandSpriteAtlasMediator(this);

            PureMVCUtil.InitViewMediator(this, UI_Frm_HlLandSpriteAtlasMediator);
        }

        protected override void InitFinder()
        {
            //Panel
            Panel = FindObject("Panel", transform);

            //Panel/NextPagePos
            NextPagePos = FindObject("Panel/NextPagePos", transform);

            //Panel/LastPagePos
            LastPagePos = FindObject("Panel/LastPagePos", transform);

            //SafeArea
            SafeArea = FindObject("Panel/按钮/SafeArea", transform);
            // GetComponent runs once here, and the mediator uses the cached component afterwards.
            SafeArea_SafeAreaAdaptiveContainer = SafeArea.GetComponent<SafeAreaAdaptiveContainer>();

            //ReturnButton
            ReturnButton = FindObject("Panel/按钮/SafeArea/ReturnButton", transform);
            // The return button sits inside SafeArea, so its path extends SafeArea's path. The
            // previous and next buttons sit beside SafeArea.
            ReturnButton_Button = ReturnButton.GetComponent<Button>();

            //LastButoon
            LastButoon = FindObject("Panel/按钮/LastButoon", transform);
            LastButoon_Button = LastButoon.GetComponent<Button>();

            //NextButton
            NextButton = FindObject("Panel/按钮/NextButton", transform);
            NextButton_Button = NextButton.GetComponent<Button>();

            //PointBar
            PointBar = FindObject("Panel/按钮/PointBar", transform);

            //TitleText
            TitleText = FindObject("Panel/按钮/标题/TitleText", transform);
            // The title text sits one node deeper, inside its own group.
            TitleText_TextMeshProUGUI = TitleText.GetComponent<TextMeshProUGUI>();

            //Effect
            Effect = FindObject("Panel/Effect", transform);


            //ClickMask
            ClickMask = FindObject("ClickMask", transform);
            // ClickMask is looked up at the window root, outside Panel.
            ClickMask_Image = ClickMask.GetComponent<Image>();
        }
    }
}
