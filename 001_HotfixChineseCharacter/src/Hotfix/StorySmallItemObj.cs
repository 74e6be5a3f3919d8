/*
 * Shows one story entry in the small item layout by answering the hooks ItemObjBase uses to
 * display name, icon, download progress and finished state. Values from the story configuration
 * are fetched from StoryConfigProxy by PanelItemID at each call, so nothing is cached between
 * refreshes. InitFinder binds the child widgets of the prefab at AB, and the getter overrides pass
 * those widgets to the base class.
 */
using Babybus.Evo.InformationSave;
using Babybus.Evo.SubAppSys;
using Hotfix;
using Hotfix.Download.UI;
using Hotfix.Table;
using App.Main;
using UnityEngine;
using UnityEngine.UI;
using Babybus.Evo.Gestures;
using Debug = XPI.Log;
using static XPI.Res;

namespace Hotfix
{
    public class StorySmallItemObj : ItemObjBase
    {
        public const string AB = "main/prefab/ui/story/storysmallitem.prefab";

        /// <summary>
        /// Story and Small together let shared code tell this layout apart from game items and from
        /// the large story item.
        /// </summary>
        public override GameDataProxy.PanelType PanelType => GameDataProxy.PanelType.Story;

        public override ItemSize ItemSize => ItemSize.Small;

        protected override void OnDispose()
        {
            base.OnDispose();
            Debug.Info("============= StorySmallItemObj");
        }

        protected override void UpdateText(string viewName)
        {
            ViewName_Text.text = viewName;
        }

        protected override Image GetProgressImage()
        {
            return DownloadProgress_Image;
        }

        protected override GameObject GetFinishDownloadGo()
        {
            return FinishDownload_Image.gameObject;
        }

        protected override Image GetIconImage()
        {
            return Icon_Image;
        }

        /// <summary>
        /// Takes the load's Result at once, so the effect prefab comes back only after loading has
        /// finished.
        /// </summary>
        protected override GameObject LoadFinishDownloadEffectPrefab()
        {
            return AppCore.Res.Load<GameObject>("main/prefab/effect/storysmallfinishdownload.prefab").Result;
        }

        /// <summary>
        /// Name voice key, view name and download key are each read from a fresh config lookup for
        /// the current PanelItemID.
        /// </summary>
        protected override string GetNameVoiceKey()
        {
            return StoryConfigProxy.GetStoryConfig(PanelItemID).NameVoiceKey;
        }

        protected override string GetViewName()
        {
            return StoryConfigProxy.GetViewName(PanelItemID);
        }

        protected override string GetDownloadKey()
        {
            return StoryConfigProxy.GetStoryConfig(PanelItemID).DownloadKey;
        }

        /// <summary>
        /// A story flagged both new and hot shows the new badge, because IsNew is checked first.
        /// When neither flag is set, the badge object is switched off and keeps its previous
        /// sprite.
        /// </summary>
        protected override void UpdateNewGoState()
        {
            var storyConfig = StoryConfigProxy.GetStoryConfig(PanelItemID);
            if (storyConfig.IsNew)
            {
                NewState_Image.gameObject.SetActive(true);
                NewState_Image.sprite = AppCore.Res.Load<Sprite>("main/ui/iconstate/newstate.png").Result;
            }
            else if (storyConfig.IsHot)
            {
                NewState_Image.gameObject.SetActive(true);
                NewState_Image.sprite = AppCore.Res.Load<Sprite>("main/ui/iconstate/hotstate.png").Result;
            }
            else
            {
                NewState_Image.gameObject.SetActive(false);
            }
        }

        #region Finder
        public Image Icon_Image { get; private set; }
        public Canvas Icon_Canvas { get; private set; }
        public Image DownloadProgress_Image { get; private set; }
        public Image NewState_Image { get; private set; }
        public Text ViewName_Text { get; private set; }
        public Canvas ViewName_Canvas { get; private set; }
        public Text Version_Text { get; private set; }
        public Image Lock_Image { get; private set; }
        public Image FinishDownload_Image { get; private set; }
        public Transform AniParent_Transform { get; private set; }

        protected StorySmallItemObj(Transform transform) : base(transform)
        {


        }

        /// <summary>
        /// The base finder runs first, then each widget is found by its path below the item root,
        /// so renaming a node in the prefab breaks the matching lookup. The _Icon node is read
        /// twice, once for its Image and once for its Canvas.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Icon_Image = BaseView.FindWidget<Image>(transform, "Item/_Icon");
            Icon_Canvas = BaseView.FindWidget<Canvas>(transform, "Item/_Icon");
            DownloadProgress_Image = BaseView.FindWidget<Image>(transform, "Item/_Icon/_DownloadProgress");
            NewState_Image = BaseView.FindWidget<Image>(transform, "Item/_Icon/_NewState");
            ViewName_Text = BaseView.FindWidget<Text>(transform, "Item/_ViewName");
            ViewName_Canvas = BaseView.FindWidget<Canvas>(transform, "Item/_ViewName");
            Version_Text = BaseView.FindWidget<Text>(transform, "Item/_ViewName/_Version");
            Lock_Image = BaseView.FindWidget<Image>(transform, "Item/State/_Lock");
            FinishDownload_Image = BaseView.FindWidget<Image>(transform, "Item/State/_FinishDownload");
            AniParent_Transform = BaseView.FindWidget<Transform>(transform, "Item/_Icon/_AniParent");
        }
        #endregion
    }
}
