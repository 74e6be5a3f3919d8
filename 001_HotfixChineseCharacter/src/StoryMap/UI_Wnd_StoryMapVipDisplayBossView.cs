/*
 * Holds the references for the VIP boss video window, loaded from the prefab path in AB.
 * InitFinder looks up the Mask, VideoPlayer, VideoView, IconVideo and MediaPlayer children by name
 * and caches their components as properties. InitMediator creates the mediator that drives
 * playback and registers it with this view. The mediator reads these properties to choose and
 * control a player.
 */
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using RectTransform = UnityEngine.RectTransform;
using TransparentVideoPlayer = App.Main.TinyModule.Video.TransparentVideoPlayer;


namespace Hotfix.ChineseCharacter.StoryMap
{
    public class UI_Wnd_StoryMapVipDisplayBossView : WindowView
    {
        public const string AB = "vipboss.seg/prefab/ui_wnd_storymapvipdisplayboss.prefab";

        public GameObject Mask{ get; private set; }
		public Image Mask_Image{ get; private set; }
		public GameObject VideoPlayer{ get; private set; }
		public TransparentVideoPlayer VideoPlayer_TransparentVideoPlayer{ get; private set; }
		public VideoPlayer VideoPlayer_VideoPlayer{ get; private set; }
		public GameObject VideoView{ get; private set; }
		public RawImage VideoView_RawImage{ get; private set; }
		public RectTransform VideoView_RectTransform{ get; private set; }
		public GameObject IconVideo{ get; private set; }
		public GameObject MediaPlayer{ get; private set; }
		public RenderHeads.Media.AVProVideo.MediaPlayer MediaPlayer_MediaPlayer{ get; private set; }
        /// <summary>
        /// Binds the mediator to this view. Its OnRegistered then starts opening the video.
        /// </summary>
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_StoryMapVipDisplayBossMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        /// <summary>
        /// Each component lookup depends on the named child being present. VideoPlayer holds both a
        /// TransparentVideoPlayer and a Unity VideoPlayer, and VideoView provides the RawImage and
        /// RectTransform that the mediator sizes.
        /// </summary>
        protected override void InitFinder()
        {
            Mask = FindObject("Mask", transform);
            Mask_Image = Mask.GetComponent<Image>();
            VideoPlayer = FindObject("VideoPlayer", transform);
            VideoPlayer_TransparentVideoPlayer = VideoPlayer.GetComponent<TransparentVideoPlayer>();
            VideoPlayer_VideoPlayer = VideoPlayer.GetComponent<VideoPlayer>();
            VideoView = FindObject("VideoView", transform);
            VideoView_RawImage = VideoView.GetComponent<RawImage>();
            VideoView_RectTransform = VideoView.GetComponent<RectTransform>();
            IconVideo = FindObject("IconVideo", transform);
            MediaPlayer = FindObject("MediaPlayer", transform);
            MediaPlayer_MediaPlayer = MediaPlayer.GetComponent<RenderHeads.Media.AVProVideo.MediaPlayer>();

        }
    }
}
