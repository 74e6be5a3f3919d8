/*
 * Serves as the base for each train carriage, recording its rest pose and Animator and offering
 * tweened moves along local X that turn the Animator's Move flag on while travelling. MoveDis,
 * CarriageJoinTogether and MoveToReset start motion. CarriageJoinTogetherShake adds a bump timed
 * to a join without moving the carriage, and ResetToStartPos snaps back to the recorded pose. Each
 * motion first stops the tweens running on the transform so a new move does not compete with an
 * old one.
 */
using DG.Tweening;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77ed
{
    /// <summary>
    /// 车厢上的Widget
    /// </summary>
    public class DuanTrainItem : BaseWidgetWithSObject
    {
        public int index;
        private Animator _anim;
        /// <summary>
        /// 车厢与车厢连接处的位置
        /// </summary>
        public Transform JointPosTf { get; set; }
        
        /// <summary>
        /// 车厢初始位置
        /// </summary>
        private Vector3 _oriLocalPos;

        public bool isHead = false;
        protected DuanTrainItem(UnityEngine.Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
            base.InitFinder();
            // Includes inactive children and keeps the first match; JointPosTf stays null if none
            // is named JointPos.
            var tfs = transform.GetComponentsInChildren<UnityEngine.Transform>(true);
            foreach (var tf in tfs)
            {
                if (tf.name == "JointPos")
                {
                    JointPosTf = tf;
                    break;
                }
            }
        }

        protected override void Initialize()
        {
            // The Animator is expected on the first child, and the position recorded here is what
            // ResetToStartPos restores.
            _anim = transform.GetChild(0).GetComponent<Animator>();
            _oriLocalPos = transform.localPosition;
        }
        
        public void SetBoolAnim(bool isMove)
        {
            _anim.SetBool("Move",isMove);
        }

        /// <summary>
        /// 火车车厢向左或向右移动的方法
        /// </summary>
        /// <param name="dis"></param>
        /// <param name="time"></param>
        public void MoveDis(float dis, float time)
        {
            // Resetting first measures dis from the rest pose, not the current spot: rest x 2 with
            // dis -5 always ends at x -3.
            ResetToStartPos();
            SetBoolAnim(true);
            transform.DOKill();
            transform.DOLocalMoveX(dis,time).SetEase(Ease.OutQuart).SetRelative().SetLink(gameObject).OnComplete(() =>
            {
                SetBoolAnim(false);
            });
        }

        /// <summary>
        /// 将三块车厢拼接在起来的动效
        /// </summary>
        /// <param name="dis"></param>
        /// <param name="time"></param>
        public void CarriageJoinTogether(float dis, float time)
        {
            // Splits time: a linear glide of dis over time - 0.35, a 0.2 s squash backing off 0.3,
            // then a 0.15 s elastic return of 0.3, so the net move is dis. With time 1, the glide
            // takes 0.65 s; time should be at least 0.35.
            SetBoolAnim(true);
            transform.DOKill();
            DOTween.Sequence().SetLink(gameObject)
                .Append(transform.DOLocalMoveX(dis,time-0.35f).SetEase(Ease.Linear).SetRelative().SetLink(gameObject))
                .AppendCallback(() =>
                {
                    SetBoolAnim(false);
                })
                .Append(transform.DOScale(new Vector3(0.85f, 1.2f, 1), 0.2f).SetEase(Ease.InQuart).SetLink(gameObject))
                .Join(transform.DOLocalMoveX(-0.3f, 0.2f).SetEase(Ease.Linear).SetRelative().SetLink(gameObject))
                .Append(transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutElastic).SetLink(gameObject))
                .Join(transform.DOLocalMoveX(0.3f, 0.15f).SetEase(Ease.OutElastic).SetRelative().SetLink(gameObject));
        }
        
        /// <summary>
        /// 将三块车厢拼接连接在一块后，会有晃动
        /// </summary>
        /// <param name="time"></param>
        public void CarriageJoinTogetherShake(float time)
        {
            transform.DOKill();
            DOTween.Sequence().SetLink(gameObject)
                .AppendInterval(time-0.35f)
                .Append(transform.DOScale(new Vector3(0.85f, 1.2f, 1), 0.2f).SetEase(Ease.InQuart).SetLink(gameObject))
                .Join(transform.DOLocalMoveX(-0.1f, 0.2f).SetEase(Ease.Linear).SetRelative().SetLink(gameObject))
                .Append(transform.DOScale(Vector3.one, 0.15f).SetEase(Ease.OutElastic).SetLink(gameObject))
                .Join(transform.DOLocalMoveX(0.1f, 0.15f).SetEase(Ease.OutElastic).SetRelative().SetLink(gameObject));
        }
        
        public void MoveToReset(float resetDis, float time)
        {
            SetBoolAnim(true);
            transform.DOKill();
            // The target is an absolute local X, and Move stays on after arrival until another
            // call clears it.
            transform.DOLocalMoveX(resetDis,time).SetEase(Ease.Linear).SetLink(gameObject);
        }
        
        public void ResetToStartPos()
        {
            // Killing tweens first stops a running one from overwriting the restored pose.
            transform.DOKill();
            SetBoolAnim(false);
            transform.localPosition = _oriLocalPos;
            transform.localEulerAngles = Vector3.zero;
            transform.localScale = Vector3.one;
        }
    }
}
