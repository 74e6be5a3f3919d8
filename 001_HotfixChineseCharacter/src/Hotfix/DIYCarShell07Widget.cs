/*
 * Finds the car's parts under this widget's transform, keeps two sets of materials for them, and
 * swaps, textures and blinks them. InitFinder caches each part's GameObject and
 * SkinnedMeshRenderer. Initialize then captures the normal materials those renderers start with.
 * InitAndSetAlphaMat stores a second, alpha set and swaps it in, copying each normal material's
 * _MainTex onto the renderers through the shared property block _block. BlinkShell and StopBlink
 * drive an _Alpha value through that same block, and SetNormalMat puts the normal set back.
 */
namespace Hotfix
{
	using UnityEngine;
	using UnityEngine.UI;
	using DG.Tweening;

	/// <summary>
	/// 组件：小汽车涂鸦外壳
	/// </summary>
	public class DIYCarShell07Widget : DIYShellBaseWidget
	{
		public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/shell/diycarshell07.prefab";
		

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
		/// Metal1 and Metal2 share one metal material: only Metal1's is captured, and both get the
		/// same material and texture in every swap.
		/// </summary>
		public GameObject Metal1 { get; private set; }

		public SkinnedMeshRenderer Metal1_SkinnedMeshRenderer { get; private set; }

		public GameObject PropDecal { get; private set; }

		public SkinnedMeshRenderer PropDecal_SkinnedMeshRenderer { get; private set; }
		
		public GameObject Metal2 { get; private set; }

		public SkinnedMeshRenderer Metal2_SkinnedMeshRenderer { get; private set; }

		#endregion

		protected DIYCarShell07Widget(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			CarModel = BaseView.FindObject("小汽车_长颈鹿车_NOani_0", transform);
			CarModel_Animator = CarModel.GetComponent<Animator>();
			Shell = BaseView.FindObject("小汽车_长颈鹿车_NOani_0/宝莎拉蒂-小汽车-长颈鹿-涂鸦", transform);
			Shell_SkinnedMeshRenderer = Shell.GetComponent<SkinnedMeshRenderer>();
			Glass = BaseView.FindObject("小汽车_长颈鹿车_NOani_0/宝莎拉蒂-小汽车-长颈鹿-玻璃", transform);
			Glass_SkinnedMeshRenderer = Glass.GetComponent<SkinnedMeshRenderer>();
			Lamp = BaseView.FindObject("小汽车_长颈鹿车_NOani_0/宝莎拉蒂-小汽车-长颈鹿-眼睛", transform);
			Lamp_SkinnedMeshRenderer = Lamp.GetComponent<SkinnedMeshRenderer>();
			Metal1 = BaseView.FindObject("小汽车_长颈鹿车_NOani_0/宝莎拉蒂-小汽车-长颈鹿-轴承", transform);
			Metal1_SkinnedMeshRenderer = Metal1.GetComponent<SkinnedMeshRenderer>();
			Metal2 = BaseView.FindObject("小汽车_长颈鹿车_NOani_0/宝莎拉蒂-小汽车-长颈鹿-金属", transform);
			Metal2_SkinnedMeshRenderer = Metal2.GetComponent<SkinnedMeshRenderer>();
			PropDecal = BaseView.FindObject("小汽车_长颈鹿车_NOani_0/宝莎拉蒂-小汽车-长颈鹿-道具", transform);
			PropDecal_SkinnedMeshRenderer = PropDecal.GetComponent<SkinnedMeshRenderer>();
		}

		/// <summary>
		/// Needs InitFinder to have run first, since it reads the cached renderers; shellType is 6
		/// here.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			shellType = 6;
			carRootModel = CarModel.transform;
			// Reading .material gives each renderer its own instance; these become the set
			// SetNormalMat restores and the texture source SetAlphaMat reads.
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
			// _aGlassMat doubles as the "already stored" flag: only the first call keeps its
			// arguments, and later calls just reapply the stored set. If the first glass material
			// was null, the next call stores again.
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
			// The alpha materials get their part textures from the normal set through the property
			// blocks below.
			Shell_SkinnedMeshRenderer.material = _aShellMat;
			Glass_SkinnedMeshRenderer.material = _aGlassMat;
			Lamp_SkinnedMeshRenderer.material = _aLampMat;
			Metal1_SkinnedMeshRenderer.material = _aMetalMat;
			Metal2_SkinnedMeshRenderer.material = _aMetalMat;
			// materials returns a copy of the array, so the slots are edited and the array
			// assigned back. Slot 0 takes the decal and slot 1 the metal, so the renderer needs at
			// least two slots.
			var propDecalMats = PropDecal_SkinnedMeshRenderer.materials;
			propDecalMats[0] = _aPropDecalMat;
			propDecalMats[1] = _aMetalMat;
			PropDecal_SkinnedMeshRenderer.materials = propDecalMats;
			
			var texture = _shellMat.GetTexture("_MainTex");
			// _block is shared, so GetPropertyBlock refills it with this renderer's own overrides,
			// such as _Alpha, before _MainTex is set; otherwise another renderer's values would
			// carry over.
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
			
			// This metal texture is reused for Metal2 and for slot 1 of the decal renderer.
			texture = _metalMat.GetTexture("_MainTex");
			Metal1_SkinnedMeshRenderer.GetPropertyBlock(_block);
			_block.SetTexture("_MainTex", texture);
			Metal1_SkinnedMeshRenderer.SetPropertyBlock(_block);
			
			Metal2_SkinnedMeshRenderer.GetPropertyBlock(_block);
			_block.SetTexture("_MainTex", texture);
			Metal2_SkinnedMeshRenderer.SetPropertyBlock(_block);

			// The decal renderer's two slots need different textures, so each gets its own
			// per-material block by index.
			PropDecal_SkinnedMeshRenderer.GetPropertyBlock(_block,1);
			_block.SetTexture("_MainTex", texture);
			PropDecal_SkinnedMeshRenderer.SetPropertyBlock(_block,1);

			texture = _propDecalMat.GetTexture("_MainTex");
			PropDecal_SkinnedMeshRenderer.GetPropertyBlock(_block,0);
			_block.SetTexture("_MainTex", texture);
			PropDecal_SkinnedMeshRenderer.SetPropertyBlock(_block,0);
			
		}
		/// <summary>
		/// 设置为原来的材质
		/// </summary>
		public override void SetNormalMat(bool isShowEye = true)
		{
			Shell_SkinnedMeshRenderer.material = _shellMat;
			Glass_SkinnedMeshRenderer.material = _glassMat;
			Lamp_SkinnedMeshRenderer.material = _lampMat;
			Metal1_SkinnedMeshRenderer.material = _metalMat;
			Metal2_SkinnedMeshRenderer.material = _metalMat;
			var propDecalMats = PropDecal_SkinnedMeshRenderer.materials;
			propDecalMats[0] = _propDecalMat;
			propDecalMats[1] = _metalMat;
			PropDecal_SkinnedMeshRenderer.materials = propDecalMats;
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
			// Any running blink is killed first so only one tween writes _Alpha. The value goes
			// from 1 to 0.4 over 0.5 s and loops forever as a yoyo, so a full pulse 1 → 0.4 → 1
			// takes 1 s.
			_blinkTween?.Kill();
			_blinkTween = DOVirtual.Float(1f, 0.4f, 0.5f, (float value) => {
				SetAlphaValue(value);
			});
			_blinkTween.SetLoops(-1, LoopType.Yoyo);
		}
		
		/// <summary>
		/// Writes the same _Alpha to all six renderers through their renderer-wide blocks, keeping
		/// each block's other values.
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
		/// <summary>
		/// 停止闪烁
		/// </summary>
		public override void StopBlink()
		{
			// Killing the tween leaves alpha where it stopped, so it is set back to 1.
			_blinkTween?.Kill();
			SetAlphaValue(1f);
		}
		/// <summary>
		/// 设置外壳为涂鸦材质
		/// </summary>
		public override Material GetReadyToDecoration()
		{
			// Adds a MeshCollider built from the renderer's shared mesh. It then puts a fresh copy
			// of the current material on the shell and returns it, so edits to the returned
			// material show on the shell without changing _shellMat.
			Shell.AddComponent<MeshCollider>().sharedMesh = Shell_SkinnedMeshRenderer.sharedMesh;
			Material tempMat = new Material(Shell_SkinnedMeshRenderer.material);
			Shell_SkinnedMeshRenderer.material = tempMat;
			return tempMat;
		}

		public override Material GetShellMat()
		{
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
