/*
 * Runs a pursuit round game. On each right answer an effect flies from the chosen item to a
 * speed-boost effect on the flying character, the run animation speeds up, and the character
 * surges forward while the background speeds up, then eases back before base handling.
 * _currentRoundCount rises once per right answer and is compared with RoundCount. On the last
 * round the surge is replaced by the GoCatch coroutine, which moves the enemy, swings the camera
 * to an end point and closes the gap. The loop fly sound starts when items first appear and stops
 * on removal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix
{
	namespace ChineseCharacter.History
	{
		public class HsCangJie0203Block : HsGameBaseBlock
		{
			/// <summary>
			/// Used only in GoCatch, where the character moves 2.7 + 0.6 = 3.3 units over 1.2 × 0.6
			/// = 0.72 s.
			/// </summary>
			private readonly float _catchDistance = 2.7f;
			/// <summary>
			/// Each non-final round moves the character forward by this distance over _chaseTime
			/// and SlowDown moves it back by the same distance over _backTime, so it ends each
			/// round at its starting x.
			/// </summary>
			private readonly float _chaseDistance = 2f;
			private readonly float _chaseTime = 1.2f;
			private readonly float _backTime = 2f;
			private ZhuiZhu_SkyWidget _sceneWidget;
			public const string NAME = nameof(HsCangJie0203Block);
			private Animator _characteraAni;
			private Animator _enemyAnima;
			private GameObject _boomEffect;
			private Camera _sceneCamera;
			private Transform _cameraEndPoint;
			public Animator _duoBaoAni;

			protected override void InitData()
			{
				base.InitData();
				_itemEffectPath = GetCommonPursueItemEffectPath();
				_itemEffectNum = 1;
			}

			protected override void FindGameObject()
			{
				base.FindGameObject();
				_characteraAni = FindObjectInGame<Animator>("汉字@毕月乌_互动_带人飞行");
				_enemyAnima = FindObjectInGame<Animator>("大鹏鸟_NOani_0");
				_boomEffect = FindObjectInGame("汉字@毕月乌_互动_带人飞行/加速能量反馈特效");
				_sceneCamera = FindObjectInGame<Camera>("Camera");
				_duoBaoAni = FindObjectInGame<Animator>("汉字@毕月乌_互动_带人飞行/all_point/pelvis/Spine2/ribcage/end_18/head/多宝_NOani_0");
				_cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
			}

			protected override void InitGameData()
			{
				base.InitGameData();
				_sceneWidget = AddWidget<ZhuiZhu_SkyWidget>(_sceneObj.transform);
				_sceneWidget.InitBackgroundAutoMove();
			}

			protected override void InitItems(List<string> words)
			{
				// Fixed layout is set on the item parents before base.InitItems, so at least four
				// items must exist.
				Items[0].transform.parent.localPosition = new Vector3(-250, 650, 0);
				Items[1].transform.parent.localPosition = new Vector3(-50, 580, 0);
				Items[2].transform.parent.localPosition = new Vector3(20, 375, 0);
				Items[3].transform.parent.localPosition = new Vector3(-55, 180, 0);
				base.InitItems(words);
			}

			protected override void OnFirstInitItem()
			{
				// The pursuit effect's resting point is the boost effect's screen position, so the
				// tween in OnAnswerRight ends there.
				_itemEffectTrans[0].position = OnSetPos(_boomEffect.transform.position, _sceneCamera);
				PlayLoopFlySound(true);
				_enemyAnima.SetTrigger("飞行");
			}

			protected override void PlayRightSound()
			{
				base.PlayRightSound();
				PlayItemEffectRightSound();
			}

			protected override void OnAnswerRight(HsGameItemBaseWidget item)
			{
				HsGameItemBaseWidget pursueItemWidget1 = item;
				pursueItemWidget1.SpecialHide();
				_currentRoundCount++;
				// Hiding then showing restarts the holder effect even if it is still playing; the
				// SetActive pair below does the same for the pursuit effect.
				App.Main.EffectManager.HideHolders(_boomEffect.name, _boomEffect);
				App.Main.EffectManager.ShowHolders(_boomEffect.name, _boomEffect);
				PlayPursueFlyTrailEffectSound();
				var boom = _itemEffectTrans[0].gameObject;
				boom.SetActive(false);
				boom.SetActive(true);
				// From() starts the tween at the item's position and ends it at the effect's
				// current position, the boost point set in OnFirstInitItem.
				boom.transform.DOMove(pursueItemWidget1.CurrentTrans.position, 1f).From().OnComplete(delegate
				{
					PlayPursueFlyFeedbackEffectSound();
					AddTimeOut(delegate
					{
						// RunSpeed ramps from 0 to 1 over 0.5 s, and SetUpdate(true) keeps the
						// ramp running regardless of time scale.
						DOTween.To(() => 0f, x => { _characteraAni.SetFloat("RunSpeed", x); }, 1f, 0.5f).SetEase(Ease.InOutQuad).SetLink(_characteraAni.gameObject).SetUpdate(true);
						PlayLoopFlySound(false);
						PlayFlySpeedUpSound();
						AddTimeOut(() =>
						{
							PlayLoopFlySound(true);
						}, 2.228f);
						// Checked after the increment above, so with RoundCount 4 the fourth right
						// answer takes the catch branch.
						if (_currentRoundCount == RoundCount)
						{
							AddCoroutine(GoCatch(pursueItemWidget1));
						}
						else
						{
							_characteraAni.transform.DOBlendableLocalMoveBy(Vector3.right * _chaseDistance, _chaseTime).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_characteraAni.gameObject);
							_sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
							{
								// base.OnAnswerRight only runs after the background speed-up
								// callback and the character's return move have both finished.
								SlowDown(_chaseDistance, _backTime, () =>
								{
									base.OnAnswerRight(pursueItemWidget1);
								});
							}, 2f, 1f);
						}
					}, 0.5f);
				}).SetLink(boom);
			}

			/// <summary>
			/// Reverses the surge by ramping RunSpeed from 1 to 0 and moving the character back by
			/// dis over the same time. The blendable move combines with any other local move still
			/// running, and action fires when the move completes.
			/// </summary>
			private void SlowDown(float dis, float time, Action action)
			{
				DOTween.To(() => 1f, x => { _characteraAni.SetFloat("RunSpeed", x); }, 0f, time).SetEase(Ease.InOutQuad).SetLink(_characteraAni.gameObject).SetUpdate(true);
				_characteraAni.transform.DOBlendableLocalMoveBy(Vector3.right * -dis, time).SetEase(Ease.InOutQuad).OnComplete(() =>
				{
					action?.Invoke();
				}).SetLink(_characteraAni.gameObject);
			}

			public IEnumerator GoCatch(HsGameItemBaseWidget item)
			{
				// A null callback means nothing follows the background speed-up; the coroutine
				// drives the rest of the ending with its own waits.
				_sceneWidget.backgroundAutoMoveCtrl.OnSpeed(null, 1f, 1f);
				_enemyAnima.transform.DOBlendableLocalMoveBy(Vector3.right * 1, 1f).SetDelay(0.4f).SetEase(Ease.InOutQuad).SetLink(_enemyAnima.gameObject);
				yield return Coro.Wait(1.2f);
				_enemyAnima.SetTrigger("累趴");
				_sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1).SetLink(_sceneCamera.gameObject);
				_sceneCamera.transform.DOMove(_cameraEndPoint.position, 1).SetLink(_sceneCamera.gameObject);
				yield return Coro.Wait(1);
				// The following wait matches this linear move's duration, so the celebration
				// starts once the character arrives.
				_characteraAni.transform.DOBlendableLocalMoveBy(Vector3.right * (_catchDistance + 0.6f), _chaseTime * 0.6f).SetEase(Ease.Linear).SetLink(_characteraAni.gameObject);
				yield return Coro.Wait(_chaseTime * 0.6f);
				_duoBaoAni.SetTrigger("Happy");
				_characteraAni.SetTrigger("Idle");
				PlayDuoBaoHappySound();
				yield return Coro.Wait(1.5f);
				base.OnAnswerRight(item);
			}

			public override void OnRemove()
			{
				base.OnRemove();
				PlayLoopFlySound(false);
			}
		}
	}
}
