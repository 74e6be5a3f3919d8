/*
 * Runs a round-based assembly level in which each right answer sends two magic effects from the
 * chosen item to two loose house parts, then flies those parts into their finished poses.
 * FindGameObject pairs the loose parts with assembled targets by sibling index, and OnAnswerRight
 * uses two consecutive indices per answer. Only the second move of each pair counts the round and
 * hands control to the base class, after a camera pan on the last round.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using App.Main;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
	public class HsKongZi0305Block:HsGameBaseBlock
	{
		/// <summary>
		/// First of the two effect instances created from _itemEffectNum; SetMove gives it the
		/// first index of each pair and _itemEffect2 the second.
		/// </summary>
		Transform _itemEffect1;
		Transform _itemEffect2;
		protected override void InitData()
		{
			base.InitData();
			_itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
			_itemEffectNum = 2;
		}

		protected override void InitGameData()
		{
			base.InitGameData();
			_itemEffect1 = _itemEffectTrans[0];
			_itemEffect2 = _itemEffectTrans[1];
			if (_proxy.EnterMethod == EnterStoryCheckpointMethod.汉字复习 ||
			    _proxy.EnterMethod == EnterStoryCheckpointMethod.随堂练习)
			{
				for (int i = 0; i < Items.Length; i++)
				{
					Items[i].SetRightObjOrWrongObj();
				}
			}
			LoadDragEffect();
		}

		async void LoadDragEffect()
		{
			var dragEffect = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/物件拖尾/物件拖尾.prefab", Token);
			// The load is awaited, so the block may already be gone; it returns before touching
			// any of its objects.
			if(Destroyed) return;
			if (dragEffect != null && dragEffect.Result != null)
			{
				// One trail copy goes under each holder, matching the two parallel moves in
				// OnAnswerRight.
				Object.Instantiate(dragEffect.Result, _dragEffect1.transform);
				Object.Instantiate(dragEffect.Result, _dragEffect2.transform);
				_dragEffect1.SetLayer(2, true);
				_dragEffect2.SetLayer(2, true);
			}
		}

		List<Transform> _parts = new List<Transform>();
		List<Transform> _rightPos = new List<Transform>();
		List<Transform> _effectPos = new List<Transform>();
		protected override void FindGameObject()
		{
			base.FindGameObject();
			_root = FindObjectInGame<Transform>("新汉字-西施关卡5-房子/零散部件");
			_rightPosRoot = FindObjectInGame<Transform>("新汉字-西施关卡5-房子/组装完成");
			_cameraPos = FindObjectInGame<Transform>("CameraEndPoint");
			_sceneCamera = FindObjectInGame<Camera>("Camera");
			_dragEffect1 = FindObjectInGame("拖尾特效");
			_dragEffect2 = FindObjectInGame("拖尾特效 (1)");
			// Sibling order matters: _parts[i], _effectPos[i] and _rightPos[i] must describe the
			// same piece, and each loose part needs at least one child.
			foreach (Transform trans in _root)
			{
				_parts.Add(trans);
				_effectPos.Add(trans.GetChild(0));
			}
			foreach (Transform trans in _rightPosRoot)
			{
				_rightPos.Add(trans);
			}
		}

		public const string NAME = "HsKongZi0305Block";

		Transform _root;
		Transform _rightPosRoot;
		Transform _cameraPos;
		Camera _sceneCamera;
		GameObject _dragEffect1;
		GameObject _dragEffect2;

		protected override void PlayRightSound()
		{
			base.PlayRightSound();
			PlayItemEffectRightSound();
		}

		/// <summary>
		/// Next part index, advanced by two per right answer: the first answer moves parts 0 and 1,
		/// the second parts 2 and 3.
		/// </summary>
		int _currentIndex;
		protected override void OnAnswerRight(HsGameItemBaseWidget item)
		{
			PlayItemColorEffectFlySound();
			SetMove(item,_itemEffect1,_dragEffect1,_currentIndex);
			_currentIndex++;
			// Only this move carries the callback, so the round is counted once per answer even
			// though two parts fly.
			SetMove(item,_itemEffect2,_dragEffect2,_currentIndex,()=>
			{
				_currentRoundCount++;
				AddTimeOut(()=>
				{
					// On the final round the camera pans to CameraEndPoint over one second before
					// the base handling runs; otherwise the base runs right after the 0.2 s wait.
					if (_currentRoundCount == RoundCount)
					{
						_sceneCamera.transform.DOMove(_cameraPos.position, 1).SetLink(_sceneCamera.gameObject).OnComplete(()=>
						{
							base.OnAnswerRight(item);
						});
						return;
					}
					base.OnAnswerRight(item);
				},0.2f);
			});
			_currentIndex++;
		}

		void SetMove(HsGameItemBaseWidget item,Transform effect,GameObject dragEffect,int index,System.Action action=null)
		{
			effect.transform.position = item.transform.position;
			// Toggling active restarts the effect from the item's position.
			effect.gameObject.SetActive(false);
			effect.gameObject.SetActive(true);
			effect.DOMove(OnSetPos(_effectPos[index].position,_sceneCamera),1).SetLink(effect.gameObject).OnComplete(()=>
			{
				// Reparenting the trail under the part's effect point makes it follow the part
				// during its flight.
				dragEffect.transform.SetParent(_effectPos[index],false);
				dragEffect.transform.localPosition = Vector3.zero;
				dragEffect.gameObject.SetActive(false);
				dragEffect.gameObject.SetActive(true);
				_parts[index].gameObject.SetLayer(2,true);
				// After this sound the effect point pulses to 1.1 times its scale after a
				// one-second delay, and the two yoyo loops return it to where it began.
				Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000017.ogg", Token);
				//拿起来
				_effectPos[index].DOScale(_effectPos[index].localScale*1.1f,0.07f).SetDelay(1).SetLoops(2,LoopType.Yoyo).SetLink(_effectPos[index].gameObject);
				// Rotation, scale and position all take one second, so the position tween's
				// completion marks the part's arrival, where its layer goes back from 2 to 0.
				_parts[index].DORotateQuaternion(_rightPos[index].rotation,1).SetLink(_parts[index].gameObject);
				_parts[index].DOScale(Vector3.one,1).SetLink(_parts[index].gameObject);
				_parts[index].DOMove(_rightPos[index].position,1).SetLink(_parts[index].gameObject).OnComplete(()=>
				{
					_parts[index].gameObject.SetLayer(0,true);
					// The action is null for the first move of each pair.
					action?.Invoke();
				});
			});
		}
	}
}
