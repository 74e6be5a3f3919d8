/*
 * Controls the materials of one truck shell model built from five skinned parts: shell, glass,
 * lamp and two metal parts. InitFinder looks up the model and its parts under the widget's
 * transform, and Initialize then caches each part's normal material. InitAndSetAlphaMat stores a
 * set of highlight materials once and switches to them. SetAlphaMat feeds each part's own _MainTex
 * into the shared _block so the highlight shader still draws that part's texture. BlinkShell
 * tweens _Alpha in the same block until StopBlink resets it to 1, and SetNormalMat puts the cached
 * materials back.
 */
using DG.Tweening;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix
{
    public class DIYTruckShell05Widget : DIYShellBaseWidget
    {
        /// <summary>
        /// Path of the prefab this widget is built for. As a const it can be read through the type
        /// without an instance.
        /// </summary>
        public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell05.prefab";

        /// <summary>
        /// Reads the renderers that InitFinder found, so it must run after InitFinder. A part
        /// missing from the prefab leaves its property null, and the first line that uses it
        /// throws.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            shellType = 4;
            carRootModel = CarModel.transform;
            // Reading renderer.material gives this renderer its own material instance. The cached
            // normal materials therefore belong to this widget, and SetNormalMat puts back exactly
            // these objects.
            _shellMat = Shell_SkinnedMeshRenderer.material;
            _glassMat = Glass_SkinnedMeshRenderer.material;
            _lampMat = Lamp_SkinnedMeshRenderer.material;
            // Only Metal1's material is cached. Metal2 is given this same material in SetNormalMat
            // and Metal1's texture in SetAlphaMat.
            _metalMat = Metal1_SkinnedMeshRenderer.material;
        }

        // 初始化高亮材质，初始化切换为高亮Mat
        public override void InitAndSetAlphaMat(Material shellMat, Material glassMat, Material lampMat,
            Material metalMat, Material propDecalMat = null)
        {
            // Highlight materials are stored only on the first call, while _aGlassMat is still
            // null; later calls ignore their arguments and reapply the stored set. propDecalMat is
            // never stored, since this model has no decal part.
            if (_aGlassMat == null)
            {
                _aShellMat = shellMat;
                _aGlassMat = glassMat;
                _aLampMat = lampMat;
                _aMetalMat = metalMat;
            }
            SetAlphaMat();
        }

        // 设置闪烁，闪烁一开始就是高亮Mat
        public override void SetAlphaMat()
        {
            Shell_SkinnedMeshRenderer.material = _aShellMat;
            Glass_SkinnedMeshRenderer.material = _aGlassMat;
            Lamp_SkinnedMeshRenderer.material = _aLampMat;
            Metal1_SkinnedMeshRenderer.material = _aMetalMat;
            Metal2_SkinnedMeshRenderer.material = _aMetalMat;

            // Each part's _MainTex is read from its cached normal material and set through _block.
            // The highlight shader then draws the part's own texture whatever the highlight
            // material itself holds.
            var tempMainTex = _shellMat.GetTexture("_MainTex");
            // GetPropertyBlock first loads the values already on this renderer, such as an _Alpha
            // left by a blink, so setting the texture keeps them. Without it, the shared _block
            // would carry the previous renderer's entries onto this one.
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
            // Metal2 gets the texture taken from Metal1's normal material, matching the single
            // cached _metalMat.
            Metal2_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", tempMainTex);
            Metal2_SkinnedMeshRenderer.SetPropertyBlock(_block);
        }

        /// <summary>
        /// Assigns the cached normal materials again. The _MainTex and _Alpha entries set earlier
        /// through property blocks stay on the renderers.
        /// </summary>
        public override void SetNormalMat(bool isShowEye = true)
        {
            Shell_SkinnedMeshRenderer.material = _shellMat;
            Glass_SkinnedMeshRenderer.material = _glassMat;
            Lamp_SkinnedMeshRenderer.material = _lampMat;
            Metal1_SkinnedMeshRenderer.material = _metalMat;
            Metal2_SkinnedMeshRenderer.material = _metalMat;

            // isShowEye defaults to true, so a plain SetNormalMat() call shows the lamp again.
            SetShowEye(isShowEye);
        }

        public override void SetShowEye(bool isShow)
        {
            Lamp.gameObject.SetActive(isShow);
        }

        public override void BlinkShell()
        {
            // Killing the running tween first keeps a single tween writing _Alpha when BlinkShell
            // is called repeatedly.
            _blinkTween?.Kill();
            // Tweens from 1 to 0.4 over 0.5 s, and with -1 loops in Yoyo mode it runs back and
            // forth without end: 1 at 0 s, 0.4 at 0.5 s, 1 again at 1.0 s. It stops only when
            // StopBlink or another BlinkShell kills it.
            _blinkTween = DOTween.To(() => 1, (value) => { SetAlphaValue(value); }, 0.4f, 0.5f).SetLoops(-1,
                LoopType.Yoyo);
        }

        /// <summary>
        /// Writes one alpha value to all five parts through their property blocks, leaving the
        /// material objects themselves unchanged.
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
            // Killing the tween leaves _Alpha wherever it stopped, for example 0.7, so full
            // opacity is written back here.
            SetAlphaValue(1);
        }

        /// <summary>
        /// Adds a MeshCollider built from the shell's shared mesh, then swaps in a new copy of the
        /// shell material and returns it, so the caller's edits land on this shell only. Each call
        /// adds another collider and another copy.
        /// </summary>
        public override Material GetReadyToDecoration()
        {
            Shell.AddComponent<MeshCollider>().sharedMesh = Shell_SkinnedMeshRenderer.sharedMesh;
            var mat = new Material(Shell_SkinnedMeshRenderer.material);
            Shell_SkinnedMeshRenderer.material = mat;
            return mat;
        }

        /// <summary>
        /// Makes the same material copy as GetReadyToDecoration, without the collider. Afterwards
        /// the shell no longer uses the cached _shellMat until SetNormalMat or SetAlphaMat assigns
        /// a material again.
        /// </summary>
        public override Material GetShellMat()
        {
            var mat = new Material(Shell_SkinnedMeshRenderer.material);
            Shell_SkinnedMeshRenderer.material = mat;
            return mat;
        }
        
        /// <summary>
        /// Returns the GameObject name of the shell part found in InitFinder.
        /// </summary>
        public override string GetShellModleName()
        {
            return Shell.name;
        }

        /// <summary>
        /// Set by InitFinder; the private setters keep other classes from repointing them.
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

        protected DIYTruckShell05Widget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// 请不要直接调用
        /// </summary>
        protected override void InitFinder()
        {
            // Each part is looked up by its path under the model root inside this widget's
            // transform, and its SkinnedMeshRenderer is read right after. The paths must match the
            // prefab's hierarchy, or the GetComponent calls fail on a null object.
            base.InitFinder();
            CarModel = BaseView.FindObject("卡车_冰淇淋车_NOani_0", transform);
            CarModel_Animator = CarModel.GetComponent<Animator>();
            Shell = BaseView.FindObject("卡车_冰淇淋车_NOani_0/宝莎拉蒂-卡车-冰淇淋车-涂鸦", transform);
            Shell_SkinnedMeshRenderer = Shell.GetComponent<SkinnedMeshRenderer>();
            Glass = BaseView.FindObject("卡车_冰淇淋车_NOani_0/宝莎拉蒂-卡车-冰淇淋车-玻璃", transform);
            Glass_SkinnedMeshRenderer = Glass.GetComponent<SkinnedMeshRenderer>();
            Lamp = BaseView.FindObject("卡车_冰淇淋车_NOani_0/宝莎拉蒂-卡车-冰淇淋车-眼睛", transform);
            Lamp_SkinnedMeshRenderer = Lamp.GetComponent<SkinnedMeshRenderer>();
            Metal1 = BaseView.FindObject("卡车_冰淇淋车_NOani_0/宝莎拉蒂-卡车-冰淇淋车-轴承", transform);
            Metal1_SkinnedMeshRenderer = Metal1.GetComponent<SkinnedMeshRenderer>();
            Metal2 = BaseView.FindObject("卡车_冰淇淋车_NOani_0/宝莎拉蒂-卡车-冰淇淋车-金属", transform);
            Metal2_SkinnedMeshRenderer = Metal2.GetComponent<SkinnedMeshRenderer>();
        }
    }
}
