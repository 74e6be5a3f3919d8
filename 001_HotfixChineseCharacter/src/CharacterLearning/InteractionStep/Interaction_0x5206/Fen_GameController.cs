/*
 * Runs a boomerang mini-game: a monster drops in, the player swipes to throw the boomerang, and
 * hit monsters leave play until two piggy banks shake to end the round. InitFinder and FindOutside
 * look up scene objects, Init loads the character effect and path points, and StartGame spawns the
 * first monster, wires the Fen_Boomerang callbacks and, after the intro voice, enables input.
 * DownScreen and UpScreen take screen presses and releases and drive Shoot, while the boomerang
 * reports misses, hits and when it may be thrown again. Each monster is given Next as its
 * callback, which spawns the later waves and, on its sixth call, runs PigShake and then the finish
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5206 {

    public class Fen_GameController : BaseWidgetWithSObject {
        /// <summary>
        /// Set once in InitFinder and FindOutside; the outside objects are looked up under the
        /// parent transform, so that parent must hold PageItems, GuidePostion, left and right.
        /// </summary>
        public Transform Boomerang { get; private set; }
        public GameObject MonsterPrefab { get; private set; }
        public Transform GuidePoint { get; private set; }
        public Transform LeftPig { get; private set; }
        public Transform RightPig { get; private set; }
        public Transform Left { get; private set; }
        public Transform Right { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        public Transform PathOne { get; private set; }
        public Transform PathTwo { get; private set; }
        public GameObject AllowEffect { get; private set; }
        public GameObject LightPigEffect { get; private set; }

        /// <summary>
        /// Net misses: raised by each miss the boomerang reports, lowered by each hit, never below
        /// zero; read by ChangeSpeed.
        /// </summary>
        private int _worngCount;
        /// <summary>
        /// Number of Next calls; the values 1, 3 and 6 trigger the second wave, the third wave and
        /// the ending.
        /// </summary>
        private int _encount;
        /// <summary>
        /// Misses since the last hit; Hit resets it to zero.
        /// </summary>
        private int _continueWorngCount;

        private Action _overFunction;

        /// <summary>
        /// True from the boomerang's first rise until the first shot, while the drag guide and hint
        /// loop are shown.
        /// </summary>
        private bool _isGuide;
        /// <summary>
        /// Gate for Shoot: cleared on each shot and by PigShake, set again through the boomerang's
        /// CanClick callback.
        /// </summary>
        private bool _isCanClick;
        /// <summary>
        /// Set when the third wave spawns; ChangeSpeed does nothing before that.
        /// </summary>
        private bool _isThird;
        /// <summary>
        /// Set by PigShake so later releases neither shoot nor start tips.
        /// </summary>
        private bool _isFinished;
        private Vector2 _downPoint;
        /// <summary>
        /// Pending Tips coroutine, restarted on each release and cancelled on each press.
        /// </summary>
        private ILRSCoroutine.CoroutineID _tipsCor;

        /// <summary>
        /// Monsters still in play; Hit removes the struck one, so it no longer receives speed
        /// changes.
        /// </summary>
        private List<Fen_Monster> _monsterCtrls;
        private GameObject _characterEffect;
        private Fen_Boomerang _boomerangCtrl;

        /// <summary>
        /// First two children of each pig's path transform, handed to every monster.
        /// </summary>
        private Transform[] _pathOne;
        private Transform[] _pathTwo;
        /// <summary>
        /// Looping hint voice sequence started by StartHint.
        /// </summary>
        private Tween _hintTween;

        protected Fen_GameController(Transform transform) : base(transform) { }

        /// <summary>
        /// The boomerang, monster prefab and character holder are found under this widget;
        /// everything else comes from the parent through FindOutside.
        /// </summary>
        protected override void InitFinder() {
            base.InitFinder();
            Boomerang = BaseView.FindObject("回力镖/新汉字-新字教学-第36课道具-回旋镖", transform).transform;
            MonsterPrefab = BaseView.FindObject("怪物预制体", transform);
            CharacterEffect = BaseView.FindObject("字", transform);
            FindOutside(transform.parent);
        }

        public void FindOutside(Transform outParent) {
            GuidePoint = BaseView.FindObject("GuidePostion", outParent).transform;
            LeftPig = BaseView.FindObject("PageItems/背景/猪左", outParent).transform;
            PathOne = BaseView.FindObject("PageItems/背景/猪左/新汉字-新字教学-第36课道具-储钱罐L/路径", outParent).transform;
            PathTwo = BaseView.FindObject("PageItems/背景/猪右/新汉字-新字教学-第36课道具-储钱罐R/路径", outParent).transform;
            RightPig = BaseView.FindObject("PageItems/背景/猪右", outParent).transform;
            Left = BaseView.FindObject("left", outParent).transform;
            Right = BaseView.FindObject("right", outParent).transform;
            AllowEffect = BaseView.FindObject("PageItems/背景/箭头发光效果", outParent);
            LightPigEffect = BaseView.FindObject("PageItems/背景/粒子发光效果", outParent);
        }

        /// <summary>
        /// Must run before StartGame: CreateMonster passes _characterEffect and both path arrays to
        /// each monster, and Hit and Next use _monsterCtrls. Each path transform needs at least two
        /// children.
        /// </summary>
        public void Init(string character, Action overFunction) {
            _overFunction = overFunction;
            LoadCharacterEffect(character);
            _pathOne = new Transform[2];
            _pathTwo = new Transform[2];
            for (int i = 0; i < 2; i++) {
                _pathOne[i] = PathOne.GetChild(i);
                _pathTwo[i] = PathTwo.GetChild(i);
            }

            _monsterCtrls = new List<Fen_Monster>();
        }

        /// <summary>
        /// One monster is spawned, rises to local Y 0.5 in 0.5 s, settles to 0.1 in 0.2 s and then
        /// idles. The boomerang widget reports a miss, a bool for whether it may be thrown, and the
        /// GameObject it struck.
        /// </summary>
        public void StartGame() {
            var monsterCtrl = CreateMonster();
            _monsterCtrls.Add(monsterCtrl);
            _boomerangCtrl = this.AddWidget<Fen_Boomerang>(Boomerang.transform);
            _boomerangCtrl.Init(() => AddWorngCount(), (y) => CanClick(y), (z) => Hit(z));
            monsterCtrl.transform.DOLocalMoveY(0.5f, 0.5f).SetEase(Ease.OutSine).SetLink(monsterCtrl.gameObject).OnComplete(() => {
                monsterCtrl.transform.DOLocalMoveY(0.1f, 0.2f).SetLink(monsterCtrl.gameObject).OnComplete(()=>monsterCtrl.Idle());
            });
            // The intro voice starts here and its length is passed along with the callback, which
            // spins the boomerang 810 degrees while its parent rises to 1.36. Only when that rise
            // completes are the guide, hint loop, input flag and screen press and release
            // registrations turned on.
            ChineseCharacterUtility.Invoke(RefSObject, () => {
                Boomerang.DOLocalRotate(new Vector3(0, 810, 0), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.OutSine).SetLink(Boomerang.gameObject);
                Boomerang.parent.DOLocalMoveY(1.36f, 0.5f).SetLink(Boomerang.gameObject).OnComplete(() => {
                    ShowDragGuide();
                    StartHint();
                    _isGuide = true;
                    _isCanClick = true;
                    AppCore.UI.Show(UIs.FrmScreenDownCheck);
                    AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
                    AppCore.Facade.SendNotification("screendowncmds_register_up_screen_event");
                    AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event_tv_enter");
                    AppCore.Facade.SendNotification("screendowncmds_register_up_screen_event_tv_enter");
                });
            }, Audio.Voice.Play("z_0x5206.seg/audio/voice/vxzfen001.ogg").Length);
        }

        /// <summary>
        /// Plays the prompt once now, then loops forever: wait the clip length plus 5 seconds, play
        /// it again. A 3 s clip replays every 8 s. StopHint runs first so only one loop exists, and
        /// SetLink kills the loop with this widget.
        /// </summary>
        private void StartHint() {
            StopHint();
            var key = ChineseCharacterUtility.IsTV() ? "z_0x5206.seg/audio/voice/vtvfen001.ogg" : "z_0x5206.seg/audio/voice/vxzfen002.ogg";    
            var time = Audio.Voice.Play(key).Length + 5;
            _hintTween = DOTween.Sequence().AppendInterval(time).AppendCallback(() => Audio.Voice.Play(key)).SetLoops(-1).SetLink(gameObject);
        }

        /// <summary>
        /// Killing an already killed tween is harmless in DOTween, so this can be called
        /// repeatedly; the field keeps its reference.
        /// </summary>
        private void StopHint() {
            if (_hintTween != null)
                _hintTween.Kill();
        }

        /// <summary>
        /// The instance starts at the prefab's local pose under this widget; each caller animates
        /// it into place.
        /// </summary>
        private Fen_Monster CreateMonster() {
            GameObject obj = GameObject.Instantiate(MonsterPrefab, transform);
            var monsterCtrl = this.AddWidget<Fen_Monster>(obj.transform);
            monsterCtrl.Init(_characterEffect, AllowEffect, LightPigEffect, () => Next(), _pathOne, _pathTwo);
            return monsterCtrl;
        }

        /// <summary>
        /// Loads the prefab synchronously through Result and builds a pink character with a white
        /// outline. The instance is then hidden at 0.7 scale before being handed to the monsters.
        /// </summary>
        private void LoadCharacterEffect(string character) {
            CharacterEffect.SetActive(true);
            var obj = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result;
            _characterEffect = GameObject.Instantiate(obj, CharacterEffect.transform);
            var charCtrl = this.AddWidget<CharacterEffectWidget>(_characterEffect.transform);
            charCtrl.GetCharacterEffect(character, CharacterEffectType.少位移字);
            charCtrl.SetFaceColor(ColorType.粉色);
            charCtrl.SetOutLineColor(Color.white);

            _characterEffect.SetActive(false);
            _characterEffect.transform.localScale = Vector3.one * 0.7f;
        }

        /// <summary>
        /// No drag guide on TV. The guide runs from 1 unit below to 1 unit above the guide point;
        /// building the points from Vector2 sets their z to 0.
        /// </summary>
        private void ShowDragGuide() {
            if (ChineseCharacterUtility.IsTV())
                return;
            var pos = GuidePoint.transform;
            Vector3 a = new Vector2(pos.position.x, pos.position.y - 1f);
            Vector3 b = new Vector2(pos.position.x, pos.position.y + 1f);
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", a, b);
        }

        /// <summary>
        /// Called by the boomerang on a miss; both counters go up before speeds are re-evaluated.
        /// </summary>
        private void AddWorngCount() {
            _worngCount++;
            _continueWorngCount++;
            ChangeSpeed();
        }

        private void CanClick(bool isCanClick) {
            _isCanClick = isCanClick;
        }

        /// <summary>
        /// Only a monster in the list counts, and any other object is ignored. The loop breaks
        /// right after Remove, so the shifted list is not iterated further. A hit clears the miss
        /// streak and takes one off the net misses, clamped at zero.
        /// </summary>
        private void Hit(GameObject obj) {
            Fen_Monster monsterCtrl = null;
            for (int i = 0; i < _monsterCtrls.Count; i++) {
                monsterCtrl = _monsterCtrls[i];
                if (obj == monsterCtrl.gameObject) {
                    _monsterCtrls.Remove(monsterCtrl);
                    monsterCtrl.OnHit();
                    _continueWorngCount = 0;
                    _worngCount--;
                    if (_worngCount <= 0)
                        _worngCount = 0;
                    ChangeSpeed();
                    break;
                }
            }

        }

        /// <summary>
        /// Third wave only. Monsters slow down when net misses reach 2, or on a single fresh miss;
        /// otherwise they run at normal speed. Trace: miss gives 1,1 and slow; hit gives 0,0 and
        /// normal; miss, miss gives 2,2 and slow; hit gives 1,0 and normal.
        /// </summary>
        private void ChangeSpeed() {
            if (_isThird) {
                if (_worngCount >= 2 || (_continueWorngCount == 1 && _worngCount == 1)) {
                    for (int i = 0; i < _monsterCtrls.Count; i++) {
                        _monsterCtrls[i].SlowSpeed();
                    }
                } else {
                    for (int i = 0; i < _monsterCtrls.Count; i++) {
                        _monsterCtrls[i].NormolSpeed();
                    }
                }
            }
        }

        /// <summary>
        /// A press cancels any pending tip and hides the guide; the position is kept for UpScreen.
        /// </summary>
        public void DownScreen(Vector2 pos) {
            _downPoint = pos;
            ChineseCharacterUtility.RemoveCor(_tipsCor);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// Ignored after PigShake. On devices other than TV, each release restarts the 7 s tip
        /// timer.
        /// </summary>
        public void UpScreen(Vector2 pos) {
            if (_isFinished)
                return;
            ChineseCharacterUtility.RemoveCor(_tipsCor);
            if (!ChineseCharacterUtility.IsTV()) {
                _tipsCor = ChineseCharacterUtility.StartCor(RefSObject, Tips());
            }
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            // Distance is never negative, so every release that reaches this line calls Shoot,
            // which then applies its own gate.
            if (Vector2.Distance(_downPoint, pos) >= 0)
                Shoot();
        }

        /// <summary>
        /// Runs only if no press cancels it within 7 seconds: it replays the prompt and shows a
        /// drag guide around this widget's own position, keeping its z.
        /// </summary>
        private IEnumerator Tips() {
            yield return Coro.Wait(7);
            Audio.Voice.Play("z_0x5206.seg/audio/voice/vxzfen002.ogg");
            var pos = transform;
            Vector3 a = new Vector3(pos.position.x, pos.position.y - 1f, pos.position.z);
            Vector3 b = new Vector3(pos.position.x, pos.position.y + 1f, pos.position.z);
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", a, b);
        }

        /// <summary>
        /// The first shot also ends the guide phase by hiding the guide and stopping the hint loop.
        /// </summary>
        public void Shoot() {
            if (!_isCanClick)
                return;
            _isCanClick = false;

            _boomerangCtrl.Shoot();

            if (_isGuide) {
                _isGuide = false;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                StopHint();
            }
        }

        /// <summary>
        /// Call 1 spawns two monsters at speed 1, call 3 spawns three at 0.8 scale and speed 0.5
        /// and enables adaptive speed, and call 6 ends the game. Other counts do nothing; 1 + 2 + 3
        /// monsters are spawned in all.
        /// </summary>
        public void Next() {
            _encount++;

            if (_encount == 1) {
                var monsterCtrl = CreateMonster();
                monsterCtrl.transform.DOLocalMove(new Vector3(-0.6f, 0.5f, -0.7f), 0.5f).SetEase(Ease.OutSine).SetLink(monsterCtrl.gameObject).OnComplete(() => {
                    monsterCtrl.transform.DOLocalMoveY(0.1f, 0.2f).SetLink(monsterCtrl.gameObject).OnComplete(()=> {
                        // The first second-wave monster gets a movement range of -2 to 2; the
                        // second one's range is left unset here.
                        monsterCtrl.Move(1f);
                        monsterCtrl.IsMonstMove = true;
                        monsterCtrl.MaxDis = 2f;
                        monsterCtrl.MinDis = -2f;
                    });
                });

                var monsterCtrl2 = CreateMonster();
                monsterCtrl2.transform.DOLocalMove(new Vector3(0.6f, 0.5f, 1.2f), 0.5f).SetEase(Ease.OutSine).SetLink(monsterCtrl2.gameObject).OnComplete(() => {
                    monsterCtrl2.transform.DOLocalMoveY(0.1f, 0.2f).SetLink(monsterCtrl2.gameObject).OnComplete(() => {
                        monsterCtrl2.Move(1f);
                        monsterCtrl2.IsMonstMove = true;
                    });
                });
                // Added straight away, before the entrance tweens finish, so Hit can already match
                // them.
                _monsterCtrls.Add(monsterCtrl);
                _monsterCtrls.Add(monsterCtrl2);
            } else if (_encount == 3) {
                _isThird = true;
                var monsterCtrl = CreateMonster();
                // Third-wave monsters are smaller and move at half the second wave's speed.
                monsterCtrl.transform.localScale = Vector3.one * 0.8f;
                monsterCtrl.transform.DOLocalMove(new Vector3(-1.5f, 0.5f, 0), 0.5f).SetEase(Ease.OutSine).SetLink(monsterCtrl.gameObject).OnComplete(() => {
                    monsterCtrl.transform.DOLocalMoveY(0.1f, 0.2f).SetLink(monsterCtrl.gameObject).OnComplete(() => {
                        monsterCtrl.Move(0.5f);
                        monsterCtrl.IsMonstMove = true;
                        monsterCtrl.MaxDis = 2f;
                        monsterCtrl.MinDis = -2f;
                    });
                });

                var monsterCtrl2 = CreateMonster();
                monsterCtrl2.transform.localScale = Vector3.one * 0.8f;
                monsterCtrl2.transform.DOLocalMove(new Vector3(1.5f, 0.5f, 1.2f), 0.5f).SetEase(Ease.OutSine).SetLink(monsterCtrl2.gameObject).OnComplete(() => {
                    monsterCtrl2.transform.DOLocalMoveY(0.1f, 0.2f).SetLink(monsterCtrl2.gameObject).OnComplete(() => {
                        monsterCtrl2.Move(0.5f);
                        monsterCtrl2.IsMonstMove = true;
                        monsterCtrl2.MaxDis = 2f;
                        monsterCtrl2.MinDis = -2f;
                    });
                });

                var monsterCtrl3 = CreateMonster();
                monsterCtrl3.transform.localScale = Vector3.one * 0.8f;
                monsterCtrl3.transform.DOLocalMove(new Vector3(0, 0.5f, -1.2f), 0.5f).SetEase(Ease.OutSine).SetLink(monsterCtrl3.gameObject).OnComplete(() => {
                    monsterCtrl3.transform.DOLocalMoveY(0.1f, 0.2f).SetLink(monsterCtrl3.gameObject).OnComplete(() => {
                        monsterCtrl3.Move(0.5f);
                        monsterCtrl3.IsMonstMove = true;
                        monsterCtrl3.MaxDis = 2f;
                        monsterCtrl3.MinDis = -2f;
                    });
                });
                _monsterCtrls.Add(monsterCtrl);
                _monsterCtrls.Add(monsterCtrl2);
                _monsterCtrls.Add(monsterCtrl3);
            } else if (_encount == 6) {
                PigShake();
            }
        }

        /// <summary>
        /// Ends the round: input is turned off, _isFinished makes releases ignored, and the tip
        /// coroutine is cancelled. The boomerang drops to -1 while spinning, and both pigs turn,
        /// move to the left and right markers, then shake on x by 15 degrees each way for 0.6 s.
        /// </summary>
        public void PigShake() {
            _isCanClick = false;
            _isFinished = true;
            LeftPig.GetChild(0).GetChild(0).gameObject.SetActive(false);
            LeftPig.DOLocalRotate(new Vector3(0, 240, 0), 0.5f, RotateMode.Fast).SetLink(LeftPig.gameObject);
            Boomerang.parent.DOLocalMoveY(-1f, 0.5f).SetLink(Boomerang.gameObject);
            Boomerang.DOLocalRotate(new Vector3(0, 810, 0), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.OutSine).SetLink(Boomerang.gameObject);
            ChineseCharacterUtility.RemoveCor(_tipsCor);
            // The left pig's arrival plays the sound; each shake step is a separate appended
            // tween, so the steps run in order.
            DOTween.Sequence().SetLink(LeftPig.gameObject)
                .Append(LeftPig.DOMove(Left.localPosition, 0.5f).SetLink(LeftPig.gameObject).OnComplete(() => Audio.Sound.Play("z_0x5206.seg/audio/sound/sfxcgxzfen10303.ogg")))
                .Append(LeftPig.DOLocalRotate(new Vector3(-15, 240, 0), 0.05f).SetLink(LeftPig.gameObject))
                .Append(LeftPig.DOLocalRotate(new Vector3(15, 240, 0), 0.1f).SetLink(LeftPig.gameObject))
                .Append(LeftPig.DOLocalRotate(new Vector3(-15, 240, 0), 0.1f).SetLink(LeftPig.gameObject))
                .Append(LeftPig.DOLocalRotate(new Vector3(15, 240, 0), 0.1f).SetLink(LeftPig.gameObject))
                .Append(LeftPig.DOLocalRotate(new Vector3(-15, 240, 0), 0.1f).SetLink(LeftPig.gameObject))
                .Append(LeftPig.DOLocalRotate(new Vector3(15, 240, 0), 0.1f).SetLink(LeftPig.gameObject))
                .Append(LeftPig.DOLocalRotate(new Vector3(0, 240, 0), 0.05f).SetLink(LeftPig.gameObject));

            RightPig.GetChild(0).GetChild(0).gameObject.SetActive(false);
            RightPig.DOLocalRotate(new Vector3(0, -60, 0), 0.5f, RotateMode.Fast).SetLink(RightPig.gameObject);
            DOTween.Sequence().SetLink(RightPig.gameObject)
                .Append(RightPig.DOMove(Right.localPosition, 0.5f).SetLink(RightPig.gameObject))
                .Append(RightPig.DOLocalRotate(new Vector3(-15, -60, 0), 0.05f).SetLink(RightPig.gameObject))
                .Append(RightPig.DOLocalRotate(new Vector3(15, -60, 0), 0.1f).SetLink(RightPig.gameObject))
                .Append(RightPig.DOLocalRotate(new Vector3(-15, -60, 0), 0.1f).SetLink(RightPig.gameObject))
                .Append(RightPig.DOLocalRotate(new Vector3(15, -60, 0), 0.1f).SetLink(RightPig.gameObject))
                .Append(RightPig.DOLocalRotate(new Vector3(-15, -60, 0), 0.1f).SetLink(RightPig.gameObject))
                .Append(RightPig.DOLocalRotate(new Vector3(15, -60, 0), 0.1f).SetLink(RightPig.gameObject))
                .Append(RightPig.DOLocalRotate(new Vector3(0, -60, 0), 0.05f).SetLink(RightPig.gameObject));
            // The finish callback runs once the closing voice's length has passed, and is skipped
            // if this widget is destroyed first, because the sequence is linked to it.
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            DOTween.Sequence().AppendInterval(Audio.Voice.Play("z_0x5206.seg/audio/voice/vxzfen003.ogg").Length).AppendCallback(() => {
                _overFunction?.Invoke();
            }).SetLink(gameObject);
        }

    }
}
