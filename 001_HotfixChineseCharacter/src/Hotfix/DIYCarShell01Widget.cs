/*
 * Wraps a car shell prefab with five skinned mesh parts (shell, glass, lamp and two metal parts)
 * and switches them between three material sets. The normal set is captured in Initialize. The
 * alpha set comes from the caller, and each part keeps its own main texture through a shared
 * property block. The unselected set is also passed in by the caller. Initialize reads the
 * references that InitFinder fills, so InitFinder must already have run or CarModel and the
 * renderers are null. BlinkShell and StopBlink drive one `_Alpha` value on all five parts through
 * that same property block.
 */
using DG.Tweening;
using UnityEngine;
using static XPI.Res;
using static XPI.Log;
using Object = UnityEngine.Object;

namespace Hotfix
{
	public class DIYCarShell01Widget : DIYShellBaseWidget
	{
		public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell01.prefab";

		public GameObject CarModel { get; private set; }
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
		protected override void Initialize()
		{
			// The base runs first and sets Model; this override then points carRootModel at
			// CarModel.
			base.Initialize();
			shellType = 0;
			carRootModel = CarModel.transform;
			// Reading `.material` gives each renderer its own instance, so these copies survive
			// later swaps to the alpha or unselected sets.
			_shellMat = Shell_SkinnedMeshRenderer.material;
			_glassMat = Glass_SkinnedMeshRenderer.material;
			_lampMat = Lamp_SkinnedMeshRenderer.material;
			// Only Metal1's material is kept; SetNormalMat later puts this one `_metalMat` on both
			// metal parts.
			_metalMat = Metal1_SkinnedMeshRenderer.material;
		}

		/// <summary>
		/// The alpha materials are stored only on the first call, detected by `_aGlassMat` still
		/// being null. Later calls ignore the arguments and just reapply the stored set.
		/// </summary>
		public override void InitAndSetAlphaMat(Material shellMat, Material glassMat, Material lampMat, Material metalMat, Material propDecalMat)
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
		/// Each part's `_MainTex` is copied from its normal material into the renderer's property
		/// block, so the shared alpha material still shows this car's textures. The block is read
		/// back before each write so that values already on the renderer, such as `_Alpha`, are
		/// kept. Both metal parts take `_metalMat`'s texture.
		/// </summary>
		public override void SetAlphaMat()
		{
			Shell_SkinnedMeshRenderer.material = _aShellMat;
			Glass_SkinnedMeshRenderer.material = _aGlassMat;
			Lamp_SkinnedMeshRenderer.material = _aLampMat;
			Metal1_SkinnedMeshRenderer.material = _aMetalMat;
			Metal2_SkinnedMeshRenderer.material = _aMetalMat;
			Texture tex = _shellMat.GetTexture("_MainTex");
			Shell_SkinnedMeshRenderer.GetPropertyBlock(_block);
			_block.SetTexture("_MainTex", tex);
			Shell_SkinnedMeshRenderer.SetPropertyBlock(_block);
			tex = _glassMat.GetTexture("_MainTex");
			Glass_SkinnedMeshRenderer.GetPropertyBlock(_block);
			_block.SetTexture("_MainTex", tex);
			Glass_SkinnedMeshRenderer.SetPropertyBlock(_block);
			tex = _lampMat.GetTexture("_MainTex");
			Lamp_SkinnedMeshRenderer.GetPropertyBlock(_block);
			_block.SetTexture("_MainTex", tex);
			Lamp_SkinnedMeshRenderer.SetPropertyBlock(_block);
			tex = _metalMat.GetTexture("_MainTex");
			Metal1_SkinnedMeshRenderer.GetPropertyBlock(_block);
			_block.SetTexture("_MainTex", tex);
			Metal1_SkinnedMeshRenderer.SetPropertyBlock(_block);
			Metal2_SkinnedMeshRenderer.GetPropertyBlock(_block);
			_block.SetTexture("_MainTex", tex);
			Metal2_SkinnedMeshRenderer.SetPropertyBlock(_block);
		}

		/// <summary>
		/// Metal1 is switched back on here because SetUnselectMat hides it. The lamp part is shown
		/// or hidden by isShowEye.
		/// </summary>
		public override void SetNormalMat(bool isShowEye = true)
		{
			Shell_SkinnedMeshRenderer.material = _shellMat;
			Glass_SkinnedMeshRenderer.material = _glassMat;
			Lamp_SkinnedMeshRenderer.material = _lampMat;
			Metal1_SkinnedMeshRenderer.material = _metalMat;
			Metal2_SkinnedMeshRenderer.material = _metalMat;
			Metal1.gameObject.SetActive(true);
			SetShowEye(isShowEye);
		}

		public override void SetUnselectMat(Material gm, Material mm, Material sm)
		{
			base.SetUnselectMat(gm, mm, sm);
			Shell_SkinnedMeshRenderer.material = sm;
			// The glass material `gm` is used for the lamp part as well.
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

		/// <summary>
		/// Any running tween is killed first so repeated calls don't stack loops. The getter always
		/// returns 1, so `_Alpha` goes from 1 to 0.4 in 0.5 s and, with infinite yoyo loops, swings
		/// back and forth until StopBlink kills it.
		/// </summary>
		public override void BlinkShell()
		{
			_blinkTween?.Kill();
			_blinkTween = DOTween.To(() => 1, (value) =>
			{
				SetAlphaValue(value);
			}, 0.4f, 0.5f).SetLoops(-1, LoopType.Yoyo);
		}

		/// <summary>
		/// Reading each block before writing keeps the `_MainTex` set by SetAlphaMat while only
		/// `_Alpha` changes.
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
			// Resets `_Alpha` to 1, the tween's start value, so no part is left partly faded.
			SetAlphaValue(1);
		}

		/// <summary>
		/// Every call adds another MeshCollider, built from the skinned renderer's shared
		/// (unskinned) mesh. The shell then gets a new copy of its material, which is returned so
		/// that painting changes only this shell.
		/// </summary>
		public override Material GetReadyToDecoration()
		{
			Shell.AddComponent<MeshCollider>().sharedMesh = Shell_SkinnedMeshRenderer.sharedMesh;
			Material mat = new Material(Shell_SkinnedMeshRenderer.material);
			Shell_SkinnedMeshRenderer.material = mat;
			return mat;
		}

		public override Material GetShellMat()
		{
			Material mat = new Material(Shell_SkinnedMeshRenderer.material);
			Shell_SkinnedMeshRenderer.material = mat;
			return mat;
		}

		public override string GetShellModleName()
		{
			return Shell.name;
		}

		protected DIYCarShell01Widget(Transform transform) : base(transform)
		{
		}

		/// <summary>
		/// All paths are relative to this widget's transform and start under the CarModel object;
		/// each part's SkinnedMeshRenderer is taken right after its lookup.
		/// </summary>
		protected override void InitFinder()
		{
			base.InitFinder();
			CarModel = BaseView.FindObject("小汽车_通用_NOani_0", transform);
			Shell = BaseView.FindObject("小汽车_通用_NOani_0/宝莎拉蒂-小汽车-通用-涂鸦", transform);
			Shell_SkinnedMeshRenderer = Shell.GetComponent<SkinnedMeshRenderer>();
			Glass = BaseView.FindObject("小汽车_通用_NOani_0/宝莎拉蒂-小汽车-通用-玻璃", transform);
			Glass_SkinnedMeshRenderer = Glass.GetComponent<SkinnedMeshRenderer>();
			Lamp = BaseView.FindObject("小汽车_通用_NOani_0/宝莎拉蒂-小汽车-通用-眼睛", transform);
			Lamp_SkinnedMeshRenderer = Lamp.GetComponent<SkinnedMeshRenderer>();
			Metal1 = BaseView.FindObject("小汽车_通用_NOani_0/宝莎拉蒂-小汽车-通用-轴承", transform);
			Metal1_SkinnedMeshRenderer = Metal1.GetComponent<SkinnedMeshRenderer>();
			Metal2 = BaseView.FindObject("小汽车_通用_NOani_0/宝莎拉蒂-小汽车-通用-金属", transform);
			Metal2_SkinnedMeshRenderer = Metal2.GetComponent<SkinnedMeshRenderer>();
		}
	}
}
