/*
 * Runs the minigame around the bird. It builds the scrolling course, spawns obstacle trees at
 * spawn triggers, forwards taps to the bird, and sequences the intro, pauses and finish. Every
 * course object is reparented under MoveTransform, which FixedUpdate shifts by _speed each physics
 * step while _isUpdte is set. The bird reports back through StopAndStart, StartLoopTips and Crash,
 * and the delete trigger starts FinishGameCor. InitFinder must have found the scene objects before
 * Init; GameStartInit then plays the intro, and DownScreen handles each tap. Global gravity is
 * lowered in Init and restored on dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using UnityEngine;
using Coro = ILRuntime.Redstone.Coro;
using Tween = DG.Tweening.Tween;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x9e1f
{
    public class Niao_Bird_GameController : BaseWidgetWithSObject
    {
        private PassThroughItemControl[] _passes;
        private Transform[] _allMoveObjs;
        private MovingWaterAndShore[] _movingWaterAndShores;
        private Niao_Bird_Flying _bird;
        /// <summary>
        /// Distance per FixedUpdate along Vector3.right; at -0.03 the course slides left past the
        /// bird, and Crash sets +0.03 for 0.5 s.
        /// </summary>
        private float _speed;
        /// <summary>
        /// True from the end of the intro until the first accepted tap, which starts the scroll.
        /// </summary>
        private bool _isLoopVioce;
        /// <summary>
        /// Set by every accepted tap; DoubleClick and LoopTips clear it when they start and then
        /// poll it.
        /// </summary>
        private bool _isClick;

        public Transform MoveTransform { get; private set; }
        public Transform GeuidePos { get; private set; }
        public Transform CameraPoint { get; private set; }
        public GameObject FinalStump { get; private set; }

        private bool _isUpdte;
        /// <summary>
        /// Makes DoubleClick's one-second tutorial pause happen only once.
        /// </summary>
        private bool _isOnce;
        /// <summary>
        /// Number of spawn-trigger hits seen by AddCreateCount.
        /// </summary>
        private int _creatCount;
        public GameObject Word { get; private set; }

        private Action _finishGame;
        public Transform BarrierParent { get; private set; }
        public Transform DeleteTrigger { get; private set; }

        public Transform SpawnParentOne { get; private set; }
        public Transform SpawnParentTwo { get; private set; }

        public Transform BirdTf { get; private set; }

        private float _gravity;
        private GameObject[] _trees;

        /// <summary>
        /// Gravity captured in Initialize, before Init overrides it, so OnDispose can restore it.
        /// </summary>
        private Vector3 _oriGravity;

        private Niao_Bird_DeleteTrigger _deleteTrigger;
        private Niao_Bird_CreatTrigger[] _creatTriggers;

        /// <summary>
        /// The repeating hint voice; StartHint kills the previous one, so at most one runs.
        /// </summary>
        private Tween _hintTween;
        
        protected override void Initialize()
        {
            base.Initialize();
            _speed = -0.03f;
            _gravity = -5.5f;
            _oriGravity = Physics.gravity;

            gameObject.HandleFixedUpdateEvent(FixedUpdate);
        }

        public void Init(string character, Transform pageItem, Action finishGame)
        {
            _finishGame = finishGame;
            LoadCharacterEffect(character);

            _deleteTrigger = AddWidget<Niao_Bird_DeleteTrigger>(DeleteTrigger);
            _deleteTrigger.Init(EnterDeleteTrigger);

            // Two triggers come from SpawnParentOne and two from SpawnParentTwo, so each parent
            // needs at least two children.
            _creatTriggers = new Niao_Bird_CreatTrigger[4];
            for (int i = 0; i < 2; i++)
            {
                var sp1 = AddWidget<Niao_Bird_CreatTrigger>(SpawnParentOne.GetChild(i));
                sp1.Init(AddCreateCount);
                _creatTriggers[i] = sp1;
            }

            for (int i = 0; i < 2; i++)
            {
                var sp2 = AddWidget<Niao_Bird_CreatTrigger>(SpawnParentTwo.GetChild(i));
                sp2.Init(AddCreateCount);
                _creatTriggers[i + 2] = sp2;
            }

            _bird = AddWidget<Niao_Bird_Flying>(BirdTf);
            _bird.Init(StopAndStart, StartLoopTips, Crash, Word);
            Physics.gravity = new Vector3(0, _gravity, 0);
            //创建带碰撞物体
            int childCount = pageItem.childCount - 3;
            _passes = new PassThroughItemControl[childCount];
            _allMoveObjs = new Transform[childCount];
            for (int i = 0; i < _allMoveObjs.Length; i++)
            {
                _allMoveObjs[i] = pageItem.GetChild(i);
            }

            for (int i = 0; i < childCount - 2; i++)
            {
                _passes[i] = AddWidget<PassThroughItemControl>(_allMoveObjs[i]);
            }

            _passes[childCount - 2] = AddWidget<PassThroughItemControl>(MoveTransform.GetChild(0));
            _passes[childCount - 1] = AddWidget<PassThroughItemControl>(MoveTransform.GetChild(1));
            _movingWaterAndShores = new MovingWaterAndShore[2];
            _movingWaterAndShores[0] = AddWidget<MovingWaterAndShore>(_allMoveObjs[childCount - 2]);
            _movingWaterAndShores[1] = AddWidget<MovingWaterAndShore>(_allMoveObjs[childCount - 1]);
            _movingWaterAndShores[0].Init(_movingWaterAndShores[1].transform);
            _movingWaterAndShores[1].Init(_movingWaterAndShores[0].transform);
            // Templates that CreatPrefab clones at random.
            _trees = new GameObject[BarrierParent.childCount];
            for (int i = 0; i < _trees.Length; i++)
            {
                _trees[i] = BarrierParent.GetChild(i).gameObject;
            }
        }

        /// <summary>
        /// Word is active only while the effect is built, then hidden; the bird shows it on every
        /// third tap. The prefab load blocks on Result.
        /// </summary>
        void LoadCharacterEffect(string character)
        {
            Word.SetActive(true);
            GameObject effectPrefab =
                UnityEngine.Object.Instantiate(AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab", default(XPI.Res.ReleasePolicy)).Result
                    , Word
                        .transform);
            CharacterEffectWidget cew = AddWidget<CharacterEffectWidget>(effectPrefab.transform);
            cew.GetCharacterEffect(character, CharacterEffectType.少位移字);
            cew.SetOutLineColor(ColorType.粉色);
            cew.SetFaceSoftness(0f);
            cew.SetFaceDilate(0.54f);
            Word.SetActive(false);
        }

        /// <summary>
        /// Hits 1 to 3 each spawn a tree at the trigger; hit 4 spawns nothing; hit 5 schedules the
        /// end point 1.5 s later; later hits do nothing.
        /// </summary>
        void AddCreateCount(Transform tf)
        {
            _creatCount++;
            if (_creatCount < 4)
            {
                CreatPrefab(tf);
            }

            if (_creatCount == 5)
            {
                DOTween.Sequence()
                    .AppendInterval(1.5f)
                    .AppendCallback(() => { _bird.ShowEnd(); })
                    .SetLink(gameObject);
            }
        }

        public void CreatPrefab(Transform tf)
        {
            // Clones a random template and pops it in from zero scale over 0.2 s.
            GameObject go = UnityEngine.Object.Instantiate(_trees.GetRandom(), tf);
            go.SetActive(true);
            go.transform.localScale = Vector3.zero;
            go.transform.DOScale(1, 0.2f).SetLink(go);
        }

        public void GameStartInit()
        {
            ILRSTunnel.CurrentScene.Coroutine.Add(RefSObject, StartCor());
        }

        /// <summary>
        /// The intro: parenting the course under MoveTransform lets one Translate move it all. The
        /// intro voice plays after 0.5 s and its length plus 0.3 s is waited before the guide, hint
        /// loop and screen-tap listener start.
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
            var key = "z_0x9e1f.seg/audio/voice/vxzniao001.ogg";
            yield return Coro.Wait(Audio.Voice.Play(key).Length + 0.3f);
            if (!ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", GeuidePos.position);
            }

            StartHint("z_0x9e1f.seg/audio/voice/vxzniao002.ogg");
            _isLoopVioce = true;
            AppCore.UI.Show(UIs.FrmScreenDownCheck);
            AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event_tv_enter");
                RemoteControlManager.IsShowCursor = false;
            }
        }

        /// <summary>
        /// The voice plays at once; each loop waits its length plus 5 s and plays it again,
        /// forever. A 3 s clip plays at 0, 8, 16 s.
        /// </summary>
        void StartHint(string key = "z_0x9e1f.seg/audio/voice/vxzniao002.ogg")
        {
            StopHint();
            _hintTween = DOTween.Sequence().AppendInterval(Audio.Voice.Play(key).Length + 5f).AppendCallback(() =>
            {
                Audio.Voice.Play(key);
            }).SetLoops(-1).SetLink(gameObject);
        }

        void StopHint()
        {
            _hintTween?.Kill();
        }

        /// <summary>
        /// Taps the bird refuses are dropped. The first accepted tap stops the intro hint, starts
        /// the scroll and the DoubleClick tutorial.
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
                RefSObject.StartCor(DoubleClick());
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                _isUpdte = true;
                SetUpdteTrue();
            }

            _isClick = true;
            _bird.Click();
        }

        /// <summary>
        /// After the first tap the bird flies for 1 s and then everything pauses: scroll stops, the
        /// bird loses physics, and the guide and a second hint appear. The 0.05 s wait and the
        /// clear keep the first tap from counting. Any later tap resumes play once time passes 1.2
        /// s, and the collider is enabled 1 s after resuming.
        /// </summary>
        IEnumerator DoubleClick()
        {
            yield return Coro.Wait(0.05f);
            float time = 0f;
            _isClick = false;
            while (true)
            {
                time += Time.deltaTime;
                if (time >= 1f)
                {
                    if (!_isOnce)
                    {
                        _isOnce = true;
                        StopAndStart(false);
                        UnityEngine.Object.Destroy(_bird.gameObject.GetComponent<Rigidbody>());
                        if (!ChineseCharacterUtility.IsTV())
                        {
                            AppCore.Facade.SendNotification("guidecmds_show_click_guide", GeuidePos.position);
                        }

                        StartHint("z_0x9e1f.seg/audio/voice/vxzniao003.ogg");
                    }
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
                    break;
                }
                yield return null;
            }
        }

        /// <summary>
        /// Runs after the bird's third floor hit, while it is parked: every 5 s it replays the hint
        /// and guide. A tap restores physics and the scroll, and enables the collider 1 s later.
        /// </summary>
        IEnumerator LoopTips()
        {
            float time = 0f;
            _isClick = false;
            while (true)
            {
                time += Time.deltaTime;
                if (time >= 5f)
                {
                    time = 0f;
                    Audio.Voice.Play("z_0x9e1f.seg/audio/voice/vxzniao002.ogg");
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
                    break;
                }
                yield return null;
            }
        }

        private ILRSCoroutine.CoroutineID _loopTipsCor;
        public void StartLoopTips()
        {
            _loopTipsCor = ChineseCharacterUtility.StartCor(RefSObject, LoopTips());
        }

        public void StopLoopTips()
        {
            _loopTipsCor.RemoveCor();
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// Lets the pass items and the water/shore pair move; FixedUpdate moves MoveTransform only
        /// while _isUpdte.
        /// </summary>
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
                MoveTransform.Translate(Vector3.right * _speed);
            }
        }

        /// <summary>
        /// true resumes all movement, false stops the course, the pass items and the water/shore
        /// pair.
        /// </summary>
        public void StopAndStart(bool bo)
        {
            if (bo)
            {
                SetUpdteTrue();
                _isUpdte = true;
            }
            else
            {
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
        }

        public void Crash()
        {
            RefSObject.StartCor(XXXX());
        }

        /// <summary>
        /// Reverses the scroll for 0.5 s so the course backs away from the obstacle, then restores
        /// the normal direction whether or not scrolling is active.
        /// </summary>
        IEnumerator XXXX()
        {
            _speed = 0.03f;
            yield return Coro.Wait(0.5f);
            _speed = -0.03f;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleFixedUpdateEvent(FixedUpdate);

            // A saved zero vector is replaced with -9.8 downward before being restored.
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

        #region 完成游戏

        /// <summary>
        /// The bird stops its physics and faces yaw 90 while the course scrolls 1.1 s more. Then
        /// scrolling and tips stop, the bird flies to the end, and after the closing voice plus 1.3
        /// s the bird, the first child of BirdMom and the end stump are hidden. The finish effect
        /// is shown, and finishGame runs 1.5 s later.
        /// </summary>
        IEnumerator FinishGameCor()
        {
            _bird.DestroyRigibody();
            _bird.transform.localEulerAngles = new Vector3(0, 90, 0);
            yield return Coro.Wait(1.1f);
            _isUpdte = false;
            StopLoopTips();
            _bird.FlyingToEndTarget();
            yield return Coro.Wait(Audio.Voice.Play("z_0x9e1f.seg/audio/voice/vxzniao004.ogg").Length +
                                   1.3f);
            _bird.BirdMom.transform.GetChild(0).gameObject.SetActive(false);
            _bird.gameObject.SetActive(false);
            FinalStump.SetActive(false);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(1.5f);
            _finishGame?.Invoke();
        }

        public void EnterDeleteTrigger()
        {
            RefSObject.StartCor(FinishGameCor());
        }

        #endregion

        #region base

        protected Niao_Bird_GameController(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Names are searched under this transform; FindOutside searches the parent for the course,
        /// guide, trigger and spawn objects.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = FindObject("CameraPos", transform).transform;
            BirdTf = FindObject("汉字新字教学@小鸟_NOani_0", transform).transform;
            Word = FindObject("字", transform);
            FindOutside(transform.parent);
        }

        public void FindOutside(Transform outParent)
        {
            MoveTransform = FindObject("移动物体", outParent).transform;
            GeuidePos = FindObject("手指", outParent).transform;
            DeleteTrigger = FindObject("消除", outParent).transform;
            BarrierParent = FindObject("障碍物", outParent).transform;
            FinalStump = FindObject($"PageItems/新字教学-第16课场景-汉字鸟-地面 (1)/终点", outParent);
            SpawnParentOne = FindObject($"PageItems/新字教学-第16课场景-汉字鸟-地面", outParent).transform;
            SpawnParentTwo = FindObject($"PageItems/新字教学-第16课场景-汉字鸟-地面 (1)", outParent).transform;
        }

        #endregion
    }
}
