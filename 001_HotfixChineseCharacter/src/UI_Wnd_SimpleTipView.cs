/*
 * Binds the simple-tip prefab. InitFinder resolves eight tip panels by name: five normal ones,
 * three of which contain a Button that is also cached, and three TV variants. InitMediator
 * attaches UI_Wnd_SimpleTipMediator, which shows one panel at a time and wires the three buttons.
 */
using static Hotfix.AppCore;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// UI_Wnd_SimpleTip
    /// </summary>
    public class UI_Wnd_SimpleTipView : WindowView
    {
        public const string AB = "_com/prefab/ui_wnd_simpletip.prefab";

        public GameObject DeviceSpaceTip { get; private set; }

        public GameObject OfflineTip { get; private set; }

        public GameObject NetworkUnConnected { get; private set; }

        /// <summary>
        /// A child of the no-network panel. The mediator wires its Button to open system settings.
        /// </summary>
        public GameObject OpenSet { get; private set; }

        public Button OpenSet_Button { get; private set; }

        public GameObject NetFlowOver { get; private set; }

        /// <summary>
        /// A child of the data-limit panel. Its Button and EnterParentCenter's both use the
        /// mediator's parent-center click handler.
        /// </summary>
        public GameObject OpenParentCenter { get; private set; }

        public Button OpenParentCenter_Button { get; private set; }

        public GameObject UseNetFlow { get; private set; }

        /// <summary>
        /// Shares its child name with OpenParentCenter but lives under the use-data panel, so the
        /// full path tells the two apart.
        /// </summary>
        public GameObject EnterParentCenter { get; private set; }

        public Button EnterParentCenter_Button { get; private set; }
        
        /// <summary>
        /// TV variants carry no cached Button. The mediator activates them in place of their normal
        /// counterparts when running on a TV.
        /// </summary>
        public GameObject NetworkUnConnectedTV { get; private set; }
        
        public GameObject NetFlowOverTV { get; private set; }
        
        public GameObject UseNetFlowTV { get; private set; }

        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_SimpleTipMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            DeviceSpaceTip = FindObject("设备空间不足提示", transform);

            OfflineTip = FindObject("离线状态提醒", transform);

            NetworkUnConnected = FindObject("无网络提示", transform);

            OpenSet = FindObject("无网络提示/设置网络", transform);
            OpenSet_Button = OpenSet.GetComponent<Button>();

            NetFlowOver = FindObject("流量不足提示", transform);

            OpenParentCenter = FindObject("流量不足提示/跳转家长中心", transform);
            OpenParentCenter_Button = OpenParentCenter.GetComponent<Button>();

            UseNetFlow = FindObject("使用流量提示", transform);

            EnterParentCenter = FindObject("使用流量提示/跳转家长中心", transform);
            EnterParentCenter_Button = EnterParentCenter.GetComponent<Button>();
            
            NetworkUnConnectedTV = FindObject("无网络提示TV", transform);
            
            NetFlowOverTV = FindObject("流量不足提示TV", transform);
            
            UseNetFlowTV = FindObject("使用流量提示TV", transform);
        }
        
    }
}
