/*
 * Draggable vase option with the same lift and drop as the pattern option. It moves only its first
 * child and leaves the sibling order alone. On release it sends drop_pattern with its index.
 * Init(index) must run before any press.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x82b1
{
    public class OptionItemObjBase_Vase82b1Widget : OptionItemObjBaseWidget
    {
        public new const string AB = "z_0x82b1.seg/prefab/optionitemobjbase_vase82b1.prefab";
        private int _index;
        private Transform _child;
        private Vector3 _oriPos;
        private Vector3 _outPos;

        public override void Init()
        {
            base.Init();
            _oriOptionTranScale = Vector3.one;
        }
        public void Init(int index)
        {
            _index = index;
            _child = transform.GetChild(0);
            _oriPos = _child.localPosition;
            _outPos = _oriPos;
            // The lifted position is the rest position minus 100 on local z, and it is restored on
            // release.
            _outPos.z -= 100;
        }

        public override void DownMethod()
        {
            base.DownMethod();
            _child.localPosition = _outPos;
            AppCore.Facade.SendNotification("interaction_0x82b1cmds_stop_parrtern_hint");
        }

        public override void UpMethod()
        {
            base.UpMethod();
            _child.localPosition = _oriPos;
            // Same notification name as the pattern option, carrying this vase's index.
            AppCore.Facade.SendNotification("interaction_0x82b1cmds_drop_pattern", _index);
        }

        protected OptionItemObjBase_Vase82b1Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
