/*
 * Runs a magic-circle round game. The circle prefab is loaded asynchronously in Load and placed
 * under the game prefab. Each right answer sends _itemEffectNum effects from the chosen item to
 * consecutive circle points, lighting each point when its effect arrives. _currentIndex keeps
 * rising across rounds, so answers fill the points in order. Only the last effect of a round
 * advances _currentRoundCount; on the final round the finish effect, camera move and bird scale-up
 * play before base handling.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix
{
	namespace ChineseCharacter.History
	{
		public class HsCangJie0205Block : HsGameBaseBlock
		{
			public const string NAME = nameof(HsCangJie0205Block);
			private Camera _sceneCamera;
			private Transform _endCameraPoint;
			private MagicCircleWidget _magicCircle;
			private MagicCircleType _magicType;
			private int _currentIndex;
			private Transform _bird;

			protected override void InitData()
			{
				base.InitData();
				_itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
				_itemEffectNum = 2;
			}

			protected override async UniTask Load()
			{
				await base.Load().SuppressCancellationThrow();
				var resPath = GetMagicCirclePath(_magicType);
				var result = await AppCore.Res.LoadAsync<GameObject>(resPath, Token);
				// The block may be destroyed while the load is awaited; returning here avoids
				// instantiating into a torn-down view.
				if(Destroyed)
				{
					return;
				}
				// If the load yields nothing, _magicCircle stays unset and SetMove depends on it.
				if (result != null && result.Result != null)
				{
					var magic = Object.Instantiate(result.Result, _view.GamePrefab.transform);
					magic.transform.localScale = Vector3.one * 1.35f;
					magic.transform.localPosition = new Vector3(-0.83f, 0.03f, 4.57f);
					magic.transform.localEulerAngles = new Vector3(25f, 0f, 0f);
					_magicCircle = AddWidget<MagicCircleWidget>(magic.transform);
				}
			}

			protected override void FindGameObject()
			{
				base.FindGameObject();
				_sceneCamera = FindObjectInGame<Camera>("Camera");
				_endCameraPoint = FindObjectInGame<Transform>("CameraEnd");
				_bird = FindObjectInGame<Transform>("大鹏鸟_NOani_0");
			}

			protected override void InitGameData()
			{
				base.InitGameData();
				_bird.GetComponent<Animator>().SetTrigger("倒地");
			}

			protected override void PlayRightSound()
			{
				base.PlayRightSound();
				PlayItemEffectRightSound();
			}

			protected override void OnAnswerRight(HsGameItemBaseWidget item)
			{
				for (int i = 0; i < _itemEffectNum; i++)
				{
					// With two effects per answer, round one uses circle points 0 and 1, and round
					// two uses points 2 and 3.
					_itemEffectTrans[i].position = item.transform.position;
					// Every call gets the callback, but SetMove invokes it only for the last
					// effect, so base.OnAnswerRight runs once per answer.
					SetMove(_itemEffectTrans[i], _currentIndex, i == _itemEffectNum - 1, () =>
					{
						base.OnAnswerRight(item);
					});
					_currentIndex++;
				}
			}

			private void SetMove(Transform effect, int index, bool isLast, System.Action action)
			{
				PlayMagicCircleItemEffectSound(_magicType);
				effect.gameObject.SetActive(false);
				effect.gameObject.SetActive(true);
				// OnSetPos maps the circle point to a position for the scene camera so the effect
				// lands over it.
				effect.DOMove(OnSetPos(_magicCircle.Points[index], _sceneCamera), 1f).SetLink(effect.gameObject).OnComplete(() =>
				{
					_magicCircle.PlayPoint(index);
					if (isLast)
					{
						// The round counter advances 0.5 s after the last point lights. The final
						// round's callback waits for the 2 s bird scale to finish.
						AddTimeOut(delegate
						{
							_currentRoundCount++;
							if (_currentRoundCount == RoundCount)
							{
								_magicCircle.PlayFinishEffect();
								_sceneCamera.transform.DOMove(_endCameraPoint.position, 2f).SetLink(_sceneCamera.gameObject);
								_bird.DOScale(2f, 2f).SetLink(_bird.gameObject).OnComplete(() =>
								{
									action?.Invoke();
								});
							}
							else
							{
								action?.Invoke();
							}
						}, 0.5f);
					}
				});
			}
		}
	}
}
