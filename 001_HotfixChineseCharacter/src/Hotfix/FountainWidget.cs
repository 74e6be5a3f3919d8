/*
 * A fountain obstacle pinned to a fixed position. At setup it starts two background loads: a fire
 * effect with a looping 3D fire sound and a trigger sphere, and the water clip. It also places
 * hidden rain and water-jet effects under the map's first bound model. When a piece is touched, a
 * coroutine owned by the "MapArea" scene area runs the rest. It puts out the fire, shows rain,
 * then the water jet with its own sound sphere, turns the camera back and destroys the widget. The
 * trigger callbacks start and stop whichever audio sources exist when a collider named "Car"
 * enters or leaves.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.VehicleWorld
{
	/// <summary>
	/// 喷泉
	/// </summary>
	public class FountainWidget : ObstacleItemWidget
	{
		private MapProxy _mapProxy;					//地图代理
		
		//特效
		private GameObject _rainEffect; //下雨
		private GameObject _waterEffect;//水柱
		private GameObject _fireEffect;	//火苗
		
		private AudioSource _fireAudioSource;			//火声源
		private AudioSource _waterAudioSource;			//水声源
		
		private Tween _fireSoundT;					//声音
		private Tween _waterSoundT;					//声音

		private IRes<AudioClip> _waterClipRes;
		private SphereCollider  _soundCol;
		private ColliderWidget  _colWidget;

		public new const string AB = "vehicleworld/prefab/obstacle/fountain/fountain.prefab";


		public override void SetObstacleType(Transform pName, MapItemProxy.ObstacleType obstacleType, string key, System.Action<ObstacleItemWidget, SingleObstacleWidget> downCallBack, System.Action<ObstacleItemWidget, SingleObstacleWidget> upCallBack)
		{
			// Both are set before base.SetObstacleType runs at the end of this method.
			_isFix = true;
			_pos = new Vector3(-33.5f, 1.5f, -19.3f);
			
			// Both loaders are async void and are not awaited. _fireEffect, _fireAudioSource and
			// _waterClipRes stay null until their loads finish, and the later null checks depend
			// on that.
			LoadFireEffect();
			PreLoadWaterRes();
			_mapProxy = Facade.GetProxy<MapProxy>("MapProxy");
			
			//下雨特效
			_rainEffect = App.Main.EffectManager.Load("vehicleworld/effect/喷泉灭火_水枪下雨.prefab", _mapProxy.bindModleList[0].transform).gameObject;
			
			//水柱特效
			_waterEffect = App.Main.EffectManager.Load("vehicleworld/effect/喷泉灭火_喷泉出水全.prefab", _mapProxy.bindModleList[0].transform).gameObject;

			_rainEffect.SetActive(false);
			_waterEffect.SetActive(false);
			base.SetObstacleType(pName, obstacleType, key, downCallBack, upCallBack);
		}
		
		/// <summary>
		/// Setup runs in two awaited stages. After the first stage the fire object, its sound
		/// sphere, the collider widget and an empty AudioSource exist. After the second stage the
		/// source has its clip and settings. Each stage returns early if the load yields null or
		/// the widget was disposed while waiting.
		/// </summary>
		private async void LoadFireEffect()
		{
			var fireRes = await _resProxy.mapObstacleResManager.LoadAsync<GameObject>(
				"vehicleworld/effect/喷泉火苗特效.prefab");   //火特效资源
			if (null == fireRes || IsDisposed) return;
			_fireEffect = Object.Instantiate(fireRes.Result, transform.GetChild(0));

			//声音区域
			var soundAreaObj = new GameObject("SoundArea");
			soundAreaObj.transform.SetParent(_fireEffect.transform);
			soundAreaObj.transform.Reset();
			_soundCol = soundAreaObj.AddComponent<SphereCollider>();
			_soundCol.center = Vector3.zero;
			_soundCol.radius = 9.5f;
			// The collider widget routes enter and exit events of the 9.5-radius sphere to
			// OnTriggerEnter and OnTriggerExit.
			_colWidget = AddWidget<ColliderWidget>(soundAreaObj.transform);
			_colWidget.SetTriggerEventCallBack(OnTriggerEnter,OnTriggerExit);
			
			_fireAudioSource = _fireEffect.AddComponent<AudioSource>();

			var fireSoundRes = await _resProxy.mapAudioResManager.LoadAsync<AudioClip>(
				"vehicleworld/audio/sound/map/sfxs6902075.ogg");   //火声音
			
			if(null==fireSoundRes ||IsDisposed)return;
			// Fully 3D sound with linear rolloff. It is full volume within 3.7 units and silent at
			// 9.5. That matches the trigger radius, so the sound fades out at the sphere's edge.
			_fireAudioSource.spatialBlend = 1.0f;
			_fireAudioSource.loop = true;
			_fireAudioSource.maxDistance = 9.5f;
			_fireAudioSource.minDistance = 3.7f;
			_fireAudioSource.rolloffMode = AudioRolloffMode.Linear;
			_fireAudioSource.clip = fireSoundRes.Result;
		}

		private async void PreLoadWaterRes()
		{
			// It stays null until the load completes, so ShowWaterEffectCor checks it before
			// configuring the water sound.
			_waterClipRes = await _resProxy.mapAudioResManager.LoadAsync<AudioClip>(
					"vehicleworld/audio/sound/map/sfxs6902077.ogg");   //水声音
		}
		
		public override void AutoResolve()
		{
			base.AutoResolve();
		}
		
		
		
		public override void DownAction(SingleObstacleWidget singleObstacleWidget, CarWidget car, float time)
		{
			base.DownAction(singleObstacleWidget,car,time);
			// The touched piece's BoxCollider is switched off before the sequence starts.
			singleObstacleWidget.gameObject.GetComponent<BoxCollider>().enabled = false;
			singleObstacleWidget.DestroyExclamationMark();
			ShowWaterEffect();
		}

		/// <summary>
		/// 显示水特效
		/// </summary>
		void ShowWaterEffect()
		{
			SArea area= SGlobal.CurrentScene.GetArea("MapArea");
			// The coroutine is registered with the scene area, not this widget, so its timing
			// follows that area's coroutine runner.
			area.Coroutine.Add(area, ShowWaterEffectCor());
		}

		/// <summary>
		/// Timeline: at 1.5 s the fire stops, its volume fades to 0 over 1 s and rain appears. At
		/// 2.5 s the water jet shows and its tint alpha rises from 0 to about 0.46 over 0.3 s. At
		/// 3.5 s the camera notification is sent and the widget destroys itself.
		/// </summary>
		IEnumerator ShowWaterEffectCor()
		{
			yield return Coro.Wait(1.5f);
			ParticleSystemExtension.StopEffect(_fireEffect);		//停止火焰特效
			
			//停止火焰声音
			_fireSoundT = DOTween.To(() => _fireAudioSource.volume, (x) => _fireAudioSource.volume = x, 0, 1.0f);	 
			
			_rainEffect.SetActive(true);								//开启下雨
			
			yield return Coro.Wait(1.0f);
			//打开水声
			_waterSoundT = DOTween.To(() => _waterAudioSource.volume, (x) => _waterAudioSource.volume = x, 1, .5f);	 
			_waterEffect.transform.localPosition = Vector3.zero;

			// Renderer.materials returns per-renderer instances, so the tint changes below do not
			// alter the shared material asset. The water effect needs a second child with a
			// MeshRenderer.
			var waterMat = _waterEffect.transform.GetChild(1).GetComponent<MeshRenderer>().materials[0];
			// The colour starts at alpha 0 so the DOColor call further down fades the water in.
			waterMat.SetColor("_TintColor",new Color(0.1520559f, 0.403193f, 0.4811321f,0f));

			_waterEffect.SetActive(true);									//开启水柱
			
			//声音区域
			var soundAreaObj = new GameObject("SoundArea");
			soundAreaObj.transform.SetParent(_waterEffect.transform);
			soundAreaObj.transform.Reset();
			_soundCol = soundAreaObj.AddComponent<SphereCollider>();
			_soundCol.center = Vector3.zero;
			_soundCol.radius = 7.8f;
			// The fire's collider widget is removed, and a new one is attached to the water
			// effect, replacing the trigger handling.
			RemoveWidget(_colWidget,false);
			_colWidget = AddWidget<ColliderWidget>(_waterEffect.transform);
			_colWidget.SetTriggerEventCallBack(OnTriggerEnter,OnTriggerExit);
			
			//水群

			_waterAudioSource=_waterEffect.AddComponent<AudioSource>();

			if (null != _waterClipRes) 
			{
				_waterAudioSource.spatialBlend = 1.0f;
				_waterAudioSource.loop = true;
				_waterAudioSource.clip = _waterClipRes.Result;
				_waterAudioSource.maxDistance = 10f;
				_waterAudioSource.minDistance = 6f;
				_waterAudioSource.rolloffMode = AudioRolloffMode.Linear;
				_waterAudioSource.volume = 0f;
				// The sphere grows from 7.8 to 10 only when the water clip loaded, matching the
				// source's maxDistance of 10.
				_soundCol.radius = 10f;
				_waterAudioSource.Play();
			}
			
			//水变色
			waterMat.DOColor(new Color(0.1520559f, 0.403193f, 0.4811321f,0.4627451f), "_TintColor", 0.3f);
			
			yield return Coro.Wait(1f);
			Facade.SendNotification("camerascmds_rotate_y_value", 0f,1.5f);	//转回去
			DestroySelf();
		}
		
		/// <summary>
		/// The volume tweens are killed so they no longer drive the audio sources after disposal.
		/// </summary>
		protected override void OnDispose()
		{
			base.OnDispose();
			_fireSoundT?.Kill();
			_waterSoundT?.Kill();
		}

		private void OnTriggerEnter(object obj, ColliderWidget colWidget)
		{
			
			// Only a collider named exactly "Car" counts. The source is registered with the 3D
			// audio command before it plays.
			if (((Collider)obj).name.Equals("Car"))
			{
				if(null!=_fireAudioSource)
				{
					Facade.SendNotification("threedimensionalaudiosourcecmds_add_audio_source_comp",_fireAudioSource);
					_fireAudioSource.Play();
				}

				if (null!=_waterAudioSource)
				{
					Facade.SendNotification("threedimensionalaudiosourcecmds_add_audio_source_comp",_waterAudioSource);
					_waterAudioSource.Play();
				}
			}
			
		}
		private void OnTriggerExit(object obj, ColliderWidget colWidget)
		{
			
			// On exit the order is reversed: each source is stopped first and then unregistered.
			if (((Collider)obj).name.Equals("Car"))
			{
				if(null!=_fireAudioSource)
				{
					_fireAudioSource.Stop();
					Facade.SendNotification("threedimensionalaudiosourcecmds_delete_audio_source_comp",_fireAudioSource);
				}

				if (null!=_waterAudioSource)
				{
					_waterAudioSource.Stop();
					Facade.SendNotification("threedimensionalaudiosourcecmds_delete_audio_source_comp",_waterAudioSource);
				}
			}
		}

		protected FountainWidget(Transform transform) : base(transform)
		{
		}

		protected override void InitFinder()
		{
			base.InitFinder();
		}
		
	}
}
