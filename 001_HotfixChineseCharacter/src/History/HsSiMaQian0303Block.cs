/*
 * Runs a round-based answer game in which each correct answer flies one effect to a point on a
 * magic circle and lights that point. Load instantiates the circle prefab under the game prefab
 * with a fixed scale, position and rotation, and wraps it as a widget. InitGameData gathers the
 * character's skinned-mesh materials. After the last point lights, the circle's finish effect
 * plays and those materials fade. The camera then moves to its end point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cysharp.Threading.Tasks;
using static XPI.Res;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
	public class HsSiMaQian0303Block:HsGameBaseBlock
	{
		private MagicCircleWidget _magicCircle;
		private MagicCircleType _magicType;
		private Animator _duoBaoAnim;

		public const string NAME = "HsSiMaQian0303Block";
		private List<Material> _duBaoMaterials = new List<Material>();
		private Camera _sceneCamera;
		private Transform _cameraEndPoint;

		protected override void InitData()
		{
			base.InitData();
			_itemEffectPath = GetMagicCircleItemEffectPath(_magicType);
			_itemEffectNum = 1;

			_duoBaoAnim = FindObjectInGame<Animator>("多宝");
		}

		protected override async UniTask Load()
		{
			await base.Load().SuppressCancellationThrow();

			var icon = await AppCore.Res.LoadAsync<GameObject>(GetMagicCirclePath(_magicType), Token);
			// The block may be torn down while the prefab loads, so nothing further is built after
			// a destroy.
			if (Destroyed)
				return;

			// The circle is only created when the load returned an asset.
			if (icon != null && icon.Result != null)
			{
				var magic = GameObject.Instantiate(icon.Result, _view.GamePrefab.transform);
				magic.transform.localScale = Vector3.one * 1.35f;
				magic.transform.localPosition = new Vector3(37.6f, 0, 11.14f);
				magic.transform.localEulerAngles = new Vector3(25, 13.893f, 0);
				_magicCircle = AddWidget<MagicCircleWidget>(magic.transform);
			}

			await LoadDuobaoCommonAnimator(_duoBaoAnim).SuppressCancellationThrow();
			await LoadDuobaoClearMaterial(_duoBaoAnim.transform).SuppressCancellationThrow();
		}

		protected override void InitGameData()
		{
			base.InitGameData();
			// Only direct children of the character are scanned for skinned mesh renderers.
			for (int i = 0; i < _duoBaoAnim.transform.childCount; i++)
			{
				var smr = _duoBaoAnim.transform.GetChild(i).GetComponent<SkinnedMeshRenderer>();
				if (smr != null)
				{
					for (int j = 0; j < smr.materials.Length; j++)
					{
						// Every material is kept so that all of them can fade together on the
						// final round.
						_duBaoMaterials.Add(smr.materials[j]);
					}
				}
			}
		}

		protected override void PlayRightSound()
		{
			base.PlayRightSound();
			_itemEffectTrans[0].gameObject.SetActive(false);
			PlayItemEffectRightSound();
		}

		protected override void OnAnswerRight(HsGameItemBaseWidget item)
		{
			item.SpecialHide();
			PlayMagicCircleItemEffectSound(_magicType);
			_itemEffectTrans[0].position = item.transform.position;
			_itemEffectTrans[0].gameObject.SetActive(true);
			_itemEffectTrans[0].DOMove(OnSetPos(_magicCircle.Points[_currentRoundCount].position, _sceneCamera), 1f).SetLink(_itemEffectTrans[0].gameObject).OnComplete(() =>
			{
				// The point is lit with the pre-increment index. With RoundCount 3, the third
				// answer lights point 2, the count becomes 3, and the finish branch runs.
				_magicCircle.PlayPoint(_currentRoundCount);
				_currentRoundCount++;
				if (_currentRoundCount == RoundCount)
				{
					_magicCircle.PlayFinishEffect();
					for (int i = 0; i < _duBaoMaterials.Count; i++)
					{
						// Each material fades to alpha 0.3 over 1.2 s.
						_duBaoMaterials[i].DOFade(0.3f, 1.2f).SetLink(_duoBaoAnim.gameObject);
					}

					// The final round waits 0.5 s before the camera move and the base handling,
					// while other rounds wait 1 s.
					AddTimeOut(() =>
					{
						_sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_sceneCamera.gameObject);
						_duoBaoAnim.SetTrigger("Happy");
						PlayDuoBaoHappySound();
						base.OnAnswerRight(item);
					}, 0.5f);
				}
				else
				{
					AddTimeOut(() => { base.OnAnswerRight(item); }, 1f);
				}
			});
		}

		protected override void FindGameObject()
		{
			base.FindGameObject();
			_sceneCamera = FindObjectInGame<Camera>("Camera");
			_cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
        }
        
    }
}
