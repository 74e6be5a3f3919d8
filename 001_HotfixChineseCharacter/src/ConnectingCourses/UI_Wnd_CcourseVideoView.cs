/*
 * Holds typed references to the video window prefab's GameObjects and components and creates its
 * mediator. InitFinder looks up each object by a path below the window transform and caches the
 * components the mediator needs, such as Play_Button, Mask, Slider_Slider, View and DisplayUGUI.
 * InitMediator builds UI_Wnd_CcourseVideoMediator around this view, which the mediator's cast to
 * this type depends on.
 */
using DG.Tweening;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using XPI;
using Image = UnityEngine.UI.Image;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class UI_Wnd_CcourseVideoView : WindowView
    {
        /// <summary>
        /// Declared with new to hide the base AB; it is the asset bundle path of this window's
        /// prefab.
        /// </summary>
        public new const string AB = "connectingcourses.seg/prefab/video/ui_wnd_ccoursevideo.prefab";

		/// <summary>
		/// Each property has a private setter, so only InitFinder assigns them, and they are null
		/// until it runs.
		/// </summary>
		public GameObject FullMask { get; private set; }

		public Image FullMask_Image { get; private set; }

		public GameObject Video { get; private set; }

		public UnityEngine.Video.VideoPlayer Video_VideoPlayer { get; private set; }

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

		public GameObject Control { get; private set; }

		public RectTransform Control_RectTransform { get; private set; }

		public GameObject Play { get; private set; }

		public Button Play_Button { get; private set; }

		public GameObject Pause { get; private set; }

		public Image Pause_Image { get; private set; }

		public GameObject Slider { get; private set; }

		public Slider Slider_Slider { get; private set; }

		public GameObject CurTime { get; private set; }

		public TextMeshProUGUI CurTime_TextMeshProUGUI { get; private set; }

		public GameObject AllTime { get; private set; }

		public TextMeshProUGUI AllTime_TextMeshProUGUI { get; private set; }

		public GameObject Back { get; private set; }

		public Button Back_Button { get; private set; }

		protected override void InitMediator()
        {
            // The view passes itself in, so the mediator's as cast to this view type succeeds.
            var viewMediator = new UI_Wnd_CcourseVideoMediator(this);
            PureMVCUtil.InitViewMediator(this, viewMediator);
        }

		protected override void InitFinder()
        {
            // Paths are relative to this window's transform and must match the prefab hierarchy
            // exactly, including the Chinese-named nodes. GetComponent returns null when the
            // component is absent.
            FullMask = FindObject("PlayView/FullMask", transform);
            FullMask_Image = FullMask.GetComponent<Image>();
            Video = FindObject("PlayView/video", transform);
            Video_VideoPlayer = Video.GetComponent<UnityEngine.Video.VideoPlayer>();
            Mask = FindObject("PlayView/Mask", transform);
            Mask_Image = Mask.GetComponent<Image>();
            Mask_Mask = Mask.GetComponent<Mask>();
            // Loading, View, NoNetwork and Control all sit under Mask, so its Mask component clips
            // their graphics to the mask area.
            Loading = FindObject("PlayView/Mask/Loading", transform);
            Loading_RawImage = Loading.GetComponent<RawImage>();
            Xiao_di_da = FindObject("PlayView/Mask/Loading/小滴答", transform);
            Xiao_di_da_Image = Xiao_di_da.GetComponent<Image>();
            View = FindObject("PlayView/Mask/View", transform);
            View_RawImage = View.GetComponent<RawImage>();
            // This object is a child of View, and the mediator deactivates it on Harmony devices.
            DisplayUGUI = FindObject("PlayView/Mask/View/_DisplayUGUI", transform);
            NoNetwork = FindObject("PlayView/Mask/NoNetwork", transform);
            NoNetwork_RawImage = NoNetwork.GetComponent<RawImage>();
            Control = FindObject("PlayView/Mask/Control", transform);
            Control_RectTransform = Control.GetComponent<RectTransform>();
            Play = FindObject("PlayView/Mask/Control/Play", transform);
            Play_Button = Play.GetComponent<Button>();
            // Pause is nested inside the Play button, so it moves and hides together with that
            // button.
            Pause = FindObject("PlayView/Mask/Control/Play/Pause", transform);
            Pause_Image = Pause.GetComponent<Image>();
            Slider = FindObject("PlayView/Mask/Control/Slider", transform);
            Slider_Slider = Slider.GetComponent<Slider>();
            CurTime = FindObject("PlayView/Mask/Control/当前时间", transform);
            CurTime_TextMeshProUGUI = CurTime.GetComponent<TextMeshProUGUI>();
            AllTime = FindObject("PlayView/Mask/Control/总时间", transform);
            AllTime_TextMeshProUGUI = AllTime.GetComponent<TextMeshProUGUI>();
            // Back lives under SafeArea rather than PlayView, so the PlayView mask does not clip
            // it.
            Back = FindObject("SafeArea/LeftTop/返回键", transform);
            Back_Button = Back.GetComponent<Button>();
        }
    }
}
