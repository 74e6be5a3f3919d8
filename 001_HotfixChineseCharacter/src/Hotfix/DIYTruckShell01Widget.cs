/*
 * Controls one truck shell model made of five skinned parts: shell, glass, lamp and two metal
 * meshes. InitFinder finds them, and Initialize then caches their original materials, so it needs
 * InitFinder to have run first. The model switches between three material sets: normal,
 * transparent and unselected. The transparent set is passed in once and keeps each part's original
 * texture through a shared property block. Blinking writes "_Alpha" into that same block. The
 * decoration methods give the shell its own material copy to edit.
 */
using UnityEngine;
using DG.Tweening;
namespace Hotfix.VehicleWorld
{
	public class DIYTruckShell01Widget : DIYShellBaseWidget
	{
		#region MyRegion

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
		#endregion
		public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diytruckshell01.prefab";
		protected DIYTruckShell01Widget(Transform transform) : base(transform)
		{

		}
		protected override void Initialize()
		{
			base.Initialize();
			// This class always reports shell type 0; carRootModel points the base at the animated
			// root.
			shellType = 0;
			carRootModel = CarModel.transform;
			_shellMat = Shell_SkinnedMeshRenderer.material;
			_glassMat = Glass_SkinnedMeshRenderer.material;
			_lampMat = Lamp_SkinnedMeshRenderer.material;
			// Metal2 has no cached material of its own: both metal parts are restored with
			// Metal1's original.
			_metalMat = Metal1_SkinnedMeshRenderer.material;
		}
		protected override void InitFinder()
		{
			base.InitFinder();
			CarModel = BaseView.FindObject("卡车_消防车_NOani_0", transform);
			CarModel_Animator = CarModel.GetComponent<Animator>();
			Shell = BaseView.FindObject("卡车_消防车_NOani_0/宝莎拉蒂-卡车-消防车-涂鸦", transform);
			Shell_SkinnedMeshRenderer = Shell.GetComponent<SkinnedMeshRenderer>();
			Glass = BaseView.FindObject("卡车_消防车_NOani_0/宝莎拉蒂-卡车-消防车-玻璃", transform);
			Glass_SkinnedMeshRenderer = Glass.GetComponent<SkinnedMeshRenderer>();
			Lamp = BaseView.FindObject("卡车_消防车_NOani_0/宝莎拉蒂-卡车-消防车-眼睛",transform);
			Lamp_SkinnedMeshRenderer = Lamp.GetComponent<SkinnedMeshRenderer>();
			Metal1 = BaseView.FindObject("卡车_消防车_NOani_0/宝莎拉蒂-卡车-消防车-轴承",transform);
			Metal1_SkinnedMeshRenderer = Metal1.GetComponent<SkinnedMeshRenderer>();
			Metal2 = BaseView.FindObject("卡车_消防车_NOani_0/宝莎拉蒂-卡车-消防车-金属",transform);
			Metal2_SkinnedMeshRenderer = Metal2.GetComponent<SkinnedMeshRenderer>();
			
		}
		/// <summary>
		/// 初始化透明材质并且替换
		/// </summary>
		/// <param name="shellMat"></param>
		/// <param name="glassMat"></param>
		/// <param name="lampMat"></param>
		/// <param name="metalMat"></param>
		public override void InitAndSetAlphaMat(Material shellMat, Material glassMat, Material lampMat, Material metalMat,Material propDecalMat = null)
		{
			// The transparent materials are stored only once; later calls ignore their arguments
			// and reapply the stored set.
			if (null == _aGlassMat)
			{
				_aShellMat = shellMat;
				_aGlassMat = glassMat;
				_aLampMat = lampMat;
				_aMetalMat = metalMat;
			}
			SetAlphaMat();
		}
		/// <summary>
		/// 用缓存好的透明材质替换
		/// </summary>
		public override void SetAlphaMat()
		{
			Shell_SkinnedMeshRenderer.material = _aShellMat;
			Glass_SkinnedMeshRenderer.material = _aGlassMat;
			Lamp_SkinnedMeshRenderer.material = _aLampMat;
			Metal1_SkinnedMeshRenderer.material = _aMetalMat;
			Metal2_SkinnedMeshRenderer.material = _aMetalMat;
			// The transparent materials take each part's original _MainTex through the property
			// block, so the part keeps its look while it becomes see-through.
			var t = _shellMat.GetTexture("_MainTex");
			// The block is reloaded from each renderer before the change, so that renderer's
			// existing values, such as _Alpha, are kept and none carry over from the previous
			// renderer.
			Shell_SkinnedMeshRenderer.GetPropertyBlock(_block);
			_block.SetTexture("_MainTex", t);
			Shell_SkinnedMeshRenderer.SetPropertyBlock(_block);
			
			t = _glassMat.GetTexture("_MainTex");
			Glass_SkinnedMeshRenderer.GetPropertyBlock(_block);
			_block.SetTexture("_MainTex", t);
			Glass_SkinnedMeshRenderer.SetPropertyBlock(_block);
			
			t = _lampMat.GetTexture("_MainTex");
			Lamp_SkinnedMeshRenderer.GetPropertyBlock(_block);
			_block.SetTexture("_MainTex", t);
			Lamp_SkinnedMeshRenderer.SetPropertyBlock(_block);
			
			// The texture is read once from the shared metal material and written to both metal
			// renderers.
			t = _metalMat.GetTexture("_MainTex");
			Metal1_SkinnedMeshRenderer.GetPropertyBlock(_block);
			_block.SetTexture("_MainTex", t);
			Metal1_SkinnedMeshRenderer.SetPropertyBlock(_block);
			Metal2_SkinnedMeshRenderer.GetPropertyBlock(_block);
			_block.SetTexture("_MainTex", t);
			Metal2_SkinnedMeshRenderer.SetPropertyBlock(_block);
			
		}
		/// <summary>
		/// 设置正常材质
		/// </summary>
		public override void SetNormalMat(bool isShowEye = true)
		{
			Shell_SkinnedMeshRenderer.material = _shellMat;
			Glass_SkinnedMeshRenderer.material = _glassMat;
			Lamp_SkinnedMeshRenderer.material = _lampMat; 
			Metal1_SkinnedMeshRenderer.material = _metalMat;
			Metal2_SkinnedMeshRenderer.material = _metalMat;
			// Undoes the hiding that SetUnselectMat applies to Metal1.
			Metal1.gameObject.SetActive(true);
			SetShowEye(isShowEye);
		}
		/// <summary>
		/// 设置未选中的材质
		/// </summary>
		/// <param name="gm"></param>
		/// <param name="mm"></param>
		/// <param name="sm"></param>
		public override void SetUnselectMat(Material gm, Material mm, Material sm)
		{
			base.SetUnselectMat(gm, mm, sm);
			Shell_SkinnedMeshRenderer.material = sm;
			Glass_SkinnedMeshRenderer.material = gm;
			// The lamp uses the same material as the glass in this state.
			Lamp_SkinnedMeshRenderer.material = gm;
			Metal1_SkinnedMeshRenderer.material = mm;
			Metal2_SkinnedMeshRenderer.material = mm;
			Metal1.gameObject.SetActive(false);
		}
		#region 车眼睛显示隐藏
		public override void SetShowEye(bool isShow)
		{
			Lamp.gameObject.SetActive(isShow);
		}
		#endregion

		#region 闪烁/淡入淡出动画
		public override void BlinkShell()
		{
			_blinkTween?.Kill();
			// The getter always returns 1, so each start runs 1 → 0.4 over 0.5 s, yoyo, endless;
			// killing first stops two tweens writing alpha at once.
			_blinkTween = DOTween.To(() => 1f, value =>
			{
				SetAlphaValue(value);
			}, 0.4f, 0.5f);
			_blinkTween.SetLoops(-1, LoopType.Yoyo);
		}
		/// <summary>
		/// 设置透明度
		/// </summary>
		/// <param name="value"></param>
		private void SetAlphaValue(float value)
		{
			// Alpha goes through property blocks instead of the materials, so the change is per
			// renderer and leaves the material objects untouched.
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
			// Resetting to 1 leaves the parts fully opaque wherever the blink was stopped.
			SetAlphaValue(1f);
		}

		#endregion
		#region 给贴图贴花准备
		public override Material GetReadyToDecoration()
		{
			// The collider uses the skinned renderer's sharedMesh, giving decoration hits a
			// surface on the shell.
			Shell.AddComponent<MeshCollider>().sharedMesh = Shell_SkinnedMeshRenderer.sharedMesh;
			// Assigning a new copy means later edits by the caller touch only this shell's
			// material, which is also the one returned.
			var material = new Material(Shell_SkinnedMeshRenderer.material);
			Shell_SkinnedMeshRenderer.material = material;
			return material;
		}
		
		public override Material GetShellMat()
		{
			// Same per-shell material copy as GetReadyToDecoration, without adding a collider.
			var material = new Material(Shell_SkinnedMeshRenderer.material);
			Shell_SkinnedMeshRenderer.material = material;
			return material;
		}

		public override string GetShellModleName()
		{
			return Shell.name;
		}

		#endregion
	}
}
