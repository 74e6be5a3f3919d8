/*
 * Runs a level in which each right answer sends a water trail from the item to wipe one of three
 * stains off a bamboo slip. After every third right answer the slip shrinks into an animated bag.
 * It then returns with all stains restored, or, on the final round, the bag moves to a display
 * point and shakes. _currentRoundCount picks the stain and decides when the bag sequence runs, and
 * the base OnAnswerRight runs only after each sequence finishes.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
	public class HsKongZi0402Block:HsGameBaseBlock
	{
		Transform _itemEffectTran;
		/// <summary>
		/// Saved in InitGameData so MoveToBag can put the slip back after hiding it in the bag.
		/// </summary>
		Vector3 _oriPos;
		Vector3 _oriSca;
		protected override void InitData()
		{
			base.InitData();
			_itemEffectPath = "historystory.seg/effect/水魔法拖尾/水魔法拖尾.prefab";
			_itemEffectNum = 1;
		}

		protected override void InitGameData()
		{
			base.InitGameData();
			_itemEffectTran = _itemEffectTrans[0];
			_oriPos = _zhuJian.localPosition;
			_oriSca = _zhuJian.localScale;
			LoadBag();
		}

		async void LoadBag()
		{
			var bagRes = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包.controller", Token);
			if(Destroyed) return;
			if (bagRes != null)
			{
				// The loaded controller is wrapped in an override controller for the bag Animator,
				// which later receives the Open, Put and Shake triggers.
				AnimatorOverrideController animatorOverrideController = new AnimatorOverrideController(bagRes.Result);
				_bagAnim.runtimeAnimatorController = animatorOverrideController;
			}
		}

		protected override void InitItems(List<string> words)
		{
			// Fixed x offsets for four item slots are applied before the base setup, so at least
			// four items are expected.
			Items[0].transform.parent.localPosition = new Vector3(-510,0);
			Items[1].transform.parent.localPosition = new Vector3(-225,0);
			Items[2].transform.parent.localPosition = new Vector3(55,0);
			Items[3].transform.parent.localPosition = new Vector3(340,0);
			base.InitItems(words);
		}

		public const string NAME = "HsKongZi0402Block";

		Animator _bagAnim;
		Transform _endPos;
		Transform _showPoint;
		Transform _zhuJian;
		Camera _sceneCamera;
		Transform[] _wuZi;
		protected override void FindGameObject()
		{
			base.FindGameObject();
			_bagAnim = FindObjectInGame<Animator>("书包场景/汉字@背包_剧情_NOani_0");
			_endPos = FindObjectInGame<Transform>("书包场景/汉字@背包_剧情_NOani_0/背包口");
			_showPoint = FindObjectInGame<Transform>("书包场景/背包展示点");
			_zhuJian = FindObjectInGame<Transform>("书包场景/竹简");
			_wuZi = new[]
			{
				FindObjectInGame<Transform>("书包场景/竹简/新汉字-孔子关卡-竹简污垢1"),
				FindObjectInGame<Transform>("书包场景/竹简/新汉字-孔子关卡-竹简污垢2"),
				FindObjectInGame<Transform>("书包场景/竹简/新汉字-孔子关卡-竹简污垢3")
			};
			_sceneCamera = FindObjectInGame<Camera>("书包场景/Camera");
		}

		protected override void OnAnswerRight(HsGameItemBaseWidget item)
		{
			item.SpecialHide();
			PlayItemWaterEffectFlySound();
			// The stain is picked before the count is incremented, so answers one, two and three
			// target stains 0, 1 and 2.
			var pos = OnSetPos(_wuZi[_currentRoundCount % _wuZi.Length].position,_sceneCamera);
			_itemEffectTran.transform.position = item.transform.position;
			_itemEffectTran.gameObject.SetActive(false);
			_itemEffectTran.gameObject.SetActive(true);
			_itemEffectTran.DOMove(pos,1).SetLink(_itemEffectTran.gameObject).OnComplete(()=>
			{
				// This is the same stain as the target, because the count has not yet been
				// incremented.
				_wuZi[_currentRoundCount%3].gameObject.SetActive(false);
				_currentRoundCount++;
				// For example, after the third right answer the count is 3, so the bag sequence
				// starts after 1 s. After the first or second answer it is 1 or 2, and the base
				// runs after 0.5 s.
				if (_currentRoundCount%3==0)
				{
					AddTimeOut(()=>
					{
						MoveToBag(item);
					},1);
				}
				else
				{
					AddTimeOut(()=>
					{
						base.OnAnswerRight(item);
					},0.5f);
				}
			});

		}

		void MoveToBag(HsGameItemBaseWidget item)
		{
			_bagAnim.SetTrigger("Open");
			PlayOpenBagSound();
			// Put comes 0.8 s after Open, and the slip's shrink and flight into the bag mouth wait
			// a further 0.4 s.
			AddTimeOut(()=>
			{
				_bagAnim.SetTrigger("Put");
				PlayPutBagSound();
				_zhuJian.DOScale(Vector3.one*0.1f, 0.6f).SetDelay(0.4f).SetLink(_zhuJian.gameObject);
				_zhuJian.DOMove(_endPos.position, 1).SetDelay(0.4f).SetLink(_zhuJian.gameObject).OnComplete(()=>
				{
					AddTimeOut(()=>
					{
						// A zero scale and a 1000-unit shift hide the slip once it reaches the
						// bag.
						_zhuJian.localScale = Vector3.zero;
						_zhuJian.position -= Vector3.right * 1000;
						// When this is not the final round, the slip regains its saved scale and
						// all its stains, then slides back to its saved local position before the
						// base handling runs.
						if (_currentRoundCount != RoundCount)
						{
							_zhuJian.localScale = _oriSca;
							for (int i = 0; i < _wuZi.Length; i++)
							{
								_wuZi[i].gameObject.SetActive(true);
							}
							_zhuJian.DOLocalMove(_oriPos, 0.5f).SetLink(_zhuJian.gameObject).OnComplete(()=>
							{
								base.OnAnswerRight(item);
							});
							return;
						}
						// On the final round the bag takes the show point's scale, rotation and
						// position over one second, then shakes.
						_bagAnim.transform.DOScale(_showPoint.localScale, 1).SetLink(_bagAnim.gameObject);
						_bagAnim.transform.DORotate(_showPoint.eulerAngles, 1).SetLink(_bagAnim.gameObject);
						_bagAnim.transform.DOMove(_showPoint.position, 1).SetLink(_bagAnim.gameObject).OnComplete(()=>
						{
							_bagAnim.SetTrigger("Shake");
							base.OnAnswerRight(item);
						});
					},0.5f);
				});
			},0.8f);
		}
	}
}
