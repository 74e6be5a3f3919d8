/*
 * Wraps a back-button prefab so that a click, a remote-control Back press or an Escape press all
 * end in one callback set by the caller. Initialize wires the button. BindTVButton adds the remote
 * and Escape handlers according to the ChineseCharacterUtility flags, and UnBindTVButton removes
 * them. The _isBind flag makes repeated calls to either method do nothing. Disposal unbinds at
 * once and clears the button's listeners.
 */
using System;
using App.Main;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using UnityEngine;
using XPI;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class BackButtonWidget : BaseWidget
    {
        /// <summary>
        /// True between BindTVButton and UnBindTVButton; it turns repeated calls of either method
        /// into no-ops.
        /// </summary>
        private bool _isBind;
        private Action _onClickCallBack;

        public const string AB = "_com/prefab/backbutton.prefab";
        
        protected override void Initialize()
        {
            // Every click path, including the remote and Escape paths, ends in OnClickButton, so
            // the callback can be swapped later without rewiring the listener.
            BackButton_Button.onClick.AddListener(OnClickButton);
        }

        protected override void OnDispose()
        {
            // Passes true so the Escape handler is removed at once; the delayed path would see
            // IsDisposed after its frame and return without ever unregistering.
            UnBindTVButton(true);
            BackButton_Button.onClick.RemoveAllListeners();
        }

        public void SetButtonInteractable(bool isTrue)
        {
            // Also gates remote Back presses, which OnPressTVButton ignores while the button is
            // not interactable.
            BackButton_Button.interactable = isTrue;
        }

        public void SetClickCallBack(Action callback)
        {
            // Replaces any earlier callback; with null, clicks do nothing.
            _onClickCallBack = callback;
        }

        private void OnClickButton()
        {
           _onClickCallBack?.Invoke();
        }

        public void BindTVButton()
        {
            if (_isBind)
            {
                return;
            }

            _isBind = true;
            if (ChineseCharacterUtility.IsTV())
            {
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            }

            // Escape is hooked on TV too, but OnPressEscape only clicks when not on TV.
            if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
            {
                EscapeHandler.RegisterHandler(OnPressEscape);
            }
        }

        /// <summary>
        /// When not disposing, Escape removal waits one frame and is skipped if the widget was
        /// disposed or BindTVButton ran again in that frame, so a quick unbind followed by a bind
        /// leaves the Escape hook in place.
        /// </summary>
        public async void UnBindTVButton(bool isDispose)
        {
            if (_isBind)
            {
                _isBind = false;
                if (ChineseCharacterUtility.IsTV())
                {
                    RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
                }

                if (ChineseCharacterUtility.IsTV() || ChineseCharacterUtility.IsOpenBackButton())
                {
                    if (isDispose)
                    {
                        EscapeHandler.UnRegisterHandler(OnPressEscape);
                    }
                    else
                    {
                        await UniTask.DelayFrame(1);
                        if(IsDisposed) return;
                        if (!_isBind)
                        {
                            EscapeHandler.UnRegisterHandler(OnPressEscape);
                        }
                    }
                }
            }
        }

        private void OnPressTVButton(object buttonObject)
        {
            var curButton = (RemoteControlButton) buttonObject;
            // The payload arrives as object and is cast to RemoteControlButton; any button other
            // than Back is ignored.
            if (curButton == RemoteControlButton.Back && BackButton_Button.interactable)
            {
                OnClickButton();
            }
        }

        private bool OnPressEscape()
        {
            if (!ChineseCharacterUtility.IsTV() && ChineseCharacterUtility.IsOpenBackButton())
            {
                OnClickButton();
            }

            // Returns true in every case; on TV no click happens here because the TV Back press
            // goes through OnPressTVButton.
            return true;
        }
        #region Component Declaration
        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public GameObject BackButton { get; private set; }
        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public Button BackButton_Button { get; private set; }
        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public RectTransform BackButton_RectTransform { get; private set; }
        #endregion

        public BackButtonWidget(Transform transform) : base(transform)
        {
            
        }
        
        protected BackButtonWidget(Transform transform, object parent) : base(transform, parent)
        {
            
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            // The clickable child is looked up by the name button under this widget's transform.
            BackButton = FindObject("button", transform);
            BackButton_Button = BackButton.GetComponent<Button>();
            BackButton_RectTransform = BackButton.GetComponent<RectTransform>();
        }
        
        
    }

}
