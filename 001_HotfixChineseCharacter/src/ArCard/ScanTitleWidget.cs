/*
 * Fills the scan screen's hint line and makes one keyword in it clickable. Initialize chooses the
 * text. VIP users for whom the proxy reports a scan get a fixed tip. Other users get copy from the
 * entityCardPublicizeConfig global config, or a default buy prompt if that config or its scanCard
 * is missing. SetTitle wraps the keyword in a TextMeshPro link tagged selfLink, and OnClickInfo
 * opens the stored link through the native protocol proxy when that keyword is hit.
 */
using System;
using Babybus.CodingTools;
using Babybus.Evo.Gestures;
using Babybus.Uno;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class ScanTitleWidget : BaseWidget
    {
        private NativeProtocolProxy _protocolProxy;
        private GameProxy _gameProxy;
        private ArCardCommonProxy _arCardCommonProxy;
        private ArCardPublicizeResult _config;
        /// <summary>
        /// Target opened when the keyword is clicked. It is set only from the config's keywordLink,
        /// so the fixed and default texts leave it empty and clicks on them do nothing.
        /// </summary>
        private string _link;

        private GameObject _infoObj;
        private TextMeshProUGUI _infoText;
        protected ScanTitleWidget(Transform trans) : base(trans)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _infoObj = BaseView.FindObject("Content/Info", transform);
            _infoText = _infoObj.GetComponent<TextMeshProUGUI>();

        }

        protected override void Initialize()
        {
            base.Initialize();
            _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>("NativeProtocolProxy");
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _arCardCommonProxy = AppCore.Facade.GetProxy<ArCardCommonProxy>("ArCardCommonProxy");
            // The click handler is attached before any branch, so it is in place even on the early
            // return below.
            _infoObj.OnClick(OnClickInfo);

            if (CheckHasScan())
            {
                SetTitle("每次只扫1张卡，且字卡无遮挡、破损", "");
                // Skips the config lookup, leaving _config and _link null.
                return;
            }

            _config = GetShowingConfig();
            if (_config != null && _config.scanCard != null)
            {
                SetTitle(_config.scanCard.cardConent, _config.scanCard.keyword);
                _link = _config.scanCard.keywordLink;
            }
            else
            {
                SetTitle("请扫描配套字卡，如需字卡，点此立即购买", "立即购买");
            }
        }
        
        private bool CheckHasScan()
        {
            return _gameProxy.IsVip() && _arCardCommonProxy.CheckHasScan();
        }

        ArCardPublicizeResult GetShowingConfig()
        {
            BBJsonObject configObj;
            // In the editor the config comes from ConfigPageDataProxy, and on device from the
            // native protocol proxy; both use the same key.
            if (XPI.Sys.Info.IsEditor)
            {
                var configPage = AppCore.Facade.GetProxy<ConfigPageDataProxy>("ConfigPageDataProxy");
                configObj = configPage.GetGlobalConfig("entityCardPublicizeConfig");
            }
            else
            {
                configObj = _protocolProxy.GetGlobalConfig("entityCardPublicizeConfig");
            }

            if (configObj != null)
            {
                return new ArCardPublicizeResult(configObj);
            }

            return null;
        }

        private void SetTitle(string msg, string key)
        {
            // An empty message falls back to the default prompt and also replaces any key passed
            // in.
            if (string.IsNullOrEmpty(msg))
            {
                msg = "请扫描配套字卡，如需字卡，点此立即购买";
                key = "立即购买";
            }

            string content = msg;
            // The keyword is styled only if the message contains it, and Replace wraps every
            // occurrence. For example, 立即购买 in the default prompt becomes an underlined, coloured
            // link with id selfLink.
            if (!string.IsNullOrEmpty(key) && msg.Contains(key))
            {
                string word = "<link=selfLink><color=#576EFE><u>" + key + "</u></color></link>";
                content = content.Replace(key, word);
            }

            _infoText.text = content;
        }
        
        /// <summary>
        /// 点击信息
        /// </summary>
        /// <param name="clickEvent"></param>
        private void OnClickInfo(ClickEvent clickEvent)
        {
            try
            {
                // Finds which link, if any, lies under the pointer, using the UI camera; -1 means
                // none.
                var index = TMPro.TMP_TextUtilities.FindIntersectingLink(_infoText, clickEvent.PointerEventData.position, AppCore.UI.UICamera);
                if (index == -1)
                    return;
                var link = _infoText.textInfo.linkInfo[index].GetLinkID();
                // Only the selfLink id opens anything, and only when a link target was set from
                // config.
                if (!link.Equals("selfLink") || string.IsNullOrEmpty(_link))
                    return;
                _protocolProxy.OpenProtocol(_link);
            }
            catch (Exception ex)
            {
                // Exceptions from the hit test or the protocol call are logged rather than
                // rethrown.
                XPI.Log.Exception(ex);
            }
        }
    }
}
