/*
 * Makes the conveyor belt look like it is moving by scrolling its material texture, without moving
 * any objects. FindOutside must run before Init, because Init reparents the belt under the scene's
 * conveyor transform and remembers the old parent for BackToOri. BeginMoveConveyerBelt creates the
 * looping tween that the pause, continue and dispose calls then act on.
 */
using Babybus.Evo.Gestures;
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5de5
{
    public class ConveyerController_Widget : BaseWidget
    {
        public Transform ParentTrans { get; private set; }

        public GameObject GreenEffect { get; private set; }

        public GameObject RedEffect { get; private set; }

        private Material _mat;

        private Transform _thisTrans;

        private float _moveTime = 2f;

        private Tween _tween;

        private Transform _oriTrans;

        protected ConveyerController_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            GreenEffect = BaseView.FindObject("传送带点击提示_绿色", transform);
            RedEffect = BaseView.FindObject("传送带点击提示_红色", transform);
        }

        //在大场景接口
        public void FindOutside(Transform outParent)
        {
            ParentTrans = BaseView.FindObject("传送带", outParent).transform;
        }

        public void Init()
        {
            _thisTrans = transform;
            _oriTrans = transform.parent;
            _thisTrans.SetParent(ParentTrans);
            // Renderer.materials returns per-renderer material instances, so offset changes affect
            // only this belt.
            _mat = _thisTrans.GetComponent<MeshRenderer>().materials[0];
            // Starting from offset zero lets each loop run from 0 to -2.
            _mat.SetTextureOffset("_MainTex", new Vector2(0f, 0));
        }

        public void BeginMoveConveyerBelt()
        {
            // Scrolls the offset from 0 to -2 in two seconds and restarts endlessly (-1 loops).
            // SetLink ties the tween's life to this object.
            _tween = _mat.DOOffset(new Vector2(-2, 0), _moveTime).SetEase(Ease.Linear).SetLoops(-1).SetLink(gameObject);
        }

        public void PauseMoveConveyerBelt()
        {
            // Needs BeginMoveConveyerBelt to have run first, or _tween is null here.
            _tween.Pause();
        }

        public void ContinueMoveConveyerBelt()
        {
            _tween.PlayForward();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_tween?.active == true)
                _tween?.Kill();
        }

        public void BackToOri()
        {
            _thisTrans.SetParent(_oriTrans);
        }
    }
}
