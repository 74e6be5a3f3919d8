/*
 * Runs a two-step drag game inside a loaded prefab: first the player drops four elves onto stake
 * colliders, then drops eight fruits onto the elves that ask for each fruit type. SetData wraps
 * the scene objects found by InitFinder in elf and fruit widgets, InitGame refills the working
 * lists and hides the stone table, and StartGame moves the camera and opens elf dragging. Drops
 * are judged by raycasts from the scene camera, and TV remote input uses auto-place and auto-feed
 * paths that register the remaining elves or fruits as remote buttons through Facade
 * notifications. Shared lists of unplaced elves, free stakes and uneaten fruits feed both the
 * decision methods and the repeating voice and gesture tips. FinishAction runs once every elf
 * reports its eating show over.
 */
using System;
using System.Collections.Generic;
using static Hotfix.AppCore;
using App.Main;
using Babybus.Evo.Caching;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using ILRuntime.Redstone;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4f60
{
    public class NiGameManagerWidget : BaseWidgetWithSObject
    {
        public const string AB = "z_0x4f60.seg/prefab/nigamemanager.prefab";
        public GameObject CameraPosTF { get; private set; }
        public GameObject StonePlateTF { get; private set; }
        public GameObject BananaItem1 { get; private set; }
        public GameObject BananaItem { get; private set; }
        public GameObject BlueberriesItem { get; private set; }
        public GameObject StrawberryItem { get; private set; }
        public GameObject StrawberryItem1 { get; private set; }
        public GameObject OrangeItem { get; private set; }
        public GameObject BlueberryItem1 { get; private set; }
        public GameObject OrangeItem1 { get; private set; }
        public GameObject Pok_mon_pos1 { get; private set; }
        public GameObject Smurf_Elf { get; private set; }
        public GameObject Pok_mon_pos2 { get; private set; }
        public GameObject Yelloween_Elf { get; private set; }
        public GameObject Pok_mon_pos3 { get; private set; }
        public GameObject Green_Elf { get; private set; }
        public GameObject Pok_mon_pos4 { get; private set; }
        public GameObject Pink_Elf { get; private set; }
        /// <summary>
        /// Counts elves whose move onto a stake has finished; when it equals the elf count, step
        /// one ends and the stone table appears.
        /// </summary>
        private int _putOverNum;
        /// <summary>
        /// Gates IsElfCanDrag; set once the elves drop in StartGame and cleared when the last elf
        /// lands.
        /// </summary>
        private bool _isCanDragElf;
        /// <summary>
        /// Gates IsFruitCanDrag; set 0.3s after the stone table finishes scaling in.
        /// </summary>
        private bool _isCanDragFruit;
        private Camera _mainCamera;
        /// <summary>
        /// Elf widgets in the fixed order built by SetData, with indexes 1 to 4; InitGame pairs
        /// them by position with _elfOriPosTfs.
        /// </summary>
        private NiYouElfItem[] _niYouElfItems;
        private Transform[] _elfOriPosTfs;
        private NiYouFruitItem[] _niYouFruitItems;

        /// <summary>
        /// Elves not yet placed on a stake; drives the TV buttons, the drag tips and the Idle
        /// reset, and shrinks as each elf is placed.
        /// </summary>
        private List<NiYouElfItem> _niElfItemList = new List<NiYouElfItem>();
        /// <summary>
        /// Stakes still free; AutoPutToWood takes from the front, and the first gesture tip aims at
        /// the nearest of them.
        /// </summary>
        private List<Collider> _woodenStakeList = new List<Collider>(); //石桩
        /// <summary>
        /// Fruits not yet eaten; the TV buttons, the random hints and the want-list assignment all
        /// read from it.
        /// </summary>
        private List<NiYouFruitItem> _fruitItemsList = new List<NiYouFruitItem>(); //果实列表

        /// <summary>
        /// Gap in seconds between the two waves of ShowAllFly.
        /// </summary>
        private float _delayFlyTime = 0.1f;
        /// <summary>
        /// Delay in seconds passed to PlayDisWantVoice after a wrong fruit is offered.
        /// </summary>
        private float _delayShakeWtTime = 1.5f;

        public Collider[] WoodenStake { get; set; }
        public NiWoodenItem[] WoodenItems { get; set; }
        public NiYouFruitItem CurDragFruitItem { get; set; }
        public System.Action FinishAction { get; set; }
        public NiYouElfItem CurDragElfItem { get; set; }

        private bool _isPutOver;
        /// <summary>
        /// True until the first elf is placed by drag or auto-place; while it is true, the idle tip
        /// and the TV default both point at the third unplaced elf.
        /// </summary>
        public bool isfirstTip = true;
        private bool _isTV;
        /// <summary>
        /// Shared by both steps: set when elf or fruit buttons are bound and cleared by either
        /// unbind method, so an unbind with nothing bound does nothing.
        /// </summary>
        private bool _isBindTVButton;

        /// <summary>
        /// Handles of pending tips, kept so the matching cancel method can stop them before a new
        /// schedule replaces them.
        /// </summary>
        private ITimeHandler _noOperateTip;
        private List<ITimeHandler> _playTipSound;
        private List<ITimeHandler> _playputTupSound;

        protected NiGameManagerWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Each lookup follows a fixed child path under this widget's transform, so renaming or
        /// moving a node in the prefab breaks the matching property. Every elf sits under its own
        /// anchor object, and those anchors later serve as the elves' start positions.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPosTF = BaseView.FindObject("CameraPos", transform);
            StonePlateTF = BaseView.FindObject("石桌", transform);
            BananaItem1 = BaseView.FindObject("石桌/物品摆放/香蕉 (1)/香蕉 (1)", transform);
            BananaItem = BaseView.FindObject("石桌/物品摆放/香蕉/香蕉", transform);
            BlueberriesItem = BaseView.FindObject("石桌/物品摆放/蓝莓/蓝莓", transform);
            StrawberryItem = BaseView.FindObject("石桌/物品摆放/草莓/草莓", transform);
            StrawberryItem1 = BaseView.FindObject("石桌/物品摆放/草莓 (1)/草莓 (1)", transform);
            OrangeItem = BaseView.FindObject("石桌/物品摆放/橙/橙", transform);
            BlueberryItem1 = BaseView.FindObject("石桌/物品摆放/蓝莓 (1)/蓝莓 (1)", transform);
            OrangeItem1 = BaseView.FindObject("石桌/物品摆放/橙 (1)/橙 (1)", transform);
            Pok_mon_pos1 = BaseView.FindObject("精灵们/精灵pos", transform);
            Smurf_Elf = BaseView.FindObject("精灵们/精灵pos/蓝精灵", transform);
            Pok_mon_pos2 = BaseView.FindObject("精灵们/精灵pos1", transform);
            Yelloween_Elf = BaseView.FindObject("精灵们/精灵pos1/黄精灵", transform);
            Pok_mon_pos3 = BaseView.FindObject("精灵们/精灵pos2", transform);
            Green_Elf = BaseView.FindObject("精灵们/精灵pos2/绿精灵", transform);
            Pok_mon_pos4 = BaseView.FindObject("精灵们/精灵pos3", transform);
            Pink_Elf = BaseView.FindObject("精灵们/精灵pos3/粉精灵", transform);
        }

        /// <summary>
        /// Must run once before InitGame, which reads the arrays built here. Fruits are listed two
        /// per type in the order Blueberries, Orange, Banana, Strawberry, and SetAllThinkBox relies
        /// on that order to give each elf a matching pair.
        /// </summary>
        public void SetData(Collider[] woodenStake, NiWoodenItem[] woodenItems)
        {
            WoodenStake = woodenStake;
            WoodenItems = woodenItems;
            _niYouElfItems = new NiYouElfItem[]
            {
                AddWidget<NiYouElfItem>(Smurf_Elf.transform)
                    .SetNiGameManger(this)
                    .SetIndex(1),
                AddWidget<NiYouElfItem>(Yelloween_Elf.transform)
                    .SetNiGameManger(this)
                    .SetIndex(2),
                AddWidget<NiYouElfItem>(Green_Elf.transform)
                    .SetNiGameManger(this)
                    .SetIndex(3),
                AddWidget<NiYouElfItem>(Pink_Elf.transform)
                    .SetNiGameManger(this)
                    .SetIndex(4),
            };
            _elfOriPosTfs = new Transform[]
            {
                Pok_mon_pos1.transform,
                Pok_mon_pos2.transform,
                Pok_mon_pos3.transform,
                Pok_mon_pos4.transform
            };
            _niYouFruitItems = new NiYouFruitItem[]
            {
                AddWidget<NiYouFruitItem>(BlueberriesItem.transform)
                    .SetNiGameManger(this, NiFruitType.Blueberries),
                AddWidget<NiYouFruitItem>(BlueberryItem1.transform)
                    .SetNiGameManger(this, NiFruitType.Blueberries),
                AddWidget<NiYouFruitItem>(OrangeItem.transform).SetNiGameManger(this, NiFruitType.Orange),
                AddWidget<NiYouFruitItem>(OrangeItem1.transform)
                    .SetNiGameManger(this, NiFruitType.Orange),
                AddWidget<NiYouFruitItem>(BananaItem.transform).SetNiGameManger(this, NiFruitType.Banana),
                AddWidget<NiYouFruitItem>(BananaItem1.transform)
                    .SetNiGameManger(this, NiFruitType.Banana),
                AddWidget<NiYouFruitItem>(StrawberryItem.transform)
                    .SetNiGameManger(this, NiFruitType.Strawberry),
                AddWidget<NiYouFruitItem>(StrawberryItem1.transform)
                    .SetNiGameManger(this, NiFruitType.Strawberry),
            };
        }

        /// <summary>
        /// Resets the game for a word and must follow SetData. Each elf gets its anchor, the fall
        /// time and the word; the free-stake and uneaten-fruit lists are refilled; the stone table
        /// is scaled to zero so StonePlateAppear can grow it; and each wooden item's thinking box
        /// is reset. TV mode is read here, so both bind methods follow the platform detected at
        /// this point.
        /// </summary>
        public void InitGame(string word, float fallTime = 0.5f)
        {
            _isTV = ChineseCharacterUtility.IsTV();

            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            // With four elves and four anchors this check passes. On a mismatch the method returns
            // before any list is refilled and before the table is hidden.
            if (_niYouElfItems.Length != _elfOriPosTfs.Length)
            {
                return;
            }

            _niElfItemList.Clear();
            for (int i = 0; i < _niYouElfItems.Length; i++)
            {
                _niElfItemList.Add(_niYouElfItems[i]);
                _niYouElfItems[i].InitElfItem(_mainCamera, _elfOriPosTfs[i], fallTime, word);
            }

            _woodenStakeList.Clear();
            for (int i = 0; i < WoodenStake.Length; i++)
            {
                _woodenStakeList.Add(WoodenStake[i]);
            }

            _fruitItemsList.Clear();
            for (int i = 0; i < _niYouFruitItems.Length; i++)
            {
                _niYouFruitItems[i].SetInitFruit();
                _fruitItemsList.Add(_niYouFruitItems[i]);
            }

            StonePlateTF.transform.localScale = Vector3.zero;
            for (int i = 0; i < WoodenItems.Length; i++)
            {
                WoodenItems[i].InitThinkBox();
            }
        }

        /// <summary>
        /// Requires InitGame to have set the camera. The scene camera moves to CameraPosTF over
        /// 0.5s, and the elf colliders are enabled only after that same 0.5s, so no drag can start
        /// during the move.
        /// </summary>
        public void StartGame()
        {
            //切相机
            AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPosTF.transform, 0.5f);
            //精灵落下
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                for (int i = 0; i < _niYouElfItems.Length; i++)
                {
                    _niYouElfItems[i].SetCollider(true);
                }

                _isCanDragElf = true;
                CurDragElfItem = null;
                // A start time of 0 shows the first gesture tip and plays the tip voice at once;
                // after that the voice repeats every 7s.
                InvokeDragTip(0f);

                BindTVButton();
            }, 0.5f);
        }
        #region 第一步：拿木棒

        /// <summary>
        /// True only during step one and while no elf is being dragged, so only one elf can be
        /// dragged at a time.
        /// </summary>
        public bool IsElfCanDrag()
        {
            return _isCanDragElf && CurDragElfItem == null;
        }

        /// <summary>
        /// Takes a screen position and the dragged elf. It returns true when a ray through that
        /// point hits a stake, after starting the elf's move onto it. It returns false to leave the
        /// elf with the caller.
        /// </summary>
        public bool IsRayClickWoodPos(Vector3 pos, NiYouElfItem niYouElfItem)
        {
            bool isHitPos = false;
            var hits = Physics.RaycastAll(_mainCamera.ScreenPointToRay(pos));
            foreach (var hit in hits)
            {
                // A hit counts only when the object's name equals the first stake's name, so any
                // other stake is accepted only if it shares that name.
                if(hit.collider.gameObject.name == WoodenStake[0].name)
                {
                    if (isfirstTip)
                    {
                        isfirstTip = false;
                    }
                    // Other elves cannot be dragged while this one moves to the stake, and the
                    // callback below turns their dragging back on. Elves already placed have a
                    // null dragEvent3D and are skipped.
                    foreach (NiYouElfItem elfitem in _niYouElfItems)
                    {
                        if(elfitem != niYouElfItem && elfitem.dragEvent3D != null)
                        {
                            elfitem.dragEvent3D.enabled = false;
                        }
                    }
                    
                    // The stake collider is turned off and removed from the free list so that no
                    // second elf can land on it.
                    hit.collider.enabled = false;
                    niYouElfItem.SetCollider(false);
                    isHitPos = true;
                    _niElfItemList.Remove(niYouElfItem);
                    _woodenStakeList.Remove(hit.collider);
                    niYouElfItem.dragEvent3D = null;
                    // IsEnterNextStep runs after the elf lands, not at the drop, so the count
                    // reaches four only when the last landing completes.
                    niYouElfItem.PutToWood(hit.transform,() =>
                    {
                        IsEnterNextStep();
                        foreach (NiYouElfItem elfitem in _niYouElfItems)
                        {
                            if(elfitem != niYouElfItem && elfitem.dragEvent3D != null)
                            {
                                elfitem.dragEvent3D.enabled = true;
                            }
                        }
                    });
                    break;
                }
            }

            return isHitPos;
        }

        /// <summary>
        /// 判断是否都放置完成
        /// </summary>
        private void IsEnterNextStep()
        {
            // Example: the third landing gives 3, not 4, so the drag tip restarts with its 5s
            // default. The fourth landing gives 4, which unbinds the TV buttons, stops the tips
            // and shows the table after 0.27s.
            _putOverNum++;
            if (_putOverNum == _niYouElfItems.Length)
            {
                UnbindTVButton();
                _isCanDragElf = false;
                CancelInvokeDragTip();
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    StonePlateAppear();
                }, 0.27f);
            }
            else
            {
                InvokeDragTip();
            }
        }

        /// <summary>
        /// 自动放置碑上
        /// </summary>
        /// <param name="niYouElfItem"></param>
        public void AutoPutToWood(NiYouElfItem niYouElfItem)
        {
            // Remote-control placement with no raycast: the elf goes to the first free stake in
            // list order. Buttons are unbound first and bound again after the landing, so the new
            // binding lists only the elves still unplaced. With no free stake, nothing happens.
            if (_woodenStakeList.Count > 0)
            {
                UnbindTVButton();
                Collider coll = _woodenStakeList[0];
                coll.enabled = false;
                _woodenStakeList.RemoveAt(0);
                if (isfirstTip)
                {
                    isfirstTip = false;
                }
                foreach (NiYouElfItem elfitem in _niYouElfItems)
                {
                    if(elfitem != niYouElfItem && elfitem.dragEvent3D != null)
                    {
                        elfitem.dragEvent3D.enabled = false;
                    }
                }
                
                niYouElfItem.SetCollider(false);
                _niElfItemList.Remove(niYouElfItem);
                niYouElfItem.dragEvent3D = null;
                niYouElfItem.PutToWood(coll.transform,() =>
                {
                    IsEnterNextStep();
                    foreach (NiYouElfItem elfitem in _niYouElfItems)
                    {
                        if(elfitem != niYouElfItem && elfitem.dragEvent3D != null)
                        {
                            elfitem.dragEvent3D.enabled = true;
                        }
                    }
                    BindTVButton();
                });
            }
        }

        /// <summary>
        /// Runs only on TV. It registers every unplaced elf as a remote button, with its own object
        /// as the anchor and the scene camera, and adds a new RemoteControlItemConfig component to
        /// hold them. It then sets the default selection.
        /// </summary>
        public void BindTVButton()
        {
            if (_isTV)
            {
                _isBindTVButton = true;
                var objs = new GameObject[_niElfItemList.Count];
                var config = gameObject.AddComponent<RemoteControlItemConfig>();
                var camera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
                for (int i = 0; i < _niElfItemList.Count; i++)
                {
                    objs[i] = _niElfItemList[i].gameObject;
                    var info = new RemoteControlItemConfigInfo();
                    info.item = objs[i];
                    info.anchor = _niElfItemList[i].transform.gameObject;
                    info.camera = camera;
                    config.configs.Add(info);
                }

                var manifestName = TVRemoteProxy.DefaultManifestName;
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", manifestName, objs);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config", manifestName, config);

                // An empty list skips the default.
                if (_niElfItemList.Count > 0)
                {
                    SetDefaultButton(_niElfItemList[0].gameObject);
                }
            }
        }

        /// <summary>
        /// Before the first placement, and while more than two elves are unplaced, the third elf
        /// becomes the default whatever item is passed, matching the elf NoOperateTip points at.
        /// Otherwise the passed item is used, unless it is null or a destroyed object.
        /// </summary>
        void SetDefaultButton(GameObject objItem)
        {
            if (isfirstTip && _niElfItemList.Count > 2)
            {
                var manifestName = TVRemoteProxy.DefaultManifestName;
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", manifestName, _niElfItemList[2].gameObject);
                return;
            }
            if (objItem)
            {
                var manifestName = TVRemoteProxy.DefaultManifestName;
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", manifestName, objItem);
            }
        }

        /// <summary>
        /// Removes all four elves as buttons, not just the unplaced ones, and drops the item
        /// config, then hides the cursor. Does nothing once the widget's object is gone or when
        /// nothing is bound.
        /// </summary>
        public void UnbindTVButton()
        {
            if (gameObject == null)
                return;
            if (!_isBindTVButton)
                return;
            if (_isTV)
            {
                var objs = new GameObject[_niYouElfItems.Length];
                for (int i = 0; i < _niYouElfItems.Length; i++)
                {
                    objs[i] = _niYouElfItems[i].gameObject;
                }

                var manifestName = TVRemoteProxy.DefaultManifestName;
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", manifestName, objs);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", manifestName);

                _isBindTVButton = false;
                RemoteControlManager.IsShowCursor = false;
            }
        }
        #endregion

        #region 第二步：放置精灵进入10岁

        /// <summary>
        /// Entry to step two, called 0.27s after the last landing. Every elf switches to waiting
        /// for food before the fruit types are handed out. After the table scales from zero to one
        /// in 0.2s, each elf shows its next wanted type. 0.3s later fruit dragging opens, the fruit
        /// hint starts after 0.1s and the TV buttons are bound.
        /// </summary>
        public void StonePlateAppear()
        {
            //人物等待
            for (int i = 0; i < _niYouElfItems.Length; i++)
            {
                _niYouElfItems[i].SetBoolAnim("WaitEat");
                _niYouElfItems[i].SetEatTrigger(true);
            }

            SetAllThinkBox();
            // SetLink ties the tween to this widget's object, so destroying that object kills the
            // tween and the completion callback does not run.
            StonePlateTF.transform.DOScale(Vector3.one, 0.2f).SetLink(gameObject).OnComplete(() =>
            {
                for (int i = 0; i < _niYouElfItems.Length; i++)
                {
                    _niYouElfItems[i].ShowNextType();
                }

                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    _isCanDragFruit = true;
                    for (int i = 0; i < _niYouFruitItems.Length; i++)
                    {
                        _niYouFruitItems[i].InitDrag(_mainCamera);
                    }

                    InvokeFruitTip(0.1f);

                    for (int i = 0; i < WoodenItems.Length; i++)
                    {
                        WoodenItems[i].ShowThinkBox();
                    }
                    BindEatTVButton();
                }, 0.3f);
            });
        }

        /// <summary>
        /// True only in step two and while no fruit is being dragged.
        /// </summary>
        public bool IsFruitCanDrag()
        {
            return _isCanDragFruit && CurDragFruitItem == null;
        }

        /// <summary>
        /// Checks a fruit drop at a screen position. Only hits tagged Respawn count, and each is
        /// mapped to the wooden item that is its parent. The first such hit decides the outcome: a
        /// matching type accepts the fruit and a wrong type makes that elf refuse it. Either way
        /// the loop stops.
        /// </summary>
        public bool IsRayClickElfEatPos(Vector3 pos, NiYouFruitItem fruitItem)
        {
            bool isHitEatPos = false;
            var hits = Physics.RaycastAll(_mainCamera.ScreenPointToRay(pos));
            for (int i = 0; i < hits.Length; i++)
            {
                var hit = hits[i];
                if (hit.collider.CompareTag("Respawn"))
                {
                    var woItem = WoodenItems.FindItem(wo => wo.transform == hit.transform.parent.transform);

                    if (woItem != null)
                    {
                        var elfItem = woItem.niElfItem;
                        // Clearing curWantFruitType at once stops a second fruit of the same type
                        // from being accepted before the eating animation ends. The fruit tip
                        // restarts, with its 5s default, when EatEvent calls back.
                        if (elfItem.curWantFruitType == fruitItem.niFruitType)
                        {
                            isHitEatPos = true;
                            _fruitItemsList.Remove(fruitItem);
                            fruitItem.transform.GetComponent<Collider>().enabled = false;
                            elfItem.curWantFruitType = NiFruitType.None;
                            
                            Audio.Voice.StopAll(false, true);
                            CurDragFruitItem = null;
                            // Moving the fruit to layer 0 only after it reaches the mouth keeps it
                            // in its own layer during the flight.
                            fruitItem.FlyToElfMouse(elfItem, () =>
                            {
                                fruitItem.gameObject.SetLayer(0, true);
                                elfItem.EatEvent(() => { InvokeFruitTip(); });
                            });
                            break;
                        }
                        else
                        {
                            // Rejection: the drag is released and the elf reacts.
                            CurDragFruitItem = null;
                            elfItem.UnWantEatEvent();
                            // The refusal voice plays only when no elf is eating at that moment,
                            // so it never talks over an eating elf.
                            bool isTrue = true;
                            for (int j = 0; j < _niYouElfItems.Length; j++)
                            {
                                if (_niYouElfItems[j].isEat)
                                {
                                    isTrue = false;
                                    break;
                                }
                            }

                            if (!isTrue)
                            {
                                break;
                            }

                            elfItem.PlayDisWantVoice(_delayShakeWtTime);
                            break;
                        }
                    }
                }
            }

            return isHitEatPos;
        }

        /// <summary>
        /// TV path for a selected fruit. The first wooden item, in array order, whose elf wants
        /// this type gets the fruit, through the same steps as an accepted drop. Example: if the
        /// stakes want Orange and Banana in that order and a Banana fruit is chosen, the second
        /// stake's elf eats it.
        /// </summary>
        public bool IsAutoEatTV(NiYouFruitItem fruitItem)
        {
            bool isHitEatPos = false;
            NiYouElfItem elfItem = null;
            for (int j = 0; j < WoodenItems.Length; j++)
            {
                if (WoodenItems[j].niElfItem != null &&
                    WoodenItems[j].niElfItem.curWantFruitType == fruitItem.niFruitType)
                {
                    elfItem = WoodenItems[j].niElfItem;
                    break;
                }
            }

            if (elfItem != null)
            {
                // Unbinding before the list shrinks and binding again afterwards leaves only the
                // uneaten fruits as buttons.
                UnbindEatTVButton();
                isHitEatPos = true;
                _fruitItemsList.Remove(fruitItem);
                fruitItem.transform.GetComponent<Collider>().enabled = false;
                elfItem.curWantFruitType = NiFruitType.None;

                Audio.Voice.StopAll(false, true);
                CurDragFruitItem = null;
                fruitItem.FlyToElfMouse(elfItem, () =>
                {
                    fruitItem.gameObject.SetLayer(0, true);
                    elfItem.EatEvent(() => { InvokeFruitTip(); });
                });
                BindEatTVButton();
            }
            else
            {
                // With no match, on TV the default button moves to a fruit that some elf still
                // wants.
                if (_isTV)
                {
                    ClickFalseTypeTipTV();
                }
            }

            return isHitEatPos;
        }
        
        /// <summary>
        /// Scans stakes in order and picks the first uneaten fruit wanted by the first elf that
        /// still wants something. If no elf wants anything, the selection stays as it is.
        /// </summary>
        void ClickFalseTypeTipTV()
        {
            for (int j = 0; j < WoodenItems.Length; j++)
            {
                var elfItem = WoodenItems[j].niElfItem;
                if (elfItem != null && elfItem.curWantFruitType != NiFruitType.None)
                {
                    for (int i = 0; i < _fruitItemsList.Count; i++)
                    {
                        if (elfItem.curWantFruitType == _fruitItemsList[i].niFruitType)
                        {
                            SetEatDefaultButton(_fruitItemsList[i].gameObject);
                            return;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Fruit counterpart of BindTVButton: registers each uneaten fruit and makes the first one
        /// the default.
        /// </summary>
        public void BindEatTVButton()
        {
            if (_isTV)
            {
                _isBindTVButton = true;
                var objs = new GameObject[_fruitItemsList.Count];
                var config = gameObject.AddComponent<RemoteControlItemConfig>();
                var camera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
                for (int i = 0; i < _fruitItemsList.Count; i++)
                {
                    objs[i] = _fruitItemsList[i].gameObject;
                    var info = new RemoteControlItemConfigInfo();
                    info.item = objs[i];
                    info.anchor = _fruitItemsList[i].transform.gameObject;
                    info.camera = camera;
                    config.configs.Add(info);
                }

                var manifestName = TVRemoteProxy.DefaultManifestName;
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", manifestName, objs);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config", manifestName, config);

                if (_fruitItemsList.Count > 0)
                {
                    SetEatDefaultButton(_fruitItemsList[0].gameObject);
                }
            }
        }

        void SetEatDefaultButton(GameObject objItem)
        {
            var manifestName = TVRemoteProxy.DefaultManifestName;
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", manifestName, objItem);
        }

        /// <summary>
        /// Removes all eight fruits as buttons, eaten or not, behind the same guards as
        /// UnbindTVButton.
        /// </summary>
        public void UnbindEatTVButton()
        {
            if (gameObject == null)
                return;
            if (!_isBindTVButton)
                return;
            if (_isTV)
            {
                var objs = new GameObject[_niYouFruitItems.Length];
                for (int i = 0; i < _niYouFruitItems.Length; i++)
                {
                    objs[i] = _niYouFruitItems[i].gameObject;
                }

                var manifestName = TVRemoteProxy.DefaultManifestName;
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", manifestName, objs);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", manifestName);

                _isBindTVButton = false;
                RemoteControlManager.IsShowCursor = false;
            }
        }


        /// <summary>
        /// True only when every elf reports isEatShowOver.
        /// </summary>
        bool IsFeedAllOver()
        {
            bool isTrue = true;
            for (int j = 0; j < _niYouElfItems.Length; j++)
            {
                if (!_niYouElfItems[j].isEatShowOver)
                {
                    isTrue = false;
                    break;
                }
            }

            return isTrue;
        }

        /// <summary>
        /// Ends step two once every elf's eating show is over: TV buttons and fruit tips stop, then
        /// FinishAction runs if it is set. If any elf is still showing, nothing happens.
        /// </summary>
        public void GameOverMethod()
        {
            if (IsFeedAllOver())
            {
                UnbindEatTVButton();
                CancelFruitTip();
                FinishAction?.Invoke();
            }
        }

        /// <summary>
        /// Plays the fly animation in two waves: the elves on stakes 1 and 2 first, then those on 0
        /// and 3 after _delayFlyTime. Each of the four wooden items needs an elf here.
        /// </summary>
        public void ShowAllFly()
        {
            for (int i = 0; i < WoodenItems.Length; i++)
            {
                if (i == 1 || i == 2)
                {
                    WoodenItems[i].niElfItem.PlayFlyAnim();
                }
            }

            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                for (int i = 0; i < WoodenItems.Length; i++)
                {
                    if (i == 0 || i == 3)
                    {
                        WoodenItems[i].niElfItem.PlayFlyAnim();
                    }
                }
            }, _delayFlyTime);
        }

        public void ShowHappyEf()
        {
        }

        public void HideAllElf(float time = 0.3f)
        {
            for (int i = 0; i < _niYouElfItems.Length; i++)
            {
                _niYouElfItems[i].HideElf(time);
            }

            ChineseCharacterUtility.Invoke(RefSObject, () => { }, time);
        }

        #endregion

        #region 提示

        /// <summary>
        /// Stops the pending gesture tip and the repeating tip voice, hides any guide, and returns
        /// the unplaced elves to Idle.
        /// </summary>
        public void CancelInvokeDragTip()
        {
            ChineseCharacterUtility.CancelInvoke(_noOperateTip);
            ChineseCharacterUtility.CancelInvokeRepeating(_playTipSound);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            for (int i = 0; i < _niElfItemList.Count; i++)
            {
                _niElfItemList[i].SetBoolAnim("Idle");
            }
        }

        /// <summary>
        /// With the default 5s, the tip waits 5s of idle time after each placement. The gesture tip
        /// fires once at startTime, while the voice repeats every 7s from then until it is
        /// cancelled.
        /// </summary>
        public void InvokeDragTip(float startTime = 5)
        {
            CancelInvokeDragTip();
            _noOperateTip = ChineseCharacterUtility.Invoke(RefSObject, NoOperateTip, startTime);
            _playTipSound =
                ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayTipSound, startTime, 7f, 0f);
        }
        
        /// <summary>
        /// Before the first placement, the gesture runs from the third elf to its nearest free
        /// stake. While isfirstTip is true no elf has been placed, so the list still holds all four
        /// elves and every stake is free. Later tips make a random unplaced elf jump and send it as
        /// the default remote item.
        /// </summary>
        void NoOperateTip()
        {
            if (isfirstTip)
            {
                List<Transform> woodenStakeLists = new List<Transform>();
                for (int i = 0; i<_woodenStakeList.Count; i++) {
                    woodenStakeLists.Add(_woodenStakeList[i].transform);
                }
                Transform tnew = GetNearTransform(_niElfItemList[2].transform, woodenStakeLists.ToArray());
                GestureTip(_niElfItemList[2].transform, tnew);
                _niElfItemList[2].SetBoolAnim("Jump");
                return;
            }

            if (_niElfItemList.Count <= 0)
                return;
            int index = Random.Range(0, _niElfItemList.Count);
            _niElfItemList[index].SetBoolAnim("Jump");
            SetDefaultButton(_niElfItemList[index].gameObject);
        }
        /// <summary>
        /// Scans the targets in order for the one closest in world distance; on equal distances the
        /// earlier target wins. Example: distances 3, 1 and 1 return the second target. The array
        /// must not be empty.
        /// </summary>
        public Transform GetNearTransform(Transform tf, Transform[] targetPosTFs)
        {
            Transform nearTf = targetPosTFs[0];
            float tempDis = Vector3.Distance(tf.position, nearTf.position);

            for (int i = 1; i < targetPosTFs.Length; i++)
            {
                float dis = Vector3.Distance(tf.position, targetPosTFs[i].position);
                if (tempDis > dis)
                {
                    nearTf = targetPosTFs[i];
                    tempDis = dis;
                }

            }

            return nearTf;
        }

        /// <summary>
        /// On TV, a click guide appears just up and to the left of the elf. Otherwise a drag guide
        /// runs from 0.5 units above the elf to the stake, with both points passed through the main
        /// camera's screen projection.
        /// </summary>
        void GestureTip(Transform startTf, Transform endTf)
        {
            if (_isTV)
            {
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", startTf.position + new Vector3(-0.2f, 0.2f, 0f));
            }
            else
            {
                var startPos = _mainCamera.ScreenToWorldPoint(
                        _mainCamera.WorldToScreenPoint(startTf.position + Vector3.up * 0.5f));
                var endPos = _mainCamera.ScreenToWorldPoint(_mainCamera.WorldToScreenPoint(endTf.position));
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", startPos, endPos, false);
            }
        }

        /// <summary>
        /// Tip voice for step one, scheduled by InvokeDragTip.
        /// </summary>
        void PlayTipSound()
        {
            Audio.Voice.Play("z_0x4f60.seg/audio/voice/vxzni003.ogg", false);
        }

        #endregion

        #region 木桩上的说话的箭头图片

        /// <summary>
        /// Looks up the wooden item by its index field, not by its array position.
        /// </summary>
        public void ShowArrow(int index)
        {
            WoodenItems.FindItem(it => it.index == index).IsShowArrowImage(true);
        }

        public void HideArrow(int index)
        {
            WoodenItems.FindItem(it => it.index == index).IsShowArrowImage(false);
        }

        #endregion

        #region 果实提示

        /// <summary>
        /// Stops the repeating fruit hint, if one was ever scheduled, and halts the hint on each
        /// fruit not yet put.
        /// </summary>
        public void CancelFruitTip()
        {
            if (_playputTupSound != null)
            {
                ChineseCharacterUtility.CancelInvokeRepeating(_playputTupSound);
            }

            StopFruitTip();
        }

        /// <summary>
        /// Restarts the fruit hint. The default 5s applies after each eaten fruit, and then the
        /// voice and the shake repeat every 7s.
        /// </summary>
        public void InvokeFruitTip(float startTime = 5)
        {
            CancelFruitTip();
            _playputTupSound =
                ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayPutTipSound, startTime, 7f, 0f);
        }

        void PlayPutTipSound()
        {
            Audio.Voice.Play("z_0x4f60.seg/audio/voice/vxzni005.ogg", false);
            ShakeFruitTip();
        }

        /// <summary>
        /// Shakes one random uneaten fruit; an empty list skips it.
        /// </summary>
        void ShakeFruitTip()
        {
            if (_fruitItemsList.Count <= 0)
                return;
            int index = Random.Range(0, _fruitItemsList.Count);
            _fruitItemsList[index].HintOnce();
        }

        void StopFruitTip()
        {
            for (int i = 0; i < _fruitItemsList.Count; i++)
            {
                if (!_fruitItemsList[i].isPut)
                {
                    _fruitItemsList[i].StopHint();
                }
            }
        }

        #endregion


        #region 每个理想下方的随机2个食物

        /// <summary>
        /// Gives each elf two wanted types, taken from the front of the uneaten-fruit list.
        /// Starting from empty want lists and the order set in SetData, the first elf gets
        /// Blueberries twice, the second Orange, the third Banana and the fourth Strawberry, so
        /// every fruit has exactly one elf that wants it.
        /// </summary>
        public void SetAllThinkBox()
        {
            List<NiFruitType> niFruitTypeList = new List<NiFruitType>();
            for (int i = 0; i < _fruitItemsList.Count; i++)
            {
                niFruitTypeList.Add(_fruitItemsList[i].niFruitType);
            }

            // The outer loop ends once all eight types have been handed out.
            while (niFruitTypeList.Count > 0)
            {
                for (int i = 0; i < _niYouElfItems.Length; i++)
                {
                    while (_niYouElfItems[i].wantFruitTypeList.Count < 2)
                    {
                        _niYouElfItems[i].wantFruitTypeList.Add(niFruitTypeList[0]);
                        niFruitTypeList.Remove(niFruitTypeList[0]);
                    }
                }
            }
        }

        #endregion
        
    }
}
