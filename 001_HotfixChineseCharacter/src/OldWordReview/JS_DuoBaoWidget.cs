/*
 * Drives a two-part character, with a body Animator and a head Animator, through the
 * jump-and-answer round. Each action fires the same trigger on both Animators and plays its clips,
 * and where it turns the character it runs matching rotation tweens on both parts so they stay
 * aligned. DoJump snaps both parts toward a target, then a DOTween sequence starts the jump and
 * the landing trigger after fixed delays; DoJumpEndPoint reuses it. InitFinder must resolve the
 * Animators and effects before any action runs, and OnDispose removes coroutines registered
 * against _refSObject and kills the last jump sequence.
 */
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using Babybus.Evo.InformationSave;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.OldWordReview
{
    public class JS_DuoBaoWidget : BaseWidget
    {
        /// <summary>
        /// Created in Initialize and passed to the scene coroutine runner's RemoveAll on disposal,
        /// then disposed itself.
        /// </summary>
        protected ISObject _refSObject;
        private Tween _tween;
        private Animator _bodyAnimator;
        private Animator _headAnimator;
        private GameObject _failEffect;
        private GameObject _happyEffect;

        protected override void Initialize()
        {
            base.Initialize();
            _refSObject = new SObjectInternal();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (_refSObject != null)
            {
                // If no scene is current, the coroutine removal is skipped but the object is still
                // disposed.
                ILRSTunnel.CurrentScene?.Coroutine.RemoveAll(_refSObject);
                _refSObject?.Dispose();
            }

            // Only the latest DoJump sequence is held here; the other tweens end through SetLink
            // when their GameObject goes.
            _tween?.Kill();
        }

        public void DoWarmUp()
        {
            _bodyAnimator.SetTrigger("WarmUp");
            _headAnimator.SetTrigger("WarmUp");
            Audio.Sound.Play("oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01047.ogg");
        }

        public void DoIdle()
        {
            _bodyAnimator.SetTrigger("Idle");
            _headAnimator.SetTrigger("Idle");
        }

        public void DoRight(int index, int count)
        {
            _bodyAnimator.SetTrigger("Right");
            _headAnimator.SetTrigger("Right");

            // Hiding before showing lets the happy effect be shown afresh on each correct answer,
            // even if it was already showing.
            EffectManager.HideHolders(_happyEffect.name, _happyEffect);
            EffectManager.ShowHolders(_happyEffect.name, _happyEffect);

            Vector3 rotatePos = Vector3.zero;

            // Yaw to face after a right answer: index 0 gives 150 degrees, 1 gives 170, and any
            // other value, negatives included, gives 180.
            switch (index)
            {
                case 0:
                    rotatePos.y = 150;
                    break;
                case 1:
                    rotatePos.y = 170;
                    break;
                default:
                    rotatePos.y = 180;
                    break;
            }

            Audio.Sound.Play("oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01049.ogg");
            // Odd counts play one clip and even counts the other, so successive answers alternate.
            // A negative odd count gives -1 from %, so it takes the even clip.
            Audio.Sound.Play(count % 2 == 1 ? "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01050.ogg" : "oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01051.ogg");

            _bodyAnimator.transform.DOLocalRotate(rotatePos, 0.266f).SetLink(_bodyAnimator.gameObject);
            _headAnimator.transform.DOLocalRotate(rotatePos, 0.266f).SetLink(_headAnimator.gameObject);
            // Both parts turn back to zero after a 1.566 s delay, which is 1.3 s after the 0.266 s
            // turn has finished.
            _bodyAnimator.transform.DOLocalRotate(Vector3.zero, 0.366f).SetDelay(1.566f).SetLink(_bodyAnimator.gameObject);
            _headAnimator.transform.DOLocalRotate(Vector3.zero, 0.366f).SetDelay(1.566f).SetLink(_headAnimator.gameObject);
        }

        public void DoError()
        {
            _bodyAnimator.SetTrigger("Error");
            _headAnimator.SetTrigger("Error");
            Audio.Sound.Play("oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01052.ogg");
        }

        public void DoHappy()
        {
            _bodyAnimator.SetTrigger("Happy");
            _headAnimator.SetTrigger("Happy");
        }

        public float DoJump(Vector3 targetPosition, float power = 0.7f)
        {
            _bodyAnimator.SetTrigger("Jump");
            _headAnimator.SetTrigger("Jump");

            Audio.Sound.Play("oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01028.ogg");
            Audio.Sound.Play("oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01048.ogg");

            // The direction is taken from world positions but applied as a local rotation with
            // zero duration, so both parts snap at once to face the jump.
            var rotataion = Quaternion.LookRotation(targetPosition - _bodyAnimator.transform.position).eulerAngles;
            _bodyAnimator.transform.DOLocalRotate(rotataion, 0).SetLink(_bodyAnimator.gameObject);
            _headAnimator.transform.DOLocalRotate(rotataion, 0).SetLink(_headAnimator.gameObject);

            // Timeline: the jump starts at 0.23 s and lasts 0.4 s, and JumpDown fires at 0.43 s,
            // mid-flight. The returned 1 is a fixed wait for callers and is not derived from these
            // times.
            _tween = DOTween.Sequence().AppendInterval(0.23f).AppendCallback(() =>
            {
                transform.DOJump(targetPosition, power, 1, 0.4f).SetLink(gameObject);
            }).AppendInterval(0.2f).AppendCallback(() =>
            {
                _bodyAnimator.SetTrigger("JumpDown");
                _headAnimator.SetTrigger("JumpDown");
            }).SetLink(gameObject);

            return 1f;
        }

        public void DoBack(Vector3 targetPosition, float duration = 0.5f)
        {
            transform.DOJump(targetPosition, 0.5f, 1, duration).SetLink(gameObject);
            _bodyAnimator.transform.DOLocalRotate(Vector3.zero, duration).SetLink(gameObject);
            _headAnimator.transform.DOLocalRotate(Vector3.zero, duration).SetLink(gameObject);
        }

        public float DoJumpEndPoint()
        {
            // Jumps to the position looked up under 终点, with an arc height of 0.4 instead of the
            // 0.7 default. It returns DoJump's fixed 1.
            return DoJump(transform.GetTransformInformation("终点").position,0.4f);
        }

        public void DoTurnBack()
        {
            _bodyAnimator.SetTrigger("TurnBack");
            _headAnimator.SetTrigger("TurnBack");
            Audio.Sound.Play("oldwordreviewjumpsandpit.seg/audio/sound/sfxcgfx01053.ogg");
            // Vector3.up * -180 is (0, -180, 0), so both parts turn half round over 0.33 s,
            // starting 0.1 s after the trigger.
            var rotatePos = Vector3.up * -180;
            _bodyAnimator.transform.DOLocalRotate(rotatePos, 0.33f).SetDelay(0.1f).SetLink(_bodyAnimator.gameObject);
            _headAnimator.transform.DOLocalRotate(rotatePos, 0.33f).SetDelay(0.1f).SetLink(_headAnimator.gameObject);
        }

        protected JS_DuoBaoWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _bodyAnimator = FindObject("汉字@新多宝_日常服_NOani_0", transform).GetComponent<Animator>();
            _headAnimator = FindObject("汉字@新多宝_NOani_0", transform).GetComponent<Animator>();
            _failEffect = FindObject("跌坐飞沙特效", transform);
            _happyEffect = FindObject("跳对开心特效", transform);
        }
    }
}
