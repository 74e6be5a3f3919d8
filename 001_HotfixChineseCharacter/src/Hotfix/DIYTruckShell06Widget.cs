/*
 * Controls the materials of a truck shell model built from six skinned parts: shell, glass, lamp,
 * two metal parts and a decal part. InitFinder finds the parts under the widget's transform, and
 * Initialize caches their normal materials and hides the lamp. InitAndSetAlphaMat stores a
 * highlight material per part on its first call, the decal included, and SetAlphaMat applies them.
 * SetAlphaMat also copies each normal material's _MainTex into the shared _block. BlinkShell then
 * pulses _Alpha through that block until StopBlink restores 1, and SetNormalMat returns every part
 * to its cached material.
 */
using DG.Tweening;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix
{
    public class DIYTruckShell06Widget : DIYShellBaseWidget
    {
        /// <summary>
        /// Prefab path for this shell, readable through the type as a const.
        /// </summary>
        public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell06.prefab";

        /// <summary>
        /// Uses the renderers set by InitFinder, so InitFinder has to have run first; any part
        /// missing from the prefab makes these lines throw.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            shellType = 5;
            carRootModel = CarModel.transform;
            // Reading .material gives each renderer its own instance, which is cached here so
            // SetNormalMat can restore the same objects.
            _shellMat = Shell_SkinnedMeshRenderer.material;
            _glassMat = Glass_SkinnedMeshRenderer.material;
            _lampMat = Lamp_SkinnedMeshRenderer.material;
            _metalMat = Metal1_SkinnedMeshRenderer.material;
            // The decal part keeps a cached material of its own, while Metal2 has none and shares
            // Metal1's.
            _propDecalMat = PropDecal_SkinnedMeshRenderer.material;

            // The lamp starts hidden on this model. It shows again only through SetShowEye(true)
            // or a SetNormalMat call that keeps the default argument.
            SetShowEye(false);
        }

        public override void InitAndSetAlphaMat(Material shellMat, Material glassMat, Material lampMat,
            Material metalMat, Material propDecalMat = null)
        {
            // Highlight materials are stored only while _aGlassMat is null, so the first call
            // fixes them and later calls just reapply them. propDecalMat defaults to null, so a
            // caller that leaves it out stores null for the decal.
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

        public override void SetAlphaMat()
        {
            Shell_SkinnedMeshRenderer.material = _aShellMat;
            Glass_SkinnedMeshRenderer.material = _aGlassMat;
            Lamp_SkinnedMeshRenderer.material = _aLampMat;
            Metal1_SkinnedMeshRenderer.material = _aMetalMat;
            Metal2_SkinnedMeshRenderer.material = _aMetalMat;
            // The decal receives the fifth material stored by InitAndSetAlphaMat.
            PropDecal_SkinnedMeshRenderer.material = _aPropDecalMat;
            
            // Each part's texture is read from its cached normal material and set through _block,
            // so the highlight shader keeps showing the part's own picture.
            var tempMainTex = _shellMat.GetTexture("_MainTex");
            // Loading the renderer's current block first keeps entries already on it, such as
            // _Alpha; without it the shared _block would copy the shell's entries onto the next
            // renderer.
            Shell_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", tempMainTex);
            Shell_SkinnedMeshRenderer.SetPropertyBlock(_block);
            
            tempMainTex = _glassMat.GetTexture("_MainTex");
            Glass_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", tempMainTex);
            Glass_SkinnedMeshRenderer.SetPropertyBlock(_block);
            
            tempMainTex = _lampMat.GetTexture("_MainTex");
            Lamp_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", tempMainTex);
            Lamp_SkinnedMeshRenderer.SetPropertyBlock(_block);
            
            tempMainTex = _metalMat.GetTexture("_MainTex");
            Metal1_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", tempMainTex);
            Metal1_SkinnedMeshRenderer.SetPropertyBlock(_block);
            // Metal2 receives Metal1's texture, because only Metal1's material was cached as
            // _metalMat.
            Metal2_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", tempMainTex);
            Metal2_SkinnedMeshRenderer.SetPropertyBlock(_block);
            
            // The decal texture comes from _propDecalMat, captured in Initialize.
            tempMainTex = _propDecalMat.GetTexture("_MainTex");
            PropDecal_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", tempMainTex);
            PropDecal_SkinnedMeshRenderer.SetPropertyBlock(_block);
        }

        /// <summary>
        /// Assigns the cached normal materials again. The _MainTex and _Alpha values set through
        /// property blocks are left in place on the renderers.
        /// </summary>
        public override void SetNormalMat(bool isShowEye = true)
        {
            Shell_SkinnedMeshRenderer.material = _shellMat;
            Glass_SkinnedMeshRenderer.material = _glassMat;
            Lamp_SkinnedMeshRenderer.material = _lampMat;
            Metal1_SkinnedMeshRenderer.material = _metalMat;
            Metal2_SkinnedMeshRenderer.material = _metalMat;
            PropDecal_SkinnedMeshRenderer.material = _propDecalMat;

            // With the default true, this shows the lamp that Initialize hid.
            SetShowEye(isShowEye);
        }

        public override void SetShowEye(bool isShow)
        {
            // Toggles the whole lamp GameObject, so the lamp is hidden whatever material it holds.
            Lamp.gameObject.SetActive(isShow);
        }

        public override void BlinkShell()
        {
            // Kills any running blink first, so only one tween drives _Alpha.
            _blinkTween?.Kill();
            // Goes from 1 to 0.4 in 0.5 s and back in Yoyo mode, repeating forever: 1 at 0 s, 0.4
            // at 0.5 s, 1 at 1.0 s, and so on until the tween is killed.
            _blinkTween = DOTween.To(() => 1, (value) => { SetAlphaValue(value); }, 0.4f, 0.5f).SetLoops(-1,
                LoopType.Yoyo);
        }

        /// <summary>
        /// Pushes one alpha value to all six renderers through their property blocks. The decal is
        /// included, so it fades along with the body.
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
            // A killed tween leaves _Alpha at its last value, for example 0.55, so it is set back
            // to fully opaque.
            SetAlphaValue(1);
        }

        /// <summary>
        /// Adds a MeshCollider from the shell's shared mesh and replaces the shell material with a
        /// fresh copy, returned for the caller to edit. Each call adds one more collider and one
        /// more copy.
        /// </summary>
        public override Material GetReadyToDecoration()
        {
            Shell.AddComponent<MeshCollider>().sharedMesh = Shell_SkinnedMeshRenderer.sharedMesh;
            var mat = new Material(Shell_SkinnedMeshRenderer.material);
            Shell_SkinnedMeshRenderer.material = mat;
            return mat;
        }
        
        /// <summary>
        /// Copies the shell material without adding a collider. Until SetNormalMat or SetAlphaMat
        /// runs again, the shell draws with this copy instead of the cached _shellMat.
        /// </summary>
        public override Material GetShellMat()
        {
            var mat = new Material(Shell_SkinnedMeshRenderer.material);
            Shell_SkinnedMeshRenderer.material = mat;
            return mat;
        }
        
        public override string GetShellModleName()
        {
            // Returns the name of the shell GameObject found in InitFinder.
            return Shell.name;
        }
        

        /// <summary>
        /// Filled once by InitFinder; the private setters keep them from being reassigned outside
        /// the class.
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
        public GameObject PropDecal { get; private set; }
        public SkinnedMeshRenderer PropDecal_SkinnedMeshRenderer { get; private set; }

        protected DIYTruckShell06Widget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// 请不要直接调用
        /// </summary>
        protected override void InitFinder()
        {
            // Looks up each part by its path under the model root and reads its
            // SkinnedMeshRenderer right away. The decal path is the sixth lookup, and every path
            // must match the prefab's hierarchy.
            base.InitFinder();
            CarModel = BaseView.FindObject("卡车_西瓜车_NOani_0", transform);
            CarModel_Animator = CarModel.GetComponent<Animator>();
            Shell = BaseView.FindObject("卡车_西瓜车_NOani_0/宝莎拉蒂-卡车-西瓜-涂鸦", transform);
            Shell_SkinnedMeshRenderer = Shell.GetComponent<SkinnedMeshRenderer>();
            Glass = BaseView.FindObject("卡车_西瓜车_NOani_0/宝莎拉蒂-卡车-西瓜-玻璃", transform);
            Glass_SkinnedMeshRenderer = Glass.GetComponent<SkinnedMeshRenderer>();
            Lamp = BaseView.FindObject("卡车_西瓜车_NOani_0/宝莎拉蒂-卡车-西瓜-眼睛", transform);
            Lamp_SkinnedMeshRenderer = Lamp.GetComponent<SkinnedMeshRenderer>();
            Metal1 = BaseView.FindObject("卡车_西瓜车_NOani_0/宝莎拉蒂-卡车-西瓜-轴承", transform);
            Metal1_SkinnedMeshRenderer = Metal1.GetComponent<SkinnedMeshRenderer>();
            Metal2 = BaseView.FindObject("卡车_西瓜车_NOani_0/宝莎拉蒂-卡车-西瓜-金属", transform);
            Metal2_SkinnedMeshRenderer = Metal2.GetComponent<SkinnedMeshRenderer>();
            PropDecal = BaseView.FindObject("卡车_西瓜车_NOani_0/宝莎拉蒂-卡车-西瓜-道具", transform);
            PropDecal_SkinnedMeshRenderer = PropDecal.GetComponent<SkinnedMeshRenderer>();
        }
    }
}
