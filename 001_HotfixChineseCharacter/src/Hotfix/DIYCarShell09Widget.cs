/*
 * Wraps one car-shell prefab in the shared shell widget, letting the shell switch between its
 * normal look, a set of alpha materials with a pulsing fade, and a paintable copy of its shell
 * material. InitFinder caches the car model and six part renderers by hierarchy path, and every
 * later method uses those cached references. Initialize saves each part's material as the normal
 * look. InitAndSetAlphaMat stores the shared alpha materials and applies them, with each part's
 * own texture passed through one MaterialPropertyBlock. BlinkShell and StopBlink animate the
 * `_Alpha` value through that same block.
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
    /// <summary>
    /// Shell variant whose Initialize sets shellType to 8; the material and blink logic is
    /// otherwise the same as in DIYCarShell10Widget.
    /// </summary>
    public class DIYCarShell09Widget : DIYShellBaseWidget
    {
        public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell09.prefab";
        #region Property

        /// <summary>
        /// Root of the car model; Initialize stores its transform in carRootModel.
        /// </summary>
        public GameObject CarModel { get; private set; }
        public Animator CarModel_Animator { get; private set; }

        public GameObject Shell { get; private set; }
        public SkinnedMeshRenderer Shell_SkinnedMeshRenderer { get; private set; }

        public GameObject Glass { get; private set; }
        public SkinnedMeshRenderer Glass_SkinnedMeshRenderer { get; private set; }

        public GameObject Lamp { get; private set; }
        public SkinnedMeshRenderer Lamp_SkinnedMeshRenderer { get; private set; }

        /// <summary>
        /// Metal1 and Metal2 are handled as a pair: both get _metalMat or _aMetalMat, and Metal2
        /// reuses Metal1's texture.
        /// </summary>
        public GameObject Metal1 { get; private set; }
        public SkinnedMeshRenderer Metal1_SkinnedMeshRenderer { get; private set; }
        public GameObject PropDecal { get; private set; }
        public SkinnedMeshRenderer PropDecal_SkinnedMeshRenderer { get; private set; }

        public GameObject Metal2 { get; private set; }
        public SkinnedMeshRenderer Metal2_SkinnedMeshRenderer { get; private set; }
        #endregion
        #region 自动生成代码 请勿修改

        protected DIYCarShell09Widget(Transform transform) : base(transform)
        {

        }

        /// <summary>
        /// Each path is resolved under this widget's transform, and each renderer is read right
        /// after its object is found, so later methods expect all six parts to be present in the
        /// prefab.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            CarModel = BaseView.FindObject("小汽车_仙人掌车_NOani_0", this.transform);
            CarModel_Animator = CarModel.GetComponent<Animator>();
            Shell = BaseView.FindObject("小汽车_仙人掌车_NOani_0/宝莎拉蒂-小汽车-仙人掌-涂鸦", this.transform);
            Shell_SkinnedMeshRenderer = Shell.GetComponent<SkinnedMeshRenderer>();
            Glass = BaseView.FindObject("小汽车_仙人掌车_NOani_0/宝莎拉蒂-小汽车-仙人掌-玻璃", this.transform);
            Glass_SkinnedMeshRenderer = Glass.GetComponent<SkinnedMeshRenderer>();
            Lamp = BaseView.FindObject("小汽车_仙人掌车_NOani_0/宝莎拉蒂-小汽车-仙人掌-眼睛", this.transform);
            Lamp_SkinnedMeshRenderer = Lamp.GetComponent<SkinnedMeshRenderer>();
            Metal1 = BaseView.FindObject("小汽车_仙人掌车_NOani_0/宝莎拉蒂-小汽车-仙人掌-轴承", this.transform);
            Metal1_SkinnedMeshRenderer = Metal1.GetComponent<SkinnedMeshRenderer>();
            Metal2 = BaseView.FindObject("小汽车_仙人掌车_NOani_0/宝莎拉蒂-小汽车-仙人掌-金属", this.transform);
            Metal2_SkinnedMeshRenderer = Metal2.GetComponent<SkinnedMeshRenderer>();
            PropDecal = BaseView.FindObject("小汽车_仙人掌车_NOani_0/宝莎拉蒂-小汽车-仙人掌-道具", this.transform);
            PropDecal_SkinnedMeshRenderer = PropDecal.GetComponent<SkinnedMeshRenderer>();
        }
        #endregion

        protected override void Initialize()
        {
            base.Initialize();
            shellType = 8;
            carRootModel = this.CarModel.transform;
            // Reading `.material` gives this renderer its own material instance, so these saved
            // materials belong to this widget alone. SetNormalMat restores them, and SetAlphaMat
            // reads its textures from them.
            _shellMat = Shell_SkinnedMeshRenderer.material;
            _glassMat = Glass_SkinnedMeshRenderer.material;
            _lampMat = Lamp_SkinnedMeshRenderer.material;
            // Only Metal1's material is saved; Metal2's own material is never stored, and
            // SetNormalMat later gives Metal2 this one.
            _metalMat = Metal1_SkinnedMeshRenderer.material;
            _propDecalMat = PropDecal_SkinnedMeshRenderer.material;

            // base.Initialize already calls SetShowEye(false) through the override, so this call
            // hides the lamp a second time.
            SetShowEye(false);
        }

        /// <summary>
        /// The alpha materials are stored only while _aGlassMat is null, so later calls ignore
        /// their arguments and just reapply the stored set. A call with a null glassMat leaves that
        /// check open for the next call.
        /// </summary>
        public override void InitAndSetAlphaMat(Material shellMat, Material glassMat, Material lampMat, Material metalMat, Material propDecalMat = null)
        {
            if (_aGlassMat == null)
            {
                _aShellMat = shellMat;
                _aGlassMat = glassMat;
                _aLampMat = lampMat;
                _aMetalMat = metalMat;
                _aPropDecalMat = propDecalMat;
            }
            SetAlphaMat();
        }
        /// <summary>
        /// Needs Initialize and InitAndSetAlphaMat to have run first, because it reads both the
        /// normal and the alpha material fields.
        /// </summary>
        public override void SetAlphaMat()
        {
            Shell_SkinnedMeshRenderer.material = _aShellMat;
            Glass_SkinnedMeshRenderer.material = _aGlassMat;
            Lamp_SkinnedMeshRenderer.material = _aLampMat;
            Metal1_SkinnedMeshRenderer.material = _aMetalMat;
            Metal2_SkinnedMeshRenderer.material = _aMetalMat;
            PropDecal_SkinnedMeshRenderer.material = _aPropDecalMat;


            // The alpha materials are shared, so each part's texture is set per renderer through a
            // property block and the shared materials are never edited. For example, the shell
            // shows `_shellMat`'s `_MainTex` on top of `_aShellMat`.
            Texture t = _shellMat.GetTexture("_MainTex");
            // GetPropertyBlock refills the reused _block with this renderer's current values. This
            // keeps its `_Alpha` and stops values from the previous renderer from carrying over.
            Shell_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", t);
            Shell_SkinnedMeshRenderer.SetPropertyBlock(_block);


            t = _glassMat.GetTexture("_MainTex");
            Glass_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", t);
            Glass_SkinnedMeshRenderer.SetPropertyBlock(_block);


            t = _lampMat.GetTexture("_MainTex");
            Lamp_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", t);
            Lamp_SkinnedMeshRenderer.SetPropertyBlock(_block);




            t = _metalMat.GetTexture("_MainTex");
            Metal1_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", t);
            Metal1_SkinnedMeshRenderer.SetPropertyBlock(_block);


            // `t` still holds `_metalMat`'s texture, so Metal2 gets the same texture as Metal1.
            Metal2_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", t);
            Metal2_SkinnedMeshRenderer.SetPropertyBlock(_block);


            t = _propDecalMat.GetTexture("_MainTex");
            PropDecal_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", t);
            PropDecal_SkinnedMeshRenderer.SetPropertyBlock(_block);

        }


        /// <summary>
        /// Only the materials are swapped back. Property blocks written by SetAlphaMat or
        /// SetAlphaValue stay on the renderers, along with their `_MainTex` and `_Alpha`.
        /// </summary>
        public override void SetNormalMat(bool isShowEye = true)
        {
            this.Shell_SkinnedMeshRenderer.material = _shellMat;
            this.Glass_SkinnedMeshRenderer.material = _glassMat;
            this.Lamp_SkinnedMeshRenderer.material = _lampMat;
            this.Metal1_SkinnedMeshRenderer.material = _metalMat;
            this.Metal2_SkinnedMeshRenderer.material = _metalMat;
            this.PropDecal_SkinnedMeshRenderer.material = _propDecalMat;
            SetShowEye(isShowEye);
        }
        /// <summary>
        /// Toggles the whole lamp object, not just its renderer.
        /// </summary>
        public override void SetShowEye(bool isShow)
        {
            Lamp.gameObject.SetActive(isShow);
        }




        /// <summary>
        /// Fades _Alpha from 1 to 0.4 over 0.5 s and back, looping until StopBlink kills the tween.
        /// Calling it again kills the earlier tween first.
        /// </summary>
        public override void BlinkShell()
        {
            _blinkTween?.Kill();
            // DOTween reads the getter only when the tween starts, and it always returns 1, so
            // each blink starts from full opacity whatever the current alpha is.
            _blinkTween = DOTween.To(() =>
            {
                return 1;
            }, (value) =>
            {
                SetAlphaValue(value);
            }, 0.4f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }

        /// <summary>
        /// Writes the same `_Alpha` to all six parts, including the lamp while it is hidden, and
        /// reads each block first so the `_MainTex` from SetAlphaMat is kept.
        /// </summary>
        private void SetAlphaValue(float value)
        {
            Shell_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetFloat("_Alpha", value);
            Shell_SkinnedMeshRenderer.SetPropertyBlock(_block);
            Glass_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetFloat("_Alpha", value);
            Glass_SkinnedMeshRenderer.SetPropertyBlock(_block);
            Lamp_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetFloat("_Alpha", value);
            Lamp_SkinnedMeshRenderer.SetPropertyBlock(_block);
            Metal1_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetFloat("_Alpha", value);
            Metal1_SkinnedMeshRenderer.SetPropertyBlock(_block);
            Metal2_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetFloat("_Alpha", value);
            Metal2_SkinnedMeshRenderer.SetPropertyBlock(_block);
            PropDecal_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetFloat("_Alpha", value);
            PropDecal_SkinnedMeshRenderer.SetPropertyBlock(_block);
        }

        /// <summary>
        /// Killing the tween alone could freeze the parts partway through a fade, for example at
        /// 0.7. Setting alpha to 1 makes them fully opaque again. OnDispose also calls this.
        /// </summary>
        public override void StopBlink()
        {
            _blinkTween?.Kill();
            SetAlphaValue(1);
        }


        /// <summary>
        /// The MeshCollider uses the renderer's sharedMesh, so it gets the unskinned base mesh and
        /// not the animated pose. Each call adds another collider and makes another material copy.
        /// </summary>
        public override Material GetReadyToDecoration()
        {
            SkinnedMeshRenderer sm = Shell_SkinnedMeshRenderer;
            Shell.AddComponent<MeshCollider>().sharedMesh = sm.sharedMesh;
            // The copy is made from the renderer's current material and then assigned to it, so
            // changes the caller makes to the returned material show on the shell. A copy handed
            // out earlier is no longer on the renderer.
            Material shellMat = new Material(sm.material);
            sm.material = shellMat;
            return shellMat;
        }

        /// <summary>
        /// Works like GetReadyToDecoration but adds no collider; each call replaces the shell's
        /// material with a new copy.
        /// </summary>
        public override Material GetShellMat()
        {
            SkinnedMeshRenderer sm = Shell_SkinnedMeshRenderer;
            Material shellMat = new Material(sm.material);
            sm.material = shellMat;
            return shellMat;
        }

        public override string GetShellModleName()
        {
            return Shell.name;
        }
    }
}
