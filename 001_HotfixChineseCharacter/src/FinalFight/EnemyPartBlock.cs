/*
 * Drives one enemy in the final fight from notifications. When INIT_ENEMY arrives with a
 * Transform, Init attaches a bear or turtle enemy widget to it, chosen by
 * FinalFightDataProxy.isBenBen. It then hands the widget's transform and weapon shot point to that
 * proxy, and hooks a trigger callback on one child collider. Every other listened notice is
 * forwarded to the widget, so INIT_ENEMY must come first. A trigger from an object whose name
 * contains the bullet marker text makes the enemy take a hit and cancels the soldier's normal
 * attack.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

namespace Hotfix.ChineseCharacter.FinalFight
{
    public class EnemyPartBlock : BlockMediator
    {
        public const string NAME = "EnemyPartBlock";

        /// <summary>
        /// Assigned only in Init. Every notice case except INIT_ENEMY dereferences it, so those
        /// cases throw NullReferenceException if they arrive before INIT_ENEMY.
        /// </summary>
        private EnemyBaseWidget _enemyWidget;
        /// <summary>
        /// The root passed with INIT_ENEMY. The widget is attached to it, and the collider to hook
        /// is found by child index beneath it.
        /// </summary>
        private Transform _enemyTrans;

        public EnemyPartBlock() : base(NAME)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        /// <summary>
        /// All twelve names listed here have a matching case in HandleNotices. A name added here
        /// without a case would be received and silently ignored by the switch.
        /// </summary>
        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add(EnemyPartCmds.INIT_ENEMY);
            notices.Add(FinalFightCmds.FINAL_FIGHT_LAST_ATTACK);
            notices.Add(EnemyPartCmds.ENEMY_INIT_SHOW);
            notices.Add(EnemyPartCmds.ENEMY_STOP_MOVE);
            notices.Add(EnemyPartCmds.ENEMY_CONTINUE_MOVE);
            notices.Add(EnemyPartCmds.ENEMY_SET_IS_GUIDE);
            notices.Add(EnemyPartCmds.ENEMY_SHOW_SCREAM);
            notices.Add(EnemyPartCmds.WOOD_DEFENSE_BE_HIT);
            notices.Add(EnemyPartCmds.WATER_DEFENSE_BE_HIT);
            notices.Add(EnemyPartCmds.PLAY_IDLE);
            notices.Add(FinalFightCmds.FIRST_GUIDE_ENEMY_MOVE);
            notices.Add(EnemyPartCmds.BROKEN_DEFENSE);
            return notices;
        }

        public override void HandleNotices(string name, params object[] args)
        {
            switch (name)
            {
                case EnemyPartCmds.INIT_ENEMY:
                    // The as cast yields null when args[0] is not a Transform, and Init then works
                    // with that null root.
                    Init(args[0] as Transform);
                    break;
                case FinalFightCmds.FINAL_FIGHT_LAST_ATTACK:
                    _enemyWidget.LastAttack();
                    break;
                case EnemyPartCmds.ENEMY_INIT_SHOW:
                    // Restores full scale and turns animation on for the enemy's first appearance.
                    _enemyWidget.transform.localScale = Vector3.one;
                    _enemyWidget.SetAnimEnable(true);
                    break;
                case EnemyPartCmds.ENEMY_STOP_MOVE:
                    _enemyWidget.StopMove();
                    break;
                case EnemyPartCmds.ENEMY_CONTINUE_MOVE:
                    _enemyWidget.ContinueMove();
                    break;
                case EnemyPartCmds.ENEMY_SET_IS_GUIDE:
                    // Unboxing throws if args[0] is missing, null or not a bool.
                    _enemyWidget.SetIsGuide((bool)args[0]);
                    break;
                case EnemyPartCmds.ENEMY_SHOW_SCREAM:
                    _enemyWidget.ShowScream();
                    break;
                case EnemyPartCmds.WOOD_DEFENSE_BE_HIT:
                    _enemyWidget.CancelMoveWoodDefense();
                    break;
                case EnemyPartCmds.WATER_DEFENSE_BE_HIT:
                    _enemyWidget.CancelMoveWaterDefense();
                    break;
                case EnemyPartCmds.PLAY_IDLE:
                    _enemyWidget.PlayIdle();
                    break;
                case FinalFightCmds.FIRST_GUIDE_ENEMY_MOVE:
                    FirstGuideMove();
                    break;
                case EnemyPartCmds.BROKEN_DEFENSE:
                    _enemyWidget.BrokenDefense();
                    break;
            }
        }

        private void Init(Transform enemy)
        {
            _enemyTrans = enemy;

            // The bool switch picks the widget type: true attaches EnemyNormalBearWidget and false
            // attaches EnemyNormalTurtleWidget, both on the given root.
            _enemyWidget = AppCore.Facade.GetProxy<FinalFightDataProxy>().isBenBen switch
            {
                true => AddWidget<EnemyNormalBearWidget>(_enemyTrans),
                false => AddWidget<EnemyNormalTurtleWidget>(_enemyTrans)
            };

            var finalFightDataProxy = AppCore.Facade.GetProxy<FinalFightDataProxy>();
            // The transform is published before _enemyWidget.Init(), while the shot point is read
            // after it. SetEnemyWeaponShotPos therefore gets whatever shotWeaponPoint holds once
            // Init has run.
            finalFightDataProxy.SetEnemyTransform(_enemyWidget.transform);
            _enemyWidget.Init();
            finalFightDataProxy.SetEnemyWeaponShotPos(_enemyWidget.shotWeaponPoint);

            // The collider's path depends on the variant: the bear uses child 0/0/0 and the turtle
            // uses 0/1/0. GetChild throws if that hierarchy is absent.
            if (finalFightDataProxy.isBenBen)
            {
                _enemyTrans.GetChild(0).GetChild(0).GetChild(0).gameObject.HandleOnTriggerEnterEvent(OnColliderEnter);
            }
            else
            {
                _enemyTrans.GetChild(0).GetChild(1).GetChild(0).gameObject.HandleOnTriggerEnterEvent(OnColliderEnter);
            }
        }

        private void FirstGuideMove()
        {
            _enemyWidget.GuideMoveRight();
        }

        private void OnColliderEnter(object obj)
        {
            // Casts the trigger argument to Collider and matches by substring of the object's
            // name, not by tag or layer.
            if (((Collider)obj).name.Contains("子弹弹道父物体"))
            {
                // The enemy plays its hit, then a notification tells the soldier part to cancel
                // its normal attack.
                _enemyWidget.Hit();
                AppCore.Facade.SendNotification(SoldierPartCmds.CANCEL_NORMAL_ATTACK);
            }
        }


        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
    }
}
