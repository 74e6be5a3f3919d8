/*
 * Handles how a bear-type enemy reacts after it is hit and after its attack is hit. In both cases,
 * when isNext is true it awaits NextPerform and then starts a skill. Otherwise AfterBeHit branches
 * on _stateNum. Depending on that state it either resumes walking, plays idle, or runs a
 * defence-clearing jump out and back in. After that jump it sends a notification and skips the
 * skill.
 */
using System;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

namespace  Hotfix.ChineseCharacter.FinalFight
{
    public class EnemyNormalBearWidget : EnemyBaseWidget
    {
        protected EnemyNormalBearWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// 怪物被击中后的效果
        /// </summary>
        protected override async void AfterBeHit(bool isNext)
        {
            // isNext short-circuits the state switch entirely: the skill starts right after
            // NextPerform finishes.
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
                        // Reached only when the monster has one heart left, exactly two heart
                        // states, and a defence part manager; all defence parts are removed before
                        // the jump.
                        _defensePartManager.DestroyAll();
                        await JumpOut();
                        // The awaits give the object time to be destroyed or disposed, so each
                        // await is followed by a check before the object is touched again.
                        if (null == gameObject || IsDisposed)
                        {
                            return;
                        }

                        await JumpIn();
                        if (null == gameObject || IsDisposed)
                        {
                            return;
                        }
                        // This path returns instead of breaking, so BeginSkill is not called after
                        // the jump sequence.
                        AppCore.Facade.SendNotification("finalfightcmds_set_solder_work");
                        return;
                    }
                    else if (dataProxy.IsRelive || (_defensePartManager != null && !_defensePartManager.CheckDefensePos().Item1))
                    {
                        //当处于复活状态时，其他B怪物应该恢复行走
                        ContinueMove();
                    }
                    // Movement resumes when the monster is reliving, or when the first item of
                    // CheckDefensePos is false.
                    break;
                case 2:
                    //非ai状态，怪物不是第一个
                    if (dataProxy.IsRelive)
                    {
                        // Only while reliving; otherwise state 2 leaves the current animation as
                        // it is.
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
