/*
 * Runs a disc-throwing mini game on two monsters. Init must come first to create the role manager
 * and both monsters; StartGame then plays the intro, and SpeakOver arms throwing. Each screen-down
 * notice or TV OK/UP press goes to DownScreen, which spawns a clone of the hidden Frisbee template
 * whose trigger calls HitMonster and then IsGameOver. _isDown gates throws, and _enterCount counts
 * throws since the last hit, deciding when monster 1 starts walking and when monsters leave normal
 * speed. When both monsters are clear, the role speaks, climbs the path and calls the finish
 * callback.
 */
using System.Collections;
using App.Main;
using Babybus.CodingTools;
using Babybus.Evo;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e0a
{
    public class Shang_GameController : BaseWidgetWithSObject
    {
        public Transform RoleTf { get; private set; }
        public GameObject Frisbee { get; private set; }
        public Transform GuidePos { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        public Transform ClimbPathParent { get; private set; }
        /// <summary>
        /// Created in Init from the first two children of this transform. Index 1 is set walking by
        /// the first throw after the start or after a hit.
        /// </summary>
        private Shang_Monster[] _monsters;
        private Shang_RoleManager _roleCtrl;
        /// <summary>
        /// A throw is allowed only while this is true; DownScreen and each hit clear it, and it is
        /// set again after each disc and each hit unless both monsters are cleared.
        /// </summary>
        private bool _isDown;
        private System.Action _finishCallBack;
        /// <summary>
        /// Throws made since the game started or since the last hit; HitMonster resets it to 0.
        /// </summary>
        private int _enterCount;
        /// <summary>
        /// Handle of the repeating click-guide coroutine, kept so StopGuide can remove it before a
        /// new one starts.
        /// </summary>
        private ILRSCoroutine.CoroutineID _guideCor;
        private GameObject _characterEffect;
        private Tween _hintTween;

        protected Shang_GameController(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Frisbee = BaseView.FindObject("新汉字-新字教学-第10课场景-汉字上下", transform);
            CharacterEffect = BaseView.FindObject("字", transform);
            ClimbPathParent = BaseView.FindObject("爬楼梯点", transform).transform;
            GuidePos = BaseView.FindObject("GuidePostion", transform).transform;
            FindOutside(transform.parent);
        }

        public void FindOutside(Transform outParent)
        {
            RoleTf = BaseView.FindObject("PageItems/阿乌", outParent).transform;
        }

        /// <summary>
        /// Must run before StartGame, which uses the monsters and role manager created here. The
        /// monster loop needs at least two children under this transform.
        /// </summary>
        public void Init(string character, System.Action finishCallBack)
        {
            _finishCallBack = finishCallBack;
            _roleCtrl=AddWidget<Shang_RoleManager>(RoleTf);
            _monsters=new Shang_Monster[2];
            for (int i = 0; i < _monsters.Length; i++)
            {
                _monsters[i]=AddWidget<Shang_Monster>(transform.GetChild(i));
            }
            LoadCharacterEffect(character);
            Frisbee.SetActive(false);
        }

        public void StartGame()
        {
            ChineseCharacterUtility.StartCor(RefSObject, StartCor());
        }
        
        private IEnumerator StartCor()
        {
            ShowMonsters();
            yield return Coro.Wait(1f);
            _roleCtrl.Speak();
            // Waits for the full intro voice plus 0.3 s; for a 2 s clip, SpeakOver starts 2.3 s
            // after Speak.
            yield return Coro.Wait(Audio.Voice.Play("z_0x4e0a.seg/audio/voice/vxzshang001.ogg").Length + 0.3f);
            SpeakOver();
        }

        public void ShowMonsters()
        {
            for (int i = 0; i < _monsters.Length; i++)
            {
                _monsters[i].Init(transform);
            }
        }

        /// <summary>
        /// Turns the role forward over 0.3 s and only then arms the game: throws allowed, monsters
        /// stopped, guide, hint and screen-down check shown, and TV buttons listened to.
        /// </summary>
        public void SpeakOver()
        {
            _roleCtrl.RoleAnimator.transform.DOLocalRotate(Vector3.zero, 0.3f).SetLink(_roleCtrl.gameObject).OnComplete(
                () =>
                {
                    _roleCtrl.TakeOut();
                    _roleCtrl.FrisbeeAnimator.gameObject.SetActive(true);
                    _isDown = true;
                    _monsters[1].IsMonstMove = false;
                    _monsters[0].IsMonstMove = false;
                    _monsters[1].Walk(false);
                    _monsters[0].Walk(false);
                    AppCore.Facade.SendNotification("guidecmds_show_click_guide", GuidePos.position);
                    StartHint();
                    AppCore.UI.Show(UIs.FrmScreenDownCheck);
                    AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
                    TVListenSwitch(true);
                });
        }

        private void StartHint()
        {
            StopHint();
            // The clip plays once now, and its length plus 5 s sets the gap. For a 3 s clip the
            // hint repeats every 8 s, because SetLoops(-1) keeps looping until the tween is
            // killed.
            float time = Audio.Voice.Play("z_0x4e0a.seg/audio/voice/vxzshang003.ogg").Length + 5;
            _hintTween = DOTween.Sequence().AppendInterval(time)
                .AppendCallback(() => Audio.Voice.Play("z_0x4e0a.seg/audio/voice/vxzshang003.ogg")).SetLoops(-1)
                .SetLink(gameObject);
        }

        private void StopHint()
        {
            if (_hintTween != null)
            {
                _hintTween.Kill();
            }
        }

        private void LoadCharacterEffect(string character)
        {
            CharacterEffect.SetActive(true);
            GameObject prefab=AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result;
            _characterEffect=UnityEngine.Object.Instantiate(prefab, CharacterEffect.transform);
            CharacterEffectWidget effectWidget=AddWidget<CharacterEffectWidget>(_characterEffect.transform);
            effectWidget.GetCharacterEffect(character,CharacterEffectType.少位移字);
            effectWidget.SetFaceColor(ColorType.粉色);
            effectWidget.SetOutLineColor(Color.white);
            _characterEffect.SetActive(false);
        }

        private void StopGuide()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            ChineseCharacterUtility.RemoveCor(_guideCor);
        }

        /// <summary>
        /// Entry point for a throw. It closes input at once, restarts the guide timer, launches the
        /// disc and replays the character effect.
        /// </summary>
        public void DownScreen()
        {
            if (!_isDown)
            {
                return;
            }

            _isDown = false;
            Audio.Sound.Play("z_0x4e0a.seg/audio/sound/sfxcgxzshang08103.ogg");
            _roleCtrl.Shoot();
            StopGuide();
            _guideCor = ChineseCharacterUtility.StartCor(RefSObject, GuideCor());
            ChineseCharacterUtility.StartCor(RefSObject, Shootting());
            PlayWord();
            // Only the first throw since the start or the last hit sets monster 1 walking and
            // silences the hint; later throws just count up.
            if (_enterCount == 0)
            {
                _monsters[1].IsMonstMove = true;
                _monsters[1].Walk(true);
                StopHint();
            }

            _enterCount++;
        }

        /// <summary>
        /// Shows the click guide again every 5 s until StopGuide removes this coroutine on the next
        /// throw, on a hit or on dispose.
        /// </summary>
        private IEnumerator GuideCor()
        {
            while (true)
            {
                yield return Coro.Wait(5f);
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", GuidePos.position);
            }
        }

        private void SetNormalSpeed(bool isNormal)
        {
            for (int i = 0; i < _monsters.Length; i++)
            {
                _monsters[i].IsNormalSpeed = isNormal;
            }
        }

        /// <summary>
        /// Called by the disc trigger with the object it touched. Only the matching monster gets
        /// Hit, but any hit restores normal speed and restarts the throw count.
        /// </summary>
        private void HitMonster(GameObject obj)
        {
            foreach (var t in _monsters)
            {
                if (obj == t.gameObject)
                {
                    t.Hit();
                    break;
                }
            }

            SetNormalSpeed(true);
            _enterCount = 0;
        }
        
        /// <summary>
        /// The disc appears 0.3 s after the tap, then shrinks to 0.2 and rises to local Y 3.5 over
        /// 0.8 s. Both tweens are linked to it.
        /// </summary>
        private IEnumerator Shootting()
        {
            yield return Coro.Wait(0.3f);
            GameObject go = UnityEngine.Object.Instantiate(Frisbee, transform);
            go.SetActive(true);
            AddWidget<Shang_FrisbeeTrigger>(go.transform).Init(IsGameOver,HitMonster);
            go.transform.DOScale(0.2f, 0.8f).SetLink(go);
            go.transform.GetChild(0).GetComponent<EffectHolder>().Show();
            go.transform.DOLocalMoveY(3.5f, 0.8f).SetLink(go).OnComplete(() =>
            {
                // If a disc ends its flight while two or more throws have been made without a hit,
                // the monsters leave normal speed. For example, two taps that both miss leave the
                // count at 2.
                if (_enterCount >= 2)
                {
                    SetNormalSpeed(false);
                }
                UnityEngine.Object.Destroy(go);
            });
            // A hit deactivates the disc, so this sound, 0.3 s after spawning, plays only if
            // nothing has been hit by then.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                if (go.activeSelf)
                {
                    Audio.Sound.Play("z_0x4e0a.seg/audio/sound/sfxcgxzshang08106.ogg");
                }
            }, 0.3f);
            // Reopens input 0.5 s after the spawn, which is 0.8 s after the tap, unless both
            // monsters are already clear.
            ChineseCharacterUtility.Invoke(RefSObject,() =>
            {
                if (!_monsters[0].IsClear() || !_monsters[1].IsClear())
                {
                    _isDown = true;
                }
            },0.5f);
        }
        
        /// <summary>
        /// End callback of the disc trigger, run right after HitMonster. It closes input, then 0.5
        /// s later stops cleared monsters and either reopens input or starts the ending.
        /// </summary>
        private void IsGameOver()
        {
            StopGuide();
            _isDown = false;
            ChineseCharacterUtility.Invoke(RefSObject,() =>
            {
                if (_monsters[0].IsClear())
                {
                    _monsters[0].IsMonstMove = false;
                }
                if (_monsters[1].IsClear())
                {
                    _monsters[1].IsMonstMove = false;
                }
                // The hit closed input; it is opened again only while a monster is still left.
                if (!_monsters[0].IsClear() || !_monsters[1].IsClear())
                {
                    _isDown = true;
                }
                if (_monsters[0].IsClear() && _monsters[1].IsClear())
                {
                    _isDown = false;
                    _roleCtrl.Idle();
                    _roleCtrl.FrisbeeAnimator.gameObject.SetActive(false);
                    // The ending turns the role to -180 on Y, plays the closing voice, and after
                    // that clip's length starts the climb.
                    _roleCtrl.RoleAnimator.transform.DOLocalRotate(new Vector3(0, -180, 0), 0.3f)
                        .OnComplete(() =>
                        {
                            _roleCtrl.Speak();
                            ChineseCharacterUtility.Invoke(RefSObject,() =>
                            {
                                _roleCtrl.Idle();
                                ClimbStairs();
                            },Audio.Voice.Play("z_0x4e0a.seg/audio/voice/vxzshang002.ogg").Length);
                        }).SetLink(_roleCtrl.gameObject);
                }
            },0.5f);
        }

        /// <summary>
        /// Switching the effect off before on makes it restart even if it is still showing from the
        /// last throw.
        /// </summary>
        public void PlayWord()
        {
            _characterEffect.SetActive(false);
            _characterEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
        }
        
        public void ClimbStairs()
        {
            ChineseCharacterUtility.StartCor(RefSObject, PlayClimbStairs());
        }

        /// <summary>
        /// Follows a fixed timeline: 0.3 s turn, 2.5 s climb, 0.3 s turn back, 2.1 s happy, 0.3 s
        /// idle. The finish callback therefore fires 5.5 s after this starts.
        /// </summary>
        private IEnumerator PlayClimbStairs()
        {
            _roleCtrl.RoleAnimator.transform.DOLocalRotate(Vector3.zero, 0.3f).SetLink(_roleCtrl.gameObject);
            yield return Coro.Wait(0.3f);
            _roleCtrl.Walk();
            // Path points are the world positions of ClimbPathParent's children in child order.
            // With Catmull-Rom the role passes through each point during the 2.5 s linear move.
            Vector3[] points = new Vector3[ClimbPathParent.childCount];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = ClimbPathParent.GetChild(i).position;
            }
            _roleCtrl.transform.DOPath(points, 2.5f, PathType.CatmullRom).SetEase(Ease.Linear).SetLink(_roleCtrl.gameObject);
            yield return Coro.Wait(2.5f);
            _roleCtrl.Idle();
            _roleCtrl.RoleAnimator.transform.DOLocalRotate(new Vector3(0, -180, 0), 0.3f).SetLink(_roleCtrl.gameObject);
            yield return Coro.Wait(0.3f);
            _roleCtrl.Happy();
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect"); 
            yield return Coro.Wait(2.1f);
            _roleCtrl.Idle();
            yield return Coro.Wait(0.3f);
            _roleCtrl.Hide();
            _finishCallBack?.Invoke();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            TVListenSwitch(false);
            StopGuide();
        }

        private void OnPressTVButton(object buttonObject)
        {
            // Buttons are acted on only while the default remote manifest is current; OK and UP
            // both throw.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }
            RemoteControlButton button = (RemoteControlButton)buttonObject;
            if (button == RemoteControlButton.OK || button == RemoteControlButton.UP)
            {
                DownScreen();
            }
        }
        
        private void TVListenSwitch(bool enable)
        {
            if (!Hotfix.ChineseCharacter.ChineseCharacterUtility.IsTV())
            {
                return;
            }
            if (enable)
            {
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            }
            else
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            }
        }
    }
}
