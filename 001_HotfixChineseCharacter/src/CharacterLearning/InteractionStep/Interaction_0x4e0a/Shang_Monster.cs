/*
 * Drives a stack of two monster children that patrol left and right. Initialize caches them and
 * hides them below their start heights. Init plays a staggered spin-and-hop intro, and each
 * monster is shown once it rises past y 2. Update moves the whole widget between x -4 and 1 while
 * IsMonstMove is set, with a jump at each edge. Each Hit removes the bottom monster and drops the
 * others down, and the widget hides itself after the last one.
 */
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using App.Main;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e0a
{
	public class Shang_Monster : BaseWidgetWithSObject
	{
		public GameObject Shadow { get; private set; }
		
		public GameObject HitEffect { get; private set; }
		
		private List<GameObject> _monsters;
		private Animator[] _monsterAnis;
		private Vector3[] _startPos;
		private float _minDis = -4;
		private float _maxDis = 1;
		private float _changeTime = 4;//变速周期
		/// <summary>
		/// Movement starts toward negative x.
		/// </summary>
		private int _direction = -1;
		/// <summary>
		/// Translate divides by this value, so 1.24 gives about 0.81 units per second and 0.68
		/// about 1.47.
		/// </summary>
		private float _moveSpeed = 1;
		private float _speed1 = 1.24f;
		private float _speed2 = 0.68f;
		private Transform _parent;
		
		private float _time;
		private bool _isPlay;
		public bool IsMonstMove
		{
			get;
			set;
		}

		public bool IsNormalSpeed
		{
			get;
			set;
		}

		protected override void Initialize()
		{
			base.Initialize();
			gameObject.HandleUpdateEvent(Update);
			_monsters = new List<GameObject>();
			_startPos = new Vector3[3];
			// One animator per monster, indexed in Walk by how many monsters remain.
			_monsterAnis = new Animator[2];
			for (int i = 0; i < 2; i++)
			{
				var mon = transform.GetChild(i).gameObject;
				_monsterAnis[i] = mon.transform.GetChild(0).GetComponent<Animator>();
				mon.SetActive(false);
				var pos = mon.transform.localPosition;
				_startPos[i] = pos;
				// The real start position is recorded first, and the monster is then sunk to y
				// -1.5 so the intro tween raises it.
				pos.y = -1.5f;
				mon.transform.localPosition = pos;
				_monsters.Add(mon);
			}
		}
		
		protected Shang_Monster(Transform transform)
			: base(transform)
		{
		}
		
		protected override void InitFinder()
		{
			base.InitFinder();
			Shadow = BaseView.FindObject("影子", transform);
			HitEffect = BaseView.FindObject("通用受击02", transform);
		}
		
		protected override void OnDispose()
		{
			base.OnDispose();
			if (null == gameObject)
				return;
			gameObject.UnHandleUpdateEvent(Update);
		}

		/// <summary>
		/// Must run after Initialize, which fills _monsters. The parent is kept for HitMonster,
		/// which moves the hit effect onto it.
		/// </summary>
		public void Init(Transform parent)
		{
			_parent = parent;
			RefSObject.StartCor(MonsterShow());
			for (int i = 0; i < _monsters.Count; i++)
			{
				RefSObject.StartCor(ShowMonster(2f, _monsters[i].transform));
			}
			
		}
		
		private IEnumerator MonsterShow()
		{
			_isPlay = true;
			Audio.Sound.Play("z_0x4e0a.seg/audio/sound/sfxcgxzshang08104.ogg");
			for(int i=0;i<_monsters.Count;i++)
			{
				var mon = _monsters[i].transform;
				float sta = _startPos[i].y;
				mon.DOLocalRotate(new Vector3(0, 720, 0), 1, RotateMode.LocalAxisAdd).SetLink(mon.gameObject);
				mon.DOLocalMoveY(sta + 0.5f, 0.5f).SetLink(mon.gameObject).OnComplete(() =>
				{
					mon.DOLocalMoveY(sta, 0.5f).SetEase(Ease.InBack).SetLink(mon.gameObject).OnComplete(() =>
					{
						// Whichever monster lands first clears _isPlay, so the landing sound plays
						// at most once, and only on the object named "怪物1".
						if (_isPlay)
						{
							_isPlay = false;
							if(transform.name=="怪物1")
								Audio.Sound.Play("z_0x4e0a.seg/audio/sound/sfxcgxzshang08101.ogg");
						}
						
					});
				});
				yield return Coro.Wait(0.1f);
			}
			// Runs once every intro tween has been started, not once they finish.
			Shadow.SetActive(true);
		}

		private IEnumerator HitMonster()
		{
			EffectManager.HideHolders(HitEffect.name, HitEffect);
			EffectManager.ShowHolders(HitEffect.name, HitEffect);
			// With two monsters, index 0 is hidden and index 1 squashes and slides to index 0's y,
			// read when the tween is built. Removing index 0 then makes the old second monster the
			// new bottom.
			if (_monsters.Count > 1)
			{
				_monsters[0].SetActive(false);
				for (int i = 1; i < _monsters.Count; i++)
				{
					var mon = _monsters[i].transform;
					var seq = DOTween.Sequence().SetLink(mon.gameObject)
						.Append(mon.DOScaleY(1.2f, 0.2f).SetLink(mon.gameObject))
						.Join(mon.DOLocalMoveY(_monsters[i - 1].transform.localPosition.y, 0.5f).SetEase(Ease.InBack).SetLink(mon.gameObject))
						.Append(mon.DOScaleY(0.8f, 0.2f).SetLink(mon.gameObject))
						.Append(mon.DOScaleY(1, 0.1f).SetLink(mon.gameObject));
					yield return Coro.Wait(0.1f);
				}
				_monsters.Remove(_monsters[0]);
			}
			else
			{
				// A child of an inactive object is inactive too, so the hit effect is moved out
				// before this object is deactivated.
				HitEffect.transform.SetParent(_parent);
				gameObject.SetActive(false);
				_monsters.Clear();
			}

			// Patrol resumes at once, while the drop tweens are still running.
			IsMonstMove = true;
			Walk(true);
		}

		public void Hit()
		{
			// Movement stops before the coroutine starts; HitMonster turns it back on.
			IsMonstMove = false;
			RefSObject.StartCor(HitMonster());
		}

		public bool IsClear()
		{
			if (_monsters.Count == 0)
				return true;
			return false;
		}

		IEnumerator ShowMonster(float length, Transform tf)
		{
			// Polls every frame and never ends if the monster's y never passes the given length.
			while (true)
			{
				if (tf.localPosition.y > length)
				{
					tf.gameObject.SetActive(true);
					break;
				}

				yield return null;
			}
		}

		public void Walk(bool bo)
		{
			int num = _monsters.Count;
			if (num == 0)
				return;
			// With two monsters this is animator 0. After one hit it is animator 1, which belongs
			// to the monster that remains.
			_monsterAnis[2-num].SetBool("Walk", bo);
		}
		
		private void Update()
		{
			// The timer only advances in normal-speed mode and flips the speed every 4 seconds.
			// Otherwise the speed stays at _speed1.
			if (IsNormalSpeed)
			{
				_time += Time.deltaTime;
				if (_time >= _changeTime)
				{
					_time = 0;
					// Exact float comparison works because _moveSpeed is only ever copied from
					// these two fields.
					if (_moveSpeed == _speed1)
						_moveSpeed = _speed2;
					else
						_moveSpeed = _speed1;
				}
			}
			else
				_moveSpeed = _speed1;
			if (IsMonstMove)
			{
				if (transform.localPosition.x > _maxDis)
				{
					// The jump triggers only when an edge is reached while moving toward it. The
					// direction flips at the same time, so the next frame does not trigger it
					// again.
					if (_direction == 1)
					{
						RefSObject.StartCor(CrashJump());
					}
					_direction = -1;
				}
				else if (transform.localPosition.x < _minDis)
				{
					if (_direction == -1)
					{
						RefSObject.StartCor(CrashJump());
					}
					_direction = 1;
				}
				transform.Translate(new Vector3(_direction, 0, 0) * Time.deltaTime / _moveSpeed, Space.Self);
			}
		}

		IEnumerator CrashJump()
		{
			float jumpTime = 0.1f;
			float jumpHight = 0.2f;
			// Patrol pauses while the jumps are started 0.05 seconds apart, about 0.1 seconds for
			// two monsters, and resumes before the tweens end.
			IsMonstMove = false;
			Audio.Sound.Play("z_0x4e0a.seg/audio/sound/sfxcgxzshang08102.ogg");
			for (int i = 0; i < _monsters.Count; i++)
			{
				var mon = _monsters[i].transform;
				DOTween.Sequence().SetLink(mon.gameObject)
					.Append(mon.DOScaleY(1.2f, jumpTime).SetLink(mon.gameObject))
					.Append(mon.DOScaleY(0.8f, jumpTime).SetLink(mon.gameObject))
					.Append(mon.DOScaleY(1, jumpTime).SetLink(mon.gameObject));
				mon.DOLocalMoveY(mon.localPosition.y + jumpHight, jumpTime * 2).SetLink(mon.gameObject).OnComplete(() =>
				{ mon.DOLocalMoveY(mon.localPosition.y - jumpHight, jumpTime).SetEase(Ease.InBack).SetLink(mon.gameObject); });
				yield return Coro.Wait(0.05f);
			}
			IsMonstMove = true;
		}

		public void FindOutside(Transform outParent)
		{

		}
	}
}
