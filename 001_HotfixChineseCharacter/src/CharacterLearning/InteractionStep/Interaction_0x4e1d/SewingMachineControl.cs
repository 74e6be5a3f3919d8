/*
 * Drives a sewing machine. Init wires a tap target, three callbacks and the character effects, and
 * registers a per-frame Update. A tap casts a ray down from CheckPoint: hitting anything named
 * with "knot" plays the sew, shows the next character effect and reports true after 0.3 s, and
 * anything else reports false. Update lights HintEffect while something lies under CheckPoint and,
 * when isCheckKnotReatch is set, fires the knot-reach callback once. ChangeCloth moves sewing onto
 * the second cloth.
 */
using System;
using System.Collections;
using static Hotfix.Audio;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;
using Babybus.Evo.Gestures;
using DG.Tweening;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e1d
{
    public class SewingMachineControl : BaseWidgetWithSObject
    {
        //缝纫机动画
        public Animator SewingMachineAnim { get; private set; }
        //布动画
        public Animator[] clothAnims;
        private EffectHolder[] _showEffect;
        private EffectHolder _currentEffect;
        public Animator ClothAnim { get; private set; }
        //射线检测点
        public Transform CheckPoint { get; private set; }
        //提示特效
        public EffectHolder HintEffect { get; private set; }
        //织布特效
        public ParticleSystem SewEffect { get; private set; }
        public GameObject clickObj;
        public DownEvent click;
        // 是否可以织
        public bool isSewing;
        // 字的特效点
        public Transform CharacterEffectPoint { get; private set; }
        //字的特效
        public GameObject[] characterEffect;
        /// <summary>
        /// Set by callers; Update clears it the first time it finds a knot while the hint is
        /// playing.
        /// </summary>
        public bool isCheckKnotReatch;
        /// <summary>
        /// Must be set before Init, which loads one effect for this character into each
        /// characterEffect entry.
        /// </summary>
        public string character;
        /// <summary>
        /// Next characterEffect slot to show; it wraps to 0 after the last, so three slots go 0, 1,
        /// 2, 0.
        /// </summary>
        private int _effectIndex;

        #region do some init
        /// <summary>
        /// Needs InitFinder's results and clickObj. click is fetched before SetInteractable uses
        /// it. The second cloth is found by name, and each cloth's effect is its first EffectHolder
        /// child.
        /// </summary>
        public void Init(Camera cam, Action<bool> callback, Action onReach, Action onDown)
        {
            clickObj.OnDown(OnDown);
            click = clickObj.GetComponent<DownEvent>();
            _sewCallback = callback;
            SetInteractable(false);
            _onKnotReach = onReach;
            _onDown = onDown;
            for (int i = 0; i < characterEffect.Length; i++)
            {
                LoadCharacterEffect(character, characterEffect[i].transform);
            }

            // Update runs every frame from here until OnDispose unhooks it.
            gameObject.HandleUpdateEvent(Update);

            clothAnims = new Animator[2];
            clothAnims[0] = ClothAnim;
            clothAnims[1] = FindObject("汉字新字教学@布_NOani_0 (1)", transform).GetComponent<Animator>();

            _showEffect = new EffectHolder[2];
            _showEffect[0] = ClothAnim.transform.GetComponentInChildren<EffectHolder>();
            _showEffect[1] = clothAnims[1].transform.GetComponentInChildren<EffectHolder>();
            _currentEffect = _showEffect[0];
        }

        /// <summary>
        /// Moves and rotates to p's pose over d seconds; FastBeyond360 lets the turn exceed a full
        /// circle instead of taking the shortest path.
        /// </summary>
        public void MovoToPoint(Transform p, float d = 0.5f)
        {
            transform.DOMove(p.position,d).SetLink(gameObject);
            transform.DORotate(p.eulerAngles, d, RotateMode.FastBeyond360).SetLink(gameObject);
        }

        /// <summary>
        /// One switch for both tap input and the hint check; once it is false, Update hides a
        /// playing hint.
        /// </summary>
        public void SetInteractable(bool isInteractable)
        {
            click.enabled = isInteractable;
            _isCheckHint = isInteractable;
        }

        /// <summary>
        /// Lets other code trigger the tap, but only while input is enabled.
        /// </summary>
        public void TryDown()
        {
            if(click.enabled)
            {
                OnDown();
            }
        }

        private void OnDown()
        {
            // Input is turned off first, so further taps wait for WaitToGetSew, which turns it
            // back on only when isSewing is true.
            SetInteractable(false);
            Sound.Play("z_0x4e1d.seg/audio/sound/sfxcgxzsi05701.ogg");
            SewingMachineAnim.SetTrigger("Play");

            // Casts 10 units straight down. Only the first hit whose name contains "knot" counts,
            // and the method returns after handling it.
            RaycastHit[] hits = Physics.RaycastAll(new Ray(CheckPoint.position, Vector3.up*-1),10);
            foreach (RaycastHit item in hits)
            {
                if(item.transform.name.Contains("knot"))
                {
                    _onDown();
                    ClothAnim.SetTrigger("Play");
                    _currentEffect.Play();
                    ChineseCharacterUtility.StartCor(RefSObject,WaitToGetSew(true));
                    // Deactivated, moved, then reactivated, so the effect object is enabled afresh
                    // at CharacterEffectPoint.
                    characterEffect[_effectIndex].gameObject.SetActive(false);
                    characterEffect[_effectIndex].transform.position = CharacterEffectPoint.position;
                    characterEffect[_effectIndex].gameObject.SetActive(true);
                    AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                    _effectIndex++;
                    if (_effectIndex >= characterEffect.Length)
                    {
                        _effectIndex = 0;
                    }
                    return;
                }
            }
            ChineseCharacterUtility.StartCor(RefSObject, WaitToGetSew(false));
        }
        #endregion

        #region trigger timer
        private Action<bool> _sewCallback;
        private Action _onKnotReach;
        private Action _onDown;
        private bool _isPlayingEffect;
        private bool _isCheckHint;
        #endregion

        /// <summary>
        /// With checking off, a playing hint is stopped. With it on, a playing hint stops when the
        /// downward ray hits nothing, and an idle hint starts when it hits anything.
        /// </summary>
        private void Update()
        {
            if(!_isCheckHint)
            {
                if(_isPlayingEffect)
                {
                    HintEffect.Stop();
                    HintEffect.gameObject.SetActive(false);
                    _isPlayingEffect = false;
                }
                return;
            }

            Ray r = new Ray(CheckPoint.position, Vector3.up * -1);
            if (_isPlayingEffect)
            {
                if (!Physics.Raycast(r, out _, 10))
                {
                    HintEffect.Stop();
                    HintEffect.gameObject.SetActive(false);
                    _isPlayingEffect = false;
                    return;
                }
                // The knot check runs only on frames where the hint was already playing; clearing
                // the flag makes _onKnotReach fire once per arming.
                if(isCheckKnotReatch)
                {
                    r = new Ray(CheckPoint.position, Vector3.up * -1);
                    RaycastHit[] hits = Physics.RaycastAll(r, 10);
                    foreach (var hit in hits)
                    {
                        if (hit.transform.name.Contains("knot"))
                        {
                            _onKnotReach();
                            isCheckKnotReatch = false;
                            return;
                        }
                    }
                }
            }
            else
            {
                if (Physics.Raycast(r, out _, 10))
                {
                    HintEffect.gameObject.SetActive(true);
                    HintEffect.Play();
                    _isPlayingEffect = true;
                }
            }
        }

        /// <summary>
        /// After 0.3 s, _sewCallback receives true for a knot hit and false for a miss.
        /// </summary>
        private IEnumerator WaitToGetSew(bool isSew)
        {
            yield return Coro.Wait(0.3f);
            _sewCallback(isSew);
            if(isSewing)
            {
                SetInteractable(true);
            }
        }

        public void ShowMiss()
        {
            
        }

        /// <summary>
        /// Slides the current cloth 5 units right over 0.5 s, then points ClothAnim and
        /// _currentEffect at the second cloth. A repeated call moves that same cloth and keeps
        /// index 1.
        /// </summary>
        public void ChangeCloth()
        {
            ClothAnim.transform.DOBlendableMoveBy(Vector3.right * 5, 0.5f).SetLink(gameObject);
            ClothAnim = clothAnims[1];
            _currentEffect = _showEffect[1];
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Checks that gameObject still exists before unhooking Update.
            if (null != gameObject)
            {
                gameObject.UnHandleUpdateEvent(Update);
            }
        }

        /// <summary>
        /// Loads the prefab synchronously and instantiates it under pos, set up for the character.
        /// pos is then hidden, so the effect stays out of sight until OnDown activates that slot.
        /// </summary>
        private void LoadCharacterEffect(string character, Transform pos)
        {
            GameObject go = UnityEngine.Object.Instantiate(AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result, pos.transform);
            var cw = AddWidget<CharacterEffectWidget>(go.transform);
            cw.GetCharacterEffect(character, CharacterEffectType.少位移字);
            cw.SetFaceColor(ColorType.淡紫色);
            cw.SetOutLineColor(Color.white);
            pos.gameObject.SetActive(false);
        }

        protected SewingMachineControl(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// All lookups are fixed names under this transform, and Init relies on the ClothAnim found
        /// here.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            SewingMachineAnim = FindObject("汉字新字教学@缝纫机_NOani_0", transform).GetComponent<Animator>();
            ClothAnim = FindObject("汉字新字教学@布_NOani_0", transform).GetComponent<Animator>();
            CheckPoint = FindObject("汉字新字教学@缝纫机_NOani_0/织布机_1/织布机_2/织布机_5/射线检测点", transform).transform;
            HintEffect = FindObject("汉字新字教学@缝纫机_NOani_0/织布机_1/织布机_2/织布机_5/绿色发光", transform).GetComponent<EffectHolder>();
            CharacterEffectPoint = FindObject("字特效点", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
