/*
 * Looks up the page's furniture objects under PageItems, plus the boy-finding root and its
 * character effect pool under Ta_interaction. All are searched relative to this widget's
 * transform, and other code reaches them through these properties once InitFinder has run. The
 * same names, in the same order, label the entries in PageItemInfo_0x4ed6.
 */
using System;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ed6
{
    public class Interaction_0x4ed6_Widget : InteractionBaseWidget
    {
        public const string AB = "";

        public GameObject Chuang { get; private set; }
        public GameObject Chuang_tou_gui { get; private set; }
        public GameObject Yi_gui { get; private set; }
        public GameObject Xiang_zi { get; private set; }
        public GameObject Xi_yi_lou { get; private set; }
        public GameObject Zhao_nan_hai { get; private set; }
        public GameObject Zi_te_xiao_dui_xiang_chi { get; private set; }

        protected Interaction_0x4ed6_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Chuang = BaseView.FindObject("PageItems/床", transform);
            Chuang_tou_gui = BaseView.FindObject("PageItems/床头柜", transform);
            Yi_gui = BaseView.FindObject("PageItems/衣柜", transform);
            Xiang_zi = BaseView.FindObject("PageItems/箱子", transform);
            Xi_yi_lou = BaseView.FindObject("PageItems/洗衣篓", transform);
            // The square brackets are part of the object name being searched for.
            Zhao_nan_hai = BaseView.FindObject("Ta_interaction/[找男孩]", transform);
            // This path is nested under the object found on the previous line.
            Zi_te_xiao_dui_xiang_chi = BaseView.FindObject("Ta_interaction/[找男孩]/字特效对象池", transform);
        }
    }
}
