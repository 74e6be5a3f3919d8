using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

namespace Hotfix.ChineseCharacter.FinalFight
{
    /// <summary>
    /// Mediator that creates the enemy widget and forwards fight notices to it.
    /// </summary>
    public class EnemyPartBlock : BlockMediator
    {
        public const string NAME = "EnemyPartBlock";

        private EnemyBaseWidget _enemyWidget;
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

        public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add(EnemyPartCmds.InitEnemy);
            notices.Add(FinalFightCmds.FinalFightLastAttack);
            notices.Add(EnemyPartCmds.EnemyInitShow);
            notices.Add(EnemyPartCmds.EnemyStopMove);
            notices.Add(EnemyPartCmds.EnemyContinueMove);
            notices.Add(EnemyPartCmds.EnemySetIsGuide);
            notices.Add(EnemyPartCmds.EnemyShowScream);
            notices.Add(EnemyPartCmds.WoodDefenseBeHit);
            notices.Add(EnemyPartCmds.WaterDefenseBeHit);
            notices.Add(EnemyPartCmds.PlayIdle);
            notices.Add(FinalFightCmds.FirstGuideEnemyMove);
            notices.Add(EnemyPartCmds.BrokenDefense);
            return notices;
        }

        /// <summary>
        /// Every case except InitEnemy uses the widget, so InitEnemy must arrive first.
        /// </summary>
        public override void HandleNotices(string name, params object[] args)
        {
            switch (name)
            {
                case EnemyPartCmds.InitEnemy:
                    // args[0] must be the enemy root Transform.
                    Init(args[0] as Transform);
                    break;
                case FinalFightCmds.FinalFightLastAttack:
                    _enemyWidget.LastAttack();
                    break;
                case EnemyPartCmds.EnemyInitShow:
                    _enemyWidget.transform.localScale = Vector3.one;
                    _enemyWidget.SetAnimEnable(true);
                    break;
                case EnemyPartCmds.EnemyStopMove:
                    _enemyWidget.StopMove();
                    break;
                case EnemyPartCmds.EnemyContinueMove:
                    _enemyWidget.ContinueMove();
                    break;
                case EnemyPartCmds.EnemySetIsGuide:
                    // args[0] must be a boxed bool.
                    _enemyWidget.SetIsGuide((bool)args[0]);
                    break;
                case EnemyPartCmds.EnemyShowScream:
                    _enemyWidget.ShowScream();
                    break;
                case EnemyPartCmds.WoodDefenseBeHit:
                    _enemyWidget.CancelMoveWoodDefense();
                    break;
                case EnemyPartCmds.WaterDefenseBeHit:
                    _enemyWidget.CancelMoveWaterDefense();
                    break;
                case EnemyPartCmds.PlayIdle:
                    _enemyWidget.PlayIdle();
                    break;
                case FinalFightCmds.FirstGuideEnemyMove:
                    FirstGuideMove();
                    break;
                case EnemyPartCmds.BrokenDefense:
                    _enemyWidget.BrokenDefense();
                    break;
            }
        }

        private void Init(Transform enemy)
        {
            _enemyTrans = enemy;

            // The data proxy's isBenBen flag picks the bear widget, otherwise the turtle widget.
            _enemyWidget = AppCore.Facade.GetProxy<FinalFightDataProxy>().isBenBen switch
            {
                true => AddWidget<EnemyNormalBearWidget>(_enemyTrans),
                false => AddWidget<EnemyNormalTurtleWidget>(_enemyTrans)
            };

            var finalFightDataProxy = AppCore.Facade.GetProxy<FinalFightDataProxy>();
            // The enemy transform is stored before Init so the widget setup can read it from the
            // proxy.
            finalFightDataProxy.SetEnemyTransform(_enemyWidget.transform);
            _enemyWidget.Init();
            // Read after Init, which is expected to set up shotWeaponPoint.
            finalFightDataProxy.SetEnemyWeaponShotPos(_enemyWidget.shotWeaponPoint);

            if (finalFightDataProxy.isBenBen)
            {
                // The hit collider sits at a fixed child path that differs between the two enemy
                // prefabs, so prefab layout changes break hit detection.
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
            // Only objects whose name contains the bullet-trajectory parent name count as hits; a
            // hit also cancels the soldier's normal attack.
            if (((Collider)obj).name.Contains("子弹弹道父物体"))
            {
                _enemyWidget.Hit();
                AppCore.Facade.SendNotification(SoldierPartCmds.CancelNormalAttack);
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
