/*
 * Animates the jumping boy and his shadow on the trampoline. InitFinder caches the boy's scale,
 * his Animator and his effect object. FindOutside must run before Show, because it supplies the
 * shadow and its starting scale. Show restores both scales, pops the boy in and attaches a trigger
 * whose hits go to the callback set by SetHit. The Play methods fire Animator triggers, and the up
 * and fall moves also tween the boy's position. Hide shrinks the boy and shadow to zero.
 */
using DG.Tweening;
using System;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x516d
{
    public class JumpBoyControl : BaseWidgetWithSObject
    {
        public Transform Boy { get; private set; }
        public Animator Anim { get; private set; }
        public GameObject HappyEffect { get; private set; }
        public GameObject Shadow { get; private set; }

        private Action<Transform> _onHit;
        private Vector3 _boyScale;
        private Vector3 _shadowScale;

        protected JumpBoyControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Boy = transform;
            // The scale is recorded before any tween runs, so Show can restore it after Hide has
            // shrunk the boy to zero.
            _boyScale = Boy.localScale;
            Anim = BaseView.FindObject("汉字新字教学@新男孩2_蓝衣_NOani_0", transform).GetComponent<Animator>();
            HappyEffect = BaseView.FindObject("通用开心特效", transform);
        }

        public void FindOutside(Transform outParent)
        {
            Shadow = BaseView.FindObject("PageItems/蹦床/汉字新字教学@蹦床_NOani_0/benchuan_03/benchuan_00/男孩影子",outParent);
            _shadowScale = Shadow.transform.localScale;
        }

        public void Show()
        {
            gameObject.SetActive(true);
            Boy.localScale = _boyScale;
            // From() makes the boy grow from scale 0 to his cached scale over 0.3 s. SetLink stops
            // the tween if the object is destroyed.
            Boy.DOScale(0, 0.3f).From().SetLink(Boy.gameObject);
            Shadow.transform.localScale = _shadowScale;
            Shadow.SetActive(true);
            // Each call to Show attaches a BoxTriggerWidget whose trigger events reach
            // OnTriggerEnter.
            var otherWidget = AddWidget<BoxTriggerWidget>(transform);
            otherWidget.Init(OnTriggerEnter);
        }

        private void OnTriggerEnter(Collider other)
        {
            // Does nothing when SetHit has not been called yet. Otherwise it passes the transform
            // of the collider that was hit.
            _onHit?.Invoke(other.transform);
        }

        public void SetHit(Action<Transform> onHit)
        {
            _onHit = onHit;
        }
        
        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }
        
        public void PlayStart()
        {
            Anim.SetTrigger("Start");
        }
        
        public void PlayDown(Vector3 pos,float d)
        {
            Anim.SetTrigger("Down");
        }
        
        public void PlayUp(Vector3 pos,float d)
        {
            // OutSine slows the boy as he nears the top of the jump; PlayFall uses InSine so he
            // speeds up on the way down.
            Boy.DOMove(pos, d).SetEase(Ease.OutSine).SetLink(Boy.gameObject);
            Anim.SetTrigger("Up");
        }
        
        public void PlayFall(Vector3 pos,float d)
        {
            Boy.DOMove(pos, d).SetEase(Ease.InSine).SetLink(Boy.gameObject);
            Anim.SetTrigger("Fall");
        }

        public void PlayStop()
        {
            Anim.SetTrigger("Stop");
        }
        
        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }
        
        public void PlayTalkIdle()
        {
            Anim.SetTrigger("TalkIdle");
        }
        
        public void Hide()
        {
            Boy.DOScale(0, 0.3f).SetLink(Boy.gameObject);
            Shadow.transform.DOScale(0, 0.3f).SetLink(Shadow);
        }
    }
}
