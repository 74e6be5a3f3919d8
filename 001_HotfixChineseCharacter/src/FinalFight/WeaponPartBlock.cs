/*
 * Forwards weapon notices to a WeaponPoolWidget. INIT_WEAPON_PART must arrive first, because the
 * other cases use _weaponPoolWidget and that field is assigned only in Init. The other notices
 * choose a weapon by index, move a list of weapon transforms to a point over a set time, and pause
 * or resume the monster's weapons.
 */
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.FinalFight
{
    public class WeaponPartBlock : BlockMediator
    {
        public const string NAME = "WeaponPartBlock";

        private WeaponPoolWidget _weaponPoolWidget;

        public WeaponPartBlock() : base(NAME, null) {}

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
            List<string> notice = new List<string>();
            notice.Add(WeaponPartCmds.INIT_WEAPON_PART);
            notice.Add(WeaponPartCmds.CHOOSE_WEAPON);
            notice.Add(WeaponPartCmds.MOVE_WEAPON);
            notice.Add(WeaponPartCmds.CONTINUE_WEAPON_MOVE);
            notice.Add(WeaponPartCmds.STOP_WEAPON_MOVE);
            notice.Add(SoldierPartCmds.SOLDIER_CHANGE_MODEL);
            return notice;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case WeaponPartCmds.INIT_WEAPON_PART:
                    // args[0] must be the weapon pool's root Transform; anything else becomes null
                    // under the "as" cast.
                    Init(args[0] as Transform);
                    break;
                case WeaponPartCmds.CHOOSE_WEAPON:
                    _weaponPoolWidget.ChooseWeapon((int)args[0]);
                    break;
                case WeaponPartCmds.MOVE_WEAPON:
                    // Arguments are, in order, the weapon transforms, the end position and the
                    // duration. Positions 1 and 2 are unboxed, so they must be a boxed Vector3 and
                    // a boxed float exactly, or the cast throws.
                    List<Transform> weapons = args[0] as List<Transform>;
                    Vector3 endPos = (Vector3)args[1];
                    float time = (float)args[2];
                    _weaponPoolWidget.MoveWeapon(weapons, endPos, time);
                    break;
                case WeaponPartCmds.CONTINUE_WEAPON_MOVE:
                    // Resumes monster weapons paused by STOP_WEAPON_MOVE.
                    _weaponPoolWidget.ContinueMonsterWeapon();
                    break;
                case WeaponPartCmds.STOP_WEAPON_MOVE:
                    _weaponPoolWidget.PauseMonsterWeapon();
                    break;
            }
        }

        private void Init(Transform transform)
        {
            // The widget is added on the given transform and must be initialised before any other
            // notice reaches it.
            _weaponPoolWidget = this.AddWidget<WeaponPoolWidget>(transform);
            _weaponPoolWidget.Init();
        }

        protected override void OnRegistered() { }

        protected override void OnRemoved() { }
    }
}
