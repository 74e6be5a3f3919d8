/*
 * Holds references to the video-play window's UI. AB holds its prefab path, and InitMediator
 * creates a UI_Wnd_VideoPlayViewMediator and registers it through PureMVCUtil. InitFinder resolves
 * each node by a path relative to the window's transform and caches the GameObject, usually with
 * one component taken from it. The paths mix Chinese and Latin node names and must match the
 * prefab hierarchy exactly; the property names are the identifiers used for those nodes.
 */
using ILRuntime.Redstone.UGUIProxies;
using System;
using System.Collections.Concurrent;
using Object = UnityEngine.Object;
using System.Threading;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.Networking;
using static XPI.Res;
using XPI;
using TMPro;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_VideoPlayViewView : WindowView
    {
        /// <summary>
        /// Prefab path for this window inside the agereading section.
        /// </summary>
        public const string AB = "agereading.seg/prefab/videoplayview/ui_wnd_videoplayview.prefab";
        public GameObject Download { get; private set; }
        public Button Download_Button { get; private set; }
        public GameObject Lock { get; private set; }
        public Button Lock_Button { get; private set; }
        public GameObject ToScreen { get; private set; }
        public Button ToScreen_Button { get; private set; }
        public GameObject Back { get; private set; }
        public Button Back_Button { get; private set; }
        public GameObject FullMask { get; private set; }
        public Image FullMask_Image { get; private set; }
        public GameObject Video { get; private set; }
        public VideoPlayer Video_VideoPlayer { get; private set; }
        public GameObject Mask { get; private set; }
        public Image Mask_Image { get; private set; }
        public Mask Mask_Mask { get; private set; }
        public GameObject Loading { get; private set; }
        public RawImage Loading_RawImage { get; private set; }
        public GameObject Xiao_di_da { get; private set; }
        public Image Xiao_di_da_Image { get; private set; }
        public GameObject View { get; private set; }
        public RawImage View_RawImage { get; private set; }
        public GameObject DisplayUGUI { get; private set; }
        public GameObject NoNetwork { get; private set; }
        public RawImage NoNetwork_RawImage { get; private set; }
        public GameObject Shua_xin { get; private set; }
        public Button Shua_xin_Button { get; private set; }
        public GameObject Control { get; private set; }
        public RectTransform Control_RectTransform { get; private set; }
        public GameObject Play { get; private set; }
        public Button Play_Button { get; private set; }
        public GameObject Pause { get; private set; }
        public Image Pause_Image { get; private set; }
        public GameObject Slider { get; private set; }
        /// <summary>
        /// Qualified with its namespace because the GameObject property named Slider hides the type
        /// name inside this class.
        /// </summary>
        public UnityEngine.UI.Slider Slider_Slider { get; private set; }
        public GameObject CurTime { get; private set; }
        public TextMeshProUGUI CurTime_TextMeshProUGUI { get; private set; }
        public GameObject AllTime { get; private set; }
        public TextMeshProUGUI AllTime_TextMeshProUGUI { get; private set; }
        public GameObject UnLock { get; private set; }
        public Image UnLock_Image { get; private set; }
        public GameObject PlayMenu { get; private set; }
        public ScrollRect PlayMenu_ScrollRect { get; private set; }
        public GameObject Content { get; private set; }

        /// <summary>
        /// The view builds its own mediator, passing itself as the view component.
        /// </summary>
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_VideoPlayViewMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// Each component is read right after its node is found. If FindObject yields null for a
        /// path, the following GetComponent call throws.
        /// </summary>
        protected override void InitFinder()
        {
            // Download, Lock and ToScreen sit under SafeArea/RightTop, and Back under
            // SafeArea/LeftTop.
            Download = FindObject("SafeArea/RightTop/下载", transform);
            Download_Button = Download.GetComponent<Button>();
            Lock = FindObject("SafeArea/RightTop/锁屏", transform);
            Lock_Button = Lock.GetComponent<Button>();
            ToScreen = FindObject("SafeArea/RightTop/投屏", transform);
            ToScreen_Button = ToScreen.GetComponent<Button>();
            Back = FindObject("SafeArea/LeftTop/返回键", transform);
            Back_Button = Back.GetComponent<Button>();
            // FullMask and video are direct children of PlayView, alongside the Mask node.
            FullMask = FindObject("PlayView/FullMask", transform);
            FullMask_Image = FullMask.GetComponent<Image>();
            Video = FindObject("PlayView/video", transform);
            Video_VideoPlayer = Video.GetComponent<VideoPlayer>();
            Mask = FindObject("PlayView/Mask", transform);
            Mask_Image = Mask.GetComponent<Image>();
            // Mask keeps both an Image and a Mask component; Unity's Mask clips the graphics of
            // its children, which include Loading, View, NoNetwork and Control.
            Mask_Mask = Mask.GetComponent<Mask>();
            Loading = FindObject("PlayView/Mask/Loading", transform);
            Loading_RawImage = Loading.GetComponent<RawImage>();
            Xiao_di_da = FindObject("PlayView/Mask/Loading/小滴答", transform);
            Xiao_di_da_Image = Xiao_di_da.GetComponent<Image>();
            View = FindObject("PlayView/Mask/View", transform);
            View_RawImage = View.GetComponent<RawImage>();
            // DisplayUGUI is cached only as a GameObject, with no component taken from it.
            DisplayUGUI = FindObject("PlayView/Mask/View/_DisplayUGUI", transform);
            NoNetwork = FindObject("PlayView/Mask/NoNetwork", transform);
            NoNetwork_RawImage = NoNetwork.GetComponent<RawImage>();
            // Shua_xin is a button nested inside the NoNetwork node.
            Shua_xin = FindObject("PlayView/Mask/NoNetwork/刷新", transform);
            Shua_xin_Button = Shua_xin.GetComponent<Button>();
            Control = FindObject("PlayView/Mask/Control", transform);
            Control_RectTransform = Control.GetComponent<RectTransform>();
            Play = FindObject("PlayView/Mask/Control/Play", transform);
            Play_Button = Play.GetComponent<Button>();
            // Pause is a child of the Play button, not a sibling of it.
            Pause = FindObject("PlayView/Mask/Control/Play/Pause", transform);
            Pause_Image = Pause.GetComponent<Image>();
            Slider = FindObject("PlayView/Mask/Control/Slider", transform);
            Slider_Slider = Slider.GetComponent<UnityEngine.UI.Slider>();
            CurTime = FindObject("PlayView/Mask/Control/当前时间", transform);
            CurTime_TextMeshProUGUI = CurTime.GetComponent<TextMeshProUGUI>();
            AllTime = FindObject("PlayView/Mask/Control/总时间", transform);
            AllTime_TextMeshProUGUI = AllTime.GetComponent<TextMeshProUGUI>();
            // UnLock sits under PlayView outside Mask, so the Mask component does not clip it.
            UnLock = FindObject("PlayView/UnLock", transform);
            UnLock_Image = UnLock.GetComponent<Image>();
            PlayMenu = FindObject("PlayMenu", transform);
            PlayMenu_ScrollRect = PlayMenu.GetComponent<ScrollRect>();
            // Content is the node under PlayMenu's Viewport and is cached only as a GameObject.
            Content = FindObject("PlayMenu/Viewport/Content", transform);
        }
    }
}
