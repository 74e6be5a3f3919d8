/*
 * Binds the five skinned-mesh parts of a car-shell model and switches them between three material
 * sets: their own materials, caller-supplied alpha materials and an unselected set. InitFinder
 * looks up the model root and each part by path under the widget transform. Initialize reads those
 * references, so it depends on InitFinder having run, and it records the renderers' own material
 * instances as the normal set. InitAndSetAlphaMat caches the alpha set and applies it, copying
 * each normal texture across through the shared property block; SetNormalMat restores the normal
 * set. BlinkShell and StopBlink animate an _Alpha override on every part, and GetReadyToDecoration
 * and GetShellMat give the shell a private material copy to edit.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix
{

    public class DIYCarShell02Widget : DIYShellBaseWidget
    {

        /// <summary>
        /// Prefab path associated with this widget; the lookups in InitFinder assume that prefab's
        /// hierarchy below transform.
        /// </summary>
        public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell02.prefab";

        public GameObject CarModel { get; private set; }
        public Animator CarModel_Animator { get; private set; }


        public GameObject Shell { get; private set; }
        public SkinnedMeshRenderer Shell_SkinnedMeshRenderer { get; private set; }


        public GameObject Glass { get; private set; }
        public SkinnedMeshRenderer Glass_SkinnedMeshRenderer { get; private set; }


        public GameObject Lamp { get; private set; }
        public SkinnedMeshRenderer Lamp_SkinnedMeshRenderer { get; private set; }


        /// <summary>
        /// Metal1 and Metal2 are two renderers that receive the same metal material in every state
        /// set in this class.
        /// </summary>
        public GameObject Metal1 { get; private set; }
        public SkinnedMeshRenderer Metal1_SkinnedMeshRenderer { get; private set; }


        public GameObject Metal2 { get; private set; }
        public SkinnedMeshRenderer Metal2_SkinnedMeshRenderer { get; private set; }


        protected DIYCarShell02Widget(Transform transform) : base(transform)
        {

        }

        /// <summary>
        /// Each part is found by a path through the model root, and each GetComponent call assumes
        /// the part carries a SkinnedMeshRenderer.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();

            CarModel = BaseView.FindObject("小汽车_警车_NOani_0", transform);
            CarModel_Animator = CarModel.GetComponent<Animator>();

            Shell = BaseView.FindObject("小汽车_警车_NOani_0/宝莎拉蒂-小汽车-警车-涂鸦", transform);
            Shell_SkinnedMeshRenderer = Shell.GetComponent<SkinnedMeshRenderer>();


            Glass = BaseView.FindObject("小汽车_警车_NOani_0/宝莎拉蒂-小汽车-警车-玻璃", transform);
            Glass_SkinnedMeshRenderer = Glass.GetComponent<SkinnedMeshRenderer>();


            Lamp = BaseView.FindObject("小汽车_警车_NOani_0/宝莎拉蒂-小汽车-警车-眼睛", transform);
            Lamp_SkinnedMeshRenderer = Lamp.GetComponent<SkinnedMeshRenderer>();


            Metal1 = BaseView.FindObject("小汽车_警车_NOani_0/宝莎拉蒂-小汽车-警车-轴承", transform);
            Metal1_SkinnedMeshRenderer = Metal1.GetComponent<SkinnedMeshRenderer>();


            Metal2 = BaseView.FindObject("小汽车_警车_NOani_0/宝莎拉蒂-小汽车-警车-金属", transform);
            Metal2_SkinnedMeshRenderer = Metal2.GetComponent<SkinnedMeshRenderer>();
        }


        /// <summary>
        /// Reading .material gives each renderer its own material instance. Those instances become
        /// the normal set that SetNormalMat restores and that SetAlphaMat takes textures from.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            shellType = 1;
            carRootModel = CarModel.transform;

            _shellMat = Shell_SkinnedMeshRenderer.material;
            _glassMat = Glass_SkinnedMeshRenderer.material;
            _lampMat = Lamp_SkinnedMeshRenderer.material;
            // Only Metal1's material is stored, and SetNormalMat puts this same material on Metal2
            // as well.
            _metalMat = Metal1_SkinnedMeshRenderer.material;
        }

        /// <summary>
        /// The alpha set is stored only while _aGlassMat is still null, so the first call with a
        /// non-null glass material fixes the set and later arguments are ignored. A first call that
        /// passes a null glass material is overwritten by the next call. The alpha set is applied
        /// in every case.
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
        /// Expects the _a fields to have been filled by InitAndSetAlphaMat. Per-renderer blocks
        /// carry each part's normal _MainTex, so the alpha materials draw with the textures of the
        /// materials they replace.
        /// </summary>
        public override void SetAlphaMat()
        {
            Shell_SkinnedMeshRenderer.material = _aShellMat;
            Glass_SkinnedMeshRenderer.material = _aGlassMat;
            Lamp_SkinnedMeshRenderer.material = _aLampMat;

            Metal1_SkinnedMeshRenderer.material = _aMetalMat;
            Metal2_SkinnedMeshRenderer.material = _aMetalMat;

            Texture texture = _shellMat.GetTexture("_MainTex");
            // Reloading this renderer's current overrides into the shared _block keeps an _Alpha
            // value already set here, and stops the previous renderer's values from carrying over.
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

            // Metal1 and Metal2 both take their texture from _metalMat.
            texture = _metalMat.GetTexture("_MainTex");
            Metal1_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", texture);
            Metal1_SkinnedMeshRenderer.SetPropertyBlock(_block);

            Metal2_SkinnedMeshRenderer.GetPropertyBlock(_block);
            _block.SetTexture("_MainTex", texture);
            Metal2_SkinnedMeshRenderer.SetPropertyBlock(_block);
        }

        /// <summary>
        /// Only the materials are swapped back; the _MainTex and _Alpha overrides already in the
        /// renderers' property blocks stay in place.
        /// </summary>
        public override void SetNormalMat(bool isShowEye = true)
        {
            Shell_SkinnedMeshRenderer.material = _shellMat;
            Glass_SkinnedMeshRenderer.material = _glassMat;
            Lamp_SkinnedMeshRenderer.material = _lampMat;

            Metal1_SkinnedMeshRenderer.material = _metalMat;
            Metal2_SkinnedMeshRenderer.material = _metalMat;

            // Shows Metal1 again, which SetUnselectMat hides.
            Metal1.gameObject.SetActive(true);

            SetShowEye(isShowEye);
        }

        /// <summary>
        /// Puts sm on the shell, gm on both glass and lamp, and mm on both metal parts, then hides
        /// Metal1. SetNormalMat reverses both the materials and the hiding.
        /// </summary>
        public override void SetUnselectMat(Material gm, Material mm, Material sm)
        {
            base.SetUnselectMat(gm, mm, sm);
            Shell_SkinnedMeshRenderer.material = sm;
            Glass_SkinnedMeshRenderer.material = gm;
            Lamp_SkinnedMeshRenderer.material = gm;

            Metal1_SkinnedMeshRenderer.material = mm;
            Metal2_SkinnedMeshRenderer.material = mm;

            Metal1.gameObject.SetActive(false);
        }

        public override void SetShowEye(bool isShow)
        {
            Lamp.gameObject.SetActive(isShow);
        }


        public override void BlinkShell()
        {
            // Kills any running blink first, so that two tweens never write _Alpha at the same
            // time.
            _blinkTween?.Kill();
            // The getter always returns 1, so every blink starts fully opaque. _Alpha goes from 1
            // to 0.4 over 0.5 s, then the Yoyo loop returns it to 1 over the next 0.5 s, giving a
            // 1 s pulse that repeats without end (-1 loops).
            _blinkTween = DOTween.To(
                () => { return 1f; },
                value => { SetAlphaValue(value); },
                0.4f, 0.5f);
            _blinkTween.SetLoops(-1, LoopType.Yoyo);
        }

        /// <summary>
        /// Writes one _Alpha value to all five renderers through the shared block, reloading each
        /// renderer's block first so that its _MainTex override is kept.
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

            // A killed tween leaves its last value in place, for example 0.7, so alpha is forced
            // back to 1.
            SetAlphaValue(1f);
        }


        /// <summary>
        /// The collider uses the skinned renderer's shared mesh, which is the unposed mesh rather
        /// than the current animated pose. The shell then gets a fresh copy of its current
        /// material, which is returned so that edits to it change only this shell.
        /// </summary>
        public override Material GetReadyToDecoration()
        {

            Shell.AddComponent<MeshCollider>().sharedMesh = Shell_SkinnedMeshRenderer.sharedMesh;
            Material mom = new Material(Shell_SkinnedMeshRenderer.material);
            Shell_SkinnedMeshRenderer.material = mom;
            return mom;
        }

        /// <summary>
        /// Each call creates and assigns a new copy, so an earlier returned copy is no longer on
        /// the renderer.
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
