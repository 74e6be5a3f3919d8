/*
 * Mirrors the enemy block for the player's soldier. INIT_SOLDIER attaches an ExamSoldierWidget to
 * the passed Transform, starts its asynchronous Init without waiting, and registers the widget's
 * transform with UnitExamProxy. Later notices show the character, reset blood and open the soldier
 * window, or pass hits, attacks and death on to the widget. Only ShowCharacter is null-guarded, so
 * each other handled notice needs INIT_SOLDIER to have run first.
 */
using System;
using System.Collections.Generic;
using Hotfix.ChineseCharacter.Main;
using PureMVC.Interfaces;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitExam
{
    public class ExamSoldierPartBlock : BlockMediator {
        public new const string NAME = "ExamSoldierPartBlock";

        private Transform _soldierTrans;
        private ExamSoldierWidget _soldierWidget;
        private UnitExamProxy _unitExamProxy;
        public ExamSoldierPartBlock() : base(NAME, null) {
        }

        public override List<IProxy> RegisterProxies() {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes() {
            return null;
        }

        public override List<string> ListenNotices() {
            List<string> noticeList = new List<string> {
                ExamSoldierPartCmds.INIT_SOLDIER,
                ExamSoldierPartCmds.SOLDIER_APPEAR,

                UnitExamCmds.SOLDIER_HIT,
                UnitExamCmds.SOLDIER_ATTACK,

                UnitExamCmds.PREPARING_TO_ANSWER,
                
                UnitExamCmds.SOLDIER_DIE,
                UnitExamCmds.ENEMY_DIE,
                
                
            };
            return noticeList;
        }

        public override void HandleNotices(string name, object[] args) {
            switch (name) {
                case ExamSoldierPartCmds.INIT_SOLDIER:
                    Init(args[0] as Transform);
                    break;

                case UnitExamCmds.PREPARING_TO_ANSWER:
                    _soldierWidget?.ShowCharacter();
                    // ExamEnemyPartBlock makes the same InitBlood call when it receives this
                    // notice.
                    this._unitExamProxy.InitBlood();
                    AppCore.UI.Show(UIs.WndUnitExamSoldier);
                    SendNotification(ExamSoldierPartCmds.INIT_SOLDIER_BLOOD_UI,_soldierTrans);
                    break;

                case UnitExamCmds.SOLDIER_HIT:
                    // args[0] must be a boxed int and args[1] a boxed bool, because any other type
                    // throws InvalidCastException on unboxing.
                    this._soldierWidget.BeHit((int)args[0],(bool)args[1]);

                    break;

                case UnitExamCmds.SOLDIER_ATTACK:
                    this._soldierWidget.Attack((int)args[0]);
                    break;
                
                case UnitExamCmds.SOLDIER_DIE:
                    // BeDie is started without being awaited, so the handler returns before it
                    // finishes.
                    _soldierWidget.BeDie().Forget();
                    break;
            }
        }
        
        
        
        private void Init(Transform transform) {
            _soldierTrans = transform;
            _soldierWidget = AddWidget<ExamSoldierWidget>(transform);
            // Init is not awaited, so the proxy lookup below can run while the widget is still
            // initialising.
            _soldierWidget.Init().Forget();
            _unitExamProxy = AppCore.Facade.GetProxy<UnitExamProxy>("UnitExamProxy");
            _unitExamProxy.SetSoldierTransform(_soldierWidget.transform);
        } 
        protected override void OnRegistered() {
        }

        protected override void OnRemoved() {
        }
    }
}
