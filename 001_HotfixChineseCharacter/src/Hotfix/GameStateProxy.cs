/*
 * Shared holder for two public flags that other code sets and reads; it has no behaviour of its
 * own.
 */
namespace Hotfix
{
    public class GameStateProxy : BaseProxy
    {
        public const string NAME = "GameStateProxy";

        #region member

        public bool WillEnterSubpackage;
        public bool FinishDownloadWindowState;


        #endregion

        public GameStateProxy() : base(NAME)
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
