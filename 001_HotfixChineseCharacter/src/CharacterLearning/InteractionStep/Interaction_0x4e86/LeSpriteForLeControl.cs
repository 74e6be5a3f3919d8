/*
 * Drives the 了 sprite: showing and hiding it by scale, a jump that shows the hook body, standing
 * up, and animator triggers for idle and talk states. FindOutside fetches the hook point, shadow
 * and disappear effect from the outer root. InitSprite reads the shadow, so FindOutside must come
 * first. InitSprite records the current scales and a rest height 0.918 below the current position,
 * and Show, Jump and HideHookAndDown tween back to those values. Until InitSprite runs, the
 * recorded vectors are zero, so Show would tween the sprite and shadow to scale zero.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e86
{
    public class LeSpriteForLeControl : BaseWidgetWithSObject
    {
        public Transform Sprite { get; private set; }
        public Animator Anim { get; private set; }
        public GameObject HookBody { get; private set; }
        public GameObject Hook { get; private set; }
        public Transform HookPoint { get; private set; }
        public Transform Shadow { get; private set; }
        public GameObject DisappearEffect { get; private set; }
        public GameObject ChangeEffect { get; private set; }

        /// <summary>
        /// Height gained in Jump's rise.
        /// </summary>
        public float jumpHeight = 1.2f;
        /// <summary>
        /// Pause at the top of Jump before the hook body is hidden and the callback runs.
        /// </summary>
        public float showHookDuration = 0.8f;
        Vector3 _oriScale;
        Vector3 _oriPos;
        Vector3 _oriShadowScale;

        protected LeSpriteForLeControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Sprite = transform;
            Anim = BaseView.FindObject("汉字新字教学@了精灵_NOani_0", transform).GetComponent<Animator>();
            HookBody = BaseView.FindObject("汉字新字教学@了精灵_NOani_0/下半身", transform);
            Hook = BaseView.FindObject("汉字新字教学@了精灵_NOani_0/鱼钩", transform);
            ChangeEffect = BaseView.FindObject("乛精灵变身", transform);
        }

        public void FindOutside(Transform outParent)
        {
            HookPoint = BaseView.FindObject("[找鱼钩]/鱼钩点", outParent).transform;
            Shadow = BaseView.FindObject("影子", outParent).transform;
            DisappearEffect = BaseView.FindObject("牛消失特效 (1)", outParent);
        }

        public void InitSprite()
        {
            _oriScale = Sprite.localScale;
            // Rest position sits 0.918 below the current one, the same offset StandUp rises by.
            // For example, if InitSprite runs at y = 2.0, the rest y is 1.082 and StandUp from
            // there returns to 2.0.
            _oriPos = Sprite.position + (0.918f * Vector3.down);
            _oriShadowScale = Shadow.localScale;
        }

        public void Show()
        {
            Sprite.DOScale(_oriScale, 0.3f).SetLink(Sprite.gameObject);
            Shadow.DOScale(_oriShadowScale, 0.3f).SetLink(Shadow.gameObject);
        }

        public void Hide()
        {
            Sprite.localScale = Vector3.zero;
            Shadow.localScale = Vector3.zero;
        }

        /// <summary>
        /// Plays the disappear effect, collapses the sprite and shadow to zero scale and turns off
        /// the change effect.
        /// </summary>
        public void Disappear()
        {
            DisappearEffect.SetActive(true);
            Hide();
            ChangeEffect.SetActive(false);
        }

        public void Jump(System.Action finishShowHookCallback)
        {
            // Timeline: squash to 85% Y over 0–0.2 s, then recover with OutBack over 0.2–0.5 s
            // while rising jumpHeight (1.2). It holds for showHookDuration until 1.3 s, then hides
            // the hook body and invokes the callback. It moves down to rest Y by 1.6 s and
            // squashes and recovers by 1.95 s. The callback is invoked without a null check, so it
            // must be set.
            DOTween.Sequence().SetLink(Sprite.gameObject).Append(Sprite.DOScaleY(_oriScale.y * 0.85f, 0.2f).SetEase(Ease.Linear)).
            Append(Sprite.DOScaleY(_oriScale.y, 0.3f).SetEase(Ease.OutBack)).Insert(0.2f, Sprite.DOBlendableMoveBy(Vector3.up * jumpHeight, 0.3f).SetEase(Ease.InSine)).
            AppendInterval(showHookDuration).AppendCallback(() =>
            {
                HideHookBody();
                finishShowHookCallback.Invoke();
            }).Append(Sprite.DOMoveY(_oriPos.y, 0.3f).SetEase(Ease.Linear)).Append(Sprite.DOScaleY(_oriScale.y * 0.85f, 0.2f).SetEase(Ease.Linear)).Append(Sprite.DOScaleY(_oriScale.y, 0.15f).SetEase(Ease.Linear));
        }

        public void StandUp()
        {
            // Relative move of 0.918 up, so each call raises the sprite again from wherever it is.
            Sprite.DOBlendableMoveBy(Vector3.up * 0.918f, 0.3f).SetEase(Ease.Linear).SetLink(Sprite.gameObject);
        }

        public void ShowHookBody()
        {
            HookBody.SetActive(true);
            ShowChangeEffect();
        }

        public void HideHookBody()
        {
            HookBody.SetActive(false);
        }

        public void ShowChangeEffect()
        {
            ChangeEffect.SetActive(true);
            // Needs an EffectHolder somewhere under the change effect.
            ChangeEffect.GetComponentInChildren<App.Main.EffectHolder>().Show();
        }

        public void ShowHook()
        {
            Hook.SetActive(true);
        }

        /// <summary>
        /// Same landing as the end of Jump, but the move and both scale tweens start together
        /// instead of one after another.
        /// </summary>
        public void HideHookAndDown()
        {
            PlayIdle();
            Hook.SetActive(false);
            Sprite.DOMoveY(_oriPos.y, 0.3f).SetEase(Ease.Linear).SetLink(Sprite.gameObject);
            Sprite.DOScaleY(_oriScale.y * 0.85f, 0.2f).SetEase(Ease.Linear).SetLink(Sprite.gameObject);
            Sprite.DOScaleY(_oriScale.y, 0.15f).SetEase(Ease.Linear).SetLink(Sprite.gameObject);
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }

        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }

        public void PlayStandTalk()
        {
            Anim.SetTrigger("StandTalk");
        }

        public void PlayStandIdle()
        {
            Anim.SetTrigger("StandIdle");
        }
    }
}
