/*
 * Keeps the queue of sprites standing on the platform, with the front sprite at index 0. Sprites
 * enter through MoveSpriteToPlatform and leave through MoveSpriteToBee; JumpToBee and
 * MoveBackToPlatform act on the front sprite, and MoveOneStep acts on every queued sprite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c0f
{
   public partial class PlatformController_021 : BaseWidgetWithSObject
   {
       private List<SpriteController_021> _tempSpriteCtrls;
       private int _spriteNum ;
       private int _backNum ;
       private Action _canClickCallBack;
       private Action _slowDownBeeSpeed;

       /// <summary>
       /// Runs callBack only after the queue exists, so the callback may already feed sprites in.
       /// </summary>
       public void Init(Action callBack, Action canClickCallBack,Action slowDownBeeSpeed)
       {
           _tempSpriteCtrls = new List<SpriteController_021>();
           callBack?.Invoke();

           _canClickCallBack = canClickCallBack;
           _slowDownBeeSpeed = slowDownBeeSpeed;
       }
      
       public void MoveSpriteToPlatform(List<SpriteController_021> spriteCtrls)
       {
           ChineseCharacterUtility.StartCor(RefSObject,MoveSpriteToPlatformCor(spriteCtrls));
       }

       /// <summary>
       /// Sprites jump in 0.5 s apart. In a pair, the first goes to slot 1, where returning sprites
       /// also land, and the second goes to slot 0; a lone sprite goes to slot 0.
       /// </summary>
       private IEnumerator MoveSpriteToPlatformCor(List<SpriteController_021> spriteCtrls)
       {
           for (int i = 0; i < spriteCtrls.Count; i++)
           {
               _tempSpriteCtrls.Add(spriteCtrls[i]);
               spriteCtrls[i].JumpToPlatform(i,num =>
               {
                   if (spriteCtrls.Count == 1)
                   {
                       spriteCtrls[num].MoveForward(0,null);
                   }
                   else
                   {
                       spriteCtrls[num].MoveForward(1-num,null);
                   }
               });
               yield return Coro.Wait(0.5f);
           }
       }


       /// <summary>
       /// After a hand-over, the sprite left at slot 0 moves up to slot 1.
       /// </summary>
       public void MoveOneStep()
       {
           for (int i = 0; i < _tempSpriteCtrls.Count; i++)
           {
               _tempSpriteCtrls[i].MoveForward(_tempSpriteCtrls[i].tempTargetXtype+1,null);
           }
       }

       public void JumpToBee()
       {
           _tempSpriteCtrls[0].JumpToBee();
       }
       
       /// <summary>
       /// _backNum counts returns since the last hand-over, and the second return asks for a slower
       /// bee. Each return re-enables input once the sprite lands.
       /// </summary>
       public void MoveBackToPlatform()
       {
           _backNum++;
           if (_backNum == 2)
           {
               _slowDownBeeSpeed?.Invoke();
           }
           _tempSpriteCtrls[0]?.MoveBackToPlatform(()=>_canClickCallBack?.Invoke());
       }

       public void MoveSpriteToBee(Transform bee)
       {
           _tempSpriteCtrls[0].MoveToBee(bee);
           _tempSpriteCtrls.Remove(_tempSpriteCtrls[0]);
           _backNum = 0;
       }
       
	}
}
