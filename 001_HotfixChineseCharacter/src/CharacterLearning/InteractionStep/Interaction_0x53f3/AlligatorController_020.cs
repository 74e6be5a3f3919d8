/*
 * Drives one alligator in the scene. InitFinder caches the model, its Animator and three effect
 * objects. Init holds the animator still, StartAnim releases it, raises the model and fires its
 * callback a second later, and Move carries the whole object left before handing off to
 * WaitToDestroy, which sinks the model and plays the diving splash. Init must run before Move,
 * because Move uses the transform that Init caches. Each tween is tied to a GameObject with
 * SetLink, so DOTween kills it when that object is destroyed.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53f3
{
    /// <summary>
    /// 鳄鱼出场
    /// </summary>
    public class AlligatorController_020 : BaseWidgetWithSObject
    {
        #region UI 控件字段
        /// <summary>
        /// 鳄鱼本体
        /// </summary>
        public GameObject ThisModel { get; private set; }
        /// <summary>
        /// 鳄鱼波纹
        /// </summary>
        public GameObject WaterEffect { get; private set; }
        /// <summary>
        /// 出现动效
        /// </summary>
        public GameObject OutEffect { get; private set; }
        /// <summary>
        /// 下潜动效
        /// </summary>
        public GameObject InEffect { get; private set; }
        public Animator Anim { get; private set; }
        public float tempTime = 0.1f;
        #endregion

        #region ctor
        /// <param name="transform"></param>
        protected AlligatorController_020(Transform transform) : base(transform) { }
        #endregion

        protected override void InitFinder()
        {
            base.InitFinder();
            ThisModel = BaseView.FindObject("汉字新字教学@鳄鱼_汉字-右_NOani_0", transform);
            WaterEffect = BaseView.FindObject("鳄鱼波纹/鳄鱼波纹Effect", transform);
            OutEffect = BaseView.FindObject("鳄鱼出现水花/出现水花", transform);
            InEffect = BaseView.FindObject("鳄鱼下潜水花/下潜水花", transform);
            // The Animator sits on the same node as ThisModel, so that name is looked up a second
            // time here.
            Anim = BaseView.FindObject("汉字新字教学@鳄鱼_汉字-右_NOani_0", transform).GetComponent<Animator>();
        }
        private Transform _thisTrans;
        public void Init()
        {
            _thisTrans = transform;
            Anim.Play("鳄鱼_汉字-右_钻出", 0);
            // Speed 0 keeps the state from advancing until StartAnim sets the speed back to 1.
            Anim.speed = 0;
            ThisModel.SetActive(true);
        }
        public void StartAnim(Action callBack)
        {
            if (gameObject == null) return;
            // The out effect is hidden and then shown, the same pairing used for the ripple and
            // dive effects below.
            App.Main.EffectManager.HideHolders(OutEffect.name, OutEffect);
            App.Main.EffectManager.ShowHolders(OutEffect.name, OutEffect);
            ChineseCharacterUtility.ChangeLayer(OutEffect.transform, 0);
            Anim.speed = 1;
            ThisModel.transform.DOLocalMoveY(0, 1).SetLink(ThisModel.gameObject);
            Audio.Sound.Play("z_0x53f3.seg/audio/sound/sfxcgxzyou06805.ogg", false);
            // Fires when the one-second rise above ends, so the ripple and the callback wait for
            // the alligator to surface.
            DOVirtual.DelayedCall(1, () =>
            {
                App.Main.EffectManager.HideHolders(WaterEffect.name, WaterEffect);
                App.Main.EffectManager.ShowHolders(WaterEffect.name, WaterEffect);
                callBack?.Invoke();
            }).SetLink(gameObject);
        }
        public void Move()
        {
            // Moves in world X to -2.5 at constant speed over two seconds, then starts the sink.
            _thisTrans.DOMoveX(-2.5f, 2).SetEase(Ease.Linear).SetLink(_thisTrans.gameObject).OnComplete(()=> { WaitToDestroy(); });
        }
        public void PlayHit()
        {
            Anim.Play("鳄鱼_汉字-右_待机", 0);
            Anim.SetTrigger("Hit");
        }
        public void WaitToDestroy()
        {
            // The ripple is hidden only after the 0.5 s sink to -0.69 finishes, not at once.
            ThisModel.transform.DOLocalMoveY(-0.69f, 0.5f).SetLink(ThisModel.gameObject).OnComplete(()=> { App.Main.EffectManager.HideHolders(WaterEffect.name, WaterEffect); }); ;
            App.Main.EffectManager.HideHolders(InEffect.name, InEffect);
            App.Main.EffectManager.ShowHolders(InEffect.name, InEffect);
            // Walks to the first child and then to that child's second child; if the hierarchy is
            // shorter or the name is not Eff_shuizhu, the method returns and that node stays as it
            // is.
            Transform inTrans = InEffect.transform.childCount > 0 ? InEffect.transform.GetChild(0) : null;
            if (inTrans == null) return;
            inTrans = inTrans.childCount > 1 ? inTrans.GetChild(1) : null;
            if (inTrans == null || inTrans.name != "Eff_shuizhu") return;
            inTrans.gameObject.SetActive(false);
        }
        public void FindOutside(Transform outParent)
        {
        }
    }
}
