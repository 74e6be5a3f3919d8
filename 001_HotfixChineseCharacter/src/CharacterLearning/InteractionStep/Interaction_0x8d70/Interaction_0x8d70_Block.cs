/*
 * Runs one character-learning interaction step built around a small game. InitWidget builds the
 * widget tree and a ZouGameControl holding a girl controller, two NPC objects and three shoe
 * objects. StartInteraction enables the prop camera and runs StartTalk, which sets up the game,
 * plays an intro voice and starts play. The game's finishAction starts EndTalk, which returns the
 * camera, hides the NPCs, plays a closing voice and the finish effect, then calls Finish. The file
 * also holds a mask window view and mediator, the widget's child lookups, and a gesture base class
 * that turns mouse or first-touch input into per-frame down, drag and up calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8db3;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8d70
{
    public class Interaction_0x8d70_Block : InteractionBaseBlock
    {
        public const string NAME = "Interaction_0x8d70_Block";
        /// <summary>
        /// Created in InitWidget; StartTalk and EndTalk both go through it, so InitWidget must have
        /// run before StartInteraction.
        /// </summary>
        public ZouGameControl zouGameControl;
        public Interaction_0x8d70_Block(string mediatorName) : base(mediatorName)
        {
        }

        public Interaction_0x8d70_Block(string mediatorName, BaseView view) : base(mediatorName, view)
        {
        }

        /// <summary>
        /// Only fills the base-class path fields for the step's prefab and book page texture.
        /// </summary>
        protected override void SetInteractionInfo()
        {
            _interactionPrefabPath = "z_0x8d70.seg/prefab/interaction_0x8d70.prefab";
            _bookPageTexturePath = "z_0x8d70.seg/texture/bookpage.png";
        }

        /// <summary>
        /// Order matters here: ZouGirlControlObj is found by ZouGameControl's own finder, so the
        /// girl widget can only be added after ZouGameControl exists. The back reference is set
        /// before FindOutside and Init run. Both object arrays must be assigned before InitGame,
        /// because InitParamer reads their lengths.
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();

            _interactionWidget = AddWidget<Interaction_0x8d70_Widget>(_interactionTrans);
            
            // Cast to the concrete widget to reach its named child objects.
            var widget = _interactionWidget as Interaction_0x8d70_Widget;
            zouGameControl = AddWidget<ZouGameControl>(widget.Zou_interaction.transform);
            zouGameControl.zouGirlControl = AddWidget<ZouGirlControl>(zouGameControl.ZouGirlControlObj.transform);
            zouGameControl.zouGirlControl.zouGameControl = zouGameControl;
            zouGameControl.zouGirlControl.FindOutside(_interactionWidget.transform);
            zouGameControl.zouNpcItemObjs = new[] { widget.Fan_qie_guai1, widget.Fan_qie_guai2 };
            zouGameControl.zouGirlControl.Init();
            zouGameControl.shoesItemObjs = new[] { widget.Hong_xie_zi, widget.Lu_xie_zi, widget.Huang_xie_zi };
        }

        protected override void InitPageItem()
        {
            base.InitPageItem();
            // Hands the step's page-item display table and the widget's page items to the
            // page-configuration command in one notification.
            SendNotification("interactionstepcmds_page_items_configuration_complete", new PageItemInfo_0x8d70().pageItemInfoDic, _interactionWidget.PageItems);
        }

        protected override void GetAudioReady()
        {
            // Assigned before the base call, so it is already in place when base.GetAudioReady
            // runs.
            _audioType = typeof(R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x8d70.z_0x8d70_seg.audio);
            base.GetAudioReady();
        }

        protected override void InitInteraction()
        {
            base.InitInteraction();
            // Set after the base call so it replaces any value the base assigned.
            _isNeedInteractionCharacter = false;
        }

        protected override void StartInteraction()
        {
            base.StartInteraction();
            SendNotification("scenecameracmds_enable_prop_camera");
            // StartTalk runs as a coroutine tied to RefSObject.
            ChineseCharacterUtility.StartCor(RefSObject, StartTalk());
        }

        /// <summary>
        /// Timeline: InitGame builds the items, moves the camera and starts the girl 0.5 s later;
        /// after 0.3 s the girl speaks for the intro clip's length, returns to idle, and after
        /// another 0.3 s the game starts.
        /// </summary>
        private IEnumerator StartTalk()
        {
            zouGameControl.InitGame();
            yield return Coro.Wait(0.3f);
            zouGameControl.zouGirlControl.SetBoolAnim("Speak");
            // The wait lasts the clip's Length, so the speaking animation ends with the voice.
            yield return Coro.Wait(Audio.Voice.Play("z_0x8d70.seg/audio/voice/vxzzou001.ogg").Length);
            zouGameControl.zouGirlControl.SetBoolAnim("Idle");
            yield return Coro.Wait(0.3f);
            // Assigned before StartGame, so a finish raised once play begins already leads to
            // EndTalk.
            zouGameControl.finishAction = () =>
            {
                ChineseCharacterUtility.StartCor(RefSObject, EndTalk());
            };
            zouGameControl.StartGame();
        }

        /// <summary>
        /// Fixed waits add up to 0.5 + 0.5 + 0.5 + 1 = 2.5 s, plus the closing clip's length,
        /// before Finish is called.
        /// </summary>
        private IEnumerator EndTalk()
        {
            yield return Coro.Wait(0.5f);
            AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
            zouGameControl.zouGirlControl.GirlShow();
            zouGameControl.HideAllNPC();
            yield return Coro.Wait(0.5f);
            zouGameControl.zouGirlControl.PlayHappyFinalEf();
            yield return Coro.Wait(Audio.Voice.Play("z_0x8d70.seg/audio/voice/vxzzou002.ogg").Length);
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            zouGameControl.zouGirlControl.SetBoolAnim("Idle");
            yield return Coro.Wait(0.5f);
            zouGameControl.zouGirlControl.HideGameOverShow();
            yield return Coro.Wait(1);
            Finish();
        }


        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
        }

        protected override void CommonFinish()
        {
            base.CommonFinish();
        }
    }

    public partial class UI_Wnd_0x8d70MaskMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_0x8d70MaskMediator";
        private readonly UI_Wnd_0x8d70MaskView _view;

        /// <summary>
        /// Cast with as, so _view is null if the component is some other type.
        /// </summary>
        public UI_Wnd_0x8d70MaskMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_0x8d70MaskView;
        }
    }

    public partial class UI_Wnd_0x8d70MaskView : WindowView
    {
        public const string AB = "z_0x8d70.seg/prefab/ui_wnd_0x8d70mask.prefab";
        public GameObject Bg { get; private set; }
        public UnityEngine.UI.Image Bg_Image { get; private set; }


        protected override void InitMediator()
        {
            // The view builds its own mediator and registers it through InitViewMediator.
            UI_Wnd_0x8d70MaskMediator mediator = new UI_Wnd_0x8d70MaskMediator(this);
            this.InitViewMediator(mediator);
        }
        
        protected override void InitFinder()
        {
            Bg = FindObject("_Bg", transform);
            Bg_Image = Bg.GetComponent<UnityEngine.UI.Image>();
        }
    }

    public partial class UI_Wnd_0x8d70MaskMediator
    {
        public override List<string> ListenNotices()
        {
            // Returns null rather than a list, so the mediator names no notices, and HandleNotices
            // has nothing to act on.
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }
    }

    public partial class UI_Wnd_0x8d70MaskMediator
    {
        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
            
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
    }

    public partial class Interaction_0x8d70_Widget : InteractionBaseWidget
    {
        public const string AB = null;
        public GameObject Zou_interaction { get; private set; }
        public GameObject OriPosParent { get; private set; }
        public GameObject Game { get; private set; }
        public GameObject Nu_tong { get; private set; }
        public GameObject Fan_qie_guai1 { get; private set; }
        public GameObject Fan_qie_guai2 { get; private set; }
        public GameObject Hong_xie_zi { get; private set; }
        public GameObject Lu_xie_zi { get; private set; }
        public GameObject Huang_xie_zi { get; private set; }

        protected Interaction_0x8d70_Widget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// All paths are relative to the interaction root. "Zou_interaction/Game/女童" is the same
        /// object that ZouGameControl finds as "Game/女童" from Zou_interaction, so Nu_tong and
        /// ZouGirlControlObj refer to one GameObject.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Zou_interaction = FindObject("Zou_interaction", transform);
            OriPosParent = FindObject("Zou_interaction/OriPosParent", transform);
            Game = FindObject("Zou_interaction/Game", transform);
            Nu_tong = FindObject("Zou_interaction/Game/女童", transform);
            Fan_qie_guai1 = FindObject("Zou_interaction/Game/番茄怪1", transform);
            Fan_qie_guai2 = FindObject("Zou_interaction/Game/番茄怪2", transform);
            Hong_xie_zi = FindObject("Zou_interaction/Game/红鞋子", transform);
            Lu_xie_zi = FindObject("Zou_interaction/Game/绿鞋子", transform);
            Huang_xie_zi = FindObject("Zou_interaction/Game/黄鞋子", transform);
        }
    }

    /// <summary>
    /// Base widget that subscribes to its GameObject's enable, disable and update events.
    /// Subclasses override OnDown, OnDrag, OnUp and OnUpdate instead of reading input themselves.
    /// </summary>
    public class MonoUpdateGesture : BaseWidgetWithSObject
    {
        /// <summary>
        /// True from a press that began outside UI until release or disable.
        /// </summary>
        protected bool _isDown = false;

        protected MonoUpdateGesture(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            gameObject.HandleOnEnableEvent(OnEnable);
            gameObject.HandleOnDisableEvent(OnDisable);
            gameObject.HandleUpdateEvent(Update);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Unsubscribes only while the GameObject still exists; if it is already gone there is
            // nothing to detach from.
            if (null != gameObject)
            {
                GameObjectExtensions.UnHandleOnEnableEvent(gameObject, OnEnable);
                GameObjectExtensions.UnHandleOnDisableEvent(gameObject, OnDisable);
                gameObject.UnHandleUpdateEvent(Update);
            }
        }

        private void OnEnable()
        {
            VirOnEnable();
        }

        private void OnDisable()
        {
            // A press cut short by disabling is dropped without an OnUp call, so re-enabling does
            // not resume a held press.
            _isDown = false;
            VirOnDisable();
        }

        private void OnStartRest()
        {
            if (_isDown)
            {
                OnUp();
            }
        }

        private void Update()
        {
            OnUpdateMethod();
        }

        /// <summary>
        /// Only the first matching branch runs each frame. A held mouse button calls OnDrag every
        /// frame even without movement, while a stationary touch calls nothing. Release calls OnUp
        /// even when the press began over UI and OnDown was skipped, and OnDrag runs for such
        /// presses too. OnUpdate runs every frame that gestures are allowed.
        /// </summary>
        protected virtual void OnUpdateMethod()
        {
            if (IsCanGestureUpdate())
            {
                if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    if (!ChineseCharacterUtility.IsPointerOverUIObject())
                    {
                        _isDown = true;
                        OnDown();
                    }
                }
                else if (Input.GetMouseButton(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved))
                {
                    OnDrag();
                }
                else if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
                {
                    OnUp();
                    _isDown = false;
                }

                OnUpdate();
            }
        }

        /// <summary>
        /// When an override returns false, the whole frame is skipped, OnUpdate included.
        /// </summary>
        protected virtual bool IsCanGestureUpdate() => true;

        protected virtual void OnUpdate()
        {
        }

        protected virtual void VirOnEnable()
        {
        }

        protected virtual void VirOnDisable()
        {
        }

        protected virtual void OnDown()
        {

        }

        protected virtual void OnDrag()
        {

        }

        protected virtual void OnUp()
        {

        }
    }

    public partial class ZouGameControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Assigned by the block in StartTalk, where it starts EndTalk.
        /// </summary>
        public Action finishAction;
        public GameObject[] shoesItemObjs;
        /// <summary>
        /// Index order follows shoesItemObjs, and the index also gives each shoe's WalkShoesType.
        /// </summary>
        private ZouShoesItem[] _zouShoesItems;
        public GameObject[] zouNpcItemObjs;
        public ZouGirlControl zouGirlControl;
        private ZouNpcItem[] _zouNpcItems;
        public Transform CameraPosTF { get; private set; }

        public GameObject ZouGirlControlObj { get; private set; }

        protected ZouGameControl(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Target transform for the camera move in InitGame.
            CameraPosTF = FindObject("CameraPos", transform).transform;
            ZouGirlControlObj = FindObject("Game/女童", transform);
        }
        
        /// <summary>
        /// Builds the shoe and NPC widgets from the object arrays and registers each one in the
        /// girl controller's dictionaries by GameObject name. Dictionary.Add throws
        /// ArgumentException on a repeated key, so the objects within each array need unique names.
        /// The method needs at least two NPC objects, or the final line throws
        /// IndexOutOfRangeException.
        /// </summary>
        private void InitParamer()
        {
            _zouShoesItems = new ZouShoesItem[shoesItemObjs.Length];
            zouGirlControl._shoseDic = new Dictionary<string, ZouShoesItem>();
            for (int i = 0; i < shoesItemObjs.Length; i++)
            {
                _zouShoesItems[i] = AddWidget<ZouShoesItem>(shoesItemObjs[i].transform);
                // Casts the array index to the enum: with the block's order, the first shoe object
                // gets (WalkShoesType)0, the second 1, the third 2.
                _zouShoesItems[i].walkShoesType = (WalkShoesType)i;
                zouGirlControl._shoseDic.Add(_zouShoesItems[i].gameObject.name, _zouShoesItems[i]);
            }

            // A separate copy, so RemoveFindShoes shrinks this list while _zouShoesItems keeps all
            // shoes.
            noFindShoesList = new List<ZouShoesItem>(_zouShoesItems);

            _zouNpcItems = new ZouNpcItem[zouNpcItemObjs.Length];
            zouGirlControl._npcDic = new Dictionary<string, ZouNpcItem>();
            for (int i = 0; i < zouNpcItemObjs.Length; i++)
            {
                _zouNpcItems[i] = AddWidget<ZouNpcItem>(zouNpcItemObjs[i].transform);
                zouGirlControl._npcDic.Add(_zouNpcItems[i].gameObject.name, _zouNpcItems[i]);
            }

            // The second NPC object is the only one marked as not patrolling.
            _zouNpcItems[1].isPatrolMove = false;
        }

        public List<ZouShoesItem> noFindShoesList;

        /// <summary>
        /// The girl's InitPlay is delayed by 0.5 s, the same value passed as the camera move
        /// duration.
        /// </summary>
        public void InitGame()
        {
            InitParamer();
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPosTF, 0.5f);
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                zouGirlControl.InitPlay();
            }, 0.5f);
        }

        /// <summary>
        /// Requires InitGame first, because the item arrays are only created in InitParamer.
        /// Dragging for the girl starts 0.3 s after the items are shown.
        /// </summary>
        public void StartGame()
        {
            for (int i = 0; i < _zouShoesItems.Length; i++)
            {
                _zouShoesItems[i].ShowShoes();
            }

            for (int i = 0; i < _zouNpcItems.Length; i++)
            {
                _zouNpcItems[i].ShowNpc();
            }

            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                zouGirlControl.StartInitDrag();
            }, 0.3f);
        }

        /// <summary>
        /// List.Remove does nothing and returns false if the shoe is no longer in the list.
        /// </summary>
        public void RemoveFindShoes(ZouShoesItem shoesItem)
        {
            noFindShoesList.Remove(shoesItem);
        }
        

        public void HideAllNPC()
        {
            for (int i = 0; i < _zouNpcItems.Length; i++)
            {
                _zouNpcItems[i].HideNPC();
            }
        }
    }
}
