/*
 * Finds the background and bar of the fill bar prefab and gathers the bar's first five children as
 * cell images. It then creates and registers a UI_Wnd_HorizontalFillBarMediator.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_HorizontalFillBarView : WindowView
    {
        public const string AB = "globalassets.seg/prefab/ui_wnd_horizontalfillbar.prefab";
        
        public GameObject Bg { get; private set; }
        public Image Bg_Image { get; private set; }
        public Transform Bar { get; private set; }
        public Image[] GridImages { get; private set; }

        protected override void InitMediator()
        {
            UI_Wnd_HorizontalFillBarMediator mediator = new UI_Wnd_HorizontalFillBarMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            Bg = FindObject("_Bg", transform); 
            Bg_Image = Bg.GetComponent<Image>();
            Bar = FindObject("Bar", transform).transform;
            // Cells are taken by child order, so Bar needs at least five children, each with an
            // Image. The mediator relies on this order when it reshuffles cells.
            GridImages = new Image[5];
            for (int i = 0; i < 5; i++)
            {
                GridImages[i] = Bar.GetChild(i).GetComponent<Image>();
            }
        }
    }
}
