/*
 * Holds the asset-bundle path of the rotary table prefab in AB, which hides the base class
 * constant of that name. Once the finder runs, it exposes eight named child objects of its own
 * transform as read-only properties. The constructor is protected, so it can only be called from
 * this class or a derived one.
 */
using static Hotfix.AppCore;
using UnityEngine;
using PureMVC.Patterns;

namespace Hotfix.ChineseCharacter.RecoverSprite
{
    public class RotaryTableWidget : BaseWidget
    {
        public new const string AB = "recoversprite.seg/prefab/rotarytable.prefab";

        public GameObject HoleSwitchParent { get; private set; }
        public GameObject PosCircleParent { get; private set; }
        public GameObject RowCenter { get; private set; }
        public GameObject RowArrow { get; private set; }
        public GameObject ColArrow { get; private set; }
        public GameObject CenterButton { get; private set; }
        public GameObject Zhuan_pan_xuan_zhong_xiao_guo__lie { get; private set; }
        public GameObject Zhuan_pan_xuan_zhong_xiao_guo { get; private set; }

        protected RotaryTableWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Runs the base lookups first, then finds each property by name beneath this widget's
        /// transform. The properties are set only here, so they stay unset until this runs.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            HoleSwitchParent = FindObject("洞口", this.transform);
            PosCircleParent = FindObject("位置提示", this.transform);
            RowCenter = FindObject("中心", this.transform);
            RowArrow = FindObject("旋转箭头", this.transform);
            ColArrow = FindObject("滑动箭头", this.transform);
            CenterButton = FindObject("汉字主版本-恢复纸片精灵-转盘按钮", this.transform);
            Zhuan_pan_xuan_zhong_xiao_guo__lie = FindObject("转盘选中效果-列", this.transform);
            Zhuan_pan_xuan_zhong_xiao_guo = FindObject("转盘选中效果", this.transform);
        }
    }
}
