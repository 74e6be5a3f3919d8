/*
 * Binds the unselected truck shell prefab's child parts and caches each part's SkinnedMeshRenderer
 * so the inherited shell code can work on them. InitFinder finds each part by a path under the
 * CarModel root. Initialize then points carRootModel at that root and sets shellType to -1.
 */
using UnityEngine;
using DG.Tweening;

namespace Hotfix
{
    public class DIYTruckShellUnselectedWidget : DIYShellBaseWidget
    {
        public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshellunselected.prefab";

        private Tweener _blinkTweener;
        /// <summary>
        /// Depends on InitFinder having already run, because CarModel is assigned only there;
        /// otherwise CarModel.transform would throw.
        /// </summary>
        protected override void Initialize()
        {
            carRootModel = CarModel.transform;
            shellType = -1;
        }

        public GameObject CarModel { get; private set; }
        public GameObject Shell { get; private set; }
        public SkinnedMeshRenderer Shell_SkinnedMeshRenderer { get; private set; }
        public GameObject Glass { get; private set; }
        public SkinnedMeshRenderer Glass_SkinnedMeshRenderer { get; private set; }
        public GameObject Lamp { get; private set; }
        public SkinnedMeshRenderer Lamp_SkinnedMeshRenderer { get; private set; }
        public GameObject Metal1 { get; private set; }
        public SkinnedMeshRenderer Metal1_SkinnedMeshRenderer { get; private set; }
        public GameObject Metal2 { get; private set; }
        public SkinnedMeshRenderer Metal2_SkinnedMeshRenderer { get; private set; }

        protected DIYTruckShellUnselectedWidget(Transform transform)
            :base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Every later lookup is a path beneath this root, so renaming the root in the prefab
            // breaks all five parts. Each path must exist, since its result goes straight into
            // GetComponent.
            CarModel = BaseView.FindObject("卡车_消防车_NOani_0", transform);
            Shell = BaseView.FindObject("卡车_消防车_NOani_0/宝莎拉蒂-卡车-消防车-涂鸦", transform);
            Shell_SkinnedMeshRenderer = Shell.GetComponent<SkinnedMeshRenderer>();
            Glass = BaseView.FindObject("卡车_消防车_NOani_0/宝莎拉蒂-卡车-消防车-玻璃", transform);
            Glass_SkinnedMeshRenderer = Glass.GetComponent<SkinnedMeshRenderer>();
            Lamp = BaseView.FindObject("卡车_消防车_NOani_0/宝莎拉蒂-卡车-消防车-眼睛", transform);
            Lamp_SkinnedMeshRenderer = Lamp.GetComponent<SkinnedMeshRenderer>();
            Metal1 = BaseView.FindObject("卡车_消防车_NOani_0/宝莎拉蒂-卡车-消防车-轴承", transform);
            Metal1_SkinnedMeshRenderer = Metal1.GetComponent<SkinnedMeshRenderer>();
            Metal2 = BaseView.FindObject("卡车_消防车_NOani_0/宝莎拉蒂-卡车-消防车-金属", transform);
            Metal2_SkinnedMeshRenderer = Metal2.GetComponent<SkinnedMeshRenderer>();
        }
    }
}
