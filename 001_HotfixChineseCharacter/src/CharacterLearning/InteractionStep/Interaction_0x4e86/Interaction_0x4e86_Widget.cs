/*
 * Widget for this interaction that locates the page item spots, the 了 sprite, its shadow, the
 * "[找鱼钩]" group and a disappear effect under the prefab root. InitHookPoint turns six of the spots
 * into hook hiding widgets kept in hookHideList and wraps the mouse spot as extraHide outside that
 * list. It then lets each listed spot find shared objects under this widget's root. InitHookPoint
 * uses the objects InitFinder found, so it has to run after InitFinder.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e86
{
    public class Interaction_0x4e86_Widget : InteractionBaseWidget
    {
        /// <summary>
        /// Spot built from the mouse point and kept apart from hookHideList.
        /// </summary>
        public HookHideBase extraHide;
        public const string AB = null;
        public GameObject Watermelon { get; private set; }
        public GameObject MousePoint { get; private set; }
        public GameObject FanBoat { get; private set; }
        public GameObject CatPoint { get; private set; }
        public GameObject TrainPoint { get; private set; }
        public GameObject BucketFish { get; private set; }
        public GameObject TvPoint { get; private set; }
        public GameObject LeSprite { get; private set; }
        public GameObject Shadow { get; private set; }
        public GameObject FindHook { get; private set; }
        public GameObject DissappearEffect { get; private set; }

        /// <summary>
        /// Filled by InitHookPoint in a fixed order: TV, watermelon, boat, cat, train, bucket.
        /// </summary>
        public List<HookHideBase> hookHideList = new List<HookHideBase>();

        protected Interaction_0x4e86_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Watermelon = BaseView.FindObject("PageItems/西瓜", transform);
            MousePoint = BaseView.FindObject("PageItems/老鼠_抹布", transform);
            FanBoat = BaseView.FindObject("PageItems/风扇_船", transform);
            CatPoint = BaseView.FindObject("PageItems/小猫", transform);
            TrainPoint = BaseView.FindObject("PageItems/火车", transform);
            BucketFish = BaseView.FindObject("PageItems/水桶_鱼", transform);
            TvPoint = BaseView.FindObject("PageItems/电视", transform);

            LeSprite = BaseView.FindObject("了精灵", transform);
            Shadow = BaseView.FindObject("影子", transform);
            FindHook = BaseView.FindObject("[找鱼钩]", transform);
            DissappearEffect = BaseView.FindObject("牛消失特效 (1)", transform);
        }

        /// <summary>
        /// Each call adds six more entries to hookHideList.
        /// </summary>
        public void InitHookPoint()
        {
            hookHideList.Add(AddWidget<HookHideInTV>(TvPoint.transform));
            hookHideList.Add(AddWidget<HookHideInWatermelon>(Watermelon.transform));
            hookHideList.Add(AddWidget<HookHideInBoat>(FanBoat.transform));
            hookHideList.Add(AddWidget<HookHideInCat>(CatPoint.transform));
            hookHideList.Add(AddWidget<HookHideInTrain>(TrainPoint.transform));
            hookHideList.Add(AddWidget<HookHideInBucket>(BucketFish.transform));
            extraHide = AddWidget<HookHideInMouse>(MousePoint.transform);
            // Only listed spots get FindOutside, so extraHide does not receive the root through
            // this loop.
            for (int i = 0; i < hookHideList.Count; i++)
            {
                hookHideList[i].FindOutside(transform);
            }
        }
    }
}
