/*
 * Small tile for the game panel that fills in the hooks ItemObjBase calls. Names, voice and
 * download keys are read from GameConfigProxy by PanelItemID, so ItemObjBase.Init must have set
 * the ID, and the ID must have a game config. InitFinder assigns fewer widgets than the big tile,
 * and it loads its own finish-download effect prefab. The base class fetches each widget once
 * through these hooks and caches it.
 */
using Hotfix.Table;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;

namespace Hotfix
{
    public class GameSmallItemObj : ItemObjBase
    {
        /// <summary>
        /// Prefab asset path of the small game tile.
        /// </summary>
        public const string AB = "main/prefab/ui/game/gamesmallitem.prefab";

        public override GameDataProxy.PanelType PanelType => GameDataProxy.PanelType.Game;
        /// <summary>
        /// The game panel with the small size; these two values are all that tell this tile apart
        /// from the big one for the base class.
        /// </summary>
        public override ItemSize ItemSize => ItemSize.Small;

        protected override void OnDispose()
        {
            base.OnDispose();
            Log.Info("============= GameSmallItemObj");

        }

        protected override string GetViewName()
        {
            return GameConfigProxy.GetViewName(PanelItemID);
        }

        protected override Image GetProgressImage()
        {
            return DownloadProgress_Image;
        }

        protected override string GetNameVoiceKey()
        {
            // No null check on the config, so an ID with no game config fails here.
            return GameConfigProxy.GetGameConfig(PanelItemID).NameVoiceKey;
        }

        protected override GameObject GetFinishDownloadGo()
        {
            return FinishDownload_Image.gameObject;
        }

        protected override Image GetIconImage()
        {
            return Icon_Image;
        }

        protected override GameObject LoadFinishDownloadEffectPrefab()
        {
            // Result is read at once, so the caller waits for the prefab; the base class
            // instantiates it under the icon only once.
            return AppCore.Res.Load<GameObject>("main/prefab/effect/gamesmallfinishdownload.prefab",
                    ReleasePolicy.Manual)
                .Result;
        }

        protected override string GetDownloadKey()
        {
            return GameConfigProxy.GetGameConfig(PanelItemID).DownloadKey;
        }

        protected override void UpdateText(string viewName)
        {
            ViewName_Text.text = viewName;
        }

        protected override void UpdateNewGoState()
        {
            GameConfig gameConfig = GameConfigProxy.GetGameConfig(PanelItemID);
            // The new badge takes priority over the hot badge, and the badge is hidden when
            // neither flag is set.
            if (gameConfig.IsNew)
            {
                NewState_Image.gameObject.SetActive(true);
                NewState_Image.sprite = AppCore.Res.Load<Sprite>("main/ui/iconstate/newstate.png").Result;
            }
            else if (gameConfig.IsHot)
            {

                NewState_Image.gameObject.SetActive(true);
                NewState_Image.sprite =
                    AppCore.Res.Load<Sprite>("main/ui/iconstate/hotstate.png").Result;
            }
            else
            {
                NewState_Image.gameObject.SetActive(false);
            }
        }


        public Image Icon_Image { get; private set; }
        public Canvas Icon_Canvas { get; private set; }
        public Image DownloadProgress_Image { get; private set; }
        public Image NewState_Image { get; private set; }
        public Text Version_Text { get; private set; }
        public Image Lock_Image { get; private set; }
        public Image FinishDownload_Image { get; private set; }
        public Text ViewName_Text { get; private set; }

        protected GameSmallItemObj(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            // Base lookups come first; the paths below are relative to the tile and must match the
            // small prefab's hierarchy.
            base.InitFinder();
            Icon_Image = FindWidget<Image>(transform, "Item/_Icon");
            Icon_Canvas = FindWidget<Canvas>(transform, "Item/_Icon");
            DownloadProgress_Image = FindWidget<Image>(transform, "Item/_Icon/_DownloadProgress");
            NewState_Image = FindWidget<Image>(transform, "Item/_Icon/_NewState");
            Version_Text = FindWidget<Text>(transform, "Item/_Icon/_Version");
            Lock_Image = FindWidget<Image>(transform, "Item/State/_Lock");
            FinishDownload_Image = FindWidget<Image>(transform, "Item/State/_FinishDownload");
            ViewName_Text = FindWidget<Text>(transform, "Item/_ViewName");
        }
    }
}
