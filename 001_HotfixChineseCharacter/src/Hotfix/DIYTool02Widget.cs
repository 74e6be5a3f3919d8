/*
 * Animates a jointed tool rig with a FinalIK CCDIK solver. PlayAnim enables the solver and moves
 * its target along a Catmull-Rom path, built from the local positions of the transforms under
 * child 2. When the path completes it disables the solver and fires the callback. InitFinder
 * caches the sphere collider on the solver's bone at index 3, and PointChange toggles it. Blink,
 * fade and material swaps tween or replace the skinned mesh renderer's material, as the other tool
 * widgets do.
 */
using DG.Tweening;
using RootMotion.FinalIK;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace Hotfix.VehicleWorld
{
	public class DIYTool02Widget : DIYToolBaseWidget
    {
		protected override void Initialize()
		{
			base.Initialize();
            toolType = LoadAssetsDataProxy.ToolType.挖掘臂;
		}

        public GameObject ToolObject {get; private set;}
		public SkinnedMeshRenderer ToolObject_SkinnedMeshRenderer{get; private set;}

        public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool02.prefab";

        protected DIYTool02Widget(Transform transform) : base(transform) { }

        private Tween _blinkTween;

        private Tween _diggingArmMoveT;

        List<Vector3> _vec3List;

        private Rigidbody _rigidbody;

        private SphereCollider _checkCol;
        protected override void InitFinder()
        {
			base.InitFinder();

            // Assumes child 1 carries a CCDIK whose bone list has at least four entries; index 3
            // is the bone whose collider and Rigidbody this widget manages.
            _checkCol = transform.GetChild(1).GetComponent<CCDIK>().solver.bones[3].transform.gameObject.GetComponent<SphereCollider>();

			this.ToolObject = BaseView.FindObject("宝莎拉蒂@挖掘臂_NOani_0/宝莎拉蒂-装备-挖掘臂", this.transform);
			this.ToolObject_SkinnedMeshRenderer = this.ToolObject.GetComponent<SkinnedMeshRenderer>();
		}


        public override void SetMat(Material m)
        {
            base.SetMat(m);
            ToolObject_SkinnedMeshRenderer.material = m;
        }

        private Tween _fadeTween;
        public override void BlinkTool()
        {
            _blinkTween = DOVirtual.Float(1, 0.4f, 0.5f, (value) => { ToolObject_SkinnedMeshRenderer.material.SetFloat("_Alpha", value); });
            _blinkTween.SetLoops(-1, LoopType.Yoyo);
        }
        public override void StopBlinkTool()
        {
            _blinkTween?.Kill();
        }

        public override void FadeTool(bool isFade)
        {
            _fadeTween?.Kill();
            float beginNum = ToolObject_SkinnedMeshRenderer.material.GetFloat("_Alpha");
            float endNum = isFade ? 0.4f : 1;
            this._fadeTween = DOVirtual.Float(beginNum, endNum, 0.3f, (value) => { ToolObject_SkinnedMeshRenderer.material.SetFloat("_Alpha", value); });
        }

        public override void StopFade()
        {
            _fadeTween?.Kill();
            ToolObject_SkinnedMeshRenderer.material.SetFloat("_Alpha", 1);
        }

        public override void PlayAnim(string triggerName, System.Action callBack, float dis = 0)
        {
            _isStop = false;
			// A missing solver is only written to the error log, and no path starts and no
			// callback fires.
			CCDIK _CCDIK = this.transform.GetChild(1).GetComponent<CCDIK>();
            
            if (null != _CCDIK)
            {
                // The path tween is started before the solver is enabled, and in the same call, so
                // the target already sits on the first waypoint when the solver begins working.
                DiggingArmMove(_CCDIK, callBack);
                _CCDIK.enabled = true;

                _rigidbody = _CCDIK.solver.bones[3].transform.gameObject.GetComponent<Rigidbody>();
                if (null == _rigidbody)
                    _rigidbody = _CCDIK.solver.bones[3].transform.gameObject.AddComponent<Rigidbody>();

                // Kinematic and gravity-free, the body follows the IK-driven bone transform and is
                // not moved by physics.
                _rigidbody.isKinematic = true;
                _rigidbody.useGravity = false;
			}
            else
            {
                Debug.LogError("未挂载CCDIK工具：" + triggerName);
            }
        }

        //挖掘臂移动
        private void DiggingArmMove(CCDIK ik, System.Action callBack)
		{
            Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902071.ogg");
            _vec3List = new List<Vector3>();
            List<Transform> children = Utility.GetChildrenTransforms(this.transform.GetChild(2));
            for(int i = 0; i < children.Count; i++)
            {
                _vec3List.Add(children[i].localPosition);
			}

            // Snapping the target to the first waypoint avoids a jump when the path starts; with
            // no waypoint transforms this index throws. Example: three waypoints give one curve
            // through three points, covered in 1.5 s.
            ik.solver.target.localPosition = _vec3List[0];
            _diggingArmMoveT = ik.solver.target.DOLocalPath(_vec3List.ToArray(), 1.5f, PathType.CatmullRom, PathMode.Ignore, 10, null).OnComplete(()=> { ik.enabled = false; callBack?.Invoke(); });
        }

        void PointChange(int num)
        {
            // The collider is on for num below 6 and off from 6 upward; e.g. 5 keeps it enabled
            // and 6 disables it.
            _checkCol.enabled = num >= 6 ? false : true;
        }

        public override void StopAnim()
        {
            // Sets the flag and stops the path tween, so the callback does not fire.
            _isStop = true;
            // Killing the tween skips OnComplete, so the solver also stays enabled after a stop.
            _diggingArmMoveT?.Kill();
        }

        public override void SetUnselectMat(Material m)
        {
            // Caches only on the first swap, so the original material survives repeated unselects.
            if (null == _narmalMat)
                _narmalMat = this.ToolObject_SkinnedMeshRenderer.material;

            this.ToolObject_SkinnedMeshRenderer.material = m;
        }

        public override void SetNormalMat()
        {
            if (null != _narmalMat)
                this.ToolObject_SkinnedMeshRenderer.material = _narmalMat;
        }
    }
}
