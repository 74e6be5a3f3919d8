/*
 * Wraps the shell prefab used when no shell is chosen: it finds the model root and five part
 * renderers and sets shellType to -1. It overrides no material or blink methods, so the base class
 * versions apply.
 */
using Babybus;
using Babybus.Evo.Product;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix
{
    public class DIYCarShellUnselectedWidget : DIYShellBaseWidget
    {
        public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshellunselected.prefab";
        #region Property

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
        #endregion
        #region 自动生成代码 请勿修改

        protected DIYCarShellUnselectedWidget(Transform transform) : base(transform)
        {

        }

        /// <summary>
        /// This prefab has no prop-decal part and no Animator lookup. The found renderers are only
        /// cached here, because none of this class's methods read them.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            CarModel = BaseView.FindObject("小汽车_通用_NOani_0", this.transform);
            Shell = BaseView.FindObject("小汽车_通用_NOani_0/宝莎拉蒂-小汽车-通用-涂鸦", this.transform);
            Shell_SkinnedMeshRenderer = Shell.GetComponent<SkinnedMeshRenderer>();
            Glass = BaseView.FindObject("小汽车_通用_NOani_0/宝莎拉蒂-小汽车-通用-玻璃", this.transform);
            Glass_SkinnedMeshRenderer = Glass.GetComponent<SkinnedMeshRenderer>();
            Lamp = BaseView.FindObject("小汽车_通用_NOani_0/宝莎拉蒂-小汽车-通用-眼睛", this.transform);
            Lamp_SkinnedMeshRenderer = Lamp.GetComponent<SkinnedMeshRenderer>();
            Metal1 = BaseView.FindObject("小汽车_通用_NOani_0/宝莎拉蒂-小汽车-通用-轴承", this.transform);
            Metal1_SkinnedMeshRenderer = Metal1.GetComponent<SkinnedMeshRenderer>();
            Metal2 = BaseView.FindObject("小汽车_通用_NOani_0/宝莎拉蒂-小汽车-通用-金属", this.transform);
            Metal2_SkinnedMeshRenderer = Metal2.GetComponent<SkinnedMeshRenderer>();
        }
        #endregion

        /// <summary>
        /// Skips base.Initialize(), so neither DIYShellBaseWidget's nor BaseWidget's initialization
        /// runs, and no materials are saved. carRootModel must be set for the base
        /// GetShellModleName, which reads its second child.
        /// </summary>
        protected override void Initialize()
        {
            carRootModel = this.CarModel.transform;
            shellType = -1;
        }
    }
}
