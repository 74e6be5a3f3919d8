/*
 * Controls a car-shell model whose five skinned parts switch between their own materials, a cached
 * alpha set and a pulsing transparency effect. InitFinder finds the model root and each part by
 * path below the widget transform. Initialize reads the resulting renderers, so it must follow
 * InitFinder, and it keeps their material instances as the normal set. InitAndSetAlphaMat stores
 * the alpha materials once, and SetAlphaMat applies them while copying each normal _MainTex across
 * through the shared property block. The blink methods share one tween and write _Alpha to every
 * part, and the two material getters give the shell its own editable copy.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix
{

    public class DIYCarShell04Widget : DIYShellBaseWidget
    {

        /// <summary>
        /// Prefab path associated with this widget; InitFinder's paths assume the hierarchy of that
        /// prefab below transform.
        /// </summary>
        public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell04.prefab";

        public GameObject CarModel { get; private set; }
        public Animator CarModel_Animator { get; private set; }


        public GameObject Shell { get; private set; }
        public SkinnedMeshRenderer Shell_SkinnedMeshRenderer { get; private set; }


        public GameObject Glass { get; private set; }
        public SkinnedMeshRenderer Glass_SkinnedMeshRenderer { get; private set; }


        public GameObject Lamp { get; private set; }
        public SkinnedMeshRenderer Lamp_SkinnedMeshRenderer { get; private set; }


        /// <summary>
        /// Metal1 and Metal2 always receive the same metal material in this class.
        /// </summary>
        public GameObject Metal1 { get; private set; }
        public SkinnedMeshRenderer Metal1_SkinnedMeshRenderer { get; private set; }


        public GameObject Metal2 { get; private set; }
        public SkinnedMeshRenderer Metal2_SkinnedMeshRenderer { get; private set; }


        protected DIYCarShell04Widget(Transform transform) : base(transform)
        {

        }

        /// <summary>
        /// All part paths pass through the model root, and each GetComponent call expects a
        /// SkinnedMeshRenderer on the part.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();

            CarModel = BaseView.FindObject("小汽车_黄色_NOani_0", transform);
            CarModel_Animator = CarModel.GetComponent<Animator>();


            Shell = BaseView.FindObject("小汽车_黄色_NOani_0/宝莎拉蒂-小汽车-黄色-涂鸦", transform);
            Shell_SkinnedMeshRenderer = Shell.GetComponent<SkinnedMeshRenderer>();


            Glass = BaseView.FindObject("小汽车_黄色_NOani_0/宝莎拉蒂-小汽车-黄色-玻璃", transform);
            Glass_SkinnedMeshRenderer = Glass.GetComponent<SkinnedMeshRenderer>();


            Lamp = BaseView.FindObject("小汽车_黄色_NOani_0/宝莎拉蒂-小汽车-黄色-眼睛", transform);
            Lamp_SkinnedMeshRenderer = Lamp.GetComponent<SkinnedMeshRenderer>();


            Metal1 = BaseView.FindObject("小汽车_黄色_NOani_0/宝莎拉蒂-小汽车-黄色-轴承", transform);
            Metal1_SkinnedMeshRenderer = Metal1.GetComponent<SkinnedMeshRenderer>();


            Metal2 = BaseView.FindObject("小汽车_黄色_NOani_0/宝莎拉蒂-小汽车-黄色-金属", transform);
            Metal2_SkinnedMeshRenderer = Metal2.GetComponent<SkinnedMeshRenderer>();
        }


        /// <summary>
        /// Reading .material instantiates a material per renderer. These instances form the normal
        /// set that SetNormalMat restores and that SetAlphaMat reads textures from.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            shellType = 3;
            carRootModel = CarModel.transform;

            _shellMat = Shell_SkinnedMeshRenderer.material;
            _glassMat = Glass_SkinnedMeshRenderer.material;
            _lampMat = Lamp_SkinnedMeshRenderer.material;
            // Only Metal1's instance is kept, and both metal parts get it later.
            _metalMat = Metal1_SkinnedMeshRenderer.material;
        }


        /// <summary>
        /// The alpha set is cached only while _aGlassMat is null. For example, if the first call
        /// has a non-null glass material, every later call reuses those first materials. The cached
        /// set is applied on each call.
        /// </summary>
        public override void InitAndSetAlphaMat(Material shellMat, Material glassMat, Material lampMat, Material metalMat, Material propDecalMat = null)
        {
            if (_aGlassMat == null)
            {
                _aShellMat = shellMat;
                _aGlassMat = glassMat;
                _aLampMat = lampMat;
                _aMetalMat = metalMat;
            }

            SetAlphaMat();
        }

        /// <summary>
        /// Requires InitAndSetAlphaMat to have filled the _a fields. Each alpha material is shown
        /// with its part's normal texture through a per-renderer block.
        /// </summary>
        public override void SetAlphaMat()
        {
            Shell_SkinnedMeshRenderer.material = _aShellMat;
            Glass_SkinnedMeshRenderer.material = _aGlassMat;
            Lamp_SkinnedMeshRenderer.material = _aLampMat;

            Metal1_SkinnedMeshRenderer.material = _aMetalMat;
            Metal2_SkinnedMeshRenderer.material = _aMetalMat;

            Texture texture = _shellMat.GetTexture("_MainTex");
            // The block is refilled from this renderer before the texture is written, so any
            // _Alpha already set stays and nothing carries over from the previous renderer.
            Shell_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", texture);
            Shell_SkinnedMeshRenderer.SetPropertyBlock(_block);

            texture = _glassMat.GetTexture("_MainTex");
            Glass_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", texture);
            Glass_SkinnedMeshRenderer.SetPropertyBlock(_block);

            texture = _lampMat.GetTexture("_MainTex");
            Lamp_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", texture);
            Lamp_SkinnedMeshRenderer.SetPropertyBlock(_block);

            // The metal texture read here is reused for Metal2 below.
            texture = _metalMat.GetTexture("_MainTex");
            Metal1_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", texture);
            Metal1_SkinnedMeshRenderer.SetPropertyBlock(_block);

            Metal2_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", texture);
            Metal2_SkinnedMeshRenderer.SetPropertyBlock(_block);
        }

        /// <summary>
        /// Swaps materials only; earlier property-block overrides stay on the renderers.
        /// </summary>
        public override void SetNormalMat(bool isShowEye = true)
        {
            Shell_SkinnedMeshRenderer.material = _shellMat;
            Glass_SkinnedMeshRenderer.material = _glassMat;
            Lamp_SkinnedMeshRenderer.material = _lampMat;

            Metal1_SkinnedMeshRenderer.material = _metalMat;
            Metal2_SkinnedMeshRenderer.material = _metalMat;

            SetShowEye(isShowEye);
        }

        public override void SetShowEye(bool isShow)
        {
            Lamp.gameObject.SetActive(isShow);
        }


        public override void BlinkShell()
        {
            _blinkTween?.Kill();
            // Starting from a getter that always returns 1, alpha moves from 1 down to 0.4 in 0.5
            // s. The Yoyo loop then brings it back up, for a 1 s pulse that repeats without end
            // until the tween is killed.
            _blinkTween = DOTween.To(
                () => { return 1f; },
                value => { SetAlphaValue(value); },
                0.4f, 0.5f);
            _blinkTween.SetLoops(-1, LoopType.Yoyo);
        }

        /// <summary>
        /// Sets one _Alpha value on all five parts, reloading each renderer's block first so that
        /// its _MainTex override survives.
        /// </summary>
        void SetAlphaValue(float value)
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
        }


        public override void StopBlink()
        {
            _blinkTween?.Kill();

            // The killed tween leaves alpha at its last value, so 1 is applied to make every part
            // fully opaque.
            SetAlphaValue(1f);
        }


        /// <summary>
        /// The shell gets a collider from the skinned renderer's unposed shared mesh, then a new
        /// copy of its current material, which is returned for editing.
        /// </summary>
        public override Material GetReadyToDecoration()
        {
            Shell.AddComponent<MeshCollider>().sharedMesh = Shell_SkinnedMeshRenderer.sharedMesh;
            Material mom = new Material(Shell_SkinnedMeshRenderer.material);
            Shell_SkinnedMeshRenderer.material = mom;
            return mom;
        }

        /// <summary>
        /// Every call assigns a new copy, so only the most recently returned material is still on
        /// the shell.
        /// </summary>
        public override Material GetShellMat()
        {
            Material mom = new Material(Shell_SkinnedMeshRenderer.material);
            Shell_SkinnedMeshRenderer.material = mom;
            return mom;
        }

        public override string GetShellModleName()
        {
            return Shell.name;
        }
    }
}
