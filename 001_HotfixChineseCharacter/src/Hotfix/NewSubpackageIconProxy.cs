
/*
 * Records which panel item a new-subpackage icon refers to, its voice key and a target ItemObjBase
 * set by callers. SetPanelItemData reads the item's NameVoiceKey from the game or story config
 * proxy. It then passes that key through SubpackageVoiceKeyGetter.
 */
namespace Hotfix
{
    public class NewSubpackageIconProxy : BaseProxy
    {
        public const string NAME = "NewSubpackageIconProxy";
        public const string UpdateDataKey = "UpdateDataKey";

        public GameDataProxy.PanelType panelType { get; private set; }
        public string panelItemID { get; private set; }
        public string panelItemVoiceID { get; private set; }

        public ItemObjBase targetItemObjBase;


        /// <summary>
        /// The matching config proxy must be registered and hold an active row with this ID,
        /// because the lookup result is used directly. For other panel types the earlier key is
        /// kept and passed through the mapping again.
        /// </summary>
        public void SetPanelItemData(GameDataProxy.PanelType panelType, string panelItemID)
        {
            this.panelType = panelType;
            this.panelItemID = panelItemID;
            if (panelType == GameDataProxy.PanelType.Game)
            {
                panelItemVoiceID = AppCore.Facade.GetProxy<GameConfigProxy>(GameConfigProxy.NAME).GetGameConfig(panelItemID).NameVoiceKey;
            }
            else if (panelType == GameDataProxy.PanelType.Story)
            {
                panelItemVoiceID = AppCore.Facade.GetProxy<StoryConfigProxy>(StoryConfigProxy.NAME).GetStoryConfig(panelItemID).NameVoiceKey;
            }
            panelItemVoiceID = SubpackageVoiceKeyGetter.GetSubpackageVoiceKey(panelItemVoiceID);
        }

        public NewSubpackageIconProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
    }

}
