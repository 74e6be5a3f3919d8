/*
 * Runs a beat-timed tap mini-game. A fixed list of beat times is split so that every fourth beat
 * pops a mushroom and the other beats light one of three lamps in turn. A tap while the mushroom
 * is up counts as a catch. Initialize hooks the per-frame and disable callbacks, Init prepares the
 * lamp materials and the character effect, and InitGameParameter fills the beat lists that the
 * clock reads. The first catch closes the guide and, after a delay, starts the music and the
 * clock. Each catch flies a copy of the mushroom into the next basket slot, and reaching
 * _completeNum catches stops everything and calls _finishCallBack; if the music ends first, the
 * beats replay and earlier catches still count.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using XPI;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e2a
{
    /// <summary>
    /// Rhythm mini-game widget. Beat times drive lamp flashes and mushroom pops, a tap in the
    /// mushroom window counts a catch, and reaching _completeNum catches ends the game and calls
    /// _finishCallBack.
    /// </summary>
    public class Interaction_0x4e2a_Widget : InteractionBaseWidget
    {
        /// <summary>
        /// Reassigned in Initialize with beat times in seconds, measured on _currentTime;
        /// InitGameParameter splits it into the two lists below.
        /// </summary>
        private List<float> _appearTime = new List<float>();
        /// <summary>
        /// Lamp flash times: each beat minus _brightAnimTime, so the lamp animation peaks on the
        /// beat. For example, 3.582 − 0.267 = 3.315 s.
        /// </summary>
        private List<float> _brightTime = new List<float>();
        /// <summary>
        /// Mushroom pop times: each beat minus _mushRoomAppearAnimTime. For example, the fourth
        /// beat gives 6.268 − 0.2 = 6.068 s.
        /// </summary>
        private List<float> _mushRoomAppearTime = new List<float>();
        private UnityEngine.Renderer[] _lightRender = null;
        private float _brightAnimTime = 0.267f;
        private float _mushRoomAppearAnimTime = 0.2f;
        private Material _brightMat = null;
        private Material _darkMat = null;
        /// <summary>
        /// Holds one entry per lamp beat, each a list of lamp indices to light on that beat; built
        /// from i % 3, so the lamps cycle 0, 1, 2.
        /// </summary>
        private List<List<int>> _efAppearIndexsList = new List<List<int>>();
        /// <summary>
        /// Seconds elapsed on the game clock; advances only while _isGuideOverStartGame is true.
        /// </summary>
        private float _currentTime = 0f;
        /// <summary>
        /// Length of a round in seconds: 35 until GuideOverMethod replaces it with the length of
        /// the track it plays.
        /// </summary>
        private float _musicTime = 35f;
        /// <summary>
        /// Index of the next lamp beat in _brightTime.
        /// </summary>
        private int _curMouseIndex = 0;
        private int _curMushRoomIndex = 0;
        /// <summary>
        /// Catches needed to finish. Each pass offers 12 mushrooms, so up to two can be missed in a
        /// single pass.
        /// </summary>
        private int _completeNum = 10;
        private GameObject[] _mushroomOutEffs = null;
        /// <summary>
        /// Which of the three emerge-effect holders plays next; wraps from 3 back to 0.
        /// </summary>
        private int _curMushEffIndex = 0;
        [Header("敲击次数")]
        private int _currentNum = 0;
        /// <summary>
        /// Number of basket slots filled, used as a one-based child index into BusketCollect and
        /// capped at its child count.
        /// </summary>
        private int _putNum = 0;
        /// <summary>
        /// Seconds the mushroom stays fully up after its pop animation before it retreats.
        /// </summary>
        private float _showTime = 0.4f;
        /// <summary>
        /// True while a tap counts as a catch. It is set when the mushroom starts rising and
        /// cleared when a catch begins or the mushroom starts sinking.
        /// </summary>
        private bool _isClickTime = false;
        private bool _isShakingHead = false;
        /// <summary>
        /// Blocks taps from the moment of a catch until the thrown copy lands in the basket.
        /// </summary>
        private bool _isPullingMushRoom = false;
        public bool isStartGame = false;
        /// <summary>
        /// Set by the first catch. Until then a popped mushroom stays up instead of retreating
        /// after _showTime.
        /// </summary>
        private bool _isGuideOver = false;
        /// <summary>
        /// Gate for OnUpdate: the clock runs only while this is true.
        /// </summary>
        private bool _isGuideOverStartGame = false;
        private GameObject _characterEffect = null;
        public const string AB = "z_0x4e2a.seg/prefab/interaction_0x4e2a.prefab";

        /// <summary>
        /// Collects the three lamp renderers from the HoldPos objects, so InitFinder's lookups must
        /// already be filled. It then loads the beat table, picks the emerge-effect holders and
        /// hooks OnUpdate and OnDisable to the GameObject.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _lightRender = new Renderer[3];
            _lightRender[0] = HoldPos.GetComponent<Renderer>();
            _lightRender[1] = HoldPos1.GetComponent<Renderer>();
            _lightRender[2] = HoldPos2.GetComponent<Renderer>();

            // Holds 48 beats: 17 about 0.9 s apart, then denser groups. Each derived list is
            // consumed front to back, so the times must stay ascending.
            _appearTime = new List<float>
        { 3.582f, 4.477f, 5.373f, 6.268f, 7.164f, 8.059f, 8.955f, 9.85f, 10.746f, 11.641f, 12.537f, 13.432f, 14.328f, 15.224f, 16.119f, 17.015f, 17.91f,
        18.358f,18.806f,19.253f,19.701f,20.149f,20.597f,21.044f,21.492f,21.716f,21.94f,22.164f,23.283f,23.507f,23.731f,23.955f,

        25.074f,25.522f,25.970f,26.418f,26.865f,27.313f,27.761f,28.209f,28.656f,28.880f,29.104f,29.328f,30.447f,30.895f,31.343f,31.791f};
            _mushroomOutEffs = new GameObject[3];
            // The holders are children 6, 7 and 8 of CharacterEffect's parent, so reordering that
            // hierarchy changes which objects play the emerge effect.
            Transform holdFather = CharacterEffect.transform.parent;
            for (int i = 0; i < 3; i++)
            {
                _mushroomOutEffs[i] = holdFather.GetChild(6 + i).gameObject;
            }
            // OnDispose removes both of these hooks.
            gameObject.HandleUpdateEvent(OnUpdate);
            gameObject.HandleOnDisableEvent(OnDisable);
        }
        protected override void OnDispose()
        {
            base.OnDispose();
            // Skips unhooking when the GameObject is already gone.
            if (null == gameObject) return;
            gameObject.UnHandleUpdateEvent(OnUpdate);
            gameObject.UnHandleOnDisableEvent(OnDisable);
        }
        public void OnDisable()
        {
            // Asks for the default background music only if this game's track is still playing
            // when the widget is disabled.
            var info = Audio.Bgm.GetInfo("z_0x4e2a.seg/audio/bgmxz013.ogg");
            if (info != null && info.IsPlaying)
            {
                AppCore.Facade.SendNotification("characterlearningcmds_play_default_bgm");
            }
        }
        /// <summary>
        /// Needs _lightRender from Initialize. Takes the first lamp's current material as the
        /// bright one and makes a copy with darkTex as the dark one, then darkens all lamps. The
        /// bright material must be captured first because HideAllLight replaces it on the
        /// renderers.
        /// </summary>
        public void Init(Texture2D darkTex, string character, System.Action finish)
        {
            base.Init(finish);
            LoadCharacterEffect(character);
            _brightMat = _lightRender[0].material;
            _darkMat = new Material(_lightRender[0].material);
            _darkMat.SetTexture("_MainTex", darkTex);
            HideAllLight();
        }
        /// <summary>
        /// Splits _appearTime by position: each index with i % 4 == 3 becomes a mushroom beat and
        /// the rest become lamp beats. For example, indices 0–2 give lamp times 3.315, 4.21 and
        /// 5.106 s, and index 3 gives mushroom time 6.068 s; the 48 beats yield 36 lamp and 12
        /// mushroom times. It also zeroes the catch count.
        /// </summary>
        public void InitGameParameter()
        {
            _brightTime.Clear();
            _mushRoomAppearTime.Clear();
            for (int i = 0; i < _appearTime.Count; i++)
            {
                if (i % 4 >= 3)
                {
                    _mushRoomAppearTime.Add(_appearTime[i] - _mushRoomAppearAnimTime);
                }
                else
                {
                    _brightTime.Add(_appearTime[i] - _brightAnimTime);
                }
            }
            // Each lamp beat lights a single lamp; ShowBrightLight lights every index in the inner
            // list.
            for (int i = 0; i < _brightTime.Count; i++)
            {
                List<int> indexs = new List<int>();
                indexs.Add(i % _lightRender.Length);
                _efAppearIndexsList.Add(indexs);
            }
            _currentNum = 0;
        }
        /// <summary>
        /// Rewinds the clock and both beat cursors for a new pass, leaving the catch count, the
        /// basket slots and the guide state as they are.
        /// </summary>
        public void ResetGameParameter()
        {
            _currentTime = 0f;
            _curMouseIndex = 0;
            _curMushRoomIndex = 0;
            _isShakingHead = false;
        }
        public void IsShowMushroom(bool isShow)
        {
            if (isShow)
            {
                // Starts from the hidden pose (sunk to y = −1 at zero scale), so every pop begins
                // below ground even if an earlier one was cut short.
                MushRoomGO.transform.localPosition = new Vector3(-0.1f, -1f, -0.1f);
                MushRoomGO.transform.localEulerAngles = Vector3.zero;
                MushRoomGO.transform.localScale = Vector3.zero;
                MushRoomGO.SetActive(true);
                // Rotates over the three emerge holders: 0, 1, 2, 0…
                if (_curMushEffIndex > 2)
                {
                    _curMushEffIndex = 0;
                }
                App.Main.EffectManager.PlayHolders("道具冒出", _mushroomOutEffs[_curMushEffIndex]);
                _curMushEffIndex++;
                // The catch window opens as soon as the rise starts, not when it ends.
                _isClickTime = true;
                // Kills running tweens on the mushroom so that an unfinished retreat cannot fight
                // the new rise.
                MushRoomGO.transform.DOKill(false);
                MushRoomGO.transform.DOScale(1f, 0.1f).SetEase(Ease.Linear).SetLink(MushRoomGO);
                // Rises in 0.1 s, squashes in 0.08 s, settles with overshoot in 0.12 s, then waits
                // _showTime, so the retreat starts about 0.7 s after the pop; SetLink ties each
                // tween to the mushroom's lifetime.
                MushRoomGO.transform.DOLocalMoveY(0.2f, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    MushRoomGO.transform.DOScale(new Vector3(1.1f, 0.75f, 1.1f),0.08f).SetEase(Ease.Linear).OnComplete(()=> { MushRoomGO.transform.DOScale(Vector3.one, 0.12f).SetEase(Ease.OutBack).OnComplete(()=> {
                        ChineseCharacterUtility.Invoke(RefSObject, () =>
                        {
                            // Retreats only once the guide is over or while a catch is in
                            // progress; before that the mushroom stays up for the first tap.
                            if (_isGuideOver || _isPullingMushRoom)
                            {
                                IsShowMushroom(false);
                            }
                        
                        }, _showTime);
                    }).SetLink(MushRoomGO); }).SetLink(MushRoomGO);
                }).SetLink(MushRoomGO);
            }
            else
            {
                // A y of −1 means the mushroom has already sunk, so a repeated hide request does
                // nothing.
                if (MushRoomGO.transform.localPosition.y > -1f)
                {
                    MushRoomGO.transform.DOKill(false);
                    // Stretches for 0.1 s and restores for 0.1 s, then closes the window while it
                    // shrinks and sinks over 0.2 s; a tap in the first 0.2 s of the retreat still
                    // counts.
                    MushRoomGO.transform.DOScale(new Vector3(0.75f, 1.1f, 0.75f), 0.1f).SetEase(Ease.Linear).OnComplete(()=> {
                        MushRoomGO.transform.DOScale(Vector3.one, 0.1f).SetEase(Ease.Linear).OnComplete(() => {
                            _isClickTime = false;
                            MushRoomGO.transform.DOScale(0f, 0.2f).SetEase(Ease.OutSine).SetLink(MushRoomGO);
                            MushRoomGO.transform.DOLocalMoveY(-1f, 0.2f).SetEase(Ease.Linear).OnComplete(() => {
                                // Snaps to the exact rest position once the move ends.
                                MushRoomGO.transform.localPosition = new Vector3(0f, -1f, 0f);
                            }).SetLink(MushRoomGO);
                        }).SetLink(MushRoomGO);
                    }).SetLink(MushRoomGO);
             
                }

            }

        }
        /// <summary>
        /// Tap handler. Taps are ignored until isStartGame is true and while a catch is in flight.
        /// Inside the catch window a tap is a catch; outside it the rabbit shakes its head.
        /// </summary>
        public void DownEvent()
        {
            if (!isStartGame || _isPullingMushRoom)
                return;
            if (_isClickTime)
            {
                if (!_isPullingMushRoom)
                {
                    Audio.Sound.Play("_segment#characterlearningmanager/audio/sound/sfxcgty01001.ogg");
                    _currentNum++;
                    _isShakingHead = false;
                    Rabbit_Animator.SetTrigger("PullRadish");
                    Rabbit_Animator.SetBool("InterationIdle", false);
                    Rabbit_Animator.SetBool("Idle", false);
                    // GetMushRoom blocks input and starts the throw, GuideOverMethod ends the
                    // guide on the first catch, and GetMushroomEvent reports progress and checks
                    // completion against the count just incremented.
                    GetMushRoom();
                    GuideOverMethod();
                    GetMushroomEvent();
                }
            }
            else
            {
                // A miss plays the head shake at most once per 0.8 s; extra taps during that time
                // do nothing.
                if (!_isShakingHead)
                {
                    _isShakingHead = true;
                    Rabbit_Animator.SetTrigger("ShakeHead");
                    Rabbit_Animator.SetBool("InterationIdle", false);
                    Rabbit_Animator.SetBool("Idle", false);
                    Audio.Sound.Play("z_0x4e2a.seg/audio/sound/sfxcgxzge03203.ogg");
                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        // A catch in the meantime clears the flag, so this does not return the
                        // rabbit to idle over a pull.
                        if (_isShakingHead)
                        {
                            _isShakingHead = false;
                            Rabbit_Animator.SetBool("InterationIdle", true);
                            Rabbit_Animator.SetBool("Idle", false);
                        }
                    }, 0.8f);
                }

            }
        }
        /// <summary>
        /// Acts once. It hides the guide, then 0.8 s later starts the music, takes the track length
        /// as the round length and opens the gate for OnUpdate.
        /// </summary>
        public void GuideOverMethod()
        {
            if (!_isGuideOver)
            {
                _isGuideOver = true;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    _isGuideOverStartGame = true;
                    var info = Audio.Bgm.Play("z_0x4e2a.seg/audio/bgmxz013.ogg");
                    _musicTime = info.Length;
                }, 0.8f);
            }
        }
        /// <summary>
        /// Swaps the popped mushroom for a throwaway copy in the same pose and flies it along a
        /// curve from the mushroom, through PullPath, into the next basket slot.
        /// </summary>
        public void GetMushRoom()
        {
            _isPullingMushRoom = true;
            _isClickTime = false;
            var _pullPathList = new List<Vector3>();
            MushRoomThrow.transform.position = MushRoomGO.transform.position;
            MushRoomThrow.transform.localScale = MushRoomGO.transform.localScale;
            MushRoomThrow.transform.eulerAngles = MushRoomGO.transform.eulerAngles;
            MushRoomThrow.transform.gameObject.SetActive(true);
            MushRoomGO.SetActive(false);
            _pullPathList.Clear();
            _pullPathList.Add(MushRoomGO.transform.position);
            _pullPathList.Add(PullPath.transform.position);
            // For example, the third catch uses child 2; with 5 children, the sixth and every
            // later catch land in child 4.
            _putNum++;
            if (_putNum > BusketCollect.transform.childCount)
            {
                _putNum = BusketCollect.transform.childCount;
            }
            _pullPathList.Add(BusketCollect.transform.GetChild(_putNum - 1).position);
            // After 0.1 s it plays the sound and the character effect, starts the basket squash
            // with a 0.7 s delay so the basket bounces as the 0.8 s flight ends, then starts the
            // flight itself.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                Audio.Sound.Play("z_0x4e2a.seg/audio/sound/sfxcgxzge03202.ogg");
                PlayCharacterEFandAudio();
                DG.Tweening.Sequence main1 = DOTween.Sequence().SetLink(Busket);
                main1.SetDelay(0.7f);
                main1.Append(Busket.transform.DOScale(new Vector3(1.25f, 0.9f, 1f), 0.15f).SetEase(Ease.OutQuad).SetLink(Busket));
                main1.Append(Busket.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f).SetEase(Ease.OutBack).SetLink(Busket));

                MushRoomThrow.transform.DOPath(_pullPathList.ToArray(), 0.8f, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear).OnComplete(() =>
                {
                    // The landed slot is revealed and input unblocked only when the flight
                    // completes.
                    BusketCollect.transform.GetChild(_putNum - 1).transform.gameObject.SetActive(true);
                    MushRoomThrow.transform.gameObject.SetActive(false);
                    MushRoomThrow.transform.localPosition = new Vector3(-0.1f, -1f, -0.1f);
                    _isPullingMushRoom = false;
                }).SetLink(MushRoomThrow);
                // Shrinks to 0.45 over the same 0.8 s as the flight.
                MushRoomThrow.transform.DOScale(0.45f, 0.8f).SetEase(Ease.Linear).SetLink(MushRoomThrow);
            }, 0.1f);


        }
        private void OnUpdate()
        {
            if (!_isGuideOverStartGame)
            {
                return;
            }
            UpdateTimeMethod();
        }
        /// <summary>
        /// Advances the clock and fires at most one lamp beat and one mushroom beat per frame,
        /// checking only the next entry of each list. After a long frame, the missed beats fire
        /// over the following frames.
        /// </summary>
        public void UpdateTimeMethod()
        {
            _currentTime += Time.deltaTime;
            if (_curMouseIndex < _brightTime.Count && _currentTime > _brightTime[_curMouseIndex])
            {
                ShowBrightLight(_curMouseIndex);
                _curMouseIndex++;
            }
            if (_curMushRoomIndex < _mushRoomAppearTime.Count && _currentTime > _mushRoomAppearTime[_curMushRoomIndex])
            {
                // The lamps go dark whenever a mushroom pops.
                HideAllLight();
                IsShowMushroom(true);
                _curMushRoomIndex++;
            }
            // If the music has ended with too few catches, the round restarts from the first beat
            // and the track replays while the catch count carries over.
            if (_currentTime >= _musicTime && _currentNum < _completeNum)
            {
                XPI.Log.Info("重新开始", Color.red);
                _isShakingHead = false;
                ResetGameParameter();
                _isGuideOverStartGame = true;
                var info =Audio.Bgm.Play("z_0x4e2a.seg/audio/bgmxz013.ogg");
                isStartGame = true;
            }
        }
        private void HideAllLight()
        {
            // Puts the shared dark material on every lamp.
            for (int i = 0; i < _lightRender.Length; i++)
            {
                _lightRender[i].material = _darkMat;
            }
        }
        private void ShowBrightLight(int i)
        {
            // Darkens every lamp first, so only the lamps listed for beat i stay lit.
            HideAllLight();
            for (int j = 0; j < _efAppearIndexsList[i].Count; j++)
            {
                BrightLight(_efAppearIndexsList[i][j]);
            }
        }
        private void BrightLight(int i)
        {

            // Lamp i also shows and plays the effect whose name carries its index.
            _lightRender[i].material = _brightMat;
            App.Main.EffectManager.ShowHolders($"灯泡点亮{i}", _lightRender[i].gameObject);
            App.Main.EffectManager.PlayHolders($"灯泡点亮{i}", _lightRender[i].gameObject);
        }
        /// <summary>
        /// Runs once per catch and advances the progress bar. On reaching _completeNum it stops the
        /// clock, blocks taps, darkens the lamps and restores the default music; 0.5 s later it
        /// hides the bar, plays the rabbit's celebration and calls _finishCallBack.
        /// </summary>
        private void GetMushroomEvent()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_upgrade_normal_progress_without_icon");
            if (_currentNum >= _completeNum)
            {
                _isGuideOverStartGame = false;
                isStartGame = false;
                HideAllLight();
                AppCore.Facade.SendNotification("characterlearningcmds_play_default_bgm");
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    AppCore.Facade.SendNotification("interactionstepcmds_hide_normal_progress_without_icon");
                    Rabbit_Animator.SetTrigger("Speak");
                    Rabbit_Animator.SetBool("InterationIdle", false);
                    Rabbit_Animator.SetBool("Idle", false);
                    App.Main.EffectManager.PlayHolders("通用开心特效", Rabbit_Animator.gameObject);
                    Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty017.ogg");
                    if (_finishCallBack != null)
                    {
                        _finishCallBack();
                    }
                }, 0.5f);
            }
        }
        private void LoadCharacterEffect(string character)
        {
            CharacterEffect.SetActive(true);
            // Loads the prefab synchronously by waiting on Result, then instantiates and
            // configures it under CharacterEffect; it stays hidden until the first catch.
            GameObject g = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result;
            _characterEffect = UnityEngine.Object.Instantiate(g, CharacterEffect.transform);
            CharacterEffectWidget characterEffectWidget = AddWidget<CharacterEffectWidget>(_characterEffect.transform);
            characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.叠字);
            characterEffectWidget.SetFaceColor(ColorType.红色);
            characterEffectWidget.SetOutLineColor(Color.white);
            _characterEffect.SetActive(false);
        }
        private void PlayCharacterEFandAudio()
        {
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            // Deactivating first means the activation runs OnEnable again, so each catch restarts
            // the effect.
            _characterEffect.SetActive(false);
            _characterEffect.SetActive(true);
        }
        /// <summary>
        /// 篮子收集
        /// </summary>
        public GameObject BusketCollect
        {
            // Its children are the basket slots, revealed one per catch in child order.
            get; private set;
        }
        /// <summary>
        /// 篮子
        /// </summary>
        public GameObject Busket
        {
            get; private set;
        }
        /// <summary>
        /// 篮子-蘑菇收集
        /// </summary>
        public GameObject PullPath
        {
            // Middle control point of the throw curve.
            get; private set;
        }
        /// <summary>
        /// 点击提示点
        /// </summary>
        public GameObject GuidePos
        {
            get; private set;
        }
        /// <summary>
        /// 字符特效
        /// </summary>
        public GameObject CharacterEffect
        {
            get; private set;
        }
        /// <summary>
        /// 兔子
        /// </summary>
        public GameObject Rabbit
        {
            get; private set;
        }
        /// <summary>
        /// 兔子动画机
        /// </summary>
        public UnityEngine.Animator Rabbit_Animator
        {
            get; private set;
        }
        /// <summary>
        /// 抛出的蘑菇
        /// </summary>
        public GameObject MushRoomThrow
        {
            get; private set;
        }
        /// <summary>
        /// 相机位置
        /// </summary>
        public GameObject CameraPoint
        {
            get; private set;
        }
        /// <summary>
        /// 相机观察点
        /// </summary>
        public GameObject CameraPos
        {
            get; private set;
        }
        /// <summary>
        /// 小灯泡1
        /// </summary>
        public GameObject HoldPos
        {
            // Lamp index 0 in _lightRender; HoldPos1 and HoldPos2 are lamps 1 and 2.
            get; private set;
        }
        /// <summary>
        /// 小灯泡2
        /// </summary>
        public GameObject HoldPos1
        {
            get; private set;
        }
        /// <summary>
        /// 小灯泡3
        /// </summary>
        public GameObject HoldPos2
        {
            get; private set;
        }
        /// <summary>
        /// 蘑菇
        /// </summary>
        public GameObject MushRoomGO
        {
            // Popped up by IsShowMushroom and hidden during a catch while MushRoomThrow flies in
            // its place.
            get; private set;
        }
        protected Interaction_0x4e2a_Widget(Transform transform) : base(transform)
        {
        }
        /// <summary>
        /// 寻找页面部件
        /// </summary>
        protected override void InitFinder()
        {
            // Paths are resolved relative to this widget's transform. Rabbit_Animator is read from
            // the rabbit object, so that lookup must succeed.
            base.InitFinder();
            Busket = BaseView.FindObject("PageItems/篮子", transform);
            BusketCollect = BaseView.FindObject("PageItems/篮子/精灵训练场景4-篮子/CollectTF", transform);
            PullPath = BaseView.FindObject("PageItems/篮子/pos", transform);
            GuidePos = BaseView.FindObject("PageItems/土坑 (3)/GuidePos", transform);
            CharacterEffect = BaseView.FindObject("PageItems/土坑 (3)/CharacterEffect", transform);
            Rabbit = BaseView.FindObject("PageItems/土坑 (3)/兔子/汉字新字教学@房日兔_汉字-个_互动待机", transform);
            Rabbit_Animator = Rabbit.GetComponent<Animator>();
            MushRoomThrow = BaseView.FindObject("PageItems/土坑 (3)/蘑菇throw", transform);

            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            CameraPos = BaseView.FindObject("个_小游戏/CameraPos", transform);
            HoldPos = BaseView.FindObject("PageItems/土坑/新汉字-新字教学-日雨修改-小灯泡", transform);
            HoldPos1 = BaseView.FindObject("PageItems/土坑 (1)/新汉字-新字教学-日雨修改-小灯泡", transform);
            HoldPos2 = BaseView.FindObject("PageItems/土坑 (2)/新汉字-新字教学-日雨修改-小灯泡", transform);
            MushRoomGO = BaseView.FindObject("PageItems/土坑 (3)/蘑菇", transform);
        }
    }
}
