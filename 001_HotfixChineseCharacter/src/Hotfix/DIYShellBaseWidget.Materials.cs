/*
 * Base class for the car-shell widgets. It finds two tool anchor objects, holds the material and
 * blink fields the shell variants fill, and declares the virtual material and blink hooks, which
 * do nothing unless overridden. The decoration and name methods here fall back to fixed child
 * indexes in the hierarchy.
 */
using Babybus;
using Babybus.Evo.Product;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix
{
    public class DIYShellBaseWidget : BaseWidget
    {
        /// <summary>
        /// Left at 0 unless a subclass's Initialize sets it.
        /// </summary>
        public int shellType = 0;
        public Transform carRootModel;
        protected Tweener _blinkTween;

        /// <summary>
        /// The normal materials are saved per widget in Initialize. The alpha materials below come
        /// from InitAndSetAlphaMat.
        /// </summary>
        protected Material _shellMat;
        protected Material _glassMat;
        protected Material _lampMat;
        protected Material _metalMat;
        protected Material _propDecalMat;

        protected Material _aShellMat;
        protected Material _aGlassMat;
        protected Material _aLampMat;
        protected Material _aMetalMat;
        protected Material _aPropDecalMat;

        public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diyshellbase.prefab";
        #region Property
        public GameObject ToolParent_Front { get; private set; }
        public GameObject ToolParent_Top { get; private set; }
        #endregion
        #region 自动生成代码 请勿修改


        protected DIYShellBaseWidget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            ToolParent_Front = BaseView.FindObject("ToolParent_Front", this.transform);
            ToolParent_Top = BaseView.FindObject("ToolParent_Top", this.transform);
        }
        #endregion

        /// <summary>
        /// SetShowEye is virtual, so this call reaches the subclass override.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            SetShowEye(false);
        }

        public virtual void SetShowEye(bool isShow) { }
        public virtual void SetNormalMat(bool isShowEye = true) { }


        public virtual void SetAlphaMat() { }
        public virtual void SetUnselectMat(Material gm, Material mm, Material sm) { }

        public virtual void InitAndSetAlphaMat(Material shellMat, Material glassMat, Material lampMat, Material metalMat, Material propDecalMat)
        {

        }

        public virtual void BlinkShell()
        {
        }


        public virtual void StopBlink()
        {
        }
        /// <summary>
        /// StopBlink runs only while gameObject is non-null. It kills any running blink tween so
        /// the tween's setter stops writing to the renderers.
        /// </summary>
        protected override void OnDispose()
        {
            if (null != gameObject)
            {
                StopBlink();
            }
        }

  /// <summary>
  /// One block per widget, reused for every renderer write, so each use must start with
  /// GetPropertyBlock on the target renderer.
  /// </summary>
  protected MaterialPropertyBlock _block = new MaterialPropertyBlock();

        public virtual Material GetReadyToDecoration()
        {
            // Assumes the shell is the second child of the widget's third child.
            GameObject sObj = transform.GetChild(2).GetChild(1).gameObject;
            SkinnedMeshRenderer sm = sObj.GetComponent<SkinnedMeshRenderer>();
            sObj.AddComponent<MeshCollider>().sharedMesh = sm.sharedMesh;
            Material shellMat = new Material(sm.material);
            sm.material = shellMat;
            return shellMat;
        }

        public virtual Material GetShellMat()
        {
            SkinnedMeshRenderer sm = transform.GetChild(2).GetChild(1).gameObject.GetComponent<SkinnedMeshRenderer>();
            Material shellMat = new Material(sm.material);
            sm.material = shellMat;
            return shellMat;
        }

        public virtual string GetShellModleName()
        {
            // Depends on carRootModel being set, and returns the name of its second child.
            return carRootModel.GetChild(1).name;
        }
    }
}
