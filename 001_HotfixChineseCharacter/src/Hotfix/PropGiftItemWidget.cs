/*
 * Runs the pickup of a floating gift prop in the vehicle world, along one of two paths. On the
 * trigger path, a collider whose name contains "Car" calls OnTriggerEnter, which saves the unlock
 * through SaveProp and starts ShowGetPropGift. ShowGetPropGift then sends a notification carrying
 * this widget, and SetAndShowPerform plays a timeline in a borrowed display prefab. ResetPropPos
 * then flies each prop to the garage icon, and OnStop or ClickBack restores the car, camera and
 * UI. On the ShowProp path, the prop plays an animator above the car and moves to the UI through
 * ShowPropItem and PropMoveToUI, and OnLittleStop destroys the object.
 */
using App.Main;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.Playables;
using Babybus.CodingTools;
using XPI;
using static XPI.Aud;

namespace Hotfix.VehicleWorld
{
    public class PropGiftItemWidget : PropBaseWidget
    {
        #region 字段

        /// <summary>
        /// Second underscore-separated segment of the point transform's name, so a name such as
        /// "C_DR_3" gives "DR". A value containing "Z" skips the light effect and shortens the box
        /// delay, and "ZR" sends the reward-obstacle update instead of the props update.
        /// </summary>
        private string _pointTypeName;

        /// <summary>
        /// Removed as soon as the prop is collected or disposed, then nulled so later cleanup calls
        /// skip it.
        /// </summary>
        public ColliderWidget colliderWidget;

        /// <summary>
        /// Slot transforms taken from the dynamic gift box in SetAndShowPerform; index i of this
        /// list pairs with propObjList[i].
        /// </summary>
        private List<Transform> _propPosList = new List<Transform>();

        /// <summary>
        /// Collider on this transform. It is subscribed in SetInitPropGift, disabled on the first
        /// car contact so the pickup runs once, and unsubscribed in OnDispose.
        /// </summary>
        public Collider triggerCol;

        /// <summary>
        /// Set from the colliding collider on the trigger path; ShowPropItem reads it, so on the
        /// ShowProp path it must already be assigned from outside, which the public field allows.
        /// </summary>
        public Transform carTrans;

        /// <summary>
        /// Light effect loaded next to this object; on pickup it is hidden and moved under this
        /// transform so it follows the prop from then on.
        /// </summary>
        private Transform _showEffect;

        /// <summary>
        /// One timer handle is shared by every delayed step: the box delay, the final-flight OnStop
        /// and the PropMoveToUI wrap-up. Each schedule replaces the handle, and cleanup removes and
        /// nulls it.
        /// </summary>
        private ITimeHandler _waitCollectEffectStop;

        private ITimeHandler _waitPlaySound;

        private Transform _propBoxEF;

        private GameObject _propShowObj;

        /// <summary>
        /// World position of the car when the box show starts; OnStop moves the view's car back
        /// here.
        /// </summary>
        private Vector3 _carEnterPos;

        /// <summary>
        /// Car root model borrowed from the view's car widget into the display prefab; OnStop
        /// returns it under the car's nested child and resets its local pose.
        /// </summary>
        private Transform _carAnimTrans;

        private VehicleWorldSceneView _view;

        private CoroutineID _showCoroutine;

        /// <summary>
        /// Set by SaveProp only when this pickup turned IsFirstFindShell from false to true. It
        /// chooses the (-50, 50, 0) DIY button offset and the extra guide notification.
        /// </summary>
        private bool _isShowGuideToDIYBtn;

        private CoroutineID _curCor;

        private Transform _propAnimTF;

        private Animator _anim;

        private Animator _carAnim;

        /// <summary>
        /// Layers saved in ShowPropItem before both objects move to layer 8; the PropMoveToUI
        /// timeout puts them back.
        /// </summary>
        private int _carOriLayer;

        private int _propItemLayer;

        private Transform _propTF;

        private Camera _viewCamera;

        /// <summary>
        /// True when the first prop type is 车轮. It skips the background music, the box effect, the
        /// sounds and the delay before the box show, and it keeps the trigger object's AudioSource
        /// running.
        /// </summary>
        private bool _isMichelinTire;

        /// <summary>
        /// The five audio handles below are stopped and nulled together by ClickBack.
        /// </summary>
        private IAudioPlaybackInfo _bgm;
        
        private IAudioPlaybackInfo _getPropSfx;
        
        private IAudioPlaybackInfo _getPropEffectSfx;

        private IAudioPlaybackInfo _flySfx;

        private IAudioPlaybackInfo _flySfx2;

        /// <summary>
        /// Set once ResetPropPos has sent the DIY button notification, so ClickBack does not send
        /// it again.
        /// </summary>
        private bool _isShowDiyBtn;

        #endregion

        #region 加载资源

        public const string AB =
            "vehicleworld/prefab/prop/propgiftitem.prefab";

        #endregion


        /// <summary>
        /// Removes the trigger handler added in SetInitPropGift, then runs the shared cleanup that
        /// kills the fade tween, cancels timers and removes widgets.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (null != triggerCol)
            {
                triggerCol.gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
            }

            RemoveSomething();
        }

        /// <summary>
        /// Must run before any contact because it fills the lists and registers the trigger. The
        /// point name needs at least one underscore, or the index [1] split throws. pObjList is
        /// indexed in step with the slots found later in SetAndShowPerform.
        /// </summary>
        public void SetInitPropGift(Transform pointTF, MapItemProxy.PosData posData, List<GameObject> pObjList,
            bool isFlow, ColliderWidget widget)
        {
            pointPos = pointTF;
            _pointTypeName = pointPos.name.Split('_')[1];
            propTypeList = posData.propTypeList;
            propNameList = posData.propNameList;
            propObjList = pObjList;
            colliderWidget = widget;
            triggerCol = transform.GetComponent<Collider>();
            // Points whose type segment contains "Z" get no light effect, so _showEffect stays
            // null and later hide steps are skipped.
            if (!_pointTypeName.Contains("Z"))
            {
                _showEffect = App.Main.EffectManager.Load("vehicleworld/effect/道具光效_礼盒.prefab", transform.parent);
                AppCore.Facade.SendNotification("mappropinstancecmds_set_prop_light_effect", _showEffect,
                    posData.posInMapName, this);
            }
            // The current local Y is stored before the inherited InitFlow runs.
            if (isFlow)
            {
                _oriY = transform.localPosition.y;
                InitFlow();
            }
            // Subscribed last, so a contact can only arrive after the lists and effect above are
            // in place.
            if (null != triggerCol)
            {
                triggerCol.gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
            }
        }

        /// <summary>
        /// Only colliders whose name contains "Car" start a pickup. _isMichelinTire is computed
        /// here because ShowGetPropGift and the fade step below read it.
        /// </summary>
        private void OnTriggerEnter(object obj)
        {
            var col = (Collider) obj;
            if (col.name.Contains("Car"))
            {
                if (propTypeList != null && propTypeList.Count > 0)
                {
                    // A notification with the whole name list is sent for each 小汽车车壳 entry, so two
                    // such entries send it twice.
                    for (int i = 0; i < propTypeList.Count; i++)
                    {
                        if (propTypeList[i] == MapItemProxy.AllPropType.小汽车车壳)
                        {                           
                            AppCore.Facade.SendNotification("mapobstacleinstancecmds_get_obstacle_relation_prop",
                                propNameList);
                        }
                    }
                }
                _isMichelinTire = propTypeList.Count > 0 && (propTypeList[0] == MapItemProxy.AllPropType.车轮);
                if (_isMichelinTire)
                {
                    AppCore.Facade.SendNotification("camerascmds_disable_layer_nine_cam");
                }

                // Running tweens on the parent and this transform are killed first, so floating
                // motion cannot fight the reparenting in the show that follows.
                transform.parent.DOKill();
                transform.DOKill();
                carTrans = col.transform;
                // Disabling the collider stops repeated contacts from saving and showing the same
                // prop again.
                triggerCol.enabled = false;
                SaveProp();
                ShowGetPropGift();
                if (null != _showEffect)
                {
                    if (colliderWidget != null)
                    {
                        RemoveWidget(colliderWidget);
                        colliderWidget = null;
                    }

                    _showEffect.gameObject.SetActive(false);
                    _showEffect.SetParent(transform);
                }

                // Outside the 车轮 path, the object's AudioSource fades from its volume to 0 over 1
                // second and is then handed off for deletion. The tween sits in _soundT so cleanup
                // can kill it.
                if (!_isMichelinTire)
                {
                    _audioSource = transform.GetComponent<AudioSource>();
                    if (_audioSource)
                    {
                        _soundT = DOTween.To(() => _audioSource.volume, x => _audioSource.volume = x, 0f, 1f)
                            .OnComplete(() =>
                            {
                                AppCore.Facade.SendNotification(
                                    "threedimensionalaudiosourcecmds_delete_audio_source_comp", _audioSource);
                            });
                    }
                }
            }
        }

        /// <summary>
        /// IsFirstFindShell is read before unlocking and again after, to catch the moment it flips.
        /// For example, false before and true after sets _isShowGuideToDIYBtn. The loop indexes
        /// both lists with i, so propNameList must be at least as long as propTypeList.
        /// </summary>
        private void SaveProp()
        {
            AppCore.Facade.SendNotification("mappropinstancecmds_remove_props_dic", pointPos.name);
            bool isFindShell = _mapItemProxy.IsFirstFindShell();
            for (int i = 0; i < propTypeList.Count; i++)
            {
                SaveDataProxy.AddUnlockProp(propTypeList[i], propNameList[i]);
                // Statistics are counted only when isShowTaskLoseProps is false.
                if (!_mapItemProxy.isShowTaskLoseProps)
                {
                    EventStatisticsTool.EventStatisticsCount("YXQC0006", _eventStatisticsProxy.GetName(propTypeList[i],propNameList[i]), null);
                }
            }

            if (_pointTypeName.Equals("ZR"))
            {
                AppCore.Facade.SendNotification("mapitemelementcmds_update_reward_obstacle", pointPos);
                
            }
            else
            {
                AppCore.Facade.SendNotification("mapitemelementcmds_update_props", pointPos);
            }

            if (!isFindShell && _mapItemProxy.IsFirstFindShell())
            {
                _isShowGuideToDIYBtn = true;
            }

            // Sent whenever the unlocked count has reached the required total, including every
            // pickup after that point.
            if (_mapItemProxy.curUnlockPropNum >= _mapItemProxy.allNeedFindPropNum)
            {
                AppCore.Facade.SendNotification("mappropinstancecmds_get_all_props");
            }
        }

        /// <summary>
        /// Blocks input, pauses the map and starts the box effect, then delays the box show by x
        /// seconds. x is 1.07 by default and 0.5 for "Z" points or the point named "C_DR_3" outside
        /// the 车轮 path.
        /// </summary>
        private void ShowGetPropGift()
        {
            if (!_isMichelinTire)
            {
                _bgm = Audio.Bgm.Play("vehicleworld/audio/bgm/bgms6900002.ogg");
            }
            
            if (_mapItemProxy.isShowTaskLoseProps)
            {
                AppCore.Facade.SendNotification("mapcmds_set_show_task", false);
            }

            AppCore.Facade.SendNotification("appcmd_shielding_all_operation");
            _eventStatisticsProxy.isGetPropPerform = true;
            if (!_isMichelinTire)
            {
                AppCore.Facade.SendNotification("mapcmds_pause_map_bgm");
            }
           
            AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
            AppCore.Facade.SendNotification("movecarcmds_set_car_collider", false);
            AppCore.Facade.SendNotification("mapobstacleinstancecmds_hide_current_obstacle_guideicon");
            AppCore.Facade.SendNotification("mappropinstancecmds_prop_box_show", null, pointPos.name);
            if (!_isMichelinTire)
            {
                _propBoxEF = App.Main.EffectManager.Load("vehicleworld/effect/高级道具获得特效.prefab", transform);
            }

            if (!_isMichelinTire)
            {
                _getPropEffectSfx = Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900018.ogg");
            }
            var x = 1.07f;
            // A single non-车轮 prop moves the box effect to the pose stored under "小礼盒" in its
            // EffectIdentity.
            if (propNameList.Count == 1 && !_isMichelinTire)
            {
                var temp = _propBoxEF.GetComponent<EffectIdentity>().GetTransformInfo("小礼盒");
                _propBoxEF.localPosition = temp.localPosition;
                _propBoxEF.localEulerAngles = temp.eulerAngles;
                _propBoxEF.localScale = temp.localScale;
            }

            if (_pointTypeName.Contains("Z") || pointPos.name.Equals("C_DR_3"))
            {
                if (!_isMichelinTire)
                {
                    // The last child's particle start delay becomes 0.2 s for these points, which
                    // matches the shorter 0.5 s wait.
                    var temp = _propBoxEF.GetChild(_propBoxEF.childCount - 1).GetComponent<ParticleSystem>().main;
                    temp.startDelay = 0.2f;
                    x = 0.5f;
                }
            }
            
            // The 车轮 path sends the show request at once. Otherwise the timeout captures the car
            // position only when it fires, after x seconds, and the show request carries this
            // widget.
            if (_isMichelinTire)
            {
                _carEnterPos = carTrans.position;
                AppCore.Facade.SendNotification("mappropinstancecmds_prop_box_load_show_obj", this);
                
            }
            else
            {
                _waitCollectEffectStop = _sArea.Time.AddTimeout(_sArea, () =>
                {
                    _carEnterPos = carTrans.position;
                    AppCore.UI.Hide(UIs.FrmCommon);
                    AppCore.Facade.SendNotification("mapcmds_hide_map_menu");
                    AppCore.Facade.SendNotification("mappropinstancecmds_prop_box_load_show_obj", this);
                }, x);
            }
           
        }

        /// <summary>
        /// Back-button handler added in SetAndShowPerform. Removing the coroutine first stops any
        /// further prop flights, and OnStop restores the scene. The DIY button is sent here only
        /// when ResetPropPos has not yet sent it.
        /// </summary>
        private void ClickBack()
        {
            _sArea.Coroutine.Remove(_showCoroutine);
            AppCore.Facade.SendNotification("mappropinstancecmds_prop_collect_effect", false);
            OnStop();
            if (_bgm != null)
            {
                _bgm.Stop();
            }
            if (_getPropSfx != null)
            {
                _getPropSfx.Stop();
            }

            if (_getPropEffectSfx != null)
            {
                _getPropEffectSfx.Stop();
            }

            if (_flySfx != null)
            {
                _flySfx.Stop();
            }

            if (_flySfx2 != null)
            {
                _flySfx2.Stop();
            }

            _bgm = null;
            _getPropSfx = null;
            _getPropEffectSfx = null;
            _flySfx = null;
            _flySfx2 = null;
            if (_isShowDiyBtn)
            {
                return;
            }
            if (!_isShowGuideToDIYBtn)
            {
                AppCore.Facade.SendNotification("mappropinstancecmds_goto_diy_btn_enter_screen", true, Vector3.zero);
            }
            else
            {
                AppCore.Facade.SendNotification("mappropinstancecmds_goto_diy_btn_enter_screen", true,
                    new Vector3(-50, 50, 0));
            }
        }

        /// <summary>
        /// Depends on the display prefab's child order. Child 1 holds the PlayableDirector and
        /// child 2 is hidden. The second-to-last child is the gift box; its path 1/0/0 is the
        /// static box, whose child 0 is the dynamic box, and its child 2 is a car placeholder that
        /// gets hidden.
        /// </summary>
        public void SetAndShowPerform(GameObject displayPre, VehicleWorldSceneView view)
        {
            AppCore.Facade.SendNotification("threedimensionalaudiosourcecmds_stop_audio_source");
            AppCore.Facade.SendNotification("camerascmds_disable_layer_nine_cam");
            if (!_isMichelinTire)
            {
                _getPropSfx = Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900028.ogg");
            }
            _view = view;

            _propShowObj = UnityEngine.Object.Instantiate(displayPre);
            // The wheel path loads no box effect.
            if (!_isMichelinTire)
            {
                _propBoxEF.gameObject.SetActive(false);
            }
            // The main camera is turned off while the display prefab is active; OnStop turns it
            // back on.
            _view.MainCamera_Camera.enabled = false;
            var director = _propShowObj.transform.GetChild(1).GetComponent<PlayableDirector>();
            _propShowObj.transform.GetChild(2).gameObject.SetActive(false);
            var objGiftBox = _propShowObj.transform.GetChild(_propShowObj.transform.childCount - 2);
            var staticGiftBoxTF = objGiftBox.GetChild(1).GetChild(0).GetChild(0);
            var dynamicGiftBoxTF = staticGiftBoxTF.GetChild(0);
            var carTF = objGiftBox.GetChild(2);
            var backBtn = BaseView.FindObject("Canvas/SafeArea/Back", _propShowObj.transform);
            AddWidget<UIBtnWidget>(backBtn.transform).AddClickListener(ClickBack);
            carTF.gameObject.SetActive(false);
            // The car's real model is borrowed into the prefab and set to layer 25 along with this
            // object.
            _carAnimTrans = _view.CarWidget._entityWidget.shell.carRootModel;
            _carAnimTrans.SetParent(_propShowObj.transform);
            _carAnimTrans.ChangeLayer(25);
            transform.SetParent(staticGiftBoxTF);
            transform.ChangeLayer(25);
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = Vector3.zero;
            transform.localScale = Vector3.one;
            // The slot group is chosen by prop count: with 3 objects, the dynamic box's child 2
            // supplies the slots. propObjList must have at least as many entries as this group has
            // children.
            _propPosList = dynamicGiftBoxTF.GetChild(propObjList.Count - 1).GetChildrenTransforms(true);
            for (int i = 0; i < _propPosList.Count; i++)
            {
                // Each prop is parented under the first slot child whose name appears inside the
                // prop's name; a prop with no match keeps its current parent.
                for (int j = 0; j < _propPosList[i].childCount; j++)
                {
                    if (propObjList[i].name.Contains(_propPosList[i].GetChild(j).name))
                    {
                        propObjList[i].transform.SetParent(_propPosList[i].GetChild(j));
                        break;
                    }
                }
            }

            // This transform's first child moves under the static box's child 3.
            transform.GetChild(0).SetParent(staticGiftBoxTF.GetChild(3));
            var playableBindings = director.playableAsset.outputs.ToList();
            // With more than one prop, static box child 1 takes the "盒子二三" pose.
            if (propNameList.Count > 1)
            {
                var tf = staticGiftBoxTF.GetChild(1);
                var temp = tf.transform.GetComponent<EffectIdentity>().GetTransformInfo("盒子二三");
                tf.localPosition = temp.localPosition;
                tf.localEulerAngles = temp.eulerAngles;
                tf.localScale = temp.localScale;
            }

            var endShowEF = dynamicGiftBoxTF.transform.GetChild(dynamicGiftBoxTF.childCount - 1);
            // For a single 工具 prop, end effect child 0 is shown and child 1 hidden.
            if ((propNameList.Count == 1) && propTypeList.Contains(MapItemProxy.AllPropType.工具))
            {
                endShowEF.GetChild(0).gameObject.SetActive(true);
                endShowEF.GetChild(1).gameObject.SetActive(false);
            }

            // The timeline needs at least nine outputs, because output 8 is bound to the borrowed
            // car's Animator.
            director.SetGenericBinding(playableBindings[8].sourceObject, _carAnimTrans.GetComponent<Animator>());
            director.enabled = true;
            director.Play();
            // The handle is kept so ClickBack can cancel the remaining schedule.
            _showCoroutine = _sArea.Coroutine.Add(_sArea, ResetPropPos(endShowEF));
        }

        /// <summary>
        /// Timed against the timeline. After 5.5 s each prop resets its local pose and moves under
        /// a child named "节点" of its slot. After 1.7 s more the DIY button is sent. The next wait
        /// is the voice length plus 0.3 s; a 2.0 s clip gives 2.3 s.
        /// </summary>
        private IEnumerator ResetPropPos(Transform endShowEF)
        {
            yield return Coro.Wait(5.5f);
            for (int i = 0; i < _propPosList.Count; i++)
            {
                propObjList[i].transform.localPosition = Vector3.zero;
                propObjList[i].transform.localEulerAngles = Vector3.zero;
                propObjList[i].transform.localScale = Vector3.one;
                var tf = propObjList[i].transform.parent.Find("节点");
                propObjList[i].transform.SetParent(tf);
            }

            yield return Coro.Wait(1.7f);
            if (!_isShowGuideToDIYBtn)
            {
                AppCore.Facade.SendNotification("mappropinstancecmds_goto_diy_btn_enter_screen", true, Vector3.zero);
            }
            else
            {
                AppCore.Facade.SendNotification("mappropinstancecmds_goto_diy_btn_enter_screen", true,
                    new Vector3(-50, 50, 0));
            }

            _isShowDiyBtn = true;
            yield return Coro.Wait(PlayAudio() + 0.3f);
            endShowEF.GetChild(0).gameObject.SetActive(false);
            endShowEF.GetChild(1).gameObject.SetActive(false);
            var mp = AppCore.Facade.GetProxy<MapProxy>("MapProxy");
            // The fourth child's nested camera copies its field of view to its own child camera
            // before the flights start.
            var cam = _propShowObj.transform.GetChild(4).GetChild(0).GetChild(0).GetComponent<Camera>();
            cam.transform.GetChild(0).GetComponent<Camera>().fieldOfView = cam.fieldOfView;
            _flySfx = Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900019.ogg");
            // Each flying object is the "节点" parent, moved to the prefab root and set to layer 8.
            // Launches are 0.3 s apart, and only the last one is flagged to end the show.
            for (int i = 0; i < _propPosList.Count; i++)
            {
                var statTF = propObjList[i].transform.parent;
                statTF.SetParent(_propShowObj.transform);
                statTF.ChangeLayer(8);
                PropFlyToUI(mp, cam, statTF, i == _propPosList.Count - 1);
                yield return Coro.Wait(0.3f);
            }
        }

        /// <summary>
        /// The garage world position goes to a UI-camera screen point and is turned back into a
        /// world target near the prop through cam. The scale sequence and the path share the 0.4 s
        /// duration. With 3 props, the last one launches at about 0.6 s, lands at about 1.0 s, and
        /// OnStop runs 0.6 s later.
        /// </summary>
        private void PropFlyToUI(MapProxy mp, Camera cam, Transform propTF, bool isEnd = false)
        {
            var targetPos = AppCore.UI.uiCamera.WorldToScreenPoint(mp.garagePos);
            targetPos = Utility.GetScreenPos2WorldPos(propTF.position, targetPos, cam);
            var dragEffect = App.Main.EffectManager.Load("vehicleworld/effect/道具收集特效_拖尾_高级道具.prefab",
                _propShowObj.transform);
            dragEffect.SetParent(propTF);
            dragEffect.localPosition = Vector3.zero;
            var t = 0.4f;
            DOScaleFlyToUI(propTF, t,
                () =>
                {
                    dragEffect.SetParent(_propShowObj.transform);
                    propTF.localScale = Vector3.zero;
                });
            Utility.DoPathToTargetPos(propTF, targetPos, 0.55f, 0.50f, t, () =>
            {
                AppCore.Facade.SendNotification("mappropinstancecmds_prop_collect_effect", true);
                if (isEnd)
                {
                    _waitCollectEffectStop = _sArea.Time.AddTimeout(_sArea, () =>
                        {
                            OnStop();
                        },
                        0.6f);
                }
            }, PathType.CatmullRom);
        }

        /// <summary>
        /// The scale shrinks over 30% of the time to 0.8× the start scale, then over 70% to 0.5×;
        /// time 0.4 gives 0.12 s and 0.28 s. The callback then sets the scale to zero.
        /// </summary>
        private void DOScaleFlyToUI(Transform tf, float time, TweenCallback callback)
        {
            var tempScale = tf.localScale;
            DOTween.Sequence()
                .Append(tf.DOScale(tempScale * 0.8f, time * 0.3f).SetEase(Ease.Linear))
                .Append(tf.DOScale(tempScale * 0.5f, time * 0.7f).SetEase(Ease.Linear))
                .AppendCallback(callback);
        }

        /// <summary>
        /// Reached from ClickBack or from the last flight's timeout. The timer cancel in
        /// RemoveSomething keeps a pending timed call from running it a second time after
        /// ClickBack. propTypeList and propNameList must be non-empty because index 0 is read.
        /// </summary>
        private void OnStop()
        {
            _view.Car.transform.position = _carEnterPos;
            _carAnimTrans.SetParent(_view.Car.transform.GetChild(0).GetChild(0).GetChild(0));
            _carAnimTrans.localPosition = Vector3.zero;
            _carAnimTrans.localEulerAngles = Vector3.zero;
            _carAnimTrans.localScale = Vector3.one;
            _carAnimTrans.ChangeLayer(_view.Car.layer);
            _view.MainCamera_Camera.enabled = true;
            AppCore.Facade.SendNotification("mappropinstancecmds_prop_collect_effect", false);
            AppCore.Facade.SendNotification("mappropinstancecmds_prop_box_show_complete");
            AppCore.Facade.SendNotification("threedimensionalaudiosourcecmds_play_audio_source");
            AppCore.Facade.SendNotification("mapcmds_unpause_map_bgm");
            _eventStatisticsProxy.isGetPropPerform = false;
            AppCore.Facade.SendNotification("mappropinstancecmds_judge_find_all_prop", propTypeList[0],
                propNameList[0]);
            AppCore.UI.Show(UIs.FrmCommon);
            // The map menu comes back only when no DIY guide is going to be shown.
            if (!_isShowGuideToDIYBtn)
            {
                AppCore.Facade.SendNotification("mapcmds_show_map_menu");
            }

            if (!_mapItemProxy.IsFirstFindShell())
            {
                AppCore.Facade.SendNotification("mappropinstancecmds_goto_diy_btn_enter_screen", false, Vector3.zero);
            }
            else
            {
                AppCore.Facade.SendNotification("mapcmds_play_garage_hint_effect");
                
                if (_isShowGuideToDIYBtn)
                {
                    AppCore.Facade.SendNotification("mappropinstancecmds_show_guide_gotot_diy_btn");
                }
            }
            RemoveSomething();
            UnityEngine.Object.Destroy(_propShowObj);
        }

        /// <summary>
        /// Shared cleanup. Every handle is nulled after removal, so calling it again from OnDispose
        /// after OnStop skips the parts already done.
        /// </summary>
        private void RemoveSomething()
        {
            _soundT?.Kill();
            if (_waitCollectEffectStop != null)
            {
                _sArea.Time.Remove(_waitCollectEffectStop);
                _waitCollectEffectStop = null;
            }

            if (_waitPlaySound != null)
            {
                _sArea.Time.Remove(_waitPlaySound);
                _waitPlaySound = null;
            }

            if (colliderWidget != null)
            {
                RemoveWidget(colliderWidget);
                colliderWidget = null;
            }

            if (this != null)
            {
                RemoveWidget(this);
            }
        }

        /// <summary>
        /// Returns the chosen voice clip's length in seconds, or 0 when none plays. A single prop
        /// picks a clip by its type, and more than one prop plays one shared clip. The callers use
        /// the value to time their waits, and reverb zones are bypassed on the played source.
        /// </summary>
        private float PlayAudio()
        {
            float audioTime = 0;
            IAudioPlaybackInfo audioPlaybackInfo = null;
            if (propNameList.Count == 1)
            {
                var type = propTypeList[0];
                switch (type)
                {
                    case MapItemProxy.AllPropType.工具:
                        audioPlaybackInfo = PlayToolVoiceAudio();
                        break;
                    case MapItemProxy.AllPropType.小汽车车壳:
                        audioPlaybackInfo = PlayCarShellVoiceAudio();
                        break;
                    case MapItemProxy.AllPropType.卡车车壳:
                        audioPlaybackInfo = Audio.Voice.Play("$voice/vs6901007.ogg");
                        break;
                    case MapItemProxy.AllPropType.车轮:
                        audioPlaybackInfo = PlayWheelVoiceAudio();
                        break;
                }
            }
            else
            {
                audioPlaybackInfo = Audio.Voice.Play("$voice/vs6901012.ogg");
            }

            if (audioPlaybackInfo != null)
            {
                audioTime = audioPlaybackInfo.Length;
                audioPlaybackInfo.Source.bypassReverbZones = true;
            }

            return audioTime;
        }

        /// <summary>
        /// Picks a clip from the first name converted to ToolType; a name matching none of the
        /// listed cases gives null and a length of 0.
        /// </summary>
        private IAudioPlaybackInfo PlayToolVoiceAudio()
        {
            IAudioPlaybackInfo audioPlaybackInfo = null;
            var name = Utility.ChangeStringToEnumType<LoadAssetsDataProxy.ToolType>(propNameList)[0];
            switch (name)
            {
                case LoadAssetsDataProxy.ToolType.警笛:
                    audioPlaybackInfo = Audio.Voice.Play("$voice/vs6901045.ogg");
                    break;
                case LoadAssetsDataProxy.ToolType.挖掘臂:
                    audioPlaybackInfo = Audio.Voice.Play("$voice/vs6901014.ogg");
                    break;
                case LoadAssetsDataProxy.ToolType.水枪:
                    audioPlaybackInfo = Audio.Voice.Play("$voice/vs6901016.ogg");
                    break;
                case LoadAssetsDataProxy.ToolType.吸尘器:
                    audioPlaybackInfo = Audio.Voice.Play("$voice/vs6901015.ogg");
                    break;
                case LoadAssetsDataProxy.ToolType.大炮:
                    audioPlaybackInfo = Audio.Voice.Play("$voice/vs6901017.ogg");
                    break;
            }

            return audioPlaybackInfo;
        }

        /// <summary>
        /// Same pattern as the tool clips, keyed by the first name converted to WheelType.
        /// </summary>
        private IAudioPlaybackInfo PlayWheelVoiceAudio()
        {
            IAudioPlaybackInfo audioPlaybackInfo = null;
            var name = Utility.ChangeStringToEnumType<LoadAssetsDataProxy.WheelType>(propNameList)[0];
            switch (name)
            {
                case LoadAssetsDataProxy.WheelType.车轮01:
                    audioPlaybackInfo = Audio.Voice.Play("$voice/vs6901046.ogg");
                    break;
                case LoadAssetsDataProxy.WheelType.车轮02:
                    audioPlaybackInfo = Audio.Voice.Play("$voice/vs6901030.ogg");
                    break;
                case LoadAssetsDataProxy.WheelType.车轮03:
                    audioPlaybackInfo = Audio.Voice.Play("$voice/vs6902010.ogg");
                    break;
                case LoadAssetsDataProxy.WheelType.车轮04:
                    audioPlaybackInfo = Audio.Voice.Play("$voice/vs6901031.ogg");
                    break;
                case LoadAssetsDataProxy.WheelType.车轮05:
                    audioPlaybackInfo = Audio.Voice.Play("$voice/vs6901047.ogg");
                    break;
                case LoadAssetsDataProxy.WheelType.车轮06:
                    audioPlaybackInfo = Audio.Voice.Play("$voice/vs6901032.ogg");
                    break;
            }
            return audioPlaybackInfo;
        }

        /// <summary>
        /// Keyed by the first name converted to CarShellType; every listed shell plays the same
        /// clip.
        /// </summary>
        private IAudioPlaybackInfo PlayCarShellVoiceAudio()
        {
            IAudioPlaybackInfo audioPlaybackInfo = null;

            var name = Utility.ChangeStringToEnumType<LoadAssetsDataProxy.CarShellType>(propNameList)[0];
            switch (name)
            {
                case LoadAssetsDataProxy.CarShellType.车壳02:
                    audioPlaybackInfo = Audio.Voice.Play("$voice/vs6901011.ogg");
                    break;
                case LoadAssetsDataProxy.CarShellType.车壳01:
                case LoadAssetsDataProxy.CarShellType.车壳03:
                case LoadAssetsDataProxy.CarShellType.车壳04:
                case LoadAssetsDataProxy.CarShellType.车壳05:
                case LoadAssetsDataProxy.CarShellType.车壳06:
                case LoadAssetsDataProxy.CarShellType.车壳07:
                case LoadAssetsDataProxy.CarShellType.车壳08:
                case LoadAssetsDataProxy.CarShellType.车壳09:
                case LoadAssetsDataProxy.CarShellType.车壳10:
                    audioPlaybackInfo = Audio.Voice.Play("$voice/vs6901011.ogg");
                    break;
            }

            return audioPlaybackInfo;
        }
        
        /// <summary>
        /// Second entry path, which runs without the trigger. The light effect is hidden, input and
        /// car movement are blocked, and LoadAnimator runs before ShowPropItem, which enables the
        /// animator it loads.
        /// </summary>
        public void ShowProp(Camera curCamera)
        {
            _viewCamera = curCamera;
            _propTF = transform;
            Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900029.ogg");
            if (null != _showEffect)
            {
                if (colliderWidget != null)
                {
                    RemoveWidget(colliderWidget);
                    colliderWidget = null;
                }

                _showEffect.gameObject.SetActive(false);
                _showEffect.SetParent(transform);
            }
            
            if (_mapItemProxy.isShowTaskLoseProps)
            {
                AppCore.Facade.SendNotification("mapcmds_set_show_task", false);
            }
            AppCore.Facade.SendNotification("appcmd_shielding_all_operation");
            AppCore.Facade.SendNotification("vehicleworldcmds_car_move_limit", false);
            AppCore.Facade.SendNotification("movecarcmds_set_car_collider", false);
            AppCore.Facade.SendNotification("mapobstacleinstancecmds_hide_current_obstacle_guideicon");
            LoadAnimator();
            SaveProp();
            _curCor = _sArea.Coroutine.Add(_sArea, ShowPropItem());
        }

        /// <summary>
        /// Wraps the prop's first child inside the loaded animator effect, with world position not
        /// kept so it takes its local pose under the effect. The animator stays inactive until
        /// ShowPropItem.
        /// </summary>
        private void LoadAnimator()
        {
            _propAnimTF = App.Main.EffectManager.Load("vehicleworld/effect/道具.prefab", _propTF);
            _anim = _propAnimTF.GetComponent<Animator>();
            _propTF.GetChild(0).SetParent(_propAnimTF, false);
            _anim.gameObject.SetActive(false);
            _anim.enabled = false;
        }

        /// <summary>
        /// The 0.4 s wait matches the camera blend time set just before. The car turns toward the
        /// camera and keeps only its yaw. The prop is placed 2 units above the car's animator, and
        /// both objects move to layer 8 after their layers are saved.
        /// </summary>
        private IEnumerator ShowPropItem()
        {
            AppCore.Facade.SendNotification("mapcmds_change_audio_volume", 0.5f, 1.5f);
            AppCore.Facade.SendNotification("camerascmds_set_cam_blend_time", 0.4f);
            AppCore.Facade.SendNotification("camerascmds_show_get_prop_cam", true);
            AppCore.Facade.SendNotification("mapcmds_show_mask");
            AppCore.Facade.SendNotification("mapcmds_hide_map_menu");
            yield return Coro.Wait(0.4f);
            AppCore.Facade.SendNotification("camerascmds_enable_prop_cam");
            carTrans.LookAt(_viewCamera.transform.position);
            carTrans.eulerAngles = new Vector3(0, carTrans.eulerAngles.y, 0);
            _carAnim = carTrans.GetChild(0).GetChild(0).GetChild(0).GetComponentInChildren<Animator>();
            _propTF.position = _carAnim.transform.position + new Vector3(0, 2, 0);
            _propTF.eulerAngles = _carAnim.transform.eulerAngles;
            _carOriLayer = carTrans.gameObject.layer;
            _propItemLayer = gameObject.layer;
            _carAnim.SetTrigger("GetProp");
            var getShowEffect = App.Main.EffectManager.Load("vehicleworld/effect/普通道具展示特效.prefab", _propTF);
            _anim.gameObject.SetActive(true);
            _anim.enabled = true;
            carTrans.ChangeLayer(8);
            transform.ChangeLayer(8);
            yield return Coro.Wait(1f);
            var t = PlayAudio();
            // Waits for the voice plus 0.5 s, so a 1.5 s clip gives 2.0 s. Map audio returns to
            // full volume 0.5 s before the prop starts moving.
            yield return Coro.Wait(t + 0.50f);
            getShowEffect.gameObject.SetActive(false);
            _anim.enabled = false;
            AppCore.Facade.SendNotification("mapcmds_show_map_menu");
            if (!_mapItemProxy.IsFirstFindShell())
            {
                AppCore.Facade.SendNotification("mappropinstancecmds_goto_diy_btn_enter_screen", true, Vector3.zero);
            }

            yield return Coro.Wait(0.5f);
            AppCore.Facade.SendNotification("mapcmds_change_audio_volume", 1f, 1.5f);
            PropMoveToUI();
        }

        /// <summary>
        /// The target is the garage position converted through the view camera. The trail effect
        /// rides under _propAnimTF until the scale callback moves it up one level. One second after
        /// arrival, layers, mask and cameras are restored before OnLittleStop runs.
        /// </summary>
        private void PropMoveToUI()
        {
            _propTF.SetParent(transform);
            var mp = AppCore.Facade.GetProxy<MapProxy>("MapProxy");
            var targetPos = AppCore.UI.uiCamera.WorldToScreenPoint(mp.garagePos);
            targetPos = Utility.ScreenPos2WorldPos(_propTF.position, targetPos, _viewCamera);
            var dragEffect = App.Main.EffectManager.Load("vehicleworld/effect/道具收集特效_拖尾.prefab", _propAnimTF);
            var t = 0.5f;
            _flySfx2 = Audio.Sound.Play("vehicleworld/audio/sound/common/sfxs6900019.ogg");
            
            DOScaleFlyToUILittle(_propAnimTF, t,
                () =>
                {
              
                    dragEffect.SetParent(_propAnimTF.parent);
                    _propAnimTF.localScale = Vector3.zero;
                });
            Utility.DoPathToTargetPos(_propAnimTF, targetPos, 0.7f, 1.35f, t, () =>
            {
                AppCore.Facade.SendNotification("mappropinstancecmds_prop_collect_effect", true);
                _waitCollectEffectStop = _sArea.Time.AddTimeout(_sArea,
                    () =>
                    {
                        transform.ChangeLayer(_propItemLayer);
                        carTrans.ChangeLayer(_carOriLayer);
                        AppCore.Facade.SendNotification("mapcmds_hide_mask");
                        AppCore.Facade.SendNotification("camerascmds_show_get_prop_cam", false);
                        AppCore.Facade.SendNotification("camerascmds_disable_prop_cam");
                        if (!_mapItemProxy.IsFirstFindShell())
                        {
                            AppCore.Facade.SendNotification("mappropinstancecmds_goto_diy_btn_enter_screen", false,
                                Vector3.zero);
                        }
                        else
                        {                            
                            AppCore.Facade.SendNotification("mapcmds_play_garage_hint_effect");
                        }

                        OnLittleStop();
                    }, 1);
            },PathType.CatmullRom);
        }

        /// <summary>
        /// The scale grows over 30% of the time to 1.15× the start scale, then over 70% to 1.05×,
        /// and the callback runs when the second step completes. Time 0.5 gives 0.15 s and 0.35 s.
        /// </summary>
        private void DOScaleFlyToUILittle(Transform tf, float time, TweenCallback callback)
        {
            var tempScale = tf.localScale;
            DOTween.Sequence()
                .Append(tf.DOScale(tempScale * 1.15f, time * 0.3f).SetEase(Ease.Linear))
                .Append(tf.DOScale(tempScale * 1.05f, time * 0.7f).SetEase(Ease.Linear).OnComplete(callback));
        }

        /// <summary>
        /// Ends the ShowProp path. It reports type 车轮 with the first name, cancels the timer and
        /// removes the collider widget, then destroys this whole GameObject.
        /// </summary>
        private void OnLittleStop()
        {
            AppCore.Facade.SendNotification("mappropinstancecmds_prop_show_complete");
            AppCore.Facade.SendNotification("mappropinstancecmds_prop_collect_effect", false);
            AppCore.Facade.SendNotification("mappropinstancecmds_judge_find_all_prop", MapItemProxy.AllPropType.车轮,
                propNameList[0]);
            _soundT?.Kill();
            if (colliderWidget != null)
            {
                RemoveWidget(colliderWidget);
                colliderWidget = null;
            }

            if (_waitCollectEffectStop != null)
            {
                _sArea.Time.Remove(_waitCollectEffectStop);
                _waitCollectEffectStop = null;
            }

            UnityEngine.Object.Destroy(gameObject);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        /// <summary>
        /// Protected constructor that passes the root transform to PropBaseWidget.
        /// </summary>
        protected PropGiftItemWidget(Transform transform) : base(transform)
        {
        }
    }
}
