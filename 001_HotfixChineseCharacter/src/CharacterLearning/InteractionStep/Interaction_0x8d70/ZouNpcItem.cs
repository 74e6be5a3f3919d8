/*
 * Drives the walking-step objects. ZouNpcItem scales in an NPC that either patrols NavMesh
 * waypoints or turns back and forth in place, and on trigger stops, hides its model and plays a
 * shared explosion effect. ZouShoesItem scales in a floating shoe with a bubble effect and pops it
 * on trigger. PageItemInfo_0x8d70 builds the show and hide settings for 11 page items, keyed 0 to
 * 10.
 */
using App.Main;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8d70
{
	public class ZouNpcItem : BaseWidgetWithSObject
	{
		private float _moveSpeed = 2.5f;

		public bool isPatrolMove = true;

		private Collider _collider;

		private Animator _anim;

		private NavMeshAgent _agent;

		private EffectHolder _explosionEF;

		private int _targetIndex;

		public Transform[] patrolPaths;

		private Transform _curTarget;

		private bool _isStartRotate;

		protected ZouNpcItem(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
		}

		public void FindOutside(Transform outParent)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();
			_anim = transform.GetChild(0).GetComponent<Animator>();
			_collider = transform.GetComponent<Collider>();
			_agent = transform.GetComponent<NavMeshAgent>();
			_agent.enabled = false;
			// The agent's configured speed replaces the 2.5 default, and StartMovePatrol brings it
			// back after each turn.
			_moveSpeed = _agent.speed;
			_collider.enabled = false;
			_targetIndex = 0;
			transform.localScale = Vector3.zero;
			Transform pathTF = null;
			// Only the NPC with this exact name walks a route built from the path parent's
			// children; every other NPC gets a one-point array, so its patrol target is always
			// index 0.
			if (transform.name.Equals("番茄怪1"))
			{
				pathTF = transform.parent.parent.Find("OriPosParent/NpcPathParent");
				patrolPaths = new Transform[4];
				for (int i = 0; i < pathTF.childCount; i++)
				{
					patrolPaths[i] = pathTF.GetChild(i);
				}
			}
			else
			{
				pathTF = transform.parent.parent.Find("OriPosParent/NpcOriPos");
				patrolPaths = new Transform[] { pathTF };
			}
			// The explosion effect is found under PageItems three levels up, so it is one holder
			// shared by every NPC under that root.
			_explosionEF = transform.parent.parent.parent.Find("PageItems/爆浆特效").GetComponent<EffectHolder>();
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			gameObject.UnHandleUpdateEvent(Update);
		}

		public void ShowNpc()
		{
			// Starts at waypoint 0. Since _targetIndex is incremented before use, the first walk
			// target is index 1; with 4 points the order is 1, 2, 3, 0, 1, and so on.
			transform.position = patrolPaths[0].position;
			transform.DOScale(1f, 0.3f).SetLink(transform.gameObject).OnComplete(delegate
			{
				_collider.enabled = true;
				if (isPatrolMove)
				{
					// The per-frame check is registered only for patrolling NPCs and removed in
					// OnDispose.
					gameObject.HandleUpdateEvent(Update);
					_agent.enabled = true;
					StartMovePatrol();
				}
				else
				{
					StartRotatePatrol();
				}
			});
		}

		public void HideNPC()
		{
			_collider.enabled = false;
			if (isPatrolMove)
			{
				_agent.enabled = false;
			}
			transform.DOScale(0f, 0.3f).SetLink(transform.gameObject);
		}

		public void Update()
		{
			// Arrival is counted within 0.1 units of the target, and the NPC then turns toward the
			// next waypoint.
			if (_curTarget != null && isPatrolMove && Vector3.Distance(transform.position, _curTarget.position) < 0.1f)
			{
				StartMovePatrol();
			}
		}

		private void StartMovePatrol()
		{
			_targetIndex++;
			_curTarget = patrolPaths[_targetIndex % patrolPaths.Length];
			// The agent is slowed to 0.5 while turning in place and set back to _moveSpeed once
			// the turn ends.
			_agent.speed = 0.5f;
			float angle = Vector3.Angle(transform.forward, _curTarget.position - transform.position);
			SetAnim("Idle");
			// The turn time scales with the angle at 200 degrees per second; a 90 degree turn
			// takes 0.45 s.
			transform.DOLookAt(_curTarget.position, angle / 200f, AxisConstraint.None, null).SetLink(transform.gameObject).OnComplete(delegate
			{
				// The check skips moving if HideNPC or TriggerEvent switched the agent off during
				// the turn.
				if (_agent.enabled)
				{
					_agent.speed = _moveSpeed;
					_agent.SetDestination(_curTarget.position);
					SetAnim("Walk");
				}
			});
		}

		private void StartRotatePatrol()
		{
			// The turns of +90, -90, -90 and +90 cancel out each cycle, and each is 0.3 s plus a 1
			// s pause, so one loop lasts 5.2 s and repeats forever. The sequence targets the
			// transform, so transform.DOKill in TriggerEvent also stops it.
			DOTween.Sequence().SetLink(gameObject)
				.Append(transform.DOLocalRotate(new Vector3(0f, 90f, 0f), 0.3f, RotateMode.Fast).SetRelative(true).SetLink(gameObject))
				.AppendInterval(1f)
				.Append(transform.DOLocalRotate(new Vector3(0f, -90f, 0f), 0.3f, RotateMode.Fast).SetRelative(true).SetLink(gameObject))
				.AppendInterval(1f)
				.Append(transform.DOLocalRotate(new Vector3(0f, -90f, 0f), 0.3f, RotateMode.Fast).SetRelative(true).SetLink(gameObject))
				.AppendInterval(1f)
				.Append(transform.DOLocalRotate(new Vector3(0f, 90f, 0f), 0.3f, RotateMode.Fast).SetRelative(true).SetLink(gameObject))
				.AppendInterval(1f)
				.SetLoops(-1)
				.SetTarget(transform);
		}

		public void TriggerEvent()
		{
			if (isPatrolMove)
			{
				// The agent is stopped and its path cleared before disabling it, so a pending
				// destination is dropped.
				_agent.isStopped = true;
				_agent.ResetPath();
				_agent.enabled = false;
			}
			_collider.enabled = false;
			transform.DOKill(false);
			transform.GetChild(0).DOKill(false);
			// Scaling the model child to zero hides the NPC while the root and its colliders stay
			// in place.
			transform.GetChild(0).localScale = Vector3.zero;
			Audio.Sound.Play("z_0x8d70.seg/audio/sound/sfxcgxzjiu08002.ogg", false);
			_explosionEF.Hide();
			_explosionEF.Show();
		}

		private void ResetAnim()
		{
			// Only the "Idle" and "Walk" bools are cleared, so SetAnim leaves exactly one of them
			// true.
			_anim.SetBool("Idle", false);
			_anim.SetBool("Walk", false);
		}

		public void SetAnim(string animName)
		{
			ResetAnim();
			_anim.SetBool(animName, true);
		}
	}
	public class ZouShoesItem : BaseWidgetWithSObject
	{
		public WalkShoesType walkShoesType;

		private Collider _collider;

		public EffectHolder ShoesEF { get; private set; }
		public EffectHolder TriggerEF { get; private set; }

		protected ZouShoesItem(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			ShoesEF = BaseView.FindObject("泡泡特效", transform).GetComponent<EffectHolder>();
			TriggerEF = BaseView.FindObject("泡泡击碎特效", transform).GetComponent<EffectHolder>();
		}

		public void FindOutside(Transform outParent)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();
			transform.localScale = Vector3.zero;
			_collider = transform.GetComponent<Collider>();
			_collider.enabled = false;
		}

		public void ShowShoes()
		{
			ShoesEF.Show();
			TriggerEF.Hide();
			// The collider is enabled only after the 0.3 s scale-in, so the shoe cannot be
			// triggered while it grows.
			transform.DOScale(Vector3.one, 0.3f).SetLink(transform.gameObject).OnComplete(delegate
			{
				_collider.enabled = true;
				FlowUpDown();
			});
		}

		public void FlowUpDown()
		{
			// A relative yoyo loop that bobs 0.2 units up and back, 0.5 s each way, without end.
			transform.DOLocalMoveY(0.2f, 0.5f, false).SetLoops(-1, LoopType.Yoyo).SetRelative(true).SetLink(transform.gameObject);
		}

		public void TriggerEvent()
		{
			// The collider is disabled first so the same shoe cannot trigger twice.
			_collider.enabled = false;
			transform.GetChild(0).gameObject.SetActive(false);
			TriggerEF.Show();
			ShoesEF.Hide();
			Audio.Sound.Play("z_0x8d70.seg/audio/sound/sfxcgxzzou15404.ogg", false);
		}
	}
	public class PageItemInfo_0x8d70
	{
		public Dictionary<int, PageItemInfo> pageItemInfoDic = new Dictionary<int, PageItemInfo>();

		public PageItemInfo_0x8d70()
		{
			SetPageItemInfo();
		}

		/// <summary>
		/// Dictionary.Add throws on a duplicate key, so calling this public method again on the
		/// same instance fails at key 0. Key 0 sets a show duration, while keys 1 to 10 set show
		/// delays of 0.1 to 0.4 s instead.
		/// </summary>
		public void SetPageItemInfo()
		{
			PageItemInfo pageItemInfo = null;
			pageItemInfo = new PageItemInfo
			{
				side = PageItemSide.中间,
				showType = PageItemShowType.缩放,
				showDuration = 0.2f,
				disappearDuration = 0.2f
			};
			pageItemInfoDic.Add(0, pageItemInfo);
			pageItemInfo = new PageItemInfo
			{
				side = PageItemSide.右面,
				showType = PageItemShowType.缩放,
				showDelay = 0.15f,
				disappearDuration = 0.2f
			};
			pageItemInfoDic.Add(1, pageItemInfo);
			pageItemInfo = new PageItemInfo
			{
				side = PageItemSide.左面,
				showType = PageItemShowType.缩放,
				showDelay = 0.1f,
				disappearDuration = 0.2f
			};
			pageItemInfoDic.Add(2, pageItemInfo);
			pageItemInfo = new PageItemInfo
			{
				side = PageItemSide.右面,
				showType = PageItemShowType.缩放,
				showDelay = 0.22f,
				disappearDuration = 0.2f
			};
			pageItemInfoDic.Add(3, pageItemInfo);
			pageItemInfo = new PageItemInfo
			{
				side = PageItemSide.左面,
				showType = PageItemShowType.缩放,
				showDelay = 0.25f,
				disappearDuration = 0.2f
			};
			pageItemInfoDic.Add(4, pageItemInfo);
			pageItemInfo = new PageItemInfo
			{
				side = PageItemSide.左面,
				showType = PageItemShowType.缩放,
				showDelay = 0.18f,
				disappearDuration = 0.2f
			};
			pageItemInfoDic.Add(5, pageItemInfo);
			pageItemInfo = new PageItemInfo
			{
				side = PageItemSide.右面,
				showType = PageItemShowType.缩放,
				showDelay = 0.2f,
				disappearDuration = 0.2f
			};
			pageItemInfoDic.Add(6, pageItemInfo);
			pageItemInfo = new PageItemInfo
			{
				side = PageItemSide.右面,
				showType = PageItemShowType.缩放,
				showDelay = 0.3f,
				disappearDuration = 0.2f
			};
			pageItemInfoDic.Add(7, pageItemInfo);
			pageItemInfo = new PageItemInfo
			{
				side = PageItemSide.左面,
				showType = PageItemShowType.缩放,
				showDelay = 0.4f,
				disappearDuration = 0.2f
			};
			pageItemInfoDic.Add(8, pageItemInfo);
			pageItemInfo = new PageItemInfo
			{
				side = PageItemSide.无,
				showType = PageItemShowType.缩放,
				showDelay = 0.1f,
				disappearDuration = 0.2f
			};
			// Key 9 is the only entry with side 无; all others are 中间, 右面 or 左面.
			pageItemInfoDic.Add(9, pageItemInfo);
			pageItemInfo = new PageItemInfo
			{
				side = PageItemSide.左面,
				showType = PageItemShowType.缩放,
				showDelay = 0.3f,
				disappearDuration = 0.2f
			};
			pageItemInfoDic.Add(10, pageItemInfo);
		}
	}
}
