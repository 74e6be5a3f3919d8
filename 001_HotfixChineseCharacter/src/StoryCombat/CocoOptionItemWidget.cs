/*
 * An option item that can be thrown at a position with a spinning jump, paused and resumed
 * mid-flight, shaken, and hidden behind a ground-hit effect. AttackPlayer allows triggering only
 * while the jump runs and hides Tmp until landing. TweenSwitch pauses or resumes the two tweens
 * that AttackPlayer creates, so AttackPlayer has to run first. The ground effect is moved out
 * beside the item so it stays full size after the item is scaled to zero.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Babybus.Evo.RemoteControl;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using XPI;
using XPI.Impl;
using static XPI.Scene;
using static Hotfix.AppCore;
using App.Main;
using static XPI.Sys;

namespace Hotfix.ChineseCharacter.StoryCombat
{
	public class CocoOptionItemWidget : OptionItemWidget
	{
		public GameObject Ye_zi { get; private set; }
		public GameObject Bian_shen_xiao_guo { get; private set; }
		public GameObject Tong_yong_dao_ju_tuo_wei01 { get; private set; }

		private Tween _jumpTween;
		private Tween _spinTween;

		protected CocoOptionItemWidget(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			Ye_zi = BaseView.FindObject("椰子", transform);
			Bian_shen_xiao_guo = BaseView.FindObject("变身效果", transform);
			Tong_yong_dao_ju_tuo_wei01 = BaseView.FindObject("通用道具拖尾01_StoryCombat", transform);
		}

		protected override void Initialize()
		{
			base.Initialize();
			// Subscribed here and removed in OnDispose, so the handler does not outlive the
			// widget.
			gameObject.HandleOnTriggerEnterEvent(OnTriggerEnterEvent);
			EffectManager.ShowHolders(Bian_shen_xiao_guo.name, Bian_shen_xiao_guo);
			Transform effects = Bian_shen_xiao_guo.transform.GetChild(0);
			// The first four children of the effect root are switched off. At low performance, two
			// children of the fifth are switched off as well.
			for (int i = 0; i < 4; i++)
			{
				effects.GetChild(i).gameObject.SetActive(false);
			}

			if (Perf.Overall == PerfLevel.Low)
			{
				effects.GetChild(4).GetChild(0).gameObject.SetActive(false);
				effects.GetChild(4).GetChild(2).gameObject.SetActive(false);
			}
			EffectManager.HideHolders(Bian_shen_xiao_guo.name, Bian_shen_xiao_guo);
			// Tmp follows Ye_zi, so it turns with the shake in ShakeOption.
			Tmp.transform.SetParent(Ye_zi.transform);
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			if (gameObject != null)
			{
				gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnterEvent);//记得UnHandle事件
			}
		}

		public override void Init(Action hitPlayer)
		{
			base.Init(hitPlayer);
			// This is appended to the base callback, so every Init call adds one more sound
			// handler.
			_hitPlayer += () => Sound.PlayAsync("storycombatgrassland.seg/audio/sound/sfxcggg01075.ogg", Token, false);
		}

		public override Vector3 GetAttackPoint()
		{
			var point = transform.position;
			// For example, an item at y = 2 gives an attack point at y = 1.5.
			point.y -= 0.5f;
			return point;
		}

		public void AttackPlayer(Vector3 pos)
		{
			PlayAttackSound();
			SetCanTrigger(true);
			Tmp.enabled = false;
			// This kills the tweens already on the transform, including the endless hover loop
			// that CocoOptionWidget starts, so they cannot fight the jump.
			transform.DOKill();
			
			// Three loops of 720° at 0.084 s each spin 2160° in about 0.25 s, which finishes
			// before the 0.35 s jump lands.
			_spinTween = transform.DOLocalRotate(transform.localEulerAngles + Vector3.up * 720, 0.084f, RotateMode.FastBeyond360).SetLoops(3).SetLink(gameObject);
			_jumpTween = transform.DOJump(pos, 0.35f, 1, 0.35f).SetLink(gameObject).OnComplete(() =>
			{
				SetCanTrigger(false);
				Tmp.enabled = true;
			});

		}

		public void TweenSwitch(bool isPause)
		{
			AttactSoundPauseSwitch(isPause);
			if (isPause)
			{
				_jumpTween.Pause();
				_spinTween.Pause();
			}
			else
			{
				_jumpTween.Play();
				_spinTween.Play();
			}
		}

		protected override void TrailEffectSwitch(bool active)
		{
			// At low performance the trail is never shown or hidden.
			if (Perf.Overall == PerfLevel.Low)
			{
				return;
			}
			if (active)
			{
				EffectManager.ShowHolders(Tong_yong_dao_ju_tuo_wei01.name, Tong_yong_dao_ju_tuo_wei01);
			}
			else
			{
				EffectManager.HideHolders(Tong_yong_dao_ju_tuo_wei01.name, Tong_yong_dao_ju_tuo_wei01);
			}
		}

		public void ShowFallGroundEffect()
		{
			// Zero scale marks an item that has already fallen, so a repeated call does not replay
			// the effect.
			if (transform.localScale != Vector3.zero)
			{
				Transform effectTf = Bian_shen_xiao_guo.transform;
				// The effect is parented to the item to set its offset relative to the item. It is
				// then reparented to the item's parent, keeping its world pose, so that zeroing
				// the item's scale does not shrink it.
				effectTf.SetParent(transform);
				effectTf.localPosition = new Vector3(0, -0.54f, -0.496f);
				effectTf.localEulerAngles = new Vector3(90, 0, 0);
				effectTf.localScale = Vector3.one * 2.7f;
				effectTf.SetParent(transform.parent);
				// Hiding before showing restarts the effect.
				EffectManager.HideHolders(Bian_shen_xiao_guo.name, Bian_shen_xiao_guo);
				EffectManager.ShowHolders(Bian_shen_xiao_guo.name, Bian_shen_xiao_guo);
				transform.localScale = Vector3.zero;
				Sound.PlayAsync("storycombatgrassland.seg/audio/sound/sfxcggg01074.ogg", Token, false);

				DOTween.Sequence()
					.AppendInterval(1.5f)
					.AppendCallback(() =>
					{
						EffectManager.HideHolders(Bian_shen_xiao_guo.name, Bian_shen_xiao_guo);
					}).SetLink(Bian_shen_xiao_guo);
			}
		}

		public override void ShakeOption()
		{
			base.ShakeOption();
			Transform yzTf = Ye_zi.transform;
			Vector3 ea = yzTf.localEulerAngles;
			// Swings ±10° about y. The five steps take 0.8 s and end on the starting angle.
			Vector3 leftEa = ea + new Vector3(0, -10, 0);
			Vector3 rightEa = ea + new Vector3(0, 10, 0);
			DOTween.Sequence().SetLink(gameObject).
				Append(yzTf.DOLocalRotate(leftEa, 0.1f).SetLink(gameObject).SetEase(Ease.OutBack)).
				Append(yzTf.DOLocalRotate(rightEa, 0.2f).SetLink(gameObject).SetEase(Ease.OutBack)).
				Append(yzTf.DOLocalRotate(leftEa, 0.2f).SetLink(gameObject).SetEase(Ease.OutBack)).
				Append(yzTf.DOLocalRotate(rightEa, 0.2f).SetLink(gameObject).SetEase(Ease.OutBack)).
				Append(yzTf.DOLocalRotate(ea, 0.1f).SetLink(gameObject).SetEase(Ease.OutBack));
		}
	}
}
