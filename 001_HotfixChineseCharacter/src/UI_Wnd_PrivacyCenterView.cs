/*
 * View for the privacy center window: AB is its prefab path, InitMediator creates the mediator and
 * attaches it to this view, and InitFinder resolves the scroll Content and the close button that
 * the mediator uses.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_PrivacyCenterView : WindowView
    {
        public const string AB = "_com#accountcenter/prefab/ui_wnd_privacycenter.prefab";
        #region 自动化工具生成

        public GameObject Content { get; private set; }
        public RectTransform Content_RectTransform { get; private set; }
        public GameObject Guan_bi { get; private set; }
        public Button Guan_bi_Button { get; private set; }
        #endregion

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_PrivacyCenterMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            #region 自动化工具生成

            var trans = transform;
            // The mediator places rows under Content and grows Content_RectTransform for each row
            // it adds.
            Content = FindObject("ScrollView/Viewport/Content", trans);
            Content_RectTransform = Content.GetComponent<RectTransform>();
            Guan_bi = FindObject("关闭", trans);
            Guan_bi_Button = Guan_bi.GetComponent<Button>();
            #endregion
        }
    }
}
