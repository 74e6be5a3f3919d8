/*
 * Hides answer items behind grass clumps picked from a pool of the scene's clump children. Each
 * round reorders the pool, takes its first four, and places items just above their screen
 * positions. A right answer removes that clump from the pool, plays a disappearing effect and
 * grows a foot model in its place. After the last round, every clump still in the pool is revealed
 * the same way in a stagger before base handling. _itemAllList is shared by item setup, answer
 * handling and the final reveal.
 */
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix
{
	namespace ChineseCharacter.History
	{
		public class HsCangJie0302Block : HsGameBaseBlock
		{
			private AnimationCurve _curve;
			public const string NAME = nameof(HsCangJie0302Block);
			private Camera _targetCamera;
			private List<Transform> _currentItemLists = new List<Transform>();
			private Vector3[] _paths = new Vector3[3];
			private GameObject _caoEffect;
			private Transform _itemAll;
			private List<Transform> _itemAllList = new List<Transform>();

			protected override void InitData()
			{
				base.InitData();
				_proxy.isLoadStayItemEffect = false;
			}

			protected override void FindGameObject()
			{
				base.FindGameObject();
				_targetCamera = FindObjectInGame<Camera>("Camera");
				_itemAll = FindObjectInGame<Transform>("草丛");
				// The pool is built once from the clump root's children and only shrinks as clumps
				// are answered.
				for (var i = 0; i < _itemAll.childCount; i++)
				{
					_itemAllList.Add(_itemAll.GetChild(i));
				}
				_caoEffect = FindObjectInGame("帐篷消失特效");
			}

			protected override void AddItemWidget(int index, Transform tran)
			{
				Items[index] = AddWidget<HsCangJie0302ItemWidget>(tran);
			}

			protected override void InitGameData()
			{
				base.InitGameData();
				if (AppCore.ComplexData != null)
				{
					_curve = AppCore.ComplexData.GetCurve("仓颉_关卡3-2");
				}
				else
				{
					// A flat fallback curve is used when ComplexData is unavailable, so the foot
					// scale tweens still have an ease to use.
					_curve = AnimationCurve.Constant(0.0f, 1.0f, 0.0f);
				}
			}

			protected override void InitItems(List<string> words)
			{
				_currentItemLists.Clear();
				_itemAllList.OutOfOrder();
				// Items at index 4 and above would have no clump, and the pool must still hold
				// four entries at each round.
				for (var i = 0; i < 4; i++)
				{
					_currentItemLists.Add(_itemAllList[i]);
				}
				for (var i = 0; i < Items.Length; i++)
				{
					Vector3 pos = OnSetPos(_currentItemLists[i].position, _targetCamera);
					// The 60-unit lift is scaled by the UI root's scale; for example, a scale of
					// 0.01 raises the item by 0.6 world units.
					pos.y += 60 * AppCore.UI.UIRoot.transform.localScale.x;
					Items[i].transform.position = pos;
					((HsCangJie0302ItemWidget)Items[i]).SetItem(_currentItemLists[i]);
				}

				base.InitItems(words);
			}

			protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
			{
				HsCangJie0302ItemWidget item = (HsCangJie0302ItemWidget) itemBase;
				itemBase.SpecialHide();
				// CaoCong's parent is the pool entry passed to SetItem. Removing it keeps that
				// clump out of later rounds and out of the final reveal.
				_itemAllList.Remove(item.CaoCong.parent);
				_currentRoundCount++;
				Audio.Sound.PlayAsync("hscharactercangjie.seg/audio/sound/cjhd0302001.ogg", Token);
				App.Main.EffectManager.HideHolders(_caoEffect.name, _caoEffect);
				// The one effect object is reparented and moved to each answered clump instead of
				// being cloned.
				_caoEffect.transform.SetParent(item.CaoCong.parent);
				_caoEffect.transform.position = item.Foot.position;
				App.Main.EffectManager.PlayHolders(_caoEffect.name, _caoEffect);
				item.CaoCong.gameObject.SetActive(false);
				item.Foot.localScale = Vector3.zero;
				item.Foot.gameObject.SetActive(true);
				item.Foot.DOScale(0.25f, 0.5f).SetEase(_curve).SetLink(item.Foot.gameObject);
				AddTimeOut(delegate()
				{
					if (_currentRoundCount >= RoundCount)
					{
						var index = 0;
						foreach (var transform in _itemAllList)
						{
							// Each remaining pool entry is expected to hold its grass at child 0
							// and its foot at child 1.
							OnEndShow(transform.GetChild(0), transform.GetChild(1), index);
							index++;
						}
						AddTimeOut(() =>
						{
							base.OnAnswerRight(item);
						}, 1.2f);
					}
					else
					{
						base.OnAnswerRight(item);
					}
				}, 0.5f);
			}

			private void OnEndShow(Transform cao, Transform foot, int count)
			{
				// Entry n is revealed after 0.1 × n s, so the fifth entry waits 0.4 s. The last
				// entry reuses _caoEffect, and every other entry gets its own clone, so earlier
				// effects are not moved mid-play.
				AddTimeOut(() =>
				{
					if (count == _itemAllList.Count - 1)
					{
						_caoEffect.transform.SetParent(cao.parent);
						_caoEffect.transform.position = foot.position;
						App.Main.EffectManager.PlayHolders(_caoEffect.name, _caoEffect);
					}
					else
					{
						var effect = Object.Instantiate(_caoEffect);
						effect.transform.SetParent(cao.parent);
						effect.transform.position = foot.position;
						App.Main.EffectManager.PlayHolders(effect.name, effect);
					}
					cao.gameObject.SetActive(false);
					foot.localScale = Vector3.zero;
					foot.gameObject.SetActive(true);
					foot.DOScale(0.25f, 0.5f).SetEase(_curve).SetLink(foot.gameObject);
		
				}, 0.1f * count);
			
			}
		}
	}
}
