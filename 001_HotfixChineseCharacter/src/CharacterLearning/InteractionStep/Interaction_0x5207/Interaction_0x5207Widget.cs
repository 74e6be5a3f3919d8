/*
 * Runs the 0x5207 cutting game in rounds, stopping once five rounds are counted. Init creates the
 * fruit, conveyer, monster and cook controllers and plays the opening voice. When that voice ends,
 * Init shows a five-step progress bar and calls GameStream. FruitEnterMid and FruitExitMid set
 * _isInMid and the cook's cut state. A successful cut calls ContinueMove, whose arrival callback
 * pauses the belt and feeds the monster. The monster's callback, CheckGameState, either starts
 * another round or runs the ending.
 */
using System;
using System.Collections;
using static Hotfix.AppCore;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using UnityEngine.Assertions;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5207
{
    public class Interaction_0x5207Widget : InteractionBaseWidget
    {
        public ConveyerController_027 conveyerCtrl;
        public HungryMonsterController_041 monsterCtrl;
        public FruitController_041 fruitCtrl;
        public CookController_041 cookCtrl;
        private AudioHintManagerWidget _audioHintManagerWidget;

        /// <summary>
        /// Rounds completed so far. 0 marks the first round, which gets paused guidance, and
        /// reaching 5 ends the game.
        /// </summary>
        private int _progressNum;
        private bool _isInMid;
        private bool _isPause;
        private bool _isTv;
        public GameObject CharacterEffect { get; private set; }
        private CoroutineID _waitFinger;
        private string _character;
        public const string AB = "z_0x5207.seg/prefab/interaction_0x5207.prefab";
        public Transform PlayCameraPoint { get; private set; }

        protected Interaction_0x5207Widget(Transform transform) : base(transform)
        {
        }

        private Transform _gameTick;
        private Transform _conveyer;
        private Transform _hungryMonster;
        private Transform _fruits;
        private Transform _cook;
        private GameObject[] _fruitGo;
        private Transform _overTrans;

        protected override void InitFinder()
        {
            base.InitFinder();
            _gameTick = BaseView.FindObject("切_小游戏", transform).transform;
            _conveyer = BaseView.FindObject("PageItems/新字教学-第41课场景-汉字切-传送带", transform).transform;
            _hungryMonster = BaseView.FindObject("怪物", _gameTick).transform;
            _fruits = BaseView.FindObject("水果", _gameTick).transform;
            _cook = BaseView.FindObject("厨师", _gameTick).transform;
            CharacterEffect = BaseView.FindObject("字特效", transform);
            // The array has four slots and is filled from the children of _fruits in sibling
            // order.
            _fruitGo = new GameObject[4];
            for (var i = 0; i < _fruits.childCount; i++)
            {
                _fruitGo[i] = _fruits.GetChild(i).gameObject;
            }

            _overTrans = BaseView.FindObject("结束位置", _gameTick).transform;
            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform).transform;
        }

        protected override void Initialize()
        {
            base.Initialize();
            //产生实时相机投影
            this.AddWidget<CameraShadowWidget>(BaseView
                .FindObject("切_小游戏/[实时相机投影]", transform).transform);
        }

        public void SetCharacter(string character)
        {
            _character = character;
        }

        public override void Init(Action finishCallBack)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            base.Init(finishCallBack);
            _audioHintManagerWidget = this.AddWidget<AudioHintManagerWidget>(transform);
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, PlayCameraPoint);
            // Runs before the controllers are created and reads _character, so SetCharacter must
            // be called before Init.
            LoadCharacterEffect(_character);
            fruitCtrl = this.AddWidget<FruitController_041>(_fruits);
            fruitCtrl.PreInit(_fruitGo, _overTrans);
            conveyerCtrl = this.AddWidget<ConveyerController_027>(_conveyer);
            conveyerCtrl.PreInit(_gameTick);
            conveyerCtrl.Init();
            AppCore.UI.Show(UIs.WndHorizontalFillBar);
            monsterCtrl = this.AddWidget<HungryMonsterController_041>(_hungryMonster);
            monsterCtrl.PreInit();
            monsterCtrl.Init();
            cookCtrl = this.AddWidget<CookController_041>(_cook);
            // With isA true, guidance stops, the character effect is switched off and on to replay
            // it, and the pronunciation plays. The fruit is then halved and sent on by
            // ContinueMove. With isA false, only the guidance stops.
            cookCtrl.Init((isA) =>
            {
                if (isA)
                {
                    _isInMid = false;
                    cookCtrl.SetCutState(false);
                    StopGuidance();
                    CharacterEffect.SetActive(false);
                    CharacterEffect.SetActive(true);
                    AppCore.Facade.SendNotification(CharacterLearningCmds.PLAY_CHARACTER_PROUNUNCIATION);
                    fruitCtrl.CutHalf();
                    ContinueMove();
                }
                else
                {
                    StopGuidance();
                }
            });
            cookCtrl.PlayTalk();
            // The delay is the length of the opening voice clip started in this same statement, so
            // the progress bar, belt and first round begin when that clip ends.
            ChineseCharacterUtility.Invoke(this.RefSObject, () =>
                {
                    //进度条进度显示(显示在怪物头顶)
                    AppCore.Facade.SendNotification(InteractionStepCmds.INIT_PROGRESS_BAR,
                        monsterCtrl.transform.position + new Vector3(0, 2f, 0),
                        5);
                    AppCore.Facade.SendNotification(InteractionStepCmds.SHOW_PROGRESS_BAR);
                    cookCtrl.PlayIdle();
                    conveyerCtrl.BeginMoveConveyerBelt();
                    GameStream();
                },
                Audio.Voice.Play("z_0x5207.seg/audio/voice/vxzqie001.ogg").Length);
        }

        private void ContinueMove()
        {
            // The belt is resumed only if an earlier step paused it, and the flag is cleared at
            // the same time.
            if (_isPause)
            {
                _isPause = false;
                conveyerCtrl.ContinueMoveConveyerBelt();
            }

            // When the fruit arrives, the progress bar advances, the belt pauses and the fruit is
            // hidden. The monster is then fed, and CheckGameState runs from the monster's
            // callback.
            fruitCtrl.MoveFruitToEat(() =>
            {
                //切换进度
                AppCore.Facade.SendNotification(InteractionStepCmds.UPPRECENT_PROGRESS_BAR);
                //暂停
                _isPause = true;
                conveyerCtrl.PauseMoveConveyerBelt();
                fruitCtrl.DisFruit();
                monsterCtrl.HungryEat(fruitCtrl.ChangeName(false), CheckGameState);
            });
        }

        private async void LoadCharacterEffect(string character)
        {
            AppCore.Facade.SendNotification(SceneCameraCmds.ENABLE_PROP_CAMERA);
            // The container stays active while the prefab loads and is hidden once the effect is
            // set up. The cook callback's off-then-on toggle therefore restarts it later.
            CharacterEffect.SetActive(true);
            string abPath = $"_segment#interaction/prefab/charactereffect.prefab";
            var obj = await AppCore.Res.LoadAsync<GameObject>(abPath, Token);
            // Nothing is instantiated if the load returned null or this widget was disposed during
            // the await.
            if (null != obj && !IsDisposed)
            {
                var go = GameObject.Instantiate(obj.Result, CharacterEffect.transform);
                var widget = AddWidget<CharacterEffectWidget>(go.transform);
                widget.GetCharacterEffect(character, CharacterEffectType.叠字);
                widget.SetFaceColor(ColorType.红色);
                widget.SetOutLineColor(Color.white);
                CharacterEffect.SetActive(false);
            }
        }

        private void GameStream()
        {
            _isPause = false;
            conveyerCtrl.ContinueMoveConveyerBelt();
            // The first callback resets the fruits and calls GameStream again. The other two run
            // when a fruit enters or leaves the cuttable zone.
            fruitCtrl.Init(() =>
            {
                fruitCtrl.ResetFruit();
                GameStream();
            }, FruitEnterMid, FruitExitMid);
        }

        private void FruitEnterMid()
        {
            // In the first round the belt and fruit stop at the zone and the finger guidance
            // starts at once. Later rounds only start the timed hint, and its callback shows the
            // finger.
            if (_progressNum == 0)
            {
                _isPause = true;
                conveyerCtrl.PauseMoveConveyerBelt();
                fruitCtrl.PauseMove();
                fruitCtrl.ChangeName(true);
                StopGuidance();
                Guidance(true);
            }
            else
            {
                Guidance(false);
            }

            _isInMid = true;
            cookCtrl.SetCutState(true);
        }

        private void FruitExitMid()
        {
            _isInMid = false;
            cookCtrl.SetCutState(false);
        }

        private void Finger()
        {
            if (null != _waitFinger)
            {
                // The previous coroutine is removed first, so only one WaitFinger runs when hints
                // repeat.
                ChineseCharacterUtility.RemoveCor(_waitFinger);
            }

            _waitFinger = ChineseCharacterUtility.StartCor(this.RefSObject, WaitFinger());
        }

        private IEnumerator WaitFinger()
        {
            var isShowFingerNow = true;
            // Checks once per frame until a fruit is in the cuttable zone, then pauses the fruit
            // and belt there and shows the finger.
            while (isShowFingerNow)
            {
                isShowFingerNow = !_isInMid;
                yield return ILRuntime.Redstone.Coro.Wait(Time.deltaTime);
            }

            fruitCtrl.PauseMove();
            conveyerCtrl.PauseMoveConveyerBelt();
            _isPause = true;
            _audioHintManagerWidget.HintOnce("z_0x5207.seg/audio/voice/vxzqie002.ogg");
            if (_isTv)
            {
                // The guide is placed relative to the cook. On TV, (1, 0.2, 0) is subtracted,
                // moving it -1 on x and -0.2 on y; otherwise (-0.3, 1, 0) is subtracted, moving it
                // +0.3 on x and -1 on y.
                AppCore.Facade.SendNotification(GuideCmds.SHOW_CLICK_GUIDE,
                    cookCtrl.transform.position - new Vector3(1f, 0.2f, 0));
            }
            else
            {
                AppCore.Facade.SendNotification(GuideCmds.SHOW_CLICK_GUIDE,
                    cookCtrl.transform.position - new Vector3(-0.3f, 1f, 0));
            }
        }

        private void CheckGameState()
        {
            _progressNum++;
            // For example, the fifth eaten fruit takes _progressNum from 4 to 5 and starts the
            // ending; any lower count starts another round.
            if (_progressNum == 5)
            {
                cookCtrl.SetFinish();
                cookCtrl.PlayTalk();
                // Waits for the closing voice clip to end. Then it stops the belt, hides the cook
                // and progress bar, returns the camera and shows the finish effect.
                // _finishCallBack is called 0.5 s after that.
                ChineseCharacterUtility.Invoke(this.RefSObject, () =>
                    {
                        cookCtrl.PlayIdle();
                        conveyerCtrl.PauseMoveConveyerBelt();
                        cookCtrl.SetDis();
                        AppCore.Facade.SendNotification(InteractionStepCmds.HIDE_PROGRESS_BAR);
                        AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_ORI_POINT);
                        AppCore.Facade.SendNotification(CharacterLearningCmds.SHOW_FINISH_EFFECT);
                        ChineseCharacterUtility.Invoke(this.RefSObject, () => { _finishCallBack?.Invoke(); }, 0.5f);
                    },
                    Audio.Voice.Play("z_0x5207.seg/audio/voice/vxzqie003.ogg").Length);
            }
            else
            {
                GameStream();
            }
        }

        private void Guidance(bool isHintOnce)
        {
            if (isHintOnce)
            {
                Finger();
                _audioHintManagerWidget.HintOnce("z_0x5207.seg/audio/voice/vxzqie002.ogg");
                _audioHintManagerWidget.StartHint();
                _audioHintManagerWidget.SetHintCallback(Finger);
            }
            else
            {
                _audioHintManagerWidget.StartHint();
                _audioHintManagerWidget.SetHintCallback(Finger);
            }
        }

        private void StopGuidance()
        {
            AppCore.Facade.SendNotification(GuideCmds.HIDE_GUIDE);
            _audioHintManagerWidget.StopHint(false);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Turns off what Init and LoadCharacterEffect switched on: the prop camera, the
            // horizontal fill bar window and the progress bar.
            AppCore.Facade.SendNotification(SceneCameraCmds.DISABLE_PROP_CAMERA);
            AppCore.UI.Close(UIs.WndHorizontalFillBar);
            AppCore.Facade.SendNotification(InteractionStepCmds.HIDE_PROGRESS_BAR);
        }
    }
}
