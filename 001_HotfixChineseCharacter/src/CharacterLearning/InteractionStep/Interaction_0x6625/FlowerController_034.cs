/*
 * Runs the flower that opens to release the bee and then closes, and owns the BeeController_034 it
 * creates on its bee child in Initialize. Init passes the drag callbacks through to the bee and
 * grows the flower in. Open plays the opening animation and sound, lets the bee fly out after
 * tempWaitTime, and starts Close after one second. SetBox and NextStage only forward to the bee.
 */
using UnityEngine;
using DG.Tweening;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6625
{
    public class FlowerController_034: BaseWidgetWithSObject
    {
        public Animator Anim
        {
            get;
            private set;
        }
        public GameObject Bee
        {
            get;
            private set;
        }

        /// <summary>
        /// Delay in seconds before the bee leaves; at 0.78 it comes before Close starts at 1 s.
        /// </summary>
        public float tempWaitTime = 0.78f;

        public GameObject[] flowerEffects;
        public BeeController_034 beeCtrl;

        Transform _thisTrans;
        protected FlowerController_034(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Anim = BaseView.FindObject("汉字新字教学@大花_汉字-春_NOani_0", transform).GetComponent<Animator>();
            Bee = BaseView.FindObject("蜜蜂", transform);
        }

        public void FindOutside(Transform outParent)
        {
          
        }

        protected override void Initialize()
        {
            base.Initialize();
            beeCtrl = AddWidget<BeeController_034>(Bee.transform);
            // The flower's parent is passed so the bee can find its target position and vanish
            // effect outside the flower.
            beeCtrl.FindOutside(transform.parent);
        }

        public void Init(System.Action<int> tickHoles, System.Action downCallBack, System.Action upCallBack)
        {
            _thisTrans = transform;
            beeCtrl.Init(tickHoles, downCallBack, upCallBack);
            _thisTrans.DOScale(1, 0.3f).SetLink(_thisTrans.gameObject);     
        }

        public void SetBox()
        {
            beeCtrl.SetBox();
        }

        public void Open()
        {
            Anim.enabled = false;
            Anim.enabled = true;
            Anim.speed = 1;
            Anim.Play("", 0, 0);
            Audio.Sound.Play("z_0x6625.seg/audio/sound/sfxcgxzchun12101.ogg");
            ChineseCharacterUtility.Invoke(RefSObject, tempWaitTime, ()=> {
                beeCtrl.FlyOut();
            });
            ChineseCharacterUtility.Invoke(RefSObject, 1, () => {
                Close();
            });
        }

        public void Close()
        {
            Anim.StartPlayback();
            // A speed of -1 runs the state backwards from normalized time 0.4, closing the flower.
            Anim.speed = -1;
            Anim.Play("", 0, 0.4f);
        }

        public void NextStage()
        {
            beeCtrl.SickleDis();
        }
    }
}
