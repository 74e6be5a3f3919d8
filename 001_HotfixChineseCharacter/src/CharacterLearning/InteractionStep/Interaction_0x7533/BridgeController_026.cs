/*
 * Drives one scene prop that swaps between three alternative child models, eases its scale, and
 * can bob up and down in a loop. InitFinder locates the children by name. Init must run before
 * UpAndDown because it caches the resting local position that both the bob sequence and its reset
 * use. One sequence is built on the first start and reused by every later start and pause.
 */
using UnityEngine;
using static Hotfix.AppCore;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7533 {
	public class BridgeController_026 : BaseWidgetWithSObject {
		public enum Type { ToBridge, ToBone, ToLotusLeaf}
		
		public GameObject LotusEffect { get; private set; }
		public GameObject Bridge { get; private set; }
		public GameObject LotusLeaf { get; private set; }
		public GameObject Bone { get; private set; }

		private Sequence _upDownSequence;
		private Transform _thisTrans;
		private Vector3 _oriPos;

		protected BridgeController_026(Transform transform) : base(transform) {
		}

		public void Init() {
			_thisTrans = transform;
			_oriPos = _thisTrans.localPosition;
			SetScale(1);
		}
		/// <summary>
		/// Hides every variant that was found, then shows only the chosen one, so at most one is
		/// active afterwards; the chosen object itself is used without a null check, so it must
		/// have been found.
		/// </summary>
		public void ChangeBridge(Type changeType) {
			CheckGoProp(Bridge);
			CheckGoProp(LotusLeaf);
			CheckGoProp(Bone);
			switch (changeType) {
				case Type.ToBridge:
					Bridge.SetActive(true);
					break;
				case Type.ToBone:
					Bone.SetActive(true);
					break;
				case Type.ToLotusLeaf:
					LotusLeaf.SetActive(true);
					break;
			}
		}
		private void CheckGoProp(GameObject go) {
			if (null != go) {
				go.SetActive(false);
			}
		}

		/// <summary>
		/// The scale is applied to all three axes; Init calls this with 1 and the default 0.5 s.
		/// </summary>
		public void SetScale(int scale,float time = 0.5f) {
			_thisTrans.DOScale(scale, time).SetLink(_thisTrans.gameObject);
		}

		/// <summary>
		/// Passing false before any sequence exists does nothing.
		/// </summary>
		public void UpAndDown(bool isBegin) {
			// Pausing leaves the prop mid-way, so its position is snapped back to the cached rest
			// value.
			if (!isBegin && _upDownSequence != null) {
				_upDownSequence.Pause();
				_thisTrans.localPosition = _oriPos;
				return;
			}
			// 开始循环
			if (isBegin && _upDownSequence != null) {
				_upDownSequence.PlayForward();
				return;
			}

			if (isBegin && _upDownSequence == null) {
				_upDownSequence = DOTween.Sequence().SetLink(gameObject);
				// One cycle is four 0.5 s moves: up 0.01, back, down 0.01, back. Each loop takes 2
				// s and ends where it started, and -1 repeats it forever.
				_upDownSequence.Append(_thisTrans.DOLocalMoveY(_oriPos.y + 0.01f, 0.5f).SetLink(gameObject))
					.Append(_thisTrans.DOLocalMoveY(_oriPos.y, 0.5f).SetLink(gameObject))
					.Append(_thisTrans.DOLocalMoveY(_oriPos.y - 0.01f, 0.5f).SetLink(gameObject))
					.Append(_thisTrans.DOLocalMoveY(_oriPos.y, 0.5f).SetLink(gameObject)).SetLoops(-1);
				_upDownSequence.Play();
			}
		}
		public void SetLotusEffect() {
			LotusEffect.SetActive(true);
		}

		protected override void InitFinder() {
			base.InitFinder();
			LotusEffect = BaseView.FindObject("新汉字-新字教学-第14课道具-荷叶大/荷叶波纹", transform);
			Bridge = BaseView.FindObject("新汉字-新字教学-第14课场景-汉字由甲申电-小桥", transform);
			LotusLeaf = BaseView.FindObject("新汉字-新字教学-第14课道具-荷叶大", transform);
			Bone = BaseView.FindObject("骨头", transform);
		}
	}
}
