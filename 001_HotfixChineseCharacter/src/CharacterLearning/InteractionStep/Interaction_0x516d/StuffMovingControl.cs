/*
 * Drives one slot that carries a spawned item across the scene: it drops in from 3 units above,
 * slides right by dis over durtaion seconds, rises back out and then calls the onHide callback
 * from Init. The sequence is built on the first StartMove and reused, so each StartMove rewinds it
 * and plays it again.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516d
{
    public class StuffMovingControl : BaseWidgetWithSObject
    {
        public Transform Trans { get; private set; }
        public float dis = 5.5f;
        public float durtaion = 2.64f;

        public ItemInPoolBaseWidget item;
        /// <summary>
        /// True only during the exit rise, so Hide does not start a second rise.
        /// </summary>
        public bool isHiding = false;

        private Tween _movingTween;
        private Vector3 _inPos;
        private Vector3 _outPos;
        private Action<StuffMovingControl> _onHide;

        protected StuffMovingControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Trans = transform;
        }


        protected override void Initialize()
        {
            base.Initialize();
            // _inPos is the placed position and _outPos is the same point 3 units higher; the
            // transform stays there until the first move.
            _inPos = Trans.position;
            Trans.Translate(Vector3.up * 3, Space.World);
            _outPos = Trans.position;
        }

        public void Init(Action<StuffMovingControl> onHide)
        {
            _onHide = onHide;
        }

        public void StartMove()
        {
            isHiding = false;
            if (_movingTween == null)
            {
                // Total length with the defaults is 0.4 + 2.64 + 0.4 = 3.44 s; auto-kill is off,
                // so the tween survives to be replayed.
                var s = DOTween.Sequence()
                    .SetLink(Trans.gameObject).AppendCallback(() => { Trans.position = _outPos; })
                    .Append(Trans.DOMove(_inPos, 0.4f).SetEase(Ease.OutBack, 1.5F))
                    .Append(Trans.DOBlendableMoveBy(Vector3.right * dis, durtaion).SetEase(Ease.Linear))
                    .AppendCallback(() => { isHiding = true; })
                    .Append(Trans.DOMoveY(_outPos.y, 0.4f).SetEase(Ease.InBack))
                    .AppendCallback(() =>
                    {
                        isHiding = false;
                        _onHide(this);
                    }).Pause()
                    .SetAutoKill(false);

                _movingTween = s;
            }

            // Goto(0, true) jumps to the start and plays, which first snaps the slot to _outPos.
            _movingTween.Goto(0, true);
        }

        /// <summary>
        /// PauseMove and UnpauseMove need StartMove to have built the tween first.
        /// </summary>
        public void PauseMove()
        {
            _movingTween.Pause();
        }

        public void UnpauseMove()
        {
            _movingTween.Play();
        }

        /// <summary>
        /// Sends the slot up unless it is already leaving; unlike the sequence, it does not call
        /// onHide, so its item is not recycled here.
        /// </summary>
        public void Hide()
        {
            if (!isHiding)
            {
                _movingTween.Pause();
                Trans.DOMoveY(_outPos.y, 0.4f).SetEase(Ease.InBack).SetLink(Trans.gameObject);
            }
        }
    }
}
