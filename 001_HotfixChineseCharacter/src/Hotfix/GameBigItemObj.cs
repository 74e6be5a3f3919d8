/*
 * Big tile for the game panel that fills in the hooks ItemObjBase calls. View name, voice key and
 * download key come from GameConfigProxy by PanelItemID, so they work only after ItemObjBase.Init
 * has set that ID, and only for IDs that have a game config. InitFinder assigns the widget
 * properties from fixed child paths, and the hooks hand those widgets back for the base class to
 * cache.
 */
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;

namespace Hotfix
{
    public class GameBigItemObj : ItemObjBase
    {
        /// <summary>
        /// Prefab asset path of the big game tile.
        /// </summary>
        public const string AB = "main/prefab/ui/game/gamebigitem.prefab";

        public override GameDataProxy.PanelType PanelType => GameDataProxy.PanelType.Game;
        /// <summary>
        /// Fixed to the game panel and the big size; the small tile differs only in returning Small
        /// here.
        /// </summary>
        public override ItemSize ItemSize => ItemSize.Big;

        protected override void OnDispose()
        {
            base.OnDispose();
            Log.Info("============= GameBigItemObj");
        }

        protected override string GetNameVoiceKey()
        {
            // The config is used without a null check, so PanelItemID must name an existing game
            // config.
            return GameConfigProxy.GetGameConfig(PanelItemID).NameVoiceKey;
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
            // The base class caches this object and turns it on once the package counts as
            // downloaded.
            return FinishDownload_Image.gameObject;
        }

        protected override Image GetIconImage()
        {
            return Icon_Image;
        }

        protected override GameObject LoadFinishDownloadEffectPrefab()
        {
            // Reads Result at once, so this call waits for the load; ItemObjBase instantiates the
            // prefab under the icon on first use and reuses that instance.
            return AppCore.Res.Load<GameObject>("main/prefab/effect/gamebigfinishdownload.prefab", ReleasePolicy.Manual)
                .Result;
        }

        protected override string GetViewName()
        {
            return GameConfigProxy.GetViewName(PanelItemID);
        }

        protected override string GetDownloadKey()
        {
            return GameConfigProxy.GetGameConfig(PanelItemID).DownloadKey;
        }

        protected override void UpdateNewGoState()
        {
            Table.GameConfig gameConfig = GameConfigProxy.GetGameConfig(PanelItemID);
            // IsNew is checked first, so a config flagged both new and hot shows the new badge;
            // with neither flag the badge is hidden.
            if (gameConfig.IsNew)
            {
                NewState_Image.gameObject.SetActive(true);
                NewState_Image.sprite = AppCore.Res.Load<Sprite>("main/ui/iconstate/newstate.png").Result;
            }
            else if (gameConfig.IsHot)
            {

                NewState_Image.gameObject.SetActive(true);
                NewState_Image.sprite = AppCore.Res.Load<Sprite>("main/ui/iconstate/hotstate.png").Result;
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
        public Canvas NewState_Canvas { get; private set; }
        public Text Version_Text { get; private set; }
        public Canvas Version_Canvas { get; private set; }
        public Image Lock_Image { get; private set; }
        public Image FinishDownload_Image { get; private set; }
        public Text ViewName_Text { get; private set; }
        public Transform AniParent_Transform { get; private set; }


        protected GameBigItemObj(Transform transform) : base(transform)
        {

        }

        /// <summary>
        /// Base lookups run first; each path is relative to the tile and must match the big tile
        /// prefab's hierarchy.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            // The icon node gives both an Image and a Canvas; like every active Canvas on the
            // tile, it later gets the window sorting layer in ItemObjBase.UpdateSortingLayer.
            Icon_Image = FindWidget<Image>(transform, "Item/_Icon");
            Icon_Canvas = FindWidget<Canvas>(transform, "Item/_Icon");
            DownloadProgress_Image = FindWidget<Image>(transform, "Item/_Icon/_DownloadProgress");
            NewState_Image = FindWidget<Image>(transform, "Item/_Icon/_NewState");
            NewState_Canvas = FindWidget<Canvas>(transform, "Item/_Icon/_NewState");
            Version_Text = FindWidget<Text>(transform, "Item/_Icon/_Version");
            Version_Canvas = FindWidget<Canvas>(transform, "Item/_Icon/_Version");
            Lock_Image = FindWidget<Image>(transform, "Item/State/_Lock");
            FinishDownload_Image = FindWidget<Image>(transform, "Item/State/_FinishDownload");
            ViewName_Text = FindWidget<Text>(transform, "Item/_ViewName");
            AniParent_Transform = FindWidget<Transform>(transform, "Item/_Icon/_AniParent");
        }
    }
}
