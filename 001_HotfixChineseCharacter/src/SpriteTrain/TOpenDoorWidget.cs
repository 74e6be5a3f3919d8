/*
 * Drives one door in the wall. Three child buttons show the idle, wrong or right state, with only
 * one active at a time, and the door transform is tweened up to open fully or partway. The
 * mediator first calls a Set…Button method to mark the answer, then OpenRightDoor or
 * OpenWrongDoor.
 */
using DG.Tweening;
using UnityEngine;
using static XPI.Scene;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    public class TOpenDoorWidget:BaseWidget
    {

        private readonly float _doorUpScale = 0.11f;
        private readonly Vector3 _doorDownPos = new(-0.04f, 0.19f, 0.132f);
        private readonly Vector3 _doorMiddlePos = new(-0.04f, 0.5f, 0.132f);
        private readonly Vector3 _doorUpPos = new(-0.04f, 1.128f, 0.132f);
        private AnimationCurve _curve;
        /// <summary>
        /// Public so the mediator can parent the word label to this door.
        /// </summary>
        public Transform doorTran;
        private GameObject _idleButton;
        private GameObject _wrongButton;
        private GameObject _rightButton;
        protected TOpenDoorWidget(Transform transform) : base(transform)
        {
        }
        protected override void Initialize()
        {
            // The curve is loaded once per widget; without ComplexData a flat curve at 0 over [0,
            // 1] is used.
            if (_curve == null)
            {
                if (AppCore.ComplexData != null)
                {
                    _curve = AppCore.ComplexData.GetCurve("openDoor");
                }
                else
                {
                    _curve = AnimationCurve.Constant(0, 1, 0);
                }
            }
        }

        protected override void InitFinder()
        {
            doorTran = BaseView.FindObject("门",transform).transform;
            _idleButton = BaseView.FindObject("门/待机按钮",transform);
            _wrongButton = BaseView.FindObject("门/错误按钮",transform);
            _rightButton = BaseView.FindObject("门/正确按钮",transform);
        }

        public void SetIdleButton()
        {
            _idleButton.SetActive(true);
            _wrongButton.SetActive(false);
            _rightButton.SetActive(false);
        }
        public void SetWrongButton()
        {
            _idleButton.SetActive(false);
            _wrongButton.SetActive(true);
            _rightButton.SetActive(false);
        }
        public void SetRightButton()
        {
            _idleButton.SetActive(false);
            _wrongButton.SetActive(false);
            _rightButton.SetActive(true);
        }

        public float OpenRightDoor()
        {
            Audio.Sound.PlayAsync("spritetrainopendoor.seg/audio/sound/sfxcgszb01078.ogg", Token, false);
            // The move runs from 0 to 0.5 s and the shrink from 0.3 to 0.5 s, so both end together
            // and the returned 0.5 is the total time.
            doorTran.DOLocalMove(_doorUpPos, 0.5f).SetLink(doorTran.gameObject);
            doorTran.DOScale(_doorUpScale, 0.2f).SetDelay(0.3f).SetLink(doorTran.gameObject);
            return 0.5f;
        }

        public float OpenWrongDoor()
        {
            Audio.Sound.PlayAsync("spritetrainopendoor.seg/audio/sound/sfxcgszb01079.ogg", Token, false);
            // The door only rises to the middle height over 1.2 s along the openDoor curve, yet
            // the method returns 0f rather than that duration.
            doorTran.DOLocalMove(_doorMiddlePos, 1.2f).SetEase(_curve).SetLink(doorTran.gameObject);
            return 0f;
        }
    }
}
