/*
 * Runs a tap-to-collect round in which notes labeled with the given word travel out of two
 * phonographs on a fixed timetable while background music loops. Each note tapped during its
 * clickable window flies to its phonograph's ear target, and the elephant controller plays an ear
 * animation. Initialize builds the elephant controller and both phonograph controllers, and
 * Inittwo must run after it to wire the phonographs to CheckGameState and start the round once the
 * intro voice ends. Spawned notes collect in musicNodeList, which the guidance, pause, resume and
 * TV-remote paths all scan. The fifteenth hit stops spawning and hands off to Finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.Audio;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using UnityEngine;
using XPI;
using static XPI.Aud;

using Log = XPI.Log;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x542c
{
    /// <summary>
    /// 说明：Interaction_0x542c_Widget
    /// </summary>
    public class Interaction_0x542c_Widget : GameTickBase
    {
        public const string AB = null;

        public GameObject Xiao_fei_xiang { get; private set; }
        public GameObject Eleskmrs0 { get; private set; }
        public GameObject Eleskmrs1 { get; private set; }
        public GameObject Eleskmrs2 { get; private set; }
        public GameObject Eleskmrs3 { get; private set; }
        public GameObject Eleskmrs4 { get; private set; }
        public GameObject Eleskmrs5 { get; private set; }
        public GameObject Eleskmrs6 { get; private set; }
        public GameObject Eleskmrs7 { get; private set; }
        public GameObject PhomusicNodes0 { get; private set; }
        public GameObject PhomusicNodes1 { get; private set; }
        public GameObject PhomusicNodes2 { get; private set; }
        public GameObject PhomusicNodes3 { get; private set; }
        public GameObject PhomusicNodes4 { get; private set; }
        public GameObject LisphonographTrans0 { get; private set; }
        public GameObject LisphonographCtrls1 { get; private set; }
        public GameObject PhomoveTrans0 { get; private set; }
        public GameObject PhomoveTrans1 { get; private set; }
        public GameObject PhomoveTrans2 { get; private set; }
        public GameObject PhomoveTrans3 { get; private set; }
        public GameObject LisphonographTrans1 { get; private set; }
        public GameObject LisphonographCtrls0 { get; private set; }
        public GameObject PhomoveTrans00 { get; private set; }
        public GameObject PhomoveTrans11 { get; private set; }
        public GameObject PhomoveTrans22 { get; private set; }
        public GameObject PhomoveTrans33 { get; private set; }
        public GameObject PlayCameraPoint { get; private set; }
        public GameObject OutCameraPoint { get; private set; }


        /// <summary>
        /// Spawn times in seconds from the start of each loop of the spawn sequence; the last entry
        /// only marks where the final interval ends.
        /// </summary>
        public float[] timeData;
        public List<MusicNodeController_038> musicNodeList;
        public ElephantController038 elephantCtrl;
        public PhonographController_038[] phonographCtrls;
        public Transform[] phonographTrans;
        /// <summary>
        /// The looping spawn sequence. PauseGame pauses it, ContinueGame resumes it, and it is
        /// killed on the fifteenth hit.
        /// </summary>
        private Tween _instanceT;
        private int _progressNum = 0;
        /// <summary>
        /// Counts consecutive picks of the same phonograph; reaching 3 forces a switch.
        /// </summary>
        private int _sameInstancePoint;
        /// <summary>
        /// Index of the phonograph chosen by the previous spawn; it starts at 0, so an opening pick
        /// of 0 already counts as a repeat.
        /// </summary>
        private int _tempRandomNum;
        public IAudioPlaybackInfo bgm;
        /// <summary>
        /// Hits so far. CheckGameState finishes the round when this reaches 15, the same step count
        /// given to the progress bar.
        /// </summary>
        private int _successNum = 0;


        private bool _isTv;
        private bool _isBeginGame;

        protected Interaction_0x542c_Widget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Paths are relative to this widget's transform, and Initialize and Inittwo use the
        /// results directly, so each path must exist in the prefab.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Xiao_fei_xiang = BaseView.FindObject("PageItems/小飞象", transform);
            Eleskmrs0 = BaseView.FindObject("PageItems/小飞象/汉字新字教学@小飞象_NOani_0/新汉字-新字教学-汉字听-小飞象", transform);
            Eleskmrs1 = BaseView.FindObject("PageItems/小飞象/汉字新字教学@小飞象_NOani_0/新汉字-新字教学-汉字听-小飞象001", transform);
            Eleskmrs2 = BaseView.FindObject("PageItems/小飞象/汉字新字教学@小飞象_NOani_0/新汉字-新字教学-汉字听-小飞象眼球", transform);
            Eleskmrs3 = BaseView.FindObject("PageItems/小飞象/汉字新字教学@小飞象_NOani_0/新汉字-新字教学-汉字听-小飞象眼球 右", transform);
            Eleskmrs4 = BaseView.FindObject("PageItems/小飞象/汉字新字教学@小飞象_NOani_0/新汉字-新字教学-汉字听-小飞象眼皮上", transform);
            Eleskmrs5 = BaseView.FindObject("PageItems/小飞象/汉字新字教学@小飞象_NOani_0/新汉字-新字教学-汉字听-小飞象眼皮上 右", transform);
            Eleskmrs6 = BaseView.FindObject("PageItems/小飞象/汉字新字教学@小飞象_NOani_0/新汉字-新字教学-汉字听-小飞象眼皮下", transform);
            Eleskmrs7 = BaseView.FindObject("PageItems/小飞象/汉字新字教学@小飞象_NOani_0/新汉字-新字教学-汉字听-小飞象眼皮下 右", transform);
            PhomusicNodes0 = BaseView.FindObject("PageItems/留声机/音符种类/音符1", transform);
            PhomusicNodes1 = BaseView.FindObject("PageItems/留声机/音符种类/音符2", transform);
            PhomusicNodes2 = BaseView.FindObject("PageItems/留声机/音符种类/音符3", transform);
            PhomusicNodes3 = BaseView.FindObject("PageItems/留声机/音符种类/音符4", transform);
            PhomusicNodes4 = BaseView.FindObject("PageItems/留声机/音符种类/音符5", transform);
            LisphonographTrans0 = BaseView.FindObject("PageItems/留声机/留声机1", transform);
            LisphonographCtrls1 = BaseView.FindObject("PageItems/留声机/留声机1/音符生成点 (1)", transform);
            PhomoveTrans0 = BaseView.FindObject("PageItems/留声机/留声机1/音符生成点 (1)/路径点", transform);
            PhomoveTrans1 = BaseView.FindObject("PageItems/留声机/留声机1/音符生成点 (1)/路径点 (1)", transform);
            PhomoveTrans2 = BaseView.FindObject("PageItems/留声机/留声机1/音符生成点 (1)/路径点 (2)", transform);
            PhomoveTrans3 = BaseView.FindObject("PageItems/留声机/留声机1/音符生成点 (1)/路径点 (3)", transform);
            LisphonographTrans1 = BaseView.FindObject("PageItems/留声机/留声机2", transform);
            LisphonographCtrls0 = BaseView.FindObject("PageItems/留声机/留声机2/音符生成点", transform);
            PhomoveTrans00 = BaseView.FindObject("PageItems/留声机/留声机2/音符生成点/路径点", transform);
            PhomoveTrans11 = BaseView.FindObject("PageItems/留声机/留声机2/音符生成点/路径点 (1)", transform);
            PhomoveTrans22 = BaseView.FindObject("PageItems/留声机/留声机2/音符生成点/路径点 (2)", transform);
            PhomoveTrans33 = BaseView.FindObject("PageItems/留声机/留声机2/音符生成点/路径点 (3)", transform);
            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform);
            OutCameraPoint = BaseView.FindObject("outCameraPoint", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();


            // Twenty-three entries give 22 spawns per loop at 1.14, 3.42, and so on up to 35.34
            // seconds; each loop lasts 36.571 seconds.
            timeData = new float[]
            {
                1.14f, 3.42f, 5.7f, 6.84f, 8.55f, 9.69f, 11.97f, 13.68f, 14.82f, 17.1f, 19.388f, 20.52f, 22.23f, 23.37f, 24.51f, 26.22f, 26.79f, 28.5f, 29.07f, 31.35f, 33.06f, 35.34f, 36.571f
            };


            // SetData hands the elephant controller a reference back to this widget.
            elephantCtrl = AddWidget<ElephantController038>(Xiao_fei_xiang.transform).SetData(this);
            // Phonograph 0 uses the spawn point under 留声机2 with flag 0, and phonograph 1 the one
            // under 留声机1 with flag 1. Each wraps the same five note template objects in its own
            // widgets; the templates are cloned at spawn time, never moved.
            phonographCtrls = new PhonographController_038[]
            {
                AddWidget<PhonographController_038>(LisphonographCtrls0.transform).SetData(
                    new Transform[] { PhomoveTrans00.transform, PhomoveTrans11.transform, PhomoveTrans22.transform, PhomoveTrans33.transform },0,
                    new MusicNodeController_038[]
                    {
                        AddWidget<MusicNodeController_038>(PhomusicNodes0.transform), AddWidget<MusicNodeController_038>(PhomusicNodes1.transform),
                        AddWidget<MusicNodeController_038>(PhomusicNodes2.transform), AddWidget<MusicNodeController_038>(PhomusicNodes3.transform),
                        AddWidget<MusicNodeController_038>(PhomusicNodes4.transform),
                    }),
                AddWidget<PhonographController_038>(LisphonographCtrls1.transform).SetData(
                    new Transform[] { PhomoveTrans0.transform, PhomoveTrans1.transform, PhomoveTrans2.transform, PhomoveTrans3.transform },1,
                    new MusicNodeController_038[]
                    {
                        AddWidget<MusicNodeController_038>(PhomusicNodes0.transform), AddWidget<MusicNodeController_038>(PhomusicNodes1.transform),
                        AddWidget<MusicNodeController_038>(PhomusicNodes2.transform), AddWidget<MusicNodeController_038>(PhomusicNodes3.transform),
                        AddWidget<MusicNodeController_038>(PhomusicNodes4.transform),
                    }),
            };
            // The spawn points, in the same order as phonographCtrls, which Finish scales to zero.
            phonographTrans = new Transform[] { LisphonographCtrls0.transform, LisphonographCtrls1.transform };
        }

        /// <summary>
        /// Must follow Initialize because it uses phonographCtrls. Replacing musicNodeList here
        /// drops notes left from an earlier round, and the delayed setup waits for exactly the
        /// length of the intro voice clip.
        /// </summary>
        public void Inittwo(System.Action finishCallBack,string word)
        {
            _isTv = ChineseCharacterUtility.IsTV();

            musicNodeList = new List<MusicNodeController_038>();
            Init(finishCallBack);
            for (int i = 0; i < phonographCtrls.Length; i++)
            {
                phonographCtrls[i].Init(CheckGameState);
            }

            ChineseCharacterUtility.Invoke(RefSObject, Voice.Play("z_0x542c.seg/audio/voice/vxzting001.ogg").Length,
                () =>
                {
                    // The camera move, UI, progress bar, spawning, guidance and TV binding all
                    // start only after the intro voice has finished.
                    AppCore.Facade.SendNotification("scenecameracmds_move_to_point", PlayCameraPoint.transform, 0.7f);
                    AppCore.UI.Show(UIs.WndNormalBarWithoutIcon);
                    // Fifteen progress steps are anchored to the elephant at the given offset;
                    // each hit in CheckGameState advances one step.
                    AppCore.Facade.SendNotification("interactionstepcmds_init_normal_progress_without_icon",
                        elephantCtrl.transform, 15, 1f, new Vector3(-0.2f, 1.5f, 0f));
                    AppCore.Facade.SendNotification("interactionstepcmds_show_normal_progress_without_icon");
                    InstanceMusic(word);
                    Guidance(true, "z_0x542c.seg/audio/voice/vxzting003.ogg");
                    if (_isTv)
                    {
                        BindTvButton();
                    }
                });
        }


        /// <summary>
        /// Builds one sequence that waits timeData[0], then alternates a spawn callback with the
        /// gap to the next time. For example, the first spawn fires at 1.14 s, and the following
        /// 3.42 − 1.14 = 2.28 s gap puts the second at 3.42 s.
        /// </summary>
        private void InstanceMusic(string word)
        {
            bgm = Bgm.Play("z_0x542c.seg/audio/bgm/bgmxz023.ogg");
            bgm.Loop = true;
            Sequence seq = DOTween.Sequence().SetLink(gameObject);
            seq.AppendInterval(timeData[0]);
            for (int i = 0; i < timeData.Length - 1; i++)
            {
                // AppendCallback returns seq itself, so sequence and seq are the same object and
                // the intervals chain onto the one sequence.
                Sequence sequence = seq.AppendCallback(() =>
                {
                    // The integer overload excludes the upper bound, so with two phonographs this
                    // yields 0 or 1.
                    int num = UnityEngine.Random.Range(0, phonographCtrls.Length);
                    if (_tempRandomNum == num)
                    {
                        _sameInstancePoint++;
                        if (_sameInstancePoint == 3)
                        {
                            // Moves to the next phonograph and wraps around; with two phonographs,
                            // a repeated 1 becomes (1 + 1) % 2 = 0.
                            num = (num + 1) % phonographCtrls.Length;
                            _tempRandomNum = num;
                        }
                    }
                    else
                    {
                        _tempRandomNum = num;
                        _sameInstancePoint = 0;
                    }

                    // Every spawned note is kept in the list, including notes already hit or
                    // finished moving, so later scans go over all of them.
                    musicNodeList.Add(phonographCtrls[num].InstanceMusic(word));
                });
                sequence.AppendInterval(timeData[i + 1] - timeData[i]);
            }

            _instanceT = seq;
            // A loop count of −1 repeats the 36.571 s cycle until the sequence is killed.
            _instanceT.SetLoops(-1);
        }


        /// <summary>
        /// Started from CheckGameState without being awaited, so it runs synchronously up to its
        /// first delay.
        /// </summary>
        async void Finish()
        {
            Log.Info("听互动结束", Color.green);
            StopGuidance();
            // Disabling every collider and shrinking the notes stops any further hit from reaching
            // CheckGameState after the fifteenth.
            for (int i = 0; i < musicNodeList.Count; i++)
            {
                musicNodeList[i].SetUnable();
            }

            // Cancellation through Token is suppressed rather than thrown, so the IsDisposed check
            // that follows is what stops the rest of the method after teardown.
            await UniTask.Delay(TimeSpan.FromSeconds(0.3f), ignoreTimeScale: false, PlayerLoopTiming.Update, Token)
                .SuppressCancellationThrow();

            if (IsDisposed)
                return;
            for (int i = 0; i < phonographTrans.Length; i++)
            {
                phonographTrans[i].DOScale(0f, 0.3f).SetEase(Ease.Linear).SetLink(phonographTrans[i].gameObject);
            }

            Bgm.Play("z_0x542c.seg/audio/bgm/bgmxz024.ogg");
            Log.Info("播放飞象bgm", Color.green);
            AppCore.UI.Close(UIs.WndNormalBarWithoutIcon);
            Log.Info("关闭UI", Color.green);
            // GameFinish is passed as the callback for the elephant's closing move.
            elephantCtrl.FinishMove(GameFinish);
            // The default background music is restored 10 seconds later, provided the widget still
            // exists.
            await UniTask.Delay(TimeSpan.FromSeconds(10), ignoreTimeScale: false, PlayerLoopTiming.Update, Token)
                .SuppressCancellationThrow();
            if (IsDisposed)
                return;
            
            AppCore.Facade.SendNotification("characterlearningcmds_play_default_bgm");
        }


        /// <summary>
        /// Handle of the running guidance poll, kept so that a new Finger call can stop the
        /// previous one first.
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _checkCor;
        /// <summary>
        /// Restarts the poll that waits for a clickable note, then pauses the round and shows a
        /// click guide at that note.
        /// </summary>
        public override void Finger()
        {
            base.Finger();
            if (_checkCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_checkCor);
            }

            _checkCor = ChineseCharacterUtility.StartCor(RefSObject, CheckNextMusicNode((position) =>
            {
                PauseGame();
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", position);
            }));
        }


        /// <summary>
        /// Scans the notes once per frame until one reports CheckState true. The position is read
        /// when the note is found, and the callback runs one frame later, after the yield.
        /// </summary>
        private IEnumerator CheckNextMusicNode(Action<Vector3> callBack)
        {
            bool isFindMusicNode = false;
            Vector3 pos = Vector3.zero;
            while (!isFindMusicNode)
            {
                for (int i = 0; i < musicNodeList.Count; i++)
                {
                    if (musicNodeList[i].CheckState())
                    {
                        isFindMusicNode = true;
                        pos = musicNodeList[i].transform.position;
                        break;
                    }
                }

                yield return null;
            }

            callBack?.Invoke(pos);
        }


        /// <summary>
        /// Pauses the music, the spawn sequence and each note's current tween, so every note's
        /// clickable window stays frozen while the guide is shown.
        /// </summary>
        private void PauseGame()
        {
            bgm.Pause();
            _instanceT.Pause();
            for (int i = 0; i < musicNodeList.Count; i++)
            {
                musicNodeList[i].StopMove();
            }
        }


        /// <summary>
        /// PlayForward resumes the paused tweens from where they stopped. CheckGameState calls this
        /// after each non-final hit, which undoes a guidance pause.
        /// </summary>
        private void ContinueGame()
        {
            bgm.UnPause();
            _instanceT.PlayForward();
            for (int i = 0; i < musicNodeList.Count; i++)
            {
                musicNodeList[i].ContinueMove();
            }
        }


        protected override void OnDispose()
        {
            base.OnDispose();
            AppCore.UI.Close(UIs.WndNormalBarWithoutIcon);
            if (_isTv)
            {
                UnBindTvButton();
            }
        }


        /// <summary>
        /// Hit handler passed through each phonograph to its notes; flag identifies the phonograph
        /// and ctrl is the note that was tapped.
        /// </summary>
        private void CheckGameState(int flag, MusicNodeController_038 ctrl)
        {
            _successNum++;
            bool isFinished = _successNum >= 15;
            if (isFinished)
            {
                // The null-conditional covers a hit arriving before InstanceMusic has assigned the
                // sequence.
                _instanceT?.Kill();
                if (_isTv)
                {
                    UnBindTvButton();
                }

                Finish();
            }

            // The progress step and pronunciation run for every hit, including the fifteenth.
            AppCore.Facade.SendNotification("interactionstepcmds_upgrade_normal_progress_without_icon");
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            StopGuidance();
            // Music, spawning and guidance resume only while the round continues; after the
            // fifteenth hit Finish owns the ending.
            if (isFinished == false)
            {
                ContinueGame();
                Guidance(false, null);
            }

            // Flag 0 selects the first animation name; any other flag selects the second.
            string animName = flag == 0 ? "小飞象_汉字听_竖左耳" : "小飞象_汉字听_竖右耳";
            elephantCtrl.PlayAnimState(animName);
            // Sends the tapped note to its own phonograph's ear target, where it is deactivated.
            ctrl.MoveToEar();
        }


        #region TV点击事件绑定

        private void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnEnterButtonPress);
        }

        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnEnterButtonPress);
        }

        /// <summary>
        /// Treats the remote's OK button as a tap on the first clickable note in spawn order, so
        /// one press triggers at most one note.
        /// </summary>
        private void OnEnterButtonPress(object o)
        {
            // Presses are ignored unless the remote is on its default mapping.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
                return;
            if ((RemoteControlButton)o == RemoteControlButton.OK)
            {
                for (int i = 0; i < musicNodeList.Count; i++)
                {
                    if (musicNodeList[i].CheckState())
                    {
                        musicNodeList[i].OnPointerDown();
                        return;
                    }
                }
            }
        }

        #endregion
    }
}
