/*
 * Caches the scene objects this interaction uses: the page-content parents, the map camera point,
 * the target point, the hint arrow, and the boy with his animator and hula prop. InitFinder
 * resolves every reference by path under this transform. InitBackMap later repoints MapBoy and
 * BoyAnim at the boy under BackPageItems, so code that reads those properties sees whichever copy
 * was bound last.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x897f
{
    public class Interaction_0x897f_Widget : InteractionBaseWidget
    {
        public Transform OriMapItemParent { get; private set; }

        public Transform OriInteractionPageItemParent { get; private set; }

        public Animator BoyAnim { get; private set; }

        public Transform MapCameraPoint { get; private set; }

        public Transform Hula { get; private set; }

        public Animator HulaAnim { get; private set; }

        public Transform MapBoy { get; private set; }

        public Transform TargetPoint { get; private set; }

        public GameObject Pointer { get; private set; }

        public GameObject BoyToWest { get; private set; }

        public GameObject GoToWest { get; private set; }

        public const string AB = null;

        protected Interaction_0x897f_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            OriMapItemParent = BaseView.FindObject("大地图书页内容", transform).transform;
            OriInteractionPageItemParent = BaseView.FindObject("互动书页内容", transform).transform;
            // This animator sits on the boy model under the front PageItems boy; InitBackMap
            // replaces it.
            BoyAnim = BaseView.FindObject("PageItems/男童 (1)/汉字新字教学@新男孩1_红衣_NOani_0", transform)
                .GetComponent<Animator>();
            MapCameraPoint = BaseView.FindObject("大地图镜头", transform).transform;
            Hula = BaseView.FindObject("PageItems/男童 (1)/呼啦", transform).transform;
            HulaAnim = BaseView.FindObject("PageItems/男童 (1)/呼啦/汉字新字教学@呼啦_NOani_0", transform)
                .GetComponent<Animator>();
            MapBoy = BaseView.FindObject("PageItems/男童 (1)", transform).transform;
            TargetPoint = BaseView.FindObject("男孩终点位置", transform).transform;
            Pointer = BaseView.FindObject("提示箭头 (1)", transform);
            // Looked up by the bare name, unlike MapBoy, which uses the full PageItems path.
            BoyToWest = BaseView.FindObject("男童 (1)", transform);
            GoToWest = BaseView.FindObject("GotoWest", transform);
        }

        public Transform GetBackPageItemPoint()
        {
            // Searched on every call rather than cached.
            return BaseView.FindObject("BackPageItems", transform).transform;
        }

        public void InitBackMap()
        {
            MapBoy = BaseView.FindObject("BackPageItems/男童 (1)", transform).transform;
            // Searched inside the newly bound MapBoy, so MapBoy must be reassigned first, as the
            // line above does.
            BoyAnim = BaseView.FindObject("汉字新字教学@患者男蛀牙_NOani_0", MapBoy).GetComponent<Animator>();
        }
    }
}
