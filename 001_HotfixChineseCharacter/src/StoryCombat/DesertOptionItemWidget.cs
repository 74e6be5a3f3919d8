/*
 * Desert cactus answer option. It finds the cactus model, its collider and its effect objects, and
 * hooks the collider's trigger-enter event. It then drives the cactus Animator and effect holders
 * through the morph, fall, shake and reset steps that DesertOptionWidget and the scene mediator
 * run in order during an attack. InitFinder must run before Initialize, which reads its results,
 * and OnDispose unhooks the trigger handler. Each effect is restarted by hiding and then showing
 * its holders through EffectManager.
 */
using System;
using Babybus.Evo.Gestures;
using DG.Tweening;
using UnityEngine;
using static XPI.Sys;

namespace Hotfix.ChineseCharacter.StoryCombat
{
    public class DesertOptionItemWidget : OptionItemWidget
    {
        public GameObject Han_zi__xian_ren_qiu_NOani_0 { get; private set; }
        public GameObject ColliderObj { get; private set; }
        public GameObject Bian_shen_xiao_guo { get; private set; } 
        public GameObject Xian_ren_zhang_za_di_xiao_shi_xiao_guo { get; private set; }
        public GameObject Chang_tiao_xing_yu_jing_xiao_guo { get; private set; }

        public GameObject Tong_yong_dao_ju_tuo_wei01 { get; private set; }

        public GameObject Ying_zi { get; private set; }

        protected DesertOptionItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Han_zi__xian_ren_qiu_NOani_0 = FindObject("汉字@仙人球_NOani_0", transform); 
            ColliderObj = FindObject("汉字@仙人球_NOani_0/仙人掌_1/仙人掌_2/仙人掌_90", transform); 
            Bian_shen_xiao_guo = FindObject("汉字@仙人球_NOani_0/变身效果", transform); 
            Xian_ren_zhang_za_di_xiao_shi_xiao_guo = FindObject("汉字@仙人球_NOani_0/仙人掌砸地消失效果", transform); 
            Chang_tiao_xing_yu_jing_xiao_guo = FindObject("汉字@仙人球_NOani_0/长条型预警效果", transform); 
            Tong_yong_dao_ju_tuo_wei01 = FindObject("通用道具拖尾01_StoryCombat", transform); 
            Ying_zi = FindObject("影子", transform); 
        }

        /// <summary>
        /// Animator on the cactus model. DoFall, DoMorph and DoNormal set its triggers, and
        /// PauseAttack sets its speed through SetAnimatorSpeed.
        /// </summary>
        private Animator _animator;
        private BoxCollider _boxCollider;
        protected override void Initialize()
        {
            base.Initialize();
            // The handler registered here is removed in OnDispose. It only fires while
            // SetCanTrigger keeps the box collider enabled.
            ColliderObj.HandleOnTriggerEnterEvent(OnTriggerEnterEvent);
            _boxCollider = ColliderObj.GetComponent<BoxCollider>();
            
            _animator = Han_zi__xian_ren_qiu_NOani_0.GetComponent<Animator>();
            // SetParent keeps Tmp's world transform, so the widget is forced to scale one first;
            // otherwise Tmp's new local scale would be worked out under a zero-scaled ancestor.
            // The widget is then hidden at scale zero until SpawnOption grows it back to one.
            transform.localScale = Vector3.one;
            Tmp.transform.SetParent(Han_zi__xian_ren_qiu_NOani_0.transform);
            transform.localScale = Vector3.zero;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            if (ColliderObj != null)
                ColliderObj?.UnHandleOnTriggerEnterEvent(OnTriggerEnterEvent);
        }

        public override void Init(Action hitPlayer)
        {
            base.Init(hitPlayer);
            // The sound is added to _hitPlayer after base.Init has set it up, so it plays along
            // with the other handlers each time the delegate is invoked.
            _hitPlayer += () =>
            {
                Audio.Sound.PlayAsync("storycombatdesert.seg/audio/sound/sfxcggg01089.ogg", Token);
            };
        }

        public override void SetCanTrigger(bool enable)
        {
            base.SetCanTrigger(enable);
            // With the BoxCollider disabled no trigger-enter events arrive, so the cactus can only
            // hit during the window in which DoAttack enables it.
            _boxCollider.enabled = enable;
        }

        public void DoFall()
        {
            _animator.SetTrigger("Fall");
        }

        public void SetAnimatorSpeed(float speed)
        {
            _animator.speed = speed;
        }

        /// <summary>
        /// 暂时隐藏 变回汉字 的效果
        /// </summary>
        protected override void ShowHitEffect()
        {
            // The fall-over effect is used as the hit effect as well.
            ShowFallOverEffect();
        }

        public void ShowFallOverEffect()
        {
            // The effect is snapped to the cactus with a zeroed local pose and then moved under
            // the widget's parent. Because SetParent keeps the world pose, it stays where the
            // cactus landed and does not shrink when DoAttack later sets the option's scale to
            // zero.
            var effectObjTf = Xian_ren_zhang_za_di_xiao_shi_xiao_guo.transform;
            var optionTf = Han_zi__xian_ren_qiu_NOani_0.transform;
            effectObjTf.SetParent(optionTf);
            effectObjTf.localScale = Vector3.one;
            effectObjTf.localPosition = Vector3.zero;
            effectObjTf.localEulerAngles = Vector3.zero;
            effectObjTf.SetParent(transform.parent);
            // The shadow stays hidden until DoNormal turns it on again.
            Ying_zi.SetActive(false);
            // Hiding before showing restarts the effect even if it is already playing.
            App.Main.EffectManager.HideHolders(Xian_ren_zhang_za_di_xiao_shi_xiao_guo.name, Xian_ren_zhang_za_di_xiao_shi_xiao_guo);
            App.Main.EffectManager.ShowHolders(Xian_ren_zhang_za_di_xiao_shi_xiao_guo.name, Xian_ren_zhang_za_di_xiao_shi_xiao_guo);
        }
        
        public void DoMorph()
        {
            Audio.Sound.PlayAsync("storycombatdesert.seg/audio/sound/sfxcggg01087.ogg", Token);
            // The morph effect starts 0.7 s after the sound. SetLink ties the tween to this
            // object's lifetime.
            DOTween.Sequence().AppendInterval(0.7f).AppendCallback(() =>
            {
                App.Main.EffectManager.HideHolders(Bian_shen_xiao_guo.name, Bian_shen_xiao_guo);
                App.Main.EffectManager.ShowHolders(Bian_shen_xiao_guo.name, Bian_shen_xiao_guo);
            }).SetLink(gameObject);
            // While the cactus is morphed the animator is on and Tmp is off; DoNormal turns Tmp
            // back on.
            _animator.enabled = true;
            Tmp.enabled = false;
            _animator.SetTrigger("Morp");
        }

        public void DoNormal()
        {
            Ying_zi.SetActive(true);
            _animator.enabled = true;
            Tmp.enabled = true;
            _animator.SetTrigger("Normal");
        }

        protected override void TrailEffectSwitch(bool active)
        {
            // At the lowest performance level this returns early, so the trail is never shown or
            // hidden.
            if (Perf.Overall == PerfLevel.Lowest)
                return;

            if (active)
            {
                App.Main.EffectManager.ShowHolders(Tong_yong_dao_ju_tuo_wei01.name, Tong_yong_dao_ju_tuo_wei01);
            }
            else
            {
                App.Main.EffectManager.HideHolders(Tong_yong_dao_ju_tuo_wei01.name, Tong_yong_dao_ju_tuo_wei01);
            }
        }

        public override void ShakeOption()
        {
            base.ShakeOption();
            var optionTf = Han_zi__xian_ren_qiu_NOani_0.transform;
            // The cactus wobbles about z: with an original z of 0 it goes to -10, 10, -10, 10 and
            // back to 0, taking 0.1+0.2+0.2+0.2+0.1 = 0.8 s. Each step starts from wherever the
            // previous one ended.
            var oriRot = optionTf.localEulerAngles;
            var left = oriRot + new Vector3(0, 0, -10);
            var right = oriRot + new Vector3(0, 0, 10);
            DOTween.Sequence().SetLink(gameObject).Append(optionTf.DOLocalRotate(left, 0.1f).SetEase(Ease.OutBack).SetLink(gameObject)).Append(optionTf.DOLocalRotate(right, 0.2f).SetEase(Ease.OutBack).SetLink(gameObject)).Append(optionTf.DOLocalRotate(left, 0.2f).SetEase(Ease.OutBack).SetLink(gameObject))
                .Append(optionTf.DOLocalRotate(right, 0.2f).SetEase(Ease.OutBack).SetLink(gameObject)).Append(optionTf.DOLocalRotate(oriRot, 0.1f).SetEase(Ease.OutBack).SetLink(gameObject));
        }

        public void WarningEffect(bool enable)
        {
            // Hiding comes first every time, so true restarts the warning and false only hides it.
            App.Main.EffectManager.HideHolders(Chang_tiao_xing_yu_jing_xiao_guo.name, Chang_tiao_xing_yu_jing_xiao_guo);
            if (enable)
            {
                App.Main.EffectManager.ShowHolders(Chang_tiao_xing_yu_jing_xiao_guo.name, Chang_tiao_xing_yu_jing_xiao_guo);
            }
        }
    }
}
