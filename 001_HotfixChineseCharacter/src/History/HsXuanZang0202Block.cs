/*
 * Runs a round-based game in which each right answer flies a scene prop into a backpack. After the
 * final round, the game clears the leftover props and presents the bag. FindGameObject collects
 * the props under one parent into _itemAllList. InitItems reorders that list and places one answer
 * widget over each of the first four props. OnAnswerRight sends the matched prop along a curved
 * path into the bag, and the base right-answer handling runs only after the flight ends, or after
 * the bag presentation on the last round.
 */
using System;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.AI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
	public class HsXuanZang0202Block : HsGameBaseBlock
	{
		/// <summary>
		/// _scale, _offestY and _offestZ shape the curve in GetPath: where the middle point sits
		/// along the straight line, and how far it is lifted along the end point's up and forward
		/// axes.
		/// </summary>
		private readonly float _scale = 0.75f;

		private readonly float _offestY = 2f;

		private readonly float _offestZ = 0.5f;

		private Camera _sceneCamera;

		private Animator _packageAnim;

		private Transform _endPoint;

		private Transform _itemAll;

		private List<Transform> _currentItemLists = new List<Transform>();

		/// <summary>
		/// Every GetPath call reuses this array, which holds the start, raised middle and end of
		/// the latest flight.
		/// </summary>
		private Vector3[] _paths = new Vector3[3];

		private List<Transform> _itemAllList = new List<Transform>();

		private Transform _showPoint;

		private GameObject _dispearEffect;

		public const string NAME = "HsXuanZang0202Block";

		protected override void InitData()
		{
			base.InitData();
			_proxy.isLoadStayItemEffect = false;
		}

		protected override void AddItemWidget(int index, Transform tran)
		{
			Items[index] = AddWidget<HsXuanZang0202ItemWidget>(tran);
		}

		protected override void InitGameData()
		{
			base.InitGameData();
			LoadBag();
		}

		private async void LoadBag()
		{
			IRes<RuntimeAnimatorController> res = await Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", base.Token);
			// Destroyed is checked because the await can finish after the block is torn down.
			if (!Destroyed && res != null)
			{
				AnimatorOverrideController runtimeAnimatorController = new AnimatorOverrideController(res.Result);
				_packageAnim.runtimeAnimatorController = runtimeAnimatorController;
			}
		}

		protected override void InitItems(List<string> words)
		{
			_currentItemLists.Clear();
			_itemAllList.OutOfOrder();
			// The first four props are taken after reordering, so the prop parent needs at least
			// four children and Items at most four entries.
			for (int i = 0; i < 4; i++)
			{
				_currentItemLists.Add(_itemAllList[i]);
			}
			for (int j = 0; j < Items.Length; j++)
			{
				// Each widget sits at the position OnSetPos derives from its prop's world position
				// through the scene camera.
				Vector3 position = OnSetPos(_currentItemLists[j].position, _sceneCamera);
				Items[j].transform.position = position;
				((HsXuanZang0202ItemWidget)Items[j]).SetItem(_currentItemLists[j]);
			}
			base.InitItems(words);
		}

		protected override void PlayRightSound()
		{
			base.PlayRightSound();
			_packageAnim.SetTrigger("Open");
			PlayOpenBagSound();
		}

		protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
		{
			HsXuanZang0202ItemWidget item = (HsXuanZang0202ItemWidget)itemBase;
			item.SpecialHide();
			// The answered prop leaves _itemAllList, so after the last round the list holds only
			// the props that were never chosen.
			_itemAllList.Remove(item.Item);
			_currentRoundCount++;
			OnFlyToBag(item.Item, item);
			// Put fires while the prop is still flying, since the path takes 1.2 s.
			AddTimeOut(delegate
			{
				_packageAnim.SetTrigger("Put");
			}, 0.8f);
		}

		private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
		{
			// Example: start (0,0,0), end (4,0,0), up (0,1,0), forward (0,0,1); 75% along gives
			// (3,0,0), so the middle point becomes (3,2,0.5).
			Vector3 vector = (endPos - starPos) * _scale + starPos;
			_paths[0] = starPos;
			_paths[1] = vector + _endPoint.up * _offestY + _endPoint.forward * _offestZ;
			_paths[2] = endPos;
			return _paths;
		}

		private void OnFlyToBag(Transform trans, HsXuanZang0202ItemWidget item)
		{
			// The prop shrinks between 0.4 s and 1.2 s, vanishing as the path ends.
			trans.DOScale(0f, 0.8f).SetDelay(0.4f).OnStart(delegate
			{
				PlayPutBagSound();
			});
			// GetPath fills _paths, the same array passed to DOPath, so its return value is
			// ignored.
			GetPath(trans.position, _endPoint.position);
			trans.DOPath(_paths, 1.2f, PathType.CatmullRom).OnStart(delegate
			{
				trans.gameObject.SetLayer(0, true);
			}).OnComplete(delegate
			{
				trans.gameObject.SetActive(value: false);
				if (_currentRoundCount >= RoundCount)
				{
					// The last remaining prop reuses the scene's own effect object, while the
					// others get copies under the same parent; each prop is scaled to zero instead
					// of being deactivated.
					for (int i = 0; i < _itemAllList.Count; i++)
					{
						if (i == _itemAllList.Count - 1)
						{
							_dispearEffect.transform.position = _itemAllList[i].transform.position;
							EffectManager.PlayHolders(_dispearEffect.name, _dispearEffect);
							_itemAllList[i].localScale = Vector3.zero;
							continue;
						}
						GameObject gameObject = UnityEngine.Object.Instantiate(_dispearEffect, _itemAllList[i].transform.position, Quaternion.identity, _dispearEffect.transform.parent);
						EffectManager.PlayHolders(gameObject.name, gameObject);
						_itemAllList[i].localScale = Vector3.zero;
					}
					// After 0.8 s the bag rotates, scales and moves to _showPoint over 1 s, and
					// only when the move completes does it shake and call the base handler.
					AddTimeOut(delegate
					{
						_packageAnim.transform.DOLocalRotate(_showPoint.localEulerAngles, 1f).SetLink(_packageAnim.gameObject);
						_packageAnim.transform.DOScale(_showPoint.localScale, 1f).SetLink(_packageAnim.gameObject);
						_packageAnim.transform.DOMove(_showPoint.position, 1f).SetLink(_packageAnim.gameObject).OnComplete(delegate
						{
							_packageAnim.SetTrigger("Shake");
							base.OnAnswerRight(item);
						});
					}, 0.8f);
				}
				else
				{
					base.OnAnswerRight(item);
				}
			});
		}

		protected override void FindGameObject()
		{
			base.FindGameObject();
			_sceneCamera = FindObjectInGame<Camera>("Camera");
			_packageAnim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0");
			_endPoint = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0/EndPoint");
			_itemAll = FindObjectInGame<Transform>("道具");
			_showPoint = FindObjectInGame<Transform>("Camera/BagPoint (1)");
			_dispearEffect = FindObjectInGame("帐篷消失特效");
			foreach (Transform child in _itemAll)
			{
				_itemAllList.Add(child);
			}
		}
	}
}
