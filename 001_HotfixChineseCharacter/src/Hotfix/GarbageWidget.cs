/*
 * A garbage-pile obstacle. At setup an idle effect is cloned onto every child. When the car
 * touches a piece, the piece is reparented to the car's tool. It spins two turns while sliding to
 * the tool's origin over the length of an animator clip, then reports itself overcome.
 * Auto-resolve shrinks every piece to nothing in 0.1 s before handing off to the base.
 */
using static Hotfix.AppCore;
using UnityEngine;
using DG.Tweening;

namespace Hotfix.VehicleWorld
{
	/// <summary>
	/// 垃圾堆
	/// </summary>
	public class GarbageWidget : ObstacleItemWidget
	{
		public new const string AB = "vehicleworld/prefab/obstacle/garbage/garbage.prefab";
		
		public override void SetObstacleType(Transform pName, MapItemProxy.ObstacleType obstacleType, string key, System.Action<ObstacleItemWidget, SingleObstacleWidget> downCallBack, System.Action<ObstacleItemWidget, SingleObstacleWidget> upCallBack)
		{
			//待机状态
			Transform state = App.Main.EffectManager.Load("vehicleworld/effect/垃圾袋待机特效.prefab");
			// EffectManager.Load returns a template. One clone goes under each child and the
			// template is then destroyed. If the load gives null, no idle effect appears but base
			// setup still runs.
			if (null != state)
			{
				for (int i = 0; i < ChildList.Count; i++)
				{
					Object.Instantiate(state.gameObject, ChildList[i]);
				}
				Object.Destroy(state.gameObject);
			}
			base.SetObstacleType(pName, obstacleType, key, downCallBack, upCallBack);
		}

		public override void AutoResolve()
		{
			// This is set before base.AutoResolve, which is called after the shrink tweens start.
			_autoResolveTime = 0.1f;
			for (int i = 0; i < _singleObstacleList.Count; i++)
			{
				_singleObstacleList[i].transform.DOScale(0, 0.1f);
			}
			base.AutoResolve();
		}

		public override void DownAction(SingleObstacleWidget singleObstacleWidget,CarWidget car, float time)
		{
			base.DownAction(singleObstacleWidget,car, time);
			singleObstacleWidget.gameObject.GetComponent<BoxCollider>().enabled = false;
			var animator = singleObstacleWidget.gameObject.GetComponent<Animator>();
			// SetParent keeps the world position here. The DOLocalMove below then carries the
			// piece from where it was to the tool's local origin.
			singleObstacleWidget.transform.SetParent(car._entityWidget.tool.transform);
			animator.enabled = true;
			
			Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902067.ogg");
			// The caller's time is overwritten. Both tweens last exactly as long as the named clip
			// on this piece's Animator.
			time = Utility.GetClipLengthByName(animator, "垃圾袋_探索_吸走前");
			singleObstacleWidget.DestroyExclamationMark();
			singleObstacleWidget.transform.GetChild(2).gameObject.SetActive(false);
			
			//当这个障碍物克服的数量等于需要克服的数量时 并且这个障碍物是奖励类型时 
			if (_needOvercomeNum == _propIndex && _isPropReward)
			{
				if (_splitName.Equals("ZR") || _splitName.Equals("ZF")) 
				{
					Facade.SendNotification("appcmd_shielding_all_operation");
					Facade.SendNotification("vehicleworldcmds_car_move_limit",false);
				}
			}
			
			// 720 degrees added on the local Y axis is two full turns. It runs linearly over the
			// same duration as the move, so both finish together and only the move's OnComplete
			// reports the overcome.
			singleObstacleWidget.transform.DORotate(new Vector3(0,720f,0), time, RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
			singleObstacleWidget.transform.DOLocalMove(Vector3.zero, time, false).SetEase(Ease.Linear).OnComplete(()=>
				{
					ObstacleOverCome(singleObstacleWidget);
				});
		}

		/// <summary>
		/// 设置障碍物外描边
		/// </summary>
		protected override void SetObstacleOutLine()
		{
			Transform tipOut = App.Main.EffectManager.Load("vehicleworld/effect/障碍提示-垃圾袋.prefab");
			if (null != tipOut)
			{
				for (int i = 0; i < ChildList.Count; i++)
				{
					// Each child needs at least three nested first-child levels. The hint clone
					// goes under the deepest of them.
					Object.Instantiate(tipOut.gameObject, ChildList[i].GetChild(0).GetChild(0).GetChild(0).transform);
				}
				Object.Destroy(tipOut.gameObject);
			}
		}

		protected GarbageWidget(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
		}
	}
}
