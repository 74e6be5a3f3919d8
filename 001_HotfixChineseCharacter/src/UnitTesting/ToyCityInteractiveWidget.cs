/*
 * Drives one interactive prop in the toy city, taking its kind from the GameObject's name.
 * Initialize maps the name to a ToyCityInteractiveType and picks the animator, collider, effect
 * and move points from fixed child indices. EnterMethod and ExitMethod then run the reaction for
 * that kind. _isInInteractive blocks re-entry while a 钢琴键 press or a 沙丘螃蟹 walk is running, and
 * every tween is linked to the GameObject so it dies with it.
 */
using System;
using DG.Tweening;
using UnityEngine;
namespace Hotfix.ChineseCharacter.UnitTesting
{

	public class ToyCityInteractiveWidget : InteractiveBaseWidget
	{
		/// <summary>
		/// Only filled for 沙丘螃蟹. [0] is the rest point and [1] the far point, copied from children
		/// 2 and 3 as world positions when Initialize runs.
		/// </summary>
		public Vector3[] _movePoints;

		private ToyCityInteractiveType _type;

		private Tween _jumpTween;

		protected ToyCityInteractiveWidget(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
		}

		protected override void Initialize()
		{
			// Enum.Parse ignores case but throws if the name matches no value, so object names
			// must equal enum members.
			_type = (ToyCityInteractiveType)Enum.Parse(typeof(ToyCityInteractiveType), transform.gameObject.name, ignoreCase: true);
			switch (_type)
			{
			case ToyCityInteractiveType.沙丘螃蟹:
				_animator = transform.GetChild(0).GetComponent<Animator>();
				_collider = transform.GetChild(1).GetComponent<Collider>();
				_movePoints = new Vector3[2]
				{
					transform.GetChild(2).position,
					transform.GetChild(3).position
				};
				break;
			case ToyCityInteractiveType.蹦床:
				_animator = transform.GetChild(0).GetComponent<Animator>();
				_collider = transform.GetChild(1).GetComponent<Collider>();
				break;
			case ToyCityInteractiveType.钢琴键:
				_collider = transform.GetChild(0).GetComponent<Collider>();
				_effect = transform.GetChild(1).gameObject;
				break;
			case ToyCityInteractiveType.隧道:
				_collider = transform.GetComponent<Collider>();
				_effect = transform.GetChild(0).gameObject;
				break;
			}
			base.Initialize();
		}

		public override void EnterMethod()
		{
			base.EnterMethod();
			switch (_type)
			{
			case ToyCityInteractiveType.钢琴键:
			{
				if (_isInInteractive)
				{
					break;
				}
				_isInInteractive = true;
				// The sound is chosen by the collider's name; any name other than 琴键01 to 琴键05
				// gets the last clip.
				switch (_collider.name)
				{
				case "琴键01":
					Audio.Sound.Play("unittestingfindrabbittoycity.seg/audio/sound/sfxcgcs071.ogg");
					break;
				case "琴键02":
					Audio.Sound.Play("unittestingfindrabbittoycity.seg/audio/sound/sfxcgcs072.ogg");
					break;
				case "琴键03":
					Audio.Sound.Play("unittestingfindrabbittoycity.seg/audio/sound/sfxcgcs073.ogg");
					break;
				case "琴键04":
					Audio.Sound.Play("unittestingfindrabbittoycity.seg/audio/sound/sfxcgcs074.ogg");
					break;
				case "琴键05":
					Audio.Sound.Play("unittestingfindrabbittoycity.seg/audio/sound/sfxcgcs075.ogg");
					break;
				default:
					Audio.Sound.Play("unittestingfindrabbittoycity.seg/audio/sound/sfxcgcs076.ogg");
					break;
				}
				// DOKill stops any raise still running from ExitMethod or an earlier press before
				// the key goes down by 0.08 in 0.15 s.
				transform.DOKill();
				App.Main.EffectManager.HideHolders(_effect.name, _effect);
				App.Main.EffectManager.ShowHolders(_effect.name, _effect);
				transform.DOLocalMoveY(-0.08f, 0.15f).OnComplete(delegate
				{
					_isInInteractive = false;
					// When _isCharacter is true, the key stays down after the press and ExitMethod
					// raises it later.
					if (!_isCharacter)
					{
						transform.DOLocalMoveY(0f, 0.1f).SetLink(gameObject);
					}
				}).SetLink(gameObject);
				break;
			}
			case ToyCityInteractiveType.隧道:
				App.Main.EffectManager.ShowHolders(_effect.name, _effect);
				break;
			case ToyCityInteractiveType.蹦床:
				_animator.SetBool("Shake", value: true);
				_playerWidget.PlayJumpRun();
				_ = _playerWidget.transform;
				if (_jumpTween != null)
				{
					_jumpTween.Kill();
				}
				// Builds a 1.28 s loop (0.16 + 0.53 + 0.59) that plays the sound at 0.16 s and
				// 0.69 s of each cycle, repeating until ExitMethod kills it; killing the old loop
				// first keeps repeated entries from stacking.
				_jumpTween = DOTween.Sequence().AppendInterval(0.16f).AppendCallback(delegate
				{
					Audio.Sound.Play("unittestingfindrabbittoycity.seg/audio/sound/sfxcgcs070.ogg");
				})
					.AppendInterval(0.53f)
					.AppendCallback(delegate
					{
						Audio.Sound.Play("unittestingfindrabbittoycity.seg/audio/sound/sfxcgcs070.ogg");
					})
					.AppendInterval(0.59f)
					.SetLoops(-1)
					.SetLink(gameObject);
				break;
			case ToyCityInteractiveType.沙丘螃蟹:
				if (_isInInteractive)
				{
					break;
				}
				_isInInteractive = true;
				Audio.Sound.Play("unittestingfindrabbittoycity.seg/audio/sound/sfxcgcs078.ogg");
				_animator.SetBool("Walk", value: true);
				// Walks to the far point in 0.8 s; what happens next depends on _isCharacter at
				// that moment.
				_animator.transform.DOMove(_movePoints[1], 0.8f).OnComplete(delegate
				{
					if (_isCharacter)
					{
						_isInInteractive = false;
						// Point 75% of the way from [0] to [1]. For example, [0]=(0,0,0) and
						// [1]=(4,0,0) give (3,0,0), and the crab then swings between [1] and that
						// point without end.
						Vector3 vector = (_movePoints[1] - _movePoints[0]) * 0.75f + _movePoints[0];
						_animator.transform.DOMove(vector, 0.7f).SetLoops(-1, LoopType.Yoyo).SetLink(gameObject);
					}
					else
					{
						Audio.Sound.Play("unittestingfindrabbittoycity.seg/audio/sound/sfxcgcs078.ogg");
						_animator.transform.DOMove(_movePoints[0], 0.5f).OnComplete(delegate
						{
							_isInInteractive = false;
							_animator.SetBool("Walk", value: false);
						}).SetLink(gameObject);
					}
				}).SetLink(gameObject);
				break;
			}
		}

		public override void ExitMethod()
		{
			base.ExitMethod();
			switch (_type)
			{
			case ToyCityInteractiveType.钢琴键:
				// Skipped while a press is running, so the press tween is not cut short.
				if (!_isInInteractive)
				{
					transform.DOKill();
					transform.DOLocalMoveY(0f, 0.1f).SetLink(gameObject);
				}
				break;
			case ToyCityInteractiveType.蹦床:
				_animator.SetBool("Shake", value: false);
				_playerWidget.StopJumpRun();
				_jumpTween.Kill();
				break;
			case ToyCityInteractiveType.沙丘螃蟹:
				// Ignored during a walk; otherwise it kills the looping swing and walks back to
				// [0] in 0.5 s.
				if (_isInInteractive)
				{
					break;
				}
				_isInInteractive = true;
				Audio.Sound.Play("unittestingfindrabbittoycity.seg/audio/sound/sfxcgcs078.ogg");
				_animator.SetBool("Walk", value: true);
				_animator.transform.DOKill();
				_animator.transform.DOMove(_movePoints[0], 0.5f).OnComplete(delegate
				{
					_isInInteractive = false;
					_animator.SetBool("Walk", value: false);
				}).SetLink(gameObject);
				break;
			case ToyCityInteractiveType.隧道:
				App.Main.EffectManager.HideHolders(_effect.name, _effect);
				break;
			}
		}
	}
}
