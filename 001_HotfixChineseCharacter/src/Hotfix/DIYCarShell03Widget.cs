/*
 * Drives a five-part skinned car-shell model through its material states: the parts' own
 * materials, a cached alpha set, and a looping transparency pulse. InitFinder resolves the model
 * root and the parts by path below the widget transform. Initialize needs those references and
 * stores the renderers' material instances as the normal set. InitAndSetAlphaMat stores the alpha
 * materials once and applies them, carrying each normal texture over through a shared property
 * block; SetNormalMat switches back. BlinkShell, SetAlphaValue and StopBlink share one tween and
 * one property block, and GetReadyToDecoration and GetShellMat hand out an editable copy of the
 * shell material.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix
{

    public class DIYCarShell03Widget : DIYShellBaseWidget
    {

        /// <summary>
        /// Prefab path associated with this widget; the part paths in InitFinder are relative to
        /// that prefab's transform.
        /// </summary>
        public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell03.prefab";

        public GameObject CarModel { get; private set; }
        public Animator CarModel_Animator { get; private set; }


        public GameObject Shell { get; private set; }
        public SkinnedMeshRenderer Shell_SkinnedMeshRenderer { get; private set; }


        public GameObject Glass { get; private set; }
        public SkinnedMeshRenderer Glass_SkinnedMeshRenderer { get; private set; }


        public GameObject Lamp { get; private set; }
        public SkinnedMeshRenderer Lamp_SkinnedMeshRenderer { get; private set; }


        /// <summary>
        /// The two metal renderers share a single stored material in every state.
        /// </summary>
        public GameObject Metal1 { get; private set; }
        public SkinnedMeshRenderer Metal1_SkinnedMeshRenderer { get; private set; }


        public GameObject Metal2 { get; private set; }
        public SkinnedMeshRenderer Metal2_SkinnedMeshRenderer { get; private set; }


        protected DIYCarShell03Widget(Transform transform) : base(transform)
        {

        }

        /// <summary>
        /// Every lookup goes through the model root path, and each part is expected to carry a
        /// SkinnedMeshRenderer.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();

            CarModel = BaseView.FindObject("小汽车_红色_NOani_0", transform);
            CarModel_Animator = CarModel.GetComponent<Animator>();

            Shell = BaseView.FindObject("小汽车_红色_NOani_0/宝莎拉蒂-小汽车-红色-涂鸦", transform);
            Shell_SkinnedMeshRenderer = Shell.GetComponent<SkinnedMeshRenderer>();


            Glass = BaseView.FindObject("小汽车_红色_NOani_0/宝莎拉蒂-小汽车-红色-玻璃", transform);
            Glass_SkinnedMeshRenderer = Glass.GetComponent<SkinnedMeshRenderer>();


            Lamp = BaseView.FindObject("小汽车_红色_NOani_0/宝莎拉蒂-小汽车-红色-眼睛", transform);
            Lamp_SkinnedMeshRenderer = Lamp.GetComponent<SkinnedMeshRenderer>();


            Metal1 = BaseView.FindObject("小汽车_红色_NOani_0/宝莎拉蒂-小汽车-红色-轴承", transform);
            Metal1_SkinnedMeshRenderer = Metal1.GetComponent<SkinnedMeshRenderer>();


            Metal2 = BaseView.FindObject("小汽车_红色_NOani_0/宝莎拉蒂-小汽车-红色-金属", transform);
            Metal2_SkinnedMeshRenderer = Metal2.GetComponent<SkinnedMeshRenderer>();
        }


        /// <summary>
        /// Accessing .material creates per-renderer instances. These are kept as the normal set,
        /// used both for restoring and as the texture source in SetAlphaMat.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            shellType = 2;
            carRootModel = CarModel.transform;

            _shellMat = Shell_SkinnedMeshRenderer.material;
            _glassMat = Glass_SkinnedMeshRenderer.material;
            _lampMat = Lamp_SkinnedMeshRenderer.material;
            // Metal2's material is not stored; _metalMat, taken from Metal1, is later applied to
            // both metal parts.
            _metalMat = Metal1_SkinnedMeshRenderer.material;
        }


        /// <summary>
        /// Only the null check on _aGlassMat guards the cache, so after the first call with a
        /// non-null glass material, later materials are ignored. The alpha set is applied every
        /// time.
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
        /// Relies on the _a fields set by InitAndSetAlphaMat. The texture of each normal material
        /// is pushed into that renderer's property block, so the alpha material shows the same
        /// image.
        /// </summary>
        public override void SetAlphaMat()
        {
            Shell_SkinnedMeshRenderer.material = _aShellMat;
            Glass_SkinnedMeshRenderer.material = _aGlassMat;
            Lamp_SkinnedMeshRenderer.material = _aLampMat;

            Metal1_SkinnedMeshRenderer.material = _aMetalMat;
            Metal2_SkinnedMeshRenderer.material = _aMetalMat;

            Texture texture = _shellMat.GetTexture("_MainTex");
            // The shared _block is refilled from this renderer before it is written, which keeps
            // any _Alpha override here and drops values left over from another renderer.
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

            // One metal texture serves both Metal1 and Metal2.
            texture = _metalMat.GetTexture("_MainTex");
            Metal1_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", texture);
            Metal1_SkinnedMeshRenderer.SetPropertyBlock(_block);

            Metal2_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", texture);
            Metal2_SkinnedMeshRenderer.SetPropertyBlock(_block);
        }

        /// <summary>
        /// Property-block overrides written by SetAlphaMat or SetAlphaValue remain on the renderers
        /// after this material swap.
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
            // The getter always yields 1, so the blink starts from full opacity. Alpha runs from 1
            // to 0.4 in 0.5 s, then Yoyo runs it back, for a 1 s cycle that loops without end.
            _blinkTween = DOTween.To(
                () => { return 1f; },
                value => { SetAlphaValue(value); },
                0.4f, 0.5f);
            // A loop count of -1 repeats the tween until it is killed by StopBlink or by the next
            // BlinkShell call.
            _blinkTween.SetLoops(-1, LoopType.Yoyo);
        }

        /// <summary>
        /// Applies the same _Alpha to all five parts, refreshing the block from each renderer first
        /// so that its _MainTex override is not lost.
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

            // Killing the tween freezes alpha wherever it is, for example 0.55, so alpha is reset
            // to fully opaque.
            SetAlphaValue(1f);
        }



        /// <summary>
        /// Adds a collider from the shared, unposed mesh of the skinned renderer, then gives the
        /// shell a fresh copy of its current material and returns that copy for editing.
        /// </summary>
        public override Material GetReadyToDecoration()
        {
            Shell.AddComponent<MeshCollider>().sharedMesh = Shell_SkinnedMeshRenderer.sharedMesh;
            Material mom = new Material(Shell_SkinnedMeshRenderer.material);
            Shell_SkinnedMeshRenderer.material = mom;
            return mom;
        }

        /// <summary>
        /// Produces a new material copy on every call, and only the latest copy stays on the
        /// renderer.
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
