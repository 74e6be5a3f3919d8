/*
 * Gives an audio player window typed access to the parts of its prefab: a cover RawImage, lyric
 * area texts, playback buttons, a time slider, time labels, loop and list buttons, a back button,
 * a title and an AudioSource. InitFinder resolves each part by a slash-separated path under this
 * view's transform and caches the GameObject together with a component read from it. InitMediator
 * builds a UI_Wnd_ARAudioPlayViewMediator around this instance and hands both to
 * PureMVCUtil.InitViewMediator. All setters are private, so these references change only inside
 * this class.
 */
namespace Hotfix.ChineseCharacter
{
	public class UI_Wnd_ARAudioPlayViewView : WindowView
	{
        /// <summary>
        /// Prefab asset path, exposed as a public constant; nothing in this class reads it.
        /// </summary>
        public const string AB = "agereading.seg/prefab/audioplayview/ui_wnd_araudioplayview.prefab";
		/// <summary>
		/// Parts come as pairs: the GameObject and a component cached from it, named with the
		/// component type as suffix; Translation, Play and PlayType carry two components each and
		/// so have three properties.
		/// </summary>
		public UnityEngine.GameObject CD { get; private set; }
		public UnityEngine.RectTransform CD_RectTransform { get; private set; }
		public UnityEngine.GameObject CoverImage { get; private set; }
		public UnityEngine.UI.RawImage CoverImage_RawImage { get; private set; }
		public UnityEngine.GameObject CDEffect { get; private set; }
		public UnityEngine.GameObject Guang_die_zhen { get; private set; }
		public UnityEngine.UI.Image Guang_die_zhen_Image { get; private set; }
		public UnityEngine.GameObject LrcObj { get; private set; }
		public UnityEngine.UI.Image LrcObj_Image { get; private set; }
		public UnityEngine.GameObject LrcTitle { get; private set; }
		public TMPro.TextMeshProUGUI LrcTitle_TextMeshProUGUI { get; private set; }
		public UnityEngine.GameObject Author { get; private set; }
		public TMPro.TextMeshProUGUI Author_TextMeshProUGUI { get; private set; }
		public UnityEngine.GameObject Translation { get; private set; }
		public TMPro.TextMeshProUGUI Translation_TextMeshProUGUI { get; private set; }
		public UnityEngine.RectTransform Translation_RectTransform { get; private set; }
		public UnityEngine.GameObject Last { get; private set; }
		public UnityEngine.UI.Button Last_Button { get; private set; }
		public UnityEngine.GameObject Next { get; private set; }
		public UnityEngine.UI.Button Next_Button { get; private set; }
		public UnityEngine.GameObject Play { get; private set; }
		public UnityEngine.UI.Button Play_Button { get; private set; }
		public UnityEngine.UI.Image Play_Image { get; private set; }
		public UnityEngine.GameObject Pause { get; private set; }
		public UnityEngine.UI.Image Pause_Image { get; private set; }
		public UnityEngine.GameObject Time { get; private set; }
		public UnityEngine.UI.Slider Time_Slider { get; private set; }
		public UnityEngine.GameObject CurrentTime { get; private set; }
		public TMPro.TextMeshProUGUI CurrentTime_TextMeshProUGUI { get; private set; }
		public UnityEngine.GameObject EndTime { get; private set; }
		public TMPro.TextMeshProUGUI EndTime_TextMeshProUGUI { get; private set; }
		public UnityEngine.GameObject PlayType { get; private set; }
		public UnityEngine.UI.Button PlayType_Button { get; private set; }
		public UnityEngine.UI.Image PlayType_Image { get; private set; }
		public UnityEngine.GameObject OneSingle { get; private set; }
		public UnityEngine.UI.Image OneSingle_Image { get; private set; }
		public UnityEngine.GameObject OpenList { get; private set; }
		public UnityEngine.UI.Button OpenList_Button { get; private set; }
		public UnityEngine.GameObject Back { get; private set; }
		public UnityEngine.UI.Button Back_Button { get; private set; }
		public UnityEngine.GameObject Title { get; private set; }
		public TMPro.TextMeshProUGUI Title_TextMeshProUGUI { get; private set; }
		public UnityEngine.GameObject Audio { get; private set; }
		public UnityEngine.AudioSource Audio_AudioSource { get; private set; }

        /// <summary>
        /// The mediator is given this same instance whose properties InitFinder fills.
        /// </summary>
        protected override void InitMediator()
        {
			var _mediator = new UI_Wnd_ARAudioPlayViewMediator(this);
			PureMVCUtil.InitViewMediator(this, _mediator);
        }
        protected override void InitFinder()
        {
			// Every lookup passes this view's transform, so paths are relative to the window's
			// root rather than the scene; each GetComponent call reads the object found on the
			// line before it, so each find-then-get pair must stay in this order.
			CD = BaseView.FindObject("CD", transform);
			CD_RectTransform = CD.GetComponent<UnityEngine.RectTransform>();
			CoverImage = BaseView.FindObject("CD/Mask/CoverImage", transform);
			CoverImage_RawImage = CoverImage.GetComponent<UnityEngine.UI.RawImage>();
			// Only the GameObject is kept here, unlike the other parts, which also cache a
			// component.
			CDEffect = BaseView.FindObject("CD/cd中/音符特效", transform);
			Guang_die_zhen = BaseView.FindObject("光碟针", transform);
			Guang_die_zhen_Image = Guang_die_zhen.GetComponent<UnityEngine.UI.Image>();
			LrcObj = BaseView.FindObject("歌词区", transform);
			LrcObj_Image = LrcObj.GetComponent<UnityEngine.UI.Image>();
			LrcTitle = BaseView.FindObject("歌词区/LrcTitle", transform);
			LrcTitle_TextMeshProUGUI = LrcTitle.GetComponent<TMPro.TextMeshProUGUI>();
			Author = BaseView.FindObject("歌词区/作者", transform);
			Author_TextMeshProUGUI = Author.GetComponent<TMPro.TextMeshProUGUI>();
			Translation = BaseView.FindObject("歌词区/译文/Translation", transform);
			Translation_TextMeshProUGUI = Translation.GetComponent<TMPro.TextMeshProUGUI>();
			Translation_RectTransform = Translation.GetComponent<UnityEngine.RectTransform>();
			Last = BaseView.FindObject("操作区/上一首Button", transform);
			Last_Button = Last.GetComponent<UnityEngine.UI.Button>();
			Next = BaseView.FindObject("操作区/下一首Button", transform);
			Next_Button = Next.GetComponent<UnityEngine.UI.Button>();
			Play = BaseView.FindObject("操作区/播放Button", transform);
			Play_Button = Play.GetComponent<UnityEngine.UI.Button>();
			// Button and Image are both read from the same Play object; the Pause object found
			// next sits under it, as its path shows.
			Play_Image = Play.GetComponent<UnityEngine.UI.Image>();
			Pause = BaseView.FindObject("操作区/播放Button/Pause", transform);
			Pause_Image = Pause.GetComponent<UnityEngine.UI.Image>();
			Time = BaseView.FindObject("操作区/Slider", transform);
			Time_Slider = Time.GetComponent<UnityEngine.UI.Slider>();
			CurrentTime = BaseView.FindObject("操作区/进行时间", transform);
			CurrentTime_TextMeshProUGUI = CurrentTime.GetComponent<TMPro.TextMeshProUGUI>();
			EndTime = BaseView.FindObject("操作区/结束时间", transform);
			EndTime_TextMeshProUGUI = EndTime.GetComponent<TMPro.TextMeshProUGUI>();
			PlayType = BaseView.FindObject("操作区/循环Button", transform);
			PlayType_Button = PlayType.GetComponent<UnityEngine.UI.Button>();
			PlayType_Image = PlayType.GetComponent<UnityEngine.UI.Image>();
			// OneSingle sits under the PlayType object in the path, as Pause does under Play.
			OneSingle = BaseView.FindObject("操作区/循环Button/OneSingle", transform);
			OneSingle_Image = OneSingle.GetComponent<UnityEngine.UI.Image>();
			OpenList = BaseView.FindObject("操作区/打开列表", transform);
			OpenList_Button = OpenList.GetComponent<UnityEngine.UI.Button>();
			Back = BaseView.FindObject("SafeArea/LeftTop/返回键", transform);
			Back_Button = Back.GetComponent<UnityEngine.UI.Button>();
			Title = BaseView.FindObject("标题/Title", transform);
			Title_TextMeshProUGUI = Title.GetComponent<TMPro.TextMeshProUGUI>();
			// The AudioSource is found like the UI parts, as a child named Audio; if any earlier
			// step throws, this and the other remaining properties stay unassigned.
			Audio = BaseView.FindObject("Audio", transform);
			Audio_AudioSource = Audio.GetComponent<UnityEngine.AudioSource>();
		}
	}
}
