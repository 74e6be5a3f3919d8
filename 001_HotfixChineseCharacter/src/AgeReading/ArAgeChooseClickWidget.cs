/*
 * Acts as one age option in the age chooser. It stores the age type it stands for and a callback,
 * and shows or hides its selected backdrop. On a click it stops voice playback and asks
 * AgeReadingCommonProxy to check the network before reporting the age type. SetClickData must run
 * before a click reaches ClickCallback. After a report the button stays unclickable until
 * ReSetClickState turns clicks back on and resets its scale.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class ArAgeChooseClickWidget : ArNormalClickBaseWidget
    {
        private AgeReadingProxy.AgeType _ageType;
        private Action<AgeReadingProxy.AgeType> _clickCallback;

        private bool _isSelect = false;
        private GameObject _selectObj;

        protected ArAgeChooseClickWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _selectObj = BaseView.FindObject("底板_选中", transform);
        }

        public void SetClickData(AgeReadingProxy.AgeType ageType, Action<AgeReadingProxy.AgeType> clickCallback)
        {
            _ageType = ageType;
            _clickCallback = clickCallback;
        }

        /// <summary>
        /// The panel calls this on every button with the chosen age. Only this button's own match
        /// turns its backdrop on. The backdrop is touched only when the state actually changes, and
        /// _selectObj must already be found by InitFinder.
        /// </summary>
        public void SetIsSelect(AgeReadingProxy.AgeType ageType)
        {
            if (_ageType == ageType)
            {
                if (_isSelect)
                {
                    return;
                }
                _isSelect = true;
                _selectObj.SetActive(true);
            }
            else
            {
                if (!_isSelect)
                {
                    return;
                }
                _isSelect = false;
                _selectObj.SetActive(false);
            }
        }

        public void ReSetClickState()
        {
            SetIsCanClick(true);
            // Kills any running tween on the transform before forcing the scale back to one, so an
            // unfinished click animation cannot overwrite the reset.
            transform.DOKill();
            transform.localScale = Vector3.one;
        }

        protected override void OnClickAction(PointerEventData data)
        {
            base.OnClickAction(data);
            // A tap on the age already selected goes no further than the base click handling.
            if (_isSelect)
            {
                return;
            }
            Audio.Voice.StopAll(false, true);
            var stateProxy = AppCore.Facade.GetProxy<AgeReadingCommonProxy>("AgeReadingCommonProxy");
            stateProxy.CheckNetState(ClickCallback);
        }

        private void ClickCallback()
        {
            // Locks this button before reporting, so repeated taps during the network check cannot
            // report the same age twice.
            SetIsCanClick(false);
            _clickCallback?.Invoke(_ageType);
        }
    }
}
