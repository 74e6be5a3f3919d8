/*
 * Holds the controls of the test window. InitFinder looks up each child GameObject by path under
 * the window's transform and caches its Button. InitMediator creates a UI_Wnd_ZTestMediator bound
 * to this view and registers it through PureMVCUtil, and the mediator attaches click listeners to
 * the cached Button properties.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class UI_Wnd_ZTestView : WindowView
    {
        public const string AB = "ztest.seg/prefab/ui_wnd_ztest.prefab";

        /// <summary>
        /// The setters are private, and only InitFinder assigns these properties.
        /// </summary>
        public GameObject LoadAll { get; private set; }


        public Button LoadAll_Button { get; private set; }

        public GameObject Last { get; private set; }


        public Button Last_Button { get; private set; }

        public GameObject Next { get; private set; }


        public Button Next_Button { get; private set; }

        public GameObject CleanEffect { get; private set; }


        public Button CleanEffect_Button { get; private set; }

        public GameObject AnimacerTest { get; private set; }


        public Button AnimacerTest_Button { get; private set; }

        public GameObject Happy { get; private set; }


        public Button Happy_Button { get; private set; }

        public GameObject TvHead { get; private set; }


        public Button TvHead_Button { get; private set; }

        public GameObject HuoYan { get; private set; }


        public Button HuoYan_Button { get; private set; }

        public GameObject BingKuai { get; private set; }


        public Button BingKuai_Button { get; private set; }

        public GameObject FangPi { get; private set; }


        public Button FangPi_Button { get; private set; }

        public GameObject PenHuo { get; private set; }


        public Button PenHuo_Button { get; private set; }

        public GameObject JiaoDiZhaoHuo { get; private set; }

        public Button JiaoDiZhaoHuo_Button { get; private set; }

        public GameObject PaoMo { get; private set; }


        public Button PaoMo_Button { get; private set; }

        /// <summary>
        /// The mediator adds listeners to this view's buttons in its OnRegistered, so the Button
        /// properties must already be set by the time it registers.
        /// </summary>
        protected override void InitMediator()
        {
            // Passing this lets the mediator cast the component back to UI_Wnd_ZTestView; any
            // other type would leave its view null.
            var mediator = new UI_Wnd_ZTestMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }

        protected override void InitFinder()
        {
            // Each control is stored twice, as the GameObject found by path and as the Button
            // component taken from it.
            LoadAll = FindObject("_loadAll", transform);
            LoadAll_Button = LoadAll.GetComponent<Button>();
            Last = FindObject("_last", transform);
            Last_Button = Last.GetComponent<Button>();
            Next = FindObject("_next", transform);
            Next_Button = Next.GetComponent<Button>();
            CleanEffect = FindObject("_cleanEffect", transform);
            CleanEffect_Button = CleanEffect.GetComponent<Button>();
            AnimacerTest = FindObject("_animacerTest", transform);
            AnimacerTest_Button = AnimacerTest.GetComponent<Button>();
            Happy = FindObject("_happy", transform);
            Happy_Button = Happy.GetComponent<Button>();
            TvHead = FindObject("_tvHead", transform);
            TvHead_Button = TvHead.GetComponent<Button>();
            // The six effect buttons sit under a shared "Effect" child, while the other controls
            // are direct children whose names start with an underscore.
            HuoYan = FindObject("Effect/HuoYan", transform);
            HuoYan_Button = HuoYan.GetComponent<Button>();
            BingKuai = FindObject("Effect/BingKuai", transform);
            BingKuai_Button = BingKuai.GetComponent<Button>();
            FangPi = FindObject("Effect/FangPi", transform);
            FangPi_Button = FangPi.GetComponent<Button>();
            PenHuo = FindObject("Effect/PenHuo", transform);
            PenHuo_Button = PenHuo.GetComponent<Button>();
            JiaoDiZhaoHuo = FindObject("Effect/JiaoDiZhaoHuo", transform);
            JiaoDiZhaoHuo_Button = JiaoDiZhaoHuo.GetComponent<Button>();
            PaoMo = FindObject("Effect/PaoMo", transform);
            PaoMo_Button = PaoMo.GetComponent<Button>();
        }
    }
}
