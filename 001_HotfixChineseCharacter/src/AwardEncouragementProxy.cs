/*
 * Holds the AwardInfo that SaveCertificateImageWidget.InitInfo reads to fill in a certificate,
 * under the proxy name NAME; registering and removing it do nothing more.
 */
using UnityEngine;



namespace Hotfix.ChineseCharacter
{
    public class AwardEncouragementProxy : BaseProxy
    {
        public new const string NAME = "AwardEncouragementProxy";

        public AwardInfo AwardInfo { get; set; }
        public AwardEncouragementProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
        }
        protected override void OnRemoved()
        {
        }
    }
}
