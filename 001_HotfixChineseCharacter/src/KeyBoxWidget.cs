/*
 * Shows which TV remote keys are held by tinting on-screen labels. Initialize takes the
 * PlayerInput on the widget's own transform, registers a cheat group whose two buttons send a
 * notification carrying true or false, and calls Show. Show activates the object and subscribes
 * started and canceled handlers for seven input actions. Each handler turns its action into a
 * RemoteControlButton and passes it to OnPressTVButton or OnReleaseTVButton, which colour the
 * matching Text found in InitFinder. Hide and OnDispose detach the same handlers, and OnDispose
 * also removes the cheat group.
 */
using Babybus.Evo.RemoteControl;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class KeyBoxWidget: BaseWidget
    {
        /// <summary>
        /// Cheat group created by AddCheats; it stays null until then, which RemoveCheats checks
        /// for.
        /// </summary>
        private Cheat.ICheatGroup _iCheatGroup;

        /// <summary>
        /// Read from the widget's own transform in Initialize; when there is none, ListenSwitch
        /// does nothing and the labels never change colour.
        /// </summary>
        private PlayerInput _playerInput;

        public GameObject Menu { get; private set; }

        public Text Menu_Text { get; private set; }

        public GameObject Back { get; private set; }

        public Text Back_Text { get; private set; }

        public GameObject Enter { get; private set; }

        public Text Enter_Text { get; private set; }

        public GameObject Left { get; private set; }

        public Text Left_Text { get; private set; }

        public GameObject Right { get; private set; }

        public Text Right_Text { get; private set; }

        public GameObject Down { get; private set; }

        public Text Down_Text { get; private set; }

        public GameObject Up { get; private set; }

        public Text Up_Text { get; private set; }

        /// <summary>
        /// Released labels become fully transparent, so a label can be seen only while its key is
        /// held.
        /// </summary>
        private readonly Color _normalColor = Color.clear;

        /// <summary>
        /// Pressed tint as RGBA (0, 0.5, 1, 0.7): a blue at 70% opacity.
        /// </summary>
        private readonly Color _selectColor = new Color(0f, 0.5f, 1f, 0.7f);

        /// <summary>
        /// Asset path of the prefab for this widget.
        /// </summary>
        public const string AB = "_com/prefab/keybox.prefab";

        protected override void Initialize()
        {
            base.Initialize();

            // Must be set before Show runs below, because ListenSwitch reads _playerInput.
            _playerInput = transform.GetComponent<PlayerInput>();

            AddCheats();

            // Starts listening at once, so the widget is visible and reacts to keys as soon as it
            // is initialised.
            Show();
        }

        protected override void OnDispose()
        {
            RemoveCheats();
            
            // Running this after Hide already detached the handlers is harmless, because removing
            // a delegate that is not attached leaves the event unchanged.
            ListenSwitch(false);

            base.OnDispose();
        }

        private void ListenSwitch(bool enable)
        {
            // With no PlayerInput there is nothing to attach to, so both subscribing and
            // unsubscribing do nothing.
            if (_playerInput == null)
            {
                return;
            }

            // Each action name must exist in the PlayerInput's action asset, because the indexer
            // throws for a name it cannot find.
            var upInput = _playerInput.actions["Up"];
            var downInput = _playerInput.actions["Down"];
            var leftInput = _playerInput.actions["Left"];
            var rightInput = _playerInput.actions["Right"];
            var enterInput = _playerInput.actions["Enter"];
            var menuInput = _playerInput.actions["Menu"];
            var backInput = _playerInput.actions["Back"];

            // Handlers are added on every call. Two Show calls attach each handler twice, and a
            // single Hide then leaves one copy attached, so Show and Hide should be called in
            // pairs.
            if (enable)
            {
                //上下左右
                upInput.started += OnUpStarted;
                // started fires when the key goes down and canceled when it is released, so one
                // key stroke gives one press call and one release call.
                upInput.canceled += OnUpCanceled;

                downInput.started += OnDownStarted;
                downInput.canceled += OnDownCanceled;

                leftInput.started += OnLeftStarted;
                leftInput.canceled += OnLeftCanceled;

                rightInput.started += OnRightStarted;
                rightInput.canceled += OnRightCanceled;

                //确定返回
                enterInput.started += OnEnterStarted;
                enterInput.canceled += OnEnterCanceled;

                menuInput.started += OnMenuStarted;
                menuInput.canceled += OnMenuCanceled;

                backInput.started += OnBackStarted;
                backInput.canceled += OnBackCanceled;
            }
            else
            {
                //上下左右
                upInput.started -= OnUpStarted;
                upInput.canceled -= OnUpCanceled;

                downInput.started -= OnDownStarted;
                downInput.canceled -= OnDownCanceled;

                leftInput.started -= OnLeftStarted;
                leftInput.canceled -= OnLeftCanceled;

                rightInput.started -= OnRightStarted;
                rightInput.canceled -= OnRightCanceled;

                //确定返回
                enterInput.started -= OnEnterStarted;
                enterInput.canceled -= OnEnterCanceled;

                menuInput.started -= OnMenuStarted;
                menuInput.canceled -= OnMenuCanceled;

                backInput.started -= OnBackStarted;
                backInput.canceled -= OnBackCanceled;
            }
        }

        /// <summary>
        /// Each of the fourteen handlers below ignores the callback context and forwards only its
        /// remote button; the Enter action maps to Ok.
        /// </summary>
        private void OnEnterStarted(InputAction.CallbackContext context)
        {
            OnPressTVButton(RemoteControlButton.Ok);
        }

        private void OnEnterCanceled(InputAction.CallbackContext context)
        {
            OnReleaseTVButton(RemoteControlButton.Ok);
        }

        private void OnBackStarted(InputAction.CallbackContext context)
        {
            OnPressTVButton(RemoteControlButton.Back);
        }

        private void OnBackCanceled(InputAction.CallbackContext context)
        {
            OnReleaseTVButton(RemoteControlButton.Back);
        }

        private void OnMenuStarted(InputAction.CallbackContext context)
        {
            OnPressTVButton(RemoteControlButton.Menu);
        }

        private void OnMenuCanceled(InputAction.CallbackContext context)
        {
            OnReleaseTVButton(RemoteControlButton.Menu);
        }

        private void OnUpStarted(InputAction.CallbackContext context)
        {
            OnPressTVButton(RemoteControlButton.Up);
        }

        private void OnUpCanceled(InputAction.CallbackContext context)
        {
            OnReleaseTVButton(RemoteControlButton.Up);
        }

        private void OnDownStarted(InputAction.CallbackContext context)
        {
            OnPressTVButton(RemoteControlButton.Down);
        }

        private void OnDownCanceled(InputAction.CallbackContext context)
        {
            OnReleaseTVButton(RemoteControlButton.Down);
        }

        private void OnLeftStarted(InputAction.CallbackContext context)
        {
            OnPressTVButton(RemoteControlButton.Left);
        }

        private void OnLeftCanceled(InputAction.CallbackContext context)
        {
            OnReleaseTVButton(RemoteControlButton.Left);
        }

        private void OnRightStarted(InputAction.CallbackContext context)
        {
            OnPressTVButton(RemoteControlButton.Right);
        }

        private void OnRightCanceled(InputAction.CallbackContext context)
        {
            OnReleaseTVButton(RemoteControlButton.Right);
        }

        /// <summary>
        /// Tints the label for the pressed button, and any button without a label here falls to
        /// default and changes nothing. Example: the Enter action starting gives
        /// RemoteControlButton.Ok, so Enter_Text turns blue.
        /// </summary>
        private void OnPressTVButton(RemoteControlButton button)
        {
            switch (button)
            {
                case RemoteControlButton.Left:
                    // The Text references come from InitFinder and are used without a null check,
                    // so a named child with no Text component fails here.
                    Left_Text.color = _selectColor;
                    break;
                case RemoteControlButton.Right:
                    Right_Text.color = _selectColor;
                    break;
                case RemoteControlButton.Up:
                    Up_Text.color = _selectColor;
                    break;
                case RemoteControlButton.Down:
                    Down_Text.color = _selectColor;
                    break;
                case RemoteControlButton.Ok:
                    Enter_Text.color = _selectColor;
                    break;
                case RemoteControlButton.Menu:
                    Menu_Text.color = _selectColor;
                    break;
                case RemoteControlButton.Back:
                    Back_Text.color = _selectColor;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Mirrors OnPressTVButton and resets the same label to transparent, so pressing then
        /// releasing Left leaves Left_Text as it started.
        /// </summary>
        private void OnReleaseTVButton(RemoteControlButton button)
        {
            switch (button)
            {
                case RemoteControlButton.Left:
                    Left_Text.color = _normalColor;
                    break;
                case RemoteControlButton.Right:
                    Right_Text.color = _normalColor;
                    break;
                case RemoteControlButton.Up:
                    Up_Text.color = _normalColor;
                    break;
                case RemoteControlButton.Down:
                    Down_Text.color = _normalColor;
                    break;
                case RemoteControlButton.Ok:
                    Enter_Text.color = _normalColor;
                    break;
                case RemoteControlButton.Menu:
                    Menu_Text.color = _normalColor;
                    break;
                case RemoteControlButton.Back:
                    Back_Text.color = _normalColor;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shows the labels and attaches the input handlers; each call should be matched by a Hide,
        /// as explained in ListenSwitch.
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);
            ListenSwitch(true);
        }

        /// <summary>
        /// Deactivates the widget and detaches the handlers, so held keys stop recolouring labels
        /// while it is hidden.
        /// </summary>
        public void Hide()
        {
            gameObject.SetActive(false);
            ListenSwitch(false);
        }

        /// <summary>
        /// Registers two debug buttons that send the show or hide notification with true or false;
        /// whatever reacts to it is not part of this class.
        /// </summary>
        public void AddCheats()
        {
            _iCheatGroup = Cheat.GetGroup("TV操作显示", true);
            _iCheatGroup.AddCheat(Cheat.Entry.Button("显示TV按键输入", () =>
            {
                AppCore.Facade.SendNotification("appcmd_show_key_box_ui_switch", true);
            }));
            _iCheatGroup.AddCheat(Cheat.Entry.Button("隐藏TV按键输入", () =>
            {
                AppCore.Facade.SendNotification("appcmd_show_key_box_ui_switch", false);
            }));
        }

        public void RemoveCheats()
        {
            // Covers disposal when AddCheats never ran.
            if (_iCheatGroup == null)
            {
                return;
            }

            // Empties the group's entries before the group itself is removed.
            _iCheatGroup.Clear();
            Cheat.RemoveGroup(_iCheatGroup);
        }

        protected KeyBoxWidget(Transform transform) : base(transform)
        { }

        /// <summary>
        /// Finds each label child by name under this widget's transform and takes its Text. The
        /// names must match the prefab's children, or the press and release handlers cannot reach
        /// them.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            this.Menu = BaseView.FindObject("Menu", transform);
            this.Menu_Text = Menu.GetComponent<Text>();
            this.Back = BaseView.FindObject("Back", transform);
            this.Back_Text = Back.GetComponent<Text>();
            this.Enter = BaseView.FindObject("Enter", transform);
            this.Enter_Text = Enter.GetComponent<Text>();
            this.Left = BaseView.FindObject("Left", transform);
            this.Left_Text = Left.GetComponent<Text>();
            this.Right = BaseView.FindObject("Right", transform);
            this.Right_Text = Right.GetComponent<Text>();
            this.Down = BaseView.FindObject("Down", transform);
            this.Down_Text = Down.GetComponent<Text>();
            this.Up = BaseView.FindObject("Up", transform);
            this.Up_Text = Up.GetComponent<Text>();
        }
    }
}
