/*
 * Runs a rowing-boat chase round. It loads animator controllers for the character, boat and oar,
 * scrolls a sea background, and gives the boat a burst of speed with effects and sounds after each
 * correct answer. A per-frame callback is registered in InitGameData and removed in OnRemove. It
 * replays the oar splash whenever the oar tip dips, and on the last round it stops the background
 * once the scene root passes the end marker. OnAnswerRight flies the item effect to a point fixed
 * in InitGameData, then either speeds up for a while or runs the finishing sequence before calling
 * the base class.
 */
using System;
using App.Main;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;
using Cysharp.Threading.Tasks;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.History
{
	public class HsJingKe0304Block : HsGameBaseBlock
	{
		private Camera _targetCamera;
		private Transform _cameraEndPoint;
		private Transform _duobaoQuantPoint;
		private GameObject _oarEffect;
		private Transform _boatAllTran;
		private Transform _targetPointTran;
		private Transform _endPointTran;
		private Transform _duoBaoJumpPos;
		private GameObject _shadowCameraOne;
		private GameObject _shadowCameraTwo;

		private GameObject _normalEffect;
		private GameObject _speedUpEffect;
		private Animator _boatAnimator;
		private Animator _characterAni;
		private Animator _oarAnimator;
		private Transform _itemEffectTran;
		/// <summary>
		/// UI-space target for the item effect, set once in InitGameData.
		/// </summary>
		private Vector3 _pos;
		/// <summary>
		/// Set only on the last round after the scene root is attached to a background item, and
		/// cleared by UpdateCallback.
		/// </summary>
		private bool _isInEnd;
		private bool _isfinish;
		/// <summary>
		/// True while the oar tip counts as under water, so each dip plays the splash once.
		/// </summary>
		private bool _isInWaterDuobao;
		private ZhuiZhu_SeaWidget _sceneWidget;
		public const string NAME = "HsJingKe0304Block";
		protected override void InitData()
		{
			base.InitData();
			// One common item effect is used, so OnAnswerRight reads only index 0.
			_itemEffectPath = GetCommonItemEffectPath();
			_itemEffectNum = 1;
			_characterAni = FindObjectInGame<Animator>("划船/多宝_NOani_0");
			_boatAnimator = FindObjectInGame<Animator>("划船/船_NOani_0");
			_oarAnimator = FindObjectInGame<Animator>("划船/船桨_NOani_0");
		}

		protected override async UniTask Load()
		{
			// Cancellation of the base load is returned as a flag instead of thrown, so the later
			// checks on IsLoaded and Destroyed guard what follows.
			bool success = await base.Load().SuppressCancellationThrow();
			var res = await AppCore.Res
					.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/多宝划船.controller", Token);
			if (res.IsLoaded && !Destroyed)
			{
				AnimatorOverrideController overrideController
						   = new AnimatorOverrideController(res.Result);

				_characterAni.runtimeAnimatorController = overrideController;
				
			}
			else
			{
				// Returning here skips the boat and oar controller load, so no animator is
				// started.
				return;
			}
			
			var res1 = await AppCore.Res
					.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/追逐船和船桨.controller", Token);

			if (res1.IsLoaded && !Destroyed)
			{
				// A single override controller is shared by the boat and the oar, so both can play
				// the same state names.
				AnimatorOverrideController overrideController
						= new AnimatorOverrideController(res1.Result);
				_boatAnimator.runtimeAnimatorController = overrideController;
				_oarAnimator.runtimeAnimatorController = overrideController;
				
				// All three animators start together only after both controllers have been
				// assigned.
				_characterAni.Play("划船");
				_boatAnimator.Play("划船");
				_oarAnimator.Play("划船");
			}
		}

		protected override void InitGameData()
		{
			_sceneObj.HandleUpdateEvent(UpdateCallback);
			_sceneWidget = AddWidget<ZhuiZhu_SeaWidget>(_sceneObj.transform);
			_sceneWidget.InitBackgroundAutoMove();

			// Maps the boat position from the game camera's screen space into UI camera world
			// space, shifts it left and up, and flattens it to z 0. For example, a mapped (500,
			// 300, 10) becomes (400, 350, 0).
			_pos = AppCore.UI.UICamera.ScreenToWorldPoint(_targetCamera.WorldToScreenPoint(_boatAllTran.position));
			_pos.x -= 100;
			_pos.y += 50;
			_pos.z = 0;

			PlayLoopSeaSound(true);
		}

		private void UpdateCallback()
		{
			// The flag is cleared before OnStop, so the stop is requested only once; one second
			// later the root is re-parented to the end marker.
			if (_isInEnd && _targetPointTran.position.x < _endPointTran.position.x)
			{
				_isInEnd = false;
				_sceneWidget.backgroundAutoMoveCtrl.OnStop(() =>
				{
					_targetPointTran.SetParent(_endPointTran);
				}, 1f);
			}

			if (!_isfinish)
			{
				// Uses two thresholds: the splash fires when local y drops below 0.19 and re-arms
				// only above 0.25. For example, 0.22→0.18 fires, 0.18→0.21 does nothing, and 0.26
				// re-arms.
				if (_duobaoQuantPoint.localPosition.y < 0.19f && !_isInWaterDuobao)
				{
					_isInWaterDuobao = true;
					// Hiding and then showing the holders restarts the effect.
					EffectManager.HideHolders(_oarEffect.name, _oarEffect);
					EffectManager.ShowHolders(_oarEffect.name, _oarEffect);
				}

				if (_duobaoQuantPoint.localPosition.y > 0.25f && _isInWaterDuobao)
				{
					_isInWaterDuobao = false;
				}
			}
		}

		public override void OnRemove()
		{
			base.OnRemove();
			_sceneObj.UnHandleUpdateEvent(UpdateCallback);
		}

		protected override void PlayRightSound()
		{
			base.PlayRightSound();
			PlayItemEffectRightSound();
		}

		protected override void OnAnswerRight(HsGameItemBaseWidget item)
		{
			PlayItemEffectFlySound();
			_itemEffectTran = _itemEffectTrans[0];
			_itemEffectTran.transform.position = item.transform.position;
			// Switching the object off and on restarts the effect even if it is still playing.
			_itemEffectTran.gameObject.SetActive(false);
			_itemEffectTran.gameObject.SetActive(true);

			_itemEffectTran.DOMove(_pos, 1).OnComplete(() =>
			{
				// The round count rises only when the fly tween completes, so the last-round check
				// waits for the effect to arrive.
				_currentRoundCount++;
				if (_currentRoundCount == RoundCount)
				{
					if (_sceneWidget.backgroundAutoMoveCtrl.BgItems.Length > 0)
					{
						// Picks the background item whose x is farthest from its MovingRangeMin,
						// stopping at the first item with fewer than three children; index 0 stays
						// the default. For example, distances 2, 5, 3 pick index 1.
						int index = 0;
						float distance = Mathf.Abs(_sceneWidget.backgroundAutoMoveCtrl.BgItems[0].MovingRangeMin -
												   _sceneWidget.backgroundAutoMoveCtrl.BgItems[0].transform.position.x);

						for (int i = 0; i < _sceneWidget.backgroundAutoMoveCtrl.BgItems.Length; i++)
						{
							if (_sceneWidget.backgroundAutoMoveCtrl.BgItems[i].transform.childCount < 3)
							{
								break;
							}
							var _float = Mathf.Abs(_sceneWidget.backgroundAutoMoveCtrl.BgItems[i].MovingRangeMin -
												   _sceneWidget.backgroundAutoMoveCtrl.BgItems[i].transform.position.x);

							if (_float > distance)
							{
								distance = _float;
								index = i;
							}
						}

						// Attached to that item, the scene root scrolls with the background until
						// UpdateCallback sees it pass the end marker.
						_targetPointTran.SetParent(_sceneWidget.backgroundAutoMoveCtrl.BgItems[index].transform);
						_isInEnd = true;
					}
					else
					{
						// With no background items, the root tweens to the end marker over 5
						// seconds, and the background stop is requested at that same moment.
						AddTimeOut(() =>
						{
							_sceneWidget.backgroundAutoMoveCtrl.OnStop(() => { _targetPointTran.SetParent(_endPointTran); },
								1f);
						}, 5f);
						_targetPointTran.DOMove(_endPointTran.position, 5).SetEase(Ease.InOutQuad)
								.SetLink(_targetPointTran.gameObject);
					}

					EffectManager.HideHolders(_speedUpEffect.name, _speedUpEffect);
					EffectManager.ShowHolders(_speedUpEffect.name, _speedUpEffect);
					PlayLoopOarsSpeedUpSound(true);
					PlayLoopOarsSound(false);
					// SpeedUp rises from 0 to 1 over 1 s; the next tween waits 4 s, falls back
					// over 1 s, and its completion starts the finish.
					DOTween.To(() => 0f, x =>
							{
								_boatAnimator.SetFloat("SpeedUp", x);
								_oarAnimator.SetFloat("SpeedUp", x);
								_characterAni.SetFloat("SpeedUp", x);
							}
							, 1f, 1)
							.SetLink(_characterAni.gameObject).SetLink(_boatAnimator.gameObject).SetLink(_oarAnimator.gameObject);
					DOTween.To(() => 1f, x =>
							{
								_boatAnimator.SetFloat("SpeedUp", x);
								_oarAnimator.SetFloat("SpeedUp", x);
								_characterAni.SetFloat("SpeedUp", x);
							}
							, 0, 1)
							.SetDelay(4)
							.OnComplete(() =>
							{
								// Ends splash detection in UpdateCallback.
								_isfinish = true;
								EffectManager.HideHolders(_oarEffect.name, _oarEffect);
								_normalEffect.SetActive(false);
								EffectManager.HideHolders(_speedUpEffect.name, _speedUpEffect);
								PlayLoopOarsSpeedUpSound(false);
								_characterAni.SetTrigger("放");
								_boatAnimator.SetTrigger("放");
								_oarAnimator.SetTrigger("放");
								// After 3 s the character turns toward the camera end point around
								// Y only and steps 0.3 left locally. It then jumps after a 0.3 s
								// delay that matches the turn.
								AddTimeOut(() =>
								{
									_characterAni.transform.DOLookAt(_cameraEndPoint.position, 0.3f, AxisConstraint.Y)
											.SetLink(_characterAni.gameObject);
									_characterAni.transform.DOLocalMoveX(-0.3f, 0.2f).SetRelative()
											.SetLink(_characterAni.gameObject);
									_characterAni.SetTrigger("跳");
									Vector3[] path = new Vector3[2];
									// The arc passes the midpoint between the character and the
									// jump target, raised by 0.5, and then reaches the target.
									path[0] = (_characterAni.transform.position + _duoBaoJumpPos.position) * 0.5f;
									path[0].y += 0.5f;
									path[1] = _duoBaoJumpPos.position;
									_characterAni.transform.DOPath(path, .4f, PathType.Linear, PathMode.Full3D, 10)
											.SetDelay(0.3f).OnComplete(() =>
											{
												PlayDuoBaoHappySound();
												_boatAnimator.gameObject.SetLayer(0);
												_shadowCameraOne.SetActive(false);
												_shadowCameraTwo.SetActive(true);
												_targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f)
														.SetLink(_targetCamera.gameObject);
												// The base class is told only after the jump lands,
												// so completion waits for the whole sequence.
												base.OnAnswerRight(item);
											}).SetLink(_characterAni.gameObject);
								}, 3f);
							})
							.SetLink(_characterAni.gameObject).SetLink(_boatAnimator.gameObject)
							.SetLink(_oarAnimator.gameObject);
				}
				else
				{
					// On a non-final round the background speeds up and SpeedUp ramps up. After 3
					// s the effects and sounds revert, and the ramp down runs over 1.5 s.
					_sceneWidget.backgroundAutoMoveCtrl.OnSpeed(null, 3, 2);
					DOTween.To(() => 0f, x =>
							{
								_boatAnimator.SetFloat("SpeedUp", x);
								_oarAnimator.SetFloat("SpeedUp", x);
								_characterAni.SetFloat("SpeedUp", x);
							}
							, 1f, 1)
							.SetLink(_characterAni.gameObject).SetLink(_boatAnimator.gameObject).SetLink(_oarAnimator.gameObject);
					EffectManager.HideHolders(_speedUpEffect.name, _speedUpEffect);
					EffectManager.ShowHolders(_speedUpEffect.name, _speedUpEffect);
					PlayLoopOarsSpeedUpSound(true);
					PlayLoopOarsSound(false);
					AddTimeOut(() =>
					{
						EffectManager.HideHolders(_speedUpEffect.name, _speedUpEffect);
						PlayLoopOarsSpeedUpSound(false);
						PlayLoopOarsSound(true);
						DOTween.To(() => 1f, x =>
								{
									_boatAnimator.SetFloat("SpeedUp", x);
									_oarAnimator.SetFloat("SpeedUp", x);
									_characterAni.SetFloat("SpeedUp", x);
								}
								, 0, 1.5f)
								.SetEase(Ease.InOutQuad).SetLink(_characterAni.gameObject).SetLink(_boatAnimator.gameObject)
								.SetLink(_oarAnimator.gameObject);
						
						// Called as the ramp down starts, without waiting for it to end.
						base.OnAnswerRight(item);
					}, 3f);
				}
			}).SetLink(_itemEffectTran.gameObject);
		}

		protected override void FindGameObject()
		{
			base.FindGameObject();
			_targetCamera = FindObjectInGame<Camera>("Camera");
			_cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
			// Nested oar child whose local y drives the splash detection in UpdateCallback.
			_duobaoQuantPoint = FindObjectInGame<Transform>("划船/船桨_NOani_0/chuanjiang_00/chuanjiang_01/chuanjiang_002");
			_oarEffect =FindObjectInGame<Transform>("").gameObject;
			_oarEffect = FindObjectInGame("划船/船桨_NOani_0/舀水特效");
			_normalEffect = FindObjectInGame("划船/划船水波特效");
			_speedUpEffect = FindObjectInGame("划船/划船加速特效");
			_boatAllTran = FindObjectInGame<Transform>("划船");
			// Scene root that OnAnswerRight moves or re-parents on the last round.
			_targetPointTran = FindObjectInGame<Transform>("场景");
			_endPointTran = FindObjectInGame<Transform>("终点位置");
			_duoBaoJumpPos = FindObjectInGame<Transform>("场景/跳跃位置");
			_shadowCameraOne = FindObjectInGame("相机投影1");
			_shadowCameraTwo = FindObjectInGame("场景/相机投影2");
		}
	}
}
