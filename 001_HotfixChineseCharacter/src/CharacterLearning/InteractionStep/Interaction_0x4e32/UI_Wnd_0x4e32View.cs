/*
 * Window view for this interaction step. InitMediator creates the view's mediator and registers
 * the pair through PureMVCUtil. InitFinder looks up the Root/ClickPanel mask object under the
 * view's transform and caches its Image component.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e32
{
    public class UI_Wnd_0x4e32View : WindowView
    {
        #region 属性
        /// <summary>
        /// Same prefab path that the interaction block loads as its interaction prefab.
        /// </summary>
        public const string AB = "z_0x4e32.seg/prefab/interaction_0x4e32.prefab";
        public GameObject ClickPanel { get; private set; }
        public Image ClickPanel_Image { get; private set; }
        #endregion

        #region 绑定交互监听

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_0x4e32Mediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
        #endregion

        #region 绑定组件
        protected override void InitFinder()
        {
            //窗口遮罩
            ClickPanel = BaseView.FindObject("Root/ClickPanel", transform);
            // Throws if Root/ClickPanel is not found, since GetComponent is then called on a null
            // reference.
            ClickPanel_Image = ClickPanel.GetComponent<Image>();
        }
        #endregion
    }
}
