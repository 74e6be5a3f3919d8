/*
 * An animated role that starts invisible, grows in on Show, and plays eat, sulk or happy
 * animations through Animator triggers. UpEat and UPNull return how long the controller should
 * lock the role against new attempts.
 */
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7acb
{
    public class Li_Role : BaseWidgetWithSObject
    {
        public GameObject EatEffect { get; set; }

        private Animator _animator;
        private GameObject _tips;
        
        protected Li_Role(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            
            EatEffect = BaseView.FindObject("小男孩/男孩/pelvis/Spine1/Spine2/Spine3/ribcage/Neck1/head/head_Face_Point/Jaw/吃到特效/通用精灵吃东西0x7acb", transform);
        }

        protected override void Initialize()
        {
            base.Initialize();

            // The Animator may sit on a child. The zero scale keeps the role hidden until Show
            // grows it to 1 over 0.3 s.
            _animator = gameObject.GetComponentInChildren<Animator>();
            //角色开始不显示
            transform.localScale = Vector3.zero;
        }

        public void Init(GameObject tips)
        {
            _tips = tips;
        }

        public void Show()
        {
            transform.DOScale(1, 0.3f).SetLink(transform.gameObject);
        }
        
        public void ShowTips()
        {
            // The tips object is the poke this role was paired with in Init.
            _tips.SetActive(true);
        }

        //快乐
        public void Happy()
        {
            _animator.SetTrigger("Happy");
        }

        //抬头吃水果
        public float UpEat(string name)
        {
            // UpNull is cleared first so a pending sulk doesn't play after the eat. After 0.335 s
            // the eat effect is hidden then shown, which restarts it even if it is still visible.
            // The same 0.335 is returned as the lock time.
            _animator.ResetTrigger("UpNull");
            _animator.SetTrigger("UpEat");
            DOTween.Sequence().AppendInterval(0.335f).AppendCallback(() =>
            {
                //得先进性隐藏
                EffectManager.HideHolders(EatEffect.name, EatEffect);
                EffectManager.ShowHolders(EatEffect.name, EatEffect);
            }).SetLink(gameObject);
            return 0.335f;
        }

        //生气
        public float UPNull()
        {
            // The sound and sulk trigger fire only when GetInfo finds no info for the clip, so
            // rapid misses don't stack it. The clip's length is returned either way.
            var info = Audio.Sound.GetInfo("z_0x7acb.seg/audio/sound/sfxcgxzli02404.ogg");
            
            if (info == null)
            {
                info = Audio.Sound.Play("z_0x7acb.seg/audio/sound/sfxcgxzli02404.ogg");
                
                _animator.SetTrigger("UpNull");
            }
            
            return info.Length;
        }

        public void StopAnimator()
        {
            // Speed 0 freezes the current pose until the speed is set again.
            _animator.speed = 0;
        }
    }
}
