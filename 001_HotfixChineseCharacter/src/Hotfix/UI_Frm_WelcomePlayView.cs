/*
 * Holds the welcome screen's references. It finds the background, button, loading and title
 * objects, collects each direct child of the background as a board, and takes the loading bar's
 * RectTransform, all for the welcome mediator to animate.
 */
namespace Hotfix
{
    public class UI_Frm_WelcomePlayView : WindowView
    {
        public const string AB = "已经移除";
        public UnityEngine.GameObject Bg { get; private set; }
        public UnityEngine.Transform[] backBoards;

        public UnityEngine.GameObject ButtonObj { get; private set; }

        public UnityEngine.Transform gameNameTrans;
            public UnityEngine.GameObject loadingObj;
            public UnityEngine.RectTransform loadingBarRt;

        protected override void InitMediator()
        {
            var mediator = new UI_Frm_WelcomePlayMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator); 
        }
        
        protected override void InitFinder()
        {
            Bg = FindObject("_Bg", transform);
            ButtonObj = FindObject("Button", transform);
            loadingObj = FindObject("Loading", transform);
            gameNameTrans = FindObject("GameName", transform).transform;
            
            var bgTrans = Bg.transform;
            // Boards keep child order, and the mediator animates them from last to first.
            backBoards = new UnityEngine.Transform[bgTrans.childCount];
            for (var i = 0; i < backBoards.Length; i++)
            {
                backBoards[i] = bgTrans.GetChild(i);
            }

            // The bar is the third child (index 2) of Loading; the mediator drives its width from
            // 0 to 737 at height 17.
            loadingBarRt = loadingObj.transform.GetChild(2).GetComponent<UnityEngine.RectTransform>();
            
        }
    }
}
