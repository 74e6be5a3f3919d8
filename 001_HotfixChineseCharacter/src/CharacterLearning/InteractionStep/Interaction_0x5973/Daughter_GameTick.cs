/*
 * Runs the rhythm mini-game. InitDaughter wires up the dancer and the stage lights. Init then
 * builds the beat grid, plays the intro voice, and when the voice ends starts the BGM, the
 * progress bar and the looping sequence from Begin, which sends a begin notification at each time
 * in data. A hit arrives in CheckTimePoint, which works out the flight time to the next beat and
 * ends the game after ten hits. A failed check arrives in CheckResult, which pauses the music, the
 * sequence and the clock until the next hit. realtime advances only while _isBegin is set, so
 * LoopTime tracks the sequence position.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5973
{
    public class Daughter_GameTick : GameTickBase
    {
        //超级大发光
        public GameObject BoomEffect
        {
            get;
            private set;
        }

        //节拍点
        [Header("节拍时间点第一个点")] public float timeData_First = 0.15f;
        /// <summary>
        /// The loop in Init compares an int with this float, so 56 gives 56 beats: 0.15, 0.75, and
        /// so on up to 0.15 + 55 × 0.6 = 33.15, all inside the 34.8 s loop.
        /// </summary>
        [Header("节拍个数")] public float timeDataNum = 56;
        /// <summary>
        /// InitData overwrites this. Its last entry, 34.8, only sets the loop length: Begin gives
        /// it an empty callback, and LoopTime uses it as the modulus.
        /// </summary>
        [Header("生成泡泡时间点")] public float[] data;
        private List<float> _timeData;
        private int _stageShowNum;
        public GameObject[] stageShowEffects;
        /// <summary>
        /// Seconds of play, counted by Update only while _isBegin is true. LoopTime reduces it to
        /// the position within one loop.
        /// </summary>
        public float realtime; //游戏世界时间
        public DaughterController_035 daughterCtrl;
        private Tween _instanceT;
        private string _guidanceVoice;
        private bool _isFinish;
        private bool _isBegin;
        private ILRSCoroutine.CoroutineID _waitNextMusicNodeCor;
        /// <summary>
        /// The count of consecutive misses. A hit (CheckTimePoint) or a successful check
        /// (CheckResult) resets it.
        /// </summary>
        private int _missNum;
        private ITimeHandler _invoke;
        private ITimeHandler _invoke1;
        private ITimeHandler _invoke2;
        /// <summary>
        /// The count of hits. The tenth one starts Finish.
        /// </summary>
        private int _hitNum;

        protected override void Initialize()
        {
            base.Initialize();
            InitData();
        }
        
        void InitData()
        {
            // Any inspector value is replaced, so the spawn times are fixed in code. The list is
            // ascending, which NoShowFinger's scan depends on.
            data = new[] { 1.8f, 3.6f, 4.8f, 6.0f, 7.2f, 8.4f, 9.6f, 10.2f, 10.8f, 12.0f, 12.6f, 13.2f, 14.4f, 15.6f
                , 16.8f, 17.4f, 18.0f, 19.2f, 20.4f, 21.6f, 22.8f, 25.2f, 27.6f, 28.8f, 30.0f, 31.2f, 31.8f, 32.4f, 34.8f };
        }

        //进入游戏
        public void InitDaughter(Interaction_0x5973_Widget widget)
        {
            // This must run before Init, because Init's delayed callback calls daughterCtrl.Init.
            daughterCtrl = AddWidget<DaughterController_035>(widget.PageItems.transform.Find("女"));
            AppCore.UI.Show(UIs.WndNotes5973,widget.transform);
            //台子发光特效
            stageShowEffects = new GameObject[3];
            var stageEffectParent = widget.PageItems.transform.Find("新汉字-新字教学-第25课场景-汉字女-舞台02");
            // The stage object needs at least three children. Their order is the order in which
            // MoveToGirlCallback lights them.
            for (int i = 0; i < 3; i++)
            {
                stageShowEffects[i] = stageEffectParent.GetChild(i).gameObject;
            }
        }
        
        //进入小游戏
        public override void Init(System.Action finishCallBack, string character)
        {
            base.Init(finishCallBack, character);
            float time = timeData_First;
            _timeData = new List<float> { time };
            
            // Beats are spaced 0.6 s apart from timeData_First. The list is rebuilt on every Init.
            for (int i = 1; i < timeDataNum; i++)
            {
                time +=0.6f;
                _timeData.Add(time);
            }
            // The delay is the intro clip's length, so the game starts when the voice ends.
            _invoke = ChineseCharacterUtility.Invoke(RefSObject,Audio.Voice.Play("z_0x5973.seg/audio/voice/vxznv001.ogg").Length, () =>
            {
                ChangeBGM("z_0x5973.seg/audio/bgm/bgmxz015.ogg");
                AppCore.UI.Show(UIs.WndNormalBar);
                // A reused interaction gets the character as text on the bar; otherwise the bar
                // gets the icon texture.
                if (AppCore.Facade.GetProxy<InteractionStepProxy>(InteractionStepProxy.NAME).CheckIsReuseInteraction(character))
                {
                    AppCore.Facade.SendNotification(InteractionStepCmds.INIT_PROGRESS_BAR,new Vector3(-717f, 54f, 0f),null,10,false,0.8f);
                    AppCore.Facade.SendNotification(InteractionStepCmds.INIT_PROGRESS_BAR_TEXT,character);
                }
                else
                {
                    AppCore.Facade.SendNotification(InteractionStepCmds.INIT_PROGRESS_BAR,new Vector3(-717f, 54f, 0f),"z_0x5973.seg/texture/icon.png",10,false,0.8f);
                }
                AppCore.Facade.SendNotification(InteractionStepCmds.SHOW_PROGRESS_BAR);
                AppCore.Facade.SendNotification(InteractionStepCmds.INIT_PROGRESS_BAR_REACTION_EFFECT,ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
                AppCore.Facade.SendNotification(SceneCameraCmds.ENABLE_UP_UI_CAMERA);
                ChineseCharacterUtility.Invoke(RefSObject,0.5f, () =>
                {
                    AppCore.Facade.SendNotification("interaction_0x5973cmds_set_character_target_pos");
                });
                daughterCtrl.Init();
                // The Update clock starts in the same callback that builds the sequence in Begin,
                // so realtime and the sequence begin together.
                _isBegin = true;
                Begin(character);
            });
            // Update runs per frame through this hook, which is what drives realtime.
            GameObjectExtensions.HandleUpdateEvent(gameObject,Update);
        }

        //Miss回调
        public void MissCallBack()
        {
            if(_isFinish)return;
            _missNum++;
            // The check is for equality, so the notification is sent once per streak, at exactly
            // the fifth miss.
            if(_missNum == 5)
            {
                AppCore.Facade.SendNotification("interaction_0x5973cmds_goto_show_finger");
            }
        }

        //5次不出小手直接将小手显示
        public void NoShowFinger()
        {
            // Schedules a check 0.3 s after the next spawn time still ahead in the current loop;
            // the loop end data[^1] is always ahead. It writes _invoke over any earlier handle.
            for (var i = 0; i < data.Length; i++)
            {
                var time = data[i] - LoopTime();
                if (time <= 0) continue;
                _invoke = ChineseCharacterUtility.Invoke(RefSObject,time + 0.3f, Finger);
                break;
            }
        }
        
        //第一次倒计时
        private void Begin(string character)
        {
            var sequence = DOTween.Sequence().SetLink(gameObject);
            // This callback belongs to the looping sequence, so it runs in every loop. At 1.8 +
            // 0.4 = 2.2 s into each loop, Finger runs a check with the guidance voice set.
            sequence.InsertCallback(data[0], () =>
            {
                _invoke1 = ChineseCharacterUtility.Invoke(RefSObject,0.4f, () =>
                {
                    _guidanceVoice = "z_0x5973.seg/audio/voice/vxznv002.ogg";
                    Finger();
                });
            });
            // The last entry is left out here, so the loop end itself sends no begin notification.
            for (int i = 0; i < data.Length - 1; i++)
            {
                sequence.InsertCallback(data[i], () =>
                {
                    AppCore.Facade.SendNotification("interaction_0x5973cmds_begin",character);
                });
            }
            // The empty callback at 34.8 stretches the sequence, so each loop lasts exactly as
            // long as LoopTime's modulus.
            sequence.InsertCallback(data[data.Length - 1], () => { });
            _instanceT = sequence;
            _instanceT.SetLoops(-1);
            // Keeping the tween in _tweenList lets GameFinish and OnDisable kill it.
            _tweenList.Add(_instanceT);
        }

        IEnumerator Finish()
        {
            // Killing the sequence stops further begin notifications. _isFinish then turns
            // MissCallBack and Finger into no-ops.
            _instanceT?.Kill();
            AppCore.Facade.SendNotification("interaction_0x5973cmds_set_notes_disppear");
            _isFinish = true;
            yield return Coro.Wait(1.2f);
            AppCore.Facade.SendNotification(InteractionStepCmds.HIDE_PROGRESS_BAR);
            _audioHintManager.StopHint(false);
            AppCore.Facade.SendNotification(GuideCmds.HIDE_GUIDE);
            AppCore.Facade.SendNotification(SceneCameraCmds.DISABLE_UP_UI_CAMERA);
            ChangeBGM("");
            daughterCtrl.Finish();
            // The wait covers the closing voice clip plus 2.2 s before the dancer shrinks.
            yield return Coro.Wait(Audio.Voice.Play("z_0x5973.seg/audio/voice/vxznv003.ogg").Length +2.2f);
            daughterCtrl.Hide();
            // GameFinish kills the listed tweens and runs the finish callback passed to Init.
            GameFinish();
        }

        public void CheckTimePoint(int musicNodeNum)
        {
            // A hit clears the miss streak and undoes any pause from CheckResult by resuming the
            // clock, the BGM and the sequence.
            _missNum = 0;
            _isBegin = true;
            Audio.Bgm.GetInfo("z_0x5973.seg/audio/bgm/bgmxz015.ogg")?.UnPause();
            _audioHintManager.StopHint(false);
            AppCore.Facade.SendNotification(GuideCmds.HIDE_GUIDE);
            AppCore.Facade.SendNotification("interaction_0x5973cmds_continue_wait_t");
            _instanceT.PlayForward();
            float nextTime = -1;
            // Finds the first beat more than 0.3 s ahead as the flight time. If none is left,
            // nextTime is that of the first beat of the next loop.
            for (int i = 0; i < _timeData.Count; i++)
            {
                nextTime = _timeData[i] - LoopTime();
                if (nextTime > 0.3f)
                {
                    break;
                }
            }
            // Example of the normal case: LoopTime 10.0 finds 10.35, so nextTime is 0.35. Example
            // of the fallback: LoopTime 33.0 finds only 33.15, which is 0.15 ahead, so nextTime =
            // 0.15 + 34.8 − 33.0 = 1.95.
            if (nextTime <= 0.3f)
            {
                nextTime = _timeData[0] + data[data.Length - 1] - LoopTime();
            }
            AppCore.Facade.SendNotification("interaction_0x5973cmds_move_to_girl",musicNodeNum,nextTime);
            _hitNum++;
            // The check is for equality, so Finish starts only once; later hits just raise the
            // count.
            if (_hitNum == 10)
            {
                ChineseCharacterUtility.StartCor(RefSObject,Finish());
            }
        }

        public void MoveToGirlCallback()
        {
            // Lights and sound follow only when the dancer accepted the Pose. Hits within 1.5 s of
            // the last accepted pose leave the stage unchanged.
            daughterCtrl.PlayAnimState("Pose",(isGoOn) =>
            {
                if (!isGoOn) return;
                if (stageShowEffects != null && stageShowEffects.Length > 0)
                {
                    if (_stageShowNum == 1)
                    {
                        Audio.Sound.Play("z_0x5973.seg/audio/sound/sfxcgxznv12803.ogg");
                    }
                    else
                    {
                        Audio.Sound.Play("z_0x5973.seg/audio/sound/sfxcgxznv12802.ogg");
                    }
                    App.Main.EffectManager.PlayHolders("台子效果", stageShowEffects[_stageShowNum]);
                    // The lights cycle 0, 1, 2, 0, and so on. Light 1 plays the alternate sound.
                    _stageShowNum = (_stageShowNum + 1) % 3;
                }
            });
        }

        public void Finger()
        {
            // After Finish, no more checks are sent.
            if(_isFinish) return;
            AppCore.Facade.SendNotification("interaction_0x5973cmds_check");
        }

        //质检回调
        public void CheckResult(bool isData, Vector3 pos)
        {
            if (isData)
            {
                // A successful check ends the miss streak, just as a hit does.
                _missNum = 0;
            }
            else
            {
                Audio.Voice.Play(_guidanceVoice);
                _audioHintManager.StartHint(_guidanceVoice);
                base.Finger();
                Audio.Bgm.GetInfo("z_0x5973.seg/audio/bgm/bgmxz015.ogg")?.Pause(false);
                // Pausing the sequence and clearing _isBegin together keep realtime in step with
                // the sequence until CheckTimePoint resumes both.
                _instanceT.Pause();
                _isBegin = false;
                AppCore.Facade.SendNotification(GuideCmds.SHOW_CLICK_GUIDE, pos, true);
            }
        }

        private float LoopTime()
        {
            // Example: realtime 40.0 gives 40.0 % 34.8 = 5.2 s into the current loop.
            return realtime % data[data.Length - 1];
        }

        private void Update()
        {
            if (_isBegin)
            {
                realtime += Time.deltaTime;
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Pending delayed calls are cancelled so none runs after disposal. The bar window
            // opened in Init is closed afterwards.
            if (_invoke != null)
            {
                ChineseCharacterUtility.CancelInvoke(_invoke);
            }
            if (_invoke1 != null)
            {
                ChineseCharacterUtility.CancelInvoke(_invoke1);
            }
            if(_invoke2 != null)
            {
                ChineseCharacterUtility.CancelInvoke(_invoke2);
            }
            AppCore.UI.Close(UIs.WndNormalBar);
        }

        protected Daughter_GameTick(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
        
        public void FindOutside(Transform outParent)
        {
        }
    }
}
