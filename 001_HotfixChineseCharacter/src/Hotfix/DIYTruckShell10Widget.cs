/*
 * Manages the materials of one truck shell prefab. The code finds five mesh parts plus a root with
 * an Animator, remembers the parts' normal materials, and can swap them for externally supplied
 * alpha materials. InitFinder must fill the properties before Initialize reads materials from
 * them. In alpha mode, SetAlphaMat keeps each part's own texture visible by writing it into the
 * shared property block, and BlinkShell pulses _Alpha through the same block until StopBlink.
 * SetNormalMat returns to the stored materials, and the two material getters give out a new
 * editable copy of the body material.
 */
using UnityEngine;
using Babybus.Evo.Product;
using DG.Tweening;

namespace Hotfix
{
    /// <summary>
    /// Every method here works through the shared material fields, _block and _blinkTween, for this
    /// one shell instance.
    /// </summary>
    public class DIYTruckShell10Widget : DIYShellBaseWidget
    {
        /// <summary>
        /// Prefab asset path for this shell, a constant that needs no instance.
        /// </summary>
        public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell10.prefab";

        /// <summary>
        /// Keeps the starting material of the body, glass, lamp and first metal part as the normal
        /// set. Each .material read hands back a renderer-specific instance, so edits stay local to
        /// that renderer. Metal2's material is not recorded and is later replaced by Metal1's.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // Depends on InitFinder having found CarModel; if it is null, this access fails.
            carRootModel = CarModel.transform;
            // This shell uses 9, following 7 and 8 in the 08 and 09 classes.
            shellType = 9;

            _shellMat = Shell_SkinnedMeshRenderer.material;
            _glassMat = Glass_SkinnedMeshRenderer.material;
            _lampMat = Lamp_SkinnedMeshRenderer.material;
            _metalMat = Metal1_SkinnedMeshRenderer.material;
        }

        /// <summary>
        /// Takes the alpha materials only while _aGlassMat is still null, so the first call fixes
        /// the set and later arguments are dropped. A null glassMat keeps that slot open for the
        /// next call.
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
            // Reapplied on every call, so it also returns the shell to alpha after SetNormalMat.
            SetAlphaMat();
        }

        /// <summary>
        /// Assigns the alpha materials, then copies each normal material's _MainTex onto its
        /// renderer with get, set, and put on the shared _block. Getting the block first keeps
        /// values written earlier, such as _Alpha. The alpha fields must have been filled by
        /// InitAndSetAlphaMat, or null materials are assigned.
        /// </summary>
        public override void SetAlphaMat()
        {
            Shell_SkinnedMeshRenderer.material = _aShellMat;
            Glass_SkinnedMeshRenderer.material = _aGlassMat;
            Lamp_SkinnedMeshRenderer.material = _aLampMat;
            Metal1_SkinnedMeshRenderer.material = _aMetalMat;
            // One alpha metal material covers both metal parts.
            Metal2_SkinnedMeshRenderer.material = _aMetalMat;
            
            var default_Texture = _shellMat.GetTexture("_MainTex");
            Shell_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", default_Texture);
            Shell_SkinnedMeshRenderer.SetPropertyBlock(_block);

            default_Texture = _glassMat.GetTexture("_MainTex");
            Glass_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", default_Texture);
            Glass_SkinnedMeshRenderer.SetPropertyBlock(_block);

            default_Texture = _lampMat.GetTexture("_MainTex");
            Lamp_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", default_Texture);
            Lamp_SkinnedMeshRenderer.SetPropertyBlock(_block);

            // Both metal renderers take Metal1's normal texture, the only metal material kept.
            default_Texture = _metalMat.GetTexture("_MainTex");
            Metal1_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", default_Texture);
            Metal1_SkinnedMeshRenderer.SetPropertyBlock(_block);
            Metal2_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", default_Texture);
            Metal2_SkinnedMeshRenderer.SetPropertyBlock(_block);
        }

        /// <summary>
        /// Puts the stored normal materials back and applies isShowEye to the lamp. Any _Alpha or
        /// _MainTex already written to a renderer's property block remains there.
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
        /// Toggles the lamp GameObject, so its whole subtree appears or disappears with it.
        /// </summary>
        public override void SetShowEye(bool isShow)
        {
            Lamp.gameObject.SetActive(isShow);
        }

        public override void BlinkShell()
        {
            // The alpha runs from 1 to 0.4 and back, 0.5 s each way, with no end until StopBlink.
            // A repeat call replaces the earlier tween.
            _blinkTween?.Kill();
            // The start value comes from a getter fixed at 1, so the tween always begins opaque.
            _blinkTween = DOTween.To(() => { return 1f; }, SetAlphaValue, 0.4f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }

        /// <summary>
        /// Sets _Alpha to the given value on all five renderers, reading each property block before
        /// writing so the _MainTex from SetAlphaMat is kept. The tween feeds values between 1 and
        /// 0.4, and StopBlink passes exactly 1.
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

        /// <summary>
        /// The null-conditional kill makes this harmless before any blink, and the alpha is reset
        /// to 1 in every case.
        /// </summary>
        public override void StopBlink()
        {
            _blinkTween?.Kill();
            SetAlphaValue(1f);
        }
        
        /// <summary>
        /// Attaches a MeshCollider built from the body's shared mesh, then swaps in and returns a
        /// fresh copy of the body material for decorating. Each call adds another collider and
        /// copy. _shellMat is off the renderer until SetNormalMat.
        /// </summary>
        public override Material GetReadyToDecoration()
        {
            Shell.AddComponent<MeshCollider>().sharedMesh = Shell_SkinnedMeshRenderer.sharedMesh;
            var material = new Material(Shell_SkinnedMeshRenderer.material);
            Shell_SkinnedMeshRenderer.material = material;
            return material;
        }

        /// <summary>
        /// Like GetReadyToDecoration but with no collider: the returned copy is already on the
        /// body, so edits show directly.
        /// </summary>
        public override Material GetShellMat()
        {
            var material = new Material(Shell_SkinnedMeshRenderer.material);
            Shell_SkinnedMeshRenderer.material = material;
            return material;
        }

        /// <summary>
        /// Returns the body object's name from the prefab.
        /// </summary>
        public override string GetShellModleName()
        {
            return Shell.name;
        }
        
        #region AutoGen
        //AutoGen_Start
        //Generated by MonoBindTool Do not Modify this region, use Refresh to update
        /// <summary>[物体:卡车_奶酪车_NOani_0] - 名称: 物体:卡车_奶酪车_NOani_0 - 路径:VehicleCreator/SpecialParts/物体:卡车_奶酪车_NOani_0</summary>        
        public GameObject CarModel { get; private set; }

        /// <summary>[组件:Animator] - </summary>
        /// <returns>物体:卡车_奶酪车_NOani_0.Animator</returns>        
        public Animator CarModel_Animator { get; private set; }

        /// <summary>[网格:宝莎拉蒂-卡车-奶酪-涂鸦] - 名称: 网格:宝莎拉蒂-卡车-奶酪-涂鸦 - 路径:VehicleCreator/SpecialParts/物体:卡车_奶酪车_NOani_0/网格:宝莎拉蒂-卡车-奶酪-涂鸦</summary>        
        public GameObject Shell { get; private set; }

        /// <summary>[组件:SkinnedMeshRenderer] - </summary>
        /// <returns>网格:宝莎拉蒂-卡车-奶酪-涂鸦.SkinnedMeshRenderer</returns>        
        public SkinnedMeshRenderer Shell_SkinnedMeshRenderer { get; private set; }

        /// <summary>[网格:宝莎拉蒂-卡车-奶酪-玻璃] - 名称: 网格:宝莎拉蒂-卡车-奶酪-玻璃 - 路径:VehicleCreator/SpecialParts/物体:卡车_奶酪车_NOani_0/网格:宝莎拉蒂-卡车-奶酪-玻璃</summary>        
        public GameObject Glass { get; private set; }

        /// <summary>[组件:SkinnedMeshRenderer] - </summary>
        /// <returns>网格:宝莎拉蒂-卡车-奶酪-玻璃.SkinnedMeshRenderer</returns>        
        public SkinnedMeshRenderer Glass_SkinnedMeshRenderer { get; private set; }

        /// <summary>[网格:宝莎拉蒂-卡车-奶酪-眼睛] - 名称: 网格:宝莎拉蒂-卡车-奶酪-眼睛 - 路径:VehicleCreator/SpecialParts/物体:卡车_奶酪车_NOani_0/网格:宝莎拉蒂-卡车-奶酪-眼睛</summary>        
        public GameObject Lamp { get; private set; }

        /// <summary>[组件:SkinnedMeshRenderer] - </summary>
        /// <returns>网格:宝莎拉蒂-卡车-奶酪-眼睛.SkinnedMeshRenderer</returns>        
        public SkinnedMeshRenderer Lamp_SkinnedMeshRenderer { get; private set; }

        /// <summary>[网格:宝莎拉蒂-卡车-奶酪-轴承] - 名称: 网格:宝莎拉蒂-卡车-奶酪-轴承 - 路径:VehicleCreator/SpecialParts/物体:卡车_奶酪车_NOani_0/网格:宝莎拉蒂-卡车-奶酪-轴承</summary>        
        public GameObject Metal1 { get; private set; }

        /// <summary>[组件:SkinnedMeshRenderer] - </summary>
        /// <returns>网格:宝莎拉蒂-卡车-奶酪-轴承.SkinnedMeshRenderer</returns>        
        public SkinnedMeshRenderer Metal1_SkinnedMeshRenderer { get; private set; }

        /// <summary>[网格:宝莎拉蒂-卡车-奶酪-金属] - 名称: 网格:宝莎拉蒂-卡车-奶酪-金属 - 路径:VehicleCreator/SpecialParts/物体:卡车_奶酪车_NOani_0/网格:宝莎拉蒂-卡车-奶酪-金属</summary>        
        public GameObject Metal2 { get; private set; }

        /// <summary>[组件:SkinnedMeshRenderer] - </summary>
        /// <returns>网格:宝莎拉蒂-卡车-奶酪-金属.SkinnedMeshRenderer</returns>        
        public SkinnedMeshRenderer Metal2_SkinnedMeshRenderer { get; private set; }

        /// <summary>
        /// Forwards the transform to the base; InitFinder's lookups run beneath it.
        /// </summary>
        protected DIYTruckShell10Widget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Finds each part by its path under transform and reads its component, in the order root,
        /// Animator, body, glass, lamp and metals. Each component read depends on the lookup above
        /// it, so renaming a prefab child breaks that property and the methods that use it.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            CarModel = BaseView.FindObject("卡车_奶酪车_NOani_0", transform);
            CarModel_Animator = CarModel.GetComponent<Animator>();
            Shell = BaseView.FindObject("卡车_奶酪车_NOani_0/宝莎拉蒂-卡车-奶酪-涂鸦", transform);
            Shell_SkinnedMeshRenderer = Shell.GetComponent<SkinnedMeshRenderer>();
            Glass = BaseView.FindObject("卡车_奶酪车_NOani_0/宝莎拉蒂-卡车-奶酪-玻璃", transform);
            Glass_SkinnedMeshRenderer = Glass.GetComponent<SkinnedMeshRenderer>();
            Lamp = BaseView.FindObject("卡车_奶酪车_NOani_0/宝莎拉蒂-卡车-奶酪-眼睛", transform);
            Lamp_SkinnedMeshRenderer = Lamp.GetComponent<SkinnedMeshRenderer>();
            Metal1 = BaseView.FindObject("卡车_奶酪车_NOani_0/宝莎拉蒂-卡车-奶酪-轴承", transform);
            Metal1_SkinnedMeshRenderer = Metal1.GetComponent<SkinnedMeshRenderer>();
            Metal2 = BaseView.FindObject("卡车_奶酪车_NOani_0/宝莎拉蒂-卡车-奶酪-金属", transform);
            Metal2_SkinnedMeshRenderer = Metal2.GetComponent<SkinnedMeshRenderer>();
        }
        //AutoGen_End
        #endregion AutoGen        
    }
}
