/*
 * A single wood shield with a character label. Down drops it into its slot, Push rolls it forward,
 * and trigger hits break it. Init must run first, because the other members use the objects it
 * finds. A collider matching the first name marker breaks it, cancels the soldier's attack,
 * reports a broken defense and plays word clip _num. A Soldier collider breaks it and reports one
 * hit on the soldier.
 */
using UnityEngine;
using ILRuntime.Redstone;
using DG.Tweening;
using static XPI.Aud;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.FinalFight
{
    public class DefenseWidget : BaseWidget
    {
        public const string AB= "finalfight.seg/prefab/defense.prefab";

        private int _num;

        private Transform _oriParent;
        private BoxCollider _boxCollider;
        private GameObject _model;
        /// <summary>
        /// Set by Push and cleared by Reset; the manager's searches skip shields that are moving.
        /// </summary>
        public bool isMoving;
        private GameObject _text;
        private FinalFightDataProxy _dataProxy;

        private GameObject _shadow;

        public void Init(int num)
        {
            _num=num;
            _dataProxy= AppCore.Facade.GetProxy<FinalFightDataProxy>(nameof(FinalFightDataProxy));
            var center= BaseView.FindObject("center",transform);
            center.gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
            _text=BaseView.FindObject("text",transform);
            _boxCollider=center.GetComponent<BoxCollider>();
            // CheckActive reports this model's active flag, so hiding it counts the shield as
            // gone.
            _model=BaseView.FindObject("center/汉字主版本-普通熊战斗场景123-枯木盾牌",transform);
            _shadow=BaseView.FindObject("shadow",transform);
            // Saved so that Reset can reattach the shield to its slot.
            _oriParent=transform.parent;
        }

        /// <summary>
        /// Spins the first child one turn on X while moving to local z 8, both over 3 s with linear
        /// easing, then hides the model. A pushed shield therefore drops out of CheckActive when it
        /// arrives.
        /// </summary>
        public void Push()
        {
            isMoving=true;
            transform.GetChild(0).DOBlendableLocalRotateBy(new Vector3(360f,0,0),3,RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLink(gameObject);
            transform.DOLocalMoveZ(8,3).SetEase(Ease.Linear).OnComplete(()=>SetModelActive(false)).SetLink(gameObject);
        }

        public bool CheckActive()
        {
            return _model.activeSelf;
        }

        public void SetModelActive(bool isActive)
        {
            _model.SetActive(isActive);
        }

        public void SetCharacter(string character)
        {
            _text.transform.GetChild(0).GetComponent<TMPro.TextMeshPro>().text=character;
        }

        /// <summary>
        /// Kills tweens on the root, re-parents the shield and zeroes its local pose; the model and
        /// collider states are left unchanged.
        /// </summary>
        public void Reset()
        {
            _text.SetActive(true);
            isMoving=false;
            transform.DOKill();
            transform.SetParent(_oriParent);
            transform.localPosition=Vector3.zero;
            transform.localEulerAngles=Vector3.zero;
            transform.localScale=Vector3.one;
        }

        /// <summary>
        /// Tweens from where the manager placed it down to local y -5.8 over 0.5 s with InCubic
        /// easing. After the same delay it shows the shadow and landing effect, unless the widget
        /// was disposed.
        /// </summary>
        public async void Down()
        {
            _shadow.SetActive(false);
            _model.SetActive(true);
            _boxCollider.enabled=true;
            transform.DOLocalMoveY(-5.8f,0.5f).SetEase(Ease.InCubic).SetLink(gameObject);
            await UniTask.Delay(System.TimeSpan.FromSeconds(0.5f),false,PlayerLoopTiming.Update,Token).SuppressCancellationThrow();
            if(null==gameObject||IsDisposed)
                return;
            _shadow.SetActive(true);
            EffectManager.HideHolders("BearSkillsSummonLogLandingFeedbackEffects",gameObject);
            EffectManager.ShowHolders("BearSkillsSummonLogLandingFeedbackEffects",gameObject);
        }

        private void ShowBrokenEffect()
        {
            _shadow.SetActive(false);
            Sound.Play("finalfight.seg/audio/sound/sfxcgboss01054.ogg",false);
            EffectManager.HideHolders("LogCrushingEffect",gameObject);
            EffectManager.ShowHolders("LogCrushingEffect",gameObject);
            // The collider is turned off and the model hidden, so the shield raises no further
            // triggers and cannot break twice.
            _boxCollider.enabled=false;
            _model.SetActive(false);
        }

        private void OnTriggerEnter(object obj)
        {
            var col=(Collider)obj;
            if(col.name.Contains("子弹弹道父物体"))
            {
                ShowBrokenEffect();
                _text.SetActive(false);
                AppCore.Facade.SendNotification("soldierpartcmds_cancel_normal_attack");
                AppCore.Facade.SendNotification("enemypartcmds_broken_defense");
                Voice.Play(_dataProxy.wordClip[_num].name,_dataProxy.wordClip[_num]);
            }
            // The two checks are independent, so a collider whose name matches both runs both
            // branches.
            if(col.name.Contains("Soldier"))
            {
                _text.SetActive(false);
                AppCore.Facade.SendNotification("finalfightcmds_final_fight_soldier_hit",1);
                AppCore.Facade.SendNotification("soldierpartcmds_hit_soldier",1);
                ShowBrokenEffect();
            }
        }

        protected DefenseWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
