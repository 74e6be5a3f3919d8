/*
 * Runs a cutting game: an item prefab is loaded and copied under each answer item, and each
 * correct answer plays a scissor cut that hides one straw object. The scissor starts at the tapped
 * item's on-screen spot, tweens to that round's target, plays its cut animation, sound and effect,
 * then hides. `_currentRoundCount` selects both the scissor target and the straw object for each
 * round. The base answer handling is deferred until the cut ends. After the last round the garden
 * first moves and scales into place. `InitGameData` reads `_scissorAnim` and `_targetCamera`, so
 * `FindGameObject` must have run first.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History {
	/// <summary>
	///     汉字演变-剪草
	/// </summary>
	public class HsCheYin0303Block : HsGameBaseBlock {
		public  const  string    NAME = "HsCheYin0303Block";
		private Camera           _targetCamera;
		private Animator         _scissorAnim;
		private Transform        _scissorTran;
		private Vector3          _scissorEuler;
		private float            _distance;
		private GameObject       _scissorObj;
		private GameObject       _scissorEffect;
		private Transform        _garden;
		private Transform        _gardenPos;
		private GameObject[]     _strawObjs;
		private Transform[]      _scissorPosTrans;
		private GameObject       _itemPre;
		protected override void InitData() {
			base.InitData();
			_proxy.isLoadStayItemEffect = false;
		}
		protected override void InitGameData() {
			base.InitGameData();
			_scissorTran   = _scissorAnim.transform;
			_scissorEuler  = _scissorTran.localEulerAngles;
			// A perspective camera's `ScreenPointToRay` starts its ray on the near plane, so
			// subtracting `nearClipPlane` makes `GetPoint(_distance)` in `CutStraw` place the
			// scissor at about its original depth.
			_distance      = Vector3.Distance(_targetCamera.transform.position, _scissorTran.position) - _targetCamera.nearClipPlane;
		}
		protected override async UniTask Load() {
			var itemPre = await AppCore.Res.LoadAsync<GameObject>(R.Misc.History.hscharactercheyin_seg.prefab.item._jian_dao_prefab, Token);
			// If the block was destroyed during the await, it stops here and the base load never
			// runs.
			if (Destroyed)
				return;
			if (itemPre is {Result: not null})
				_itemPre = itemPre.Result;
			await base.Load().SuppressCancellationThrow();
		}
		protected override void FindGameObject() {
			base.FindGameObject();
			_targetCamera        = FindObjectInGame<Camera>("Camera");
			_scissorAnim         = FindObjectInGame<Animator>("剪刀");
			_scissorObj          = FindObjectInGame("剪刀/剪刀");
			_scissorEffect       = FindObjectInGame("剪刀/jiandao_ 00/jiandao_ 01/jiandao_ 02/剪植物特效");
			_garden              = FindObjectInGame<Transform>("花园");
			_gardenPos           = FindObjectInGame<Transform>("花园位置");
			// Assumes the garden has at least 12 children; `GetChild` throws for a missing index.
			_strawObjs           = new GameObject[12];
			for (int i = 0; i < 12; i++)
				_strawObjs[i] = _garden.GetChild(i).gameObject;
			var scissorPos       = FindObjectInGame<Transform>("剪刀位置");
			_scissorPosTrans     = new Transform[scissorPos.childCount];
			for (int i = 0; i < _scissorPosTrans.Length; i++) 
				_scissorPosTrans[i] = scissorPos.GetChild(i);
		}
		protected override void AddItemWidget(int index, Transform tran) {
			Items[index] = AddWidget<HsCheYin0303ItemWidget>(tran);
			if (_itemPre != null) {
				var itemPre = Object.Instantiate(_itemPre, tran);
				((HsCheYin0303ItemWidget)Items[index]).SetItem(itemPre.transform);
			}
		}
		protected override void OnAnswerRight(HsGameItemBaseWidget itemBase) {
			var item = (HsCheYin0303ItemWidget)itemBase;
			item.SpecialHide();
			// The straw is cut in a coroutine, and the base answer handling runs only at its end.
			AddCoroutine(CutStraw(item));
		}
		private IEnumerator CutStraw(HsCheYin0303ItemWidget item) {
			// Projects the item's UI position to the screen with the UI camera, then casts a ray
			// from the scene camera so the scissor appears over the tapped item.
			_scissorTran.position = _targetCamera.ScreenPointToRay(AppCore.UI.UICamera.WorldToScreenPoint(item.ScissorTran.position)).GetPoint(_distance);
			_scissorTran.localEulerAngles = _scissorEuler;
			_scissorObj.SetActive(true);
			item.ScissorTran.gameObject.SetActive(false);
			// These 1-second tweens match the 1-second wait below. `SetLink` kills them if the
			// scissor object is destroyed.
			_scissorTran.DOMove(_scissorPosTrans[_currentRoundCount].position, 1).SetLink(_scissorTran.gameObject);
			_scissorTran.DORotate(_scissorPosTrans[_currentRoundCount].eulerAngles, 1).SetLink(_scissorTran.gameObject);
			_scissorTran.DOScale( _scissorPosTrans[_currentRoundCount].lossyScale, 1).SetLink(_scissorTran.gameObject);
			yield return Coro.Wait(1);
			_scissorAnim.SetTrigger("Play");
			Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0303001.ogg", Token);
			yield return Coro.Wait(0.3f);
			EffectManager.PlayHolders(_scissorEffect.name, _scissorEffect);
			_strawObjs[_currentRoundCount].gameObject.SetActive(false);
			yield return Coro.Wait(0.3f);
			_scissorAnim.SetTrigger("End");
			_scissorObj.SetActive(false);
			// For example, with `RoundCount` 3 the third cut raises the count to 3. The garden
			// then tweens for 1.2 s, and base handling runs in the move's `OnComplete`.
			_currentRoundCount++;
			if (_currentRoundCount == RoundCount) {
				_garden.DOMove(_gardenPos.position, 1.2f).SetLink(_garden.gameObject).OnComplete(()=>base.OnAnswerRight(item));
				_garden.DOScale(_gardenPos.lossyScale, 1.2f).SetLink(_garden.gameObject);
			}
			else 
				base.OnAnswerRight(item);
		}
	}
}
