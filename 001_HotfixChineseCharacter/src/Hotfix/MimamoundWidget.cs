/*
 * A dirt-mound obstacle. A touched piece waits a fixed 0.6 s, then plays one of three random
 * sounds and spawns a dig effect handed to the effect controller. It squashes to (0.5, 0.7, 0.5)
 * and reports itself overcome. Auto-resolve applies the same effect and squash to every piece at
 * once in 0.1 s. The outline step clones a hint effect under each child and discards the template.
 */
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.VehicleWorld
{
	/// <summary>
	/// 打地鼠的土堆
	/// </summary>
	public class MimamoundWidget : ObstacleItemWidget
	{
		public new const string AB = "vehicleworld/prefab/obstacle/mimamound/mimamound.prefab";
        
		public override void SetObstacleType(Transform pName, MapItemProxy.ObstacleType obstacleType, string key, System.Action<ObstacleItemWidget, SingleObstacleWidget> downCallBack, System.Action<ObstacleItemWidget, SingleObstacleWidget> upCallBack)
		{
			base.SetObstacleType(pName, obstacleType, key, downCallBack, upCallBack);
		}

		/// <summary>
		/// 自动克服
		/// </summary>
		public override void AutoResolve()
		{
			// Each dig effect is passed to the effect controller with 1.7 and 0 as arguments, the
			// same as in DownAction.
			_autoResolveTime = 0.1f;
			for (int i = 0; i < _singleObstacleList.Count; i++)
			{
				Transform _getTrans = App.Main.EffectManager.Load("vehicleworld/effect/挖土堆特效.prefab", _singleObstacleList[i].transform);
				Facade.SendNotification("effectcontrollercmds_effect_add", _getTrans.gameObject,1.7f,0f);
				_singleObstacleList[i].transform.DOScale(new Vector3(0.5f, 0.7f, 0.5f), 0.1f).SetEase(Ease.Linear);
			}
			base.AutoResolve();
		}

		public override void DownAction(SingleObstacleWidget singleObstacleWidget,CarWidget car, float time)
		{
			base.DownAction(singleObstacleWidget,car, time);
			// The caller's time is replaced, so every mound reacts 0.6 s after the base down
			// action, whatever delay was passed in.
			time = 0.6f;
			
			//砸车延时
			DOTween.Sequence().AppendInterval(time).OnComplete(() =>
			{
				singleObstacleWidget.gameObject.GetComponent<BoxCollider>().enabled = false;
				
				// The integer overload of Random.Range excludes the upper bound, so num is 0, 1 or
				// 2 and every case is covered.
				int num = Random.Range(0, 3);        //随机出三种音
				switch (num)
				{
					case 0: Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902072.ogg"); break;
					case 1: Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902073.ogg"); break;
					case 2: Audio.Sound.Play("vehicleworld/audio/sound/map/sfxs6902074.ogg"); break;
				}
			
				Transform _getTrans = App.Main.EffectManager.Load("vehicleworld/effect/挖土堆特效.prefab", singleObstacleWidget.transform);
				Facade.SendNotification("effectcontrollercmds_effect_add", _getTrans.gameObject,1.7f,0f);
				// The squash lasts 0.15 s, a little longer than the 0.1 s auto-resolve squash. The
				// overcome report waits for it to finish.
				singleObstacleWidget.transform.DOScale(new Vector3(0.5f, 0.7f, 0.5f), 0.15f).SetEase(Ease.Linear).OnComplete(()=>
				{
					ObstacleOverCome(singleObstacleWidget);
				});
			});
		}

		/// <summary>
		/// 设置障碍物外描边
		/// </summary>
		protected override void SetObstacleOutLine()
		{
			Transform tipOut = App.Main.EffectManager.Load("vehicleworld/effect/障碍物提示-土堆.prefab");
			if (null != tipOut)
			{
				for (int i = 0; i < ChildList.Count; i++)
				{
					Object.Instantiate(tipOut.gameObject, ChildList[i]);
				}
				Object.Destroy(tipOut.gameObject);
			}
		}

		protected MimamoundWidget(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
		}
	}
}
