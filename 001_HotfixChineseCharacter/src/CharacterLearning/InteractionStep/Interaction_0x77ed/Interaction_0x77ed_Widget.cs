/*
 * Runs a three-round train mini-game for one character lesson, with a tiger character, a six-part
 * train and four food pools found in the scene. InitializeWord builds the train parts, pools and
 * character effect. InitGame rolls the train in and loads corn into carriages. StartGame then arms
 * tips and enables dragging. Each corn that is dragged out and each carriage that is joined feeds
 * back through ChangeCurCornsCar and TrainCarriageMove. When a round's corn carriages are all
 * joined, the train leaves and `level` advances. Reaching level 3 invokes `finishAction`. Timed
 * steps all go through ChineseCharacterUtility.Invoke on RefSObject, so much of the shared state,
 * such as `level`, `_isGuideOver` and `_cornsCarriageItems`, is read inside delayed callbacks
 * rather than at call time.
 */
using System.Collections.Generic;
using UnityEngine;
using App.Main;
using ILRuntime.Redstone;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77ed
{
    /// <summary>
    /// Holds the scene references and round logic for the corn-dragging train interaction. Callers
    /// must call SetWord before InitGame, because that is where the train, pools and effects are
    /// created.
    /// </summary>
    public class Interaction_0x77ed_Widget: InteractionBaseWidget
    {
        public const string AB = "_segment#interaction/interaction_0x77ed.segpack";
        
        /// <summary>
        /// 尾火虎节点
        /// </summary>
        public GameObject TigerAnim { get; private set; }
        /// <summary>
        /// Animator driven only through the five bool parameters cleared in ResetAnim; SetBoolAnim
        /// leaves exactly one of them true.
        /// </summary>
        public Animator TigerAnim_Animator { get; private set; }
        /// <summary>
        /// 尾火虎身上的火焰特效
        /// </summary>
        public GameObject FireEF { get; private set; }
        /// <summary>
        /// 玉米特效
        /// </summary>
        public GameObject PopcornRainEF { get; private set; }
        /// <summary>
        /// 尾火虎的消失特效
        /// </summary>
        public GameObject DisappearEF { get; private set; }
        public GameObject CameraPoint { get; private set; }
        /// <summary>
        /// 桌上玉米的父节点
        /// </summary>
        public GameObject CornsInDeskParent { get; private set; }
        public GameObject CameraTF { get; private set; }
        public GameObject ChineseEF { get; private set; }
        /// <summary>
        /// 玉米拖动放置位置
        /// </summary>
        public GameObject DuaPutTFs0 { get; private set; }
        /// <summary>
        /// 玉米拖动放置位置
        /// </summary>
        public GameObject DuaPutTFs1 { get; private set; }
        public GameObject StartPosTF { get; private set; }
        public GameObject TrainTF { get; private set; }
        public GameObject DuaDuanTrainItems0 { get; private set; }
        public GameObject DuaDuanTrainItems1 { get; private set; }
        public GameObject DuaDuanTrainItems2 { get; private set; }
        public GameObject DuaDuanTrainItems3 { get; private set; }
        public GameObject DuaDuanTrainItems4 { get; private set; }
        public GameObject DuaDuanTrainItems5 { get; private set; }
        public GameObject TrainJointEF { get; private set; }
        /// <summary>
        /// 食物在火车的挂载点
        /// </summary>
        public GameObject DuaFoodObjPools0 { get; private set; }
        /// <summary>
        /// 玉米挂载点
        /// </summary>
        public GameObject ItemPool1 { get; private set; }
        public GameObject FoodRender1 { get; private set; }
        public MeshRenderer FoodRender1_MeshRenderer { get; private set; }
        /// <summary>
        /// 胡萝卜挂载点
        /// </summary>
        public GameObject ItemPool2 { get; private set; }
        public GameObject FoodRender2 { get; private set; }
        public MeshRenderer FoodRender2_MeshRenderer { get; private set; }
        /// <summary>
        /// 茄子挂载点
        /// </summary>
        public GameObject ItemPool3 { get; private set; }
        public GameObject FoodRender3 { get; private set; }
        public MeshRenderer FoodRender3_MeshRenderer { get; private set; }
        /// <summary>
        /// 南瓜挂载点
        /// </summary>
        public GameObject ItemPool4 { get; private set; }
        public GameObject FoodRender4 {  get; private set; }
        public SkinnedMeshRenderer FoodRender4_SkinnedMeshRenderer { get; private set; }

        /// <summary>
        /// The four middle train parts (indices 1 to 4 of duanTrainItems), filled by InitTrain;
        /// carriage indices picked in SetFoodInCarriage index into this list.
        /// </summary>
        private List<DuanCarriageItem> _carriageItems = new List<DuanCarriageItem>();
        /// <summary>
        /// Carriages that currently hold corn and have not yet been dragged; its count drives tips,
        /// TV default selection and the end-of-round check.
        /// </summary>
        private List<DuanCarriageItem> _cornsCarriageItems = new List<DuanCarriageItem>();
        /// <summary>
        /// Train parts still on the track this round; refilled with all six parts when the train
        /// rolls in, and shrunk as carriages are joined.
        /// </summary>
        private List<DuanTrainItem> _moveOutTrainItems = new List<DuanTrainItem>();
        /// <summary>
        /// Number of corn carriages per round, indexed by `level` (0, 1, 2); it is also reassigned
        /// in InitializeWord.
        /// </summary>
        public int[] cornsLevelNum = new int[3] { 1, 2, 3 };

        /// <summary>
        /// X position every remaining train part drives to when a round ends.
        /// </summary>
        public float resetMoveDis = -10f;
        /// <summary>
        /// Distance each part travels when the train rolls in: 7.3 / 4.5 gives about 1.62 s of
        /// travel.
        /// </summary>
        public float forwardMoveDis = 7.3f;
        public float trainMoveSpeed = 4.5f;

        /// <summary>
        /// Set true when a drag round opens or a carriage join finishes with corn still left; set
        /// false as soon as no corn carriages remain.
        /// </summary>
        public bool isEnable;

        public System.Action finishAction;
        public Plane Plane
        {
            get
            {
                return _plane;
            }
            set
            {
                _plane = value;
            }
        }
        /// <summary>
        /// Index 0 is the engine, indices 1 to 4 are DuanCarriageItem instances and index 5 is the
        /// tail; InitTrain and BindTVButton rely on this layout.
        /// </summary>
        public DuanTrainItem[] duanTrainItems;
        /// <summary>
        /// Pool 0 supplies corn, and pools 1 to 3 supply the other foods; SetCarriageFood uses the
        /// pool index directly as the DuanFoodType value for non-corn food.
        /// </summary>
        public ItemPoolWidget[] foodObjPools;
        public Renderer[] foodRenders;

        /// <summary>
        /// 当前的关卡
        /// </summary>
        public int level;
        /// <summary>
        /// 当前已获得玉米数量
        /// </summary>
        public int getCornNum;

        /// <summary>
        /// True until the train first arrives after the guide is over; while it is true,
        /// StartInteractionEnable does not re-arm tips.
        /// </summary>
        private bool _isFirstTip = true;
        /// <summary>
        /// Carriages joined in the current round; it is compared with cornsLevelNum[level] to
        /// decide when the train leaves, then reset to 0.
        /// </summary>
        private int _moveCarriageNum;

        public Transform[] putTFs;

        /// <summary>
        /// Becomes true after the first successful corn drag; it switches food placement from the
        /// fixed carriage to random carriages and shortens the tip delay from 2 s to 5 s defaults.
        /// </summary>
        private bool _isGuideOver;
        /// <summary>
        /// Set by FireCornsEvent so that a pending speak callback in PlayGuideTip does not return
        /// the tiger to Idle over the fire animation.
        /// </summary>
        private bool _isFire;
        private Plane _plane;

        /// <summary>
        /// Guards ChangeCurCornsCar so overlapping drags do not restart the Happy animation and
        /// voice while one is still playing.
        /// </summary>
        public bool _isPlayVoice;

        private string _word;
        private Transform _trainSmokeEffect;

        protected Interaction_0x77ed_Widget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Resolves every scene object by fixed hierarchy path under this widget's transform; the
        /// animator and renderers are taken from the found objects, so a renamed node surfaces here
        /// first.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            TigerAnim = BaseView.FindObject("PageItems/尾火虎/汉字新字教学@尾火虎_汉字-反_NOani_0", transform);
            TigerAnim_Animator = TigerAnim.GetComponent<Animator>();
            FireEF = BaseView.FindObject("PageItems/尾火虎/汉字新字教学@尾火虎_汉字-反_NOani_0/bone_ctrl/Spine1/ribcage/head/head1/短喷火龙喷火", transform);
            PopcornRainEF = BaseView.FindObject("PageItems/尾火虎/汉字新字教学@尾火虎_汉字-反_NOani_0/爆米花雨", transform);
            DisappearEF = BaseView.FindObject("PageItems/尾火虎/牛消失特效 (2)", transform);
            CameraPoint = BaseView.FindObject("CameraPoint", transform);
            CornsInDeskParent = BaseView.FindObject("短_小游戏/CornsPoints", transform);
            CameraTF = BaseView.FindObject("短_小游戏/CameraTF", transform);
            ChineseEF = BaseView.FindObject("短_小游戏/CameraTF/字特效", transform);
            DuaPutTFs0 = BaseView.FindObject("短_小游戏/PutDownCorn", transform);
            DuaPutTFs1 = BaseView.FindObject("短_小游戏/PutDownCorn (1)", transform);
            StartPosTF = BaseView.FindObject("短_小游戏/StartPos", transform);
            TrainTF = BaseView.FindObject("短_小游戏/StartPos/火车", transform);
            DuaDuanTrainItems0 = BaseView.FindObject("短_小游戏/StartPos/火车/火车头", transform);
            DuaDuanTrainItems1 = BaseView.FindObject("短_小游戏/StartPos/火车/车厢", transform);
            DuaDuanTrainItems2 = BaseView.FindObject("短_小游戏/StartPos/火车/车厢 (1)", transform);
            DuaDuanTrainItems3 = BaseView.FindObject("短_小游戏/StartPos/火车/车厢 (2)", transform);
            DuaDuanTrainItems4 = BaseView.FindObject("短_小游戏/StartPos/火车/车厢 (3)", transform);
            DuaDuanTrainItems5 = BaseView.FindObject("短_小游戏/StartPos/火车/火车尾", transform);
            TrainJointEF = BaseView.FindObject("短_小游戏/红车厢拼接特效", transform);
            DuaFoodObjPools0 = BaseView.FindObject("短_小游戏/FoodsPool1", transform);
            ItemPool1 = BaseView.FindObject("短_小游戏/FoodsPool1/玉米", transform);
            FoodRender1 = BaseView.FindObject("短_小游戏/FoodsPool1/玉米/BBQ0新汉字-新字教学-第8课道具-食材-玉米", transform);
            FoodRender1_MeshRenderer = FoodRender1.GetComponent<MeshRenderer>();
            ItemPool2 = BaseView.FindObject("短_小游戏/FoodsPool1/胡萝卜", transform);
            FoodRender2 = BaseView.FindObject("短_小游戏/FoodsPool1/胡萝卜/新汉字-新字教学-第39课道具-胡萝卜", transform);
            FoodRender2_MeshRenderer = FoodRender2.GetComponent<MeshRenderer>();
            ItemPool3 = BaseView.FindObject("短_小游戏/FoodsPool1/茄子", transform);
            FoodRender3 = BaseView.FindObject("短_小游戏/FoodsPool1/茄子/BBQ1新汉字-新字教学-第8课道具-食材-茄子", transform);
            FoodRender3_MeshRenderer = FoodRender3.GetComponent<MeshRenderer>();
            ItemPool4 = BaseView.FindObject("短_小游戏/FoodsPool1/南瓜", transform);
            FoodRender4 = BaseView.FindObject("短_小游戏/FoodsPool1/南瓜/南瓜_NOani_0/新汉字-新字教学-第2课道具-南瓜", transform);
            FoodRender4_SkinnedMeshRenderer = FoodRender4.GetComponent<SkinnedMeshRenderer>();
        }

        /// <summary>
        /// Entry point for setup; stores the word for the reuse check in ChangeCurCornsCar and
        /// builds everything in InitializeWord.
        /// </summary>
        public void SetWord(string word)
        {
            _word = word;
            InitializeWord(word);
        }
        protected void InitializeWord(string word)
        {
            // Base initialisation runs first, because AddWidget, GetTransform and later lookups
            // depend on the widget being ready.
            Initialize();

            // Searches below the engine's second grandchild, recursively, for the smoke holder
            // that MoveToStartIntraction plays and stops.
            _trainSmokeEffect = GetTransform(DuaDuanTrainItems0.transform.GetChild(0).GetChild(1), "红火车头烟雾特效");

            duanTrainItems = new DuanTrainItem[6] {
                AddWidget<DuanTrainItem>(DuaDuanTrainItems0.transform),
                AddWidget<DuanCarriageItem>(DuaDuanTrainItems1.transform),
                AddWidget<DuanCarriageItem>(DuaDuanTrainItems2.transform),
                AddWidget<DuanCarriageItem>(DuaDuanTrainItems3.transform),
                AddWidget<DuanCarriageItem>(DuaDuanTrainItems4.transform),
                AddWidget<DuanTrainItem>(DuaDuanTrainItems5.transform)
            };

            var widget1 = AddWidget<ItemPoolWidget>(ItemPool1.transform);
            widget1.InitPool(ItemPool1);
            var widget2 = AddWidget<ItemPoolWidget>(ItemPool2.transform);
            widget2.InitPool(ItemPool2);
            var widget3 = AddWidget<ItemPoolWidget>(ItemPool3.transform);
            widget3.InitPool(ItemPool3);
            var widget4 = AddWidget<ItemPoolWidget>(ItemPool4.transform);
            widget4.InitPool(ItemPool4);
            foodObjPools = new ItemPoolWidget[] { widget1, widget2, widget3, widget4 };
            foodRenders = new Renderer[4] { FoodRender1_MeshRenderer, FoodRender2_MeshRenderer, FoodRender3_MeshRenderer, FoodRender4_SkinnedMeshRenderer };
            cornsLevelNum = new int[3] { 1, 2, 3 };
            putTFs = new Transform[2] { DuaPutTFs0.transform, DuaPutTFs1.transform };

            // The train is reparented to its start point at local zero and hidden, so InitGame can
            // show it from a known position.
            TrainTF.transform.SetParent(StartPosTF.transform);
            TrainTF.transform.localPosition = Vector3.zero;
            TrainTF.gameObject.SetActive(false);
            for (int i = 0; i < duanTrainItems.Length; i++)
            {
                // Each part learns its slot in duanTrainItems; TrainCarriageMove compares these
                // indices to decide which parts slide forward and which only shake.
                duanTrainItems[i].index = i;
                duanTrainItems[i].ResetToStartPos();
            }

            for (int i = 0; i < foodRenders.Length; i++)
            {
                for (int j = 0; j < foodRenders[i].materials.Length; j++)
                {
                    // Queue 3001 is one above Unity's default transparent queue of 3000, so the
                    // food meshes draw after ordinary transparent geometry.
                    foodRenders[i].materials[j].renderQueue = 3001;
                }
            }
            // A plane facing along the first drop point's forward axis and passing through its
            // position, exposed through Plane.
            Plane = new Plane(putTFs[0].forward, putTFs[0].position);

            ChineseEF.SetActive(false);
            // The character effect is built while ChineseEF is inactive; LoadCharacter briefly
            // activates the parent and then hides it again.
            LoadCharacter(word, ChineseEF.transform);

            _isTV = ChineseCharacterUtility.IsTV();
        }
        /// <summary>
        /// 加载汉字预设体
        /// </summary>
        /// <param name="name"></param>
        /// <param name="parent"></param>
        private void LoadCharacter(string name, Transform parent)
        {
            // The parent is kept active only while the prefab is created and coloured, then
            // deactivated, so the effect shows later only when PlayCharacterEFandAudio toggles it
            // on.
            parent.gameObject.SetActive(true);
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            GameObject characterEffect = GameObject.Instantiate(AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result, parent);
            CharacterEffectWidget characterEffectWidget = AddWidget<CharacterEffectWidget>(characterEffect.transform);
            characterEffectWidget.GetCharacterEffect(name, CharacterEffectType.少位移字);
            Color color1 = Color.white;
            Color color2 = Color.white;
            // TryParseHtmlString overwrites the colour through the out argument, so the white
            // initial values apply only if parsing fails.
            ColorUtility.TryParseHtmlString("#F56464", out color1);
            ColorUtility.TryParseHtmlString("#FFFFFF", out color2);
            characterEffectWidget.SetFaceColor(color1);
            characterEffectWidget.SetOutLineColor(color2);
            parent.gameObject.SetActive(false);
        }
        /// <summary>
        /// 加载火车玉米
        /// </summary>
        public void InitGame()
        {
            // Clears the fire flag so speak callbacks from PlayGuideTip can again return the tiger
            // to Idle.
            _isFire = false;
            TrainTF.gameObject.SetActive(true);
            InitTrain();
            SetFoodInCarriage();
            MoveToStartIntraction();
        }
        /// <summary>
        /// 开始交互，让玩家拖动玉米
        /// </summary>
        public void StartGame()
        {
            // The repeating speak tip starts at once; dragging is enabled only when FirstTip's 5 s
            // callback runs.
            FirstTip(() =>
            {
                StartInteractionEnable();
            });
        }
        /// <summary>
        /// 拖动玉米成功后，去掉拖动组件，播放汉字特效
        /// </summary>
        /// <param name="carriageItem"></param>
        public void ChangeCurCornsCar(DuanCarriageItem carriageItem)
        {
            //此处在车厢里有玉米时，处于可点击的状态，拖动后就不可点了
            UnBindTVButton();
            // The carriage no longer counts as holding corn; when the list empties,
            // TrainCarriageMove treats the round as ready to depart.
            _cornsCarriageItems.Remove(carriageItem);
            if (!_isGuideOver)
            {
                _isGuideOver = true;
            }

            if (!_isPlayVoice)
            {
                SetBoolAnim("Happy");
                _isPlayVoice = true;

                // The 0.8 s default is used only when the interaction is a reuse and pronunciation
                // is requested by notification; otherwise the wait is the voice clip's length
                // minus 0.15 s.
                float time = 0.8f;
                if (AppCore.Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy").CheckIsReuseInteraction(_word))
                {
                    AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                }
                else
                {
                    time = Audio.Voice.Play("z_0x77ed.seg/audio/voice/vxzduan003.ogg", false).Length - 0.15f;
                }

                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    _isPlayVoice = false;
                    // After the final round the tiger is left in Happy rather than reset to Idle.
                    if (level < 3)
                    {
                        SetBoolAnim("Idle");
                    }
                    // Tips are re-armed only while corn carriages remain; the last drag leaves
                    // tips to the end-of-round flow.
                    if (_cornsCarriageItems.Count != 0)
                    {
                        CheckIsGuideOverTip();
                    }
                }, time);
            }

        }
        /// <summary>
        /// 主角车厢的位置移动
        /// 如果又有食物就让主角车厢回到起点并重新分配食物，没有食物就强调食物在哪块车厢，然后前移。
        /// </summary>
        /// <param name="carriageItem"></param>
        public void TrainCarriageMove(DuanTrainItem carriageItem)
        {
            // Input is closed as soon as no corn is left, before the delayed departure check
            // below.
            if (_cornsCarriageItems.Count == 0)
            {
                isEnable = false;
            }
            _moveOutTrainItems.Remove(carriageItem);
            // Parts behind the joined one (index greater than it) are passed an offset of -1.18
            // over 0.5 s to close the gap; parts in front only shake. Example: joining carriage 2
            // moves parts 3, 4 and 5, while 0 and 1 shake.
            int index = carriageItem.index + 1;
            Transform jointTF = null;
            for (int i = 0; i < _moveOutTrainItems.Count; i++)
            {
                if (_moveOutTrainItems[i].index >= index)
                {
                    _moveOutTrainItems[i].CarriageJoinTogether(-1.18f, 0.5f);
                    if (jointTF == null)
                    {
                        // The first part behind the gap, in list order, is the one right after the
                        // joined carriage; its joint point is where the joint effect is placed.
                        jointTF = _moveOutTrainItems[i].JointPosTf;
                    }
                }
                else
                {
                    _moveOutTrainItems[i].CarriageJoinTogetherShake(0.5f);
                }
            }

            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                Audio.Sound.Play("z_0x77ed.seg/audio/sound/sfxcgxzduan14906.ogg");

                if (jointTF)
                {
                    IsPlayEf(TrainJointEF, true, jointTF);
                }
            }, 0.15f);

            // Replays the character effect at its current position, since no transform is passed.
            PlayCharacterEFandAudio(null);

            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                _moveCarriageNum++;
                // The train leaves only when every corn carriage of this round has been dragged
                // and joined. For example, in round 1 cornsLevelNum[1] is 2, so it leaves after
                // the second join.
                if (_cornsCarriageItems.Count == 0 && _moveCarriageNum == cornsLevelNum[level])
                {
                    //火车开走
                    float trainMoveDis = Mathf.Abs(resetMoveDis - _moveOutTrainItems[_moveOutTrainItems.Count - 1].transform.localPosition.x);
                    float trainMoveTime = trainMoveDis / trainMoveSpeed;
                    for (int i = 0; i < _moveOutTrainItems.Count; i++)
                    {
                        // Each part's time is scaled to its own distance so all parts move at the
                        // same speed. A part at x = -1 travels 9 units in 9 × 2.67 / 12 ≈ 2.0 s.
                        float itemMoveTime = Mathf.Abs(resetMoveDis - _moveOutTrainItems[i].transform.localPosition.x) * trainMoveTime / trainMoveDis;
                        _moveOutTrainItems[i].MoveToReset(resetMoveDis, itemMoveTime);
                    }

                    // In the third round the finish is scheduled 0.8 s later instead of waiting
                    // for the whole departure.
                    if (_moveCarriageNum == 3)
                    {
                        trainMoveTime = 0.8f;
                    }
                    _moveCarriageNum = 0;
                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        // The level is advanced only after the departure delay, so
                        // SetFoodInCarriage reads the next round's corn count.
                        level++;
                        if (level == 3)
                        {
                            CancelTip();
                            finishAction?.Invoke();
                        }
                        else
                        {
                            //回到起点
                            SetFoodInCarriage();
                            MoveToStartIntraction();
                        }
                    }, trainMoveTime);
                }
                else
                {
                    // With corn still left, input and TV buttons are restored so the next carriage
                    // can be handled.
                    isEnable = true;
                    BindTVButton();
                }
            }, 0.6f);
        }
        /// <summary>
        /// 初始化,如果有食物则加到食物容器里
        /// </summary>
        public void InitTrain()
        {
            for (int i = 0; i < duanTrainItems.Length; i++)
            {
                duanTrainItems[i].ResetToStartPos();
                // Only the middle four parts are cast to DuanCarriageItem and registered for
                // dragging; the engine and tail are reset but not added.
                if (i > 0 && i < duanTrainItems.Length - 1)
                {
                    var item = duanTrainItems[i] as DuanCarriageItem;
                    item.SetDrag(this);
                    _carriageItems.Add(item);
                }
            }
        }
        /// <summary>
        /// 移动主角到起始点
        /// </summary>
        private void MoveToStartIntraction()
        {
            // Each part moves -forwardMoveDis over the same time, so the whole train arrives
            // together.
            var time = forwardMoveDis / trainMoveSpeed;
            _moveOutTrainItems.Clear();

            // If the smoke holder already has children, the holders are played; otherwise they are
            // shown through ShowHolders.
            if (_trainSmokeEffect.childCount > 0)
            {
                EffectManager.PlayHolders("红火车头烟雾特效", _trainSmokeEffect.gameObject);
            }
            else
            {
                EffectManager.ShowHolders("红火车头烟雾特效", _trainSmokeEffect.gameObject);
            }

            for (int i = 0; i < duanTrainItems.Length; i++)
            {
                _moveOutTrainItems.Add(duanTrainItems[i]);
                duanTrainItems[i].MoveDis(-forwardMoveDis, time);
            }
            Audio.Sound.Play("z_0x77ed.seg/audio/sound/sfxcgxzduan14901.ogg");

            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                Audio.Sound.GetInfo("z_0x77ed.seg/audio/sound/sfxcgxzduan14901.ogg")?.Stop();
                Audio.Sound.Play("z_0x77ed.seg/audio/sound/sfxcgxzduan14902.ogg");
                EffectManager.StopHolders("红火车头烟雾特效", _trainSmokeEffect.gameObject);
            }, time - 1.2f);

            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                // The first round's input is opened by StartGame through FirstTip; later rounds
                // open here once the train arrives, and the first arrival after the guide also
                // clears `_isFirstTip`.
                if (_isGuideOver)
                {
                    _isFirstTip = false;
                    //开始一轮新的交互
                    StartInteractionEnable();
                }
            }, time);
        }

        /// <summary>
        /// 开始交互
        /// </summary>
        private void StartInteractionEnable()
        {
            isEnable = true;
            BindTVButton();
            // Tips are re-armed here only after the first round; the first round's tips come from
            // FirstTip.
            if (!_isFirstTip && _cornsCarriageItems.Count != 0)
            {
                CheckIsGuideOverTip();
            }
        }
        /// <summary>
        /// 第一次提示
        /// </summary>
        public void FirstTip(System.Action action = null)
        {
            // Starts the repeating speak tip with 0 and 7 seconds as its timing; CancelTip later
            // stops it through `_playguideTips`.
            _playguideTips = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayGuideTip, 0f, 7f, 0f);
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                ShowTipGesture();
                action?.Invoke();
            }, 5f);
        }

        public void CheckIsGuideOverTip()
        {
            // No tips once all three rounds are done.
            if (level >= 3)
            {
                return;
            }
            if (!_isGuideOver)
            {
                // During the guide (before the first successful drag), the tip returns after 2 s
                // instead of the 5 s default.
                InvokeTip(2f);
            }
            else
            {
                InvokeTip();
            }
        }
        public void InvokeTip(float time = 5f)
        {
            // Cancelling first keeps at most one gesture timer and one repeating speak timer in
            // use.
            CancelTip();
            _playguideTip = ChineseCharacterUtility.Invoke(RefSObject, ShowTipGesture, time);
            _playguideTips = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayGuideTip, time, 7f, 0f);
        }
        public void CancelTip()
        {
            ChineseCharacterUtility.CancelInvoke(_playguideTip);
            ChineseCharacterUtility.CancelInvokeRepeating(_playguideTips);
            // Also hides any drag guide already on screen, not just the pending timers.
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }
        /// <summary>
        /// 播放拖动手势
        /// </summary>
        private void ShowTipGesture()
        {
            // On TV the drag gesture is never shown; remote-control selection is set up in
            // BindTVButton instead.
            if (_isTV)
            {
                return;
            }
            if (_cornsCarriageItems.Count == 0)
            {
                return;
            }
            // The gesture always starts from the first remaining corn carriage and ends at the
            // desk corn parent.
            GestureTip(_cornsCarriageItems[0].transform, CornsInDeskParent.transform);
        }
        private void GestureTip(Transform startTf, Transform endTf)
        {
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", new object[] { startTf.position, endTf.position });
        }
        /// <summary>
        /// 强调，提示玩家拖动
        /// </summary>
        private void PlayGuideTip()
        {
            if (level >= 3)
            {
                return;
            }

            if (_cornsCarriageItems.Count == 0)
            {
                return;
            }
            // `_isSpeak` stops a second voice from overlapping one in progress; if fire starts
            // meanwhile, the callback leaves `_isSpeak` true and the tiger in its fire state.
            if (!_isSpeak)
            {
                _isSpeak = true;
                SetBoolAnim("Speak");
                // The clip length is stored so ClickWrongMethod can wait for it before re-arming
                // tips.
                _speakTime = Audio.Voice.Play("z_0x77ed.seg/audio/voice/vxzduan001.ogg").Length;
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    if (!_isFire)
                    {
                        _isSpeak = false;
                        SetBoolAnim("Idle");
                    }
                }, _speakTime);
            }
        }

        /// <summary>
        /// 播放汉字手势特效及音效,tfPos为空则不改位置
        /// </summary>
        /// <param name="tfPos"></param>
        public void PlayCharacterEFandAudio(Transform tfPos = null)
        {
            // Turning the effect off before on makes an already visible effect go through a fresh
            // activation; the 0.3 s delay lets the caller's motion start first.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                if (ChineseEF.activeInHierarchy)
                {
                    ChineseEF.SetActive(false);
                }
                if (tfPos)
                {
                    ChineseEF.transform.position = tfPos.position;
                }
                ChineseEF.SetActive(true);
            }, 0.3f);
        }

        /// <summary>
        /// 设置车厢中食物
        /// </summary>
        private void SetFoodInCarriage()
        {
            // Non-corn food for the carriages that get no corn: 4 − corn count distinct picks from
            // {0, 1, 2}, shifted to pool indices 1 to 3. Example: round 0 gives three picks, such
            // as [2, 0, 1] shifted to [3, 1, 2].
            List<int> indexList = NoRepeatSelectEvent(3, foodObjPools.Length - cornsLevelNum[level]);
            for (int i = 0; i < indexList.Count; i++)
            {
                indexList[i] += 1;
            }
            if (!_isGuideOver)
            {
                // Before the guide is over, corn always goes to carriage 1 alone, a fixed target
                // for the first drag.
                List<int> carriageIndexList = new List<int>
                {
                    1
                };
                SetCarriageFood(indexList, carriageIndexList);
            }
            else
            {
                // After the guide, corn carriages are cornsLevelNum[level] distinct random indices
                // in 0 to 3.
                List<int> carriageIndexList = NoRepeatSelectEvent(4, cornsLevelNum[level]);
                SetCarriageFood(indexList, carriageIndexList);
            }
        }
        /// <summary>
        /// indexList中的内容是食物种类的index，carriageIndexList中的内容是食物在车厢的index
        /// </summary>
        /// <param name="indexList"></param>
        /// <param name="carriageIndexList"></param>
        private void SetCarriageFood(List<int> indexList, List<int> carriageIndexList)
        {
            for (int i = 0; i < _carriageItems.Count; i++)
            {
                // Old food is cleared from every carriage before new items are taken from the
                // pools.
                _carriageItems[i].HideRecycleFood();
            }
            _cornsCarriageItems.Clear();

            for (int i = 0; i < carriageIndexList.Count; i++)
            {
                int index = carriageIndexList[i];
                var itemPoolItem = foodObjPools[0].GetItem();
                _carriageItems[index].SetFoodInit(itemPoolItem.transform, DuanFoodType.Corn);
                _cornsCarriageItems.Add(_carriageItems[index]);
            }

            List<DuanCarriageItem> normalCarriageItems = new List<DuanCarriageItem>();
            foreach (var carriageItem in _carriageItems)
            {
                if (!_cornsCarriageItems.Contains(carriageItem))
                {
                    normalCarriageItems.Add(carriageItem);
                }
            }
            // Corn carriages plus other food must total four carriages; if the counts differ,
            // nothing else is placed and the method returns before setting the TV default item.
            if (normalCarriageItems.Count != indexList.Count)
            {
                XPI.Log.Info("食物分配出错！");
                return;
            }
            for (int i = 0; i < normalCarriageItems.Count; i++)
            {
                int index = indexList[i];
                var itemPoolItem = foodObjPools[index].GetItem();
                // The pool index doubles as the DuanFoodType value for the non-corn food.
                normalCarriageItems[i].SetFoodInit(itemPoolItem.transform, (DuanFoodType)index);
            }

            // Sent even when not on TV; it assumes at least one corn carriage was filled.
            AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", new object[] { TVRemoteProxy.DefaultManifestName, _cornsCarriageItems[0].gameObject });
        }
        /// <summary>
        /// 随机返回一个不重复的食物种类
        /// </summary>
        /// <param name="maxNum"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public List<int> NoRepeatSelectEvent(int maxNum, int num)
        {
            // Returns `num` indices from 0 to maxNum − 1. When num is at most maxNum, they are all
            // distinct and in random order; a maxNum of 0 returns null.
            if (maxNum == 0)
            {
                return null;
            }

            List<int> dataLists = new List<int>();
            for (int i = 0; i < maxNum; i++)
            {
                dataLists.Add(i);
            }
            List<int> dataRandomList = new List<int>();
            List<int> returnList = new List<int>();
            int nleft = 0;
            // When more values are asked for than exist, whole shuffled permutations are added
            // first. Example: maxNum 3, num 7 gives two shuffles of {0, 1, 2}, with nleft = 1
            // extra random pick.
            if (num > dataLists.Count)
            {
                int m = num / dataLists.Count;
                nleft = num - dataLists.Count * m;
                for (int i = 0; i < m; i++)
                {
                    List<int> temp = new List<int>();
                    temp.Clear();
                    for (int j = 0; j < dataLists.Count; j++)
                    {
                        temp.Add(j);
                    }
                    while (temp.Count > 0)
                    {
                        int index = temp[Random.Range(0, temp.Count)];
                        returnList.Add(index);
                        temp.Remove(index);
                    }
                }
            }
            else
            {
                nleft = num;
            }

            // Remaining picks are drawn by rejection: duplicates are discarded until nleft
            // distinct values are collected.
            while (dataRandomList.Count < nleft)
            {
                int nIndex = Random.Range(0, dataLists.Count);
                if (0 == dataRandomList.Count)
                {
                    dataRandomList.Add(nIndex);
                }
                else if (!dataRandomList.Contains(nIndex))
                {
                    dataRandomList.Add(nIndex);
                }
            }
            returnList.AddRange(dataRandomList);
            return returnList;
        }

        /// <summary>
        /// 拖动错误后的一些提示
        /// </summary>
        public void ClickWrongMethod()
        {
            // Replays the speak tip, then waits for the last recorded voice length (0 if none has
            // played yet) before re-arming the gesture tip.
            PlayGuideTip();
            ChineseCharacterUtility.Invoke(RefSObject, CheckIsGuideOverTip, _speakTime);
        }

        /// <summary>
        /// 设置动画播完的回调
        /// </summary>
        /// <param name="animClipName"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public float SetAnimOver(string animClipName, System.Action action = null)
        {
            // If no clip matches the name exactly, the length is 0 and the callback is scheduled
            // with no delay.
            float time = GetAnimatorLength(TigerAnim_Animator, animClipName);
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                action?.Invoke();
            }, time);
            return time;
        }
        public float GetAnimatorLength(Animator animator, string name)
        {
            float time = 0;
            // Searches every clip in the controller by exact name and takes the first match.
            AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;
            foreach (AnimationClip clip in clips)
            {
                if (clip.name.Equals(name))
                {
                    time = clip.length;
                    break;
                }
            }
            return time;
        }
        /// <summary>
        /// 设置动画
        /// </summary>
        /// <param name="animName"></param>
        public void SetBoolAnim(string animName)
        {
            // All five tiger bools are cleared first, so only the requested state is left set.
            ResetAnim();
            TigerAnim_Animator.SetBool(animName, true);
        }
        public void ResetAnim()
        {
            TigerAnim_Animator.SetBool("Happy", false);
            TigerAnim_Animator.SetBool("Speak", false);
            TigerAnim_Animator.SetBool("ShakeHead", false);
            TigerAnim_Animator.SetBool("Idle", false);
            TigerAnim_Animator.SetBool("Fire", false);
        }
        /// <summary>
        /// 喷出玉米
        /// </summary>
        public float FireCornsEvent()
        {
            // Setting `_isFire` first prevents a pending PlayGuideTip callback from switching the
            // tiger back to Idle during the fire animation.
            _isFire = true;
            SetBoolAnim("Fire");
            IsPlayEf(FireEF, true);
            var fireTime = SetAnimOver("尾火虎_汉字-短_喷火");
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                Audio.Sound.Play("z_0x77ed.seg/audio/sound/sfxcgxzduan14904.ogg");
            }, 0.1f);

            // At 2 s the popcorn effect starts, a camera shake is requested and the desk corn is
            // hidden.
            ChineseCharacterUtility.Invoke(RefSObject, ()=> {
                IsPlayEf(PopcornRainEF, true);
                AppCore.Facade.SendNotification("scenecameracmds_shack_camera");
                CornsInDeskParent.gameObject.SetActive(false);
            }, 2f);

            // Returns the fire clip's length, so callers can wait until the animation is over.
            return fireTime;
        }
        /// <summary>
        /// 尾火虎消失
        /// </summary>
        public float HideTigger()
        {
            // The fixed 0.5 s is both the delay before the tiger is hidden and the value returned
            // to callers for sequencing.
            float time = 0.5f;
            SetBoolAnim("Idle");
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                CornsInDeskParent.gameObject.SetActive(false);
                if (DisappearEF)
                {
                    DisappearEF.SetActive(true);
                }
                TigerAnim.gameObject.SetActive(false);
            }, time);
            return time;
        }
        private void IsPlayEf(GameObject ef, bool enable, Transform parent = null, Vector3 pos = default)
        {
            if (!ef)
            {
                return;
            }
            // An already active effect is switched off first, so enabling it again goes through a
            // fresh activation.
            if (ef.activeInHierarchy)
            {
                ef.SetActive(false);
            }
            ef.SetActive(enable);
            // With a parent given, the effect is reparented and placed at `pos` in local space,
            // which defaults to zero.
            if (parent)
            {
                ef.transform.SetParent(parent);
                ef.transform.localPosition = pos;
            }
        }

        /// <summary>
        /// 递归获取某个物体的孩子
        /// </summary>
        /// <param name="target"></param>
        /// <param name="childName"></param>
        /// <returns></returns>
        protected Transform GetTransform(Transform target, string childName)
        {
            // A direct child (or a relative path) is checked first; otherwise the search goes
            // depth-first through the children and returns the first match, or null.
            var resultChild = target.Find(childName);
            if (resultChild != null)
                return resultChild;

            Transform resultTrans = null;
            for (var i = 0; i < target.childCount; i++) {
                resultChild = target.GetChild(i);
                resultTrans = GetTransform(resultChild, childName);

                if (resultTrans != null)
                    return resultTrans;
            }
            return null;
        }

        private bool _isTV;
        private bool _isBindTVButton;
        private ITimeHandler _playguideTip;
        private List<ITimeHandler> _playguideTips = new List<ITimeHandler>();
        private float _speakTime = 0;
        /// <summary>
        /// 标记尾火虎是否在说话
        /// </summary>
        private bool _isSpeak;

        /// <summary>
        /// 绑定TV事件
        /// </summary>
        private void BindTVButton()
        {
            if (_isTV)
            {
                _isBindTVButton = true;
                string configName = TVRemoteProxy.DefaultManifestName;

                // A new RemoteControlItemConfig component is added on each bind, with one entry
                // per carriage, all using the scene camera.
                RemoteControlItemConfig config = gameObject.AddComponent<RemoteControlItemConfig>();

                GameObject[] items = new GameObject[_carriageItems.Count];
                var cameraPorx = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
                Camera camera = cameraPorx.SceneCamera;
                for (int i = 0; i < _carriageItems.Count; i++)
                {
                    items[i] = _carriageItems[i].gameObject;

                    RemoteControlItemConfigInfo info = new RemoteControlItemConfigInfo();
                    info.item = items[i];
                    info.camera = camera;
                    config.configs.Add(info);
                }

                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", new object[] { configName, items});
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config", new object[] { configName, config });
                // Remote focus starts on the first remaining corn carriage when there is one.
                if (_cornsCarriageItems.Count > 0)
                {
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", new object[] { configName, _cornsCarriageItems[0].gameObject });
                }
            }
        }
        /// <summary>
        /// 解绑TV事件
        /// </summary>
        public void UnBindTVButton()
        {
            // Guards against calls after the widget's GameObject has been destroyed.
            if (gameObject == null)
            {
                return;
            }

            // Unbinding only happens after a matching BindTVButton, which is the only place
            // `_isBindTVButton` is set true.
            if (!_isBindTVButton)
            {
                return;
            }
            if (_isTV)
            {
                string configName = TVRemoteProxy.DefaultManifestName;
                GameObject[] items = new GameObject[_carriageItems.Count];
                for (int i = 0; i < _carriageItems.Count; i++)
                {
                    items[i] = _carriageItems[i].gameObject;
                }
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", new object[] { configName, items});
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", new object[] { configName});
                _isBindTVButton = false;
                // The remote cursor is hidden after the buttons are removed, so no stale selection
                // stays visible.
                RemoteControlManager.IsShowCursor = false;
            }
        }
    }
}
