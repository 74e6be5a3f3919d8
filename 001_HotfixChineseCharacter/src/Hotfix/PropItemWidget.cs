/*
 * Runs one map prop pickup from spawn to removal. SetInitProp stores the spawn point, item widget,
 * camera and optional collider widget, and adds a glow effect unless the point name's second
 * underscore segment contains "Z". A trigger hit by a collider whose name contains "Car" records
 * that car, disables the box collider and sends notifications; ShowProp then saves the unlock,
 * starts the controller load and runs the ShowPropItem coroutine, which poses car and prop, plays
 * a voice line and hands off to PropMoveToUI. The fly-to-UI path ends in a one-second timeout that
 * restores layers and cameras and calls OnStop, which removes the widgets and destroys the
 * GameObject.
 */
using System.Linq;
using DG.Tweening;
using ILRuntime.Redstone;
using Sirenix.Utilities;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// 障碍物道具
    /// </summary>
    public class PropItemWidget:PropBaseWidget
    {
        public MapItemProxy.AllPropType propType;
        public string propName;
        public Transform propTF;
        /// <summary>
        /// Item widget whose transform is propTF; OnStop removes it, and GetRuntimeAnimator checks
        /// its name to pick the controller.
        /// </summary>
        private DIYDecorationItemBaseWidget _decW;
        public ColliderWidget colliderWidget;
        public const string AB = "vehicleworld/prefab/prop/propitem.prefab";//障碍物道具预设
        private Camera _mainCam;
        public Transform _carTrans;
        private Animator _carAnim;
        /// <summary>
        /// Layers saved in ShowPropItem before both objects are moved to layer 8, and put back in
        /// the collect timeout.
        /// </summary>
        private int _carOriLayer;
        private int _propItemLayer;
        private Transform _showEffect;
        /// <summary>
        /// Handle of the running ShowPropItem coroutine, kept so OnDispose can remove it if the
        /// widget goes away mid-show.
        /// </summary>
        private ILRSCoroutine.CoroutineID _curCor;
        /// <summary>
        /// Collect timeout handle; OnStop clears it, even though OnStop is itself called from
        /// inside that timeout.
        /// </summary>
        private ITimeHandler _waitCollectEffectStop;
        private Transform _propAnimTF;
        private Animator _anim;
        public BoxCollider Self_BoxCollider { get; private set; }

        protected PropItemWidget(Transform transform):base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Kept so OnTriggerEnter can switch it off and the same car cannot trigger the pickup
            // a second time.
            Self_BoxCollider = transform.GetComponent<BoxCollider>();
        }

        public override void InitParamer()
        {
            base.InitParamer();
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            // Unhooks the trigger handler registered in InitParamer so a disposed widget gets no
            // more collision callbacks.
            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
            if (_curCor != null)
            {
                _sArea.Coroutine.Remove(_curCor);
            }
        }
        
        public void SetInitProp(Transform pointTF,MapItemProxy.PosData posData,DIYDecorationItemBaseWidget decWidget,Camera camera,bool isFlow,ColliderWidget widget)
        {
            // The point name must hold at least one '_' or indexing [1] throws. Example: "P_A3"
            // gives "A3", so the glow is loaded; "P_ZR" gives "ZR", which contains "Z", so no glow
            // is made and _showEffect stays null.
            if (!pointTF.name.Split('_')[1].Contains("Z"))
            {
                _showEffect = App.Main.EffectManager.Load("vehicleworld/effect/道具光效.prefab", transform);
                // The effect is moved up to the parent right after loading, so it is not under
                // this transform; ShowProp moves it back under this transform when it hides it.
                _showEffect.SetParent(transform.parent);
                AppCore.Facade.SendNotification("mappropinstancecmds_set_prop_light_effect",_showEffect,posData.posInMapName,this);
                // Only the first listed type is used; for a type not listed here the effect keeps
                // its loaded position, and for the listed ones it is raised one unit while its
                // last child goes 0.3 units down.
                switch (posData.propTypeList[0])
                {
                    case MapItemProxy.AllPropType.贴纸:
                        _showEffect.localPosition = Vector3.up;
                        _showEffect.GetChild(_showEffect.childCount - 1).localPosition = Vector3.up * -0.3f;
                        break;
                    case MapItemProxy.AllPropType.印章:
                        _showEffect.localPosition = Vector3.up;
                        _showEffect.GetChild(_showEffect.childCount - 1).localPosition = Vector3.up * -0.3f;
                        break;
                    case MapItemProxy.AllPropType.刷子:
                        _showEffect.localPosition = Vector3.up;
                        _showEffect.GetChild(_showEffect.childCount - 1).localPosition = Vector3.up * -0.3f;
                        break;
                    case MapItemProxy.AllPropType.喷漆:
                        _showEffect.localPosition = Vector3.up;
                        _showEffect.GetChild(_showEffect.childCount - 1).localPosition = Vector3.up * -0.3f;
                        break;
                }
            }
            pointPos = pointTF;
            propType = posData.propTypeList[0];
            propName = posData.propNameList[0];
            propTF = decWidget.transform;
            _decW = decWidget;
            colliderWidget = widget;
            _mainCam = camera;
            if (isFlow)
            {
                // The current local height is stored before InitFlow starts, so the float can work
                // relative to where the prop was placed.
                _oriY = transform.localPosition.y;
                InitFlow();
            }
        }
        
        private void OnTriggerEnter(object obj)
        {
            var other = (Collider)obj;
            // Only colliders whose name contains "Car" count; any other trigger contact is
            // ignored.
            if (other.name.Contains("Car")) {                
                // Tweens on both the parent and this transform are killed so the prop stops moving
                // before the show poses it.
                transform.parent.DOKill();
                transform.DOKill();
                // ShowPropItem and the collect timeout need this car transform, so ShowProp has to
                // run after a trigger like this one.
                _carTrans = other.transform;
                Self_BoxCollider.enabled = false;
                AppCore.Facade.SendNotification(
                    "mappropinstancecmds_prop_trigger_enter",
                    this,pointPos.name);
                AppCore.Facade.SendNotification("camerascmds_disable_layer_nine_cam");
            }
        }
        
        private void SaveProp()
        {
            // Runs at the start of ShowProp, so the unlock is saved before any animation plays and
            // is kept even if the show is cut short.
            AppCore.Facade.SendNotification("mappropinstancecmds_remove_props_dic",pointPos.name);
            SaveDataProxy.AddUnlockProp(propType,propName);
            // The statistics event is skipped while isShowTaskLoseProps is set.
            if (!_mapItemProxy.isShowTaskLoseProps)
            {
                EventStatisticsTool.EventStatisticsCount(
                    "YXQC0006",
                    _eventStatisticsProxy.GetName(propType,propName));
            }
            // Only an exact "ZR" segment counts as a reward obstacle; "ZA" or "Z" take the props
            // branch.
            if (pointPos.name.Split('_')[1].Equals("ZR"))
            {
                AppCore.Facade.SendNotification("mapitemelementcmds_update_reward_obstacle",pointPos);
            }
            else
            {
                AppCore.Facade.SendNotification("mapitemelementcmds_update_props",pointPos);
            }

            // Uses >= so the all-found notification still fires if the count goes past the target.
            if (_mapItemProxy.curUnlockPropNum >= _mapItemProxy.allNeedFindPropNum)
            {
                AppCore.Facade.SendNotification("mappropinstancecmds_get_all_props");
            }
        }
        /// <summary>
        /// 道具的展示
        /// </summary>
        public void ShowProp()
        {
            Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900029.ogg", false);
            // _showEffect exists only for points whose name segment has no "Z", so the collider
            // widget is removed here only in that case; in the other case OnStop removes it.
            if (null != _showEffect)
            {
                if (colliderWidget != null)
                {
                    RemoveWidget(colliderWidget, false);
                    colliderWidget = null;
                }
                _showEffect.gameObject.SetActive(false);
                _showEffect.SetParent(transform);
            }

            _audioSource = transform.GetComponent<AudioSource>();
            if (_audioSource)
            {
                // Fades the volume from its current value to 0 over 1 s, then asks for the audio
                // source component to be deleted; OnStop kills this tween if it is still running.
                _soundT = DOTween.To(() => _audioSource.volume, 
                    x => _audioSource.volume = x,
                    0,
                    1).OnComplete(()=>
                {
                    AppCore.Facade.SendNotification("threedimensionalaudiosourcecmds_delete_audio_source_comp",_audioSource);
                });
            }

            if (_mapItemProxy.isShowTaskLoseProps)
            {
                AppCore.Facade.SendNotification("mapcmds_set_show_task",false);
            }
            AppCore.Facade.SendNotification("appcmd_shielding_all_operation");
            AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit",false);
            AppCore.Facade.SendNotification("movecarcmds_set_car_collider",false);
            AppCore.Facade.SendNotification("mapobstacleinstancecmds_hide_current_obstacle_guideicon");
            // Not awaited, so SaveProp and the coroutine start at once while the controller is
            // still loading.
            LoadAnimator();
            SaveProp();
            _curCor = _sArea.Coroutine.Add(_sArea, ShowPropItem());
        }
        
        /// <summary>
        /// Declared async void, so ShowProp goes on before the controller load finishes. The
        /// animated prefab is hidden before the await and stays hidden until ShowPropItem turns it
        /// on 0.4 s later; the item models are moved under it only after the await.
        /// </summary>
        private async void LoadAnimator()
        {
            // The child list is taken before the animated prefab is loaded under propTF, so the
            // array holds only the item models and not the new prefab.
            Transform[] models = Utility.GetChildrenTransforms(propTF,true).ToArray();
            _propAnimTF = App.Main.EffectManager.Load("vehicleworld/effect/道具.prefab", propTF);
            _anim = _propAnimTF.GetComponent<Animator>();
            _anim.gameObject.SetActive(false);
            _anim.enabled = false;
            await GetRuntimeAnimator(_anim);
            for(int i=0;i<models.Length;i++)
            {
                models[i].SetParent(_propAnimTF,false);
            }
        }

        private async System.Threading.Tasks.Task GetRuntimeAnimator(Animator anim)
        {
            // Only decal items get a controller assigned here; for other items the animator keeps
            // whatever the prefab brings.
            if (_decW.transform.name.Contains("DIYDecorationDecal"))
            {
                var rsc = await _resProxy.mapPropResManager.LoadAsync<RuntimeAnimatorController>("vehicleworld/animator/map/prop/道具_无旋转.controller",releasePolicy: XPI.Res.ReleasePolicy.MemoryCache);
                // The IsDisposed check stops a late load from writing to an animator that was torn
                // down during the await.
                if (rsc != null && !IsDisposed)
                {
                    // A copy of the loaded controller is assigned, not the cached asset itself.
                    anim.runtimeAnimatorController = Object.Instantiate<RuntimeAnimatorController>(rsc.Result);
                    anim.transform.localEulerAngles = Vector3.zero;
                }
            }
        }
        private System.Collections.IEnumerator ShowPropItem()
        {
            AppCore.Facade.SendNotification("mapcmds_change_audio_volume",0.5f,1.5f);
            AppCore.Facade.SendNotification("camerascmds_set_cam_blend_time",0.4f);
            AppCore.Facade.SendNotification("camerascmds_show_get_prop_cam",true);
            AppCore.Facade.SendNotification("mapcmds_show_mask");
            AppCore.Facade.SendNotification("mapcmds_hide_map_menu");
            // This 0.4 s matches the camera blend time set just above, so the car is posed once
            // the prop camera is in place.
            yield return Coro.Wait(0.4f);
            AppCore.Facade.SendNotification("camerascmds_enable_prop_cam");
            _carTrans.LookAt(_mainCam.transform.position);
            // LookAt can tilt the car; keeping only the yaw leaves it level while it faces the
            // camera.
            _carTrans.eulerAngles = new Vector3(0, _carTrans.eulerAngles.y, 0);
            // Expects the car's first child to go three levels deep on index 0 with an Animator at
            // or under that point; any other hierarchy throws here.
            _carAnim = _carTrans.GetChild(0).GetChild(0).GetChild(0).GetComponentInChildren<Animator>();
            propTF.position = _carAnim.transform.position;
            propTF.eulerAngles  = _carAnim.transform.eulerAngles;
            _carOriLayer = _carTrans.gameObject.layer;
            _propItemLayer = gameObject.layer;
            _carAnim.SetTrigger("GetProp");
            Transform getShowEffect = App.Main.EffectManager.Load("vehicleworld/effect/普通道具展示特效.prefab",propTF);
            
            _anim.gameObject.SetActive(true);
            _anim.enabled = true;
            
            // Car and prop are moved to layer 8 together; the values saved just above bring them
            // back in the collect timeout.
            _carTrans.ChangeLayer(8);
            transform.ChangeLayer(8);
            yield return Coro.Wait(1f);
            float audioLength = PlayAudio();
            // Waits the voice length plus 0.5 s. PlayAudio returns 0 when no clip plays, so the
            // wait is then only 0.5 s. With a 2 s clip, about 0.4 + 1 + 2.5 + 0.5 = 4.4 s pass
            // from the coroutine start until PropMoveToUI.
            yield return Coro.Wait(audioLength+0.5f);
            getShowEffect.gameObject.SetActive(false);
            _anim.enabled = false;
            
            AppCore.Facade.SendNotification("mapcmds_show_map_menu");
            if (!_mapItemProxy.IsFirstFindShell())
            {
                AppCore.Facade.SendNotification("mappropinstancecmds_goto_diy_btn_enter_screen",true,Vector3.zero);
            }
            yield return Coro.Wait(0.5f);
            AppCore.Facade.SendNotification("mapcmds_change_audio_volume",1f,1.5f);
            PropMoveToUI();
        }

        /// <summary>
        /// 道具飞向UI
        /// </summary>
        private void PropMoveToUI()
        {
            // propTF is moved under this transform, and _propAnimTF under it, so the flying prop
            // is destroyed with this GameObject in OnStop.
            propTF.SetParent(transform);
            MapProxy mapProxy = AppCore.Facade.GetProxy<MapProxy>("MapProxy");
            Vector3 screenPos = AppCore.UI.uiCamera.WorldToScreenPoint(mapProxy.garagePos);
            // The garage position is taken to screen space with the UI camera and then turned back
            // into a world point with the main camera, using the prop's current position as
            // reference, giving a world target that sits over the garage icon.
            screenPos = Utility.ScreenPos2WorldPos(propTF.position, screenPos, _mainCam);
            Transform dragEffect = App.Main.EffectManager.Load("vehicleworld/effect/道具收集特效_拖尾.prefab",_propAnimTF);
            float time = 0.5f;
            Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900019.ogg", false);
            DOScaleFlyToUI(_propAnimTF,time,()=>
            {
                // The trail is detached before the scale drops to zero so it is not shrunk along
                // with the prop.
                dragEffect.SetParent(_propAnimTF.parent);
                _propAnimTF.localScale = Vector3.zero;
            });
            // The path and the scale sequence both last time (0.5 s), so the prop reaches the
            // target as it vanishes.
            Utility.DoPathToTargetPos(_propAnimTF, screenPos, 0.7f, 1.35f, time, ()=>
            {
                AppCore.Facade.SendNotification("mappropinstancecmds_prop_collect_effect",true);
                // After the path ends there is one more second before the layers, mask and cameras
                // are restored and OnStop tears down the prop.
                _waitCollectEffectStop = _sArea.Time.AddTimeout(_sArea, ()=>
                {
                    transform.ChangeLayer(_propItemLayer);
                    _carTrans.ChangeLayer(_carOriLayer);
                    AppCore.Facade.SendNotification("mapcmds_hide_mask");
                    AppCore.Facade.SendNotification("camerascmds_show_get_prop_cam",false);
                    AppCore.Facade.SendNotification("camerascmds_disable_prop_cam");
                    // The same IsFirstFindShell check as in ShowPropItem decides whether the DIY
                    // button leaves the screen again or the garage hint plays.
                    if (!_mapItemProxy.IsFirstFindShell())
                    {
                        AppCore.Facade.SendNotification("mappropinstancecmds_goto_diy_btn_enter_screen",false,Vector3.zero);
                    }
                    else
                    {
                        AppCore.Facade.SendNotification("mapcmds_play_garage_hint_effect");
                    }
                    OnStop();
                }, 1f, true);
            },PathType.CatmullRom);
        }

        /// <summary>
        /// DOScale飞到UI
        /// </summary>
        private void DOScaleFlyToUI(Transform tf, float time, TweenCallback callback)
        {
            // Scales relative to the start size. Example: from 1 with time 0.5 it grows to 1.15
            // over 0.15 s, then to 1.05 over 0.35 s, and the callback runs at 0.5 s.
            var ans = tf.localScale;
            DOTween.Sequence().
                Append(tf.DOScale(ans * 1.15f, time * 0.3f).SetEase(Ease.Linear)).
                Append(tf.DOScale(ans * 1.05f, time * 0.7f).SetEase(Ease.Linear).OnComplete(callback));
        }
        private void OnStop()
        {
            AppCore.Facade.SendNotification("mappropinstancecmds_prop_show_complete");
            AppCore.Facade.SendNotification("mappropinstancecmds_prop_collect_effect",false);
            // The find-all check is sent here, after the show is complete, with the same type and
            // name that SaveProp recorded.
            AppCore.Facade.SendNotification("mappropinstancecmds_judge_find_all_prop", propType, propName);
            _soundT?.Kill();
            if (_decW != null)
            {
                RemoveWidget(_decW, false);
            }
            if (colliderWidget != null)
            {
                RemoveWidget(colliderWidget, false);
                colliderWidget = null;
            }

            if (_waitCollectEffectStop != null)
            {
                _sArea.Time.Remove(_waitCollectEffectStop);
                _waitCollectEffectStop = null;
            }
            // Removing the GameObject ends the pickup; everything created for the show sits under
            // it or was detached on purpose earlier.
            Object.Destroy(gameObject);
        }
        private float PlayAudio()
        {
            // Stays 0 for the fourth type and for names that match no case, so ShowPropItem only
            // adds its fixed 0.5 s.
            float time = 0f;
            IAudioPlaybackInfo info = null;
            switch (propType)
            {
                case MapItemProxy.AllPropType.贴纸:
                    info = Audio.Voice.Play("$voice/vs6901022.ogg", false);
                    break;
                case MapItemProxy.AllPropType.印章:
                    // Cases are tried in order, so a name holding both "01" and "06" plays the
                    // "01" line.
                    if (propName.Contains("01"))
                    {
                        info = Audio.Voice.Play("$voice/vs6901024.ogg", false);
                    }
                    else if(propName.Contains("06"))
                    {
                        info = Audio.Voice.Play("$voice/vs6901023.ogg", false);
                    }
                    break;
                case MapItemProxy.AllPropType.刷子:
                    if (propName.Contains("01"))
                    {
                        info = Audio.Voice.Play("$voice/vs6901019.ogg", false);
                    }
                    else if(propName.Contains("02"))
                    {
                        info = Audio.Voice.Play("$voice/vs6901018.ogg", false);
                    }
                    else if(propName.Contains("03"))
                    {
                        info = Audio.Voice.Play("$voice/vs6901009.ogg", false);
                    }
                    else if(propName.Contains("04"))
                    {
                        info = Audio.Voice.Play("$voice/vs6901013.ogg", false);
                    }
                    else if(propName.Contains("05"))
                    {
                        info = Audio.Voice.Play("$voice/vs6901021.ogg", false);
                    }
                    else if(propName.Contains("06"))
                    {
                        info = Audio.Voice.Play("$voice/vs6901020.ogg", false);
                    }
                    break;
                case MapItemProxy.AllPropType.喷漆:
                    break;
            }
            if (info != null)
            {
                time = info.Length;
                // The returned length comes from the clip info, and reverb zones are bypassed for
                // this voice line only.
                info.Source.bypassReverbZones = true;
            }
            return time;
        }
    }
}
