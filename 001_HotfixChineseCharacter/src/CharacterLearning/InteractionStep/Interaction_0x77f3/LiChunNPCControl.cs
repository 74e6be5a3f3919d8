/*
 * Controls the character: it starts hidden at scale zero, grows in through GenerateLiChun, plays
 * animator triggers, and shows or hides a happy effect. It drives a think box by sending two
 * Facade notifications: one scales the box, and the other names the gem type the character is
 * thinking of.
 */
using UnityEngine;
using DG.Tweening;
using static Hotfix.AppCore;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77f3
{
    
    public class LiChunNPCControl: BaseWidgetWithSObject
    {
        private Animator _anim;
      
        public Transform HeadPos { get; private set; }
        public Transform NectPos { get; private set; }
        /// <summary>
        /// Starts as GemType.Null until ShowThinkContext picks a type.
        /// </summary>
        public GemType thinkType = GemType.Null;
        public GameObject HappyEF { get; private set; }
        /// <summary>
        /// Not assigned in this class, so it must be filled from outside before use.
        /// </summary>
        public Transform[] characterPos;

        protected override void Initialize()
        {
            base.Initialize();
            // Triggers are sent to the Animator on the first child, not on the root.
            _anim = transform.GetChild(0).GetComponent<Animator>();
            // Scale zero keeps the character invisible until GenerateLiChun grows it.
            this.transform.localScale = Vector3.zero;
        }

        //礼春出生
        public void GenerateLiChun(TweenCallback callback)
        {
            // Grows from zero to full scale over 0.3 s and invokes the callback only when the
            // tween finishes; a null callback is allowed.
            this.transform.DOScale(Vector3.one,0.3f).SetLink(gameObject).OnComplete(()=>
            {
                callback?.Invoke();
            });
            
        }
        public void SetTrigger(string name)
        {
            _anim.SetTrigger(name);
        }
        public void SetEndShow()
        {
            // Plays the Happy trigger, one sound, the happy effect and a second sound started with
            // the widget's Token. The effect stays on until HideShow.
            SetTrigger("Happy");
            Audio.Sound.Play("z_0x77f3.seg/audio/sound/sfxcgxzshi07603.ogg", false);
            HappyEF.SetActive(true);
            Audio.Sound.PlayAsync("globalassets.seg/audio/sound/sfxcgxzty150.ogg",Token, false);
        }
        public void HideShow()
        {
            HappyEF.SetActive(false);
        }

        public void IsShowThinkBox(bool isLoop = false,float scale = 1.4f,float time = 0.3f)
        {
            // The notification arguments are ordered scale, time, isLoop, which differs from this
            // method's parameter order.
            Facade.SendNotification("interaction_0x77f3cmds_think_box_scale",scale,time,isLoop);
        }

      
        public void ShowThinkContext(System.Collections.Generic.List<GemType> typesList,bool isFirst = false)
        {
            // An empty list shrinks the box to scale 0 over 0.3 s and leaves thinkType unchanged.
            if (typesList.Count == 0)
            {
                IsShowThinkBox(false, 0, 0.3f);
                return;
            }
            
            // With isFirst set, the choice is always Purple whatever the list holds; otherwise it
            // is the list's first entry.
            if (isFirst)
            {
                thinkType = GemType.Purple;
            }
            else
            {
                thinkType = typesList[0];
            }
           
            Facade.SendNotification("interaction_0x77f3cmds_show_think_obj",thinkType);
        }
        
        protected LiChunNPCControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            HeadPos = BaseView.FindObject("HeadPos", transform).transform;
            // Finds the neck anchor deep in the character's bone hierarchy.
            NectPos = BaseView.FindObject("春分_NOani_0/all_point/pelvis/Spine2/ribcage/head/NeckgemPos (1)", transform).transform;
            HappyEF = BaseView.FindObject("角色开心", transform);
        }

        public void FindOutside(Transform outParent)
        {
          
        }

    }
}
