/*
 * Builds the parent-center download page: a menu of tabs, and one content panel per tab that holds
 * an asset-page widget. Each menu item reports its click back to OnClickMenuItem. That method
 * moves the highlight, hides the page shown before, and initializes the page that matches the
 * item's menu type with the shared GameProxy. _lastItem and _lastManager hold the current choice.
 * Enter asks the first menu item to select itself, and OnDisable clears only the item choice.
 * LoadData and RefreshView rebuild the current page, and the two Verify methods forward to it, so
 * a page must have been chosen before they run.
 */
using Hotfix.ChineseCharacter.Download;
using UnityEngine;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter.ParentCenter
{
    public class DownloadViewWidget : ParentCenterViewBaseWidget
    {
        public GameObject Menu_Course { get; private set; }

        public Button Menu_Course_Button { get; private set; }

        public GameObject Menu_Train { get; private set; }

        public Button Menu_Train_Button { get; private set; }

        public GameObject Menu_History { get; private set; }

        public Button Menu_History_Button { get; private set; }

        public GameObject Course { get; private set; }

        public GameObject Training { get; private set; }

        public GameObject History { get; private set; }
            
        private DownloadMenuItemWidget[] _menuItems;
        private DownloadMenuItemWidget _lastItem;

        private AssetPageBaseWidget _courseManager;
        private AssetPageBaseWidget _historyManager;
        private AssetPageBaseWidget _trainManager;

        private AssetPageBaseWidget _lastManager;

        private GameProxy _gameProxy;
        
        public const string AB = "parentcenter.seg/prefab/downloadview.prefab";

        protected DownloadViewWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Menu buttons and content panels use the same names under different parents
            // ("Conten/Menu/..." against "Conten/..."), so the two sets of paths must be kept in
            // step.
            Menu_Course = BaseView.FindObject("Conten/Menu/汉字课程", transform);
            Menu_Course_Button = Menu_Course.GetComponent<Button>();
            Menu_Train = BaseView.FindObject("Conten/Menu/汉字训练", transform);
            Menu_Train_Button = Menu_Train.GetComponent<Button>();
            Menu_History = BaseView.FindObject("Conten/Menu/历史故事", transform);
            Menu_History_Button = Menu_History.GetComponent<Button>();
            Course = BaseView.FindObject("Conten/汉字课程", transform);
            Training = BaseView.FindObject("Conten/汉字训练", transform);
            History = BaseView.FindObject("Conten/历史故事", transform);
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            // This one proxy instance is passed to every page each time that page is initialized.
            _gameProxy = AppCore.Facade.GetProxy<GameProxy>("GameProxy");
            _courseManager = this.AddWidget<CourseAssetManagerWidget>(Course.transform);
            _trainManager = this.AddWidget<TrainAssetManagerWidget>(Training.transform);
            _menuItems = new DownloadMenuItemWidget[3];
            _menuItems[0] = this.AddWidget<DownloadMenuItemWidget>(Menu_Course.transform);
            // Init binds the tab's menu type and this view's handler, so a click hands the item
            // back to OnClickMenuItem, where menuType picks the page.
            _menuItems[0].Init(DownloadMenu.汉字课程,OnClickMenuItem);
            _menuItems[1] = this.AddWidget<DownloadMenuItemWidget>(Menu_Train.transform);
            _menuItems[1].Init(DownloadMenu.汉字训练,OnClickMenuItem);
        }

        private void OnClickMenuItem(DownloadMenuItemWidget item)
        {
            // A second click on the tab that is already selected is ignored, so its page is not
            // hidden and rebuilt.
            if (_lastItem != null && _lastItem == item)
            {
                return;
            }
            // The new item is highlighted before the old one is cleared, and _lastItem is replaced
            // only after both calls.
            item.SelectedItem(true);
            if (_lastItem != null)
            {
                _lastItem.SelectedItem(false);
            }
            _lastItem = item;

            if (_lastManager != null)
            {
                // Hide the old page before the new page is picked, so only one page shows at a
                // time.
                _lastManager.Hide();
            }

            // A menu type with no case here leaves _lastManager on the page just hidden, which the
            // line below then initializes again.
            switch (item.menuType)
            {
                case DownloadMenu.汉字课程:
                    _lastManager = _courseManager;
                    break;
                case DownloadMenu.汉字训练:
                    _lastManager = _trainManager;
                    break;
                case DownloadMenu.历史故事:
                    _lastManager = _historyManager;
                    break;
            }
            // The null-conditional skips Init when the field chosen for this tab holds no page.
            _lastManager?.Init(_gameProxy);
        }

        protected override void Enter()
        {
            base.Enter();
            _menuItems[0].DefaultSelected();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Only the item choice is forgotten. _lastManager stays, so RefreshView can still
            // rebuild that page, and the next click on the same tab gets past the duplicate check.
            if (_lastItem != null)
            {
                _lastItem.SelectedItem(false);
            }
            _lastItem = null;
        }

        protected override void RefreshView()
        {
            base.RefreshView();
            // Nothing to rebuild before any tab has been chosen.
            if (_lastManager == null)
            {
                return;
            }
            // Hide and then Init rebuilds the page's content from the current GameProxy data.
            _lastManager.Hide();
            _lastManager.Init(_gameProxy);
        }

        protected override void LoadData()
        {
            base.LoadData();
            RefreshView();
        }

        public void VerificationDownload()
        {
            _lastManager.VerificationDownloadSuccess();
        }
        
        public void VerifyClearConfirm()
        {
            _lastManager.VerifyClearConfirm();
        }

    }
}
