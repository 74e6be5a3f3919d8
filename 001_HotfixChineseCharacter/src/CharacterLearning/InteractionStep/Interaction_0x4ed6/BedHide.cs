/*
 * Reveals the first boy from the bed spot. The first tap locks input, moves and scales the boy
 * into view, reports him through FindBoy and sets both found flags. It then plays the character
 * effect and, two seconds after the reveal starts, unlocks input and shrinks the boy away.
 */
using System.Collections;
using static Hotfix.AppCore;
using DG.Tweening;
using Hotfix;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ed6
{
	public class BedHide : BoyHIdeBase
    {
        public Transform ShowPoint { get; private set; }
        public Animator Fani { get; private set; }
        public GameObject FirstBoy { get; private set; }
        public GameObject Hideobj { get; private set; }
        public Transform Boy { get; private set; }
        
        protected BedHide(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
	        base.InitFinder();
            ShowPoint = BaseView.FindObject("引导男孩/显示点", transform).transform;
            Fani = BaseView.FindObject("引导男孩/汉字新字教学@新男孩4_紫衣_NOani_0", transform).GetComponent<Animator>();
            FirstBoy = BaseView.FindObject("引导男孩/汉字新字教学@新男孩4_紫衣_NOani_0", transform);
            box = this.gameObject.GetComponent<BoxCollider>();

            Hideobj = BaseView.FindObject("新汉字-新字教学-第27课道具-床", transform);
            Boy = BaseView.FindObject("引导男孩/汉字新字教学@新男孩4_紫衣_NOani_0", transform).transform;
        }

        /// <summary>
        /// Shifts the guide point by a fixed offset before the base hook runs. Each call adds the
        /// offset again.
        /// </summary>
        public override void TVAdapterGuidePoint()
        {
	        guidePoint.position += new Vector3(-0.25f, 0, -1.1f);
	        base.TVAdapterGuidePoint();
        }

        public override void OnDown()
        {
	        base.OnDown();
	        Log.Info("点到床了");
	        // Unlike the basket and box spots, there is no isFirstBoyBeenFound check here.
	        if (!isOnDown)
	        {
		        Facade.SendNotification("z_0x4ed6cmds_click_mask",true);
		        isOnDown = true;
	        }
	        if (!isBoyBeenFound)
	        {
		        ChineseCharacterUtility.StartCor(RefSObject,ShowBoy());
	        }
        }
        
        IEnumerator ShowBoy()
        {
	        FirstBoy.transform.DOMove(ShowPoint.position, 0.2f).SetLink(FirstBoy);
	        FirstBoy.transform.DOScale(1, 0.1f).SetLink(FirstBoy);

	        _firstboy.Befound(Fani, () =>
	        {
		        _firstboy.ChangeFAni(Fani, FAniState.站立待机);
	        });
	        // Runs before the flags are set, because FindBoy reports only while isBoyBeenFound is
	        // false. ChooseBoy is not called here, so it reports the boy field.
	        FindBoy();
	        isBoyBeenFound = true;
	        isFirstBoyBeenFound = true;
	        yield return Coro.Wait(0.5f);
	        
	        PlayCharacterEFandAudio(chieseEF);
	        
	        yield return Coro.Wait(1.5f);
	        Facade.SendNotification("z_0x4ed6cmds_click_mask",false);
	        // Scaling to zero hides the boy without deactivating him.
	        FirstBoy.transform.DOScale(Vector3.zero, 0.1f).SetLink(FirstBoy);
        }
    }
}
