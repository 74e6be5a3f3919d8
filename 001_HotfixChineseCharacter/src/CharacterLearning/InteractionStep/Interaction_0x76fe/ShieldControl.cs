/*
 * Drives a draggable shield in a 3D scene. MoveTotPos slides the shield to a drag point and sets
 * up a DragEvent3DWidget; OnDrag then lets the shield move only along x, at that point's height
 * and depth. InitShield stores the owner's press, release and trigger callbacks, and each collider
 * entering the shield's trigger is passed to the stop callback. The owner answers with SetColor
 * and ShowCharacter, which swap in the matching coloured shield and play that character effect. On
 * TV devices, the hardware move buttons call the same OnDown, OnDrag and OnUp handlers that touch
 * dragging uses.
 */
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using ILRuntime.Redstone;
using PureMVC.Patterns.Proxy;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x76fe
{
    public class ShieldControl : BaseWidgetWithSObject
    {
        public GameObject[] colorfulShields;
        public Texture[] texes;

        public DragEvent3D _event;

        public bool isDrag;

        public UpdateShadowWidget shadow;

        public GameObject[] characterEffectObjs;

        public GameObject[] changeColorEffectObjs;

        /// <summary>
        /// Armed together with checkePositonX by SetCheckPositoin, and cleared by OnDrag once the
        /// target x is reached.
        /// </summary>
        public bool isCheckOnPotion;

        public float checkePositonX;

        private Vector3 _oriScale;

        private Vector3 _oriPos;

        /// <summary>
        /// Holds the y and z that OnDrag pins the shield to. MoveTotPos sets it.
        /// </summary>
        private Vector3 _dragPos;

        private Action<Transform> _onStopWaterBall;

        private Action _onDown;

        private Action _onUp;
        private Action _onPosition;

        private float _checkX;

        private bool _isTv;
        private Vector2 _screenPos;

        private PlayerInputProxy _playerInputProxy;

        private PlayerInputWidget _playerInputWidget;

        protected override void Initialize()
        {
            base.Initialize();

            // Shield is assigned in InitFinder. This records the starting position that MoveToOri
            // returns to.
            _oriPos = Shield.position;

            // The coloured shields use indices 0 to 2 in the same order as changeColorEffectObjs
            // and the ColorType list in LoadCharacterEffects, so one water-ball type can index all
            // three.
            colorfulShields = new GameObject[3];
            colorfulShields[0] = BaseView.FindObject("汉字新字教学@紫盾_NOani_0", transform);
            colorfulShields[1] = BaseView.FindObject("汉字新字教学@绿盾_NOani_0", transform);
            colorfulShields[2] = BaseView.FindObject("汉字新字教学@黄盾_NOani_0", transform);

            shadow = AddWidget<UpdateShadowWidget>(BaseView.FindObject("影子", transform).transform);
            // The shadow starts at zero scale. PlayIdle is where this class gives it a visible
            // size.
            shadow.transform.localScale = Vector3.zero;

            CharacterEffectPoint = BaseView.FindObject("字特效位置点", transform).transform;

            changeColorEffectObjs = new GameObject[3];
            changeColorEffectObjs[0] = BaseView.FindObject("水球破裂-紫色", transform);
            changeColorEffectObjs[1] = BaseView.FindObject("水球破裂-绿色", transform);
            changeColorEffectObjs[2] = BaseView.FindObject("水球破裂-黄色", transform);

            // Every trigger entry on the shield object goes through OnTriggerEnter to the callback
            // given to InitShield.
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);

            _isTv = ChineseCharacterUtility.IsTV();
        }
        /// <summary>
        /// Instantiates one character effect for each child of the 字特效们 group under the parent.
        /// Entry i gets face colour types[i] and a white outline, and each stays inactive until
        /// ShowCharacter restarts it.
        /// </summary>
        public void LoadCharacterEffects(string character)
        {
            var eventGroupTrans = BaseView.FindObject("BlockWaterBall/字特效们", transform.parent).transform;
            characterEffectObjs = new GameObject[3];
            var types = new ColorType[] { ColorType.淡紫色, ColorType.绿色, ColorType.黄色 };
            var colors = new Color[] { Color.red, Color.green, Color.yellow };
            for (var i = 0; i < eventGroupTrans.childCount; i++)
            {
                var obj = GameObject.Instantiate(AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result, transform);
                var widget = AddWidget<CharacterEffectWidget>(obj.transform);
                widget.GetCharacterEffect(character, CharacterEffectType.少位移字);
                widget.SetFaceColor(types[i]);
                widget.SetOutLineColor(Color.white);
                obj.SetActive(false);
                characterEffectObjs[i] = obj;
            }
        }
        /// <summary>
        /// When MoveTotPos has already run, as in StopWaterBallControl.GetReady, _event exists and
        /// the camera argument is not used. In that case this method only stores callbacks and
        /// turns input off.
        /// </summary>
        public void InitShield(Camera cam, Transform outParent, Action<Transform> onStopWaterBall,Action onDown,Action onUp)
        {
            _onStopWaterBall = onStopWaterBall;

            _oriScale = Shield.localScale;

            if (_isTv)
            {
                AddTVInput();
            }

            if (_event == null)
            {
                _event = this.AddWidget<DragEvent3DWidget>(Shield.transform).SetDrag(cam,OnDown,OnDrag,OnUp);
            }

            // Dragging stays off until the owner calls SetInteractable(true).
            SetInteractable(false);

            _onDown = onDown;
            _onUp = onUp;
        }

        /// <summary>
        /// Arms a one-shot check. The next drag that puts the shield's x between x-0.1 and x+0.65
        /// invokes cb once and then disarms the check.
        /// </summary>
        public void SetCheckPositoin(float x,Action cb)
        {
            isCheckOnPotion = true;
            checkePositonX = x;
            _onPosition = cb;
        }
        private Camera GetMainCamera()
        {
            return AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
        }
        /// <summary>
        /// Tweens the shield to p in 0.3 seconds, and SetLink ties the tween to this GameObject.
        /// The drag plane, with its normal along -forward, passes through p, and _dragPos keeps y
        /// and z at p while dragging.
        /// </summary>
        public void MoveTotPos(Vector3 p, Transform outParent)
        {
            Shield.DOMove(p, .3f).SetLink(gameObject);

            _dragPos = p;

            shadow.SetFollowTarget(BaseView.FindObject("汉字新字教学@盾_NOani_0/盾_1/盾_2/盾_3", transform).transform);
            shadow.StartFollow();

            if (_isTv)
            {
                AddTVInput();
            }

            if (null == _event)
            {
                _event = this.AddWidget<DragEvent3DWidget>(Shield.transform).SetDrag(GetMainCamera(),OnDown, OnDrag, OnUp);
            }
            _event.SetPlane(new Plane(-Vector3.forward, p));
        }

        public void MoveToOri()
        {
            Shield.DOMove(_oriPos, .4f).SetLink(gameObject);
            shadow.StopFollow();
        }

        /// <summary>
        /// _event must exist, so this works only after InitShield or MoveTotPos. On TV it also
        /// switches the hardware button listener.
        /// </summary>
        public void SetInteractable(bool isAble)
        {
            if (_isTv)
            {
                TVButtonListenSwitch(isAble);
            }

            _event.enabled = isAble;
        }
        private void OnDown(DragEvent3D ed)
        {
            isDrag = true;
            Shield.localScale = Vector3.one * 1.05f;
            _onDown?.Invoke();
        }
        private void OnDrag(DragEvent3D ed)
        {
            // Example: a drag to x = 4.1 becomes 3.3, and y and z are reset to _dragPos, so only
            // horizontal motion survives. With checkePositonX = 1.32407, the callback fires for
            // any x from 1.22407 to 1.97407.
            _checkX = Shield.position.x;
            if (_checkX < -3.3f)
            {
                _checkX = -3.3f;
            }
            else if (_checkX > 3.3f)
            {
                _checkX = 3.3f;
            }

            Shield.position = new Vector3(_checkX, _dragPos.y, _dragPos.z);

            if (isCheckOnPotion && 
                Shield.position.x >= checkePositonX- .1f &&
                Shield.position.x <= checkePositonX + .65f)
            {
                _onPosition.Invoke();
                isCheckOnPotion = false;
            }
        }
        private void OnUp(DragEvent3D ed)
        {
            Shield.localScale = Vector3.one;
            isDrag = false;
            _onUp?.Invoke();
        }

        /// <summary>
        /// The first call (_currentIndex -1) hides the plain shield model, and later calls hide the
        /// previous coloured shield. The burst effect is deactivated, recentred and reactivated so
        /// that it replays even if it was still active.
        /// </summary>
        public void SetColor(int index)
        {
            if(_currentIndex < 0)
            {
                Anim.gameObject.SetActive(false);
            }
            else
            {
                colorfulShields[_currentIndex].SetActive(false);
            }

            _currentIndex = index;
            colorfulShields[_currentIndex].SetActive(true);

            changeColorEffectObjs[index].SetActive(false);
            changeColorEffectObjs[index].transform.localPosition = Vector3.zero;
            changeColorEffectObjs[index].SetActive(true);
            changeColorEffectObjs[index].GetComponent<EffectHolder>().Play();
        }
        public void ShowCharacter(int index)
        {
            // Deactivating and then reactivating the effect restarts it at CharacterEffectPoint
            // each time the same index is shown.
            characterEffectObjs[index].SetActive(false);
            characterEffectObjs[index].transform.position = CharacterEffectPoint.position;
            characterEffectObjs[index].SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
        }
        private void OnTriggerEnter(object obj)
        {
            var collider = obj as Collider;
            if (collider != null)
            {
                if(_onStopWaterBall != null)
                {
                    _onStopWaterBall(collider.transform);
                }
            }
        }
        public void Show()
        {
            // From() makes the tween start at scale zero and grow back to the current scale over
            // 0.5 seconds, with an OutBack overshoot.
            transform.DOScale(0, 0.5f).From().SetEase(Ease.OutBack).SetLink(gameObject);
            Renderer.enabled = true;
            gameObject.SetActive(true);
        }
        public void Hide()
        {
            Anim.gameObject.SetActive(false);
            shadow.gameObject.SetActive(false);
        }

        public void SetAnim()
        {
            // Until SetColor has run, Anim keeps the plain shield's Animator. After that it points
            // at the current coloured shield, so PlayTalk and PlayIdle drive that one.
            if(_currentIndex >= 0)
            {
                Anim = colorfulShields[_currentIndex].GetComponent<Animator>();
            }
        }
        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
            shadow.transform.localScale = new Vector3(1.167f, 1.786f, 1f);
        }

        private void AddTVInput()
        {
            // The input window is opened and the callbacks registered only once, even though both
            // InitShield and MoveTotPos call this method.
            if (_playerInputWidget == null)
            {
                AppCore.UI.Show(UIs.WndPlayerInput);
                _playerInputProxy = AppCore.Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
                _playerInputWidget = _playerInputProxy.PlayerInputWidget;
                _playerInputWidget.SetMoveButtonCallBack(OnDownTv, OnUpTv);
            }
        }

        private void OnDownTv()
        {
            OnDown(null);
            // The direction is read once per press. Each hold tick moves along its x by deltaTime
            // times 3.5; for example, 0.1 seconds at full right moves 0.35 units. OnDrag then
            // clamps and pins the position.
            var direction = _playerInputProxy.GetMoveDirection2D(1);
            _playerInputWidget.SetHoldMoveButtonCallBack(() =>
            {
                OnUpdateTv(Time.deltaTime, direction);
            });
        }

        private int _currentIndex = -1;
        private float _tvSpeed = 3.5f;

        private void OnUpdateTv(float t, Vector2 offset)
        {
            transform.Translate(Vector3.right * offset.x * t * _tvSpeed);
            OnDrag(null);
        }

        private void OnUpTv()
        {
            OnUp(null);
        }

        private void TVButtonListenSwitch(bool enable)
        {
            AppCore.Facade.SendNotification("appcmd_player_input_button_listen_switch", enable);
        }

        #region  添加节点

        public Transform Shield { get; private set; }

        public Animator Anim { get; private set; }

        public SkinnedMeshRenderer Renderer { get; private set; }

        public GameObject DisapearEffect { get; private set; }

        public Transform CharacterEffectPoint { get; private set; }

        protected ShieldControl(UnityEngine.Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            // Shield is the widget's own transform, so moving Shield and calling
            // transform.Translate move the same object.
            Shield = transform;
            Anim = BaseView.FindObject("汉字新字教学@盾_NOani_0", transform).GetComponent<Animator>();
            Renderer = BaseView.FindObject("汉字新字教学@盾_NOani_0/盾", transform).GetComponent<SkinnedMeshRenderer>();
            CharacterEffectPoint = BaseView.FindObject("字特效位置点", transform).transform;
        }
        
        public void FindOutside(Transform outParent) 
        {
            DisapearEffect = BaseView.FindObject("牛消失特效 (2)", outParent);
        }


        #endregion

    }
}
