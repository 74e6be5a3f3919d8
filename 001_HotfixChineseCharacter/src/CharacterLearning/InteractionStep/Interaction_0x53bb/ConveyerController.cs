/*
 * Scrolls a belt texture by tweening the "_MainTex" offset of the first material on Mr.
 * FindOutside must run before any move method, since they all read Mr. BeginMoveConveyerBelt
 * starts an endless loop, Pause and Continue act on that tween, and StopMoveConveyerBelt replaces
 * it with one finite slide.
 */
using DG.Tweening;
using Hotfix.ChineseCharacter;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53bb
{
    /// <summary>
    /// 传送带控制
    /// </summary>
    public class ConveyerController : BaseWidgetWithSObject
    {
        /// <summary>
        /// Holds the current offset tween. Begin and Stop overwrite it, and Pause and Continue act
        /// on whichever tween is stored here.
        /// </summary>
        private Tween _tween;
        private Transform _thisTrans;
        public void Init()
        {
            _thisTrans = transform;
        }
        public void StopMoveConveyerBelt(float time)
        {
            Material mat = Mr.materials[0];
            if (_tween != null)
            {
                // The looping tween is killed first so it stops driving the same offset as the new
                // slide.
                _tween.Kill();
            }
            // Slides once from the current offset to x = -0.8 over time seconds. For example, an
            // offset of -0.1 with time 2 moves 0.7 units in 2 s.
            _tween = mat.DOOffset(new Vector2(-0.8f, 0), "_MainTex", time).SetEase(Ease.Linear).SetLink(Mr.gameObject);
        }

        public void PauseMoveConveyerBelt()
        {
            if (_tween != null)
            {
                _tween.Pause();
            }
        }

        public void BeginMoveConveyerBelt()
        {
            Material mat = Mr.materials[0];
            // Resets the offset so each loop starts from zero. DOTween's default restart looping
            // runs 0 to -0.2 every 0.75 s and then jumps back to 0.
            mat.SetTextureOffset("_MainTex", Vector2.zero);
            _tween = mat.DOOffset(new Vector2(-0.2f, 0), "_MainTex", 0.75f).SetEase(Ease.Linear).SetLoops(-1).SetLink(Mr.gameObject);
        }

        public void ContinueMoveConveyerBelt()
        {
            if (_tween != null)
            {
                // PlayForward resumes the tween after PauseMoveConveyerBelt.
                _tween.PlayForward();
            }
        }

        public MeshRenderer Mr { get; private set; }
        public Transform ConveyerIns { get; private set; }

        protected ConveyerController(Transform transform) : base(transform)
        {
        }

        #region Finder
        protected override void InitFinder()
        {
            base.InitFinder();

        }

        public void FindOutside(Transform outParent)
        {
            // Mr and ConveyerIns come from the same named object, which must exist under
            // outParent.
            Mr = BaseView.FindObject("新字教学-第31课场景-汉字去-传送带", outParent).GetComponent<MeshRenderer>();
            ConveyerIns = BaseView.FindObject("新字教学-第31课场景-汉字去-传送带", outParent).transform;
        }
        #endregion
    }
}
