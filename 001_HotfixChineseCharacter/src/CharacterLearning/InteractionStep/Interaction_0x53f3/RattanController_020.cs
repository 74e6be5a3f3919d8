/*
 * Drives the vine. Init loads tuning values from the SSimpleData component, and BeginSwing lowers
 * the vine head and starts an endless swing sequence. SetSlow makes the next half-swing hand over
 * to a slower loop in ResetSwing. FadeOut stops the loop, raises the head and runs SlowToZero,
 * which narrows the swing until it rests at 0. The sequence _s is shared by these methods and by
 * the guidance pause and resume calls.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53f3
{
    /// <summary>
    /// 藤蔓移动与将藤蔓移回
    /// </summary>
    public class RattanController_020 : BaseWidgetWithSObject
    {
        #region UI 控件字段
        public Transform RattanTrans { get; private set; }
        public Transform Rattan { get; private set; }
        public SSimpleData Data { get; private set; }
        #endregion

        #region ctor
        /// <param name="transform"></param>
        protected RattanController_020(Transform transform) : base(transform) { }
        #endregion

        protected override void InitFinder()
        {
            base.InitFinder();
            RattanTrans = BaseView.FindObject("藤蔓头部位置", transform).transform;
            Rattan = BaseView.FindObject("藤蔓头部位置/新汉字-新字教学-第20课场景-汉字右-藤蔓",transform).transform;
            Data = gameObject.GetComponent<SSimpleData>();
        }
        public float offsetY = 0.8f;
        public float tempTime = 1f;
        public float rotateAngle = 45f;
        public Vector2 angle = new Vector2(0, 60);
        public float duration = 2f;
        private float _slowDuration = 2.6f;

        public void Init()
        {
            // Each value is unboxed, so the stored object must be exactly a float or a Vector2 or
            // the cast throws. These values replace the field defaults.
            offsetY = (float)Data.GetValue("OffsetY");
            tempTime = (float)Data.GetValue("TempTime");
            rotateAngle = (float)Data.GetValue("RotateAngle");
            angle = (Vector2)Data.GetValue("Angle");
            duration = (float)Data.GetValue("Duration");
        }
        public bool CheckMove()
        {
            return true;
        }
        public void BeginSwing()
        {
            // Drops by offsetY in a quarter of tempTime, while the tilt to rotateAngle takes the
            // full tempTime. FadeOut raises the head by the same offsetY.
            RattanTrans.DOLocalMoveY(RattanTrans.localPosition.y - offsetY, 0.25f * tempTime).SetLink(RattanTrans.gameObject).SetEase(Ease.Linear);
            RattanTrans.DOLocalRotate(new Vector3(0, 0, rotateAngle), tempTime).SetEase(Ease.OutQuad).SetLink(RattanTrans.gameObject).OnComplete(()=> 
            {
                // _s is only assigned once this opening tilt completes, so ResetSwing, FadeOut and
                // the guidance calls need it to have run.
                _s = DOTween.Sequence().SetLink(gameObject);
                // Each half-swing checks _isSlow when it completes and passes the angle just
                // reached to ResetSwing, so the slow loop heads to the other side: after reaching
                // -45 it gets -45 and goes to +45 first.
                _s.Append(RattanTrans.DOLocalRotate(new Vector3(0, 0, -rotateAngle), duration).SetLink(RattanTrans.gameObject).SetEase(Ease.InOutQuad).OnComplete(() => { if (_isSlow) ResetSwing(-rotateAngle); }))
                    .Append(RattanTrans.DOLocalRotate(new Vector3(0, 0, rotateAngle), duration).SetLink(RattanTrans.gameObject).SetEase(Ease.InOutQuad).OnComplete(() => { if (_isSlow) ResetSwing(rotateAngle); })).SetLoops(-1);
            });
        }
        public void ResetSwing(float rotateAngle)
        {
            _s.Kill();
            _s = DOTween.Sequence().SetLink(gameObject);
            // The new tweens carry no completion check, so the switch happens only once, and each
            // half now takes _slowDuration, 2.6 s.
            _s.Append(RattanTrans.DOLocalRotate(new Vector3(0, 0, -rotateAngle), _slowDuration).SetLink(RattanTrans.gameObject).SetEase(Ease.InOutQuad))
                .Append(RattanTrans.DOLocalRotate(new Vector3(0, 0, rotateAngle), _slowDuration).SetEase(Ease.InOutQuad).SetLink(RattanTrans.gameObject))
                .SetLoops(-1);
            _s.Play();
        }
        public void FadeOut()
        {
            _s.Kill();
            RattanTrans.DOLocalMoveY(RattanTrans.localPosition.y + offsetY, tempTime).SetTarget(RattanTrans.gameObject).SetLink(RattanTrans.gameObject).SetEase(Ease.Linear);
            float tempRotateAngle = RattanTrans.localEulerAngles.z;
            // localEulerAngles.z runs from 0 to 360, so 330 becomes 30 and 20 stays 20, giving the
            // size of the tilt.
            rotateAngle = tempRotateAngle > 180 ? 360 - tempRotateAngle : tempRotateAngle;
            ChineseCharacterUtility.StartCor(RefSObject, SlowToZero(rotateAngle));
        }
        /// <summary>
        /// 缓动摇摆至0
        /// </summary>
        /// <returns></returns>
        private IEnumerator SlowToZero(float rotateAngle)
        {
            yield return null;
            // Kills the tweens targeting the vine's Transform; the rise started in FadeOut targets
            // its GameObject, so it keeps running and the vine gets back to full height.
            RattanTrans.DOKill();
            RattanTrans.DOLocalRotate(new Vector3(0, 0, -rotateAngle), duration).SetLink(RattanTrans.gameObject).SetEase(Ease.InOutQuad).OnComplete(() =>
            {
                rotateAngle -= 10;
                // Trace from 45: swing to -45, then 35; to -35, then 25; to -25, then 15; to -15,
                // then 5. That is under 10, so a linear tween ends at 0.
                if (Mathf.Abs(rotateAngle) < 10)
                {
                    RattanTrans.DOLocalRotate(new Vector3(0, 0, 0), duration).SetLink(RattanTrans.gameObject).SetEase(Ease.Linear);
                }
                else
                {
                    RattanTrans.DOLocalRotate(new Vector3(0, 0, rotateAngle), duration).SetLink(RattanTrans.gameObject).SetEase(Ease.InOutQuad).OnComplete(()=> 
                    {
                        ChineseCharacterUtility.StartCor(RefSObject, SlowToZero(rotateAngle));
                    });
                }
            });
        }
        private Sequence _s;
        private bool _isSlow;
        public void SetSlow()
        {
            _isSlow = true;
        }
        public void GuidancePause()
        {
            // Pause keeps the sequence's position, and PlayForward resumes it from there.
            _s.Pause();
        }
        public void GuidanceContinue()
        {
            _s.PlayForward();
        }
        public void FindOutside(Transform outParent)
        {

        }
    }
}
