/*
 * Fakes a moving conveyor belt by tweening the texture offset of the object's first material.
 * PreInit must run before Init, because Init reparents to the stored parent and resets the offset
 * on the cached material. BeginMoveConveyerBelt must run before the pause and continue calls,
 * since they act on the tween it stores.
 */
using UnityEngine;
using DG.Tweening;
using static XPI.Log;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5207
{
    public class ConveyerController_027 : BaseWidget
    {
        private Material _mat;
        private Transform _parentTrans;
        private Transform _thisTrans;

        private Tween _tween;

        private float _moveTime = 2;

        protected ConveyerController_027(Transform trans) : base(trans)
        {
        }

        public void PreInit(Transform parentTrans)
        {
            // Renderer.materials returns per-renderer material instances, so offset changes made
            // here affect this belt only.
            _mat = transform.GetComponent<MeshRenderer>().materials[0];
            _parentTrans = parentTrans;
        }

        public void Init()
        {
            _thisTrans = transform;
            _thisTrans.DOScale(1, 0.3f).SetDelay(1.2f).SetLink(gameObject);
            _thisTrans.SetParent(_parentTrans);
            _mat.SetTextureOffset("_MainTex", new Vector2(0, 0));
        }

        public void BeginMoveConveyerBelt()
        {
            // The offset runs linearly from its current value (0 after Init) to x = -2 over
            // _moveTime seconds, and each loop restarts from the start value.
            _tween = _mat.DOOffset(new Vector2(-2, 0), _moveTime).SetEase(Ease.Linear).SetLoops(-1).SetLink(gameObject);
        }

        //传送带暂停移动
        public void PauseMoveConveyerBelt()
        {
            _tween.Pause();
        }

        //传送带继续移动
        public void ContinueMoveConveyerBelt()
        {
            _tween.PlayForward();
        }

        public void ChangeConveyerSpeed(float moveTime)
        {
            _tween?.Kill();
            Vector2 offset = _mat.GetTextureOffset("_MainTex");
            // The new loop starts from where the belt is now: with offset.x at -0.7 it runs to
            // -2.7, so the belt does not jump, and a smaller moveTime scrolls faster.
            _tween = _mat.DOOffset(new Vector2(offset.x - 2, 0), moveTime).SetEase(Ease.Linear).SetLoops(-1)
                .SetLink(gameObject);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_tween is { active: true })
            {
                _tween?.Kill();
            }
        }
    }
}
