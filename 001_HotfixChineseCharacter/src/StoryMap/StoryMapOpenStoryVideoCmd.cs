/*
 * Reports entry into the character-animation module, then asks the native layer to open its
 * videos.
 */
using Hotfix.ChineseCharacter.Main;
using Babybus.Evo.RemoteControl;
using static Hotfix.AppCore;
using Hotfix.ChineseCharacter.Download;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class StoryMapOpenStoryVideoCmd : BaseCommand
    {
        private NativeProtocolProxy _protocolProxy = null;
        private SharjahEventProxy _sharjahEventProxy = null;
        public override void OnExecute(string name, object[] args)
        {
            // Both proxies are fetched on the first run and kept in fields, so later runs on the
            // same instance reuse them.
            if (_protocolProxy == null) _protocolProxy = AppCore.Facade.GetProxy<NativeProtocolProxy>(NativeProtocolProxy.NAME);
            if(_sharjahEventProxy == null) _sharjahEventProxy = Facade.GetProxy<SharjahEventProxy>(SharjahEventProxy.NAME);

            _sharjahEventProxy.SendEnterModule(SharjahEventProxy.ModuleType.汉字动画);
            _protocolProxy.OpenNativeVideos();
        }
    }
}
