/*
 * Controls a character sprite in the cake scene. It places the sprite at a start position offset
 * by its mesh size, walks it out along two legs or forward to a new spot, shows it at an end
 * point, and plays eat and disappointed effects. Walk animation and _oriPos come from
 * HlInteractiveSpriteBaseWidget.
 */
using System;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
	public class HlCakeSpriteWidget : HlInteractiveSpriteBaseWidget
	{
		private Vector3 _moveOutHalfPos;
		private Vector3 _moveOutPos;
		private SkinnedMeshRenderer _meshBound;
		private GameObject _eatEffect;
		private GameObject _disapointedEffect;

		public async UniTask InitSprite(string id,Vector3 pos,Vector3 moveOutHalfPos,Vector3 moveOutPos)
		{
			SpriteId = id;
			// Cancellation is swallowed rather than thrown, so the IsDisposed check is what stops
			// setup when the widget was disposed during the wait.
			await NormalInitData(transform, false, false).SuppressCancellationThrow();
			if (IsDisposed)
			{
				return;
			}

			Vector3 tPos = pos;
			_meshBound = transform.GetComponentInChildren<SkinnedMeshRenderer>();
			// The position is shifted along x by half of the mesh's z extent; for example, an
			// extent of 0.8 moves it 0.4, and GetNextPos applies the same offset to the current
			// position.
			tPos.x += 0.5f * _meshBound.bounds.extents.z;
			
			transform.position = tPos;
			_oriPos = tPos;
			
			_moveOutHalfPos = moveOutHalfPos;
			_moveOutPos = moveOutPos;
			
			gameObject.SetActive(true);
		}

		public Vector3 GetNextPos()
		{
			Vector3 pos = transform.position;
			
			pos.x += 0.5f * _meshBound.bounds.extents.z;
			
			return pos;
		}
		
		
		public Vector3 GetOirPos()
		{
			return _oriPos;
		}
		
		
		public void PlayMoveOut()
		{
			PlayWalk();
			float speed = 1;
			float halfTime1 = Vector3.Distance(transform.position, _moveOutHalfPos) / speed;
			float halfTime2 = Vector3.Distance(_moveOutHalfPos, _moveOutPos) / speed;
			
			// Since speed is 1, each leg lasts as many seconds as its length. The turn takes 0.4
			// times the first leg time, but becomes 0.4 s when that product exceeds 0.5; a 3-unit
			// leg gives 1.2, so 0.4 s, and a 0.5-unit leg gives 0.2 s.
			float rotateTime = (halfTime1 * 0.4f) > 0.5f ? 0.4f : (halfTime1 * 0.4f);
			
			transform.DOLocalRotate(Vector3.up * 130, rotateTime).SetEase(Ease.Linear).OnComplete(() =>
			{
				rotateTime = (halfTime2 * 0.4f) > 0.3f ? 0.3f : (halfTime2 * 0.4f);
				transform.DOLocalRotate(Vector3.up * 200, rotateTime).SetEase(Ease.Linear).SetLink(this.gameObject);
			}).SetLink(this.gameObject);
			
			// The two legs are chained through OnComplete, and the walk animation stops only after
			// the second leg ends.
			transform.DOMove(_moveOutHalfPos, halfTime1).SetEase(Ease.Linear).OnComplete(() =>
			{
				transform.DOMove(_moveOutPos, halfTime2).SetEase(Ease.Linear).OnComplete(()=>
				{
					StopWalk();
				}).SetLink(this.gameObject);
			}).SetLink(this.gameObject);
		}


		public void PlayMoveForward(Vector3 targetPos)
		{
			PlayWalk();
			float speed = 1;
			float halfTime1 = Vector3.Distance(transform.position, _moveOutHalfPos) / speed;
			transform.DOMove(targetPos, halfTime1).OnComplete(() =>
			{
				// Updating _oriPos on arrival means GetOirPos returns the new spot from then on.
				_oriPos = targetPos;
				StopWalk();
				
			}).SetLink(this.gameObject);
			
		}
		
		public void PlayLastMoveEndShowPoint(Vector3 targetPos)
		{
			PlayWalk();
			transform.DOLocalRotate(new Vector3(0,-35,0), 0.25f).OnComplete(()=>
			{
				StopWalk();
			}).SetLink(this.gameObject);
		}
		
		public void PlayMoveEndShowPoint(Vector3 targetPos)
		{
			transform.position = targetPos;
			transform.localScale = Vector3.zero;
			transform.DOScale(1, 0.25f).SetEase(Ease.OutBack).SetLink(this.gameObject);
			// A duration of 0 applies the -35 degree facing at once, while the scale grows from
			// zero with an OutBack overshoot.
			transform.DOLocalRotate(new Vector3(0,-35,0), 0).SetLink(this.gameObject);
		}

		public Vector3 GetMouthPointPos()
		{
			return MouthTransform.position;
		}
		
		public void ShowEatEffect()
		{
			if (_eatEffect == null)
			{
				// Child 1 is looked up and moved under the mouth only on the first call; later
				// calls reuse it.
				_eatEffect = transform.GetChild(1).gameObject;
				_eatEffect.transform.SetParent(MouthTransform);
				_eatEffect.transform.LocalIdentity();
			}
			
			App.Main.EffectManager.ShowHolders("吃甜甜圈特效",_eatEffect);
		}

		public void ShowDisappointedEffect()
		{
			if (_disapointedEffect == null)
			{
				_disapointedEffect = transform.GetChild(2).gameObject;
				App.Main.EffectManager.ShowHolders("通用沮丧特效01",_disapointedEffect);
			}
			
			// Turning the effect off and on restarts it on each call, while the holder is
			// registered only the first time.
			_disapointedEffect.SetActive(false);
			_disapointedEffect.SetActive(true);
		}
		
		protected HlCakeSpriteWidget(Transform transform) : base(transform) { }
	}
}
