/*
 * Handles taps on the basket hiding spot. The reveal depends on which of the two hide points is
 * active. With neither active, it plays a drop animation and sends the cat along a two-point
 * route. With only the first active, it slides that point and its boy to a display point.
 * Otherwise it moves Hideobj aside to expose the second point. Taps do nothing until
 * isFirstBoyBeenFound is true on this instance. Each boy reveal locks input with the click mask
 * notification, places the next boy with ChooseBoy and plays the character effect, then unlocks
 * and reports the find.
 */
using System.Collections;
using App.Main;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using DG.Tweening;
using Hotfix;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ed6
{
	public class BasketHide : BoyHIdeBase
    {
	    /// <summary>
	    /// Snapshots of whether each hide point is active. They are refreshed at the start of every
	    /// tap and used only to pick the reveal branch.
	    /// </summary>
	    private bool _isHide1;
	    private bool _isHide2;
	    
        public Transform MovePoint { get; private set; }
        public Transform ShowBoyPoint { get; private set; }
        public GameObject Cat { get; private set; }
        public Animator CatAni { get; private set; }
        public Transform Point1 { get; private set; }
        public Transform Point2 { get; private set; }
        public EffectHolder CatEF { get; private set; }
        public GameObject Hideobj { get; private set; }
        public Transform Boy { get; private set; }
        public Transform GuidePoint { get; private set; }
        public GameObject ChieseEF { get; private set; }
        
        protected BasketHide(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
	        base.InitFinder();
            MovePoint = BaseView.FindObject("显示点", transform).transform;
            ShowBoyPoint = BaseView.FindObject("男孩显示点", transform).transform;
            Cat = BaseView.FindObject("汉字新字教学@猫_NOani_0", transform);
            CatAni = BaseView.FindObject("汉字新字教学@猫_NOani_0", transform).GetComponent<Animator>();
            Point1 = BaseView.FindObject("猫咪逃跑路线/Point (10)", transform).transform;
            Point2 = BaseView.FindObject("猫咪逃跑路线/Point (17)", transform).transform;
            CatEF = BaseView.FindObject("汉字新字教学@猫_NOani_0/猫咪跳下特效", transform).GetComponent<EffectHolder>();
            box = this.gameObject.GetComponent<BoxCollider>();
            Hideobj = BaseView.FindObject("汉字新字教学@洗衣篓_NOani_0", transform);
            GuidePoint = BaseView.FindObject("引导点", transform).transform;
        }
        
        public override void OnDown()
        {
	        base.OnDown();
	        
	        _isHide1 = hidePoint[0].gameObject.activeInHierarchy;
	        _isHide2 = hidePoint[1].gameObject.activeInHierarchy;
	        // isOnDown is never cleared here, so the lock notification goes out only on the first
	        // qualifying tap.
	        if (!isOnDown && isFirstBoyBeenFound)
	        {
		        Facade.SendNotification("z_0x4ed6cmds_click_mask",true);
		        isOnDown = true;
	        }
	        if (!isBoyBeenFound && isFirstBoyBeenFound)
	        {
		        // Branch choice: both points inactive gives ShowDirtyClothes, and point 1 active
		        // alone gives ShowBoy1. Point 2 active, with or without point 1, falls through to
		        // ShowBoy2.
		        if (!_isHide1 && !_isHide2)
		        {
			        ChineseCharacterUtility.StartCor(RefSObject,ShowDirtyClothes());
			        return;
		        }

		        if (_isHide1 && !_isHide2)
		        {
			        ChineseCharacterUtility.StartCor(RefSObject,ShowBoy1());
			        return;
		        }
		        ChineseCharacterUtility.StartCor(RefSObject,ShowBoy2());
	        }
        }
        
        /// <summary>
        /// Runs the cat along its route. A 1.2 s tween goes to Point1, then nested Invoke calls,
        /// each given 0.5f, show the jump effect and start a 2.5 s tween on to Point2. SetLink ties
        /// each tween to the cat so it is killed if the cat is destroyed.
        /// </summary>
        public void Move()
        {
            CatAni.SetTrigger("Run");
            Sound.Play("z_0x4ed6.seg/audio/sound/sfxcgxzta13512.ogg");
            Cat.transform.DOMove(Point1.position, 1.2f,false).SetLink(Cat.gameObject);
            ChineseCharacterUtility.Invoke(RefSObject,() =>
            {
                CatEF.Show();
                ChineseCharacterUtility.Invoke(RefSObject,() =>
                {
                    Cat.transform.DOMove(Point2.position, 2.5f,false).SetLink(Cat.gameObject);
                },0.5f);
            },0.5f);
           
        }

        /// <summary>
        /// No-boy branch: after the drop animation and a 0.2 s pause, it sets isWork, starts the
        /// cat and unlocks input. FindBoy is not called, so isBoyBeenFound stays false.
        /// </summary>
        IEnumerator ShowDirtyClothes()
        {
	        Hideobj.GetComponent<Animator>().Play("床头柜_汉字-他_衣服掉落");
	        Sound.Play("z_0x4ed6.seg/audio/sound/sfxcgxzta13511.ogg");
	        yield return Coro.Wait(0.2f);
	        isWork = true;
	        Move();
	        Facade.SendNotification("z_0x4ed6cmds_click_mask",false);
        }
        
        IEnumerator ShowBoy1()
        {
	        Cat.SetActive(false);
	        Hideobj.GetComponent<Animator>().Play("床头柜_汉字-他_衣服掉落");
	        Sound.Play("z_0x4ed6.seg/audio/sound/sfxcgxzta13511.ogg");
	        yield return Coro.Wait(0.5f);
	        // Parents the next boy under hidePoint[0], so the tween that follows carries him to
	        // ShowBoyPoint.
	        ChooseBoy(haveFoundControl._currentCollectCount,hidePoint[0]);
	        hidePoint[0].DOMove(ShowBoyPoint.position, 0.5f,false).SetLink(hidePoint[0].gameObject);
	        PlayCharacterEFandAudio(chieseEF);
	        _firstboy.Befound(_boyAni, () =>
	        {
		        _firstboy.ChangeFAni(_boyAni, FAniState.站立待机);
	        });
	        yield return Coro.Wait(2.5f);
	        Facade.SendNotification("z_0x4ed6cmds_click_mask",false);
	        // FindBoy must run before isBoyBeenFound is set, because it reports only while that
	        // flag is false.
	        FindBoy();
	        isBoyBeenFound = true;
        }
        
        IEnumerator ShowBoy2()
        {
	        // Second-point branch: the boy stays at hidePoint[1] and Hideobj moves to MovePoint.
	        // The wait before unlocking is 0.3 + 2.7 = 3.0 s, the same as ShowBoy1's 0.5 + 2.5.
	        Cat.SetActive(false);
	        yield return Coro.Wait(0.3f);
	        ChooseBoy(haveFoundControl._currentCollectCount,hidePoint[1]);
	        Hideobj.transform.DOMove(MovePoint.position, 0.5f,false).SetLink(Hideobj.gameObject);
	        PlayCharacterEFandAudio(chieseEF);
	        _firstboy.Befound(_boyAni, () =>
	        {
		        _firstboy.ChangeFAni(_boyAni, FAniState.站立待机);
	        });
	        yield return Coro.Wait(2.7f);
	        Facade.SendNotification("z_0x4ed6cmds_click_mask",false);
	        FindBoy();
	        isBoyBeenFound = true;
        }
    }
}
