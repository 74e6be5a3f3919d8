/*
 * A draggable spray-can decoration. SetType picks a tint for the can, a base texture path and two
 * effect prefab paths from the spray type. Selecting with an offset plays the can animation,
 * builds the spray and hit effects on first use and starts a three-clip sound sequence.
 * StartHitEffect and StopHitEffect fade the hit particles and a second sound in and out. The
 * private DragSpray, UpSpray and DownSpray hand their data to subscribers. The first renderer has
 * two material slots: slot 0 is this item's own tinted copy, and slot 1 is a material passed in
 * through SetRenderQueue.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using static XPI.Aud;
using Object = UnityEngine.Object;
using static XPI.Res;
using static XPI.Log;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.VehicleWorld
{

	public class DIYDecorationSprayWidget : DIYDecorationItemBaseWidget
	{
		#region Public Event
		/// <summary>
		/// 扔下喷漆后的事件：1、喷漆 2、底座 3、uv偏移
		/// </summary>
		public Action<Texture, Texture, float> downSpray;
		/// <summary>
		/// 拖动喷漆时的事件：1、屏幕坐标 2、组件
		/// </summary>
		public Action<Vector2, DIYDecorationSprayWidget> dragSpray;

		/// <summary>
		/// Raised by UpSpray with no arguments, after effects, sounds and `_isHit` are reset.
		/// </summary>
		public Action upSpray;
		#endregion

		#region Public Param
		public const string AB = "vehicleworld/prefab/diyworkshop/decoration/diydecorationspray.prefab";
		#endregion

		#region Private Param
		/// <summary>
		/// Passed with `_sprayTex` to downSpray; stays null until LoadTex completes.
		/// </summary>
		private Texture _baseTex;
		private Texture _sprayTex;
		private string _baseTexPath;

		/// <summary>
		/// Index 0 is this item's private copy (tint, render queue); index 1 is replaced through
		/// SetRenderQueue and returned by GetCommonMaterials.
		/// </summary>
		private Material[] _sprayMats;
		/// <summary>
		/// Per-type tint, kept so SetNormal can restore it after SetGray.
		/// </summary>
		private Color _normalColor;

		/// <summary>
		/// A paused sequence that is never auto-killed, rewound and replayed for each hit.
		/// </summary>
		private Tween _hitEffectTween;
		private Animator _anim;
		#endregion

		#region  Override Methods
		protected override void Initialize()
		{
			base.Initialize();
			// The effect paths get values only in SetType, so InitSprayEffect needs SetType to
			// have run with one of the listed types.
			_sprayEffectPath = null;
			_hitEffectPath = null;
		}

		protected override void InitRenderer()
		{
			base.InitRenderer();
			_sprayMats = _renderers[0].materials;
			// Slot 0 becomes a new Material so tint and queue changes stay on this item. The array
			// is assigned back because Unity's `materials` getter returns a copy.
			_sprayMats[0] = new Material(_sprayMats[0]);
			_renderers[0].materials = _sprayMats;
		}
		public override Material[] GetCommonMaterials()
		{
			return new Material[] { _sprayMats[1] };
		}

		public override void SetRenderQueue(int queue, Material[] commonMats)
		{
			// Only the private copy gets the queue; slot 1 is swapped for the first given material
			// and the array is reassigned so the renderer sees both changes.
			_sprayMats[0].renderQueue = queue;
			_sprayMats[1] = commonMats[0];
			_renderers[0].materials = _sprayMats;
		}

		public override void SetType()
		{
			base.SetType();
			// Colours are given in 0–255 and divided by 255; for example, (236, 137, 137, 255)
			// becomes about (0.93, 0.54, 0.54, 1). An unlisted type hits default and leaves the
			// previous values, so the tint written below is whatever `_normalColor` already held.
			switch ((LoadAssetsDataProxy.SprayType)type)
			{
				case LoadAssetsDataProxy.SprayType.喷漆01:
					{
						_normalColor = new Color(236, 137, 137, 255) / 255;
						_baseTexPath = "vehicleworld/textures/diy/spraytex/spray01.png";
						_sprayEffectPath = "vehicleworld/effect/蓝色喷漆喷出特效.prefab";
						_hitEffectPath = "vehicleworld/effect/蓝色喷漆扬起特效.prefab";
					}
					break;
				case LoadAssetsDataProxy.SprayType.喷漆02:
					{
						_normalColor = new Color(240, 212, 118, 255) / 255;
						_baseTexPath = "vehicleworld/textures/diy/spraytex/spray02.png";
						_sprayEffectPath = "vehicleworld/effect/蓝色喷漆喷出特效.prefab";
						_hitEffectPath = "vehicleworld/effect/蓝色喷漆扬起特效.prefab";
					}
					break;
				case LoadAssetsDataProxy.SprayType.喷漆03:
					{
						_normalColor = new Color(153, 230, 79, 255) / 255;
						_baseTexPath = "vehicleworld/textures/diy/spraytex/spray03.png";
						_sprayEffectPath = "vehicleworld/effect/绿色喷漆喷出特效.prefab";
						_hitEffectPath = "vehicleworld/effect/绿色喷漆扬起特效.prefab";
					}
					break;
				case LoadAssetsDataProxy.SprayType.喷漆04:
					{
						_normalColor = new Color(196, 118, 192, 255) / 255;
						_baseTexPath = "vehicleworld/textures/diy/spraytex/spray04.png";
						_sprayEffectPath = "vehicleworld/effect/蓝色喷漆喷出特效.prefab";
						_hitEffectPath = "vehicleworld/effect/蓝色喷漆扬起特效.prefab";
					}
					break;
				case LoadAssetsDataProxy.SprayType.喷漆05:
					{
						_normalColor = new Color(228, 147, 162, 255) / 255;
						_baseTexPath = "vehicleworld/textures/diy/spraytex/spray05.png";
						_sprayEffectPath = "vehicleworld/effect/蓝色喷漆喷出特效.prefab";
						_hitEffectPath = "vehicleworld/effect/蓝色喷漆扬起特效.prefab";
					}
					break;
				case LoadAssetsDataProxy.SprayType.喷漆06:
					{
						_normalColor = new Color(130, 181, 253, 255) / 255;
						_baseTexPath = "vehicleworld/textures/diy/spraytex/spray06.png";
						_sprayEffectPath = "vehicleworld/effect/蓝色喷漆喷出特效.prefab";
						_hitEffectPath = "vehicleworld/effect/蓝色喷漆扬起特效.prefab";
					}
					break;
				case LoadAssetsDataProxy.SprayType.喷漆07:
					{
						_normalColor = new Color(248, 177, 130, 255) / 255;
						_baseTexPath = "vehicleworld/textures/diy/spraytex/spray07.png";
						_sprayEffectPath = "vehicleworld/effect/橙色喷漆喷出特效.prefab";
						_hitEffectPath = "vehicleworld/effect/橙色喷漆扬起特效.prefab";
					}
					break;
				default:
					break;
			}
			_sprayMats[0].SetColor("_DestColor", _normalColor);
		}
		#endregion

		#region
		public void SetSprayTex(Texture tex)
		{
			_sprayTex = tex;
		}

		private async void LoadTex(string baseTexPath)
		{
			// The method is async void, so callers can't await it and `_baseTex` is set later. If
			// the widget was disposed during the load, the result is dropped.
			IRes<Texture> res = await _resProxy.diyResManager.LoadAsync<Texture>(_baseTexPath);
			if (IsDisposed)
				return;
			_baseTex = res.Result;
		}

		private void DownSpray()
		{
			downSpray?.Invoke(_sprayTex, _baseTex, 0.5f);
			// Clearing `_isHit` lets the next StartHitEffect run its full start sequence.
			_isHit = false;
		}
		#endregion

		#region Effect and audio
		private GameObject _sprayEffect;
		private GameObject _hitEffect;
		private string _sprayEffectPath;
		private string _hitEffectPath;
		/// <summary>
		/// Guards StartHitEffect and StopHitEffect so each acts only once per change between
		/// hitting and not hitting.
		/// </summary>
		private bool _isHit;
		/// <summary>
		/// Pending timeout that hides the hit effect after its fade-out; it is removed before a new
		/// one is set, when a hit starts, and on dispose.
		/// </summary>
		private ITimeHandler _waitToHideHitEffect;
		private SArea _area;
		private IAudioPlaybackInfo _sprayAudInfo;
		/// <summary>
		/// Both sound handles have AutoDispose turned off so they can be restarted; OnDispose
		/// disposes them.
		/// </summary>
		private IAudioPlaybackInfo _hitAudInfo;

		public override void SetSelect(bool isOffset = true, bool isFadeTool = true)
		{
			base.SetSelect(isOffset, isFadeTool);
			// Nothing happens beyond the base call unless isOffset is true.
			if (isOffset)
			{
				_anim.SetTrigger("Play");
				if (null == _sprayEffect)
					InitSprayEffect();
				_sprayEffect.SetActive(true);
				// The clips play in order with the middle one looping. The first selection creates
				// the sequence, and later ones restart it from 0 rather than creating another.
				if (_sprayAudInfo == null)
				{
					List<(string, PlayOptions)> list = new List<(string, PlayOptions)>();
					list.Add(("vehicleworld/audio/sound/diy/sfxs6903012.ogg", new PlayOptions()));
					list.Add(("vehicleworld/audio/sound/diy/sfxs6903013.ogg", new PlayOptions() { Loop = true }));
					list.Add(("vehicleworld/audio/sound/diy/sfxs6903014.ogg", new PlayOptions()));

					_sprayAudInfo = Audio.Sound.PlaySequence(list);
					_sprayAudInfo.AutoDispose = false;
				}
				else
					_sprayAudInfo.RestartSequence(0f);
			}
		}

		public override void SetUnselect()
		{
			base.SetUnselect();
			// `_hitEffect` is assigned together with `_sprayEffect` in InitSprayEffect, so this
			// one check covers both.
			if (null != _sprayEffect)
			{
				_sprayEffect.SetActive(false);
				_hitEffect.SetActive(false);
			}
		}

		private void DragSpray(DragItemBaseWidget dragItem)
		{
			// Sends the screen position of the can's tip (rayPoint, set in SetRayPoint) to
			// subscribers.
			dragSpray?.Invoke(_cam.WorldToScreenPoint(rayPoint.position), this);
		}

		private void UpSpray(DragItemBaseWidget obj)
		{
			_anim.SetTrigger("Idle");
			if (null != _sprayEffect)
			{
				_sprayEffect.SetActive(false);
				_hitEffect.SetActive(false);
			}
			if (_sprayAudInfo != null)
				_sprayAudInfo.Stop(fade: true);
			if (_hitAudInfo != null)
				_hitAudInfo.Stop(fade: true);
			_isHit = false;
			upSpray?.Invoke();
		}

		public override void SetGray(Material grayMat)
		{
			base.SetGray(grayMat);
			// Tints only the private slot 0 copy a flat grey of 0.65.
			_sprayMats[0].SetColor("_DestColor", new Color(0.65f, 0.65f, 0.65f, 1.0f));
		}

		public override void SetNormal()
		{
			base.SetNormal();
			_sprayMats[0].SetColor("_DestColor", _normalColor);
		}

		private void InitSprayEffect()
		{
			// Fixed child indices, so the prefab hierarchy must match this layout. rayPoint is
			// child 0 of this same root.
			Transform root = transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(0).GetChild(0);
			_sprayEffect = root.GetChild(1).gameObject;
			_hitEffect = transform.GetChild(0).GetChild(2).gameObject;
			App.Main.EffectManager.Load(_sprayEffectPath, _sprayEffect.transform);
			Transform hitEffect = App.Main.EffectManager.Load(_hitEffectPath, _hitEffect.transform);
			// Each child of the loaded hit effect fades its `_TintColor` in from 0 over 0.3 s.
			// Because the tweens are appended, children fade one after another; three children
			// take 0.9 s.
			Sequence seq = DOTween.Sequence();
			for (int i = 0; i < hitEffect.childCount; i++)
			{
				ParticleSystemRenderer particle = hitEffect.GetChild(i).GetComponent<ParticleSystemRenderer>();
				seq.Append(particle.material.DOFade(0, "_TintColor", 0.3f).From().SetEase(Ease.Linear));
			}
			// Kept alive and paused so StartHitEffect and StopHitEffect can replay it forward and
			// backward.
			seq.SetAutoKill(false);
			seq.Pause();
			_hitEffectTween = seq;
			_sprayEffect.SetActive(false);
			_hitEffect.SetActive(false);
			//保证获取最新的场景，切换场景之后_area才不会赋值错误
			_area = SGlobal.CurrentScene.GetArea("DIYWorkShopArea");
		}

		/// <summary>
		/// Needs InitSprayEffect to have run (through SetSelect with isOffset), or `_hitEffect` and
		/// `_area` are null.
		/// </summary>
		public void StartHitEffect()
		{
			if (!_isHit)
			{
				if (_waitToHideHitEffect != null)
				{
					_area.Time.Remove(_waitToHideHitEffect);
					_waitToHideHitEffect = null;
				}
				_isHit = true;
				// A pending hide is cancelled, the sequence is rewound to 0 and played forward so
				// the particles fade in, and then the effect is shown.
				_hitEffect.SetActive(false);
				_hitEffectTween.Pause();
				_hitEffectTween.Goto(0, false);
				_hitEffectTween.PlayForward();
				_hitEffect.SetActive(true);
				if (_hitAudInfo == null)
				{
					List<(string, PlayOptions)> list = new List<(string, PlayOptions)>();
					list.Add(("vehicleworld/audio/sound/diy/sfxs6903030.ogg", new PlayOptions()));
					list.Add(("vehicleworld/audio/sound/diy/sfxs6903031.ogg", new PlayOptions() { Loop = true }));
					list.Add(("vehicleworld/audio/sound/diy/sfxs6903032.ogg", new PlayOptions()));

					_hitAudInfo = Audio.Sound.PlaySequence(list);
					_hitAudInfo.AutoDispose = false;
				}
				else
					_hitAudInfo.RestartSequence(0f);
			}
		}

		public void StopHitEffect()
		{
			if (_isHit)
			{
				_isHit = false;
				_hitEffectTween.Pause();
				// Jumps to position 1 and plays backwards to fade out; the effect object is hidden
				// 0.5 s later by an area timeout that replaces any earlier one.
				_hitEffectTween.Goto(1, false);
				_hitEffectTween.PlayBackwards();
				if (_waitToHideHitEffect != null)
				{
					_area.Time.Remove(_waitToHideHitEffect);
					_waitToHideHitEffect = null;
				}
				_waitToHideHitEffect = _area.Time.AddTimeout(_area, () =>
				 {
					 _hitEffect.SetActive(false);
				 }, 0.5f);
				if (_hitAudInfo != null)
					_hitAudInfo.Stop(fade: true);
			}
		}
		#endregion

		protected override void OnDispose()
		{
			base.OnDispose();
			// Removing the timeout stops its callback from touching the effect after disposal; the
			// sound handles must be disposed by hand because AutoDispose was turned off.
			if (_waitToHideHitEffect != null)
			{
				_area.Time.Remove(_waitToHideHitEffect);
				_waitToHideHitEffect = null;
			}
			if (_sprayAudInfo != null)
				_sprayAudInfo.Dispose();
			if (_hitAudInfo != null)
				_hitAudInfo.Dispose();
		}

		#region Inherit Methods
		protected DIYDecorationSprayWidget(Transform transform) : base(transform)
		{
		}
		#endregion

		#region Override Methods
		protected override void InitFinder()
		{
			base.InitFinder();
			_anim = transform.GetChild(0).GetComponent<Animator>();
		}

		protected override void SetRayPoint()
		{
			rayPoint = transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0);
		}

		#endregion
	}
}
