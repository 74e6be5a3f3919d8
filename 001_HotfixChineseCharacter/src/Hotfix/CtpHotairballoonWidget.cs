/*
 * Runs a hot-air balloon contraption. When the car enters its trigger, the balloon plays its
 * opening animation and rises away, and an animation event drops a prop and a set of coins that
 * bounce to their resting spots. InitIdleStatus caches every rest position, the animator and the
 * floating tween, so it must run before ResetConstraption and FallElement. It ends by calling
 * ResetConstraption. Each coin at index i takes its starting high point from the i-th child of the
 * paths root.
 */
using App.Main;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.VehicleWorld
{
	public class CtpHotairballoonWidget : ContraptionWidget
	{
		public GameObject HotairballoonParent { get; private set; }
		public GameObject Hotairballoon { get; private set; } // 热气球本体
		public GameObject PropParent { get; private set; } // 道具父节点
		public GameObject GoldParent { get; private set; } // 金币点后边多余的父节点
		public GameObject GoldPathsParent { get; private set; } // 金币运动最高点的父节点
		public GameObject HintEffect { get; private set; } // 提示特效
		private List<Vector3> _goldLastePosList = new List<Vector3>(); // 金币最后位置
		private Vector3 _oriParentPos;
		private List<Vector3> _goldHighPosList = new List<Vector3>(); // 金币最高点位置
		private Vector3 _propLastPos; // 道具缓动位置
		private Animator _anim; // 热气球本体动画控制器

		private List<Sequence> _goldSeqList = new List<Sequence>(); // 金币缓动列表
		/// <summary>
		/// Each pair sets one bounce peak. x is the fraction of the way from the high point to the
		/// rest point in the horizontal plane, and y is the fraction of the height already lost.
		/// Both rise toward 1, so the bounces shrink as the coin nears its rest spot.
		/// </summary>
		private Vector2[] _jumpPecent = new Vector2[] { new Vector2(0.6f, 0.25f), new Vector2(0.8f, 0.55f),
				new Vector2(0.9f, 0.8f), new Vector2(0.95f, 0.85f), new Vector2(0.98f, 0.92f), new Vector2(1, 0.98f) };
		private Tween _hotairballoonT; // 热气球本体上下浮动动画
		public const string AB = "vehicleworld/prefab/contraptions/ctphotairballoon.prefab";

		protected CtpHotairballoonWidget(Transform transform) : base(transform) { }

		protected override void InitFinder() {
			base.InitFinder();
			HotairballoonParent = BaseView.FindObject("Hotairballoon", transform);
			Hotairballoon = HotairballoonParent.transform.GetChild(0).gameObject;
			PropParent = BaseView.FindObject("PropParent", transform);
			GoldParent = BaseView.FindObject("GoldParent", transform);
			GoldPathsParent = BaseView.FindObject("GoldPaths", transform);
			HintEffect = BaseView.FindObject("提示点特效--热气球", transform);
		}


		public override void InitIdleStatus() {
			_anim = Hotairballoon.GetComponent<Animator>();
			// Registers FallElement as an event on the opening clip, so the drop happens once
			// TriggerEnterPerform turns the animator back on.
			_anim.AddAnimationEvent("热气球_探索_打开", 1, FallElement);

			_oriParentPos = HotairballoonParent.transform.position;
			propParent = PropParent.transform;

			goldPointList.AddRange(GoldParent.transform.GetChildrenTransforms());
			_propLastPos = propParent.position;
			for (int i = 0; i < goldPointList.Count; i++) {
				_goldLastePosList.Add(goldPointList[i].position);
				_goldSeqList.Add(DOTween.Sequence());
			}

			// The paths root needs at least as many children as there are coins, because
			// InitGoldPath reads a high point at each coin index.
			for (int i = 0; i < GoldPathsParent.transform.childCount; i++) {
				_goldHighPosList.Add(GoldPathsParent.transform.GetChild(i).position);
			}
			// Bobs the balloon body up and down without end. Auto-kill is off so ResetConstraption
			// can rewind and replay this same tween, which is why DisposeHandleEvnet kills it
			// explicitly.
			_hotairballoonT = Hotairballoon.transform.DOLocalMoveY(0.3f, 1.8f).SetLink(Hotairballoon).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear).SetAutoKill(false);
			_hotairballoonT.Pause();


			ResetConstraption();
		}
		// 道具和金币掉落，期间关闭汽车碰撞
		private void FallElement() {
			float duration = 0.3f;
			propParent.position = Hotairballoon.transform.GetChild(0).position;
			propParent.gameObject.SetActive(true);
			propParent.DOScale(1, 0.3f);
			propParent.DOMove(_propLastPos, 0.8f).SetDelay(0.2f).SetEase(Ease.OutBounce);
			
			AppCore.Facade.SendNotification("movecarcmds_set_car_collider", false);
			// Reads the first coin point, so at least one coin point is required. When that point
			// has children, the car collider stays off for 1.5 s instead of 0.3 s.
			if (goldPointList[0].childCount > 0) {
				Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900003.ogg");
				duration = 1.5f;
			}

			for (int i = 0; i < goldPointList.Count; i++) {
				ShowGold(i);
			}
			// An empty tween serves only as a timer that turns the car collider back on after
			// duration.
			DOTween.To(() => 0f, x => { }, 1, duration).OnComplete(() => { AppCore.Facade.SendNotification("movecarcmds_set_car_collider", true); });
		}
		private List<Vector3> InitGoldPath(int index) {
			List<Vector3> path = new List<Vector3>();
			Vector3 highPos = _goldHighPosList[index];
			Vector3 lastePos = _goldLastePosList[index];
			for (int i = 0; i < _jumpPecent.Length; i++) {
				Vector3 pos = highPos + (lastePos - highPos) * _jumpPecent[i].x;
				path.Add(new Vector3(pos.x, highPos.y + (lastePos - highPos).y * _jumpPecent[i].y, pos.z));
			}

			path.Insert(0, highPos);

			path.Add(lastePos);

			List<Vector3> top = new List<Vector3>();
			for (int i = 1; i < path.Count; i++) {
				Vector3 pos = path[i - 1] + (path[i] - path[i - 1]) * 0.5f;
				pos.y = lastePos.y;
				top.Add(pos);
			}

			// The 8 path points and the 7 midpoints, each dropped to rest height, interleave into
			// 15 points: high point, ground, peak, ground, and so on to the rest point. With
			// highPos.y = 2 and lastePos.y = 0, the peaks sit at 1.5, 0.9, 0.4, 0.3, 0.16 and
			// 0.04, so the coin touches ground between ever smaller bounces.
			int count = path.Count + top.Count;
			List<Vector3> list = new List<Vector3>();
			for(int i = 0; i < count; i++) {
				if (i % 2 == 0) {
					list.Add(path[0]);
					path.RemoveAt(0);
				} else {
					list.Add(top[0]);
					top.RemoveAt(0);
				}
			}
			return list;
		}
		private void ShowGold(int i) {
			Vector3[] path = InitGoldPath(i).ToArray();
			var effectTransform = goldPointList[i];
			effectTransform.position = path[0];
			effectTransform.gameObject.SetActive(true);
			// The scale pops in at 0.2 s, then the 2 s Catmull-Rom flight along the bounce points
			// follows. InSine applies to the whole sequence.
			_goldSeqList[i].Insert(0.2f, effectTransform.DOScale(1, 0.1f))
					  .Append(effectTransform.DOPath(path, 2, PathType.CatmullRom))
					  .SetEase(Ease.InSine);
		}

		public override void ResetConstraption() {
			HotairballoonParent.SetActive(true);
			HotairballoonParent.transform.DOKill();
			HotairballoonParent.transform.position = _oriParentPos;
			_hotairballoonT.Goto(0);
			_hotairballoonT.Play();
			// Evaluates the animator once at zero delta before disabling it, so the balloon holds
			// its idle pose until the trigger enables it again.
			_anim.Update(0);
			_anim.enabled = false;


			_triggerObj.SetActive(true);
			GoldParent.transform.localPosition = Vector3.zero;
			for (int i = 0; i < goldPointList.Count; i++) {
				goldPointList[i].localPosition = Vector3.zero;
				// Coins and prop wait hidden at zero scale. FallElement and ShowGold scale them
				// back to 1.
				goldPointList[i].localScale = Vector3.zero;
				goldPointList[i].gameObject.SetActive(false);
			}
			propParent.localPosition = Vector3.zero;
			propParent.localScale = Vector3.zero;
			propParent.gameObject.SetActive(false);
		}

		public override void TriggerEnterPerform(Transform enterTrans) {
			base.TriggerEnterPerform(enterTrans);
			// Hiding the trigger means the balloon fires once, until ResetConstraption shows the
			// trigger again.
			_triggerObj.SetActive(false);
			Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902027.ogg");
			_anim.enabled = true;
			HintEffect.SetActive(false);

			// Rises 7 units over 7 s from its current height, then hides the whole balloon.
			// ResetConstraption's DOKill stops this rise.
			HotairballoonParent.transform.DOLocalMoveY(7, 7).SetRelative().SetLink(HotairballoonParent).OnComplete(() => {
				// 缓动结束 关掉热气球本体
				HotairballoonParent.SetActive(false);
			});
		}
		public override void SetContraptionShowStatus(bool isIncludingObj) {
			if (isIncludingObj) {
				gameObject.SetActive(true);
				HintEffect.SetActive(true);
			} else {
				gameObject.SetActive(false);
			}
		}

		public override void DisposeHandleEvnet() {
			base.DisposeHandleEvnet();

			HotairballoonParent.transform.DOKill();
			_hotairballoonT.Kill();
		}
	}
}
