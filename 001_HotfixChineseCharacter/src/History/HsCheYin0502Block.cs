/*
 * Runs a round in which each correct answer hides the chosen item and flies one effect object onto
 * a point of a water magic circle. Load first awaits the base load and then instantiates the
 * circle prefab under the game prefab, wrapping it as a widget. Points are filled in order of the
 * round counter. The final round adds a finish effect, a camera move and a board scale-up before
 * the base answer handler runs.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
	public class HsCheYin0502Block : HsGameBaseBlock
	{
		#region 变量
		private MagicCircleType _magicType = MagicCircleType.水魔法阵;
		private MagicCircleWidget _magicCircle;

		private Camera _sceneCamera;
		private Transform _cameraEndPoint;
		private Transform _board;
		#endregion

		public const string NAME = "HsCheYin0502Block";

		#region 系统函数
		protected override void InitData()
		{
			base.InitData();

			_itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
			_itemEffectNum = 1;
		}

		protected override async UniTask Load()
		{
			// SuppressCancellationThrow stops a cancelled base load from throwing here. The
			// Destroyed check after the circle load stops work on a removed block.
			await base.Load().SuppressCancellationThrow();

			var res = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
			if (Destroyed) return;

			// If the circle fails to load, `_magicCircle` stays null, and OnAnswerRight
			// dereferences it.
			if (res != null && res.Result != null)
			{
				var magicCircleView = GameObject.Instantiate(res.Result, _view.GamePrefab.transform);
				magicCircleView.transform.localScale = Vector3.one * 1.35f;
				magicCircleView.transform.localPosition = new Vector3(7.01f, 0f, 1.46f);
				magicCircleView.transform.localEulerAngles = Vector3.zero;

				_magicCircle = AddWidget<MagicCircleWidget>(magicCircleView.transform);
			}
		}

		protected override void InitItems(System.Collections.Generic.List<string> words)
		{
			// The shared effect is hidden before the items are built, so it first appears on the
			// first correct answer.
			_itemEffectTrans[0].gameObject.SetActive(false);
			base.InitItems(words);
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

			// The point is chosen before the counter is incremented, so round 0 targets Points[0].
			// The circle therefore needs at least RoundCount points. The world position is
			// converted through the scene camera.
			_itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1f).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
			{
				_magicCircle.PlayPoint(_currentRoundCount);

				_currentRoundCount++;
				if (_currentRoundCount == RoundCount)
				{
					_magicCircle.PlayFinishEffect();
					_sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_sceneCamera.gameObject);
					_board.DOScale(1.47f, 1.2f).SetLink(_board.gameObject);

					// Both branches hand off to the base handler after the same timeout. The final
					// round differs only in the extra finish effects started above.
					AddTimeOut(() =>
					{
						base.OnAnswerRight(item);
					}, 1);
				}
				else
				{
					AddTimeOut(() =>
					{
						base.OnAnswerRight(item);
					}, 1);
				}
			});
		}
		#endregion

		#region 方法
		protected override void FindGameObject()
		{
			base.FindGameObject();
			_sceneCamera = FindObjectInGame<Camera>("Camera");
			_cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
			_board = FindObjectInGame<Transform>("新汉字-徐霞客关卡-冰块滑板");
		}
		#endregion
	}
}
