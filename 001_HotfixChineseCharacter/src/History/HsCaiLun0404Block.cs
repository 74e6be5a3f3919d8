/*
 * Shows a flying-part animation for each correct answer in this round-based game. Load fetches an
 * item prefab before base loading. Each item widget then gets its own instance of that prefab. On
 * a right answer, the item's effect point is converted from UI-camera screen space into scene
 * world space. The part for the current round is placed there, shown, and tweened back to its own
 * position. Only when that tween completes does the round counter advance and the base answer
 * handling run. The last round also shrinks every part and closes the animator first.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Cysharp.Threading.Tasks;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
	public class HsCaiLun0404Block : HsGameBaseBlock
	{
		#region Field

		public const string NAME = "HsCaiLun0404Block";

		private GameObject _itemPre;
		/// <summary>
		/// Depth added to the scene camera's z when converting the effect's screen point back into
		/// world space.
		/// </summary>
		private readonly float _dep = 2;
		private Vector3 _characterTargetPosition;
		private Transform _path;
		private Animator _anim;
		private Camera _sceneCamera;

		/// <summary>
		/// Parts indexed by round, filled from the first 18 children of the item root;
		/// _currentRoundCount must stay below its length.
		/// </summary>
		private Transform[] _partsPos;

		#endregion

		#region Lifecycle

		protected override void InitData()
		{
			base.InitData();
			_proxy.isLoadStayItemEffect = false;
		}

		/// <summary>
		/// If the block is destroyed during the await, it returns without running base loading. A
		/// failed load leaves _itemPre null, and items then get no prefab instance.
		/// </summary>
		protected override async UniTask Load()
		{
			IRes<GameObject> item1Res =
				await AppCore.Res.LoadAsync<GameObject>("hscharactercailun.seg/prefab/item/请柬.prefab", Token);
			if (Destroyed)
				return;
			if (item1Res != null && item1Res.Result != null)
			{
				_itemPre = item1Res.Result;
			}

			await base.Load().SuppressCancellationThrow();
		}

		protected override void AddItemWidget(int index, Transform tran)
		{
			Items[index] = AddWidget<HsCaiLun0404ItemWidget>(tran);
			// Without a prefab the widget is still registered but SetItem is never called, so its
			// Effect stays unset.
			if (_itemPre != null)
			{
				GameObject obj = UnityEngine.Object.Instantiate(_itemPre, tran);
				((HsCaiLun0404ItemWidget)Items[index]).SetItem(obj.transform);
			}
		}

		protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
		{
			itemBase.SpecialHide();
			HsCaiLun0404ItemWidget item = (HsCaiLun0404ItemWidget)itemBase;
			Vector3 invi = AppCore.UI.UICamera.WorldToScreenPoint(item.Effect.position);
			// Captured before the part is moved below, so the path still ends at the part's
			// original resting position.
			Vector3 targetPositio = _partsPos[_currentRoundCount].position;
			invi.z = _sceneCamera.transform.position.z + _dep;
			invi = _sceneCamera.ScreenToWorldPoint(invi);

			var path = new[] { _path.position, targetPositio };

			Audio.Sound.PlayAsync("hscharactercailun.seg/audio/sound/cl0404001.ogg", Token);
			item.Effect.localScale = Vector3.zero;
			_partsPos[_currentRoundCount].position = invi;
			_partsPos[_currentRoundCount].gameObject.SetActive(true);
			// The path runs from the effect's world point through _path to the stored target over
			// one second; linking to the part's object ends the tween if that object is destroyed.
			_partsPos[_currentRoundCount].DOPath(path, 1, PathType.CatmullRom).SetLink(_partsPos[_currentRoundCount].gameObject).OnComplete(() =>
			{
				// The counter advances only after the flight ends, so _partsPos above indexes the
				// round that was just answered.
				_currentRoundCount += 1;
				if (_currentRoundCount == RoundCount)
				{
					// Scheduled at 2.04 while the closing step runs at 1, so this sound plays
					// after the parts have shrunk.
					AddTimeOut(() =>
					{
						Audio.Sound.PlayAsync("hscharactercailun.seg/audio/sound/cl0404003.ogg", Token);
					}, 2.04f);
					AddTimeOut(() =>
					{
						for (int i = 0; i < _partsPos.Length; i++)
						{
							_partsPos[i].transform.DOScale(0, 0.5f).SetLink(_partsPos[i].gameObject);
						}
						
						
						Audio.Sound.PlayAsync("hscharactercailun.seg/audio/sound/cl0404002.ogg", Token);
						_anim.SetTrigger("Close");
						base.OnAnswerRight(item);
					}, 1f);
					// Returning here defers the base answer handling on the last round until the
					// scheduled closing step.
					return;
				}

				base.OnAnswerRight(item);
			});
		}

		#endregion
		#region Function

		protected override void FindGameObject()
		{
			base.FindGameObject();
			Transform itemRoot = FindObjectInGame<Transform>("毕月乌/汉字@毕月乌_互动_道具_NOani_0/Bn_bag_beidai_01/Bn_bag_beidai_02/新汉字-蔡伦关卡-背包");
			_path = itemRoot.Find("pos");
			_partsPos = new Transform[18];
			// Requires the item root to have at least 18 children, or GetChild fails.
			for (int i = 0; i < _partsPos.Length; i++)
			{
				_partsPos[i] = itemRoot.GetChild(i);
			}

			_anim = FindObjectInGame<Animator>("毕月乌/汉字@毕月乌_互动_道具_NOani_0");
			_sceneCamera = FindObjectInGame<Camera>("Camera");
		}

		#endregion
	}
}
