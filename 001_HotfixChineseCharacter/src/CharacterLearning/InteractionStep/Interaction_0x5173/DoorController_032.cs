/*
 * Drives one two-leaf door in the wolf game. Open swings the leaves apart; once the left leaf's
 * tween ends, it enables the collider, whitens the leaf renderers and reports through the open
 * callback. A tap marks the door Closed, reports through the click callback and swings it shut,
 * tinting the renderers red. Close shuts the door the same way but reports nothing. FindOutside
 * must run first, and Init supplies the callbacks and the transform the effects move to.
 */
using static Hotfix.AppCore;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using UnityEngine;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5173
{
    public class DoorController_032 : BaseWidgetWithSObject
    {

        /// <summary>
        /// Only Closed and Open are ever assigned in this class.
        /// </summary>
        private enum DoorState
        {
            Closed = 0,
            OneThirdOpen = 2,//1/3
            MidOpen = 3,//1/2
            TwoThirdOpen = 4,//2/3
            Open = 6,//全开
        }
        public enum DoorType
        {
            Big,
            Small
        }

        /// <summary>
        /// Open sets Open at once, and OnPointerClick sets Closed at once, while Close sets Closed
        /// only when its tween ends.
        /// </summary>
        private DoorState _state;
        public int doorNum;
        private Transform _thisTrans;
        public Transform Door_Left { get; private set; }
        public Transform Door_Right { get; private set; }
        public BoxCollider BoxCol { get; private set; }
        public GameObject CloseEffect { get; private set; }
        public GameObject OpenEffect { get; private set; }
        /// <summary>
        /// A single slot, indexed by DoorType.Big, holding the swing angle in degrees.
        /// </summary>
        public float[] openAngle = new float[1];
        public int part = 1;
        System.Action<int> _openCallBack;
        System.Action<int> _clickCallBack;

        public Renderer[] characterRenderers;
        protected override void Initialize()
        {
            base.Initialize();
            // A door whose name contains 门中 swings 110 degrees; the others swing 95.
            if (gameObject.name.Contains("门中"))
            {
                openAngle[(int)DoorType.Big] = 110;
            }
            else
            {
                openAngle[(int)DoorType.Big] = 95;
            }

            gameObject.OnClick(OnPointerClick);

            _state = DoorState.Closed;
        }

        protected DoorController_032(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            BoxCol = gameObject.GetComponent<BoxCollider>();
        }

        public void FindOutside(Transform outParent)
        {
            // Leaves are found under the page by appending this object's name, so door objects
            // must be named to match their leaf nodes; each leaf's first child carries the
            // renderer that gets tinted.
            Door_Left = BaseView.FindObject("新字教学-第31课场景-汉字关-背景/新字教学-第31课场景-汉字关-门L" + gameObject.name, outParent).transform;
            Door_Right = BaseView.FindObject("新字教学-第31课场景-汉字关-背景/新字教学-第31课场景-汉字关-门R" + gameObject.name, outParent).transform;
            CloseEffect = BaseView.FindObject("关门反馈", outParent);
            OpenEffect = BaseView.FindObject("撞门反馈", outParent);
            characterRenderers = new Renderer[2];
            characterRenderers[0] = Door_Left.GetChild(0).GetComponent<Renderer>();
            characterRenderers[1] = Door_Right.GetChild(0).GetComponent<Renderer>();
        }

        public void Init(System.Action<int> openCallBack, System.Action<int> clickCallBack)
        {
            _thisTrans = transform;
            _openCallBack = openCallBack;
            _clickCallBack = clickCallBack;
        }


        public void Open()
        {
            // Toggled off and on so the effect restarts at this door's position.
            OpenEffect.SetActive(false);
            OpenEffect.transform.position = _thisTrans.position;
            OpenEffect.SetActive(true);

            float doorOpenAngle = openAngle[(int)DoorType.Big];

            _state = DoorState.Open;
            // Rotates each leaf by the angle relative to its current rotation over 0.3 s, the left
            // leaf positive and the right negative; SetLink kills the tween if this object is
            // destroyed.
            Door_Left.DOBlendableLocalRotateBy(new Vector3(0, doorOpenAngle, 0), 0.3f).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(
            () =>
            {
                // Reports only if the door is still Open, so a door closed during the swing does
                // not trigger the open callback.
                CheckDoorState();
                // The collider is enabled only here, so taps work only once the door is fully
                // open.
                BoxCol.enabled = true;

                for (int i = 0; i < characterRenderers.Length; i++)
                {
                    characterRenderers[i].material.SetColor("_Color", Color.white);
                }
            });

            Door_Right.DOBlendableLocalRotateBy(new Vector3(0, -doorOpenAngle, 0), 0.3f).SetEase(Ease.Linear).SetLink(gameObject);

        }
        public void Close()
        {
            BoxCol.enabled = false;
            // Kills any swing in progress so it cannot fight the closing tween.
            Door_Left.DOKill();
            Door_Right.DOKill();

            // Both leaves return to the same fixed world rotation rather than back by the opening
            // angle.
            Door_Left.DORotate(new Vector3(-3.548f, 180, 0), 0.3f).SetEase(Ease.InOutCubic).SetLink(gameObject).OnComplete(() =>
            {
                _state = DoorState.Closed;
            });
            Door_Right.DORotate(new Vector3(-3.548f, 180, 0), 0.3f).SetEase(Ease.InOutCubic).SetLink(gameObject);
            for (int i = 0; i < characterRenderers.Length; i++)
            {
                characterRenderers[i].material.SetColor("_Color", Color.red);
            }
        }

        public bool IsOpen()
        {
            return CheckDoorState(DoorState.Open);
        }

        public bool IsHalfOpen()
        {
            return !CheckDoorState(DoorState.Closed);
        }

        public void OnPointerClick()
        {
            CloseEffect.SetActive(false);
            CloseEffect.transform.position = _thisTrans.position;
            CloseEffect.SetActive(true);

            BoxCol.enabled = false;
            // Marked Closed before the callback runs, so the game's checks already see this door
            // as shut.
            _state = DoorState.Closed;
            _clickCallBack?.Invoke(doorNum);

            Door_Left.DOKill();
            Door_Right.DOKill();

            Door_Left.DORotate(new Vector3(-3.548f, 180, 0), 0.3f).SetEase(Ease.InOutBack).SetLink(gameObject);
            Door_Right.DORotate(new Vector3(-3.548f, 180, 0), 0.3f).SetEase(Ease.InOutBack).SetLink(gameObject);
            for (int i = 0; i < characterRenderers.Length; i++)
            {
                characterRenderers[i].material.SetColor("_Color", Color.red);
            }

        }

        /// <summary>
        /// Fires the open callback only if the state is still Open.
        /// </summary>
        private void CheckDoorState()
        {
            if (IsOpen())
            {
                _openCallBack?.Invoke(doorNum);
            }

        }

        private bool CheckDoorState(DoorState state)
        {
            return _state.Equals(state);
        }
    }
}
