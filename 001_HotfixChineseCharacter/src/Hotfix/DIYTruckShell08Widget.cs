/*
 * Drives one truck shell prefab: it finds the body, glass, lamp and two metal parts under its
 * transform, keeps their starting materials, and switches them between those and a set of alpha
 * materials passed in from outside. InitFinder fills the GameObject and SkinnedMeshRenderer
 * properties, and Initialize then reads their materials, so Initialize depends on the lookups
 * having run. While the alpha materials are on, SetAlphaMat copies each part's original main
 * texture into the shared property block. BlinkShell then tweens an _Alpha value through that same
 * block on all five renderers. SetNormalMat puts the kept materials back, and the decoration
 * methods hand out a fresh copy of the body material.
 */
using UnityEngine;
using Babybus.Evo.Product;
using DG.Tweening;

namespace Hotfix
{
    /// <summary>
    /// The material fields, _block and _blinkTween are state shared by every method below, and one
    /// widget instance works with one shell prefab.
    /// </summary>
    public class DIYTruckShell08Widget : DIYShellBaseWidget
    {
        /// <summary>
        /// Asset path of the shell prefab this widget is built for, kept as a constant so it can be
        /// read without an instance.
        /// </summary>
        public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell08.prefab";

        /// <summary>
        /// Captures the starting materials before any swap. Reading .material gives each renderer
        /// its own material instance, so later edits to these stay off other objects that use the
        /// same asset. Only Metal1's material is kept, and it later stands in for Metal2 as well.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // CarModel must already be set by InitFinder; if it is null, this line fails.
            carRootModel = CarModel.transform;
            // This class sets 7 here, while the 09 and 10 shells set 8 and 9.
            shellType = 7;

            _shellMat = Shell_SkinnedMeshRenderer.material;
            _glassMat = Glass_SkinnedMeshRenderer.material;
            _lampMat = Lamp_SkinnedMeshRenderer.material;
            _metalMat = Metal1_SkinnedMeshRenderer.material;
        }
        
        /// <summary>
        /// Stores the alpha materials only on the first call, with _aGlassMat as the marker. Once
        /// it is non-null, later arguments are ignored and the first set is reapplied. If glassMat
        /// arrives as null, the check stays open and the next call stores a new set.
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
            // Runs on every call, so a repeat call also brings the alpha look back after
            // SetNormalMat.
            SetAlphaMat();
        }

        /// <summary>
        /// Puts the alpha materials on the five renderers. Then, for each one, it reads the
        /// property block, sets _MainTex to the texture of the material captured in Initialize, and
        /// writes the block back, so the alpha material shows the same artwork. Reading first keeps
        /// any other override already in that block, such as _Alpha. It needs InitAndSetAlphaMat to
        /// have supplied the alpha materials.
        /// </summary>
        public override void SetAlphaMat()
        {
            Shell_SkinnedMeshRenderer.material = _aShellMat;
            Glass_SkinnedMeshRenderer.material = _aGlassMat;
            Lamp_SkinnedMeshRenderer.material = _aLampMat;
            Metal1_SkinnedMeshRenderer.material = _aMetalMat;
            // Both metal parts share the one alpha metal material.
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

            // Metal2 gets Metal1's starting texture, because only Metal1's material was kept in
            // Initialize.
            default_Texture = _metalMat.GetTexture("_MainTex");
            Metal1_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", default_Texture);
            Metal1_SkinnedMeshRenderer.SetPropertyBlock(_block);
            Metal2_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", default_Texture);
            Metal2_SkinnedMeshRenderer.SetPropertyBlock(_block);
        }

        /// <summary>
        /// Restores the materials kept in Initialize. The property-block overrides written by
        /// SetAlphaMat or SetAlphaValue stay on the renderers. The lamp is shown unless isShowEye
        /// is false.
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
        /// Toggles the whole lamp object rather than just its renderer, so anything parented under
        /// it switches too.
        /// </summary>
        public override void SetShowEye(bool isShow)
        {
            Lamp.gameObject.SetActive(isShow);
        }

        public override void BlinkShell()
        {
            // The alpha swings from 1 to 0.4 and back, half a second each way, with no end.
            // StopBlink must be called to end it. The getter always returns 1, so a restart begins
            // from fully opaque. Calling this twice kills the first tween.
            _blinkTween?.Kill();
            _blinkTween = DOTween.To(() => { return 1f; }, SetAlphaValue, 0.4f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }

        /// <summary>
        /// Writes one _Alpha value into the property block of all five renderers in turn, reusing
        /// the single _block. Each block is read first so the _MainTex set by SetAlphaMat is kept.
        /// A value of 1 gives full opacity, and BlinkShell drives it down as far as 0.4.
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
        /// Works even with no blink running, since the kill is null-conditional. In either case the
        /// alpha is pinned back to 1.
        /// </summary>
        public override void StopBlink()
        {
            _blinkTween?.Kill();
            SetAlphaValue(1f);
        }
        
        /// <summary>
        /// Gives the body a MeshCollider built from the renderer's shared mesh, then replaces the
        /// body material with a new copy and returns that copy for decoration. Each call adds
        /// another collider and another copy. After this, _shellMat is off the renderer until
        /// SetNormalMat puts it back.
        /// </summary>
        public override Material GetReadyToDecoration()
        {
            Shell.AddComponent<MeshCollider>().sharedMesh = Shell_SkinnedMeshRenderer.sharedMesh;
            var material = new Material(Shell_SkinnedMeshRenderer.material);
            Shell_SkinnedMeshRenderer.material = material;
            return material;
        }

        /// <summary>
        /// Does the same copy-and-assign as GetReadyToDecoration but adds no collider. Edits to the
        /// returned material show on the body at once.
        /// </summary>
        public override Material GetShellMat()
        {
            var material = new Material(Shell_SkinnedMeshRenderer.material);
            Shell_SkinnedMeshRenderer.material = material;
            return material;
        }

        /// <summary>
        /// Returns the body object's name as it stands in the prefab hierarchy.
        /// </summary>
        public override string GetShellModleName()
        {
            return Shell.name;
        }
        
        #region AutoGen
        //AutoGen_Start
        //Generated by MonoBindTool Do not Modify this region, use Refresh to update
        /// <summary>[物体:卡车_牛奶车_NOani_0] - 名称: 物体:卡车_牛奶车_NOani_0 - 路径:VehicleCreator/SpecialParts/物体:卡车_牛奶车_NOani_0</summary>        
        public GameObject CarModel { get; private set; }

        /// <summary>[组件:Animator] - </summary>
        /// <returns>物体:卡车_牛奶车_NOani_0.Animator</returns>        
        public Animator CarModel_Animator { get; private set; }

        /// <summary>[网格:宝莎拉蒂-卡车-牛奶-涂鸦] - 名称: 网格:宝莎拉蒂-卡车-牛奶-涂鸦 - 路径:VehicleCreator/SpecialParts/物体:卡车_牛奶车_NOani_0/网格:宝莎拉蒂-卡车-牛奶-涂鸦</summary>        
        public GameObject Shell { get; private set; }

        /// <summary>[组件:SkinnedMeshRenderer] - </summary>
        /// <returns>网格:宝莎拉蒂-卡车-牛奶-涂鸦.SkinnedMeshRenderer</returns>        
        public SkinnedMeshRenderer Shell_SkinnedMeshRenderer { get; private set; }

        /// <summary>[网格:宝莎拉蒂-卡车-牛奶-玻璃] - 名称: 网格:宝莎拉蒂-卡车-牛奶-玻璃 - 路径:VehicleCreator/SpecialParts/物体:卡车_牛奶车_NOani_0/网格:宝莎拉蒂-卡车-牛奶-玻璃</summary>        
        public GameObject Glass { get; private set; }

        /// <summary>[组件:SkinnedMeshRenderer] - </summary>
        /// <returns>网格:宝莎拉蒂-卡车-牛奶-玻璃.SkinnedMeshRenderer</returns>        
        public SkinnedMeshRenderer Glass_SkinnedMeshRenderer { get; private set; }

        /// <summary>[网格:宝莎拉蒂-卡车-牛奶-眼睛] - 名称: 网格:宝莎拉蒂-卡车-牛奶-眼睛 - 路径:VehicleCreator/SpecialParts/物体:卡车_牛奶车_NOani_0/网格:宝莎拉蒂-卡车-牛奶-眼睛</summary>        
        public GameObject Lamp { get; private set; }

        /// <summary>[组件:SkinnedMeshRenderer] - </summary>
        /// <returns>网格:宝莎拉蒂-卡车-牛奶-眼睛.SkinnedMeshRenderer</returns>        
        public SkinnedMeshRenderer Lamp_SkinnedMeshRenderer { get; private set; }

        /// <summary>[网格:宝莎拉蒂-卡车-牛奶-轴承] - 名称: 网格:宝莎拉蒂-卡车-牛奶-轴承 - 路径:VehicleCreator/SpecialParts/物体:卡车_牛奶车_NOani_0/网格:宝莎拉蒂-卡车-牛奶-轴承</summary>        
        public GameObject Metal1 { get; private set; }

        /// <summary>[组件:SkinnedMeshRenderer] - </summary>
        /// <returns>网格:宝莎拉蒂-卡车-牛奶-轴承.SkinnedMeshRenderer</returns>        
        public SkinnedMeshRenderer Metal1_SkinnedMeshRenderer { get; private set; }

        /// <summary>[网格:宝莎拉蒂-卡车-牛奶-金属] - 名称: 网格:宝莎拉蒂-卡车-牛奶-金属 - 路径:VehicleCreator/SpecialParts/物体:卡车_牛奶车_NOani_0/网格:宝莎拉蒂-卡车-牛奶-金属</summary>        
        public GameObject Metal2 { get; private set; }

        /// <summary>[组件:SkinnedMeshRenderer] - </summary>
        /// <returns>网格:宝莎拉蒂-卡车-牛奶-金属.SkinnedMeshRenderer</returns>        
        public SkinnedMeshRenderer Metal2_SkinnedMeshRenderer { get; private set; }

        /// <summary>
        /// Only hands the transform to the base; the lookups in InitFinder search beneath it.
        /// </summary>
        protected DIYTruckShell08Widget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Resolves each part by its path under transform and then takes its component. CarModel
        /// must be found before its Animator, and each part before its renderer. Renaming a child
        /// in the prefab breaks the matching lookup and every method that uses that property.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            CarModel = BaseView.FindObject("卡车_牛奶车_NOani_0", transform);
            CarModel_Animator = CarModel.GetComponent<Animator>();
            Shell = BaseView.FindObject("卡车_牛奶车_NOani_0/宝莎拉蒂-卡车-牛奶-涂鸦", transform);
            Shell_SkinnedMeshRenderer = Shell.GetComponent<SkinnedMeshRenderer>();
            Glass = BaseView.FindObject("卡车_牛奶车_NOani_0/宝莎拉蒂-卡车-牛奶-玻璃", transform);
            Glass_SkinnedMeshRenderer = Glass.GetComponent<SkinnedMeshRenderer>();
            Lamp = BaseView.FindObject("卡车_牛奶车_NOani_0/宝莎拉蒂-卡车-牛奶-眼睛", transform);
            Lamp_SkinnedMeshRenderer = Lamp.GetComponent<SkinnedMeshRenderer>();
            Metal1 = BaseView.FindObject("卡车_牛奶车_NOani_0/宝莎拉蒂-卡车-牛奶-轴承", transform);
            Metal1_SkinnedMeshRenderer = Metal1.GetComponent<SkinnedMeshRenderer>();
            Metal2 = BaseView.FindObject("卡车_牛奶车_NOani_0/宝莎拉蒂-卡车-牛奶-金属", transform);
            Metal2_SkinnedMeshRenderer = Metal2.GetComponent<SkinnedMeshRenderer>();
        }
        //AutoGen_End
        #endregion AutoGen        
    }
}
