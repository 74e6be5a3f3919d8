/*
 * Draggable pattern option. On press it lifts its image 100 units toward the camera on local z and
 * moves its grandparent to the top of the sibling order. On release it drops back and reports its
 * index through drop_pattern. Init(index, sprite) must run before any press.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x82b1
{
    public class OptionItemObjBase_Pattern82b1Widget : OptionItemObjBaseWidget
    {
        public new const string AB = "z_0x82b1.seg/prefab/optionitemobjbase_pattern82b1.prefab";
        private int _index;
        private Transform _child;
        private Transform _parent;
        private Vector3 _oriPos;
        private Vector3 _outPos;

        public override void Init()
        {
            base.Init();
            // The base option's stored scale is set to one, to match the inner scale reset in
            // Init(index, sprite).
            _oriOptionTranScale = Vector3.one;
        }

        public void Init(int index, Sprite sprite)
        {
            _index = index;
            _child = transform.GetChild(0).GetChild(0);//物件设定了一定的缩放，实际的偏移在第二层子物体
            transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = sprite;
            transform.GetChild(0).localScale = Vector3.one;//UI里图片的scale不是（1，1，1），统一重置
            _oriPos = _child.localPosition;
            // The lifted position is the rest position with z lowered by 100, so (0, 0, 0) becomes
            // (0, 0, -100).
            _outPos = _oriPos;
            _outPos.z -= 100;
        }

        public override void DownMethod()
        {
            base.DownMethod();
            // The grandparent is cached on the first press. As last sibling it draws over the
            // other options.
            if (_parent == null)
                _parent = transform.parent.parent;
            _child.localPosition = _outPos;
            _parent.SetAsLastSibling();
            AppCore.Facade.SendNotification("interaction_0x82b1cmds_stop_parrtern_hint");
        }

        public override void UpMethod()
        {
            base.UpMethod();
            _child.localPosition = _oriPos;
            AppCore.Facade.SendNotification("interaction_0x82b1cmds_drop_pattern", _index);
        }

        protected OptionItemObjBase_Pattern82b1Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
