/*
 * Runs a tap-to-jump mini game: sprites queued on a platform take turns jumping off it, bounce
 * back from a trampoline, and are handed over whenever the bee part calls GetBee, until the bee
 * part calls FinishGame. Init creates the three sub-controllers and scales the platform in.
 * AfterScaleReady then wires their callbacks, so that the platform, trampoline and bee part drive
 * each other through this widget. _canClick is the shared gate: the platform and the bee part set
 * it, and every accepted tap or remote Enter press clears it. SetCharacter must run before the
 * scale-in ends, because AfterScaleReady passes _character on.
 */
using App.Main;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using ILRSCoroutine = ILRuntime.Redstone.ILRSCoroutine.CoroutineID;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Animations;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c0f {
    public partial class Interaction_0x5c0f_Widget : InteractionBaseWidget {
        #region 公开的成员变量
        
        public PlatformController_021 platformCtrl;
        public TrampolineController_021 trampolineCtrl;
        public BeePartController_021 beePartCtrl;
        
        #endregion

        
        #region 私有的成员变量
        /// <summary>
        /// Every sprite created for the round, in creation order. _hasMoveToPlatformNum indexes
        /// into this list to pick the next sprite fed to the platform.
        /// </summary>
        private List<SpriteController_021> _spriteCtrls;
        /// <summary>
        /// Checked and cleared by both touch and remote input, so that input arriving during a jump
        /// is ignored.
        /// </summary>
        private bool _canClick = false;
        private Action _finishCallBack;
        private ILRSCoroutine _audioCor;
        private string _character;
        private bool _isTv;
        #endregion

        public const string AB = null;

        public void SetCharacter(string character)
        {
            _character = character;
        }
        
        /// <summary>
        /// Expects InitFinder to have filled PlatTrans, BeePart and Trampoline. The platform scales
        /// to 1 over 0.3 s after a 0.6 s delay, so AfterScaleReady runs about 0.9 s later.
        /// </summary>
        public override void Init(Action finishCallBack)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            _finishCallBack = finishCallBack;
            _spriteCtrls = new List<SpriteController_021>();
            
            trampolineCtrl = AddWidget<TrampolineController_021>(Trampoline);
            beePartCtrl = AddWidget<BeePartController_021>(BeePart);
            platformCtrl = AddWidget<PlatformController_021>(PlatTrans);
            PlatTrans.DOScale(1f,0.3f).SetDelay(0.6f).SetLink(PlatTrans.gameObject).OnComplete(AfterScaleReady);
        }

        private void AfterScaleReady()
        {
            // platformCtrl.Init runs this callback at once, so the sprites exist and indexes 0 and
            // 1 start jumping in before the other controllers are set up. targetCount must be at
            // least 2.
            platformCtrl.Init(() =>
            {
                InstanceNewSprite();
                List<SpriteController_021> tempSpriteCtrls = new List<SpriteController_021>();
                for (int i = 0; i < 2; i++)
                {
                    tempSpriteCtrls.Add(_spriteCtrls[i]);
                }
                platformCtrl.MoveSpriteToPlatform(tempSpriteCtrls);
            }, SetCanClick, SlowDownBeeSpeed);
            trampolineCtrl.Init(SpriteMoveToPlatform);
            beePartCtrl.Init(_character, GetBee, SetCanClick, FinishGame);
            // Input is enabled after 0.5 s, and the first bee flies 1.2 s after that. The first
            // reminder waits 5.4 s instead of 5 s.
            ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () =>
            {
                if (_isTv)
                {
                    BindTvButton();
                }
                ChineseCharacterUtility.AddUpdate(RefSObject, Update);
                ChineseCharacterUtility.Invoke(RefSObject, 1.2f, () =>
                {
                    beePartCtrl.OneBeeToFly(true, delegate(bool isOver)
                    {
                        if (isOver)
                        {
                            if (_isTv)
                            {
                                UnBindTvButton();
                            }
                            beePartCtrl.Account();
                        }
                    });
                });
                
                StartAudio(5.4f);
                Audio.Voice.Play("z_0x5c0f.seg/audio/voice/vxzxiao001.ogg");

            });   
        }

        private void SlowDownBeeSpeed()
        {
            beePartCtrl.SlowDownBeeSpeed();
        }
        
        /// <summary>
        /// Announces the finish effect, moves the three controller hierarchies back to layer 0, and
        /// calls the finish callback 2 s later.
        /// </summary>
        private void FinishGame()
        {
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            ChineseCharacterUtility.ChangeLayer(platformCtrl.transform , 0);
            ChineseCharacterUtility.ChangeLayer(beePartCtrl.transform ,0);
            ChineseCharacterUtility.ChangeLayer(trampolineCtrl.transform,0);
            ChineseCharacterUtility.Invoke(RefSObject,()=>_finishCallBack?.Invoke(),2f);
                
        }

        /// <summary>
        /// The front sprite goes to the bee, the bee leaves after 0.5 s and the rest step forward.
        /// The next unused sprite is then fed in. For example, with targetCount 4, the first two
        /// calls feed indexes 2 and 3, and the third call feeds none because 3 &lt; 3 fails.
        /// </summary>
        private void GetBee(Transform bee)
        {
            platformCtrl.MoveSpriteToBee(bee);
            ChineseCharacterUtility.Invoke(RefSObject,0.5f,() => beePartCtrl?.MoveOutScreen());
            //平台移动一格
            platformCtrl.MoveOneStep();
            if (_hasMoveToPlatformNum < beePartCtrl.targetCount - 1)
            {
                _hasMoveToPlatformNum++;
                var tempSpriteCtrl = new List<SpriteController_021>();
                tempSpriteCtrl.Add(_spriteCtrls[_hasMoveToPlatformNum]);
                platformCtrl.MoveSpriteToPlatform(tempSpriteCtrl);
            }
            beePartCtrl.OneBeeToFly(false,delegate(bool isOver)
            {
                if (isOver)
                {
                    StopAudio();
                    beePartCtrl.Account();
                }
            });
        }

        /// <summary>
        ///生成预制体，随机选择预制体作为精灵实例化在平台上 
        /// </summary>
        public void InstanceNewSprite()
        {
            // The first three sprites take indexes 0 to 2 of one reordering of the prefab indexes,
            // and later sprites read a fresh reordering from its start. If the fresh order begins
            // with the previous order's last entry, that entry is swapped to the end. With three
            // prefabs, this keeps sprites three and four from sharing a prefab. For example,
            // [2,0,1] gives 2,0,1; the reordering [1,2,0] becomes [0,2,1] and gives 0,2.
            // targetCount may not exceed the prefab count plus three.
            List<GameObject> prefabs = new List<GameObject>();
            List<int> prefabIndex = new List<int>();
            for (int i = 0; i < SpritePres.Count; i++)
            {
                prefabs.Add(SpritePres[i]);
                prefabIndex.Add(i);
            }

            int total = 0;
            for (int i = 0; i < beePartCtrl.targetCount; i++)
            {
                GameObject temp = null;
                if (i >= 3)
                {
                    if (i == 3)
                    {
                        var tempInt = prefabIndex[prefabIndex.Count - 1];
                        prefabIndex.OutOfOrder();
                        if (prefabIndex[0] == tempInt)
                        {
                            prefabIndex[0] = prefabIndex[prefabIndex.Count - 1];
                            prefabIndex[prefabIndex.Count - 1] = tempInt;
                        }
                    }

                    total = prefabIndex[i - 3];
                    temp = Object.Instantiate(SpritePres[total]);
                }
                else
                {
                    if (i == 0)
                    {
                        prefabIndex.OutOfOrder();
                    }

                    total = prefabIndex[i];
                    temp = Object.Instantiate(SpritePres[total]);
                }

                temp.transform.SetParent(platformCtrl.transform);
                temp.SetActive(true);
                SpriteController_021 sp = AddWidget<SpriteController_021>(temp.transform);
                sp.Init();
                _spriteCtrls.Add(sp);
            }
        }

        private void SetCanClick()
        {
            _canClick = true;
        }

        private void SpriteMoveToPlatform()
        {
            platformCtrl.MoveBackToPlatform();
        }
        
        private void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnPressEnterButton);
        }

        /// <summary>
        /// Only counts while the default manifest is active. An accepted Enter press then acts
        /// exactly like a tap in Update.
        /// </summary>
        private void OnPressEnterButton(object o)
        {
            if(RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName) 
                return;
            
            if((RemoteControlButton)o == RemoteControlButton.Enter && _canClick)
            {
                StopAudio();
                StartAudio();
                if (_isFirstClick)
                {
                    beePartCtrl.StopGuidance();
                    _isFirstClick = false;
                }
                _canClick = false ;
                platformCtrl.JumpToBee();
            }
        }
        
        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnPressEnterButton);
        }
        
        /// <summary>
        /// A left mouse press, or a first touch that has just begun, counts as a tap unless it
        /// lands on UI.
        /// </summary>
        private void Update(float t)
        {
            if (Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == UnityEngine.TouchPhase.Began)
            {
                if (!ChineseCharacterUtility.IsPointerOverUIObject() && _canClick)
                {
                    StopAudio();
                    StartAudio();
                    if (_isFirstClick)
                    {
                        beePartCtrl.StopGuidance();
                        _isFirstClick = false;
                    }
                    _canClick = false ;
                    platformCtrl.JumpToBee();
                }
            }
        }
        

        /// <summary>
        /// After the delay, plays the reminder and waits its length, then starts a new copy with
        /// the default 5 s delay. The reminder therefore repeats until StopAudio removes the
        /// current handle.
        /// </summary>
        private IEnumerator AudioCoroutine(float time =5f)
        {
            yield return Coro.Wait(time);

            yield return Coro.Wait(Audio.Voice.Play("z_0x5c0f.seg/audio/voice/vxzxiao002.ogg").Length);
            _audioCor = ChineseCharacterUtility.StartCor(RefSObject, AudioCoroutine());
        }

        private void StopAudio()
        {
            if(_audioCor != null)
                ChineseCharacterUtility.RemoveCor(_audioCor);
        }

        private void StartAudio(float time = 5f)
        {
            _audioCor = ChineseCharacterUtility.StartCor(RefSObject, AudioCoroutine(time));
        }

        /// <summary>
        /// Remote input is only bound on TV, so it is only unbound there.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_isTv)
            {
                UnBindTvButton();
            }
           
        }
    }
}
