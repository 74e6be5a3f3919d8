/*
 * Plays a short squash-and-stretch landing on the object it is attached to: a flatten, a stretch
 * with a small local rise, and an overshooting settle back to the starting position at unit scale.
 * The sequence is built once and kept. SetDuangMethod restarts it, StopDuangMethod rewinds it, and
 * ResetDuangHint discards it so the next start builds it again.
 */
using DG.Tweening;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77ed
{
    public class DuanPutDownAnim : BaseWidgetWithSObject
    {
        public Vector3 duangPressSVec = new Vector3(1.2f, 1, 0.9f);
        public Vector3 duangStretchSVec = new Vector3(0.9f, 1, 1.15f);
        public Vector3 duangLastScaleVec = new Vector3(1, 1, 1);
        public Vector3 duanPosMove = new Vector3(0, 0, 0.3f);

        /// <summary>
        /// One step length: press 0.1 s, stretch and rise 0.1 s, settle 0.2 s, so 0.4 s in all,
        /// with a rise of 0.3 × 0.2 = 0.06 on local z.
        /// </summary>
        public float duangTime = 0.1f;
        private Vector3 _duangPos;
        private Tween _duangTween;

        protected DuanPutDownAnim(UnityEngine.Transform transform) : base(transform)
        {
        }
        
        public void SetDuangMethod(TweenCallback callback = null)
        {
            if (_duangTween == null)
            {
                // The rest position and the callback are captured only when the sequence is built;
                // later calls reuse both.
                _duangPos = transform.localPosition;
                Sequence seq = DOTween.Sequence().SetLink(gameObject);
                seq.Append(transform.DOScale(duangPressSVec, duangTime).SetEase(Ease.InQuad).SetLink(gameObject))
                    .Append(transform.DOLocalMove(duanPosMove * 0.2f, duangTime).SetEase(Ease.Linear).SetRelative().SetLink(gameObject))
                    .Join(transform.DOScale(duangStretchSVec, duangTime).SetEase(Ease.Linear).SetLink(gameObject))
                    .Append(transform.DOLocalMove(_duangPos, duangTime * 2).SetEase(Ease.OutBack).SetLink(gameObject))
                    .Join(transform.DOScale(duangLastScaleVec, duangTime * 2).SetEase(Ease.OutBack).SetLink(gameObject))
                    .SetAutoKill(false)
                    .AppendCallback(() =>
                    {
                        callback?.Invoke();
                    });
                _duangTween = seq;
            }
            _duangTween.Pause();
            // Goto with play true jumps to the start and plays from there.
            _duangTween.Goto(0, true);
        }

        /// <summary>
        /// 停止手指弹起或者移动时的落地动画
        /// </summary>
        public void StopDuangMethod()
        {
            if (_duangTween != null)
            {
                _duangTween.Pause();
                // Without play, the sequence stays paused at its start state.
                _duangTween.Goto(0);
            }
        }
        
        /// <summary>
        /// 停止hint动画
        /// </summary>
        public void ResetDuangHint()
        {
            if (_duangTween != null)
            {
                // Killing and clearing it makes the next SetDuangMethod rebuild it from the
                // current position.
                _duangTween.Kill();
                _duangTween = null;
            }
        }
    }
}
