/*
 * Finds the car's parts under this widget's transform, keeps a normal and an alpha set of
 * materials for them, and swaps, textures and blinks them. InitFinder caches the parts and their
 * SkinnedMeshRenderers. Initialize captures their starting materials as the normal set.
 * InitAndSetAlphaMat stores the alpha set and swaps it in, copying textures from the normal set
 * through the shared block _block, which BlinkShell also uses for _Alpha. Here the decal renderer
 * takes a single material, set through .material and a renderer-wide block.
 */
namespace Hotfix
{
	using UnityEngine;
	using UnityEngine.UI;
	using DG.Tweening;

	/// <summary>
	/// 组件：小汽车涂鸦外壳
	/// </summary>
	public class DIYCarShell08Widget : DIYShellBaseWidget
	{
		public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell08.prefab";
		

		#region Model properties

		public GameObject CarModel { get; private set; }

		public Animator CarModel_Animator { get; private set; }

		public GameObject Shell { get; private set; }

		public SkinnedMeshRenderer Shell_SkinnedMeshRenderer { get; private set; }

		public GameObject Glass { get; private set; }

		public SkinnedMeshRenderer Glass_SkinnedMeshRenderer { get; private set; }

		public GameObject Lamp { get; private set; }

		public SkinnedMeshRenderer Lamp_SkinnedMeshRenderer { get; private set; }

		/// <summary>
		/// Metal1 and Metal2 share one metal material; only Metal1's is captured, and both receive
		/// it in every swap.
		/// </summary>
		public GameObject Metal1 { get; private set; }

		public SkinnedMeshRenderer Metal1_SkinnedMeshRenderer { get; private set; }

		public GameObject PropDecal { get; private set; }

		public SkinnedMeshRenderer PropDecal_SkinnedMeshRenderer { get; private set; }
		
		public GameObject Metal2 { get; private set; }

		public SkinnedMeshRenderer Metal2_SkinnedMeshRenderer { get; private set; }

		#endregion

		protected DIYCarShell08Widget(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			CarModel = BaseView.FindObject("小汽车_雪糕车_NOani_0", transform);
			CarModel_Animator = CarModel.GetComponent<Animator>();
			Shell = BaseView.FindObject("小汽车_雪糕车_NOani_0/宝莎拉蒂-小汽车-雪糕-涂鸦", transform);
			Shell_SkinnedMeshRenderer = Shell.GetComponent<SkinnedMeshRenderer>();
			Glass = BaseView.FindObject("小汽车_雪糕车_NOani_0/宝莎拉蒂-小汽车-雪糕-玻璃", transform);
			Glass_SkinnedMeshRenderer = Glass.GetComponent<SkinnedMeshRenderer>();
			Lamp = BaseView.FindObject("小汽车_雪糕车_NOani_0/宝莎拉蒂-小汽车-雪糕-眼睛", transform);
			Lamp_SkinnedMeshRenderer = Lamp.GetComponent<SkinnedMeshRenderer>();
			Metal1 = BaseView.FindObject("小汽车_雪糕车_NOani_0/宝莎拉蒂-小汽车-雪糕-轴承", transform);
			Metal1_SkinnedMeshRenderer = Metal1.GetComponent<SkinnedMeshRenderer>();
			Metal2 = BaseView.FindObject("小汽车_雪糕车_NOani_0/宝莎拉蒂-小汽车-雪糕-金属", transform);
			Metal2_SkinnedMeshRenderer = Metal2.GetComponent<SkinnedMeshRenderer>();
			PropDecal = BaseView.FindObject("小汽车_雪糕车_NOani_0/宝莎拉蒂-小汽车-雪糕-道具", transform);
			PropDecal_SkinnedMeshRenderer = PropDecal.GetComponent<SkinnedMeshRenderer>();
		}

		/// <summary>
		/// Reads the renderers cached by InitFinder, so that must run first; shellType is 7 here.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			shellType = 7;
			carRootModel = CarModel.transform;
			// Reading .material makes a per-renderer instance; these instances are what
			// SetNormalMat restores and where SetAlphaMat takes its textures.
			_shellMat = Shell_SkinnedMeshRenderer.material;
			_glassMat = Glass_SkinnedMeshRenderer.material;
			_lampMat = Lamp_SkinnedMeshRenderer.material;
			_metalMat = Metal1_SkinnedMeshRenderer.material;
			_propDecalMat = PropDecal_SkinnedMeshRenderer.material;
			SetShowEye(false);
		}
		/// <summary>
		/// 初始化和设置asset中的原始材质
		/// </summary>
		public override void InitAndSetAlphaMat(Material shellMat, Material glassMat, Material lampMat, Material metalMat, Material propDecalMat=null)
		{
			// Only the first call with _aGlassMat still null keeps its arguments. Later calls
			// ignore them and reapply the stored set, unless the stored glass material was null.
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
		/// 设置asset中的原始材质
		/// </summary>
		public override void SetAlphaMat()
		{
			Shell_SkinnedMeshRenderer.material = _aShellMat;
			Glass_SkinnedMeshRenderer.material = _aGlassMat;
			Lamp_SkinnedMeshRenderer.material = _aLampMat;
			Metal1_SkinnedMeshRenderer.material = _aMetalMat;
			Metal2_SkinnedMeshRenderer.material = _aMetalMat;
			// The decal renderer is treated as one slot here, so a plain .material assignment is
			// enough.
			PropDecal_SkinnedMeshRenderer.material = _aPropDecalMat;
			var texture = _shellMat.GetTexture("_MainTex");
			// GetPropertyBlock refills the shared _block with this renderer's existing overrides,
			// such as _Alpha, so only _MainTex changes and no other renderer's values leak in.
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
			
			// The metal texture is read once and used for both metal parts.
			texture = _metalMat.GetTexture("_MainTex");
			Metal1_SkinnedMeshRenderer.GetPropertyBlock(_block);
			_block.SetTexture("_MainTex", texture);
			Metal1_SkinnedMeshRenderer.SetPropertyBlock(_block);
			
			Metal2_SkinnedMeshRenderer.GetPropertyBlock(_block);
			_block.SetTexture("_MainTex", texture);
			Metal2_SkinnedMeshRenderer.SetPropertyBlock(_block);

			texture = _propDecalMat.GetTexture("_MainTex");
			PropDecal_SkinnedMeshRenderer.GetPropertyBlock(_block);
			_block.SetTexture("_MainTex", texture);
			PropDecal_SkinnedMeshRenderer.SetPropertyBlock(_block);
		}
		/// <summary>
		/// 设置为原来的材质
		/// </summary>
		public override void SetNormalMat(bool isShowEye = true)
		{
			// Puts the captured normal materials back; the property blocks set by SetAlphaMat are
			// left as they are.
			Shell_SkinnedMeshRenderer.material = _shellMat;
			Glass_SkinnedMeshRenderer.material = _glassMat;
			Lamp_SkinnedMeshRenderer.material = _lampMat;
			Metal1_SkinnedMeshRenderer.material = _metalMat;
			Metal2_SkinnedMeshRenderer.material = _metalMat;
			PropDecal_SkinnedMeshRenderer.material = _propDecalMat;
			SetShowEye(isShowEye);
		}
		/// <summary>
		///  设置小眼睛是否显示
		/// </summary>
		public override void SetShowEye(bool isShow)
		{
			Lamp.gameObject.SetActive(isShow);
		}

		/// <summary>
		/// 闪烁外壳
		/// </summary>
		public override void BlinkShell()
		{
			_blinkTween?.Kill();
			// The getter returns a constant 1, so the tween runs 1 → 0.4 over 0.5 s. With infinite
			// yoyo loops it pulses 1 → 0.4 → 1 every second, calling SetAlphaValue on each update.
			_blinkTween = DOTween.To(() => {
				return 1f;
			}, (float value) => {
				SetAlphaValue(value);
			}, 0.4f, 0.5f);
			_blinkTween.SetLoops(-1, LoopType.Yoyo);
		}
		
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
			
			// Uses the same renderer-wide block that SetAlphaMat filled, so the decal keeps its
			// _MainTex while _Alpha changes.
			PropDecal_SkinnedMeshRenderer.GetPropertyBlock(_block);
			_block.SetFloat("_Alpha", value);
			PropDecal_SkinnedMeshRenderer.SetPropertyBlock(_block);
		}
		/// <summary>
		/// 停止闪烁
		/// </summary>
		public override void StopBlink()
		{
			// The killed tween leaves alpha mid-pulse, so it is reset to the opaque value 1.
			_blinkTween?.Kill();
			SetAlphaValue(1f);
		}
		/// <summary>
		/// 设置外壳为涂鸦材质
		/// </summary>
		public override Material GetReadyToDecoration()
		{
			// The collider uses the renderer's shared mesh. The shell then gets a fresh copy of
			// its current material, which is returned so the caller's edits show on it while
			// _shellMat stays as captured.
			Shell.AddComponent<MeshCollider>().sharedMesh = Shell_SkinnedMeshRenderer.sharedMesh;
			Material tempMat = new Material(Shell_SkinnedMeshRenderer.material);
			Shell_SkinnedMeshRenderer.material = tempMat;
			return tempMat;
		}

		public override Material GetShellMat()
		{
			// Same material copy as GetReadyToDecoration, but no collider is added.
			Material tempMat = new Material(Shell_SkinnedMeshRenderer.material);
			Shell_SkinnedMeshRenderer.material = tempMat;
			return tempMat;
		}
		public override string GetShellModleName()
		{
			return Shell.name;
		}
	}
}
