/*
 * Runs a fight round game: a combat prefab is built under the game prefab, and each item is placed
 * at a combat end point as seen through the scene camera. A right answer starts a coroutine that
 * plays the attack animation and effect and waits for the combat's hit. It then either ends the
 * fight with a camera move or lets the character escape, and only after that does the base answer
 * handler run. A wrong answer plays the same attack with the combat's miss.
 */
using System.Collections;
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using static XPI.Res;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
	public class HsSunSiMiao0304Block : HsGameBaseBlock
	{
		public const string NAME = "HsSunSiMiao0304Block";
		private Camera _sceneCamera;
		private Transform _cameraEndPoint;
		private Animator _mouseAnima;
		private CombatWidget _combat;
		private GameObject _animaEffect;
		protected override void InitData()
		{
			base.InitData();

			_proxy.isLoadStayItemEffect = false;
		}

		protected override async UniTask Load()
		{
			var combatPrefab = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/prefab/combat.prefab", Token, ReleasePolicy.Never);
			if (Destroyed)
				return;
			if (combatPrefab != null && combatPrefab.Result)
			{
				// The fight prefab is only built if it loaded; the answer handlers use _combat
				// without a null check.
				var obj = Object.Instantiate(combatPrefab.Result, _view.GamePrefab.transform);
				_combat = AddWidget<CombatWidget>(obj.transform);
				_combat.transform.localPosition = new Vector3(0.15f, -0.4f, -3.14f);
				_combat.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
				_combat.transform.localScale = Vector3.one * 1.5F;
				_combat.SetAttackEffects(null);
			}
			await base.Load().SuppressCancellationThrow();
		}



		protected override void AddItemWidget(int index, Transform tran)
		{
			Items[index] = AddWidget<CombatItemWidget>(tran);
		}

		protected override void FindGameObject()
		{
			base.FindGameObject();
			_sceneCamera = FindObjectInGame<Camera>("Camera");
			_cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint (1)");
			_mouseAnima = FindObjectInGame<Animator>("秋分/秋分_NOani_0");
			_animaEffect = FindObjectInGame("秋分/精灵施法特效");
		}

		protected override void InitGameData()
		{
			base.InitGameData();

			// The loop is skipped when the combat prefab did not load; otherwise EndPoints needs
			// at least as many entries as Items.
			for (int i = 0; _combat != null && i < Items.Length; i++)
			{
				Items[i].transform.position = OnSetPos(_combat.EndPoints[i], _sceneCamera);
				((CombatItemWidget)Items[i]).SetEndPoint(_combat.EndPoints[i]);
			}
		}
		
		protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
		{
			// Counted before the coroutine starts, so its last-round check already includes this
			// answer.
			_currentRoundCount++;
			AddCoroutine(CharacterMove((CombatItemWidget)itemBase));
		}

		protected override void OnAnswerWrong(HsGameItemBaseWidget item)
		{
			base.OnAnswerWrong(item);
			_mouseAnima.SetTrigger("Attack");
			EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
			_combat.OnAnswerWrong(() => { EffectManager.HideHolders(_animaEffect.name, _animaEffect); },
				"historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
		}
		
		private IEnumerator CharacterMove(CombatItemWidget item)
		{
			_mouseAnima.SetTrigger("Attack");
			EffectManager.PlayHolders(_animaEffect.name, _animaEffect);
			// The coroutine waits here until the enumerator returned by the combat finishes, and
			// only then hides the cast effect.
			yield return _combat.OnAnswerRight(item.EndPoint, _sceneCamera.transform ,"historystory.seg/audio/sound/hdty03001.ogg", 0.5f);
			EffectManager.HideHolders(_animaEffect.name, _animaEffect);

			if (_currentRoundCount == RoundCount)
			{
				_mouseAnima.SetTrigger("累趴");
				_combat.PlayCharacterHappy();
				// On the last round the base handler is held back until the camera reaches the end
				// point.
				_sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
				{
					base.OnAnswerRight(item);
				});
                
			}
			else
			{
				_combat.PlayCharacterEscapeHappy();
				base.OnAnswerRight(item);
			}
		}
	}
}
