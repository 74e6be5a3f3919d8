/*
 * Wraps one water-ball item, made of a ball transform with an animator, a separate click object,
 * and text and effect objects found by path. A collider entering the ball with the given marker in
 * its name reports the item's index through the hit callback. Clicking the click object passes its
 * transform to the click action. Init wires up these callbacks and resets the effects, and the
 * parent controller drives showing, hiding, morphing and the effect switches.
 */
using System;
using App.Main;
using static Hotfix.AppCore;
using Babybus.Evo.Gestures;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class PoloItemWidget : BaseWidget
    {
        private Transform              _poloTrans;
        private Animator              _poloAnim;
        public GameObject clickPolo;
        private int                   _index;
        private Action<int>           _hitCallBack;
        private Action<Transform>               _clickAction;
        public GameObject Text { get; private set; }
        public TextMeshPro Text_TextMeshPro { get; private set; }
        public GameObject                   BulletRightEffect { get; private set; }
        public GameObject                   BulletErrorEffect { get; private set; }
        public GameObject RightEffect { get; private set; }
        public GameObject RightWaterEffect { get; private set; }

        protected PoloItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            // Child 0 must be the ball and child 1 the click object; the click object stays
            // inactive until Init or Show.
            _poloTrans = transform.GetChild(0);
            clickPolo = transform.GetChild(1).gameObject;
            _poloAnim = _poloTrans.GetComponent<Animator>();
            // Registered here and removed in OnDispose, so the trigger handler lasts as long as
            // the widget.
            _poloTrans.gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
            clickPolo.OnClick(OnPointerDown);
            clickPolo.SetActive(false);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Text = BaseView.FindObject("汉字@汉字水球_Polo/ShuiQiu_1/ShuiQiu_2/ShuiQiu_3/ShuiQiu_5/Text (TMP)", transform);
            Text_TextMeshPro = Text.GetComponent<TextMeshPro>();
            RightEffect = BaseView.FindObject("射对特效", transform);
            BulletErrorEffect = BaseView.FindObject("子弹射中消失特效_射错", transform);
            BulletRightEffect = BaseView.FindObject("子弹射中消失特效_射对", transform);
            RightWaterEffect = BaseView.FindObject("射对水缸水花特效", transform);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _poloTrans.gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        [System.Obsolete("Obsolete")]
        public void Init(int index, int length, Action<int> hitCallBack,Action<Transform> clickAction)
        {
            _index        = index;
            _hitCallBack  = hitCallBack;
            clickPolo.SetActive(true);
            _clickAction = clickAction;
            // Each switch is turned on and then off, so both effects end up hidden after being
            // shown once.
            ErrorEffectSwitch(true);
            RightEffectSwitch(true);
            ErrorEffectSwitch(false);
            RightEffectSwitch(false);
            // Middle slots (index 1 of three items, or index 1 or 2 for any other length) get a
            // fixed particle seed on the wrong-hit smoke and a 0.6 second lifetime on the
            // right-hit particles; other slots keep the prefab's values.
            if (length == 3)
            {
                if (_index == 1)
                {
                     BaseView
                         .FindObject(
                             "子弹射中消失特效_射错(Clone)/effect/Eff_smoke (2)",
                             BulletErrorEffect.transform)
                         .GetComponent<ParticleSystem>()
                         .randomSeed = 892509260;
                     BaseView.FindObject("射对特效(Clone)/Eff_shuizhu",
                                  RightEffect.transform)
                              .GetComponent<ParticleSystem>()
                              .startLifetime = 0.6f;
                }
            }else if (_index == 1 || _index == 2)
            {
                BaseView
                    .FindObject(
                        "子弹射中消失特效_射错(Clone)/effect/Eff_smoke (2)",
                        BulletErrorEffect.transform)
                    .GetComponent<ParticleSystem>()
                    .randomSeed = 892509260;
                BaseView.FindObject("射对特效(Clone)/Eff_shuizhu",
                             RightEffect.transform)
                         .GetComponent<ParticleSystem>()
                         .startLifetime = 0.6f;
            }
        }

        public void SetRightWaterEffectParent(Transform parent)
        {
            // Reparented under the caller's transform, so the effect follows that object rather
            // than this item.
            RightWaterEffect.transform.SetParent(parent);
        }

        public void OnPointerDown(object eventData)
        {
            _clickAction?.Invoke(clickPolo.transform);
        }

        public void OnTriggerEnter(object obj)
        {
            // The cast expects the trigger event to pass a Collider, and colliders whose names
            // lack the marker are ignored.
            if (((Collider)obj).name.Contains("子弹"))
            {
                _hitCallBack?.Invoke(_index);
            }
        }

        public void Hide(float duration = 0.3f)
        {
            // The text vanishes at once while the ball shrinks linearly over duration; the click
            // object stays active.
            Text.transform.DOScale(0, 0).SetLink(Text.gameObject);
            _poloTrans.DOScale(0, duration).SetEase(Ease.Linear).SetLink(_poloTrans.gameObject);
        }

        public void Show(float duration = 0.3f)
        {
            // OutBack overshoots slightly before settling at full scale, and the click object is
            // activated again.
            _poloTrans.DOScale(1, duration).SetLink(_poloTrans.gameObject).SetEase(Ease.OutBack);
            clickPolo.SetActive(true);
        }

        /// <summary>
        /// 射对特效开关
        /// </summary>
        public void RightEffectSwitch(bool enable)
        {
            EffectManager.HideHolders(BulletRightEffect.name, BulletRightEffect);
            EffectManager.HideHolders(RightEffect.name, RightEffect);
            if (enable)
            {
                EffectManager.ShowHolders(BulletRightEffect.name, BulletRightEffect);
                EffectManager.ShowHolders(RightEffect.name, RightEffect);
            }
            
        }

        /// <summary>
        /// 射对水花特效开关
        /// </summary>
        public void ShowRightWaterEffect( float delay = 0)
        {
            //避免显示蹲坑问题需要同时关闭
            EffectManager.HideHolders(RightWaterEffect.name, RightWaterEffect);
            // The effect appears after delay seconds; linking to the effect object cancels the
            // pending show if that object is destroyed first.
            DOTween.Sequence()
                   .AppendInterval(delay)
                   .AppendCallback(() =>
                                   {
                                       EffectManager.ShowHolders(RightWaterEffect.name, RightWaterEffect);
                                   })
                   .SetLink(RightWaterEffect);
        }

        /// <summary>
        /// 射错特效开关
        /// </summary>
        public void ErrorEffectSwitch(bool enable)
        {
            // The effect is always hidden first, so passing true shows it from the hidden state
            // and passing false leaves it off.
            EffectManager.HideHolders(BulletErrorEffect.name, BulletErrorEffect);
            if (enable)
            {
                EffectManager.ShowHolders(BulletErrorEffect.name, BulletErrorEffect);
            }
        }

        public Vector3 GetGuidedPos()
        {
            // As a side effect, the click object becomes the remote's default item before the
            // ball's world position is returned.
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", new object[] { TVRemoteProxy.DefaultManifestName, clickPolo });
            return _poloTrans.position;
        }

        public void DoMorph()
        {
            // Only the ball's animator state changes here; AllPoloMorph scales the text
            // separately.
            _poloAnim.Play("汉字水球_开礼物5_变身");
        }
    }
}
