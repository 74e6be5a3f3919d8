/*
 * Drives one snowfield answer option: a model object that carries the option's text, a shadow, and
 * effect objects shown and hidden through the shared effect manager. InitFinder binds the
 * children, Initialize wires the trigger handler and moves the text onto the model, and the public
 * methods switch the model, text and shadow between their looks during a round. Init adds a sound
 * to the hit-player callback, and OnDispose removes the trigger handler that Initialize added.
 */
namespace Hotfix.ChineseCharacter.StoryCombat
{
    using System;
    using System.Runtime.CompilerServices;
    using UnityEngine;
    using UnityEngine.UI;
    using Babybus;
    using XPI;
    using DG.Tweening;

    /// <summary>
    /// 汉字传奇·文字对战的雪地场景的选项Widget类型
    /// </summary>
    public class SnowfieldOptionItemWidget : OptionItemWidget
    {
        /// <summary>
        /// Animator on Han_zi__xue_ren_NOani_0, driven only through the "Morp" and "Normal"
        /// triggers in this class.
        /// </summary>
        private Animator _animator;
        private UnityEngine.AI.NavMeshObstacle _navMeshObstacle;
        /// <summary>
        /// Local rotation of the warning effect as first found under the model; WarningEffect
        /// restores it on each call, because moving the effect to another parent changes its local
        /// rotation.
        /// </summary>
        private Vector3 _oriWarningEffectRot;

        /// <summary>
        /// 汉字@雪人_NOani_0
        /// </summary>
        public GameObject Han_zi__xue_ren_NOani_0 { get; private set; }

        /// <summary>
        /// 长条型预警效果
        /// </summary>
        public GameObject Chang_tiao_xing_yu_jing_xiao_guo { get; private set; }

        /// <summary>
        /// 雪人消失效果
        /// </summary>
        public GameObject Xue_ren_xiao_shi_xiao_guo { get; private set; }

        /// <summary>
        /// 雪球变雪人效果
        /// </summary>
        public GameObject Xue_qiu_bian_xue_ren_xiao_guo { get; private set; }

        /// <summary>
        /// 通用道具拖尾01_StoryCombat
        /// </summary>
        public GameObject Tong_yong_dao_ju_tuo_wei01 { get; private set; }

        /// <summary>
        /// 雪球落地效果
        /// </summary>
        public GameObject Xue_qiu_luo_di_xiao_guo { get; private set; }

        /// <summary>
        /// 影子
        /// </summary>
        public GameObject Ying_zi { get; private set; }

        protected SnowfieldOptionItemWidget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Han_zi__xue_ren_NOani_0 = BaseView.FindObject(@"汉字@雪人_NOani_0", this.transform);
            Chang_tiao_xing_yu_jing_xiao_guo = BaseView.FindObject(@"汉字@雪人_NOani_0/长条型预警效果", this.transform);
            Xue_ren_xiao_shi_xiao_guo = BaseView.FindObject(@"雪人消失效果", this.transform);
            Xue_qiu_bian_xue_ren_xiao_guo = BaseView.FindObject(@"雪球变雪人效果", this.transform);
            Tong_yong_dao_ju_tuo_wei01 = BaseView.FindObject(@"通用道具拖尾01_StoryCombat", this.transform);
            Xue_qiu_luo_di_xiao_guo = BaseView.FindObject(@"雪球落地效果", this.transform);
            Ying_zi = BaseView.FindObject(@"影子", this.transform);

        }

        protected override void Initialize()
        {
            base.Initialize();
            // 自定义初始化方法, 这行代码之前不允许有逻辑
            _animator = Han_zi__xue_ren_NOani_0.GetComponent<Animator>();
            _navMeshObstacle = Han_zi__xue_ren_NOani_0.transform.GetComponent<UnityEngine.AI.NavMeshObstacle>();
            // OnDispose removes this same delegate, so the handler lives exactly as long as the
            // widget.
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnterEvent);
            // The widget is set to unit scale before Tmp is reparented, because SetParent keeps
            // world scale and computes Tmp's local scale against its parents; under a zero-scaled
            // parent that calculation has nothing valid to divide by.
            this.transform.localScale = Vector3.one;
            Tmp.transform.SetParent(Han_zi__xue_ren_NOani_0.transform);
            // After the reparent the whole option is collapsed to zero scale and stays invisible
            // until other code scales it up.
            this.transform.localScale = Vector3.zero;
            _oriWarningEffectRot = Chang_tiao_xing_yu_jing_xiao_guo.transform.localEulerAngles;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The object may already be destroyed when dispose runs; Unity's overloaded null check
            // catches that case.
            if (gameObject != null)
            {
                gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnterEvent);
            }
        }

        public override void Init(Action hitPlayer)
        {
            base.Init(hitPlayer);
            // The sound is appended to whatever _hitPlayer already holds after base.Init, so it
            // plays alongside the base handling; each further Init call appends another copy.
            _hitPlayer += () =>
            {
                Audio.Sound.PlayAsync("storycombatsnowfield.seg/audio/sound/sfxcggg01082.ogg", Token);
            };
        }

        /// <summary>
        /// 导航网格开关
        /// </summary>
        public void NavMeshObstacleSwitch(bool enable)
        {
            _navMeshObstacle.enabled = enable;
        }

        /// <summary>
        /// 变成雪人的样子
        /// </summary>
        public void DoMorph()
        {
            // 播放雪球变雪人音效
            Audio.Sound.PlayAsync("storycombatsnowfield.seg/audio/sound/sfxcggg01079.ogg", Token);
            // Hiding before showing makes each call start the effect from a hidden state, even if
            // an earlier call left it visible.
            App.Main.EffectManager.HideHolders("雪球变雪人效果", Xue_qiu_bian_xue_ren_xiao_guo);
            App.Main.EffectManager.ShowHolders("雪球变雪人效果", Xue_qiu_bian_xue_ren_xiao_guo);
            // The text is hidden so only the model's morph animation is seen.
            Tmp.enabled = false;
            _animator.SetTrigger("Morp");
        }

        /// <summary>
        /// 回归到正常状态
        /// </summary>
        public void DoNormal()
        {
            // Unlike Reset, this re-enables the text but hides the model and shadow, leaving the
            // text alone on screen.
            Tmp.enabled = true;
            Han_zi__xue_ren_NOani_0.SetActive(false);
            Ying_zi.SetActive(false);
            _animator.SetTrigger("Normal");
        }

        /// <summary>
        /// 显示雪球落地特效
        /// </summary>
        public void ShowFallGroundEffect()
        {
            App.Main.EffectManager.HideHolders("雪球落地效果", Xue_qiu_luo_di_xiao_guo);
            App.Main.EffectManager.ShowHolders("雪球落地效果", Xue_qiu_luo_di_xiao_guo);
        }

        /// <summary>
        /// 重置状态
        /// </summary>
        public void Reset()
        {
            Tmp.enabled = true;
            Han_zi__xue_ren_NOani_0.SetActive(true);
            Ying_zi.SetActive(true);
        }

        /// <summary>
        /// 显示受击特效
        /// </summary>
        protected override void ShowHitEffect()
        {
            // Text, model and shadow all go, so only the vanish effect remains visible at the
            // option's spot.
            Tmp.enabled = false;
            Han_zi__xue_ren_NOani_0.SetActive(false);
            Ying_zi.SetActive(false);
            App.Main.EffectManager.HideHolders("雪人消失效果", Xue_ren_xiao_shi_xiao_guo);
            App.Main.EffectManager.ShowHolders("雪人消失效果", Xue_ren_xiao_shi_xiao_guo);
        }

        /// <summary>
        /// 预警特效开启或关闭
        /// </summary>
        public void WarningEffect(bool enable)
        {
            Transform warningEffectTf = Chang_tiao_xing_yu_jing_xiao_guo.transform;
            // The effect is moved back under the model and reset to its captured pose, then moved
            // to this widget's parent; SetParent keeps world transform, so it keeps the model's
            // current position and heading while no longer following later model movement.
            warningEffectTf.SetParent(Han_zi__xue_ren_NOani_0.transform);
            warningEffectTf.localEulerAngles = _oriWarningEffectRot;
            warningEffectTf.localPosition = Vector3.zero;
            warningEffectTf.localScale = Vector3.one;
            warningEffectTf.SetParent(this.transform.parent);
            // Hidden on every call and shown only when enable is true, so false just hides it and
            // true re-shows it at the refreshed pose.
            App.Main.EffectManager.HideHolders(Chang_tiao_xing_yu_jing_xiao_guo.name, Chang_tiao_xing_yu_jing_xiao_guo);
            if (enable)
            {
                App.Main.EffectManager.ShowHolders(Chang_tiao_xing_yu_jing_xiao_guo.name, Chang_tiao_xing_yu_jing_xiao_guo);
            }
        }

        /// <summary>
        /// 开关拖尾特效
        /// </summary>
        protected override void TrailEffectSwitch(bool active)
        {
            // At the low overall performance level the trail is left untouched: neither shown nor
            // hidden.
            if (Sys.Perf.Overall == Sys.PerfLevel.Low)
            {
                return;
            }
            if (active)
            {
                App.Main.EffectManager.ShowHolders(Tong_yong_dao_ju_tuo_wei01.name, Tong_yong_dao_ju_tuo_wei01);
            }
            else
            {
                App.Main.EffectManager.HideHolders(Tong_yong_dao_ju_tuo_wei01.name, Tong_yong_dao_ju_tuo_wei01);
            }
        }

        /// <summary>
        /// 抖动选项
        /// </summary>
        public override void ShakeOption()
        {
            /*
            * 震动角度-10° -> 10° -> -10° -> 10° ->0°
            */
            base.ShakeOption();
            Transform tf = Han_zi__xue_ren_NOani_0.transform;
            // The start rotation is read when the call begins, and the sequence returns to it;
            // with a start z of 0 the steps go to -10, 10, -10, 10 and 0 degrees over
            // 0.1+0.2+0.2+0.2+0.1 = 0.8 s.
            Vector3 oriRot = tf.localEulerAngles;
            Vector3 negativeRot = oriRot + new Vector3(0f, 0f, -10f);
            Vector3 positiveRot = oriRot + new Vector3(0f, 0f, 10f);
            // SetLink ties the sequence and each tween to this object, so they are killed if it is
            // destroyed mid-shake.
            DOTween.Sequence().SetLink(this.gameObject)
                .Append(tf.DOLocalRotate(negativeRot, 0.1f).SetEase(Ease.OutBack).SetLink(this.gameObject))
                .Append(tf.DOLocalRotate(positiveRot, 0.2f).SetEase(Ease.OutBack).SetLink(this.gameObject))
                .Append(tf.DOLocalRotate(negativeRot, 0.2f).SetEase(Ease.OutBack).SetLink(this.gameObject))
                .Append(tf.DOLocalRotate(positiveRot, 0.2f).SetEase(Ease.OutBack).SetLink(this.gameObject))
                .Append(tf.DOLocalRotate(oriRot, 0.1f).SetEase(Ease.OutBack).SetLink(this.gameObject));
        }
    }
}
