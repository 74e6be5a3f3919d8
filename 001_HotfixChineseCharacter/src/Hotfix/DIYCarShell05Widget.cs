/*
 * Controls how one car shell prefab looks by swapping the materials on its five skinned mesh
 * parts. InitFinder finds the child objects and their renderers. Initialize then saves each part's
 * normal material, so it relies on those lookups having run first. SetAlphaMat applies the
 * transparent set stored by InitAndSetAlphaMat but keeps the normal textures, and SetNormalMat
 * switches back. BlinkShell and StopBlink animate a shared _Alpha value through property blocks,
 * and the decoration methods hand out a private copy of the shell material.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix
{
    public class DIYCarShell05Widget : DIYShellBaseWidget
    {
        public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell05.prefab";

        protected override void Initialize()
        {
            base.Initialize();
            shellType = 4; //外壳类型
            carRootModel = CarModel.transform;  //小汽车根节点

            // Reading .material makes Unity give each renderer its own material instance, and
            // these instances become the normal set that SetNormalMat restores.
            _shellMat = Shell_SkinnedMeshRenderer.material;
            _glassMat = Glass_SkinnedMeshRenderer.material;
            _lampMat = Lamp_SkinnedMeshRenderer.material;
            // Metal2 gets no saved material of its own, so Metal1's instance is later applied to
            // both metal parts.
            _metalMat = Metal1_SkinnedMeshRenderer.material;
        }

        /// <summary>
        /// The transparent materials are stored only on the first call, while _aGlassMat is still
        /// null. Later calls ignore their arguments and just reapply the stored set. This shell
        /// does not use propDecalMat.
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

        public override void SetAlphaMat()
        {
            Shell_SkinnedMeshRenderer.material = _aShellMat;
            Glass_SkinnedMeshRenderer.material = _aGlassMat;
            Lamp_SkinnedMeshRenderer.material = _aLampMat;
            Metal1_SkinnedMeshRenderer.material = _aMetalMat;
            Metal2_SkinnedMeshRenderer.material = _aMetalMat;

            // Once the alpha materials are on, each part's normal _MainTex goes through the
            // property block, so the transparent look keeps that part's own texture.
            Texture mainTexture = _shellMat.GetTexture("_MainTex");
            // GetPropertyBlock reloads the shared _block with this renderer's current overrides,
            // such as an _Alpha set by blinking. Without it, the previous renderer's values would
            // be copied across.
            Shell_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", mainTexture);
            Shell_SkinnedMeshRenderer.SetPropertyBlock(_block);

            mainTexture = _glassMat.GetTexture("_MainTex");
            Glass_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", mainTexture);
            Glass_SkinnedMeshRenderer.SetPropertyBlock(_block);

            mainTexture = _lampMat.GetTexture("_MainTex");
            Lamp_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", mainTexture);
            Lamp_SkinnedMeshRenderer.SetPropertyBlock(_block);

            // Both metal parts take their texture from the single metal material, just as they
            // share _aMetalMat.
            mainTexture = _metalMat.GetTexture("_MainTex");
            Metal1_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", mainTexture);
            Metal1_SkinnedMeshRenderer.SetPropertyBlock(_block);
            Metal2_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", mainTexture);
            Metal2_SkinnedMeshRenderer.SetPropertyBlock(_block);
        }

        /// <summary>
        /// This puts back the instances saved in Initialize. Property-block overrides such as
        /// _MainTex or _Alpha stay on the renderers, because those blocks are separate from the
        /// material.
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

        /// <summary>
        /// Toggling the lamp GameObject hides the part in every material state, blinking included.
        /// </summary>
        public override void SetShowEye(bool isShow)
        {
            Lamp.gameObject.SetActive(isShow);
        }

        public override void BlinkShell()
        {
            // Killing the running tween first stops two tweens from writing _Alpha at the same
            // time.
            _blinkTween?.Kill();
            // The getter always returns 1, so each leg runs from 1 to 0.4 over 0.5 s and Yoyo
            // plays it back. A full fade and return takes 1 s, and -1 loops it forever.
            _blinkTween = DOTween.To(() => 1.0f, value => SetAlphaValue(value), 0.40f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }

        /// <summary>
        /// Sets the same _Alpha on all five renderers. Each block is read first so that the
        /// _MainTex applied by SetAlphaMat is kept.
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
        }

        public override void StopBlink()
        {
            _blinkTween?.Kill();
            // Resetting to 1 leaves the parts at full _Alpha instead of stopped at whatever value
            // the tween had reached.
            SetAlphaValue(1.0f);
        }

        /// <summary>
        /// The MeshCollider is built from sharedMesh, which is the source mesh, not the current
        /// skinned pose, and every call adds another collider. The shell then gets a fresh copy of
        /// its current material, and that same copy is returned so the caller's edits show only on
        /// this shell.
        /// </summary>
        public override Material GetReadyToDecoration()
        {
            //变更材质,增加碰撞器
            Shell.AddComponent<MeshCollider>().sharedMesh = Shell_SkinnedMeshRenderer.sharedMesh;
            Material readToDecoratoMat = new Material(Shell_SkinnedMeshRenderer.material);
            Shell_SkinnedMeshRenderer.material = readToDecoratoMat;
            return readToDecoratoMat;
        }

        public override Material GetShellMat()
        {
            // Works like GetReadyToDecoration but adds no collider. Each call copies whatever
            // material is on the shell at that moment, whether alpha or normal.
            Material readToDecoratoMat = new Material(Shell_SkinnedMeshRenderer.material);
            Shell_SkinnedMeshRenderer.material = readToDecoratoMat;
            return readToDecoratoMat;
        }

        public override string GetShellModleName()
        {
            return Shell.name;
        }

        /// <summary>
        /// InitFinder sets these once, and every material method reads them, so they are null until
        /// it has run.
        /// </summary>
        public GameObject CarModel { get; private set; }
        public Animator CarModel_Animator { get; private set; }
        public GameObject Shell { get; private set; }
        public SkinnedMeshRenderer Shell_SkinnedMeshRenderer { get; private set; }
        public GameObject Glass { get; private set; }
        public SkinnedMeshRenderer Glass_SkinnedMeshRenderer { get; private set; }
        public GameObject Lamp { get; private set; }
        public SkinnedMeshRenderer Lamp_SkinnedMeshRenderer { get; private set; }
        public GameObject Metal1 { get; private set; }
        public SkinnedMeshRenderer Metal1_SkinnedMeshRenderer { get; private set; }
        public GameObject Metal2 { get; private set; }
        public SkinnedMeshRenderer Metal2_SkinnedMeshRenderer { get; private set; }
        protected DIYCarShell05Widget(UnityEngine.Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
            base.InitFinder();
            // Each part is looked up by a path below the widget's transform and sits under the car
            // root found first. Initialize later uses that root as carRootModel.
            CarModel = BaseView.FindObject("小汽车_粉色_NOani_0", transform);
            CarModel_Animator = CarModel.GetComponent<Animator>();
            Shell = BaseView.FindObject("小汽车_粉色_NOani_0/宝莎拉蒂-小汽车-粉色-涂鸦", transform);
            Shell_SkinnedMeshRenderer = Shell.GetComponent<SkinnedMeshRenderer>();
            Glass = BaseView.FindObject("小汽车_粉色_NOani_0/宝莎拉蒂-小汽车-粉色-玻璃", transform);
            Glass_SkinnedMeshRenderer = Glass.GetComponent<SkinnedMeshRenderer>();
            Lamp = BaseView.FindObject("小汽车_粉色_NOani_0/宝莎拉蒂-小汽车-粉色-眼睛", transform);
            Lamp_SkinnedMeshRenderer = Lamp.GetComponent<SkinnedMeshRenderer>();
            Metal1 = BaseView.FindObject("小汽车_粉色_NOani_0/宝莎拉蒂-小汽车-粉色-轴承", transform);
            Metal1_SkinnedMeshRenderer = Metal1.GetComponent<SkinnedMeshRenderer>();
            Metal2 = BaseView.FindObject("小汽车_粉色_NOani_0/宝莎拉蒂-小汽车-粉色-金属", transform);
            Metal2_SkinnedMeshRenderer = Metal2.GetComponent<SkinnedMeshRenderer>();
        }
    }
}
