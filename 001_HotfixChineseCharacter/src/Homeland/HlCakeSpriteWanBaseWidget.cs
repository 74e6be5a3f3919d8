/*
 * Tracks cakes that land in the bowl or miss it, and starts the round settlement once every target
 * cake is accounted for. Initialize subscribes the enter, out and fail triggers and creates the
 * entered-cake list, so it must run before InitWanData, which resets the counters, caches the fall
 * points and destroys the cakes from the last round. Cake triggers only act on colliders carrying
 * the marker name that HlCakeSceneItemWidget sets, and they rename the collider so that each cake
 * is counted once. SetFailState swaps the cake triggers for the fail trigger, which runs the
 * stored callback.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
	public class HlCakeSpriteWanBaseWidget : BaseWidget
	{
		private Transform[] _targetPoints;
		private int _targetCount;
		private int _currentEnterCount;
		private int _currentOutCount;
		private Action _failCallback;
		private List<Transform> _enterCakeTransLists;
		public GameObject TrainingShadow { get; private set; }
		public GameObject FallPointAll { get; private set; }
		public GameObject CakeEnterTrigger { get; private set; }
		public GameObject CakeOutTrigger { get; private set; }
		public GameObject FailTrigger { get; private set; }
		public const string AB = "homelandcakesprite.seg/prefab/hlcakespritewanbase.prefab";
		
		public void InitWanData(int targetCount)
		{
			_targetCount = targetCount;
			_currentEnterCount = 0;
			_currentOutCount = 0;
			// The fall points are read from FallPointAll's children only on the first call and
			// reused in later rounds.
			if (_targetPoints == null)
			{
				_targetPoints = new Transform[FallPointAll.transform.childCount];
				for (int i = 0; i < FallPointAll.transform.childCount; i++)
				{
					_targetPoints[i] = FallPointAll.transform.GetChild(i);
				}
			}
			
			Log.Info($"目标甜甜圈数量：{targetCount}");
			Log.Info($"展示点数量：{_targetPoints.Length}");
			// The target is capped at the number of fall points because each entered cake is
			// placed on its own point.
			if (_targetCount > _targetPoints.Length)
			{
				Log.Error("目标甜甜圈数量大于预定值 检查");
				_targetCount = _targetPoints.Length;
			}
				
			// The cakes placed in the bowl last round are destroyed here, which also frees their
			// fall points for the new round.
			for (int i = 0; i < _enterCakeTransLists.Count; i++)
			{
				GameObject.Destroy(_enterCakeTransLists[i].gameObject);
			}
			_enterCakeTransLists.Clear();
		}

		
		protected override void Initialize()
		{
			base.Initialize();
			
			CakeEnterTrigger.HandleOnTriggerEnterEvent(OnInsideTriggerEnter);
			CakeOutTrigger.HandleOnTriggerEnterEvent(OnOutsdideTriggerEnter);
			// This overrides whatever box size the prefab gives the out trigger.
			CakeOutTrigger.GetComponent<BoxCollider>().size = new Vector3(6, 0.0583f, 5);
			CakeEnterTrigger.HandleOnTriggerStayEvent(OnInsideTriggerStay);
			CakeOutTrigger.HandleOnTriggerStayEvent(OnOutsdideTriggerStay);
			FailTrigger.HandleOnTriggerEnterEvent(OnFailTriggerEnter);
			
			_enterCakeTransLists = new List<Transform>();
			
		}
		
		protected override void OnDispose()
		{
			base.OnDispose();
			
			if (CakeEnterTrigger != null)
			{
				CakeEnterTrigger.UnHandleOnTriggerEnterEvent(OnInsideTriggerEnter);
			}
			
			if (CakeOutTrigger != null)
			{
				CakeOutTrigger.UnHandleOnTriggerEnterEvent(OnOutsdideTriggerEnter);
			}
			
			if (CakeEnterTrigger != null)
			{
				CakeEnterTrigger.UnHandleOnTriggerStayEvent(OnInsideTriggerStay);
			}
			
			if (CakeOutTrigger != null)
			{
				CakeOutTrigger.UnHandleOnTriggerStayEvent(OnOutsdideTriggerStay);
			}
			
			if (FailTrigger != null)
			{
				FailTrigger.UnHandleOnTriggerEnterEvent(OnFailTriggerEnter);
			}
		}
		
		private void OnInsideTriggerEnter(object b)
		{
			// Renaming the collider removes the marker, so the Stay handler, the out triggers and
			// later frames skip this cake.
			if ((b as Collider).name.Contains("甜甜圈开始检测"))
			{
				Log.Info("Ente甜甜圈进碗了！");
				(b as Collider).name = "进来了";
				var currentCakeTrans = (b as Collider).transform;
				_enterCakeTransLists.Add(currentCakeTrans);
				// The notification carries the name of the entering object's parent.
				AppCore.Facade.SendNotification("homelandcakespritecmds_cake_enter_wan",currentCakeTrans.parent.name);
				SetCakeEnterWan(currentCakeTrans);
				
			}
		}

		
		private void OnInsideTriggerStay(object b)
		{
			// Same steps as the Enter handler, for a cake that already overlaps the trigger when
			// it gets the marker name.
			if ((b as Collider).name.Contains("甜甜圈开始检测")
			    )
			{
				Log.Info("Stay甜甜圈进碗了！");
				(b as Collider).name = "进来了";
				var currentCakeTrans = (b as Collider).transform;
				_enterCakeTransLists.Add(currentCakeTrans);
				AppCore.Facade.SendNotification("homelandcakespritecmds_cake_enter_wan",currentCakeTrans.parent.name);
				SetCakeEnterWan(currentCakeTrans);
				
			}
		}

		
		private void SetCakeEnterWan(Transform currentCakeTrans)
		{
			
			// The list count chooses the fall point, so the first cake goes to point 0, the second
			// to point 1, and so on.
			currentCakeTrans.SetParent(_targetPoints[_enterCakeTransLists.Count - 1]);
			currentCakeTrans.DOScale(Vector3.one, 0.3f).SetLink(currentCakeTrans.gameObject);
			currentCakeTrans.DOLocalMove(Vector3.zero, 0.32f).SetLink(currentCakeTrans.gameObject);
			// The cake only counts as entered after the 0.3 s rotation ends; SetLink kills these
			// tweens if the cake object is destroyed first.
			currentCakeTrans.DOLocalRotate(Vector3.zero, 0.3f).OnComplete(() =>
			{
				RefleshCakeCount(true);
			}).SetLink(currentCakeTrans.gameObject);
		}
		private void OnOutsdideTriggerEnter(object b)
		{
			// A marked cake touching the out trigger counts as a miss, and renaming it stops it
			// from being counted again.
			if ((b as Collider).name.Contains("甜甜圈开始检测"))
			{
				(b as Collider).name = "出去了";
				Log.Info("甜甜圈漏出去拉！");
				RefleshCakeCount(false);
				
			}
		}
		
		private void OnOutsdideTriggerStay(object b)
		{
			if ((b as Collider).name.Contains("甜甜圈开始检测"))
			{
				
				(b as Collider).name = "出去了";
				Log.Info("甜甜圈漏出去拉！");
				RefleshCakeCount(false);
				
			}
		}
		
		
		private void OnFailTriggerEnter(object b)
		{
			// The renamed collider and the disabled trigger both make sure the fail callback runs
			// only once.
			if ((b as Collider).name.Contains("蛋糕店2级-棍子"))
			{
				(b as Collider).name = "出去了";
				Log.Info("进入失败检测区域 开始失败爆炸");
				FailTrigger.SetActive(false);
				_failCallback?.Invoke();
			}
		}


		public void RefleshCakeCount(bool isSuccess)
		{
			if (isSuccess)
			{
				Audio.Sound.Play("homelandcakesprite.seg/audio/sound/sfxcgjld04007_1.ogg", false);
				_currentEnterCount++;
			}
			else
			{
				Audio.Sound.Play("homelandcakesprite.seg/audio/sound/sfxcgjld04009.ogg", false);
				_currentOutCount++;
			}
			
			// Settlement starts when entered plus missed reaches the target, and the level count
			// only goes up if every cake entered; for example, a target of 3 with 2 in and 1 out
			// settles but adds no level.
			if (_currentEnterCount + _currentOutCount >= _targetCount)
			{
				Log.Info("甜甜圈全部完成 开始本关结算");
				if (_currentEnterCount >= _targetCount)
				{
					
					AppCore.Facade.GetProxy<HlCakeSpriteProxy>("HlCakeSpriteProxy").AddLevelCount();
				}
				AppCore.Facade.SendNotification("homelandcakespritecmds_exit_scene_tool_control");
				
				CakeSettlementData cakeSettlementData = new CakeSettlementData();
				cakeSettlementData.enterCount = _currentEnterCount;
				cakeSettlementData.outCount = _currentOutCount;
				// This passes the same list object that the next InitWanData clears after
				// destroying its cakes.
				cakeSettlementData.moveCake = _enterCakeTransLists;
				AppCore.Facade.SendNotification("homelandcakespritecmds_start_cake_settlement",cakeSettlementData);
			}
		}

		public void SetFailState(Action failCallback)
		{
			_failCallback = failCallback;
			// The cake triggers are turned off so that no cake is counted while the fail trigger
			// is active.
			CakeEnterTrigger.SetActive(false);
			CakeOutTrigger.SetActive(false);
			FailTrigger.SetActive(true);
		}
		
		protected HlCakeSpriteWanBaseWidget(Transform transform) : base(transform) { }
		

		protected override void InitFinder()
		{
			base.InitFinder();
			TrainingShadow = BaseView.FindObject("WanMovePoint/TrainingShadow",this.transform);
			FallPointAll = BaseView.FindObject("WanMovePoint/FallPointAll",this.transform);
			CakeEnterTrigger = BaseView.FindObject("WanMovePoint/CakeEnterTrigger",this.transform);
			CakeOutTrigger = BaseView.FindObject("WanMovePoint/CakeOutTrigger",this.transform);
			FailTrigger = BaseView.FindObject("WanMovePoint/FailTrigger",this.transform);

		}
	}
}
