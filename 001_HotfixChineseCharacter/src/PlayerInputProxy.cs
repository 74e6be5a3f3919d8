/*
 * Tracks four direction keys and turns them into a unit-step movement vector on the ground plane,
 * plus a 2D copy that uses Z as Y. Each key slot is 1 when pressed and 0 when released. A slot is
 * -1 when pressed but overridden by its opposite key pressed later, and releasing that later key
 * restores it. UpdateMoveDirection must run after input changes for the Get methods to return the
 * new direction.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
	public class PlayerInputProxy : BaseProxy
	{
		public new const string NAME = "PlayerInputProxy";

		/// <summary>
		/// Slots in order are up, down, left, right. They are allocated in OnRegistered, so input
		/// calls before registration throw.
		/// </summary>
		private int[] _keyStates;

		private bool _isHoldKey;

		private Vector2 _moveDirection2D;

		private Vector3 _moveDirection3D;

		public PlayerInputWidget PlayerInputWidget { get; private set; }

		public bool IsHoldKey
		{
			get
			{
				return _isHoldKey;
			}
			private set
			{
				_isHoldKey = value;
			}
		}

		public PlayerInputProxy()
			: base("PlayerInputProxy")
		{
		}

		protected override void OnRegistered()
		{
			_keyStates = new int[4];
		}

		public void UpdateMoveDirection()
		{
			_moveDirection3D = UpdateMoveDirection3D();
			_moveDirection2D.x = _moveDirection3D.x;
			_moveDirection2D.y = _moveDirection3D.z;
		}

		/// <summary>
		/// Up takes precedence over down and left over right when both read 1. The result is not
		/// normalized: up plus right gives (1, 0, 1).
		/// </summary>
		public Vector3 UpdateMoveDirection3D()
		{
			float step = 1f;
			Vector3 result = Vector3.zero;
			if (_keyStates[0] == 1)
			{
				result.z += step;
			}
			else if (_keyStates[1] == 1)
			{
				result.z -= step;
			}

			if (_keyStates[2] == 1)
			{
				result.x -= step;
			}
			else if (_keyStates[3] == 1)
			{
				result.x += step;
			}

			return result;
		}

		public void SetPlayerInputWidget(PlayerInputWidget playerInputWidget)
		{
			PlayerInputWidget = playerInputWidget;
		}

		public Vector3 GetMoveDirection3D(float stepValue = 1f)
		{
			return _moveDirection3D * stepValue;
		}

		public Vector2 GetMoveDirection2D(float stepValue = 1f)
		{
			return _moveDirection2D * stepValue;
		}

		public bool CheckHoldKey()
		{
			// Only slots equal to 1 count as held.
			bool anyKeyHeld = false;
			for (int i = 0; i < _keyStates.Length; i++)
			{
				if (_keyStates[i] == 1)
				{
					anyKeyHeld = true;
					break;
				}
			}

			_isHoldKey = anyKeyHeld;
			return _isHoldKey;
		}

		public void HoldKey()
		{
			// Sets the flag without touching the key slots; the next CheckHoldKey recomputes it.
			_isHoldKey = true;
		}

		public void ReSetHoldKey()
		{
			for (int i = 0; i < _keyStates.Length; i++)
			{
				_keyStates[i] = 0;
			}

			_isHoldKey = false;
		}

		/// <summary>
		/// Pressing up while down is held parks down at -1. For example, press down, then up, then
		/// release up, and down moves again.
		/// </summary>
		public void OnUpStarted()
		{
			_keyStates[0] = 1;
			if (_keyStates[1] == 1)
			{
				_keyStates[1] = -1;
			}
		}

		public bool OnUpCanceled()
		{
			// Returns true only when no key is still held. A parked down key becomes active again
			// and false is returned. The other Canceled methods follow the same rule for their
			// axis.
			_keyStates[0] = 0;
			if (_keyStates[1] == -1)
			{
				_keyStates[1] = 1;
				return false;
			}

			if (_keyStates[1] == 1 || _keyStates[2] == 1 || _keyStates[3] == 1)
			{
				return false;
			}

			return true;
		}

		public void OnDownStarted()
		{
			_keyStates[1] = 1;
			if (_keyStates[0] == 1)
			{
				_keyStates[0] = -1;
			}
		}

		public bool OnDownCanceled()
		{
			_keyStates[1] = 0;
			if (_keyStates[0] == -1)
			{
				_keyStates[0] = 1;
				return false;
			}

			if (_keyStates[0] == 1 || _keyStates[2] == 1 || _keyStates[3] == 1)
			{
				return false;
			}

			return true;
		}

		public void OnLeftStarted()
		{
			_keyStates[2] = 1;
			if (_keyStates[3] == 1)
			{
				_keyStates[3] = -1;
			}
		}

		public bool OnLeftCanceled()
		{
			_keyStates[2] = 0;
			if (_keyStates[3] == -1)
			{
				_keyStates[3] = 1;
				return false;
			}

			if (_keyStates[3] == 1 || _keyStates[0] == 1 || _keyStates[1] == 1)
			{
				return false;
			}

			return true;
		}

		public void OnRightStarted()
		{
			_keyStates[3] = 1;
			if (_keyStates[2] == 1)
			{
				_keyStates[2] = -1;
			}
		}

		public bool OnRightCanceled()
		{
			_keyStates[3] = 0;
			if (_keyStates[2] == -1)
			{
				_keyStates[2] = 1;
				return false;
			}

			if (_keyStates[2] == 1 || _keyStates[0] == 1 || _keyStates[1] == 1)
			{
				return false;
			}

			return true;
		}

		protected override void OnRemoved()
		{
		}
	}
}
