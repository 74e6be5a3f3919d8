/*
 * Drives one sprite with DOTween moves in its parent's local space plus Animator triggers. It
 * jumps onto the platform at height 1.575, slides between slots, jumps off, bounces back to x
 * -1.124 and attaches to a bee. Every tween is linked to the sprite's object, so it stops when
 * that object is destroyed.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c0f
{
   public partial class SpriteController_021 : BaseWidgetWithSObject
   {
       /// <summary>
       /// The depth and the duration of each half of the dip in MoveBackToPlatform.
       /// </summary>
       public float downValue = 0.4f;
       public float downHalfTime = 0.13f;
       [Header("----跳跃时间")] public float jumpTime = 1f;
       /// <summary>
       /// The last slot given to MoveForward; MoveOneStep adds one to it.
       /// </summary>
       public int tempTargetXtype = 0;
       public void Init()
       {
           transform = transform;
       }

       public void JumpToBee()
       {
           SetAnimState("JumpForward");
           // One hop of height 2 to a fixed point over jumpTime. Ground is set in the same call,
           // so both triggers are pending together.
           transform.DOLocalJump(new Vector3(-2.53f, 0.61f, 0.25f), 2, 1, jumpTime)
               .SetEase(Ease.Linear).SetLink(gameObject);
           SetAnimState("Ground");
           Audio.Sound.Play("z_0x5c0f.seg/audio/sound/sfxcgxzxiao07002.ogg");
       }

       public void SetAnimState(string stateName)
       {
           Anim.SetTrigger(stateName);
       }

       public void ResetAnimState(string stateName)
       {
           Anim.ResetTrigger(stateName);
       }

       public void JumpToPlatform(int num ,Action<int> callBack)
       {
           SetAnimState("Jump");
           Audio.Sound.Play("z_0x5c0f.seg/audio/sound/sfxcgxzxiao07005.ogg");
           // Lands at the platform centre in 0.5 s, then reports num back so the caller can choose
           // the slot.
           transform.DOLocalMove(new Vector3(0, 1.575f, 0), 0.5f).SetEase(Ease.Linear).SetLink(gameObject)
               .OnComplete(() =>
               {
                   SetAnimState("Idle");
                   callBack?.Invoke(num);
               });
       }

       /// <summary>
       /// Slot 1 maps to x -1.124 and any other slot to x 0. Each slot takes 0.3 s, so slot 0 is
       /// reached instantly and slot 2 takes 0.6 s.
       /// </summary>
       public void MoveForward(int targetXtype, Action callBack)
       {
           SetAnimState("Move");
           float targetX = 0;
           float targetY = targetXtype * 0.3f;
           if (targetXtype == 1)
           {
               targetX = -1.124f;
           }

           tempTargetXtype = targetXtype;
           transform.DOLocalMoveX(targetX,targetY,false).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
           {
               SetAnimState("Idle");
               callBack?.Invoke();
           });
       }

       /// <summary>
       /// Kills the running tween, then dips and rises (0.26 s with the defaults) before jumping to
       /// slot 1 in 1.2 s. The collider stays off until the landing, and the callback runs after
       /// it.
       /// </summary>
       public void MoveBackToPlatform(Action moveBackCallBack)
       {
           Box.enabled = false;
           transform.DOKill();
           var tempY = transform.localPosition.y;
           transform.DOLocalMoveY(tempY - downValue, downHalfTime,false)
               .SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
               {
                   transform.DOLocalMoveY(tempY, downHalfTime,false)
                       .SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
                       {
                           SetAnimState("JumpForward");
                           SetAnimState("Ground");
                           transform.DOLocalJump(new Vector3(-1.124f, 1.575f, 0), 2, 1, 1.2f)
                               .SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
                               {
                                   Box.enabled = true;
                                   moveBackCallBack?.Invoke();
                               }); 
                       }); 
               }); 
       }

       /// <summary>
       /// Snaps the sprite to the bee's origin, then shrinks it to 0.6 and zeroes its rotation over
       /// 0.5 s, and puts its hierarchy on layer 12.
       /// </summary>
       public void MoveToBee(Transform bee)
       {
           Box.enabled = false;
           transform.DOKill();
           transform.SetParent(bee);
           transform.localPosition = Vector3.zero;
           transform.DOScale(0.6f, 0.5f).SetLink(gameObject);
           transform.DOLocalRotate(Vector3.zero, 0.5f).SetLink(gameObject);
           ChineseCharacterUtility.ChangeLayer(transform,12);
           SetAnimState("Ground");
       }
   }
}
