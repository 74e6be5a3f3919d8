/*
 * Handles a tap on one hiding spot in the boy-finding game. OnDown records whether either hide
 * point is active and, once the first boy has been found, sends the mask notification with true on
 * the first qualifying tap. While this spot's boy is not yet found, the door-opening animation
 * plays when neither hide point is active. Otherwise ShowBoy runs a timed reveal: pick a boy,
 * slide the cover away, play the found animation and the character effect, then send the mask
 * notification with false and mark the boy found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using Random = UnityEngine.Random;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4ed6
{
    public class NightTableHide : BoyHIdeBase
    {
        public Transform MovePoint { get; private set; }
        public GameObject Hideobj { get; private set; }
        public Transform Boy { get; private set; }
        public Transform GuidePoint { get; private set; }
        public GameObject ChieseEF { get; private set; }
        
        /// <summary>
        /// Snapshots taken on each OnDown, before ShowBoy activates hidePoint[0].
        /// </summary>
        private bool _isHide1;
        private bool _isHide2;



        public override void OnDown()
        {
            base.OnDown();
            _isHide1 = hidePoint[0].gameObject.activeInHierarchy;
            _isHide2 = hidePoint[1].gameObject.activeInHierarchy;
            // The mask notification is sent only while isOnDown is false, and isOnDown is then
            // set.
            if (!isOnDown&&isFirstBoyBeenFound)
            {
                AppCore.Facade.SendNotification("z_0x4ed6cmds_click_mask",true);
                isOnDown = true;
            }

            if (!isBoyBeenFound&&isFirstBoyBeenFound)
            {
                // When neither hide point is active, only the door opens and isBoyBeenFound stays
                // false, so the next tap makes this choice again.
                if(!_isHide1 && !_isHide2){ChineseCharacterUtility.StartCor(RefSObject,ShowTeddyBear()); return;}
                ChineseCharacterUtility.StartCor(RefSObject,ShowBoy()); 
            }
                
        }


        IEnumerator ShowTeddyBear()
        {
            Hideobj.GetComponent<Animator>().Play("床头柜_汉字-他_柜门打开");
            Audio.Sound.Play("z_0x4ed6.seg/audio/sound/sfxcgxzta13503.ogg");
            yield return null;
            // isWork is set one frame after the door animation starts, and the mask notification
            // with false goes out at the same time.
            isWork = true;
            AppCore.Facade.SendNotification("z_0x4ed6cmds_click_mask",false);
        }
        IEnumerator ShowBoy()
        {
            // Hides the second child and shows hidePoint[0] so that ChooseBoy can use it 0.3
            // seconds later.
            transform.GetChild(1).gameObject.SetActive(false);
            hidePoint[0].gameObject.SetActive(true);
            yield return Coro.Wait(0.3f);
            ChooseBoy(haveFoundControl._currentCollectCount, hidePoint[0]);
            Audio.Sound.Play("z_0x4ed6.seg/audio/sound/sfxcgxzta13502.ogg");
           
            Hideobj.transform.DOMove(MovePoint.position, .5f).SetLink(Hideobj.gameObject);
            // The Animator is fetched on first use and cached in _boyAni.
            if(_boyAni==null){_boyAni = _aBoy.GetComponent<Animator>();}
            _firstboy.Befound(_boyAni,()=> { _firstboy.ChangeFAni(_boyAni, FAniState.站立待机);});
            yield return Coro.Wait(.5f);
            PlayCharacterEFandAudio(chieseEF);
            // The reveal takes about 3 seconds in total (0.3 + 0.5 + 2.2) before the mask is
            // released and the boy is recorded as found.
            yield return Coro.Wait(2.2f);
            AppCore.Facade.SendNotification("z_0x4ed6cmds_click_mask",false);
            FindBoy();
            isBoyBeenFound = true;
        }
        
        protected NightTableHide(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            MovePoint = BaseView.FindObject("显示点",transform).transform;
            // box is taken from the collider on this object itself, not searched by name.
            box = gameObject.GetComponent<BoxCollider>();
            Hideobj = BaseView.FindObject("汉字新字教学@柜台_NOani_0", transform);
            GuidePoint = BaseView.FindObject("引导点", transform).transform;
        }
    }
}
