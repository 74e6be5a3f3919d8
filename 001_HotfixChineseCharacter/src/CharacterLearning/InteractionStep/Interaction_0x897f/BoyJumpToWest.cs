/*
 * Drives a boy character that scales into view, jumps onto a target point and shows a character
 * effect above him near the end of the jump. Initialize uses Anim, which InitFinder sets, so
 * InitFinder must have run by then. FindOutside must be called before InitCharacterEffect or
 * PlayJump, because both use CharacterEffect. Show registers Update on a per-frame loop. While
 * PlayJump has isJumping set, Update keeps tweening the boy toward the stored jump point. A timed
 * landing step then clears the flag, reparents the boy and fires the caller's callback.
 */
using System;
using System.Collections;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x897f
{
    public class BoyJumpToWest : BaseWidgetWithSObject
    {
        public Transform Boy { get; private set; }
        public Animator Anim { get; private set; }

        public GameObject CharacterEffect { get; private set; }

        public UpdateShadowWidget shadow;
        /// <summary>
        /// Largest z-distance, in world units, at which CheckJumpable still allows a jump.
        /// </summary>
        public float missDis = 1.2f; //判定失利范围
        /// <summary>
        /// Total jump time in seconds: the effect step fires 0.2 s before the end, and each move
        /// tween lasts 0.3 s less than this.
        /// </summary>
        public float jumpDuration = 0.6f; //跳跃总时长
        /// <summary>
        /// Set by PlayJump and cleared by the landing step; Update moves the boy only while it is
        /// true.
        /// </summary>
        public bool isJumping = false;
        /// <summary>
        /// Landing target from the last PlayJump call; the boy is reparented to it on landing.
        /// </summary>
        private Transform _jumpPoint;


        protected BoyJumpToWest(Transform transform) : base(transform)
        {
        }


        protected override void Initialize()
        {
            base.Initialize();
            // The shadow is looked up under the animator object and follows the animator's first
            // child, so Anim must already be assigned.
            shadow = AddWidget<UpdateShadowWidget>(BaseView.FindObject("影子", Anim.transform).transform);
            shadow.SetFollowTarget(Anim.transform.GetChild(0));
            shadow.gameObject.GetComponentInChildren<Renderer>().material.renderQueue = 3002;

            // Starts at zero scale so that Show can grow the boy in.
            Boy.localScale = Vector3.zero;
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Boy = transform;
            Anim = BaseView.FindObject("汉字新字教学@新男孩1_红衣_NOani_0", transform).GetComponent<Animator>();
        }

        public void FindOutside(Transform outParent)
        {
            CharacterEffect = BaseView.FindObject("字特效", outParent);
        }

        public void InitCharacterEffect(string cha)
        {
            LoadCharacterEffect(cha);
        }

        /// <summary>
        /// Loads the effect prefab asynchronously; if the widget was disposed while waiting, the
        /// result is dropped.
        /// </summary>
        private async void LoadCharacterEffect(string character)
        {
            var res =
                await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            if (IsDisposed)
            {
                return;
            }

            // The container's local position is saved and moved 100 units down while the effect is
            // built, then restored at the end, so its resting position is unchanged.
            var v3 = CharacterEffect.transform.localPosition;
            CharacterEffect.transform.localPosition = Vector3.up * -100;
            var eff = UnityEngine.Object.Instantiate(res.Result, CharacterEffect.transform);

            var e = AddWidget<CharacterEffectWidget>(eff.transform);
            e.GetCharacterEffect(character, CharacterEffectType.少位移字);
            e.SetFaceColor(ColorType.粉色);
            e.SetOutLineColor(Color.white);
            // Puts the new effect on layer 0 and leaves the container hidden until a jump shows
            // it.
            ChineseCharacterUtility.ChangeLayer(eff.transform, 0);
            CharacterEffect.SetActive(false);
            CharacterEffect.transform.localPosition = v3;
        }

        public void Show()
        {
            gameObject.SetActive(true);
            // Grows from the zero scale set in Initialize; the shadow starts following only if the
            // boy is still active when the 0.3 s tween ends.
            Boy.DOScale(1, 0.3f).SetLink(Boy.gameObject).OnComplete(() =>
            {
                if (gameObject.activeSelf)
                {
                    shadow.StartFollow();
                }
            });

            // Registers Update on the per-frame loop tied to RefSObject; without this, PlayJump
            // never moves the boy.
            ChineseCharacterUtility.AddUpdate(RefSObject, Update);
        }

        public bool CheckJumpable(Vector3 pos)
        {
            // Only the z axis counts: with the boy at z 0 and missDis 1.2, a target at z 1.0
            // passes and one at z 1.5 misses.
            return Mathf.Abs(pos.z - Boy.position.z) <= missDis;
        }

        /// <summary>
        /// With jumpDuration 0.6, the leaf bob, the pronunciation and the effect happen at 0.4 s,
        /// and the landing happens at 0.6 s.
        /// </summary>
        public void PlayJump(LotusLeaf ll, Action callback)
        {
            Audio.Sound.Play("z_0x897f.seg/audio/sound/sfxcgxzxi04201.ogg");
            Anim.SetTrigger("Jump");
            _jumpPoint = ll.BoyPoint;
            isJumping = true;
            ChineseCharacterUtility.Invoke(RefSObject, jumpDuration - 0.2f, () =>
            {
                ll.UpAndDown();
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                // Deactivating before moving and then reactivating restarts the effect 1.8 units
                // above the boy's current position.
                CharacterEffect.SetActive(false);
                CharacterEffect.transform.position = Boy.position + Vector3.up * 1.8f;
                CharacterEffect.SetActive(true);
                Audio.Sound.Play("z_0x897f.seg/audio/sound/sfxcgxzxi04202.ogg");
            });
            ChineseCharacterUtility.Invoke(RefSObject, jumpDuration, () =>
            {
                isJumping = false;
                // Kills the move tweens that Update keeps starting, then snaps the boy onto the
                // target point so he ends exactly there.
                Boy.DOKill();
                Boy.SetParent(_jumpPoint);
                Boy.localPosition = Vector3.zero;
                callback?.Invoke();
            });
        }

        /// <summary>
        /// Same timing as the lotus-leaf overload, but without sounds or the leaf bob, and it waits
        /// with a coroutine instead of the utility Invoke.
        /// </summary>
        public void PlayJump(Transform p, Action callback)
        {
            Anim.SetTrigger("Jump");
            _jumpPoint = p;
            isJumping = true;
            WaitToFireAciton(jumpDuration - 0.2f, () =>
                {
                    CharacterEffect.SetActive(false);
                    CharacterEffect.transform.position = Boy.position + Vector3.up * 1.8f;
                    CharacterEffect.SetActive(true);
                    AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                });
            WaitToFireAciton(jumpDuration, () =>
            {
                isJumping = false;
                Boy.DOKill();
                Boy.SetParent(_jumpPoint);
                Boy.localPosition = Vector3.zero;
                callback?.Invoke();
            });
        }

        public void PlayScared()
        {
            Anim.SetTrigger("Scared");
        }

        public void PlayHappy()
        {
            // Turns the boy back to zero local rotation over 0.1 s.
            Boy.DOLocalRotate(new Vector3(0, 0, 0), 0.1f, RotateMode.FastBeyond360).SetLink(Boy.gameObject);
            Anim.SetTrigger("Happy");
            Audio.Sound.Play("z_0x897f.seg/audio/sound/sfxcgxzya01509.ogg");
        }

        public void Hide()
        {
            // Hides only the animator object; the boy root and the shadow stay active.
            Anim.gameObject.SetActive(false);
        }

        private void Update(float t)
        {
            if (isJumping)
            {
                // Runs on every tick of a jump and starts a new linear move to the jump point
                // lasting jumpDuration minus 0.3 s (0.3 s by default), so the boy keeps heading
                // for the point's current position.
                Boy.DOMove(_jumpPoint.position, jumpDuration - 0.3f).SetEase(Ease.Linear).SetLink(Boy.gameObject);
            }
        }

        /// <summary>
        /// Runs the delay as a coroutine bound to RefSObject and returns its ID.
        /// </summary>
        private ILRSCoroutine.CoroutineID WaitToFireAciton(float d, Action ac)
        {
            return ChineseCharacterUtility.StartCor(RefSObject, WaitToActon(d, ac));
        }

        private IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }
    }
}
