/*
 * Turns the Pivot transform each LateUpdate call so it faces either Target's position or the mouse
 * projected into the world through MouseCamera. Init builds a fixed frame from Pivot's starting
 * world-to-local matrix, Root's rotation and the configured forward and up axes. GetLookDir
 * expresses the target direction in that frame. LookAt then turns it into Euler angles, clamps
 * them to the angle limits, eases back to rest when the target is out of range or too far, smooths
 * the direction and blends the result into Pivot by weight. Start or BeginInit must run Init
 * before the per-frame calls, and CheckSetted gates Start, BeginInit and LateUpdate.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5979
{
    public class LookAtTarget : BaseWidgetWithSObject
    {
        public enum TargetMode
        {
            /// <summary>
            /// 无目标
            /// </summary>
            None,

            /// <summary>
            /// 物体
            /// </summary>
            Object,

            /// <summary>
            /// 鼠标或相机
            /// </summary>
            Camera
        }

        #region 属性

        // 目标
        public Transform Target { get; private set; }

        // 相机
        public Camera MouseCamera { get; private set; }

        // 前视方向的空物体
        public Transform Pivot { get; private set; }

        // 模型的基础偏移
        public Transform Root { get; private set; }

        // 目标对象的类型（鼠标、模型）
        public TargetMode targetType;

        /// <summary>
        /// Fraction of the Pivot-to-camera distance used as screen depth when projecting the mouse:
        /// with the camera 10 units from Pivot and 0.5, the point lies 5 units in front of the
        /// camera.
        /// </summary>
        [Range(0, 1), Header("鼠标转世界坐标时离玩家的距离比例")]
        public float mouseCameraZOffset = 0.5f;

        // 物体处理权重 - 需要在Lateupdate调整权重 使得和动画状态科协调
        [Range(0, 1), Header("权重,无动画时请设为1")]
        public float weight = 1f;

        // 看向物体的速度
        [Header("看向速度"),Range(0,1)] public float rotateSpeed = 0.4f;

        // 水平最大可观察角度
        [Header("最大水平观察角"), Range(0f, 180f)] public float maxHorizontalAngle = 180;

        // 垂直最大可观察角度
        [Header("最大垂直观察角"), Range(0f, 180f)] public float maxVerticalAngle = 180;

        [Header("距离场")]
        public bool drawDistance;

        [Header("SVOS坐标系")]
        public bool drawAxis;

        // 超出时是否转身
        [Header("超出旋转角后是否回头")] public bool invRotateInOutOfAngle = true;

        // 最大观察距离，超过后转身
        [Header("最大观察距离"), Min(0f)] public float maxDistance = 200;

        [Header("OS->SVOS转换前向量")]
        public Vector3 forward = new Vector3(1f, 0f, 0f);

        [Header("OS->SVOS转换上向量")]
        public Vector3 up = new Vector3(0f, 0f, -1f);

        /// <summary>
        /// When false, TargetPoint ignores the target and returns a point straight ahead along the
        /// frame's forward axis.
        /// </summary>
        public bool lookTo;

        public bool isStart;

        // 避免跟dir更新速度不一致
        private Vector3 _lastDirection;

        /// <summary>
        /// Normalized copies of forward and up plus their cross product, refreshed by UpdateMat;
        /// with the defaults _right is Cross((0,0,-1),(1,0,0)) = (0,-1,0). forward and up must not
        /// be parallel, or _right is zero and the basis matrix cannot be inverted.
        /// </summary>
        private Vector3 _forward;
        private Vector3 _up;
        private Vector3 _right = Vector3.right;

        /// <summary>
        /// Built only by Init through UpdateMat, so edits to forward, up or Pivot take effect only
        /// when Init runs again.
        /// </summary>
        private Matrix4x4 _svToOs;
        private Matrix4x4 _svToWs;

        /// <summary>
        /// Root's rotation and its inverse; LookAt removes it from the incoming direction and
        /// reapplies it to the result, so the angle limits are measured relative to Root.
        /// </summary>
        private Quaternion _bias = Quaternion.identity;
        private Quaternion _invBias = Quaternion.identity;

        /// <summary>
        /// Squared distance from Pivot to the target point, written by GetLookDir and compared with
        /// maxDistance squared in LookAt, which avoids a square root.
        /// </summary>
        private float _curSqrtLength;

        /// <summary>
        /// While out of range, the clamped angles of the first out-of-range frame are held and
        /// blended toward rest by _recoverPrecent. Its initial value 1 makes a target that is out
        /// of range from the first frame snap straight to rest; after any in-range frame the blend
        /// restarts from 0.
        /// </summary>
        private bool _isRecovering;
        private float _recoverVAngle;
        private float _recoverHAngle;
        private float _recoverPrecent = 1f;

        # endregion

        #region Public

        /// <summary>
        /// 开启
        /// </summary>
        public void Start()
        {
            // Needs a Pivot, a Target or a MouseCamera, and a mode other than None; otherwise
            // nothing is initialized and the flags keep their values.
            if (!CheckSetted())
            {
                return;
            }

            // Init must come first, since it fills the matrices that TargetPoint and LookAt read.
            Init();
            lookTo = true;
            drawAxis = false;
            isStart = true;
        }

        /// <summary>
        /// 初始化吗
        /// </summary>
        public void BeginInit()
        {
            // Performs the same steps as Start.
            if (!CheckSetted())
            {
                return;
            }
            Init();
            lookTo = true;
            drawAxis = false;
            isStart = true;

        }

        /// <summary>
        /// 初始化方向对称平面
        /// </summary>
        public void Init()
        {
            // If Root were Pivot itself, the bias would follow the rotation this component writes
            // to Pivot, so Root is dropped and the bias becomes identity.
            if (Root == Pivot)
            {
                Root = null;
            }

            // Order matters: InitWorldToObject reads _bias, and UpdateMat reads the matrix
            // InitWorldToObject stores.
            UpdataBias();
            InitWorldToObject();
            UpdateMat();
            // Smoothing starts from Vector3.forward, so the first frames ease in from that
            // direction rather than from the current pose.
            _lastDirection = Vector3.forward;
        }

        // 方向正交平面坐标与对象坐标正交坐标转换矩阵
        private void InitWorldToObject()
        {
            // Only columns 0 to 2 change. Each is rotated by the bias Euler angles about the
            // column axes, applied as rotationZ*rotationY*rotationX. Later code uses only
            // MultiplyVector of the inverse, so the translation column never matters.
            _initWorldToLocalMatrix = Pivot.worldToLocalMatrix;
            var worldToObjectX = _initWorldToLocalMatrix.GetColumn(0);
            var worldToObjectY = _initWorldToLocalMatrix.GetColumn(1);
            var worldToObjectZ = _initWorldToLocalMatrix.GetColumn(2);

            Quaternion rotationX = Quaternion.AngleAxis(_bias.eulerAngles.x, worldToObjectX);
            Quaternion rotationY = Quaternion.AngleAxis(_bias.eulerAngles.y, worldToObjectY);
            Quaternion rotationZ = Quaternion.AngleAxis(_bias.eulerAngles.z, worldToObjectZ);
            worldToObjectX = rotationZ * rotationY * rotationX * worldToObjectX;
            worldToObjectY = rotationZ * rotationY * rotationX * worldToObjectY;
            worldToObjectZ = rotationZ * rotationY * rotationX * worldToObjectZ;

            _initWorldToLocalMatrix.SetColumn(0, worldToObjectX);
            _initWorldToLocalMatrix.SetColumn(1, worldToObjectY);
            _initWorldToLocalMatrix.SetColumn(2, worldToObjectZ);
        }

        #endregion

        #region Private

        private Vector3 TargetPoint()
        {
            var target = Vector3.zero;
            if (!lookTo)
            {
                return Pivot.position + _svToWs.MultiplyVector(Vector3.forward);
            }

            if (targetType == TargetMode.Camera)
            {
                target = Input.mousePosition;
                // ScreenToWorldPoint reads z as depth in world units from the camera.
                target.z = Vector3.Distance(Pivot.position, MouseCamera.transform.position) *
                           mouseCameraZOffset;
                target = MouseCamera.ScreenToWorldPoint(target);
            }
            else if (targetType == TargetMode.Object)
            {
                target = Target.position;
            }

            // Stays Vector3.zero for TargetMode.None, a case CheckSetted already excludes.
            return target;
        }

        private void UpdateMat()
        {
            _up = up.normalized;
            _forward = forward.normalized;
            _right = Vector3.Cross(_up, _forward);
            // _svToOs must be assigned first because GetTransfromSVToWsMat reads the field, not a
            // parameter.
            _svToOs = GetTransfromSVToOsMat();
            _svToWs = GetTransfromSVToWsMat();
        }

        private void UpdataBias()
        {
            // 获得默认朝向
            _bias = Root != null ? Root.rotation : Quaternion.identity;
            _invBias = Quaternion.Inverse(_bias);
        }

        private bool CheckSetted()
        {
            return !(Pivot == null || (Target == null && MouseCamera == null) || targetType == TargetMode.None);
        }

        private void LateUpdate()
        {
            if (!CheckSetted())
            {
                return;
            }

            // The bias is refreshed on every call so Root's current rotation is used, but the
            // frame matrices are not rebuilt here.
            UpdataBias();
            LookAt(GetLookDir(TargetPoint()), rotateSpeed);
        }

        // 将238这种异常值纠正为-122
        private void ClampVector(ref Vector3 v)
        {
            // Maps Euler angles from [0,360) to (-180,180]: 238 becomes -122, while exactly 180
            // stays 180.
            v.x = v.x > 180 ? v.x - 360 : v.x;
            v.y = v.y > 180 ? v.y - 360 : v.y;
            v.z = v.z > 180 ? v.z - 360 : v.z;
        }

        /// <summary>
        /// 正交方向对称平面坐标转换为对象坐标系正交坐标转换矩阵 进行求逆即可
        /// </summary>
        /// <returns></returns>
        public Matrix4x4 GetTransfromSVToOsMat()
        {
            Matrix4x4 svToOs = Matrix4x4.identity;
            svToOs.SetColumn(0, _right);
            svToOs.SetColumn(1, _up);
            svToOs.SetColumn(2, _forward);
            // For an orthonormal basis the inverse is the transpose, so this maps object-space
            // coordinates to components along _right, _up and _forward; with the defaults (1,0,0)
            // maps to (0,0,1).
            return svToOs.inverse;
        }

        private Matrix4x4 _initWorldToLocalMatrix;

        private Vector3 _forwardSVOS;

        private Vector3 _upSVOS;
        private Vector3 _rightSVOS;

        /// <summary>
        /// 正交方向平面坐标系转世界坐标系
        /// </summary>
        /// <returns></returns>
        public Matrix4x4 GetTransfromSVToWsMat()
        {
            Matrix4x4 svToWs = Matrix4x4.identity;

            // Each frame axis goes through _svToOs, then through the inverse of the bias-adjusted
            // starting world-to-local matrix, which gives its world direction as captured at Init.
            Vector3 rightWS = _svToOs.MultiplyVector(Vector3.right);
            rightWS = _initWorldToLocalMatrix.inverse.MultiplyVector(rightWS);

            Vector3 upWS = _svToOs.MultiplyVector(Vector3.up);
            upWS = _initWorldToLocalMatrix.inverse.MultiplyVector(upWS);

            Vector3 forwardWS = _svToOs.MultiplyVector(Vector3.forward);
            forwardWS = _initWorldToLocalMatrix.inverse.MultiplyVector(forwardWS);

            svToWs.SetColumn(0, rightWS);
            svToWs.SetColumn(1, upWS);
            svToWs.SetColumn(2, forwardWS);

            // These store the rows of svToWs, that is the x, y and z components of the three world
            // axes.
            _rightSVOS.Set(rightWS.x, upWS.x, forwardWS.x);
            _upSVOS.Set(rightWS.y, upWS.y, forwardWS.y);
            _forwardSVOS.Set(rightWS.z, upWS.z, forwardWS.z);

            return svToWs;
        }

        private Vector3 GetLookDir(Vector3 target)
        {
            Vector3 lookDir = target - Pivot.position;
            _curSqrtLength = Vector3.Dot(lookDir, lookDir);
            // The inverse of _svToWs brings the world direction into the frame; a zero lookDir
            // stays zero after normalizing.
            return _svToWs.inverse.MultiplyVector(lookDir).normalized;
        }

        private void BtnLog(string name, Vector3 value)
        {
        }

        private void OnDrawGizmos()
        {
            if (Pivot == null)
            {
                return;
            }

            if (drawDistance)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawWireSphere(Pivot.position, maxDistance);
            }
            // While looking is active the axis preview is turned off, so axes are drawn only when
            // lookTo is false.
            if (lookTo)
            {
                drawAxis = false;
            }
            if (drawAxis)
            {
                // Init runs again on every gizmo draw so the preview follows edits to forward, up
                // and Root.
                Init();
                Gizmos.color = Color.red;
                Gizmos.DrawRay(Pivot.position,
                    _bias * _svToWs.MultiplyVector(Vector3.right));
                Gizmos.color = Color.green;
                Gizmos.DrawRay(Pivot.position,
                    _bias * _svToWs.MultiplyVector(Vector3.up));
                Gizmos.color = Color.blue;
                Gizmos.DrawRay(Pivot.position,
                    _bias * _svToWs.MultiplyVector(Vector3.forward));
            }
        }

        // 看向;新的Up值;构建LookAt矩阵;  
        private void LookAt(Vector3 res, float lookSpeed = 1f)
        {
            // 新的up默认为世界坐标y轴
            Vector3 newUp = Vector3.up;
            // 新的right右，可以为世界x轴
            Vector3 newRight = Vector3.right;
            BtnLog("res", res);
            // 逆投射回局部坐标系，在局部坐标系下计算
            Vector3 newFoward = _invBias * res.normalized;

            BtnLog("newFoward1", newFoward);

            // 当y轴已经抵达了上限，则向后平移，不让其看天
            if (Mathf.Abs(newFoward.y) == 1)
            {
                // A forward that points straight up or down is parallel to Vector3.up and would
                // zero the cross products, so back serves as the up hint.
                newUp = Vector3.back;
            }

            // 构造看向lookAt矩阵
            BuildLookMat(ref newRight, ref newUp, newFoward);
            // 局部看向后的方向
            Quaternion rotationWhenLookTo = Quaternion.LookRotation(newFoward, newUp);
            // 局部看向后的自转眼睛朝向
            Vector3 lookningRotation = rotationWhenLookTo.eulerAngles;
            // 获取默认朝向自旋角
            Vector3 biasRotation = Vector3.zero;
            // 异常值纠正
            ClampVector(ref biasRotation);
            BtnLog("biasEuler", biasRotation);

            // Limits are symmetric around biasRotation, which is zero here: maxVerticalAngle 60
            // gives a pitch range of (-60, 60).
            Vector3 XLimit = new Vector3(-maxVerticalAngle + biasRotation.x, maxVerticalAngle + biasRotation.x, 180);
            Vector3 YLimit = new Vector3(-maxHorizontalAngle + biasRotation.y, maxHorizontalAngle + biasRotation.y, 180);

            // 超过180处理
            if (XLimit.y > 180)
            {
                XLimit -= 180 * Vector3.one;
            }
            else if (XLimit.x < -180)
            {
                XLimit += 180 * Vector3.one;
            }

            if (YLimit.y > 180)
            {
                YLimit -= 180 * Vector3.one;
            }
            else if (YLimit.x < -180)
            {
                YLimit += 180 * Vector3.one;
            }

            // Puts the look angles in the same (-180,180] range as the limits before comparing.
            ClampVector(ref lookningRotation);
            BtnLog("euler", lookningRotation);
            BtnLog("LimitH", YLimit);

            bool invPFlag = false;

            // 当在转向限度外
            if (lookningRotation.x < XLimit.x || lookningRotation.x > XLimit.y)
            {
                // Angle overruns start recovery only when invRotateInOutOfAngle is set; otherwise
                // the angles are just clamped below.
                if (invRotateInOutOfAngle)
                {
                    invPFlag = true;
                }
            }

            if (lookningRotation.y < YLimit.x || lookningRotation.y > YLimit.y)
            {
                if (invRotateInOutOfAngle)
                {
                    invPFlag = true;
                }
            }

            // A distance overrun starts recovery regardless of invRotateInOutOfAngle.
            if (_curSqrtLength > maxDistance * maxDistance)
            {
                invPFlag = true;
            }

            // 限制后自转角
            lookningRotation.x = Mathf.Clamp(lookningRotation.x, XLimit.x, XLimit.y);
            lookningRotation.y = Mathf.Clamp(lookningRotation.y, YLimit.x, YLimit.y);

            if (invPFlag)
            {
                if (!_isRecovering)
                {
                    // Only the first out-of-range frame records the start angles, so the blend
                    // runs from a fixed pose.
                    _recoverHAngle = lookningRotation.y;
                    _recoverVAngle = lookningRotation.x;
                    _isRecovering = true;
                }

                if (_isRecovering)
                {
                    // The factor is read before it grows. With lookSpeed 0.4 after an in-range
                    // frame, successive frames use 0, 0.4, 0.8 and then 1, where the head rests at
                    // biasRotation.
                    lookningRotation.x = Mathf.Lerp(_recoverVAngle, biasRotation.x, _recoverPrecent);
                    lookningRotation.y = Mathf.Lerp(_recoverHAngle, biasRotation.y, _recoverPrecent);
                    _recoverPrecent = Mathf.Min(1, _recoverPrecent + lookSpeed);
                }
            }
            else
            {
                // Coming back in range cancels recovery and resets the factor for the next one.
                _isRecovering = false;
                _recoverPrecent = 0f;
            }

            rotationWhenLookTo.eulerAngles = lookningRotation;
            // 获取看向后的方向
            newFoward = rotationWhenLookTo * Vector3.forward;
            // 对方向平滑
            newFoward = Vector3.Lerp(_lastDirection, newFoward, lookSpeed);
            // Remembering the smoothed direction makes each call cover lookSpeed of the remaining
            // gap, for example 40% at 0.4. Lerp does not normalize, and LookRotation accepts any
            // nonzero length.
            _lastDirection = newFoward;
            BtnLog("rotateForward", newFoward);

            // 获取看向后的Up
            newUp = rotationWhenLookTo * Vector3.up;
            BtnLog("rotateUp", newUp);

            // 并构建look矩阵 矩阵*局部空间向量的坐标值得到局部坐标向量
            BuildLookMat(ref newRight, ref newUp, newFoward);

            // 以forward新坐标为垂直方向构建塞维尔空间
            Vector3 invUp = newUp;
            // 进行线性变换
            newUp = (newFoward * _up.z) +
                    (newRight * _up.x) +
                    (invUp * _up.y);
            // Recombines the look frame into the configured axes, with the components of _up and
            // _forward as weights on right, up and forward; with the defaults the final forward is
            // newRight and the final up is minus the look forward. newUp must be computed before
            // newFoward is overwritten here.
            newFoward = (newFoward * _forward.z) +
                        (newRight * _forward.x) +
                        (invUp * _forward.y);
            BtnLog("resultUp", newUp);
            BtnLog("resultnewForward", newFoward);
            // 回局部空间对象空间
            newUp = _bias * newUp;
            // Reapplying the bias turns the Root-relative result back into a world orientation.
            newFoward = _bias * newFoward;

            // 看向构建矩阵同理，最后带着x和y轴的信息作为我传入功能函数的参数
            BtnLog("invUp", newUp);
            BtnLog("InvnewForward", newFoward);
            rotationWhenLookTo = Quaternion.LookRotation(newFoward, newUp);

            // weight 1 replaces Pivot's rotation, 0 leaves it unchanged (for example the animated
            // pose), and 0.5 goes halfway.
            Pivot.rotation = Quaternion.Lerp(Pivot.rotation, rotationWhenLookTo, weight);
        }

        private void BuildLookMat(ref Vector3 right, ref Vector3 up, Vector3 forward)
        {
            // Right comes from up×forward, then up is rebuilt from forward×right, so the three
            // axes end up orthonormal; forward must not be parallel to the up hint.
            right = Vector3.Cross(up, forward).normalized;
            up = Vector3.Cross(forward, right).normalized;
        }

        #endregion

        #region 构造函数

        protected LookAtTarget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Pivot = BaseView.FindObject("head", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
            // Both are looked up by these names under outParent; Root then supplies the bias.
            Target = BaseView.FindObject("PlayCameraPoint", outParent).transform;
            Root = BaseView.FindObject("她_小游戏/王子", outParent).transform;
        }

        #endregion

        public void SetEnable(float time)
        {
            // Tweens weight to 0 over time seconds, fading out control of the head; SetLink kills
            // the tween when gameObject is destroyed.
            DOTween.To(() => weight, x => weight = x, 0, time).SetLink(gameObject);
        }
    }
}
