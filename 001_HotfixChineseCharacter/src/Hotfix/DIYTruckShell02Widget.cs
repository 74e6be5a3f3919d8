/*
 * Controls how one DIY truck shell prefab looks as its parts switch between normal, translucent
 * and unselected materials. InitFinder finds the car root and five skinned parts under the
 * widget's transform. Initialize then caches each part's starting material, and the material
 * overrides below swap whole materials on those parts. Translucent mode and blinking both write
 * per-renderer overrides into the one shared _block. InitFinder must have filled CarModel and the
 * renderers before Initialize reads them, and Initialize must run before SetAlphaMat reads the
 * cached materials.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix
{
	public class DIYTruckShell02Widget : DIYShellBaseWidget
	{
		public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell02.prefab";
	
		/// <summary>
		/// Each of these stays null until InitFinder assigns it.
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

		protected DIYTruckShell02Widget(Transform transform) : base(transform)
		{
		}

		protected override  void Initialize()
		{
			// CarModel and the renderers read below must already be set by InitFinder at this
			// point.
			base.Initialize();

			shellType = 1;
			carRootModel = CarModel.transform;
			// These cached materials are the set that SetNormalMat restores and that SetAlphaMat
			// copies textures from. Metal2 has no cache of its own and uses Metal1's.
			_shellMat = Shell_SkinnedMeshRenderer.material;
			_glassMat =  Glass_SkinnedMeshRenderer.material;
			_lampMat = Lamp_SkinnedMeshRenderer.material;
			_metalMat = Metal1_SkinnedMeshRenderer.material;
		}

		public override void InitAndSetAlphaMat(Material shellMat, Material glassMat, Material lampMat, Material metalMat, Material propDecalMat = null)
		{
			// _aGlassMat acts as the stored flag. Only a call made while it is null keeps the four
			// materials passed in. Later calls ignore their arguments and reapply the stored set,
			// and propDecalMat is not read by this shell.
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

			// Each part takes its alpha material, but that part's _MainTex is overridden with the
			// texture of its cached normal material, so the translucent look keeps the same paint.
			// The shared block is read back from each renderer before SetTexture, so that
			// renderer's other overrides, such as _Alpha, are carried along.
			var tex = _shellMat.GetTexture("_MainTex");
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

		public override void SetNormalMat(bool isShowEye = true)
		{
			Shell_SkinnedMeshRenderer.material = _shellMat;
			Glass_SkinnedMeshRenderer.material = _glassMat;
			Lamp_SkinnedMeshRenderer.material = _lampMat;
			Metal1_SkinnedMeshRenderer.material = _metalMat;
			Metal2_SkinnedMeshRenderer.material = _metalMat;
			// Metal1 is shown again because SetUnselectMat hides it.
			Metal1.gameObject.SetActive(true);
			SetShowEye(isShowEye);
		}

		public override void SetUnselectMat(Material gm, Material mm, Material sm)
		{
			// After the base handling, glass and lamp both get gm, both metal parts get mm and the
			// shell gets sm. Metal1 is hidden and the lamp is forced visible.
			base.SetUnselectMat(gm, mm, sm);
			Shell_SkinnedMeshRenderer.material = sm;
			Glass_SkinnedMeshRenderer.material = gm;
			Lamp_SkinnedMeshRenderer.material = gm;
			Metal1_SkinnedMeshRenderer.material = mm;
			Metal2_SkinnedMeshRenderer.material = mm;
			Metal1.gameObject.SetActive(false);
			SetShowEye(true);
		}

		public override void SetShowEye(bool isShow)
		{
			Lamp.gameObject.SetActive(isShow);
		}

		public override void BlinkShell()
		{
			// The previous tween is killed so that two tweens never write _Alpha at once. The
			// getter always returns 1, so each pass runs 1 to 0.4 in 0.5 s, and Yoyo with -1 loops
			// repeats 1, 0.4, 1 once a second until it is killed.
			_blinkTween?.Kill();
			_blinkTween = DOTween.To(() => 1f, value => { SetAlphaValue(value); }, 0.4f, 0.5f);
			_blinkTween.SetLoops(-1, LoopType.Yoyo);
		}

		/// <summary>
		/// 设置透明度值
		/// </summary>
		void SetAlphaValue(float value)
		{
			// Each renderer's block is read before _Alpha is set, which keeps the _MainTex
			// override placed by SetAlphaMat.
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
			// Alpha goes back to 1 so the parts do not stay at a mid-tween value such as 0.7.
			SetAlphaValue(1);
		}

		public override Material GetReadyToDecoration()
		{
			// The collider uses the skinned mesh asset. The returned copy is of whatever shell
			// material is assigned right now, and SetNormalMat later restores the material cached
			// in Initialize, not this copy.
			Shell.AddComponent<MeshCollider>().sharedMesh = Shell_SkinnedMeshRenderer.sharedMesh;
			Material newMat = new Material(Shell_SkinnedMeshRenderer.material);
			Shell_SkinnedMeshRenderer.material = newMat;
			return newMat;
		}

		public override Material GetShellMat()
		{
			// Each call assigns and returns a new copy of the shell's current material, without
			// adding a collider.
			Material newMat = new Material(Shell_SkinnedMeshRenderer.material);
			Shell_SkinnedMeshRenderer.material = newMat;
			return newMat;
		}

		public override string GetShellModleName()
		{
			return Shell.name;
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			CarModel = BaseView.FindObject("卡车_转播车_NOani_0", transform);
			CarModel_Animator = CarModel.GetComponent<Animator>();
			Shell = BaseView.FindObject("卡车_转播车_NOani_0/宝莎拉蒂-卡车-转播车-涂鸦", transform);
			Shell_SkinnedMeshRenderer = Shell.GetComponent<SkinnedMeshRenderer>();
			Glass = BaseView.FindObject("卡车_转播车_NOani_0/宝莎拉蒂-卡车-转播车-玻璃", transform);
			Glass_SkinnedMeshRenderer = Glass.GetComponent<SkinnedMeshRenderer>();
			Lamp = BaseView.FindObject("卡车_转播车_NOani_0/宝莎拉蒂-卡车-转播车-眼睛", transform);
			Lamp_SkinnedMeshRenderer = Lamp.GetComponent<SkinnedMeshRenderer>();
			Metal1 = BaseView.FindObject("卡车_转播车_NOani_0/宝莎拉蒂-卡车-转播车-轴承", transform);
			Metal1_SkinnedMeshRenderer = Metal1.GetComponent<SkinnedMeshRenderer>();
			Metal2 = BaseView.FindObject("卡车_转播车_NOani_0/宝莎拉蒂-卡车-转播车-金属", transform);
			Metal2_SkinnedMeshRenderer = Metal2.GetComponent<SkinnedMeshRenderer>();
		}
	}
}
