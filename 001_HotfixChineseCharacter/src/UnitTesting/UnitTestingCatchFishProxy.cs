/*
 * Proxy registered under NAME that holds the current word; on registration it looks up
 * UnitTestingProxy and sets that proxy's IsProgressMiddle flag from its own CheckIsAREnter check.
 */
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UnitTestingCatchFishProxy:BaseProxy
    {
        public new const string NAME = "UnitTestingCatchFishProxy";
        public string currentWord;
        public UnitTestingCatchFishProxy() : base(NAME)
        {
            
        }

        protected override void OnRegistered()
        {
            var unitTestingProxy = AppCore.Facade.GetProxy<UnitTestingProxy>("UnitTestingProxy");
            // IsProgressMiddle is true only when CheckIsAREnter returns false.
            unitTestingProxy.IsProgressMiddle = !unitTestingProxy.CheckIsAREnter();
        }

        protected override void OnRemoved()
        {
        }
    }
}
