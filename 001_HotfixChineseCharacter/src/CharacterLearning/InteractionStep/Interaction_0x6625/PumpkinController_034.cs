/*
 * Controls the pumpkin inside a hole: its growth animation, the shadow fade and effect objects
 * found by child name. Grow waits 0.2 s, then starts the animation at double speed with its
 * trigger and a sound, and calls back tempTime later. With tempTime at 0.4, the callback comes 0.6
 * s after the call.
 */
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6625
{
    public class PumpkinController_034 : BaseWidgetWithSObject
    {
        public GameObject SeedEffect
        {
            get;
            private set;
        }
        public GameObject LittlePumpkinEffect
        {
            get;
            private set;
        }
        public GameObject Shadow
        {
            get;
            private set;
        }
        public Animator Anim
        {
            get;
            private set;
        }
        public GameObject PumpkinEffect
        {
            get;
            private set;
        }
        public float tempTime = 0.4f;
        protected PumpkinController_034(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            LittlePumpkinEffect = BaseView.FindObject("小苗生长特效", transform);
            Shadow = BaseView.FindObject("影子 (1)", transform);
            Anim = BaseView.FindObject("南瓜_NOani_0", transform).GetComponent<Animator>();
            PumpkinEffect = BaseView.FindObject("南瓜生长", transform);
        }

        public void FindOutside(Transform outParent)
        {
            // SeedEffect is set only when FindOutside is called with the outer root.
            SeedEffect = BaseView.FindObject("春_小游戏/0/种子落坑特效", outParent);
        }

        public void Init()
        {
            gameObject.SetActive(true);
        }

        public void Grow(System.Action callBack)
        {
            ChineseCharacterUtility.Invoke(RefSObject, 0.2f, ()=> {
                Anim.enabled = true;
                Anim.speed = 2;
                Anim.SetTrigger("GrowOut");
                Audio.Voice.Play("z_0x6625.seg/audio/sound/sfxcgxzchun12104.ogg");
                ChineseCharacterUtility.Invoke(RefSObject, tempTime, ()=> {
                    callBack?.Invoke();
                });
            });
        }

        public void ShowShadow(bool isShow)
        {
            // Only the first material of the shadow's renderer is faded.
            Material material = Shadow.GetComponent<MeshRenderer>().materials[0];
            // Alpha 1 shows the shadow and 0 hides it; the 0.3 s tween is linked to the pumpkin
            // object, not to the shadow.
            int nowAlpha = isShow ? 1 : 0;
            material.DOFade(nowAlpha, 0.3f).SetLink(gameObject);
        }
    }
}
