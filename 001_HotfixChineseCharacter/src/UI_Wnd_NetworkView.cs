/*
 * Binds the network window's prefab nodes to typed properties and pairs the view with
 * UI_Wnd_NetworkMediator. The nodes form two roots, LoadingState and NoNetWorkState, each with its
 * own children. The mediator switches between the two roots, mirrors Di_da, and sets Tip's text.
 * InitFinder resolves every node by a path relative to this window's transform and caches one
 * component from most of them.
 */
namespace Hotfix.ChineseCharacter
{
    using UnityEngine;
using UnityEngine.UI;
    
    
    public class UI_Wnd_NetworkView : WindowView
    {
        public const string AB = "agereading.seg/prefab/ui_wnd_network.prefab";

        /// <summary>
        /// LoadingState and NoNetWorkState are the two state roots that the mediator activates and
        /// deactivates; both are cleared at the start of each showing.
        /// </summary>
        public GameObject LoadingState { get; private set; }
        
        /// <summary>
        /// The mediator mirrors this object by setting its x scale to 1 or -1 on every interval
        /// tick while loading.
        /// </summary>
        public GameObject Di_da { get; private set; }
        
        public UnityEngine.UI.Image Di_da_Image { get; private set; }
        
        public GameObject LoadTip { get; private set; }
        
        public TMPro.TextMeshProUGUI LoadTip_TextMeshProUGUI { get; private set; }
        
        public GameObject NoNetWorkState { get; private set; }
        
        public GameObject Tip { get; private set; }
        
        public TMPro.TextMeshProUGUI Tip_TextMeshProUGUI { get; private set; }
        
        /// <summary>
        /// This object is the hit area of the mediator's click widget in the no-network state.
        /// </summary>
        public GameObject NoNetClickMask { get; private set; }
        
        public UnityEngine.UI.Image NoNetClickMask_Image { get; private set; }
        
        /// <summary>
        /// The mediator reads a SafeAreaAdaptiveContainer from this object when it requests screen
        /// adaptation.
        /// </summary>
        public GameObject SafeArea { get; private set; }
        
        public GameObject Fan_hui_jian { get; private set; }
        
        public UnityEngine.UI.Button Fan_hui_jian_Button { get; private set; }
        
        public GameObject Shua_xin { get; private set; }
        
        public UnityEngine.UI.Button Shua_xin_Button { get; private set; }
        
        protected override void InitMediator()
        {
            UI_Wnd_NetworkMediator mediator;
            mediator = new UI_Wnd_NetworkMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
        
        protected override void InitFinder()
        {
            // Every child path begins with its state root's name, so each node moves with that
            // root when the mediator toggles it. Each component line relies on the object found
            // just above it.
            this.LoadingState = BaseView.FindObject("LoadingState", this.transform);
            this.Di_da = BaseView.FindObject("LoadingState/滴答", this.transform);
            this.Di_da_Image = this.Di_da.GetComponent<UnityEngine.UI.Image>();
            this.LoadTip = BaseView.FindObject("LoadingState/LoadTip", this.transform);
            this.LoadTip_TextMeshProUGUI = this.LoadTip.GetComponent<TMPro.TextMeshProUGUI>();
            this.NoNetWorkState = BaseView.FindObject("NoNetWorkState", this.transform);
            this.Tip = BaseView.FindObject("NoNetWorkState/Tip", this.transform);
            this.Tip_TextMeshProUGUI = this.Tip.GetComponent<TMPro.TextMeshProUGUI>();
            this.NoNetClickMask = BaseView.FindObject("NoNetWorkState/NoNetClickMask", this.transform);
            this.NoNetClickMask_Image = this.NoNetClickMask.GetComponent<UnityEngine.UI.Image>();
            this.SafeArea = BaseView.FindObject("NoNetWorkState/SafeArea", this.transform);
            // Some node names in these paths appear exactly as they do in the prefab, and a
            // renamed node breaks the lookup.
            this.Fan_hui_jian = BaseView.FindObject("NoNetWorkState/SafeArea/LeftTop/返回键", this.transform);
            this.Fan_hui_jian_Button = this.Fan_hui_jian.GetComponent<UnityEngine.UI.Button>();
            this.Shua_xin = BaseView.FindObject("NoNetWorkState/刷新", this.transform);
            this.Shua_xin_Button = this.Shua_xin.GetComponent<UnityEngine.UI.Button>();
        }
    }
}
