/*
 * Runs a side-scrolling flying game. A container is moved along world x every physics step, and
 * scene pieces and spawned obstacles are parented to it. InitFinder locates scene objects, and
 * Init then builds the bird, the spawn triggers, the delete trigger and the scrolling widgets, and
 * also lowers global gravity. GameStartInit plays the intro and registers screen taps, and each
 * tap goes through DownScreen to the bird. _isUpdte, _isClick and the pass and water widgets'
 * IsUpdate flags are shared by the coroutines, by the bird's callbacks and by FixedUpdate. When
 * the delete trigger fires, FinishGameCor ends the run and calls the finish callback.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x98de
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using App.Main;
    using Babybus.Evo.RemoteControl;
    using DG.Tweening;
    using UnityEngine;
    using ILRSTunnel = ILRuntime.Redstone.ILRSTunnel;
    using ILRSCoroutine = ILRuntime.Redstone.ILRSCoroutine.CoroutineID;
    using Coro = ILRuntime.Redstone.Coro;

    public class Niao_Bird_GameController : BaseWidgetWithSObject
    {
        public Transform MoveTransform { get; private set; }
        public Transform GeuidePos { get; private set; }
        public Transform CameraPoint { get; private set; }
        public GameObject FinalStump { get; private set; }
        public GameObject Word { get; private set; }
        public Transform BarrierParent { get; private set; }
        public Transform DeleteTrigger { get; private set; }
        public Transform SpawnParentOne { get; private set; }
        public Transform SpawnParentTwo { get; private set; }
        public Transform BirdTf { get; private set; }
        /// <summary>
        /// Scrolling widgets whose IsUpdate flags are switched together with the container's
        /// movement.
        /// </summary>
        private PassThroughItemControl[] _passes;
        private Transform[] _allMoveObjs;
        private MovingWaterAndShore[] _movingWaterAndShores;
        private Niao_Bird_Flying _bird;
        /// <summary>
        /// World-x step applied to MoveTransform on each FixedUpdate. It is negative while
        /// scrolling and briefly positive after a crash.
        /// </summary>
        private float _speed;
        /// <summary>
        /// True from the intro until the first accepted tap, which marks that tap as the start of
        /// the game.
        /// </summary>
        private bool _isLoopVioce;
        /// <summary>
        /// Set by every accepted tap and cleared by DoubleClick and LoopTips when they start, so
        /// that only taps after their start count.
        /// </summary>
        private bool _isClick;
        private bool _isUpdte;
        /// <summary>
        /// Makes the no-follow-up pause in DoubleClick happen at most once per controller.
        /// </summary>
        private bool _isOnce;
        /// <summary>
        /// Number of times any spawn trigger has reported.
        /// </summary>
        private int _creatCount;
        private Action _finishGame;
        private float _gravity;
        private GameObject[] _trees;
        /// <summary>
        /// Physics.gravity from before Init changed it, put back in OnDispose.
        /// </summary>
        private Vector3 _oriGravity;
        private Niao_Bird_DeleteTrigger _deleteTrigger;
        private Niao_Bird_CreatTrigger[] _creatTriggers;

        /// <summary>
        /// Gravity is only read here. Init is where it is lowered to -5.5.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _speed = -0.03f;
            _gravity = -5.5f;
            _oriGravity = Physics.gravity;
            gameObject.HandleFixedUpdateEvent(FixedUpdate);
        }

        /// <summary>
        /// The first childCount-3 children of pageItem are used as scrolling pieces. Worked
        /// example: with 10 children, length is 7; children 0–4 get pass widgets; children 5 and 6
        /// become a water and shore pair, each linked to the other; and pass widgets 5 and 6 go on
        /// MoveTransform's first two children. So pageItem needs at least 5 children and
        /// MoveTransform at least 2. BarrierParent's children serve as templates for spawned
        /// obstacles.
        /// </summary>
        public void Init(string character, Transform pageItem, Action finishGame)
        {
            _finishGame = finishGame;
            LoadCharacterEffect(character);

            _deleteTrigger = AddWidget<Niao_Bird_DeleteTrigger>(DeleteTrigger);
            _deleteTrigger.Init(EnterDeleteTrigger);
            _creatTriggers = new Niao_Bird_CreatTrigger[4];
            for (int i = 0; i < 2; i++)
            {
                var widget = AddWidget<Niao_Bird_CreatTrigger>(SpawnParentOne.GetChild(i));
                widget.Init(AddCreateCount);
                _creatTriggers[i] = widget;
            }
            for (int i = 0; i < 2; i++)
            {
                var widget = AddWidget<Niao_Bird_CreatTrigger>(SpawnParentTwo.GetChild(i));
                widget.Init(AddCreateCount);
                _creatTriggers[i + 2] = widget;
            }

            _bird = AddWidget<Niao_Bird_Flying>(BirdTf);
            _bird.Init(StopAndStart, StartLoopTips, Crash, Word);
            Physics.gravity = new Vector3(0, _gravity, 0);

            int length = pageItem.childCount - 3;
            _passes = new PassThroughItemControl[length];
            _allMoveObjs = new Transform[length];
            for (int i = 0; i < _allMoveObjs.Length; i++)
            {
                _allMoveObjs[i] = pageItem.GetChild(i);
            }

            for (int i = 0; i < length - 2; i++)
            {
                _passes[i] = AddWidget<PassThroughItemControl>(_allMoveObjs[i]);
            }

            _passes[length - 2] = AddWidget<PassThroughItemControl>(MoveTransform.GetChild(0));
            _passes[length - 1] = AddWidget<PassThroughItemControl>(MoveTransform.GetChild(1));
            _movingWaterAndShores = new MovingWaterAndShore[2];
            _movingWaterAndShores[0] = AddWidget< MovingWaterAndShore>(_allMoveObjs[length - 2]);
            _movingWaterAndShores[1] = AddWidget< MovingWaterAndShore>(_allMoveObjs[length - 1]);
            _movingWaterAndShores[0].Init(_movingWaterAndShores[1].transform);
            _movingWaterAndShores[1].Init(_movingWaterAndShores[0].transform);
            _trees = new GameObject[BarrierParent.childCount];
            for (int i = 0; i < _trees.Length; i++)
            {
                _trees[i] = BarrierParent.GetChild(i).gameObject;
            }
        }

        /// <summary>
        /// Word is switched on just long enough to build and style the character effect, then
        /// hidden until the bird shows it every third tap.
        /// </summary>
        private void LoadCharacterEffect(string character)
        {
            Word.SetActive(true);
            var effect = UnityEngine.Object.Instantiate(AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result, Word.transform);
            var widget = AddWidget<CharacterEffectWidget>(effect.transform);
            widget.GetCharacterEffect(character, CharacterEffectType.少位移字);
            widget.SetOutLineColor(ColorType.粉色);
            widget.SetFaceSoftness(0);
            widget.SetFaceDilate(0.54f);
            Word.SetActive(false);
        }

        /// <summary>
        /// Worked count: reports 1–3 each spawn an obstacle at the reporting trigger, report 4
        /// spawns nothing, report 5 shows the end point and bird mom after 1.5 s, and later reports
        /// do nothing.
        /// </summary>
        private void AddCreateCount(Transform tf)
        {
            _creatCount++;
            if (_creatCount<4)
            {
                CreatPrefab(tf);
            }
            if (_creatCount == 5)
            {
                DOTween.Sequence().AppendInterval(1.5f).AppendCallback(() =>
                {
                    _bird.ShowEnd();
                }).SetLink(gameObject);
            }
        }
        /// <summary>
        /// Clones a random obstacle template under the trigger and grows it from zero scale.
        /// </summary>
        public void CreatPrefab(Transform tf)
        {
            GameObject tree = GameObject.Instantiate(_trees.GetRandom(), tf);
            tree.SetActive(true);
            tree.transform.localScale = Vector3.zero;
            tree.transform.DOScale(1, 0.2f).SetLink(tree);
        }

        public void GameStartInit()
        {
            ILRSTunnel.CurrentScene.Coroutine.Add(RefSObject, StartCor());
        }

        /// <summary>
        /// Reparenting every scrolling piece into MoveTransform makes them all move with the single
        /// translate in FixedUpdate. The tap guide is not shown on TV, where remote-control
        /// screen-down handling is registered and the cursor is hidden instead.
        /// </summary>
        IEnumerator StartCor()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint, 0.5f);
            for (int i = 0; i < _allMoveObjs.Length; i++)
            {
                _allMoveObjs[i].SetParent(MoveTransform);
            }
            _bird.gameObject.SetActive(true);
            yield return Coro.Wait(0.5f);
            yield return Coro.Wait(Audio.Voice.Play("z_0x98de.seg/audio/voice/vxzfei001.ogg", false).Length + 0.3f);
            if (!ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", GeuidePos.position);
            }
            StartHint();
            
            _isLoopVioce = true;
            AppCore.UI.Show(UIs.FrmScreenDownCheck);
            AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event_tv_enter");
                Babybus.Evo.RemoteControl.RemoteControlManager.IsShowCursor = false;
            }
        }

        Tween _hintTween;
        /// <summary>
        /// Plays the clip at once and then repeats it forever, once every clip length plus 5 s. For
        /// example, a 3 s clip repeats every 8 s. Any hint already looping is killed first.
        /// </summary>
        void StartHint(string key = "z_0x98de.seg/audio/voice/vxzfei002.ogg")
        {
            StopHint();
            float time = Audio.Voice.Play(key, false).Length+5;
            _hintTween = DOTween.Sequence().SetLoops(-1).AppendInterval(time).AppendCallback(() =>
            {
                Audio.Voice.Play(key, false);
            }).SetLink(gameObject);
        }
        void StopHint()
        {
            if (_hintTween != null)
            {
                _hintTween.Kill();
            }
        }

        /// <summary>
        /// Only taps that the bird accepts count. The first accepted tap ends the intro hint,
        /// starts scrolling and begins the follow-up check in DoubleClick.
        /// </summary>
        public void DownScreen()
        {
            if (!_bird.CheckClick())
            {
                return;
            }
            if (_isLoopVioce)
            {
                _isLoopVioce = false;
                StopHint();
                ChineseCharacterUtility.StartCor(RefSObject, DoubleClick());
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                _isUpdte = true;
                SetUpdteTrue();
            }
            _isClick = true;
            _bird.Click();
        }

        /// <summary>
        /// The 0.05 s wait lets the starting tap pass before _isClick is cleared. If no further tap
        /// comes within 1 s, scrolling pauses, the bird loses its Rigidbody and a second hint
        /// loops. A tap that arrives before 1 s skips the pause, and any tap is acted on once 1.2 s
        /// have passed. Acting on it restores physics, resumes scrolling and turns the bird's
        /// collider back on 1 s later.
        /// </summary>
        private IEnumerator DoubleClick()
        {
            yield return Coro.Wait(0.05f);
            float time = 0;
            _isClick = false;
            while (true)
            {
                time += Time.deltaTime;
                if (time >= 1 && !_isOnce && !_isClick)
                {
                    _isOnce = true;
                    StopAndStart(false);
                    UnityEngine.Object.Destroy(_bird.gameObject.GetComponent<Rigidbody>());
                    if (!ChineseCharacterUtility.IsTV())
                    {
                        AppCore.Facade.SendNotification("guidecmds_show_click_guide", GeuidePos.position);
                    }
                    StartHint("z_0x98de.seg/audio/voice/vxzfei003.ogg");
                }
                if (_isClick && time > 1.2f)
                {
                    if (_bird.gameObject.GetComponent<Rigidbody>() == null)
                    {
                        _bird.gameObject.AddComponent<Rigidbody>();
                    }
                    StopHint();
                    AppCore.Facade.SendNotification("guidecmds_hide_guide");
                    StopAndStart(true);
                    _bird.IsGameStart = true;
                    yield return Coro.Wait(1f);
                    _bird.gameObject.GetComponent<SphereCollider>().enabled = true;
                    yield break;
                }
                yield return null;
            }
        }

        ILRSCoroutine _loopTipsCor;
        /// <summary>
        /// Runs after the bird's third ground bounce. It repeats the hint and guide every 5 s until
        /// a tap comes. The tap restores the Rigidbody, restarts scrolling and re-enables the
        /// SphereCollider the bird disabled, after a 1 s grace period.
        /// </summary>
        private IEnumerator LoopTips()
        {
            float time = 0;
            _isClick = false;
            while (true)
            {
                time += Time.deltaTime;
                if (time >= 5)
                {
                    time = 0;
                    Audio.Voice.Play("z_0x98de.seg/audio/voice/vxzfei002.ogg", false);
                    if (!ChineseCharacterUtility.IsTV())
                    {
                        AppCore.Facade.SendNotification("guidecmds_show_click_guide", GeuidePos.position);
                    }
                    
                }
                if (_isClick)
                {
                    AppCore.Facade.SendNotification("guidecmds_hide_guide");
                    if (_bird.gameObject.GetComponent<Rigidbody>() == null)
                    {
                        _bird.gameObject.AddComponent<Rigidbody>();
                    }
                    _bird.IsGameStart = true;
                    StopAndStart(true);
                    yield return Coro.Wait(1f);
                    _bird.gameObject.GetComponent<SphereCollider>().enabled = true;
                    yield break;
                }
                yield return null;
            }
        }

        public void StartLoopTips()
        {
            // The coroutine id is kept so that StopLoopTips can remove it.
            _loopTipsCor = ChineseCharacterUtility.StartCor(RefSObject, LoopTips());
        }

        public void StopLoopTips()
        {
            ChineseCharacterUtility.RemoveCor(_loopTipsCor);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        public void SetUpdteTrue()
        {
            for (int i = 0; i < _passes.Length; i++)
            {
                _passes[i].IsUpdate = true;
            }
            for (int i = 0; i < _movingWaterAndShores.Length; i++)
            {
                _movingWaterAndShores[i].IsUpdate = true;
            }
        }
        private void FixedUpdate()
        {
            if (_isUpdte)
            {
                MoveTransform.Translate(Vector3.right * _speed, Space.World);
            }
        }

        /// <summary>
        /// true resumes scrolling and every widget's updates, and false pauses them. The bird calls
        /// this through its stop-and-start callback.
        /// </summary>
        public void StopAndStart(bool bo)
        {
            if (bo)
            {
                SetUpdteTrue();
                _isUpdte = true;
                return;
            }
            _isUpdte = false;
            for (int i = 0; i < _passes.Length; i++)
            {
                _passes[i].IsUpdate = false;
            }
            for (int i = 0; i < _movingWaterAndShores.Length; i++)
            {
                _movingWaterAndShores[i].IsUpdate = false;
            }
        }

        public void Crash()
        {
            ChineseCharacterUtility.StartCor(RefSObject, XXXX());
        }
        /// <summary>
        /// Reverses the scroll to +0.03 for 0.5 s, which knocks the scenery back after a hit, and
        /// then returns to -0.03. Each call runs its own coroutine.
        /// </summary>
        private IEnumerator XXXX()
        {
            _speed = 0.03f;
            yield return Coro.Wait(0.5f);
            _speed = -0.03f;
        }

        /// <summary>
        /// A saved gravity of zero is replaced with (0, -9.8, 0) before it is restored. The spawn
        /// parents are hidden after only SpawnParentOne is checked for null.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleFixedUpdateEvent(FixedUpdate);
            if (_oriGravity == Vector3.zero)
            {
                _oriGravity = new Vector3(0, -9.8f, 0);
            }
            Physics.gravity = _oriGravity;
            if (null != SpawnParentOne)
            {
                SpawnParentOne.gameObject.SetActive(false);
                SpawnParentTwo.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The bird's physics stop first while scrolling goes on for 1.1 s more. Then the tips stop
        /// and the bird flies to the end point. After the voice clip plus 1.3 s, the bird mom's
        /// first child, the bird and the final stump are hidden, the finish effect is requested,
        /// and 1.5 s later the finish callback runs.
        /// </summary>
        IEnumerator FinishGameCor()
        {
            _bird.DestroyRigibody();
            _bird.transform.localEulerAngles = new Vector3(0, 90, 0);
            yield return Coro.Wait(1.1f);
            _isUpdte = false;
            StopLoopTips();
            _bird.FlyingToEndTarget();
            yield return Coro.Wait(Audio.Voice.Play("z_0x98de.seg/audio/voice/vxzfei004.ogg", false).Length + 1.3f);
            _bird.BirdMom.transform.GetChild(0).gameObject.SetActive(false);
            _bird.gameObject.SetActive(false);
            FinalStump.SetActive(false);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(1.5f);
            _finishGame?.Invoke();
        }

        /// <summary>
        /// Passed to the delete trigger widget in Init, so whatever fires that trigger ends the
        /// game.
        /// </summary>
        public void EnterDeleteTrigger()
        {
            ChineseCharacterUtility.StartCor(RefSObject, FinishGameCor());
        }

        protected Niao_Bird_GameController(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// CameraPoint, BirdTf and Word are searched under this transform, and the remaining
        /// objects under its parent.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("CameraPos", transform).transform;
            BirdTf = BaseView.FindObject("汉字新字教学@小鸟_NOani_0", transform).transform;
            Word = BaseView.FindObject("字", transform);
            FindOutside(this.transform.parent);
        }
        public void FindOutside(Transform outParent)
        {
            MoveTransform = BaseView.FindObject("移动物体", outParent).transform;
            GeuidePos = BaseView.FindObject("手指", outParent).transform;
            DeleteTrigger = BaseView.FindObject("消除", outParent).transform;
            BarrierParent = BaseView.FindObject("障碍物", outParent).transform;
            FinalStump = BaseView.FindObject("PageItems/新字教学-第16课场景-汉字鸟-地面 (1)/终点", outParent);
            SpawnParentOne = BaseView.FindObject("PageItems/新字教学-第16课场景-汉字鸟-地面", outParent).transform;
            SpawnParentTwo = BaseView.FindObject("PageItems/新字教学-第16课场景-汉字鸟-地面 (1)", outParent).transform;
        }
    }
}
