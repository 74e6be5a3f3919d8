/*
 * Runs the enemy side of the unit exam by reacting to notices. INIT_ENEMY attaches an
 * ExamEnemyWidget to the passed Transform and gives the widget's transform to the shared
 * UnitExamProxy; later notices make that widget show, take hits or attack. INIT_ENEMY must arrive
 * before PREPARING_TO_ANSWER, which uses the stored proxy and transform with no null check, while
 * the other widget notices are simply skipped until the widget exists.
 */
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;
using Babybus.Evo.InformationSave;
using Hotfix.ChineseCharacter.Main;

namespace Hotfix.ChineseCharacter.UnitExam {
    public class ExamEnemyPartBlock : BlockMediator
    {
        public new const string NAME = "ExamEnemyPartBlock";

        private ExamEnemyWidget _enemyWidget;
        private Transform _enemyTrans;
        private UnitExamProxy _unitExamProxy;
        
        public ExamEnemyPartBlock() : base(NAME, null) {
        }

        /// <summary>
        /// Returning null registers no proxies of this block's own; UnitExamProxy is looked up by
        /// name in Init instead.
        /// </summary>
        public override List<IProxy> RegisterProxies() {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes() {
            return null;
        }

        public override List<string> ListenNotices() {
            List<string> noticeList = new List<string> {
                ExamEnemyPartCmds.INIT_ENEMY,
                ExamEnemyPartCmds.ENEMY_ENTER,

                UnitExamCmds.ENEMY_HIT,
                UnitExamCmds.ENEMY_ATTACK,

                UnitExamCmds.PREPARING_TO_ANSWER
            };
            return noticeList;
        }

        public override void HandleNotices(string name, object[] args) {
            switch (name) {
                case ExamEnemyPartCmds.INIT_ENEMY:
                    Init(args[0] as Transform);
                    break;
                
                case ExamEnemyPartCmds.ENEMY_ENTER:
                    _enemyWidget?.ShowEnemy();
                    break;

                case UnitExamCmds.PREPARING_TO_ANSWER:
                    this._unitExamProxy.InitBlood();
                    // The steps run in this order: blood is reset on the proxy, the enemy gets its
                    // "fight" transform info, the enemy window is shown, and only then is
                    // INIT_ENEMY_BLOOD_UI sent with the enemy transform.
                    this._enemyTrans.SetTransformInfo("fight");
                    AppCore.UI.Show(UIs.WndUnitExamEnemy);
                    SendNotification(ExamEnemyPartCmds.INIT_ENEMY_BLOOD_UI,this._enemyTrans);
                    break;
                
                case UnitExamCmds.ENEMY_HIT:
                    // args[0] must be a boxed int, because unboxing any other numeric type throws
                    // InvalidCastException.
                    _enemyWidget?.BeHit((int)args[0]);
                    break;
                
                case UnitExamCmds.ENEMY_ATTACK:
                    // Attack is started without being awaited, so this handler returns before the
                    // attack finishes.
                    _enemyWidget?.Attack().Forget();
                    break;
            }
            
        }

        private void Init(Transform enemy) {
            _enemyTrans = enemy;
            _enemyWidget = AddWidget<ExamEnemyWidget>(_enemyTrans);
            
            // The proxy receives the widget's own transform before the widget's Init is called.
            _unitExamProxy = AppCore.Facade.GetProxy<UnitExamProxy>("UnitExamProxy");
            _unitExamProxy.SetEnemyTransform(_enemyWidget.transform);
            
            _enemyWidget.Init();
        }

        protected override void OnRegistered() {
        }

        protected override void OnRemoved() {
        }

       
    }
}
