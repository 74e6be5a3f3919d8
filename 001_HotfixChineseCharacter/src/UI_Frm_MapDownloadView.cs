/*
 * Binds the map download window prefab to typed references and creates its mediator. InitMediator
 * pairs a new UI_Frm_MapDownloadMediator with this view. InitFinder resolves each child by path
 * from the view root and caches it with its Button, Image or TextMeshProUGUI component. The
 * mediator uses these for the return button, the progress fill and label, and the map icon.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Hotfix.ChineseCharacter
{
     public class UI_Frm_MapDownloadView : WindowView
    {
        /// <summary>
        /// Asset path of the prefab this window is built from.
        /// </summary>
        public const string AB = "comaddition.seg/prefab/ui_frm_mapdownload.prefab";

        public GameObject LeftTop { get; private set; }
        /// <summary>
        /// The GameObject is registered with the TV remote controller as button 0, while its Button
        /// carries the click listener.
        /// </summary>
        public GameObject ReturnBtn { get; private set; }
        public Button ReturnBtn_Button { get; private set; }
        public GameObject Center { get; private set; }
        public Image Center_Image { get; private set; }
        public GameObject Fill { get; private set; }
        public Image Fill_Image { get; private set; }
        public GameObject Progress { get; private set; }
        public TextMeshProUGUI Progress_TextMeshProUGUI { get; private set; }
        public GameObject Dian1 { get; private set; }
        public TextMeshProUGUI Dian1_TextMeshProUGUI { get; private set; }
        public GameObject Dian2 { get; private set; }
        public TextMeshProUGUI Dian2_TextMeshProUGUI { get; private set; }
        public GameObject Dian3 { get; private set; }
        public TextMeshProUGUI Dian3_TextMeshProUGUI { get; private set; }
        /// <summary>
        /// The mediator tweens this object up and down and replaces Map_Image's sprite with a
        /// per-map icon.
        /// </summary>
        public GameObject Map { get; private set; }
        public Image Map_Image { get; private set; }
        
        protected override void InitMediator()
        {
            // The mediator's constructor casts this view back to UI_Frm_MapDownloadView and keeps
            // it.
            var mediator = new UI_Frm_MapDownloadMediator( this );
            PureMVCUtil.InitViewMediator( this, mediator ); 
        }
         
        protected override void InitFinder()
        {
            // Paths are relative to this view's transform and must match the prefab, including its
            // non-ASCII node names; GetComponent yields null when a node lacks the component.
            LeftTop = FindObject( "SafeArea/_LeftTop", gameObject.transform );
            ReturnBtn = FindObject( "SafeArea/_LeftTop/ReturnBtn", gameObject.transform );
            ReturnBtn_Button = ReturnBtn.GetComponent<Button>();
            Center = FindObject( "_Center", gameObject.transform );
            Center_Image = Center.GetComponent<Image>();
            Fill = FindObject( "_Center/进度条/Slider/FillArea/Fill", gameObject.transform );
            Fill_Image = Fill.GetComponent<Image>();
            Progress = FindObject( "_Center/进度条/progress", gameObject.transform );
            Progress_TextMeshProUGUI = Progress.GetComponent<TextMeshProUGUI>();
            Dian1 = FindObject( "_Center/进度条/文字提示/点1", gameObject.transform );
            Dian1_TextMeshProUGUI = Dian1.GetComponent<TextMeshProUGUI>();
            Dian2 = FindObject( "_Center/进度条/文字提示/点2", gameObject.transform );
            Dian2_TextMeshProUGUI = Dian2.GetComponent<TextMeshProUGUI>();
            Dian3 = FindObject( "_Center/进度条/文字提示/点3", gameObject.transform );
            Dian3_TextMeshProUGUI = Dian3.GetComponent<TextMeshProUGUI>();
            Map = FindObject( "_Center/Map", gameObject.transform );
            Map_Image = Map.GetComponent<Image>();
        }
    }
}
