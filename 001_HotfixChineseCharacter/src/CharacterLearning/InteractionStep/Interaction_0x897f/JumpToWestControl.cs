/*
 * Runs a scrolling river crossing: each tap or TV remote press makes the boy jump to the next
 * lotus leaf if that leaf's predicted position is reachable, and otherwise he plays a scared
 * reaction. Setup runs InitMoveItems and FindOutside, then Init, then StartInteraction, because
 * Init reads the arrays and renderer that the earlier calls fill. After each landing,
 * OnBoyJumpOnLotusLeaf either scrolls the shared MoveParant and the water texture one leaf spacing
 * through MoveToNext, or near the end advances without scrolling, and finally sends the boy to the
 * shore. _isTouchable blocks input while a jump or scroll runs, and _finish is invoked once the
 * closing sequence ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.CodingTools;
using ILRuntime.Redstone;
using UnityEngine;
using Babybus.Evo.RemoteControl;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x897f
{
	/// <summary>
	/// 第10课目标步骤
	/// </summary>
	public class JumpToWestControl : BaseWidgetWithSObject
	{
		#region 代码中用到的公有变量

		/// <summary>
		/// 莲花起始点
		/// </summary>
		public Transform LotusStartPoint { get; private set; }

		/// <summary>
		/// 水面Renderer
		/// </summary>
		public Renderer WaterPlaneRenderer { get; private set; }

		/// <summary>
		/// 整体移动的父级物体
		/// </summary>
		public Transform MoveParant { get; private set; }

		/// <summary>
		/// 终点
		/// </summary>
		public Transform BoyFinishPoint { get; private set; }

		/// <summary>
		/// 水面
		/// </summary>
		public GameObject WaterPlane { get; private set; }

		/// <summary>
		/// 需要跳跃的次数
		/// </summary>
		public int targetJumpCount = 5;

		/// <summary>
		/// 单个间隔的移动距离
		/// </summary>
		public float movePerDistance = 2f;

		/// <summary>
		/// 移动时间
		/// </summary>
		public float moveDuration = 0.8f;

		/// <summary>
		/// 水面移动距离
		/// </summary>
		public float waterPlaneMoveDis = 0.25f;

		/// <summary>
		/// 是否需要引导
		/// </summary>
		public bool isNeedGuide = true;

		#endregion

		#region 代码中用到的自身变量

		/// <summary>
		/// Created in Init; its isJumping flag and CheckJumpable decide what a tap does in OnDown.
		/// </summary>
		public BoyJumpToWest boy;

		/// <summary>
		/// Filled in Init from the leaf container's children in jump order; jumps reach indexes 0
		/// to targetJumpCount - 1, so at least that many children are needed.
		/// </summary>
		public LotusLeaf[] lotusLeafs;

		/// <summary>
		/// Start scenery: it moves only during the first scroll and is hidden when that scroll
		/// ends.
		/// </summary>
		public PassThroughItemControl_Widget[] itemInStart;
		/// <summary>
		/// Middle scenery: it moves during every scroll and is frozen again when each scroll ends.
		/// </summary>
		public PassThroughItemControl_Widget[] itemInMiddle;
		/// <summary>
		/// Far-shore objects, configured only when the jump count reaches targetJumpCount - 2.
		/// </summary>
		public PassThroughItemControl_Widget[] itemInFinish;

		/// <summary>
		/// Set at the very end of GetFinish, just before _finish is invoked.
		/// </summary>
		public bool isFinished;
		/// <summary>
		/// Becomes true when the far shore is brought in; from then on OnMiddleItemRestart retires
		/// middle items.
		/// </summary>
		private bool _isFinishShowed;

		/// <summary>
		/// Number of completed landings; compared with targetJumpCount to pick the next phase, and
		/// used as the leaf index for the delayed guide.
		/// </summary>
		private int _currentJumpCount;

		private Material _waterPlaneMat;
		/// <summary>
		/// Index of the leaf the next jump targets; advanced by MoveToNext or by the no-scroll
		/// branch of OnBoyJumpOnLotusLeaf.
		/// </summary>
		private int _currentJumpToLotusLeafIndex;

		private Action _finish;

		/// <summary>
		/// Handle of the pending 5-second guide coroutine, kept so a new tap or the final landing
		/// can cancel it.
		/// </summary>
		private ILRSCoroutine.CoroutineID _waitToGuide;

		/// <summary>
		/// 是否是Tv版
		/// </summary>
		private bool _isTv;

		/// <summary>
		/// False until GetReady finishes and while a jump or scroll is running; OnDown ignores
		/// input while it is false.
		/// </summary>
		private bool _isTouchable;

		#endregion

		#region 构造函数与子类重写函数 -------------------------------------------------------

		protected JumpToWestControl(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			// The leaf container's position is the anchor where Init places leaf 0.
			LotusStartPoint = BaseView.FindObject("移动物体/荷叶们", transform).transform;
			MoveParant = BaseView.FindObject("移动物体", transform).transform;
			BoyFinishPoint = BaseView.FindObject("男孩岸上点", transform).transform;
		}

		/// <summary>
		/// Looks up the water objects under a parent outside this widget; it must run before Init,
		/// which reads WaterPlaneRenderer.material.
		/// </summary>
		public void FindOutside(Transform outParent)
		{
			WaterPlaneRenderer = BaseView.FindObject("水面/第10课场景-汉字西-水面", outParent).GetComponent<Renderer>();
			WaterPlane = BaseView.FindObject("水面", outParent);
		}

		/// <summary>
		/// itemList must hold at least 14 transforms: the first 4 become start items and the next
		/// 10 middle items, in list order.
		/// </summary>
		public void InitMoveItems(List<Transform> itemList)
		{
			itemInStart = new PassThroughItemControl_Widget[4];
			for (int i = 0; i < itemInStart.Length; i++)
			{
				itemInStart[i] = AddWidget<PassThroughItemControl_Widget>(itemList[i]);
			}

			itemInMiddle = new PassThroughItemControl_Widget[10];
			for (int i = 0; i < itemInMiddle.Length; i++)
			{
				itemInMiddle[i] = AddWidget<PassThroughItemControl_Widget>(itemList[i + 4]);
			}

			Transform finishRoot = BaseView.FindObject("终点岸", transform).transform;
			itemInFinish = new PassThroughItemControl_Widget[finishRoot.childCount];
			for (int i = 0; i < itemInFinish.Length; i++)
			{
				itemInFinish[i] = AddWidget<PassThroughItemControl_Widget>(finishRoot.GetChild(i));
			}

			// Cached so the remote-control helpers know whether to subscribe at all.
			_isTv = ChineseCharacterUtility.IsTV();
		}

		#endregion

		#region 代码中用到的公有函数 -------------------------------------------------------
		/// <summary>
		/// 初始化
		/// </summary>
		public void Init(Action finish, Transform boyTrans, Transform outP,string c)
		{
			_finish = finish;
			// Reading .material gives this renderer its own material instance, so the offset
			// tweens in MoveToNext change only this water plane.
			_waterPlaneMat = WaterPlaneRenderer.material;

			// The same two ranges are applied to the finish items in OnBoyJumpOnLotusLeaf.
			Vector2 startEndX = new Vector2(-3.95f, 3.91f);
			Vector2 startShowAndHideX = new Vector2(-3.3f, 3.13f);

			for (int i = 0; i < itemInStart.Length; i++)
			{
				itemInStart[i].startEndX = startEndX;
				itemInStart[i].startShowAndHideX = startShowAndHideX;
				itemInStart[i].Init();
				// Reparenting under MoveParant makes these items travel with the scroll tween in
				// MoveToNext.
				itemInStart[i].moveTrans.SetParent(MoveParant);
				// 动物入口物体到了刷新位置，设置不可见
				itemInStart[i].SetCallbacks(OnStartItemRestart, null);
			}

			for (int i = 0; i < itemInMiddle.Length; i++)
			{
				itemInMiddle[i].startEndX = startEndX;
				itemInMiddle[i].startShowAndHideX = startShowAndHideX;
				itemInMiddle[i].Init();
				itemInMiddle[i].moveTrans.SetParent(MoveParant);
				// 动物出口物体到了刷新位置，如果已经创建了，且未结束的则重新再来，如果已经结束了则停止
				itemInMiddle[i].SetCallbacks(OnMiddleItemRestart, null);
			}


			// Leaves are laid out leftwards from LotusStartPoint, movePerDistance apart: with 2,
			// leaf 2 sits 4 units left of leaf 0. Each scroll shifts everything right by the same
			// amount, bringing the next leaf to the previous one's place.
			Transform lotusLeaf = BaseView.FindObject("移动物体/荷叶们", transform).transform;
			lotusLeafs = new LotusLeaf[lotusLeaf.childCount];
			for (int i = 0; i < lotusLeafs.Length; i++)
			{
				lotusLeafs[i] = AddWidget<LotusLeaf>(lotusLeaf.GetChild(i));
				lotusLeafs[i].index = i;
				if (i == 0)
				{
					lotusLeafs[0].LotusLeafTrans.position = LotusStartPoint.position;
				}
				else
				{
					lotusLeafs[i].LotusLeafTrans.position =
						lotusLeafs[i - 1].LotusLeafTrans.position + Vector3.right * -movePerDistance;
				}

				lotusLeafs[i].StartFlow();
			}

			boy = AddWidget<BoyJumpToWest>(boyTrans);
			boy.FindOutside(outP);
			boy.InitCharacterEffect(c);


			// Input stays off until GetReady enables it.
			_isTouchable = false;
			isFinished = false;
			WaterPlane.SetActive(true);

			AppCore.UI.ShowAsync(UIs.FrmScreenDownCheck);
		}


		/// <summary>
		/// Start items are retired as soon as they reach their restart point, so each crosses only
		/// once.
		/// </summary>
		private void OnStartItemRestart(PassThroughItemControl_Widget item)
		{
			item.isUpdate = false;
			item.gameObject.SetActive(false);
		}

		/// <summary>
		/// Before the far shore appears this does nothing to the item; afterwards middle items are
		/// stopped and hidden when they reach their restart point.
		/// </summary>
		private void OnMiddleItemRestart(PassThroughItemControl_Widget item)
		{
			if (_isFinishShowed)
			{
				item.isUpdate = false;
				item.gameObject.SetActive(false);
			}
		}

		public void StartInteraction()
		{
			ChineseCharacterUtility.StartCor(RefSObject, GetReady());
		}

		/// <summary>
		/// Shows leaves 0 to 2, waits for their 0.3 s scale-in, then starts their motion; only
		/// after that are remote input, the first guide and touch enabled.
		/// </summary>
		private IEnumerator GetReady()
		{
			boy.Show();
			for (int i = 0; i < 3; i++)
			{
				lotusLeafs[i].InitMove();
				lotusLeafs[i].Show(.3f);
			}
			
			yield return Coro.Wait(.3f);

			for (int i = 0; i < 3; i++)
			{
				lotusLeafs[i].StartMove();
			}

			AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");

			AddRemoteControlButtonListen();

			// 显示第一次引导
			if (isNeedGuide)
			{
				AppCore.Facade.SendNotification("guidecmds_show_click_guide",
					lotusLeafs[0].LotusLeafTrans.position);
			}

			_isTouchable = true;
		}

		/// <summary>
		/// Fires 5 s after a tap and points at lotusLeafs[_currentJumpCount], which is the next
		/// target leaf while jumps remain.
		/// </summary>
		IEnumerator WaitToShowGuide()
		{
			yield return Coro.Wait(5);
			AppCore.Facade.SendNotification("guidecmds_show_click_guide",
				lotusLeafs[_currentJumpCount].LotusLeafTrans.position);
		}
		
		/// <summary>
		/// Any accepted input hides the guide, turns off the first-time guide and restarts the 5 s
		/// timer, even while the boy is mid-jump.
		/// </summary>
		public void OnDown()
		{
			if (!_isTouchable) return;
			
			AppCore.Facade.SendNotification("guidecmds_hide_guide");
			
			if (isNeedGuide)
			{
				isNeedGuide = false;
			}
			
			// 改为点击后 5 秒再引导
			if (_waitToGuide != null)
			{
				ChineseCharacterUtility.RemoveCor(_waitToGuide);
			}
			
			_waitToGuide =  ChineseCharacterUtility.StartCor(RefSObject, WaitToShowGuide());
			
			if (!boy.isJumping)
			{
				// The boy is judged against where the target leaf's boy point will be after
				// jumpDuration, so a moving leaf is tested at its predicted landing spot.
				if (boy.CheckJumpable(
					    lotusLeafs[_currentJumpToLotusLeafIndex].GetBoyPointPos(boy.jumpDuration)))
				{
					boy.PlayJump(lotusLeafs[_currentJumpToLotusLeafIndex], OnBoyJumpOnLotusLeaf);
					// Input stays off until OnBoyJumpOnLotusLeaf or MoveToNext turns it back on.
					_isTouchable = false;



					// The leaf just left goes back to its idle sway.
					if (_currentJumpToLotusLeafIndex > 0)
					{
						lotusLeafs[_currentJumpToLotusLeafIndex - 1].StartFlow();
					}
				}
				else
				{
					boy.PlayScared();
				}
			}
		}

		/// <summary>
		/// With targetJumpCount 5: landings 1 and 2 scroll; landing 3 also brings in the far shore,
		/// then scrolls; landing 4 only advances the target index; landing 5 sends the boy to
		/// BoyFinishPoint and then runs GetFinish.
		/// </summary>
		private void OnBoyJumpOnLotusLeaf()
		{
			lotusLeafs[_currentJumpToLotusLeafIndex].StartFlow();
			_currentJumpCount++;

			if (_currentJumpCount == targetJumpCount - 2)
			{
				_isFinishShowed = true;

				Vector2 startEndX = new Vector2(-3.95f, 3.91f);
				Vector2 startShowAndHideX = new Vector2(-3.3f, 3.13f);
				for (int i = 0; i < itemInFinish.Length; i++)
				{
					itemInFinish[i].startEndX = startEndX;
					itemInFinish[i].startShowAndHideX = startShowAndHideX;
					itemInFinish[i].Init();
					itemInFinish[i].moveTrans.SetParent(MoveParant);
					itemInFinish[i].isUpdate = true;
				}


				ChineseCharacterUtility.StartCor(RefSObject, MoveToNext());
			}
			else if (_currentJumpCount == targetJumpCount)
			{
				// Input is not re-enabled in this branch, so the final jump can't be interrupted.
				boy.PlayJump(BoyFinishPoint, () => { ChineseCharacterUtility.StartCor(RefSObject, GetFinish()); });
				lotusLeafs[_currentJumpToLotusLeafIndex].StopMove();
				lotusLeafs[_currentJumpToLotusLeafIndex].StartFlow();
				// Cancelling here keeps the delayed guide from firing after the last landing.
				if (_waitToGuide != null)
				{
					ChineseCharacterUtility.RemoveCor(_waitToGuide);
				}

				return;
			}
			else if (_currentJumpCount < targetJumpCount - 2)
			{
				ChineseCharacterUtility.StartCor(RefSObject, MoveToNext());
			}
			else
			{
				lotusLeafs[_currentJumpToLotusLeafIndex].StopMove();
				_currentJumpToLotusLeafIndex++;
				_isTouchable = true;
			}
		}

		private IEnumerator MoveToNext()
		{
			yield return Coro.Wait(.3f);

			// From the second landing on, the leaf behind the boy shrinks away; on the first
			// landing, start items begin moving instead.
			if (_currentJumpCount > 1)
			{
				lotusLeafs[_currentJumpToLotusLeafIndex - 1].Hide(moveDuration);
			}
			else
			{
				for (int i = 0; i < itemInStart.Length; i++)
				{
					itemInStart[i].isUpdate = true;
				}
			}

			for (int i = 0; i < itemInMiddle.Length; i++)
			{
				itemInMiddle[i].isUpdate = true;
			}

			MoveParant.DOBlendableMoveBy(Vector3.right * movePerDistance, moveDuration).SetEase(Ease.Linear)
					  .SetLink(MoveParant.gameObject);
			// The offset target is absolute: after landing 2 with waterPlaneMoveDis 0.25 it tweens
			// to (-0.5, 0), so each scroll moves the texture one more step.
			_waterPlaneMat.DOOffset(new Vector2(-waterPlaneMoveDis * _currentJumpCount, 0), moveDuration)
						  .SetEase(Ease.Linear).SetLink(WaterPlane);
			lotusLeafs[_currentJumpToLotusLeafIndex].StopMove();
			_currentJumpToLotusLeafIndex++;
			// Keeps two leaves ahead in view, e.g. moving to index 1 prepares and scales in leaf
			// 3; the check never touches an index at or past targetJumpCount.
			if (_currentJumpToLotusLeafIndex + 2 < targetJumpCount)
			{
				lotusLeafs[_currentJumpToLotusLeafIndex + 2].InitMove();
				lotusLeafs[_currentJumpToLotusLeafIndex + 2].Show(moveDuration);
			}

			// Middle and finish items are frozen and input is re-enabled only after the scroll
			// tweens have had time to finish.
			yield return Coro.Wait(moveDuration);

			for (int i = 0; i < itemInMiddle.Length; i++)
			{
				itemInMiddle[i].isUpdate = false;
			}

			// Start items are hidden after the first scroll only; finish items stop once the
			// far-shore scroll ends.
			if (_currentJumpCount == 1)
			{
				for (int i = 0; i < itemInStart.Length; i++)
				{
					itemInStart[i].gameObject.SetActive(false);
				}
			}
			else if (_currentJumpCount == targetJumpCount - 2)
			{
				for (int i = 0; i < itemInFinish.Length; i++)
				{
					itemInFinish[i].isUpdate = false;
				}
			}

			// The newly shown leaf starts moving only after the scroll is done.
			if (_currentJumpToLotusLeafIndex + 2 < targetJumpCount)
			{
				lotusLeafs[_currentJumpToLotusLeafIndex + 2].StartMove();
			}

			_isTouchable = true;
		}

		/// <summary>
		/// The UI and remote listeners are removed first, so OnDown can't be triggered during the
		/// celebration; about 3 s pass before _finish runs.
		/// </summary>
		private IEnumerator GetFinish()
		{
			AppCore.UI.Close(UIs.FrmScreenDownCheck);
			RemoveRemoteControlButtonListen();
			
			yield return Coro.Wait(.5f);
			boy.PlayHappy();
			
			yield return Coro.Wait(2.2f);
			
			boy.Hide();
			
			yield return Coro.Wait(.3f);

			isFinished = true;
			_finish?.Invoke();
		}

		public void HideAll()
		{
			for (int i = 0; i < lotusLeafs.Length; i++)
			{
				lotusLeafs[i].Hide(.3f);
			}

			MoveParant.gameObject.SetActive(false);

			WaterPlane.SetActive(false);
		}

		/// <summary>
		/// Also closes the UI and removes the remote listeners, covering disposal before GetFinish
		/// has run.
		/// </summary>
		protected override void OnDispose()
		{
			base.OnDispose();
			AppCore.UI.Close(UIs.FrmScreenDownCheck);
			RemoveRemoteControlButtonListen();
		}

		#endregion

		#region 以下为TV版焦点管理相关方法--------------------------------------------------
		
		private void AddRemoteControlButtonListen()
		{
			if (_isTv)
			{
				RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
			}
		}

		private void RemoveRemoteControlButtonListen()
		{
			if (_isTv)
			{
				RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
			}
		}

		/// <summary>
		/// Reacts only while the default manifest is active, so presses aimed at other focus
		/// layouts are ignored; RIGHT and DOWN act like a tap.
		/// </summary>
		private void OnPressTVButton(object buttonObject)
		{
			// 取的是当前的manifest
			if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
			{
				return;
			}

			RemoteControlButton button = (RemoteControlButton)buttonObject;
			
			if (button == RemoteControlButton.RIGHT || button == RemoteControlButton.DOWN)
			{
				OnDown();
			}
		}
		#endregion
	}

	/// <summary>
	/// Sways its first child 0.18 units left and back endlessly, with a random 2 to 3.5 s
	/// half-period so instances drift out of step; Stop kills every tween on that child.
	/// </summary>
	public class LotusFlow : BaseWidgetWithSObject
	{
		public Transform FlowTrans { get; private set; }

		protected LotusFlow(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
			FlowTrans = transform.GetChild(0);
		}

		public void Flow()
		{
			FlowTrans.DOBlendableMoveBy(Vector3.right * -1 * .18f, UnityEngine.Random.Range(2f, 3.5f))
					 .SetEase(Ease.Linear).SetLink(FlowTrans.gameObject).SetLoops(-1, LoopType.Yoyo);
		}

		public void Stop()
		{
			FlowTrans.DOKill();
		}
	}
}
