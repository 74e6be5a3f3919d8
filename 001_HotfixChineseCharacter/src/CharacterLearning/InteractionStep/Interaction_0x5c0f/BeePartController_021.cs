/*
 * Holds the scene lookups and defaults for the bee group. The bee prefabs come from "蜜蜂Pres", the
 * ending path points from "结算路径" and the shared effect from "字特效", all found under this object's
 * parent.
 */
using ILRuntime.Redstone;
using System.Collections.Generic;
using UnityEngine;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c0f
{
    public partial class BeePartController_021 : BaseWidgetWithSObject
    {
        // ---蜜蜂种类prefab
        public List<GameObject> BeePres { get; private set; }
        public List<Transform> AccountPath { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        protected BeePartController_021(Transform transform) : base(transform)
        {
            targetCount = 4;
            // Four bees with speed levels low, mid, high, mid, as mapped in BeeController_021.Fly.
            speedData = new List<int>() { 0, 1, 2, 1};
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            BeePres = new List<GameObject>();
            AccountPath = new List<Transform>();
            // Prefab order follows sibling order, and InstanceBee picks index 0 or 1 from it.
            Transform temPre = BaseView.FindObject("蜜蜂Pres",transform.parent).transform;
            for (int i = 0;i< temPre.childCount;i++)
            {
                BeePres.Add(temPre.GetChild(i).gameObject);
            }
            // Point order sets the ending route; AccountShow trims from the end, so the last
            // points are the ones later bees skip.
            Transform temPath = BaseView.FindObject("结算路径", transform.parent).transform;
            for (int i = 0; i < temPath.childCount; i++)
            {
                AccountPath.Add(temPath.GetChild(i));
            }
            CharacterEffect = BaseView.FindObject("字特效", transform.parent);
        }
        public void FindOutside(Transform outParent)
        {
        }
    }
}
