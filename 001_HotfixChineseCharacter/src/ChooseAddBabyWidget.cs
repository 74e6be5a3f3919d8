/*
 * Wraps a clickable add entry whose root Button forwards to an action supplied by the caller. Init
 * shows the entry and Hide hides it, and clicks are debounced by real time.
 */
using System;
using UnityEngine;
using XPI;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    public class ChooseAddBabyWidget : BaseWidget
    {
        private Action _onClickCallback;
        private bool _isClickAdd;
        /// <summary>
        /// Time of the last accepted click; it starts at 0, so clicks in the first 0.3 s after
        /// startup are also dropped.
        /// </summary>
        private float _lastTime;

        public const string AB = "_com/prefab/global/chooseaddbaby.prefab";
        
        protected override void Initialize()
        {
            base.Initialize();
            Self_Button.onClick.AddListener(OnClickItem);
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            Self_Button.onClick.RemoveAllListeners();
        }

        public void Init(Action action)
        {
            _onClickCallback = action;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
        
        private void OnClickItem()
        {
            // Uses unscaled real time, so the 0.3 s window ignores pauses; for example, after a
            // click accepted at 10.0 s, a click at 10.2 s is dropped and one at 10.35 s goes
            // through, and dropped clicks do not move _lastTime.
            if (Time.realtimeSinceStartup - _lastTime < 0.3f)
            {
                return;
            }

            _lastTime = Time.realtimeSinceStartup;
            _onClickCallback?.Invoke();
        }

        #region Component Declaration
        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public Button Self_Button { get; private set; }
        #endregion

        protected ChooseAddBabyWidget(Transform transform) : base(transform)
        {
            
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            // The Button sits on the widget's root object, not on a child.
            Self_Button = transform.GetComponent<Button>();
        }
        
        
    }

}
