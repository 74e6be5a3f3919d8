/*
 * Item widget that carries both tools for the clothing game: a scissors clone and a brush clone,
 * each set to a fixed local pose by SetItem. The scissors' pose is recorded so ShowItem can put it
 * back before each showing. ShowItem then makes whichever tool is active the shake target, which
 * is the brush once the block has switched the items over.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsBinMaYong0302ItemWidget : HsGameItemBaseWidget
    {
        public Transform Cut { get; private set; }
        public Transform Brush { get; private set; }

        private Vector3 _oriCutPos = new Vector3();
        private Quaternion _oriCutQua = new Quaternion();
        protected HsBinMaYong0302ItemWidget(Transform transform) : base(transform)
        {
        }
        private Transform _currentTool;
        public void SetItem(Transform cut, Transform brush)
        {
            Cut = cut;
            cut.localPosition = new Vector3(32, -77.89801f, 24.62204f);
            cut.localEulerAngles = new Vector3(-125.013f, 147.581f, -161.743f);
            cut.localScale = 219.8f * Vector3.one;
            _oriCutPos = Cut.localPosition;
            _oriCutQua = Cut.localRotation;
            _shakeTran = Cut;

            Brush = brush;
            brush.localPosition = new Vector3(-53, -87, 0);
            brush.localEulerAngles = new Vector3(15, 140, 15);
            brush.localScale = 420f * Vector3.one;
            // The brush stays hidden until the block turns it on after the cutting phase.
            Brush.gameObject.SetActive(false);
        }

        public override void ShowItem()
        {
            // Resets the scissors to the pose recorded in SetItem before each showing.
            Cut.localPosition = _oriCutPos;
            Cut.localRotation = _oriCutQua;
            _currentTool = Cut;
            // An active brush means the cutting phase is over, so the brush takes over as the
            // shake target.
            if (Brush.gameObject.activeSelf)
            {
                _currentTool = Brush;
            }
            _shakeTran = _currentTool;
            base.ShowItem();
        }
    }
}
