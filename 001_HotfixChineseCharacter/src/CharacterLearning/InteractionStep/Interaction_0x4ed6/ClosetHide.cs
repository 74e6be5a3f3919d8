/*
 * Handles presses on a closet hiding spot. It plays one of three reveals, chosen by which of the
 * two inherited hide points is active: an empty closet opening, a boy stepping out while the
 * closet slides aside, or the door opening while the boy slides out to a display point. Each
 * reveal is a coroutine run through RefSObject. The two boy reveals end by calling the base
 * FindBoy and setting isBoyBeenFound. The click_mask notification blocks input while a reveal
 * plays, and the end of each reveal lifts it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ed6
{
    public class ClosetHide : BoyHIdeBase
    {
        public Transform MovePoint { get; private set; }

        public Transform ShowPoint { get; private set; }

        public GameObject Hideobj { get; private set; } = null;

        public Transform Boy { get; private set; }

        public Transform GuidePoint { get; private set; }

        public GameObject ChieseEF { get; private set; }
        
        /// <summary>
        /// These record whether hidePoint[0] and hidePoint[1] are active, read again at every
        /// press.
        /// </summary>
        bool _isHide1;
        bool _isHide2;

        protected ClosetHide(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            MovePoint = BaseView.FindObject("显示点", transform).transform;
            ShowPoint = BaseView.FindObject("男孩显示点", transform).transform;
            box = gameObject.GetComponent<BoxCollider>();
            Hideobj = BaseView.FindObject("汉字新字教学@衣柜_NOani_0", transform);
            GuidePoint = BaseView.FindObject("引导点", transform).transform;
        }

        public override void OnDown()
        {
            base.OnDown();
            _isHide1 = hidePoint[0].gameObject.activeInHierarchy;
            _isHide2 = hidePoint[1].gameObject.activeInHierarchy;
            // The input mask is sent only while isOnDown is false, and only once the first boy has
            // been found.
            if (isOnDown == false && isFirstBoyBeenFound == true)
            {
                AppCore.Facade.SendNotification("z_0x4ed6cmds_click_mask", true);
                isOnDown = true;
            }
            // A press before the first boy is found, or after this spot's boy is found, starts no
            // reveal.
            if (isBoyBeenFound == false && isFirstBoyBeenFound == true)
            {
                // Both hide points inactive, which is how HaveFoundControl.HideBoys leaves the
                // entry at index 4, means an empty closet.
                if (_isHide1 == false && _isHide2 == false)
                {
                    RefSObject.StartCor(ShowClothes());
                    return;
                }
                else if (_isHide1 == false && _isHide2 == true)
                {
                    RefSObject.StartCor(ShowBoy1());
                    return;
                }
                else
                {
                    RefSObject.StartCor(ShowBoy2());
                }
            }
        }

        /// <summary>
        /// 展示衣柜开关被打开
        /// </summary>
        /// <returns></returns>
        private IEnumerator ShowClothes()
        {
            Hideobj.GetComponent<Animator>().Play("衣柜_汉字-他_柜门打开");
            Audio.Sound.Play("z_0x4ed6.seg/audio/sound/sfxcgxzta13507.ogg");
            yield return null;
            // Unlike the boy reveals, this one leaves isBoyBeenFound false.
            isWork = true;
            AppCore.Facade.SendNotification("z_0x4ed6cmds_click_mask", false);
        }

        /// <summary>
        ///展示需要走出来的男孩
        /// </summary>
        /// <returns></returns>
        private IEnumerator ShowBoy1()
        {
            transform.GetChild(1).gameObject.SetActive(false);
            hidePoint[1].gameObject.SetActive(true);
            // ChooseBoy runs 0.3 s after hidePoint[1] is shown. It receives the current collect
            // count from HaveFoundControl.
            yield return Coro.Wait(0.3f);
            ChooseBoy(haveFoundControl._currentCollectCount, hidePoint[1]);
            Audio.Sound.Play("z_0x4ed6.seg/audio/sound/sfxcgxzta13502.ogg");
            Hideobj.transform.DOMove(MovePoint.position, 0.5f).SetLink(Hideobj.gameObject);
            _firstboy.Befound(_boyAni, () =>
            {
                _firstboy.ChangeFAni(_boyAni, FAniState.站立待机);
            });
            yield return Coro.Wait(0.5f);
            PlayCharacterEFandAudio(chieseEF);
            // Input stays masked for about 3 s in total (0.3 + 0.5 + 2.2) before it is unmasked
            // and the find is reported.
            yield return Coro.Wait(2.2f);
            AppCore.Facade.SendNotification("z_0x4ed6cmds_click_mask", false);
            FindBoy();
            isBoyBeenFound = true;
        }

        /// <summary>
        /// 展示半张门和男孩
        /// </summary>
        /// <returns></returns>
        private IEnumerator ShowBoy2()
        {
            transform.GetChild(1).gameObject.SetActive(false);
            Hideobj.GetComponent<Animator>().Play("衣柜_汉字-他_柜门打开");
            Audio.Sound.Play("z_0x4ed6.seg/audio/sound/sfxcgxzta13507.ogg");
            yield return Coro.Wait(0.2f);
            ChooseBoy(haveFoundControl._currentCollectCount, hidePoint[0]);
            yield return Coro.Wait(0.15f);
            _firstboy.Befound(_boyAni, () =>
            {
                _firstboy.ChangeFAni(_boyAni, FAniState.站立待机);
            });
            yield return Coro.Wait(0.05f);
            Audio.Sound.Play("z_0x4ed6.seg/audio/sound/sfxcgxzta13508.ogg");
            // This slides the boy's hide point itself to ShowPoint, not the closet.
            hidePoint[0].DOMove(ShowPoint.position, 0.25f).SetLink(hidePoint[0].gameObject);
           yield return Coro.Wait(0.5f);
            PlayCharacterEFandAudio(chieseEF);
            // The total delay before unmasking is 0.2 + 0.15 + 0.05 + 0.5 + 2.1 = 3 s.
            yield return Coro.Wait(2.1f);
            AppCore.Facade.SendNotification("z_0x4ed6cmds_click_mask", false);
            FindBoy();
            isBoyBeenFound = true;
        }
    }
}
