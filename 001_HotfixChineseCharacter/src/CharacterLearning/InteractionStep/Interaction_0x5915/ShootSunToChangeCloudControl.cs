/*
 * Runs the sun-shooting cloud game. Each touch, or TV OK/Play press, fires a small sun along
 * negative y. A cooldown and a delayed guide timer follow each shot. The item generator reports
 * cloud hits through OnHitClowd, which advances the progress bar. At targetChangeCount hits,
 * CheckFinish stops everything, and GetherClouds brings seven clouds around the sun before the
 * finish callback runs. Init must come before StartInteraction. OnDispose removes the remote
 * listener and all coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using Babybus.Evo.RemoteControl;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using Coro = ILRuntime.Redstone.Coro;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5915
{
    public class ShootSunToChangeCloudControl:BaseWidgetWithSObject
    {

        private string        _character;
        public  LittleSunGenerator  sunGenerator; // 通过小太阳帮助绘画云朵 
        public  ShootItemGenerator  shootItemGenerator;
        private SunControl          _sun;// 通过太阳对于游戏控制的逻辑 

        private int _changeCloudCount; // 已改变形状的云朵数量 
        /// <summary>
        /// Number of hits that ends the game; the fifth hit with the default.
        /// </summary>
        public int targetChangeCount = 5; // 需要改变的云朵数量

        /// <summary>
        /// Start points for gathered clouds. GetherClouds alternates between them by i % 2.
        /// </summary>
        public Transform[] cloudShowPoints = new Transform[2];
        // 受力云聚集位置
        public Transform[] getherCloudPoints  = new Transform[7];
        // 太阳的点位 
        public Transform SuntPoint { get; private set; }
    
        public float shootSunSpeed = 6;
        /// <summary>
        /// Cooldown after a shot, during which isCanShoot stays false.
        /// </summary>
        public float shootInterval = 0.3f;
        public bool isCanShoot ; // 是否能发射
        /// <summary>
        /// Cooldown timer. Cancelled before a new one starts and on dispose.
        /// </summary>
        private ITimeHandler _waitToCanShoot;
        private Action     _finishCallback;
        private Vector3    _oriSunPos;

        private float _bgmLength;

        private CoroutineID _startCor;
        private CoroutineID _getCor;
        /// <summary>
        /// Five-second timer started by each shot that asks the generator for a guide. Any touch
        /// cancels it.
        /// </summary>
        ITimeHandler _waitToGuide;

        private List<CloudControl> _getherClouds =new List<CloudControl>();

        /// <summary>
        /// Captured in Init. It gates both adding and removing the remote listener, so the two stay
        /// paired.
        /// </summary>
        private bool _isTv ; 

        protected ShootSunToChangeCloudControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            SuntPoint = BaseView.FindObject("太阳点", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }
        
        public void Init( SunControl sun , Action finishCallback, string character)
        {
            _isTv                      = ChineseCharacterUtility.IsTV();
            _character                 = character;
            var cloudShow              = transform.Find("太阳点/围绕出发点");
            for (int i = 0; i < 2; i++)
            {
                // Children are taken in reverse: slot 0 gets child 1 and slot 1 gets child 0.
                cloudShowPoints[i] = cloudShow.GetChild(1 - i);
            }
            var getherPoint = transform.Find("太阳点/围绕太阳云点");
            for (int i = 0; i < 7; i++)
            {
                // Swaps neighbouring pairs. Slots 0 to 5 get children 1, 0, 3, 2, 5, 4, and slot 6
                // gets child 6. Needs at least seven children.
                if (i % 2 == 0 && i < 6)
                {
                    getherCloudPoints[i] = getherPoint.GetChild(i + 1);
                }
                else if (i % 2 != 0 && i < 6)
                {
                    getherCloudPoints[i] = getherPoint.GetChild(i - 1);
                }
                else
                {
                    getherCloudPoints[i] = getherPoint.GetChild(i);
                }
            }
            _sun                        = sun;
            // Saved before anything moves the sun, so GetherClouds can return it to 0.3 above its
            // start.
            _oriSunPos                  = _sun.Sun.position;
            sunGenerator                = AddWidget<LittleSunGenerator>(sun.transform.Find("[小夕阳生成]"));
            sunGenerator.InitGenerator(null);
            _finishCallback              = finishCallback;
            isCanShoot                   = false;
            shootItemGenerator           = AddWidget<ShootItemGenerator>(transform.Find("[元素生成器]"));
            
        }
        
        

        public void StartInteraction()
        {
            // The length is read before looping is switched on. It sets how long items are
            // generated.
            _bgmLength = Audio.Bgm.Play("z_0x5915.seg/audio/bgm/bgmxz006.ogg").Length;
            Audio.Bgm.GetInfo("z_0x5915.seg/audio/bgm/bgmxz006.ogg").Loop = true;
            shootItemGenerator.InitGenerator(OnHitClowd,OnAllItemClear,OnBgmEnd,_character);
            // Removes any earlier start coroutine so repeated calls do not run two.
            if (_startCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startCor);
            }
            _startCor = ChineseCharacterUtility.StartCor(RefSObject, GetStart());
            // Shooting is allowed at once, though items begin generating only after the 0.55 s in
            // GetStart.
            isCanShoot = true;
            AddRemoteControlButtonListen();
        }

        
        private IEnumerator GetStart()
        {
            _sun.MoveToPos(SuntPoint.position,0.55f);
            Facade.SendNotification("interactionstepcmds_show_progress_bar");
            Facade.SendNotification("interactionstepcmds_init_progress_bar_reaction_effect", ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
            yield return Coro.Wait(0.55f);
            // The sun move and this wait take 0.55 s, so generation time is the BGM length minus
            // that. A 60 s track gives 59.45 s.
            shootItemGenerator.totalTime = _bgmLength - 0.55f;
            shootItemGenerator.StartGenerate(true);
        }
        #region Input

        public void OnTouchScreen()
        {
            // Any touch, even during cooldown, cancels a pending guide. Only a shot schedules a
            // new one.
            if (_waitToGuide != null)
            {
                ChineseCharacterUtility.CancelInvoke(_waitToGuide);
            }
            if (isCanShoot)
            {
                shootItemGenerator.TouchScreen();
                sunGenerator.GenerateOneSun(Vector3.up * -shootSunSpeed, true);
                isCanShoot = false;
                if (_waitToCanShoot != null)
                {
                    ChineseCharacterUtility.CancelInvoke(_waitToCanShoot);
                }
                _waitToCanShoot = ChineseCharacterUtility.Invoke(RefSObject, shootInterval, () => { isCanShoot = true; });
                Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                _waitToGuide = ChineseCharacterUtility.Invoke(RefSObject, () =>
                                                  {
                                                      shootItemGenerator.SetNeedGuide();
                                                  }, 5f);
            }
            
        }

        #endregion
        #region Logic Callback

        /// <summary>
        /// Counts hits. Reaching targetChangeCount, for example the fifth hit, hands over to
        /// CheckFinish.
        /// </summary>
        private void OnHitClowd()
        {
            _changeCloudCount++;
            Facade.SendNotification("interactionstepcmds_show_progress_bar_reaction_effect", ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
            Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
            if (_changeCloudCount >= targetChangeCount)
            {
                CheckFinish();
            }
        }

        private void OnBgmEnd()
        {
        }

        private void OnAllItemClear()
        {
        }

        /// <summary>
        /// Waits 1 s and hides the progress bar. It lifts the sun back near its start over 0.5 s,
        /// then brings out one cloud per gather point, each after 0.05 to 0.2 s. Each cloud appears
        /// at alternating show points and moves to its point in 0.5 s. After another second, all
        /// clouds move to layer 0 and the finish callback runs: about 2.35 to 3.4 s in all.
        /// </summary>
        private IEnumerator GetherClouds()
        {
            yield return Coro.Wait(1);
            Facade.SendNotification("interactionstepcmds_hide_progress_bar");
            int i                     = 0;
            _sun.MoveToPos(_oriSunPos + Vector3.up * 0.3f,0.5f);
            Audio.Sound.Play("z_0x5915.seg/audio/sound/sfxcgxzxi04801.ogg");
            while (i<getherCloudPoints.Length)
            {
                yield return Coro.Wait(UnityEngine.Random.Range(0.05f,0.2f));
                var cloud             = shootItemGenerator.GetClowd(1);
                cloud.SetChracter(_character);
                cloud.ShowCloudAndMoveTo(cloudShowPoints[i%2].position,getherCloudPoints[i].position,0.5f);
                _getherClouds.Add(cloud);
                i++;
            }

            yield return Coro.Wait(1f);
            for (int j = 0; j < _getherClouds.Count; j++)
            {
                ChineseCharacterUtility.ChangeLayer(_getherClouds[j].transform, 0);
                
            }
            Finish();
        }

        /// <summary>
        /// Order: stop and hide items, block shooting and remote input, close the screen check,
        /// switch back to the default BGM, then start gathering. A previous gathering coroutine is
        /// removed first.
        /// </summary>
        private void CheckFinish()
        {
            if (_changeCloudCount >= targetChangeCount)
            {
                shootItemGenerator.StopGenerate();
                shootItemGenerator.HideAll();
                isCanShoot = false;
                RemoveRemoteControlButtonListen();
                UI.Close(UIs.FrmScreenDownCheck);
                Facade.SendNotification("characterlearningcmds_play_default_bgm");
                if (_getCor != null)
                {
                    ChineseCharacterUtility.RemoveCor(_getCor);
                }
                _getCor = ChineseCharacterUtility.StartCor(RefSObject, GetherClouds());
            }
        }

        #endregion

        private void Finish()
        {
            _finishCallback?.Invoke();
        }

        /// <summary>
        /// Stops the animators only of clouds already gathered.
        /// </summary>
        public void FreezeClouds()
        {
            for (int i = 0; i < _getherClouds.Count; i++)
            {
                _getherClouds[i].CloudAnim.speed = 0;
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            
            // Mirrors the listener added in StartInteraction. Coroutines and the cooldown timer
            // are cleared with it.
            RemoveRemoteControlButtonListen();
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
            if (_waitToCanShoot!=null)
            {
                ChineseCharacterUtility.CancelInvoke(_waitToCanShoot);
            }
        }
        
        #region 遥控器
        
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
        /// 处理遥控器按键动作
        /// </summary>
        private void OnPressTVButton(object buttonObject)
        {
            // Remote presses are ignored unless the default manifest is current. Only OK and Play
            // count as a touch.
            if (RemoteControlManager.CurrentManifest.key !=  TVRemoteProxy.DefaultManifestName)
            {
                return;
            }
            var pressButton = (RemoteControlButton) buttonObject;
            if (pressButton == RemoteControlButton.OK || pressButton == RemoteControlButton.Play)
            {
                OnTouchScreen();
            }
        }
        
        #endregion
    }
}
