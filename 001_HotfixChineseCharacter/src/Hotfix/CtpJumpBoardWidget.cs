/*
 * Jumps the car between the end boards of a row of jump boards. Trigger entries alternate between
 * launching a jump and sending a car_set_parent with no board. After each landing the trigger
 * object moves to the end where the car came down. Leaving the check box resets the start board
 * and direction. Button tweens, Jump and CheckCarPos all share _currentJumpBoardNum and
 * _isJumpForward.
 */
using App.Main;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
	public class CtpJumpBoardWidget : ContraptionWidget
	{
		public List<Transform> JumpBoards { get; private set; }
		private bool _isJumpFlag = false;
		private int _currentJumpBoardNum = 0;
		private bool _isJumpForward = true;
		private List<BoxCollider> _btnCols;
		private GameObject _checkBox;
		public const string AB = "vehicleworld/prefab/contraptions/ctpjumpboard.prefab";

		protected CtpJumpBoardWidget(Transform transform) : base(transform) { }

		protected override void InitFinder() {
			base.InitFinder();
			JumpBoards = BaseView.FindObject("JumpBoards", transform).transform.GetChildrenTransforms();
			_btnCols = new List<BoxCollider>();
			for (int i = 0; i < JumpBoards.Count; i++) {
				_btnCols.Add(JumpBoards[i].GetChild(1).GetComponent<BoxCollider>());
				// Each board's second child acts as a button that trigger enter and exit press and
				// release. The tweens always move the current board's button, whichever one was
				// touched.
				_btnCols[i].gameObject.HandleOnTriggerEnterEvent(EnterBtn);
				_btnCols[i].gameObject.HandleOnTriggerExitEvent(ExitBtn);
			}
			_checkBox = BaseView.FindObject("CheckBox", transform);
			_checkBox.HandleOnTriggerExitEvent(CheckCarPos);
		}

		private void EnterBtn(object enterTrans) {
			_btnCols[_currentJumpBoardNum].transform.DOLocalMoveY(-0.1f, 0.2f).SetLink(_btnCols[_currentJumpBoardNum].gameObject);

		}
		private void ExitBtn(object exitTrans) {
			_btnCols[_currentJumpBoardNum].transform.DOLocalMoveY(0, 0.2f).SetLink(_btnCols[_currentJumpBoardNum].gameObject);
		}

		public override void TriggerEnterPerform(Transform enterTrans) {
			// Carries the flag's value from before the flip. The flag starts false, so the first
			// entry launches a jump with input blocked.
			AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", _isJumpFlag);
			AppCore.Facade.SendNotification("mapcmds_update_nav_mesh");
			_isJumpFlag = !_isJumpFlag;
			base.TriggerEnterPerform(enterTrans);
			if (_isJumpFlag) {
				AppCore.Facade.SendNotification("appcmd_shielding_all_operation");
				Jump(enterTrans);

			} else {
				AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent");
			}
		}

		private void Jump(Transform car) {
			Transform trans = App.Main.EffectManager.Load("vehicleworld/effect/跳板特效.prefab", _btnCols[_currentJumpBoardNum].transform);
			AppCore.Facade.SendNotification("effectcontrollercmds_effect_add", trans.gameObject, 0.9f, 0f);
			// The target is board 1 going forward and board 0 going back. The car is parented to
			// it first, so the local jump ends at (0, 0.1, 0) on that board.
			_currentJumpBoardNum = _isJumpForward ? 1 : 0;
			AppCore.Facade.SendNotification("vehicleworldcmds_car_set_parent", JumpBoards[_currentJumpBoardNum]);
			Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902063.ogg");
			car.DOLocalJump(new Vector3(0, 0.1f, 0), 3, 1, 1).OnComplete(() => {
				// At either end the trigger moves to the far end, the direction flips and input is
				// unblocked. Otherwise another jump is chained.
				if (_currentJumpBoardNum == JumpBoards.Count - 1 || _currentJumpBoardNum == 0) {
					if (_isJumpForward) {
						_triggerObj.transform.SetParent(JumpBoards[JumpBoards.Count - 1]);
					} else {
						_triggerObj.transform.SetParent(JumpBoards[0]);
					}
					_triggerObj.transform.localPosition = new Vector3(0.6f, 0, 0);
					_triggerObj.transform.localEulerAngles = Vector3.zero;
					_isJumpForward = !_isJumpForward;
					AppCore.Facade.SendNotification("appcmd_cancel_shielding_all_operation");
				} else {
					Jump(car);
				}
			});
			Sequence seq = DOTween.Sequence();
			// Pitches the car up, then down, then level over 0.3 + 0.5 + 0.2 = 1 s, matching the 1
			// s jump. The callback at 0.85 s marks the landing.
			seq.Append(car.DOLocalRotate(new Vector3(-26, -90f, 0), 0.3f))
				.Append(car.DOLocalRotate(new Vector3(20, -90f, 0), 0.5f))
				.Append(car.DOLocalRotate(new Vector3(0, -90, 0), 0.2f));
			seq.InsertCallback(0.85f, () => {
				// 汽车落地
				AppCore.Facade.SendNotification("mapcmds_update_nav_mesh");
				AppCore.Facade.SendNotification("movecarcmds_car_jump_on_plane");
			});

		}

		private void CheckCarPos(object obj) {
			Collider col = (Collider)obj;
			if (col.name.Equals("Car")) {
				// A car leaving above y = -3 restarts at board 0 heading forward. At or below that
				// height, it restarts at the last board heading back.
				if (col.transform.position.y > -3f) {
					_currentJumpBoardNum = 0;
					_isJumpForward = true;
					_triggerObj.transform.SetParent(JumpBoards[0]);
				} else {
					_currentJumpBoardNum = JumpBoards.Count - 1;
					_isJumpForward = false;
					_triggerObj.transform.SetParent(JumpBoards[JumpBoards.Count - 1]);
				}
				_triggerObj.transform.localPosition = new Vector3(0.6f, 0, 0);
				_triggerObj.transform.localEulerAngles = Vector3.zero;
			}
		}

		protected override void OnDispose() {
			base.OnDispose();
			_checkBox.UnHandleOnTriggerExitEvent(CheckCarPos);
		}
	}
}
