/*
 * Finds and exposes this interaction's scene objects by fixed path names under the widget's
 * transform, such as the map and page content, ground, boy and hula animators, camera point, hint
 * arrow and walking section. Every property is set once in InitFinder and is read-only to other
 * classes.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Coro = ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e1c
{
    public class Interaction_0x4e1c_Widget : InteractionBaseWidget
    {
        public Transform OriMapItemParent { get; private set; }
        public Transform OriInteractionPageItemParent { get; private set; }
        public GameObject Ground { get; private set; }
        public Animator BoyAnim { get; private set; }
        public Transform MapCameraPoint { get; private set; }
        public Transform Hula { get; private set; }
        public Animator HulaAnim { get; private set; }
        public GameObject Pointer { get; private set; }
        public GameObject WalkToWest { get; private set; }
        public GameObject CharacterEffect { get; private set; }

        public const string AB = null;

        protected Interaction_0x4e1c_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            OriMapItemParent = BaseView.FindObject("大地图书页内容", transform).transform;
            OriInteractionPageItemParent = BaseView.FindObject("互动书页内容", transform).transform;
            Ground = BaseView.FindObject("地面", transform);
            // This path ends in the same model name that BoyWalkAndJumpControl looks up under its
            // own transform.
            BoyAnim = BaseView.FindObject("PageItems/男童 (1)/汉字新字教学@新男孩1_红衣_NOani_0", transform)
                .GetComponent<Animator>();
            MapCameraPoint = BaseView.FindObject("大地图镜头", transform).transform;
            Hula = BaseView.FindObject("PageItems/男童 (1)/呼啦", transform).transform;
            // The hula Animator sits under the hula transform found just above it.
            HulaAnim = BaseView.FindObject("PageItems/男童 (1)/呼啦/汉字新字教学@呼啦_NOani_0", transform).GetComponent<Animator>();
            Pointer = BaseView.FindObject("提示箭头", transform);
            WalkToWest = BaseView.FindObject("WalkToWest", transform);
            // Found as a child of the WalkToWest object.
            CharacterEffect = BaseView.FindObject("WalkToWest/字特效", transform);
        }
    }
}
