/*
 * Drives one spawned note: Init labels it, records its path and ear target and registers its tap
 * handler, and MoveOutScreen then starts the scale-up and the path. A note counts as clickable
 * from the end of its 0.3-second grow until 2.5 seconds into the path. A tap reports the note to
 * the owning phonograph's callback, and MoveToEar then sends it away.
 */
using System;
using System.Collections.Generic;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;

using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x542c
{
	/// <summary>
	/// 说明：MusicNodeController_038
	/// </summary>
	public class MusicNodeController_038 : BaseWidgetWithSObject
	{
		public GameObject LightingEffect { get; private set; }
		public BoxCollider Box { get; private set; }

		private Transform _earTrans;
		private Transform _thisTrans;
		private List<Vector3> _moveVec3S;
		private Tween _moveT;
		private System.Action<MusicNodeController_038> _hitCallBack;
		/// <summary>
		/// Clickable flag read through CheckState by the guidance poll and the TV handler.
		/// </summary>
		private bool _isState = false;

		protected MusicNodeController_038(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			LightingEffect = BaseView.FindObject("音符发光特效", transform);
			Box = gameObject.GetComponent<BoxCollider>();
		}

		/// <summary>
		/// Path points are copied as world positions at call time, so later movement of the path
		/// transforms has no effect on this note.
		/// </summary>
		public void Init(Transform[] moveTrans, Transform earTrans, System.Action<MusicNodeController_038> hitCallBack, string word)
		{
			transform.GetComponentInChildren<TMPro.TextMeshPro>(true).text = word;
			_earTrans = earTrans;
			_thisTrans = transform;
			_hitCallBack = hitCallBack;
			_moveVec3S = new List<Vector3>();
			for (int i = 0; i < moveTrans.Length; i++)
			{
				_moveVec3S.Add(moveTrans[i].position);
			}
			_thisTrans.position = _moveVec3S[0];
			_thisTrans.localEulerAngles=Vector3.zero;
			gameObject.OnClick(OnPointerDown);
		}

		public void MoveOutScreen()
		{
			// The clickable window opens only when the grow to 1.5 finishes, 0.3 s in.
			_thisTrans.DOScale(1.5f, 0.3f).SetLink(_thisTrans.gameObject).OnComplete(() => { _isState = true; });
			Sequence s = DOTween.Sequence().SetLink(gameObject);
			s.Append(_thisTrans.DOPath(_moveVec3S.ToArray(), 6, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear).SetLink(gameObject));
			// Closes the window 2.5 s into the 6-second path, so a note is clickable for about 2.2
			// s.
			s.InsertCallback(2.5f, () => { _isState = false; });
			s.SetEase(Ease.Linear);
			_moveT = s;
		}

		public void StopMove()
		{
			_moveT?.Pause();
		}


		public void MoveToEar()
		{
			_isState = false;
			// Kills every tween on the transform, including an unfinished grow whose completion
			// would otherwise reopen the window.
			_thisTrans.DOKill();
			_moveT?.Kill();
			// _moveT now refers to the ear move, so later StopMove and ContinueMove calls act on
			// this tween.
			_moveT = _thisTrans.DOMove(_earTrans.position, 0.3f).SetEase(Ease.Linear).SetLink(_thisTrans.gameObject)
				.OnComplete(() => { gameObject.SetActive(false); });
			_thisTrans.DOScale(0f, 0.3f).SetEase(Ease.Linear).SetLink(_thisTrans.gameObject);
		}

		public void ContinueMove()
		{
			_moveT?.PlayForward();
		}
		public void SetUnable()
		{
			LightingEffect.SetActive(false);
			Box.enabled = false;
			_thisTrans.DOScale(0f, 0.2f).SetLink(_thisTrans.gameObject);
		}


		public void OnPointerDown()
		{
			Sound.Play("z_0x542c.seg/audio/sound/sfxcgxzting14301.ogg");
			// Turning off the collider first stops a second tap on the same note from counting
			// twice.
			Box.enabled = false;
			_hitCallBack?.Invoke(this);
		}


		public bool CheckState()
		{
			return _isState;
		}
	}
}
