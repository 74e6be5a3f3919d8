/*
 * A board cell that stores its grid coordinates, the item resting on it and a numeric Type code.
 * The walking girl rewrites Type as she leaves and enters cells. Setting Type logs the new value
 * when isCheckType is on.
 */
using static Hotfix.AppCore;
using System;
using UnityEngine;
using UnityEngine.UI;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x60a8;
using Debug = XPI.Log;
using Object = UnityEngine.Object;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x89c1
{
    public partial class CellItem : BaseWidgetWithSObject
    {
        public Transform Cell { get; private set; }
        public GameObject InCellTarget { get; private set; }
        public int x, y; // 棋盘中的位置

        public ItemOnFloor item; // 格子上的物品

        public GrandPaNinControl grandPa;
        public ItemInPoolBaseWidget hideEffect;
        public bool isCheckType = false;

        // 0 - 外圈正向（逆时针） 1 - 内圈正向（逆时针） 2 - 外圈逆向（顺时针） 3 - 内圈逆向（顺时针） 5 - 特效（或棍子） 6 - 洗衣机 7 - 空块 10 - 阻挡 -1 - 空
        private int _type;

        /// <summary>
        /// The setter has a debug side effect: while isCheckType is true, every assignment is
        /// logged, including one that repeats the current value.
        /// </summary>
        public int Type
        {
            get { return _type; }
            set
            {
                _type = value;
                if (isCheckType) Debug.Info(_type);
            }
        }

        // 脚本初始化加载完成后执行一次，只执行一次
        protected override void Initialize()
        {
            base.Initialize();
            // Cell is this widget's own transform, and its world position is where the girl and
            // carpets are placed.
            Cell = transform;
        }

        public void SetXY(int xx, int yy)
        {
            x = xx;
            y = yy;
        }


        protected CellItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {

        }
    }
}
