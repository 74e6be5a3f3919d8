/*
 * Controls the materials of a truck shell model with five skinned parts: shell, glass, lamp and
 * two metal parts. InitFinder locates the parts under the widget's transform, and Initialize keeps
 * each part's normal material. InitAndSetAlphaMat records highlight materials on its first call
 * and switches to them through SetAlphaMat, which also copies every normal _MainTex into the
 * shared _block. BlinkShell pulses _Alpha in that block until StopBlink sets it back to 1, and
 * SetNormalMat restores the kept materials and the lamp's visibility.
 */
using DG.Tweening;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix
{
    public class DIYTruckShell07Widget : DIYShellBaseWidget
    {
        /// <summary>
        /// Path of the prefab for this shell; as a const it needs no instance to read.
        /// </summary>
        public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell07.prefab";

        /// <summary>
        /// Depends on the properties InitFinder filled in, so InitFinder must have run before; a
        /// null part makes the first access here throw.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            shellType = 6;
            carRootModel = CarModel.transform;
            // Each .material read yields this renderer's own instance, which SetNormalMat later
            // assigns back unchanged.
            _shellMat = Shell_SkinnedMeshRenderer.material;
            _glassMat = Glass_SkinnedMeshRenderer.material;
            _lampMat = Lamp_SkinnedMeshRenderer.material;
            // Metal2 has no cached material of its own; it reuses Metal1's in both SetNormalMat
            // and SetAlphaMat.
            _metalMat = Metal1_SkinnedMeshRenderer.material;
        }

        public override void InitAndSetAlphaMat(Material shellMat, Material glassMat, Material lampMat,
            Material metalMat, Material propDecalMat = null)
        {
            // Only the first call records the highlight materials, keyed on _aGlassMat being null;
            // afterwards the arguments are ignored. This model has no decal part, so propDecalMat
            // is not kept.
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
            
            // Textures come from the cached normal materials and are set through _block, so the
            // highlight shader draws each part with its usual picture.
            var tempMainTex = _shellMat.GetTexture("_MainTex");
            // Loading the renderer's existing block first keeps values such as _Alpha intact;
            // since _block is shared, skipping it would copy the previous renderer's entries here.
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
            // Metal2 reuses the texture read from Metal1's cached material.
            Metal2_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", tempMainTex);
            Metal2_SkinnedMeshRenderer.SetPropertyBlock(_block);
        }

        /// <summary>
        /// Assigns the kept normal materials back. The _MainTex and _Alpha values earlier written
        /// through property blocks stay on the renderers.
        /// </summary>
        public override void SetNormalMat(bool isShowEye = true)
        {
            Shell_SkinnedMeshRenderer.material = _shellMat;
            Glass_SkinnedMeshRenderer.material = _glassMat;
            Lamp_SkinnedMeshRenderer.material = _lampMat;
            Metal1_SkinnedMeshRenderer.material = _metalMat;
            Metal2_SkinnedMeshRenderer.material = _metalMat;

            // Calling without an argument makes the lamp visible.
            SetShowEye(isShowEye);
        }

        public override void SetShowEye(bool isShow)
        {
            Lamp.gameObject.SetActive(isShow);
        }

        public override void BlinkShell()
        {
            // Only one blink tween runs at a time, because the previous one is killed first.
            _blinkTween?.Kill();
            // Animates from 1 to 0.4 in 0.5 s, then Yoyo back to 1 by 1.0 s, looping forever until
            // killed.
            _blinkTween = DOTween.To(() => 1, (value) => { SetAlphaValue(value); }, 0.4f, 0.5f).SetLoops(-1,
                LoopType.Yoyo);
        }

        /// <summary>
        /// Sets the same _Alpha on all five renderers through property blocks without changing
        /// their materials.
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
            // Killing leaves _Alpha at its last tweened value, so 1 is written to make the parts
            // fully opaque again.
            SetAlphaValue(1);
        }

        /// <summary>
        /// Gives the shell a MeshCollider built from its shared mesh and a fresh material copy,
        /// returned for editing. Each call adds another collider and another copy.
        /// </summary>
        public override Material GetReadyToDecoration()
        {
            Shell.AddComponent<MeshCollider>().sharedMesh = Shell_SkinnedMeshRenderer.sharedMesh;
            var mat = new Material(Shell_SkinnedMeshRenderer.material);
            Shell_SkinnedMeshRenderer.material = mat;
            return mat;
        }
        
        /// <summary>
        /// Returns a fresh copy of the shell material without a collider. The shell draws with that
        /// copy until SetNormalMat or SetAlphaMat assigns a material again.
        /// </summary>
        public override Material GetShellMat()
        {
            var mat = new Material(Shell_SkinnedMeshRenderer.material);
            Shell_SkinnedMeshRenderer.material = mat;
            return mat;
        }
        
        /// <summary>
        /// Returns the name of the shell GameObject found by InitFinder.
        /// </summary>
        public override string GetShellModleName()
        {
            return Shell.name;
        }

        /// <summary>
        /// Assigned only inside this class, by InitFinder.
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

        protected DIYTruckShell07Widget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// 请不要直接调用
        /// </summary>
        protected override void InitFinder()
        {
            // Every part is found by its path beneath the model root, and its SkinnedMeshRenderer
            // is fetched at once. The prefab's hierarchy must contain each path, or the following
            // GetComponent call fails.
            base.InitFinder();
            CarModel = BaseView.FindObject("卡车_涂鸦车_NOani_0", transform);
            CarModel_Animator = CarModel.GetComponent<Animator>();
            Shell = BaseView.FindObject("卡车_涂鸦车_NOani_0/宝莎拉蒂-卡车-涂鸦-涂鸦", transform);
            Shell_SkinnedMeshRenderer = Shell.GetComponent<SkinnedMeshRenderer>();
            Glass = BaseView.FindObject("卡车_涂鸦车_NOani_0/宝莎拉蒂-卡车-涂鸦-玻璃", transform);
            Glass_SkinnedMeshRenderer = Glass.GetComponent<SkinnedMeshRenderer>();
            Lamp = BaseView.FindObject("卡车_涂鸦车_NOani_0/宝莎拉蒂-卡车-涂鸦-眼睛", transform);
            Lamp_SkinnedMeshRenderer = Lamp.GetComponent<SkinnedMeshRenderer>();
            Metal1 = BaseView.FindObject("卡车_涂鸦车_NOani_0/宝莎拉蒂-卡车-涂鸦-轴承", transform);
            Metal1_SkinnedMeshRenderer = Metal1.GetComponent<SkinnedMeshRenderer>();
            Metal2 = BaseView.FindObject("卡车_涂鸦车_NOani_0/宝莎拉蒂-卡车-涂鸦-金属", transform);
            Metal2_SkinnedMeshRenderer = Metal2.GetComponent<SkinnedMeshRenderer>();
        }
    }
}
