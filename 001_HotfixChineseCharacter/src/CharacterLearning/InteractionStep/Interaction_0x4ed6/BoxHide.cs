/*
 * Handles taps on the box spot and does nothing until isFirstBoyBeenFound is true on this
 * instance. The reveal depends on which of two hide points is active. With neither active, it
 * opens the box, activates the second hide point and flies three balloons off. With only the first
 * active, it slides that point and its boy out of the opened box. Otherwise it moves Hideobj to
 * BoxPoint to expose the second point. Each boy reveal locks input, places the next boy with
 * ChooseBoy and unlocks three seconds later before reporting the find.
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
	public class BoxHide : BoyHIdeBase
    {
        public Transform ShowBoyPoint { get; private set; }
        public Transform BoxPoint { get; private set; }
        public GameObject Hideobj { get; private set; }
        public Transform Boy { get; private set; }
        public Transform GuidePoint { get; private set; }
        public GameObject ChieseEF { get; private set; }
        
        public GameObject[] ballons;

        private bool _isHide1;        private bool _isHide2;

        /// <summary>
        /// Runs base setup first so that hidePoint is filled. It then takes the first three
        /// children of the balloon holder under 隐藏点2, so the holder needs at least three children.
        /// </summary>
        protected override void Initialize()
        {
	        base.Initialize();
            ballons = new GameObject[3];
            ballons[0] = transform.Find("隐藏点2/气球").GetChild(0).gameObject;
            ballons[1] = transform.Find("隐藏点2/气球").GetChild(1).gameObject;
            ballons[2] = transform.Find("隐藏点2/气球").GetChild(2).gameObject;
        }

        protected BoxHide(Transform transform) : base(transform)
        {
        }
        protected override void InitFinder()
        {
	        base.InitFinder();
            ShowBoyPoint = BaseView.FindObject("男孩显示点",transform).transform;
            BoxPoint = BaseView.FindObject("箱子移动点", transform).transform;
            box = this.gameObject.GetComponent<BoxCollider>();
            Hideobj = BaseView.FindObject("汉字新字教学@大箱子_NOani_1", transform);
            GuidePoint = BaseView.FindObject("引导点", transform).transform;
        }
        
        public override void OnDown()
        {
	        base.OnDown();
	       
	        _isHide1 = hidePoint[0].gameObject.activeInHierarchy;
	        _isHide2 = hidePoint[1].gameObject.activeInHierarchy;
	        // isOnDown stays true afterwards, so the lock notification is sent only on the first
	        // qualifying tap.
	        if (!isOnDown && isFirstBoyBeenFound)
	        {
		        Facade.SendNotification("z_0x4ed6cmds_click_mask",true);
		        isOnDown = true;
	        }

	        if (!isBoyBeenFound && isFirstBoyBeenFound)
	        {
		        // If the second hide point is active, with or without the first, control falls
		        // through to ShowBoy2.
		        if (!_isHide1 && !_isHide2)
		        {
			        ChineseCharacterUtility.StartCor(RefSObject,ShowBallons());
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

        IEnumerator ShowBallons()
        {
	        // Activating hidePoint[1] makes the next tap read _isHide2 as true, so that tap takes
	        // the ShowBoy2 branch.
	        hidePoint[1].gameObject.SetActive(true);
	        Hideobj.GetComponent<Animator>().Play("大箱子_汉字-他_箱子打开");
	        Sound.Play("z_0x4ed6.seg/audio/sound/sfxcgxzta13509.ogg");
	        
	        
	        yield return Coro.Wait(0.3f);
	        for (int i = 0; i < ballons.Length; i++)
	        {
		        ballons[i].GetComponent<Animator>().Play("气球_汉字-他_飞起");
		        // All three balloons head to the same fixed world point over 3 s.
		        ballons[i].transform.DOMove(new Vector3(-2.2f, 2f,-1.2f), 3f,false).SetLink(ballons[i]);
	        }
	        
	        Sound.Play("z_0x4ed6.seg/audio/sound/sfxcgxzta13510.ogg");
	        isWork = true;
	        Facade.SendNotification("z_0x4ed6cmds_click_mask",false);
        }

        /// <summary>
        /// Waits 0.4 + 0.1 + 0.5 + 2 = 3.0 s in total before unlocking. FindBoy runs before
        /// isBoyBeenFound is set, because it reports only while the flag is false.
        /// </summary>
        IEnumerator ShowBoy1()
        {
	        Hideobj.GetComponent<Animator>().Play("大箱子_汉字-他_箱子打开");
	        Sound.Play("z_0x4ed6.seg/audio/sound/sfxcgxzta13509.ogg");
	        yield return Coro.Wait(0.4f);
	        ChooseBoy(haveFoundControl._currentCollectCount,hidePoint[0]);
	        hidePoint[0].transform.DOMove(ShowBoyPoint.position, 0.7f,false).SetLink(hidePoint[0].gameObject);
	        yield return Coro.Wait(0.1f);
	        _firstboy.Befound(_boyAni, () =>
	        {
		        _firstboy.ChangeFAni(_boyAni, FAniState.站立待机);
	        });
	        yield return Coro.Wait(0.5f);
	        PlayCharacterEFandAudio(chieseEF);
	        yield return Coro.Wait(2f);

	        Facade.SendNotification("z_0x4ed6cmds_click_mask", false);
	        FindBoy();
	        isBoyBeenFound = true;
        }

        IEnumerator ShowBoy2()
        {
	        // Hides the first child of hidePoint[1] before the boy is placed there.
	        hidePoint[1].GetChild(0).gameObject.SetActive(false);
	        yield return Coro.Wait(0.3f);
	        ChooseBoy(haveFoundControl._currentCollectCount, hidePoint[1]);
	        Sound.Play("z_0x4ed6.seg/audio/sound/sfxcgxzta13502.ogg");
	        Hideobj.transform.DOMove(BoxPoint.position, 0.5f,false).SetLink(Hideobj.gameObject);
	        _firstboy.Befound(_boyAni, () =>
	        {
		        _firstboy.ChangeFAni(_boyAni, FAniState.站立待机);
	        });
	        yield return Coro.Wait(0.5f);
	        PlayCharacterEFandAudio(chieseEF);
	        
	        yield return Coro.Wait(2.2f);
	        Facade.SendNotification("z_0x4ed6cmds_click_mask",false);
	        FindBoy();
	        isBoyBeenFound = true;
        }

    }
}
