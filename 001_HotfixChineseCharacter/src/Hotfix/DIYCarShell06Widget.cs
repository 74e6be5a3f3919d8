/*
 * Controls how one car shell prefab looks by swapping materials on six skinned mesh parts, one of
 * which is a prop decal. InitFinder resolves the parts, and Initialize saves their normal
 * materials and hides the lamp. InitAndSetAlphaMat stores a transparent set once, and SetAlphaMat
 * applies it while keeping the normal textures through property blocks. SetNormalMat restores the
 * saved set. BlinkShell and StopBlink animate _Alpha on every part, and the decoration methods
 * return a private copy of the shell material.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix
{
    public class DIYCarShell06Widget : DIYShellBaseWidget
    {
        public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell06.prefab";

        protected override void Initialize()
        {
            base.Initialize();
            shellType = 5; //外壳类型
            carRootModel = CarModel.transform;  //小汽车根节点

            // Each .material read gives that renderer its own instance. These instances form the
            // normal set that SetNormalMat puts back later.
            _shellMat = Shell_SkinnedMeshRenderer.material;
            _glassMat = Glass_SkinnedMeshRenderer.material;
            _lampMat = Lamp_SkinnedMeshRenderer.material;
            // Only Metal1's material is saved, and it is later applied to Metal2 as well.
            _metalMat = Metal1_SkinnedMeshRenderer.material;
            _propDecalMat = PropDecal_SkinnedMeshRenderer.material;

            // The lamp starts hidden. SetNormalMat shows it again by default because its isShowEye
            // parameter defaults to true.
            SetShowEye(false);
        }

        /// <summary>
        /// The arguments are stored only while _aGlassMat is still null, so any later call just
        /// reapplies the first set. The prop decal's transparent material comes from the optional
        /// parameter, which is null when left out.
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
        /// Applies the transparent materials to all six parts, then gives each part its normal
        /// _MainTex through the property block so its own texture still shows.
        /// </summary>
        public override void SetAlphaMat()
        {
            Shell_SkinnedMeshRenderer.material = _aShellMat;
            Glass_SkinnedMeshRenderer.material = _aGlassMat;
            Lamp_SkinnedMeshRenderer.material = _aLampMat;
            Metal1_SkinnedMeshRenderer.material = _aMetalMat;
            Metal2_SkinnedMeshRenderer.material = _aMetalMat;
            PropDecal_SkinnedMeshRenderer.material = _aPropDecalMat;

            Texture mainTexture = _shellMat.GetTexture("_MainTex");
            // Getting the block first loads this renderer's existing overrides, such as a blinking
            // _Alpha, into the shared _block. Otherwise the previous renderer's values would be
            // written here.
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

            // Both metal parts use the texture of the one saved metal material.
            mainTexture = _metalMat.GetTexture("_MainTex");
            Metal1_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", mainTexture);
            Metal1_SkinnedMeshRenderer.SetPropertyBlock(_block);
            Metal2_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", mainTexture);
            Metal2_SkinnedMeshRenderer.SetPropertyBlock(_block);

            // The prop decal takes its texture from its own normal material, which Initialize
            // saved separately.
            mainTexture = _propDecalMat.GetTexture("_MainTex");
            PropDecal_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", mainTexture);
            PropDecal_SkinnedMeshRenderer.SetPropertyBlock(_block);


        }

        /// <summary>
        /// Puts back the instances saved in Initialize for all six parts. Any property-block
        /// overrides stay, since they live on the renderer and not in the material.
        /// </summary>
        public override void SetNormalMat(bool isShowEye = true)
        {
            Shell_SkinnedMeshRenderer.material = _shellMat;
            Glass_SkinnedMeshRenderer.material = _glassMat;
            Lamp_SkinnedMeshRenderer.material = _lampMat;
            Metal1_SkinnedMeshRenderer.material = _metalMat;
            Metal2_SkinnedMeshRenderer.material = _metalMat;
            PropDecal_SkinnedMeshRenderer.material = _propDecalMat;


            SetShowEye(isShowEye);
        }

        /// <summary>
        /// The lamp is shown or hidden by toggling its GameObject, which Initialize uses to start
        /// it hidden.
        /// </summary>
        public override void SetShowEye(bool isShow)
        {
            Lamp.gameObject.SetActive(isShow);
        }

        public override void BlinkShell()
        {
            // The previous tween is killed so that only one tween ever drives _Alpha.
            _blinkTween?.Kill();
            // The start value is always 1, and each leg eases to 0.4 in 0.5 s. Yoyo reverses it
            // and -1 repeats it without end, so a full cycle takes 1 s.
            _blinkTween = DOTween.To(() => 1.0f, value => SetAlphaValue(value), 0.40f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }

        /// <summary>
        /// Writes one _Alpha value to all six renderers, the prop decal included. Each renderer's
        /// block is loaded first so the _MainTex from SetAlphaMat is kept.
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

        public override void StopBlink()
        {
            _blinkTween?.Kill();
            // Forcing 1 after the kill leaves every part at full _Alpha, not at the last value the
            // tween reached.
            SetAlphaValue(1.0f);
        }

        /// <summary>
        /// The collider uses sharedMesh, meaning the source mesh rather than the skinned pose, and
        /// each call adds one more MeshCollider. The material copy is assigned to the shell and
        /// also returned, so editing it changes only this shell.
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
            // Makes the same copy as GetReadyToDecoration without a collider, based on whichever
            // material the shell has at that moment.
            Material readToDecoratoMat = new Material(Shell_SkinnedMeshRenderer.material);
            Shell_SkinnedMeshRenderer.material = readToDecoratoMat;
            return readToDecoratoMat;
        }

        public override string GetShellModleName()
        {
            return Shell.name;
        }

        /// <summary>
        /// InitFinder fills these once. Every material and tween method reads them, so nothing
        /// works before it has run.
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
        public GameObject PropDecal { get; private set; }
        public SkinnedMeshRenderer PropDecal_SkinnedMeshRenderer { get; private set; }
        public GameObject Metal2 { get; private set; }
        public SkinnedMeshRenderer Metal2_SkinnedMeshRenderer { get; private set; }
        protected DIYCarShell06Widget(UnityEngine.Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
            base.InitFinder();
            // All six parts are found by path below the widget's transform, under the car root
            // located here. Initialize then uses that root as carRootModel.
            CarModel = BaseView.FindObject("小汽车_圣诞车_NOani_0", transform);
            CarModel_Animator = CarModel.GetComponent<Animator>();
            Shell = BaseView.FindObject("小汽车_圣诞车_NOani_0/宝莎拉蒂-小汽车-圣诞-涂鸦", transform);
            Shell_SkinnedMeshRenderer = Shell.GetComponent<SkinnedMeshRenderer>();
            Glass = BaseView.FindObject("小汽车_圣诞车_NOani_0/宝莎拉蒂-小汽车-圣诞-玻璃", transform);
            Glass_SkinnedMeshRenderer = Glass.GetComponent<SkinnedMeshRenderer>();
            Lamp = BaseView.FindObject("小汽车_圣诞车_NOani_0/宝莎拉蒂-小汽车-圣诞-眼睛", transform);
            Lamp_SkinnedMeshRenderer = Lamp.GetComponent<SkinnedMeshRenderer>();
            Metal1 = BaseView.FindObject("小汽车_圣诞车_NOani_0/宝莎拉蒂-小汽车-圣诞-轴承", transform);
            Metal1_SkinnedMeshRenderer = Metal1.GetComponent<SkinnedMeshRenderer>();
            Metal2 = BaseView.FindObject("小汽车_圣诞车_NOani_0/宝莎拉蒂-小汽车-圣诞-金属", transform);
            Metal2_SkinnedMeshRenderer = Metal2.GetComponent<SkinnedMeshRenderer>();
            // The prop decal part is found last, after the two metal parts.
            PropDecal = BaseView.FindObject("小汽车_圣诞车_NOani_0/宝莎拉蒂-小汽车-圣诞-道具", transform);
            PropDecal_SkinnedMeshRenderer = PropDecal.GetComponent<SkinnedMeshRenderer>();
        }
    }
}
