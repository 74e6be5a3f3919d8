/*
 * Turns the button on this widget's own object into a shortcut that opens an app market page
 * through NativeProtocolProxy.
 */
using Babybus.Evo.DrawMask;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using XPI.Impl;

namespace Hotfix.ChineseCharacter.AgeReading
{
    public class GotoMarketWidget : BaseWidget
    {
        private Button _gotoButton;

        protected override void Initialize()
        {
            base.Initialize();
            // _gotoButton comes from InitFinder, which must have run before this line.
            _gotoButton.onClick.AddListener(ClickGotoMarket);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // This removes every listener on the button, not only ClickGotoMarket, so listeners
            // added elsewhere are removed too.
            _gotoButton.onClick.RemoveAllListeners();
        }
        /// <summary>
        /// 跳转到应用市场
        /// </summary>
        private void ClickGotoMarket()
        {
            AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy").OpenMarket("com.example.voicerecognition", "YOUR_APP_STORE_ID");
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The Button must sit on this widget's own object, because no child is searched.
            _gotoButton = transform.GetComponent<Button>();
        }

        public GotoMarketWidget(Transform trans) : base(trans)
        {

        }
        protected GotoMarketWidget(Transform trans, object parent) : base(trans, parent)
        {

        }

    }
}
