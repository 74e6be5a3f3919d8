/*
 * Drives one tappable bush: short DOTween squash-and-stretch sequences scale it in, shake it or
 * hint at it, Down lowers it, and taps go to the owner's callback. InitFinder resolves the bush,
 * effect and center point, and Init hides them. InitBush must run before taps do anything, because
 * it registers the click handler and stores the callback. isReadyToHide is the shared readiness
 * flag: the end of Show, Down or Shake sets it, and Hide and OnClick clear it.
 */
using System;
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x706b
{
    public class BushControl : BaseWidgetWithSObject
    {
        public Transform Bush { get; private set; }
        public GameObject ShakeEffect { get; private set; }
        public GameObject CenterPoint { get; private set; }
        public bool isMarked;
        public bool isWork;
        public Vector3 hidePos = new Vector3(0, 0, 0);
        public ItemInPoolBaseWidget hideItem;
        public bool isReadyToHide;
        public int rabbitDiractionFlag = 1;
        private Action<BushControl> _onClick;
        private Action _hintCallback;
        protected BushControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Bush = this.transform;
            ShakeEffect = BaseView.FindObject("Effect", transform);
            CenterPoint = BaseView.FindObject("centerPoint", transform);
        }

        public void Init()
        {
            Hide(true);
            App.Main.EffectManager.HideHolders(ShakeEffect.name, ShakeEffect);
        }
        
        public void InitBush(Camera cam,Action<BushControl> onClick)
        {
            // World position pushed 0.75 units along world forward, e.g. a bush at (2, 1, 0) gives
            // (2, 1, 0.75).
            hidePos = Bush.position + Vector3.forward * 0.75f;

            gameObject.OnClick(OnClick);
            _onClick = onClick;
        }

        public void SetClickable(bool clickable)
        {
            // Toggles the ClickEvent component rather than unregistering the handler, so the
            // callback stored by InitBush is kept for the next enable; the component must exist on
            // this object.
            gameObject.GetComponent<ClickEvent>().enabled = clickable;
        }
        
        public void Show()
        {
            // Squash (1.1, 0.8), stretch (0.9, 1.2), then back to 1 take 0.15 + 0.1 + 0.05 = 0.3
            // s, and readiness is set only when all three steps end.
            DOTween.Sequence().SetLink(gameObject)
                .Append(Bush.DOScale(new Vector3(1.1f, 0.8f, 1f), 0.15f).SetEase(Ease.Linear).SetLink(this.Bush.gameObject))
                .Append(Bush.DOScale(new Vector3(0.9f, 1.2f, 1f), 0.1f).SetEase(Ease.Linear).SetLink(this.Bush.gameObject))
                .Append(Bush.DOScale(new Vector3(1, 1, 1), 0.05f).SetEase(Ease.Linear).SetLink(this.Bush.gameObject))
                .OnComplete(()=>
                {
                    isReadyToHide = true;
                });
        }

        public void Hide(bool snap)
        {
            // Readiness drops in both branches; snap zeroes the scale at once, otherwise the bush
            // shrinks to 0 over 0.3 s.
            isReadyToHide = false;
            if(snap)
            {
                Bush.localScale = Vector3.zero;
                return;
            }
            Bush.DOScale(0, 0.3f).SetLink(this.Bush.gameObject);
        }

        public void OnClick()
        {
            isReadyToHide = false;
            // Disabled before the callback runs, so a second tap cannot re-enter while the owner
            // handles this one.
            SetClickable(false);
            _onClick?.Invoke(this);
            Audio.Sound.Play("z_0x706b.seg/audio/sound/sfxcgxzhuo04602.ogg");
        }

        public void Down(float delay)
        {
            // Lowers the bush 1.5 units over 0.3 s after the delay; clicks come back only for
            // bushes flagged isWork.
            Bush.DOBlendableMoveBy(Vector3.up * -1.5f, 0.3f,false).SetDelay(delay).SetLink(this.Bush.gameObject).
                OnComplete(() =>
                {
                    if(isWork) SetClickable(true);
                    isReadyToHide = true;
                });
        }

        public void Shake()
        {
            // Completing any running tween on the bush first makes the new sequence start from a
            // settled scale.
            Bush.DOKill(true);
            DOTween.Sequence().SetLink(gameObject)
                .Append(Bush.DOScale(new Vector3(1.1f, 0.8f, 1f), 0.05f).SetEase(Ease.Linear).SetLink(this.Bush.gameObject))
                .Append(Bush.DOScale(new Vector3(0.9f, 1.2f, 1f), 0.1f).SetEase(Ease.Linear).SetLink(this.Bush.gameObject))
                .Append(Bush.DOScale(new Vector3(1, 1, 1), 0.05f).SetEase(Ease.Linear).SetLink(this.Bush.gameObject))
                .OnComplete(()=>
                {
                    isReadyToHide = true;
                });
            App.Main.EffectManager.ShowHolders(ShakeEffect.name, ShakeEffect);
        }

        public void SetHintCallback(Action callback = null)
        {
            _hintCallback = callback;
        }

        public void Hint()
        {
            // Same 0.2 s squash as Shake, but readiness is not set, and the hint callback fires at
            // once rather than after the animation.
            Bush.DOKill(true);
            DOTween.Sequence().SetLink(gameObject)
                .Append(Bush.DOScale(new Vector3(1.1f, 0.8f, 1f), 0.05f).SetEase(Ease.Linear).SetLink(this.Bush.gameObject))
                .Append(Bush.DOScale(new Vector3(0.9f, 1.2f, 1f), 0.1f).SetEase(Ease.Linear).SetLink(this.Bush.gameObject))
                .Append(Bush.DOScale(new Vector3(1, 1, 1), 0.05f).SetEase(Ease.Linear).SetLink(this.Bush.gameObject));
            App.Main.EffectManager.ShowHolders(ShakeEffect.name, ShakeEffect);
            _hintCallback?.Invoke();
        }
        
        public void FindOutside(Transform outParent)
        {
        }
    }
}
