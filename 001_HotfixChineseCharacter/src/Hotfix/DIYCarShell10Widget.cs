/*
 * Binds a second car-shell prefab to the shell widget base, with the same material switching and
 * blink handling as the other shell variant but its own hierarchy paths and shellType. InitFinder
 * caches the model root and six part renderers, and Initialize saves their current materials as
 * the normal look. After InitAndSetAlphaMat has stored the alpha materials, SetAlphaMat applies
 * them and writes each part's normal texture into a property block. SetNormalMat swaps the saved
 * materials back. BlinkShell loops `_Alpha` through the same shared block until StopBlink resets
 * it to 1.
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
    /// Variant whose Initialize sets shellType to 9.
    /// </summary>
    public class DIYCarShell10Widget : DIYShellBaseWidget
    {
        public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell10.prefab";
        #region Property

        /// <summary>
        /// Its transform becomes carRootModel, which the base GetShellModleName would read; this
        /// class overrides that method.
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
        /// The two metal parts share one material slot; Metal2's own material is never saved.
        /// </summary>
        public GameObject Metal1 { get; private set; }
        public SkinnedMeshRenderer Metal1_SkinnedMeshRenderer { get; private set; }
        public GameObject PropDecal { get; private set; }
        public SkinnedMeshRenderer PropDecal_SkinnedMeshRenderer { get; private set; }

        public GameObject Metal2 { get; private set; }
        public SkinnedMeshRenderer Metal2_SkinnedMeshRenderer { get; private set; }
        #endregion
        #region 自动生成代码 请勿修改

        protected DIYCarShell10Widget(Transform transform) : base(transform)
        {

        }

        /// <summary>
        /// Looks up the paths relative to this widget's transform and reads each renderer right
        /// after finding it. Every method below uses these references without null checks.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            CarModel = BaseView.FindObject("小汽车_火龙车_NOani_0", this.transform);
            CarModel_Animator = CarModel.GetComponent<Animator>();
            Shell = BaseView.FindObject("小汽车_火龙车_NOani_0/宝莎拉蒂-小汽车-火龙-涂鸦", this.transform);
            Shell_SkinnedMeshRenderer = Shell.GetComponent<SkinnedMeshRenderer>();
            Glass = BaseView.FindObject("小汽车_火龙车_NOani_0/宝莎拉蒂-小汽车-火龙-玻璃", this.transform);
            Glass_SkinnedMeshRenderer = Glass.GetComponent<SkinnedMeshRenderer>();
            Lamp = BaseView.FindObject("小汽车_火龙车_NOani_0/宝莎拉蒂-小汽车-火龙-眼睛", this.transform);
            Lamp_SkinnedMeshRenderer = Lamp.GetComponent<SkinnedMeshRenderer>();
            Metal1 = BaseView.FindObject("小汽车_火龙车_NOani_0/宝莎拉蒂-小汽车-火龙-轴承", this.transform);
            Metal1_SkinnedMeshRenderer = Metal1.GetComponent<SkinnedMeshRenderer>();
            Metal2 = BaseView.FindObject("小汽车_火龙车_NOani_0/宝莎拉蒂-小汽车-火龙-金属", this.transform);
            Metal2_SkinnedMeshRenderer = Metal2.GetComponent<SkinnedMeshRenderer>();
            PropDecal = BaseView.FindObject("小汽车_火龙车_NOani_0/宝莎拉蒂-小汽车-火龙-道具", this.transform);
            PropDecal_SkinnedMeshRenderer = PropDecal.GetComponent<SkinnedMeshRenderer>();
        }
        #endregion

        protected override void Initialize()
        {
            base.Initialize();
            shellType = 9;
            carRootModel = this.CarModel.transform;
            // Reading `.material` gives each renderer its own instance, so the saved materials
            // belong to this widget. They are what SetNormalMat puts back and where SetAlphaMat
            // gets its textures.
            _shellMat = Shell_SkinnedMeshRenderer.material;
            _glassMat = Glass_SkinnedMeshRenderer.material;
            _lampMat = Lamp_SkinnedMeshRenderer.material;
            _metalMat = Metal1_SkinnedMeshRenderer.material;
            _propDecalMat = PropDecal_SkinnedMeshRenderer.material;
            // Hides the lamp at start; the base Initialize has already done this through the
            // override.
            SetShowEye(false);
        }

        /// <summary>
        /// Only the first call with a non-null glassMat stores the materials, because the check is
        /// on _aGlassMat alone. Later calls skip storing and only reapply.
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
        /// Uses the stored alpha materials and the saved normal materials, so InitAndSetAlphaMat
        /// and Initialize must have run before this.
        /// </summary>
        public override void SetAlphaMat()
        {
            Shell_SkinnedMeshRenderer.material = _aShellMat;
            Glass_SkinnedMeshRenderer.material = _aGlassMat;
            Lamp_SkinnedMeshRenderer.material = _aLampMat;
            Metal1_SkinnedMeshRenderer.material = _aMetalMat;
            Metal2_SkinnedMeshRenderer.material = _aMetalMat;
            PropDecal_SkinnedMeshRenderer.material = _aPropDecalMat;


            // The alpha materials can be shared by several widgets, so each part's texture goes
            // through a property block and the shared material stays unchanged.
            Texture t = _shellMat.GetTexture("_MainTex");
            // Refilling _block from this renderer first keeps its own block values, such as
            // `_Alpha`, and stops the previous renderer's values from being written here.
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


            // No new texture is read here: Metal2 reuses `_metalMat`'s texture, still held in `t`.
            Metal2_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", t);
            Metal2_SkinnedMeshRenderer.SetPropertyBlock(_block);


            t = _propDecalMat.GetTexture("_MainTex");
            PropDecal_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", t);
            PropDecal_SkinnedMeshRenderer.SetPropertyBlock(_block);

        }


        /// <summary>
        /// Restores the saved materials and sets the lamp. Property-block values written earlier
        /// stay on the renderers.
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
        /// Switches the lamp's whole GameObject on or off.
        /// </summary>
        public override void SetShowEye(bool isShow)
        {
            Lamp.gameObject.SetActive(isShow);
        }




        /// <summary>
        /// Loops alpha 1 to 0.4 and back every 0.5 s until StopBlink; a second call replaces the
        /// first tween.
        /// </summary>
        public override void BlinkShell()
        {
            _blinkTween?.Kill();
            // The getter is constant, so every new blink starts at alpha 1 and not at the current
            // value.
            _blinkTween = DOTween.To(() =>
            {
                return 1;
            }, (value) =>
            {
                SetAlphaValue(value);
            }, 0.4f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }

        /// <summary>
        /// Applies one `_Alpha` to each of the six renderers. Each block is fetched first so the
        /// `_MainTex` from SetAlphaMat is kept.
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
        /// Resets alpha to 1 after killing the tween so parts caught mid-fade, for example at 0.55,
        /// turn fully opaque again.
        /// </summary>
        public override void StopBlink()
        {
            _blinkTween?.Kill();
            SetAlphaValue(1);
        }


        /// <summary>
        /// Adds a MeshCollider built from the shell's sharedMesh (the base mesh, not the skinned
        /// pose), then gives the renderer a new material copy and returns it. Repeated calls add
        /// more colliders.
        /// </summary>
        public override Material GetReadyToDecoration()
        {
            SkinnedMeshRenderer sm = Shell_SkinnedMeshRenderer;
            Shell.AddComponent<MeshCollider>().sharedMesh = sm.sharedMesh;
            Material shellMat = new Material(sm.material);
            sm.material = shellMat;
            return shellMat;
        }

        /// <summary>
        /// Each call puts a new copy of the current shell material on the renderer and returns it,
        /// so the caller's edits show on the shell.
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
