/*
 * A block mediator registered under the name DrivingCameraBlock. It returns null for its proxies,
 * command types and listened notices, and does nothing on notices, registration or removal.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class DrivingCameraBlock : BlockMediator
    {
        public const string NAME = "DrivingCameraBlock";

        public DrivingCameraBlock() : base(NAME)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, System.Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        protected override void OnRegistered() { }
        protected override void OnRemoved() { }
    }
}
