/*
 * Runs an answer block that fills the points of a 土魔法阵 magic circle, one per right answer, and
 * then reveals a summoned object. Load instantiates the circle prefab under the game prefab and
 * wraps it in a MagicCircleWidget. Each right answer flies the single item effect from the item to
 * the circle point for _currentRoundCount, lights that point and increases the counter. After the
 * last point, the finish effect plays and the summoned object grows in while the camera moves to
 * its end point; the base right-answer handling waits for this, while earlier rounds call it as
 * soon as the point is lit.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
	public class HsXuanZang0402Block : HsGameBaseBlock
	{
		public new const string NAME = "HsXuanZang0402Block";
		

		private Camera               _sceneCamera;
		private Transform            _cameraEndPoint;
		private Transform            _summoned;
		private MagicCircleWidget    _magicCircle;
		/// <summary>
		/// This one value drives the effect path, the circle prefab and the effect sound, so all
		/// three stay matched.
		/// </summary>
		private MagicCircleType      _magicType = MagicCircleType.土魔法阵;

		protected override void InitData()
		{
			base.InitData();
			_itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
			_itemEffectNum  = 1;
		}

		protected override async UniTask Load()
		{
			await base.Load().SuppressCancellationThrow();

			var res = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
			// Skipped if the block was destroyed during the await or the load returned nothing,
			// which leaves _magicCircle null.
			if (!Destroyed && res != null && res.Result != null)
			{
				var magicCircle = Object.Instantiate(res.Result, _view.GamePrefab.transform);
				magicCircle.transform.localScale       = Vector3.one;
				// Gives the circle a fixed local placement relative to the game prefab, with unit
				// scale and no rotation.
				magicCircle.transform.localPosition    = new Vector3(0.11f, 0f, -1.07f);
				magicCircle.transform.localEulerAngles = Vector3.zero;
				_magicCircle                           = AddWidget<MagicCircleWidget>(magicCircle.transform);
			}
		}

		protected override void InitItems(List<string> words)
		{
			base.InitItems(words);
			// Keeps the flying effect hidden until the first right answer shows it.
			_itemEffectTrans[0].gameObject.SetActive(false);
		}

		protected override void PlayRightSound()
		{
			base.PlayRightSound();
			PlayItemEffectRightSound();
		}

		protected override void OnAnswerRight(HsGameItemBaseWidget item)
		{
			item.SpecialHide();
			PlayMagicCircleItemEffectSound(_magicType);
			_itemEffectTrans[0].position = item.transform.position;
			_itemEffectTrans[0].gameObject.SetActive(true);
			// Points must hold at least RoundCount entries; with RoundCount 3, the answers use
			// Points[0], Points[1] and Points[2].
			_itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
			                                                                                                                                                       {
				                                                                                                                                                       _magicCircle.PlayPoint(_currentRoundCount);
				                                                                                                                                                       // Increased after PlayPoint so that the lit point is
				                                                                                                                                                       // the one the effect flew to.
				                                                                                                                                                       _currentRoundCount++;
				                                                                                                                                                       if (_currentRoundCount == RoundCount)
				                                                                                                                                                       {
					                                                                                                                                                       _magicCircle.PlayFinishEffect();
					                                                                                                                                                       _summoned.gameObject.SetActive(true);
					                                                                                                                                                       _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_sceneCamera.gameObject);
					                                                                                                                                                       // From() tweens the scale from 0 up to the scale the
					                                                                                                                                                       // object already has, over the same 1.2 seconds as
					                                                                                                                                                       // the camera move, and the base handler runs when it
					                                                                                                                                                       // ends.
					                                                                                                                                                       _summoned.DOScale(0, 1.2f).From().SetLink(_summoned.gameObject).OnComplete(() => { base.OnAnswerRight(item); });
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
			_sceneCamera    = FindObjectInGame<Camera>("Camera");
			_cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
			_summoned       = FindObjectInGame<Transform>("新汉字-玄奘关卡-钟");
		}
	}
}
