/*
 * A single shield in the spinning water ring. Reset returns it to its slot with its model shown,
 * and Push sends it to local z 14 over 3 s with an attack effect. A trigger hit breaks it and
 * stops any tween. Unlike the wood shield, Reset shows the model itself, and the collider is on
 * the root and toggled from outside through EnableBox.
 */
using UnityEngine;
using DG.Tweening;
using static Hotfix.Audio;
using ILRuntime.Redstone;
using static XPI.Aud;
using App.Main;

namespace Hotfix.ChineseCharacter.FinalFight
{
    public class Defense_WaterWidget : BaseWidget
    {
        public const string AB= "finalfight.seg/prefab/defense_water.prefab";
        
        private GameObject _model;
        private Transform _oriParent;
        /// <summary>
        /// Set by Push and cleared by Reset; CheckWaterDefensePos skips shields that are moving.
        /// </summary>
        public bool isMoving;
        private BoxCollider _box;
        private FinalFightDataProxy _dataProxy;
        private int _num;

        public void Init(int num)
        {
            _num=num;
            _dataProxy= AppCore.Facade.GetProxy<FinalFightDataProxy>(nameof(FinalFightDataProxy));
            _oriParent=transform.parent;
            _model=transform.GetChild(0).gameObject;
            _box=transform.GetComponent<BoxCollider>();
            transform.gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        public bool CheckActive()
        {
            return _model.activeSelf;
        }

        public void SetModelActive(bool isActive)
        {
            _model.SetActive(isActive);
        }

        public void EnableBox(bool isEnable)
        {
            _box.enabled=isEnable;
        }

        public void Reset()
        {
            isMoving=false;
            EffectManager.HideHolders("TurtleSkillsShieldAttackEffects",gameObject);
            // Because the model is shown here, every shield counts as active once DefenseAround
            // has reset them all.
            _model.SetActive(true);
            transform.DOKill();
            transform.SetParent(_oriParent);
            transform.localPosition=Vector3.zero;
            transform.localEulerAngles=Vector3.zero;
            transform.localScale=Vector3.one;
        }

        /// <summary>
        /// On arrival only the model is hidden; the collider stays as it was.
        /// </summary>
        public void Push()
        {
            isMoving=true;
            transform.DOLocalMoveZ(14f,3).SetEase(Ease.Linear).OnComplete(()=>
                 _model.SetActive(false)
            ).SetLink(gameObject);
            EffectManager.ShowHolders("TurtleSkillsShieldAttackEffects",gameObject);
        }

        private void ShowBrokenEffect()
        {
            _model.SetActive(false);
            // Killing the tween leaves a pushed shield where it was hit.
            transform.DOKill();
            EnableBox(false);
            Sound.Play("finalfight.seg/audio/sound/sfxcgboss01038.ogg",false);
            EffectManager.HideHolders("ShieldSplitdisAppearEffect",gameObject);
            EffectManager.ShowHolders("ShieldSplitdisAppearEffect",gameObject);
        }

        private void OnTriggerEnter(object obj)
        {
            var col=(Collider)obj;
            if(col.name.Contains("子弹弹道父物体"))
            {
                ShowBrokenEffect();
                AppCore.Facade.SendNotification("soldierpartcmds_cancel_normal_attack");
                Voice.Play(_dataProxy.wordClip[_num].name,_dataProxy.wordClip[_num]);
            }
            if(col.name.Contains("Soldier"))
            {
                // The proxy's soldierBeHitType is set to 2 before the hit notifications are sent,
                // with an extra false argument for the soldier part.
                AppCore.Facade.GetProxy<FinalFightDataProxy>("FinalFightDataProxy").soldierBeHitType=2;
                AppCore.Facade.SendNotification("finalfightcmds_final_fight_soldier_hit",1);
                AppCore.Facade.SendNotification("soldierpartcmds_hit_soldier",1,false);
                ShowBrokenEffect();
            }
        }

        protected Defense_WaterWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
           
            base.InitFinder();
        }
    }
}
