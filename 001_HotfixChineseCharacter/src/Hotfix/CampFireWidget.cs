/*
 * Campfire obstacle in which each child is one fire: when the car hits a fire, smoke plays, the
 * flame shrinks and its mesh fades, and the fire counts as overcome after its duration. A looping
 * 3D fire sound plays while the car is inside a sphere of radius 6 around the widget. That sound
 * fades out on auto-resolve, or after a hit while _needOvercomeNum is 1. The material and sound
 * clip load asynchronously during SetObstacleType, and the base setup runs before the trigger
 * sphere is added.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;
using Material = UnityEngine.Material;

namespace Hotfix.VehicleWorld
{
    public class CampFireWidget : ObstacleItemWidget
    {
        public const string AB = "vehicleworld/prefab/obstacle/campfire/campfire.prefab";

        /// <summary>
        /// Duration of each fire's put-out animation, keyed by the fire's game object; every fire
        /// gets 0.7 seconds.
        /// </summary>
        private Dictionary<GameObject, float> _fireEffectDic;
        /// <summary>
        /// Own copy of the loaded fire material, so fading it leaves the shared asset unchanged.
        /// </summary>
        private Material _disMat;

        private AudioSource _audioSource;
        private Tween _soundT;
        private ColliderWidget _colWidget;

        public override void SetObstacleType(Transform pName, MapItemProxy.ObstacleType obstacleType, string key,Action<ObstacleItemWidget,SingleObstacleWidget> downCallBack, Action<ObstacleItemWidget,SingleObstacleWidget> upCallBack)
        {
            _fireEffectDic = new Dictionary<GameObject, float>();
            for (int i = 0; i < ChildList.Count; i++)
            {
                _fireEffectDic.Add(ChildList[i].gameObject, .7f);
            }
            LoadFireMat();
            PreLoadAudio();
            base.SetObstacleType(pName,obstacleType,key,downCallBack, upCallBack);
            // A child named Voice carries a trigger sphere of radius 6 that starts and stops the
            // fire sound.
            var col = new GameObject("Voice");
            col.transform.SetParent(transform);
            Utility.Reset(col.transform);
            col.AddComponent<SphereCollider>().radius = 6;
            _colWidget = AddWidget<ColliderWidget>(col.transform);
            _colWidget.SetTriggerEventCallBack(OnTriggerEnter, OnTriggerExit);
        }

        private void OnTriggerEnter(object obj, ColliderWidget colWidget)
        {
            // Only the collider named Car counts; the source is registered with the 3D audio
            // command before it plays, and unregistered before it stops on exit.
            if (((Collider)obj).name.Equals("Car"))
            {
                AppCore.Facade.SendNotification("threedimensionalaudiosourcecmds_add_audio_source_comp",_audioSource);
                _audioSource.Play();
            }
        }
        
        private void OnTriggerExit(object obj, ColliderWidget colWidget)
        {
            if (((Collider)obj).name.Equals("Car"))
            {
                AppCore.Facade.SendNotification("threedimensionalaudiosourcecmds_delete_audio_source_comp",_audioSource);
                _audioSource.Stop();
            }
        }

        /// <summary>
        /// The AudioSource is added before the await, so the trigger handlers and volume tweens
        /// have one from the start. The clip and 3D settings are applied only if loading returns a
        /// result and the widget is not yet disposed. Full spatial blend with linear rolloff from 5
        /// to 8 units keeps full volume within 5 and silence beyond 8.
        /// </summary>
        private async void PreLoadAudio()
        {
            _audioSource = gameObject.AddComponent<AudioSource>();
            var res = await _resProxy.mapAudioResManager.LoadAsync<AudioClip>("vehicleworld/audio/sound/map/sfxs6902078.ogg", releasePolicy: ReleasePolicy.PackageUnloaded);
            if (null != res && !IsDisposed)
            {
                _audioSource.spatialBlend = 1;
                _audioSource.maxDistance = 8;
                _audioSource.minDistance = 5;
                _audioSource.loop = true;
                _audioSource.rolloffMode = AudioRolloffMode.Linear;
                _audioSource.clip = res.Result;
            }
        }

        private async void LoadFireMat()
        {
            var res = await _resProxy.mapObstacleResManager.LoadAsync<Material>("vehicleworld/material/map/宝莎拉蒂-山村-火苗.mat", releasePolicy: ReleasePolicy.LimitedByThreshold);
            if (null != res && !IsDisposed)
            {
                _disMat = new Material(res.Result);
            }
        }

        public override void AutoResolve()
        {
            // Auto-resolve puts every fire out at once in 0.1 seconds; zeroing each particle
            // system's start delay makes the smoke appear immediately.
            _autoResolveTime = .1f;
            for (int i = 0; i < _singleObstacleList.Count; i++)
            {
                var effGo = App.Main.EffectManager.Load("vehicleworld/effect/灭火烟雾.prefab", _singleObstacleList[i].transform);
                var effCount = effGo.transform.childCount;
                for (int j = 0; j < effCount; j++)
                {
                    var main = effGo.GetChild(j).GetComponent<ParticleSystem>().main;
                    main.startDelay = 0f;
                }
                AppCore.Facade.SendNotification("effectcontrollercmds_effect_add", effGo.gameObject, 3.6f, 0f);
                FireEffectScale(_singleObstacleList[i].gameObject, _autoResolveTime);
            }
            // Fades the loop volume to 0 over the same 0.1 seconds.
            _soundT = DOTween.To(()=>_audioSource.volume, x =>_audioSource.volume = x, 0, _autoResolveTime);
            base.AutoResolve();
        }

        protected override void OnDispose()
        {
            _soundT?.Kill();
            base.OnDispose();
        }

        public override void DownAction(SingleObstacleWidget singleObstacleWidget, CarWidget car, float time)
        {
            base.DownAction(singleObstacleWidget, car, time);
            // Disabling the hit fire's box collider keeps the car from triggering it again.
            singleObstacleWidget.gameObject.GetComponent<BoxCollider>().enabled = false;
            singleObstacleWidget.DestroyExclamationMark();
            var s = DOTween.Sequence();
            var effGo = App.Main.EffectManager.Load("vehicleworld/effect/灭火烟雾.prefab", singleObstacleWidget.transform);
            AppCore.Facade.SendNotification("effectcontrollercmds_effect_add", effGo.gameObject, 4.2f, 0f);
            // After 0.6 seconds the fire shrinks and fades over its 0.7-second duration and is
            // reported as overcome once that time has passed; when _needOvercomeNum is 1, the
            // sound also fades over _autoResolveTime.
            s.AppendInterval(.6f).AppendCallback(() =>
            {
                if (_needOvercomeNum == 1)
                {
                    _soundT = DOTween.To(()=>_audioSource.volume, x =>_audioSource.volume = x, 0, _autoResolveTime);
                }
                FireEffectScale(singleObstacleWidget.gameObject, _fireEffectDic[singleObstacleWidget.gameObject]);
                CheckLastTime(_fireEffectDic[singleObstacleWidget.gameObject], () => { ObstacleOverCome(singleObstacleWidget); },
                    singleObstacleWidget.gameObject);
            });
        }

        /// <summary>
        /// Shrinks the second child of go to zero over time, swaps the mesh material for _disMat
        /// and fades that to transparent over another time after that delay. For 0.7, the shrink
        /// runs from 0 to 0.7 seconds and the fade from 0.7 to 1.4.
        /// </summary>
        private void FireEffectScale(GameObject go, float time)
        {
            var old = go.transform.GetChild(1);
            var s = old.DOScale(0, time).SetEase(Ease.Linear);
            var meshRenderer = go.GetComponent<MeshRenderer>();
            meshRenderer.materials = new Material[]{_disMat};
            var fadeCore = meshRenderer.materials[0].DOFade(0, time);
            fadeCore.SetDelay(time);
        }

        protected CampFireWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
