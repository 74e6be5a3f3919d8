/*
 * Drives one DIY tool model: it finds the tool's two meshes, swaps their materials, tweens their
 * shared "_Alpha" value for blinking and fading, and fires a projectile. InitFinder locates the
 * parts, sets up a hidden smoke effect and starts loading the trail asset in the background.
 * PlayAnim fires the base animator trigger and then runs Shot. Shot launches a copy of ToolObject2
 * along a curve and hides the real ToolObject2 until a 0.3 s pause has passed. OnDispose removes
 * the fired copies and lets the base stop the blink and fade tweens.
 */
using System;
using DG.Tweening;
using Babybus.CodingTools;
using UnityEngine;
using XPI;
using static XPI.Res;
namespace Hotfix.VehicleWorld
{
	public class DIYTool05Widget : DIYToolBaseWidget
	{
		#region 缓动动画
		/// <summary>
		/// Endless yo-yo alpha tween started by BlinkTool; StopBlinkTool kills it, and so does the
		/// base OnDispose.
		/// </summary>
		private Tween _blinkTween;
		/// <summary>
		/// Timing sequence of the most recent Shot; StopAnim kills it so its pending steps never
		/// run.
		/// </summary>
		private Tween _shotTween;
		/// <summary>
		/// Separate container that holds every fired projectile copy, so the copies do not move
		/// with the tool's transform.
		/// </summary>
		private Transform _bulletParent;
		private Tween _fadeTween;
		private GameObject _smokeEffect;
		/// <summary>
		/// Stays null until the asynchronous load in PreLoadTailEffect completes; Shot checks for
		/// this.
		/// </summary>
		private IRes<GameObject> _tailEffect;
		private ResManagerProxy _resProxy;
		#endregion
		public const string AB = "vehicleworld/prefab/diyworkshop/vehicleparts/tool/diytool05.prefab";
		public GameObject ToolObject1 { get; private set; }
		public SkinnedMeshRenderer ToolObject1_SkinnedMeshRenderer { get; private set; }
		public GameObject ToolObject2 { get; private set; }
		public MeshRenderer ToolObject2_MeshRenderer { get; private set; }
		
		protected override void Initialize()
		{
			base.Initialize();
			toolType = LoadAssetsDataProxy.ToolType.大炮;
		}
		protected DIYTool05Widget(Transform transform) : base(transform)
		{

		}
		protected override void InitFinder()
		{
			base.InitFinder();
			ToolObject1 = BaseView.FindObject("宝莎拉蒂@大炮_NOani_0/dapao ", transform);
			ToolObject1_SkinnedMeshRenderer = ToolObject1.GetComponent<SkinnedMeshRenderer>();
			ToolObject2 = BaseView.FindObject("宝莎拉蒂-装备-炮弹", transform);
			ToolObject2_MeshRenderer = ToolObject2.GetComponent<MeshRenderer>();
			var bulletParent = BaseView.FindObject("bulletParent",transform).transform;
			// Instantiate without a parent places the copy at scene root, so it outlives the
			// widget's hierarchy; OnDispose destroys it explicitly.
			_bulletParent = UnityEngine.Object.Instantiate(bulletParent);
			_smokeEffect = App.Main.EffectManager.Load("vehicleworld/effect/大炮发射烟雾.prefab",BaseView.FindObject("宝莎拉蒂@大炮_NOani_0/dapao _9/XC_003/dapao _5/dapao _2/CX_002/dapao _7/dapao _1",transform).transform).gameObject;
			// Kept hidden until Shot turns it off and on again to replay it at the firing moment.
			_smokeEffect.SetActive(false);
			_resProxy = AppCore.Facade.GetProxy<ResManagerProxy>("ResManagerProxy");
			PreLoadTailEffect();
		}
		
		public override void SetMat(Material m)
		{
			base.SetMat(m);
			ToolObject1_SkinnedMeshRenderer.material = m;
			ToolObject2_MeshRenderer.material = m;
		}
		/// <summary>
		/// 工具闪烁
		/// </summary>
		public override void BlinkTool()
		{
			// Goes from 1 to 0.4 over 0.5 s, and Yoyo with -1 loops returns it to 1, so a full
			// pulse takes 1 s until the tween is killed.
			_blinkTween = DOVirtual.Float(1, 0.4f, 0.5f, value =>
			{
				ToolObject1_SkinnedMeshRenderer.material.SetFloat("_Alpha", value);
				ToolObject2_MeshRenderer.material.SetFloat("_Alpha", value);
			});
			_blinkTween.SetLoops(-1, LoopType.Yoyo);
		}
		/// <summary>
		/// 停止工具闪烁
		/// </summary>
		public override void StopBlinkTool()
		{
			_blinkTween?.Kill();
		}
		/// <summary>
		/// 工具淡入淡出
		/// </summary>
		/// <param name="isFade">true是淡出，false是淡入</param>
		public override void FadeTool(bool isFade)
		{
			_fadeTween?.Kill();

			// Starts from the current alpha so a fade picks up wherever a blink or earlier fade
			// left it, without a jump.
			var srcAlpha = ToolObject1_SkinnedMeshRenderer.material.GetFloat("_Alpha");
			var targetAlpha = isFade ? 0.4f : 1f;
			_fadeTween = DOVirtual.Float(srcAlpha, targetAlpha, 0.3f, value =>
			{
				ToolObject1_SkinnedMeshRenderer.material.SetFloat("_Alpha", value);
				ToolObject2_MeshRenderer.material.SetFloat("_Alpha", value);
			});
		}
		/// <summary>
		/// 停止淡入淡出
		/// </summary>
		public override void StopFade()
		{
			_fadeTween?.Kill();
			ToolObject1_SkinnedMeshRenderer.material.SetFloat("_Alpha", 1f);
			ToolObject2_MeshRenderer.material.SetFloat("_Alpha", 1f);
		}
		/// <summary>
		/// 播放大炮的动画，并且附带大炮弹药噗嗤射出去的动画
		/// </summary>
		/// <param name="triggerName"></param>
		/// <param name="callBack"></param>
		public override void PlayAnim(string triggerName, Action callBack,float dis = 0)
		{
			base.PlayAnim(triggerName, callBack, dis);
			// The base trigger starts the model's animation; Shot then handles the projectile,
			// smoke and callback timing.
			Shot(dis,callBack);
		}
		/// <summary>
		/// 停止动画
		/// </summary>
		public override void StopAnim()
		{
			base.StopAnim();
			// A killed shot sequence may have left ToolObject2 hidden between its two callbacks,
			// so it is shown again here.
			if (null != ToolObject2) ToolObject2.SetActive(true);
			_shotTween?.Kill();
		}
		/// <summary>
		/// 预加载子弹拖尾
		/// </summary>
		private async void PreLoadTailEffect()
		{
			_tailEffect = await _resProxy.mapResManager.LoadAsync<GameObject>("vehicleworld/effect/大炮发射火焰.prefab",
				releasePolicy: ReleasePolicy.AppFocus);
		}
		/// <summary>
		/// 发射子弹
		/// </summary>
		/// <param name="dis">距离</param>
		/// <param name="callBack">炮筒恢复之后的回调（闪烁什么的）</param>
		private void Shot(float dis,Action callBack)
		{
			// Spawned under the tool to copy its pose, then re-parented with world placement kept,
			// so it flies free of later tool movement.
			var bullet = UnityEngine.Object.Instantiate(ToolObject2, transform).transform;
			bullet.localEulerAngles = new Vector3(-10.597f, 0, 0);
			bullet.SetParent(_bulletParent);
			if (bullet.childCount > 0)
			{
				// Turning an existing child off and on again restarts it for this shot.
				bullet.GetChild(0).gameObject.SetActive(false);
				bullet.GetChild(0).gameObject.SetActive(true);
			}
			else
			{
				// A shot fired before the trail load finishes gets no trail and only logs.
				if (null == _tailEffect)
				{
					Log.Info("拖尾没有实例化完成");
				}
				else
				{
					UnityEngine.Object.Instantiate(_tailEffect.Result, bullet.transform).SetActive(true);
				}
			}
			bullet.gameObject.SetActive(true);
			// Flight time is dis / 5.5 - 0.15 after a 0.15 s delay; for dis = 11 that is 1.85 s of
			// adding 33° around local X, after which the copy is hidden.
			bullet.DOLocalRotate(new Vector3(33f, 0, 0), dis / 5.5f - 0.15f, RotateMode.LocalAxisAdd).SetDelay(0.15f).
				OnComplete(() => { bullet.gameObject.SetActive(false); });
			// At 0.15 s the real part is hidden, the smoke restarts and the copy starts its curve
			// toward a point dis ahead of the tool and 0.3 lower. At 0.45 s the part reappears and
			// callBack runs.
			_shotTween = DOTween.Sequence().AppendInterval(0.15f).AppendCallback(() =>
			{
				ToolObject2.SetActive(false);
				_smokeEffect.SetActive(false);
				_smokeEffect.SetActive(true);
				CurveMover.Move(bullet.gameObject,transform.position+ dis*transform.forward -new Vector3(0,0.3f,0), dis / 5.5f - 0.15f);
			}).AppendInterval(0.3f).AppendCallback(() =>
			{
				ToolObject2.SetActive(true);
				callBack?.Invoke();
			});
		}
		/// <summary>
		/// 默认
		/// </summary>
		public override void SetUnselectMat(Material m)
		{
			// The original material is cached only on the first call, so repeated unselect calls
			// cannot overwrite it with an unselect material.
			if (null == _narmalMat) _narmalMat = ToolObject1_SkinnedMeshRenderer.material;
			ToolObject1_SkinnedMeshRenderer.material = m;
			ToolObject2_MeshRenderer.material = m;
		}
		public override void SetNormalMat()
		{
			if (null != _narmalMat)
			{
				ToolObject1_SkinnedMeshRenderer.material = _narmalMat;
				ToolObject2_MeshRenderer.material = _narmalMat;
			}
		}

		public void HideSmokeEffect()
		{
			_smokeEffect.SetActive(false);
		}

		protected override void OnDispose()
		{
			if (null != _bulletParent)
			{
				// Destroying this container also removes all fired copies parented under it.
				UnityEngine.Object.Destroy(_bulletParent.gameObject);
			}
			base.OnDispose();
		}
	}
}
