/*
 * Looks up the scene objects this interaction step needs. These are the map and interaction-page
 * content parents, the camera anchor, the hint arrow and the "GotoSouth" object under this
 * transform, plus the boy's animator, the hula object and its animator under the inherited
 * PageItems. No behaviour is defined here beyond these lookups.
 */
using UnityEngine;
using UnityEngine.Video;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5357
{
    public class Interaction_0x5357_Widget : InteractionBaseWidget
    {
        public Transform OriMapItemParent { get; private set; }

        public Transform OriInteractionPageItemParent { get; private set; }

        public Animator BoyAnim { get; private set; }

        public Transform MapCameraPoint { get; private set; }

        public Transform Hula { get; private set; }
        
        public Animator HulaAnim { get; private set; }
        
        public GameObject Pointer { get; private set; }
        
        public GameObject LeadBoyOutObj { get; private set; }

        protected Interaction_0x5357_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            OriMapItemParent = FindObject("大地图书页内容", transform).transform;
            OriInteractionPageItemParent = FindObject("互动书页内容", transform).transform;
            // This lookup and the two Hula lookups search under PageItems, not under this
            // transform, so they rely on PageItems being available after base.InitFinder.
            BoyAnim = FindObject("男童 (1)/汉字新字教学@新男孩1_红衣_NOani_0", PageItems.transform).GetComponent<Animator>();
            MapCameraPoint = FindObject("大地图镜头", transform).transform;
            Hula = FindObject("男童 (1)/呼啦", PageItems.transform).transform;
            HulaAnim = FindObject("男童 (1)/呼啦/汉字新字教学@呼啦_NOani_0", PageItems.transform).GetComponent<Animator>();
            Pointer = FindObject("提示箭头 (1)", transform);
            LeadBoyOutObj = FindObject("GotoSouth", transform);
        }

        /// <summary>
        /// Left null, unlike the compass window view, which supplies a prefab path.
        /// </summary>
        public const string AB = null;
    }
}
