/*
 * A toolbar button that stands for one decoration type, shows either its selected or its
 * unselected child, and reports clicks through a callback. Initialize binds the click on the
 * widget's own object. The owner calls SetButtonType and SetClickCallback, then SelectedStatus or
 * UnselectedStatus to show the selection. InitFinder finds the child objects by path and caches
 * their Image components.
 */
using Babybus.Evo.Gestures;

namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// DIYDecorationTypeBtnWidget
    /// </summary>
    public partial class DIYDecorationTypeBtnWidget : BaseWidget
    {
        public const string AB = "vehicleworld/prefab/diyworkshop/decoration/diydecorationtypebtn.prefab";

        /// <summary>
        /// Sent back in the click callback. It holds the enum's default value until SetButtonType
        /// is called.
        /// </summary>
        public DIYDecorationToolBarProxy.DecorationType ButtonType { get; private set; }
        /// <summary>
        /// Holds a single callback, so a later SetClickCallback replaces the earlier one.
        /// </summary>
        private System.Action<DIYDecorationToolBarProxy.DecorationType, bool> _clickCallback;
        protected override void Initialize()
        {
            gameObject.OnClick(ButtonOnClick);
        }

        public void SetButtonType(DIYDecorationToolBarProxy.DecorationType type)
        {
            ButtonType = type;
        }

        public void SetClickCallback(System.Action<DIYDecorationToolBarProxy.DecorationType, bool> callback)
        {
            _clickCallback = callback;
        }

        public void SelectedStatus()
        {
            // The two roots are switched as a pair so only one state shows; each Tool object is a
            // child of one root and shows or hides with it.
            Selected.SetActive(true);
            Unselected.SetActive(false);
        }

        public void UnselectedStatus()
        {
            Selected.SetActive(false);
            Unselected.SetActive(true);
        }

        private void ButtonOnClick()
        {
            // Clicks before SetClickCallback do nothing. The second argument is always true from
            // this path.
            _clickCallback?.Invoke(ButtonType, true);
        }

    }
}

namespace Hotfix.VehicleWorld
{
    /// <summary>
    /// DIYDecorationTypeBtnWidget_Generate
    /// </summary>
    public partial class DIYDecorationTypeBtnWidget
    {

        public UnityEngine.GameObject Selected { get; private set; }
        public UnityEngine.UI.Image Selected_Image { get; private set; }

        public UnityEngine.GameObject SelectedTool { get; private set; }
        public UnityEngine.UI.Image SelectedTool_Image { get; private set; }

        public UnityEngine.GameObject Unselected { get; private set; }
        public UnityEngine.UI.Image Unselected_Image { get; private set; }

        public UnityEngine.GameObject UnSelectedTool { get; private set; }
        public UnityEngine.UI.Image UnSelectedTool_Image { get; private set; }

        protected DIYDecorationTypeBtnWidget(UnityEngine.Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();

            // Paths are relative to the widget root; the Tool objects are found under their state
            // roots, so renaming a parent in the prefab breaks both lookups.
            Selected = BaseView.FindObject("Selected", transform);
            Selected_Image = Selected.GetComponent<UnityEngine.UI.Image>();
            SelectedTool = BaseView.FindObject("Selected/SelectedTool", transform);
            SelectedTool_Image = SelectedTool.GetComponent<UnityEngine.UI.Image>();
            Unselected = BaseView.FindObject("Unselected", transform);
            Unselected_Image = Unselected.GetComponent<UnityEngine.UI.Image>();
            UnSelectedTool = BaseView.FindObject("Unselected/UnselectedTool", transform);
            UnSelectedTool_Image = UnSelectedTool.GetComponent<UnityEngine.UI.Image>();
        }
    }
}
