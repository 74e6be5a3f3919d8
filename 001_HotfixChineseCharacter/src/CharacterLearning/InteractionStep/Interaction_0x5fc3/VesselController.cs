/*
 * Drives one dashed vessel line that marks where a heart part goes. Init stores the index and two
 * callbacks, then finds the line object named with that index as suffix. OnSelect (press) starts a
 * self-restarting pulse that scales the line to 1.1 and back to 0.9 every 0.5 s, and reports the
 * press. OnHit (release) plays a sound, hides the line, reports the hit and deactivates this
 * object, then stops the pulse and scales the object. It ends by moving the shared character
 * effect next to the line and requesting the character's pronunciation.
 */
using App.Main;
using DecalPainting;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5fc3;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5fc3
{
    public class VesselController : BaseWidgetWithSObject
    {
        public GameObject VesselLine { get; private set; }
        private PlaceScaleWidget _vesselScale;

        private int _num;

        /// <summary>
        /// Id of the latest pulse coroutine. Each cycle stores its successor here, so removing this
        /// id stops the chain.
        /// </summary>
        private CoroutineID _doLineScaleCor;

        private Action<int> _hitCallBack;
        private Action<int> _downCallBack;

        private GameObject _characterEffect;
        protected VesselController(Transform transform)
            : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        /// <summary>
        /// _num must be set before FindVesselLine, which builds the object name from it.
        /// </summary>
        public void Init(int num, GameObject characterEffect, Action<int> hitCallBack, Action<int> downCallBack)
        {
            _num = num;
            FindVesselLine();
            _hitCallBack = hitCallBack;
            _downCallBack = downCallBack;

            _characterEffect = characterEffect;
        }

        public void FindVesselLine()
        {
            VesselLine = BaseView.FindObject("新字教学-头足心-汉字心-虚线" + _num, transform);
        }
        public void OnSelect()
        {
            _doLineScaleCor = ChineseCharacterUtility.StartCor(RefSObject, LineDoScale());
            _downCallBack?.Invoke(_num);
        }
        /// <summary>
        /// One pulse is 1.0 s: up to 1.1 for 0.5 s, then down to 0.9 for 0.5 s. It then starts a
        /// fresh copy of itself instead of looping.
        /// </summary>
        private IEnumerator LineDoScale()
        {
            VesselLine.SetActive(true);
            VesselLine.transform.DOScale(1.1f, 0.5f).SetLink(VesselLine.gameObject);
            yield return Coro.Wait(0.5f);
            VesselLine.transform.DOScale(0.9f, 0.5f).SetLink(VesselLine.gameObject);
            yield return Coro.Wait(0.5f);
            _doLineScaleCor = ChineseCharacterUtility.StartCor(RefSObject, LineDoScale());
        }


        public void OnHit()
        {
            Audio.Sound.Play("z_0x5fc3.seg/audio/sound/sfxcgxzxin04101.ogg", false);
            VesselLine.SetActive(false);
            // Runs the hit callback before the rest of OnHit. On the fourth hit, the controller's
            // end sequence therefore starts before the effect below is placed.
            ShowCharacterEffect();
            if (_doLineScaleCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_doLineScaleCor);
            }



            _vesselScale = AddWidget<PlaceScaleWidget>(transform);
            _vesselScale.Scale();
            _characterEffect.SetActive(false);
            // Subtracting (0, -0.5, 1) raises y by 0.5 and lowers z by 1. A line at (2, 1, 0) puts
            // the effect at (2, 1.5, -1).
            _characterEffect.transform.position = VesselLine.transform.position - new Vector3(0, -0.5f, 1);
            _characterEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
        }
        private void ShowCharacterEffect()
        {
            _hitCallBack?.Invoke(_num);
            gameObject.SetActive(false);
        }
        public void FindOutside(Transform outParent)
        {

        }
    }
}
