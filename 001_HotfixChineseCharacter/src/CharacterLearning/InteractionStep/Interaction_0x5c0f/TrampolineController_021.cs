/*
 * Keeps the trampoline animation frozen at its first frame until a collider enters its trigger. It
 * then plays a voice and a sound, runs the animation for 1 s and calls the hit callback.
 */
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c0f
{
   public partial class TrampolineController_021 : BaseWidgetWithSObject
   {
       private Action _hitCallBack;
       private BoxTriggerWidget _boxTriggerWidget;
       
       public void Init(Action hitCallBack)
       {
           
           Anim.enabled = true;
           Anim.Play("",0,0f);
           Anim.speed = 0;
           _hitCallBack = hitCallBack;
           _boxTriggerWidget = AddWidget<BoxTriggerWidget>(transform);
           _boxTriggerWidget.Init(OnTriggerEnter,null,null);
       }

       public void PlayAnimState()
       {
           Anim.Play("",0,0f);
           Anim.speed = 1;
           ChineseCharacterUtility.Invoke(RefSObject,()=>Anim.speed = 0,1f);
       }

       /// <summary>
       /// Fires for any entering collider. In the widget, the callback sends the front sprite back
       /// to the platform.
       /// </summary>
       private void OnTriggerEnter(Collider other)
       {
           Audio.Voice.Play("z_0x5c0f.seg/audio/voice/vxzxiao003.ogg");
           Audio.Sound.Play("z_0x5c0f.seg/audio/sound/sfxcgxzxiao07004.ogg");
           PlayAnimState();
           _hitCallBack?.Invoke();
       }
	}
}
