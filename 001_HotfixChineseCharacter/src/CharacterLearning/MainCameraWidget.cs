/*
 * Controls a main camera and two child cameras, a prop camera and a top UI camera, each with its
 * own PhysicsRaycaster, plus a child mask object. InitFinder finds these by name, and Init then
 * disables the top UI camera and resets the local transform. The movement methods either snap the
 * camera's transform or tween it, and each first kills the transform's existing tweens, so a new
 * move replaces any move in progress. Each enable/disable pair switches a camera and its raycaster
 * together. SetConstraint makes the camera follow another transform through a PositionConstraint,
 * which RemoveConstraint clears and destroys.
 */
using Babybus;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.EventSystems;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class MainCameraWidget : BaseWidget
    {
        public Camera Self_Camera { get; private set; }
        public PhysicsRaycaster Self_Camera_Physics_Raycaster { get; private set; }

        public GameObject Prop_Camera { get; private set; }
        public Camera Prop_Camera_Camera { get; private set; }
        public PhysicsRaycaster Prop_Camera_Physics_Raycaster { get; private set; }

        public GameObject UpUI_Cam { get; private set; }
        public Camera UpUI_Cam_Camera { get; private set; }
        public PhysicsRaycaster UpUI_Cam_Physics_Raycaster { get; private set; }
        
        public GameObject Mask{ get; private set; }

        private PositionConstraint _positionConstraint;
        
        protected MainCameraWidget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            
            Self_Camera = transform.GetComponent<Camera>();
            Self_Camera_Physics_Raycaster = Self_Camera.GetComponent<PhysicsRaycaster>();
            
            Prop_Camera = (BaseView.FindObject("Prop_Camera", transform));
            Prop_Camera_Camera = Prop_Camera.GetComponent<Camera>();
            Prop_Camera_Physics_Raycaster = Prop_Camera.GetComponent<PhysicsRaycaster>();

            UpUI_Cam = (BaseView.FindObject("UpUI_Camera", transform));
            UpUI_Cam_Camera = UpUI_Cam.GetComponent<Camera>();
            UpUI_Cam_Physics_Raycaster = UpUI_Cam.GetComponent<PhysicsRaycaster>();

            Mask = (BaseView.FindObject("mask", transform));
        }

        /// <summary>
        /// 从引擎拿到相机后先执行本方法
        /// </summary>
        public void Init()
        {
            // Only the top UI camera is switched off here; its raycaster is not touched.
            UpUI_Cam_Camera.enabled = false;
            
            // Zeros the local position and rotation and sets unit scale, the same pose that
            // MoveToZeroPoint tweens back to.
            transform.localPosition  = Vector3.zero;
            transform.localEulerAngles = Vector3.zero;
            transform.localScale = Vector3.one;
        }
        
        /// <summary>
        ///直接设置相机到目标点
        /// </summary>
        /// <param name="point"> 目标点</param>
        public void SetPoint(Transform point)
        {
            if (null == transform) { return; }
            // Kills running tweens so none keeps moving the camera away from the snapped pose.
            transform.DOKill();
            // Uses the point's world rotation and position, whereas SetToPoint writes local
            // values.
            transform.eulerAngles = point.eulerAngles;
            transform.position = point.position;
        }
        
        /// <summary>
        ///平滑移动到某一个点
        /// </summary>
        /// <param name="point">目标点</param>
        /// <param name="duration">动画时长</param>
        public void MoveToPoint(Transform point, float duration = 0.5f)
        {
            if (null == transform || null == point) { return; }
            transform.DOKill();
            // Rotation and position run in parallel over the same duration, and SetLink stops both
            // if the camera object is destroyed.
            transform.DORotate(point.eulerAngles, duration).SetLink(gameObject);
            transform.DOMove(point.position, duration).SetLink(gameObject);
        }
        
        /// <summary>
        ///平滑移动到某一个点
        /// </summary>
        /// <param name="point">目标点</param>
        /// <param name="duration">动画时长</param>
        public void MoveToPoint2(Transform point, float duration = 0.5f, float rotateDuration = 0.5f)
        {
            if (null == transform) { return; }
            transform.DOKill();
            // Rotation and movement can end at different times: with a duration of 1 and a
            // rotateDuration of 0.3, the turn finishes at 0.3 s while the move lasts until 1 s.
            transform.DORotate(point.eulerAngles, rotateDuration).SetLink(gameObject);
            transform.DOMove(point.position, duration).SetLink(gameObject);
        }

        public void MoveToOriPoint(Vector3 oriPos, Vector3 oriRot, float d=0.5f)
        {
            if (null == transform) { return; }
            transform.DOKill();
            // Tweens in local space, so the targets are relative to the parent, in the same space
            // that SetToPoint writes directly.
            transform.DOLocalMove(oriPos, d).SetLink(gameObject);
            transform.DOLocalRotate(oriRot, d).SetLink(gameObject);
        }
        
        public void SetToPoint(Vector3 oriPos, Vector3 oriRot)
        {
            if (null == transform) { return; }
            transform.DOKill();
            transform.localPosition = oriPos;
            transform.localEulerAngles  = oriRot;
        }

        public void MoveToZeroPoint(float d = 0.5f)
        {
            if (null == transform) { return; }
            transform.DOKill();
            transform.DOLocalMove(Vector3.zero, d).SetLink(gameObject);
            transform.DOLocalRotate(Vector3.zero, d).SetLink(gameObject);
        }

        public void ShakeCamera(float strength = 0.45f)
        {
            if (null == transform) { return; }
            // DOKill(true) completes running tweens before killing them, so the shake starts from
            // their end pose rather than a midway one.
            transform.DOKill(true);
            // Shakes only the position, for 0.5 s at the given strength; rotation is left as it
            // is.
            transform.DOShakePosition(0.5f,strength).SetLink(gameObject);
        }
        
        /// <summary>
        ///启用主相机
        /// </summary>
        public void EnableMainCamera()
        {
            //防止出现特殊情况，直接return
            if (null == gameObject) { return; }

            // The camera and its raycaster are switched together, so pointer hits through this
            // camera follow whether it renders.
            Self_Camera.enabled = true;
            Self_Camera_Physics_Raycaster.enabled = true;
        }
        
        /// <summary>
        ///禁用主相机
        /// </summary>
        public void DisableMainCamera()
        {
            //防止出现特殊情况，直接return
            if (null == gameObject) { return; }

            Self_Camera.enabled = false;
            Self_Camera_Physics_Raycaster.enabled = false;
        }

        /// <summary>
        ///启用道具相机
        /// </summary>
        public void EnablePropCamera()
        {
            //防止出现特殊情况，直接return
            if (null == gameObject) { return; }

            Prop_Camera_Camera.enabled = true;
            Prop_Camera_Physics_Raycaster.enabled = true;
        }
        /// <summary>
        ///禁用道具相机
        /// </summary>
        public void DisablePropCamera()
        {
            //防止出现特殊情况，直接return
            if (null == gameObject) { return; }

            Prop_Camera_Camera.enabled = false;
            Prop_Camera_Physics_Raycaster.enabled = false;
        }
        
        /// <summary>
        ///启用顶层UI相机
        /// </summary>
        public void EnableUpUICamera()
        {
            //防止出现特殊情况，直接return
            if (null == gameObject) { return; }

            UpUI_Cam_Camera.enabled = true;
            UpUI_Cam_Physics_Raycaster.enabled = true;
        }
        /// <summary>
        ///禁用顶层UI相机
        /// </summary>
        public void DisableUpUICamera()
        {
            //防止出现特殊情况，直接return
            if (null == gameObject) { return; }

            UpUI_Cam_Camera.enabled = false;
            UpUI_Cam_Physics_Raycaster.enabled = false;
        }
        
        /// <summary>
        ///启用mask
        /// </summary>
        public void ShowMask()
        {
            //防止出现特殊情况，直接return
            if (null == gameObject) { return; }

            Mask.SetActive(true);
        }

        /// <summary>
        ///关闭mask
        /// </summary>
        public void HideMask()
        {
            //防止出现特殊情况，直接return
            if (null == gameObject) { return; }

            Mask.SetActive(false);
        }
        
        public void SetUpUiCameraDepth(int depth)
        {
            if (null == gameObject) { return; }

            // Cameras with a higher depth draw later, so raising this value puts the top UI camera
            // over cameras with a lower depth.
            UpUI_Cam_Camera.depth = depth;
        }
        
        public void SetConstraint(Transform tf)
        {
            // Reuses a constraint already on the camera object or adds one. Earlier sources are
            // cleared, so tf becomes the only source, at full weight.
            _positionConstraint = Self_Camera.GetOrAddComponent<PositionConstraint>();
            ResetConstraint(_positionConstraint);
            _positionConstraint.AddSource(new ConstraintSource() { sourceTransform = tf, weight = 1 });
            // translationAtRest is the local position used while the constraint is inactive; here
            // it is set to the current one.
            _positionConstraint.translationAtRest = transform.localPosition;
            // Converts the target's position into the parent's local space. Its difference from
            // the camera's local position is the offset kept while following. For example, a
            // camera at local (0,5,-10) and a target at local (2,0,0) give an offset of
            // (-2,5,-10).
            var parentInverseMatrix = transform.parent.InverseTransformPoint(tf.position);
            var trans = transform.localPosition - parentInverseMatrix;
            _positionConstraint.translationOffset = trans;
            // Activates the constraint only after the source and offsets are in place.
            _positionConstraint.constraintActive = true;
            _positionConstraint.enabled = true;
        }
        public void RemoveConstraint()
        {
            // Returns early if SetConstraint never ran or the constraint was already removed.
            if (_positionConstraint == null)
            {
                return;
            }

            // Deactivates the constraint and clears its sources before Destroy. Unity defers
            // Destroy to the end of the frame, so this stops the following at once.
            ResetConstraint(_positionConstraint);
            
            Object.Destroy(_positionConstraint);
            _positionConstraint = null;
        }
        
        public void ResetConstraint(PositionConstraint constraint)
        {
            constraint.constraintActive = false;
            if (constraint.sourceCount > 0)
            {
                // Removes sources from the last index down, because removing by index shifts the
                // later sources and a forward loop would skip some of them.
                for (int i = constraint.sourceCount - 1; i >= 0; i--)
                {
                    constraint.RemoveSource(i);
                }
            }
        }
    }
}
