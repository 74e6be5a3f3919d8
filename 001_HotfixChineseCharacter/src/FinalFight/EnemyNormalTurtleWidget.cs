/*
 * Gives a turtle-type enemy its hit reactions, following the same flow as the bear. When isNext is
 * set, it awaits NextPerform and then starts a skill. Otherwise it branches on _stateNum. The
 * difference is in state 1: unless the one-heart defence jump applies, the turtle always resumes
 * moving, with no relive or defence-position check.
 */
using System;
using App.Main;
using Cysharp.Threading.Tasks;

namespace  Hotfix.ChineseCharacter.FinalFight
{
    public class EnemyNormalTurtleWidget : EnemyBaseWidget
    {
        protected EnemyNormalTurtleWidget(UnityEngine.Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// 怪物被击中后的效果
        /// </summary>
        protected override async void AfterBeHit(bool isNext)
        {
            if (isNext)
            {
                await NextPerform();
                //开始放技能
                BeginSkill();
                return;
            }

            switch (_stateNum)
            {
                case 0:
                    //ai状态，怪物不是第一个出来，正常行走
                    ContinueMove();
                    break;
                case 1:
                    //非ai状态，怪物是第一个
                    if (1 == _monsterHeart && _heartStateArr.Length == 2 && _defensePartManager != null)
                    {
                        // Taken when one heart is left, there are exactly two heart states, and a
                        // defence manager exists; defence parts are destroyed before jumping out
                        // and back in.
                        _defensePartManager.DestroyAll();
                        await JumpOut();
                        // The object can be destroyed or disposed while the jump is awaited, so it
                        // is checked before continuing.
                        if (null == gameObject || IsDisposed)
                        {
                            return;
                        }

                        await JumpIn();
                        if (null == gameObject || IsDisposed)
                        {
                            return;
                        }
                        // Returning here skips the BeginSkill call at the end.
                        AppCore.Facade.SendNotification("finalfightcmds_set_solder_work");
                        return;
                    }
                    else
                    {
                        // Every other state-1 case resumes movement.
                        ContinueMove();
                    }
                    break;
                case 2:
                    //非ai状态，怪物不是第一个
                    if (dataProxy.IsRelive)
                    {
                        // State 2 only reacts while reliving.
                        PlayIdle();
                    }
                    break;
            }

            //开始放技能
            BeginSkill();
        }

        /// <summary>
        /// 怪物的攻击被击中了后的效果
        /// </summary>
        protected override async void AttackBeHit(bool isNext)
        {
            if (isNext)
            {
                await NextPerform();
            }
            //开始放技能
            BeginSkill();
        }
    }
}
