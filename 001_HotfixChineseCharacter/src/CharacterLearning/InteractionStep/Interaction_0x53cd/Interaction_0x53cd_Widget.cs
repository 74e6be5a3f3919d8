/*
 * Runs a conveyor belt card game with a dragon. InitTwo builds the widgets through InitializeWord,
 * runs the base Init, and starts a looping sequence that clones the template card into the pool.
 * After firstMoveTime the game pauses for a voice line, and then clicks are opened. A click, tap
 * or TV Enter pauses play, asks dragonCtrl.CheckState for a state and card, fires, and sends a hit
 * card to the basket before play resumes. Hits count toward Data.targetNum; reaching it stops
 * spawning, waits for every card's Box to be disabled, and plays the ending before GameFinish.
 * WaitCor pauses play with a hint when the dragon state reaches 1.
 */
using App.Main;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53cc;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53cd
{
    public class Interaction_0x53cd_Widget : GameTickBase
    {
        public GameObject ConveryerCtrl { get; private set; }

        public GameObject RedEffect { get; private set; }
        public GameObject GreenEffect { get; private set; }
        public GameObject BasketControll { get; private set; }

        public GameObject PlayCameraPoint { get; private set; }
        public GameObject CardPool { get; private set; }
        public GameObject CardCtrl { get; private set; }
        public GameObject DragonCtrl { get; private set; }
        public GameObject Chuan_song_dai { get; private set; }
        public GameObject DisEffect { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        public GameObject CreatCharacterTexture { get; private set; }
        public CreatCharacterTextureWidget CreatCharacterTexture_Widget { get; private set; }


        /// <summary>
        /// Per-round values indexed by _progressNum, which this class leaves at 0, so only the
        /// first entry is read.
        /// </summary>
        public float[] animSpeeds;
        public float[] conveyerMoveTimes;
        public float targetX = -2;
        public float firstMoveTime = 4.65f;
        /// <summary>
        /// Holds a single entry, so datas[_progressNum] only works while _progressNum is 0.
        /// </summary>
        public Data[] datas;
        public ConveyerController_027 conveyerCtrl;
        public CardController039 cardCtrl;
        public DragonController039 dragonCtrl;
        /// <summary>
        /// Every spawned card, in spawn order. Pause and resume go over all of them, and
        /// WaitGameFinish checks all of them.
        /// </summary>
        public List<CardController039> _cardList;
        /// <summary>
        /// The looping spawn sequence. PauseGame and ContinueGame pause and resume it, and it is
        /// killed when the hit target is reached.
        /// </summary>
        private DG.Tweening.Tween _instanceT;
        private int _hitNum;
        private int _progressNum;
        private Data _data;
        /// <summary>
        /// Each new card gets the value reported by the card before it, and then replaces it
        /// through its callback.
        /// </summary>
        private int _tempRandom;
        private int _repeatNum;
        private CardController039 _tempCardCtrl;
        private bool _isFinish;
        private bool _canClick;
        /// <summary>
        /// At most one WaitCor is kept: any existing one is removed before a new one is started.
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _waitCor;
        private ILRuntime.Redstone.ITimeHandler _canClickWaitCor;
        public BasketController_039 basketCtrl;
        /// <summary>
        /// Passed to dragonCtrl.Update every frame. It is true from a click until play resumes
        /// 1.333 s later.
        /// </summary>
        private bool _isTv;
        private bool _isStop;
        public const string AB = null;
        /// <summary>
        /// Sets the round tables, creates the controllers on the objects found in InitFinder, and
        /// builds the character effect. It also subscribes Update to the object's update event and
        /// binds the TV Enter button only on TV.
        /// </summary>
        protected void InitializeWord(string word)
        {

            Initialize();
            animSpeeds = new float[3] { 0.45f, 0.6f, 0.45f };
            conveyerMoveTimes = new float[3] { 2.75f, 2f, 2.5f };

            datas = new Data[1] { new Data() { intervalTime = 2f, moveTime = 5.5f, percent = 0f, targetNum = 4 } };
            basketCtrl = AddWidget<BasketController_039>(BasketControll.transform);
            conveyerCtrl = AddWidget<ConveyerController_027>(ConveryerCtrl.transform).SetData(this);
            cardCtrl = AddWidget<CardController039>(CardCtrl.transform).SetData(basketCtrl, this, word);
            dragonCtrl = AddWidget<DragonController039>(DragonCtrl.transform).SetData(this);
            LoadCharacter(word, CharacterEffect.transform);
            gameObject.HandleUpdateEvent(Update);
            _isTv = ChineseCharacterUtility.IsTV();
            if (_isTv)
                BindTvButton();

        }
        /// <summary>
        /// Loads synchronously. The parent is active only while the effect is built and coloured,
        /// and it is left inactive until a hit shows it.
        /// </summary>
        private void LoadCharacter(string name, Transform parent)
        {
            parent.gameObject.SetActive(true);
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            IRes<GameObject> prefab = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab", ReleasePolicy.Tutorial);
            GameObject obj = UnityEngine.Object.Instantiate(prefab.Result, parent);
            CharacterEffectWidget characterEffectWidget = AddWidget<CharacterEffectWidget>(obj.transform);
            characterEffectWidget.GetCharacterEffect(name, CharacterEffectType.叠字);
            Color faceColor = Color.white;
            Color oulineColor = Color.white;
            ColorUtility.TryParseHtmlString("#FB8E39", out faceColor);
            ColorUtility.TryParseHtmlString("#FFFFFF", out oulineColor);
            characterEffectWidget.SetFaceColor(faceColor);
            characterEffectWidget.SetOutLineColor(oulineColor);
            parent.gameObject.SetActive(false);
        }


        /// <summary>
        /// InitializeWord must come before Init, and Init before InstanceCard, because InstanceCard
        /// adds its sequence to the _tweenList that Init creates.
        /// </summary>
        public void InitTwo(Action finishCallBack, string word)
        {
            InitializeWord(word);
            Init(finishCallBack);
            _cardList = new List<CardController039>();
            dragonCtrl.Init();
            // _data must be set before InstanceCard, because the sequence reads _data.intervalTime
            // when it is built and _data again on every spawn.
            _data = datas[_progressNum];
            conveyerCtrl.Init();
            conveyerCtrl.ChangeConveyerSpeed(conveyerMoveTimes[_progressNum]);
            cardCtrl.animSpeed = animSpeeds[_progressNum];
            InstanceCard(word);
            dragonCtrl.PlayTalk();
            // Two timers run in parallel: the intro voice followed by idle, and the firstMoveTime
            // timer (4.65 s).
            ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x53cd.seg/audio/voice/vxzfan004.ogg", false).Length, delegate
            {
                dragonCtrl.PlayIdle();
            });
            ChineseCharacterUtility.Invoke(RefSObject, firstMoveTime, delegate
            {
                dragonCtrl.PlayTalk();
                ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x53cd.seg/audio/voice/vxzfan001.ogg", false).Length, delegate
                {
                    dragonCtrl.PlayIdle();
                    if (_waitCor != null)
                    {
                        ChineseCharacterUtility.RemoveCor(_waitCor);
                    }
                    _waitCor = ChineseCharacterUtility.StartCor(RefSObject, WaitCor());
                    _canClick = true;
                });
                // Pauses as soon as firstMoveTime expires. Clicks and WaitCor only start once the
                // following voice has ended.
                PauseGame();
            });

        }

        private void InstanceCard(string word)
        {
            // SetLink ties the sequence to this GameObject in DOTween. The callback runs before
            // the interval, so the first card spawns at once and then one spawns every
            // intervalTime (2 s) with no end.
            Sequence sequence = DOTween.Sequence().SetLink(gameObject);
            Sequence s = sequence.AppendCallback(delegate
            {
                GameObject obj = UnityEngine.Object.Instantiate(cardCtrl.gameObject, CardPool.transform);
                CardController039 newCardCtrl = AddWidget<CardController039>(obj.transform).SetData(basketCtrl, this, word);
                // The card's index is _cardList.Count taken before the Add, so indices run 0, 1, 2
                // in spawn order.
                newCardCtrl.Init(_cardList.Count, _tempRandom, delegate (int randomNum)
                {
                    _tempRandom = randomNum;
                });
                newCardCtrl.MoveToGap(_data, 0);
                _cardList.Add(newCardCtrl);
            }).AppendInterval(_data.intervalTime).SetLoops(-1);
            _instanceT = s;
            _tweenList.Add(_instanceT);
        }

        public override void Finger()
        {
            base.Finger();
            AppCore.Facade.SendNotification("guidecmds_show_click_guide", dragonCtrl.transform.position + new Vector3(0, -2, 0));
        }


        /// <summary>
        /// With isRightNow false, which is used after a click, it waits 5 s first. It then polls
        /// every frame until CheckState reports 1, and then pauses and starts a once-hint with the
        /// finger.
        /// </summary>
        private IEnumerator WaitCor(bool isRightNow = true)
        {
            if (!isRightNow)
                yield return ILRuntime.Redstone.Coro.Wait(5); //5s后再执行

            while (dragonCtrl.CheckState(false).Item1 != 1)
            {
                yield return new WaitForEndOfFrame();
            }
            PauseGame();
            StopGuidance();
            Guidance(true, "z_0x53cd.seg/audio/voice/vxzfan003.ogg");

        }

        /// <summary>
        /// Polls once per frame until no card in _cardList has its Box enabled. An empty list
        /// finishes after one frame.
        /// </summary>
        private IEnumerator WaitGameFinish(Action callBack)
        {
            bool finish = false;
            while (!finish)
            {
                finish = true;
                for (int i = 0; i < _cardList.Count; i++)
                {
                    if (_cardList[i].Box.enabled)
                    {
                        finish = false;
                        break;
                    }
                }
                yield return new WaitForEndOfFrame();
            }
            callBack?.Invoke();

        }


        /// <summary>
        /// PauseGame and ContinueGame act on the spawner, the belt and every card, in the same
        /// order.
        /// </summary>
        private void PauseGame()
        {
            _instanceT.Pause();
            conveyerCtrl.PauseMoveConveyerBelt();
            for (int i = 0; i < _cardList.Count; i++)
            {
                _cardList[i].StopMove();
            }
        }
        private void ContinueGame()
        {
            _instanceT.PlayForward();
            conveyerCtrl.ContinueMoveConveyerBelt();
            for (int i = 0; i < _cardList.Count; i++)
            {
                _cardList[i].ContinueMove();
            }
        }

        /// <summary>
        /// Example: with targetNum 4 the 4th hit starts the ending. Because the check uses ==, a
        /// 5th hit does not start it again.
        /// </summary>
        private void CheckGameState()
        {
            _hitNum++;
            if (_hitNum == _data.targetNum)
            {
                _instanceT?.Kill();
                ChineseCharacterUtility.StartCor(RefSObject, WaitGameFinish(delegate
                {
                    // _isFinish stops the resume step in Click's 1.333 s timer, and _canClick
                    // blocks further input.
                    _isFinish = true;
                    StopGuidance();
                    if (_waitCor != null)
                    {
                        ChineseCharacterUtility.RemoveCor(_waitCor);
                    }
                    _canClick = false;
                    // The ending begins 2 s after the cards have settled: sound, happy animation,
                    // a pause, the notification, and then GameFinish once the voice has ended.
                    ChineseCharacterUtility.Invoke(RefSObject, 2f, delegate
                    {
                        Audio.Sound.Play("z_0x53cd.seg/audio/sound/sfxcgxzfan14704.ogg");
                        dragonCtrl.PlayHappy();
                        PauseGame();
                        AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
                        ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x53cd.seg/audio/voice/vxzfan002.ogg").Length, GameFinish);
                    });

                }));
            }
        }
        private void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnEnterButtonPress);
        }
        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnEnterButtonPress);
        }

        /// <summary>
        /// Acts only while the default remote manifest is active and only for Enter. It uses the
        /// same _canClick guard as a tap.
        /// </summary>
        private void OnEnterButtonPress(object o)
        {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }
            if ((RemoteControlButton)o == RemoteControlButton.Enter)
            {
                if (_canClick)
                {
                    AppCore.Facade.SendNotification("guidecmds_hide_guide");
                    Click();
                }
            }

        }

        /// <summary>
        /// Unbinds only on TV, which matches the condition used for binding in InitializeWord.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_isTv)
                UnBindTvButton();
        }
        /// <summary>
        /// Blocks input and sets _isStop, then restarts WaitCor with its 5 s delay and pauses play.
        /// The dragon state is read at this moment, and isFire is fixed for both timers that
        /// follow.
        /// </summary>
        private void Click()
        {

            _canClick = false;
            _isStop = true;
            StopGuidance();
            if (_waitCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitCor);
            }
            _waitCor = ChineseCharacterUtility.StartCor(RefSObject, WaitCor(false));
            PauseGame();
            var re = dragonCtrl.CheckState(false);
            _tempCardCtrl = re.Item2;
            bool isFire = re.Item1 == 1;
            dragonCtrl.PlayFire();
            ChineseCharacterUtility.Invoke(RefSObject, 0.5f, delegate
            {
                // At 0.5 s a hit card starts moving to the basket.
                if (isFire)
                {
                    _tempCardCtrl.MoveToBasket();
                }

            });

            // At 1.333 s a hit plays the pronunciation, shows the character effect and counts the
            // hit. Unless that hit finished the game, it reopens input, restarts repeating
            // guidance and resumes play.
            _canClickWaitCor = ChineseCharacterUtility.Invoke(RefSObject, 1.333f, delegate
            {
                if (isFire)
                {
                    AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                    // Turning it off and on again makes it appear from the new position even if it
                    // was still active from the last hit.
                    CharacterEffect.SetActive(false);
                    CharacterEffect.transform.position = new Vector3(0.59f, 0.3f, 0.8f);
                    CharacterEffect.SetActive(true);
                    CheckGameState();
                }

                if (_isFinish)
                {
                    return;
                }
                _canClick = true;
                _isStop = false;
                Guidance(false, null);
                ContinueGame();
            });



        }




        /// <summary>
        /// Runs from the update event subscribed in InitializeWord. It reacts to a mouse press or a
        /// first touch that has just begun, and ignores it when over UI.
        /// </summary>
        private void Update()
        {
            if (dragonCtrl != null)
            {
                dragonCtrl.Update(_isStop);
            }
            if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
            {
                if (ChineseCharacterUtility.IsPointerOverUIObject())
                {
                    return;
                }
                if (_canClick)
                {
                    Click();
                }
            }

        }


        /// <summary>
        /// intervalTime is the seconds between spawns. moveTime and percent go to the cards through
        /// MoveToGap. targetNum is the number of hits needed to finish.
        /// </summary>
        public struct Data
        {
            public float intervalTime;
            public float moveTime;
            public float percent;
            public int targetNum;
        }




        protected Interaction_0x53cd_Widget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Paths are resolved relative to this transform, and the texture widget is attached here
        /// as soon as its object is found.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            ConveryerCtrl = BaseView.FindObject("PageItems/新字教学-第39课场景-汉字反-传送带", transform);
            RedEffect = BaseView.FindObject("PageItems/新字教学-第39课场景-汉字反-传送带/区域提示特效_红色", transform);
            GreenEffect = BaseView.FindObject("PageItems/新字教学-第39课场景-汉字反-传送带/区域提示特效_绿色", transform);
            BasketControll = BaseView.FindObject("PageItems/新字教学-第32课场景-汉字工-箱子", transform);
            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform);
            CardPool = BaseView.FindObject("反_小游戏/卡片池子", transform);
            CardCtrl = BaseView.FindObject("反_小游戏/卡片池子/卡片", transform);
            DragonCtrl = BaseView.FindObject("反_小游戏/尾火虎", transform);
            Chuan_song_dai = BaseView.FindObject("反_小游戏/传送带", transform);
            DisEffect = BaseView.FindObject("反_小游戏/牛消失特效", transform);
            CharacterEffect = BaseView.FindObject("字特效", transform);
            CreatCharacterTexture = BaseView.FindObject("CreatCharacterTexture", transform);
            CreatCharacterTexture_Widget = AddWidget<CreatCharacterTextureWidget>(CreatCharacterTexture.transform);

        }
    }
}
