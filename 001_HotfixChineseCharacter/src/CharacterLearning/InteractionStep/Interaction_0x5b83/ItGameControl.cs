/*
 * Runs a feeding minigame in which a hook carries one food at a time and the player taps the
 * animal that wants it. InitGame builds the food queue with the guide food first, starts the door
 * sequence that walks the animals in, and caches the camera and the TV flag. StartGame then builds
 * the hook's plane and loads the first food through FoodFlyToHook. Taps reach ClickAnimalMethod
 * through OnDown or ClickAnimal: a matching food is eaten and the next one is loaded, while a
 * wrong one sends the hook back empty. _isClick and _isMoveHook gate input while the hook
 * animates, and JudgeGameOver replays the door sequence in its ending form once the count of fed
 * animals equals the array length.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using Babybus.Evo.Rope;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5b83
{
    /// <summary>
    /// 游戏控制器
    /// </summary>
    public class ItGameControl : MonoUpdateGesture
    {
        #region 自动变量

        /// <summary>
        /// Assigned only by FindOutside, so it stays null until that is called.
        /// </summary>
        public Transform Quad { get; private set; }
        #endregion
        
        public Action finishAction = null;//引导结束回调
        
        /// <summary>
        /// OnDown looks animals up by the name of the hit collider's GameObject, so the keys must
        /// match those names or the lookup throws.
        /// </summary>
        public Dictionary<string, ItAnimalItem> animalsDic;//动物的字典

        /// <summary>
        /// AnimalComeToTarget uses index 0 as the left door and index 1 as the right one, so at
        /// least two entries are expected.
        /// </summary>
        public ItDoorControl[] doorControls;//小门的组件

        public ItHookControl hookControl;
        
        /// <summary>
        /// Filled from itAnimalItems in InitGame; an animal is removed once its food has been
        /// delivered.
        /// </summary>
        private List<ItAnimalItem> _animalItems = new List<ItAnimalItem>();
       
        /// <summary>
        /// AnimalComeToTarget addresses indices 0 to 4 directly, so the array is expected to hold
        /// five animals.
        /// </summary>
        public ItAnimalItem[] itAnimalItems;

        /// <summary>
        /// Animals not yet fed. A correct feed removes one, and the think boxes, TV buttons and the
        /// current wanted animal are chosen only from this list.
        /// </summary>
        private List<ItAnimalItem> _unEatAnimalItems;
        
        public ItFoodType guideFoodType = ItFoodType.Fish;//引导第一次给的食物类型

        [SerializeField]
        private ItFoodType _curFoodType = ItFoodType.None;//当前食物类型

        private List<ItFoodType> _foodOrderList = new List<ItFoodType>();//食物的顺序列表

        private Transform _hookFood;//食物
        /// <summary>
        /// Incremented by JudgeGameOver after each fed animal walks back; reaching
        /// itAnimalItems.Length ends the game.
        /// </summary>
        private int _eatNum;//吃的数量

        /// <summary>
        /// The first uneaten animal that wants the current food, set in FoodFlyToHook. ShowGesture
        /// points at its mouth and BindTVButton preselects it.
        /// </summary>
        private ItAnimalItem _curWantEatAnim;
        
        /// <summary>
        /// Built in StartGame. GetAnimPosInPlane projects onto it, so it must exist before any tap
        /// is handled.
        /// </summary>
        public Plane plane;//这个鱼钩所在的平面
        private float _rayPlaneDis;//与平面的距离
        
        /// <summary>
        /// Set after the first correct feed. Until then gesture tips start at once instead of after
        /// the default delay.
        /// </summary>
        private bool _isGuideOver = false;//第一次食物吃完没
        /// <summary>
        /// Becomes true 0.2 s after the first food reaches the hook and is never reset here; OnDown
        /// and ClickAnimal ignore input before that.
        /// </summary>
        private bool _isClick = false;//点击
        /// <summary>
        /// True while the hook rotates, extends or shrinks. It is cleared by the shrink callbacks
        /// or by FoodFlyToHook's delayed step.
        /// </summary>
        private bool _isMoveHook = false;//移动鱼钩
        private bool _isClickQuad = false;//点击地板
        private bool _isClickAninmal = false;//点击动物
        /// <summary>
        /// Set by JudgeGameOver; it switches AnimalComeToTarget to its ending branch and sound.
        /// </summary>
        private bool _isGameOver = false;//游戏结束

        private Camera _mainCamera;//主相机
        
        /// <summary>
        /// Handles from InvokeRepeating. They are replaced on each InvokeGestureTip call and
        /// cancelled by CancelGestureInvoke.
        /// </summary>
        private List<ITimeHandler> _handleList = new List<ITimeHandler>();
        private ITimeHandler _handle;//用来提示时间思考
        
        #region 遥控器
        private bool _isTV;
        /// <summary>
        /// Lets UnBindTVButton skip removal unless BindTVButton has added buttons.
        /// </summary>
        private bool _isBindTVButton;//是否绑定按钮
        #endregion
        
        protected ItGameControl(Transform transform) : base(transform)
        {

        }

        public void InitGame()
        {
            // Copies the array so that feeds can remove animals without touching itAnimalItems.
            _unEatAnimalItems = new List<ItAnimalItem>(itAnimalItems);//初始化未吃的动物
            
            //食物的顺序lsit初始添加
            var guideFoodIndex = (int)guideFoodType;
            for (int i = 0; i < itAnimalItems.Length; i++)
            {
                if ((int)(itAnimalItems[i].wantFoodType) != guideFoodIndex)//相反
                {
                    _foodOrderList.Add(itAnimalItems[i].wantFoodType);
                }
            }
            ChineseCharacterUtility.OutOfOrder(_foodOrderList);//打乱
            // Example: if the animals want Fish, Bone, Radish, Grass and Bone and the guide food
            // is Fish, the shuffled list might be Grass, Bone, Bone, Radish, and the insert makes
            // it Fish, Grass, Bone, Bone, Radish. Every animal wanting the guide food is skipped
            // above, but the guide food goes in only once.
            _foodOrderList.Insert(0, guideFoodType);//插到第一个

            // _isGameOver is still false here, so the entry branch of the door sequence runs.
            ChineseCharacterUtility.StartCor(RefSObject,AnimalComeToTarget());//动物移动到目标点

            _animalItems.AddRange(itAnimalItems);

            // Cached for the screen-point ray in OnDown.
            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;

            _isTV = ChineseCharacterUtility.IsTV();
        }
        
        /// <summary>
        /// Opens every door 0.1 s apart, sends the animals through the two doors, waits, then
        /// closes the doors. In the ending run it also hides each animal's happy effect afterwards.
        /// </summary>
        IEnumerator AnimalComeToTarget()
        {
            if (!_isGameOver)
            {
                Audio.Sound.Play("z_0x5b83.seg/audio/sound/sfxcgxzta13701.ogg",false);//哆哆嗦嗦
            }
            else
            {
                Audio.Sound.Play("z_0x5b83.seg/audio/sound/sfxcgxzta13709.ogg",false);//开心
            }
            
            //打开门
            for (int i = 0; i < doorControls.Length; i++)
            {
                Log.Info("开门");
                doorControls[i].OpenDoor();
                yield return Coro.Wait(0.1f);
            }

            if (!_isGameOver)
            {
                //从左边出动物
                Log.Info($"动物出现");
                //左边的
                for (int i = 0; i < itAnimalItems.Length/2; i++)
                {
                    // Pairs come in from both ends. With five animals Length/2 is 2, so i=0 sends
                    // 0 and 4, i=1 sends 1 and 3, and the call after the loop sends the middle
                    // animal, index 2, through the left door.
                    itAnimalItems[i].ComeMethod(doorControls[0], _isGameOver);//左边门开
                    itAnimalItems[itAnimalItems.Length-1-i].ComeMethod(doorControls[1], _isGameOver);//右边门开
                    yield return Coro.Wait(0.2f);
                }

                itAnimalItems[2].ComeMethod(doorControls[0], _isGameOver);
            }
            else//如果游戏结束了
            {
                //第三个
                itAnimalItems[2].ComeMethod(doorControls[1], _isGameOver);
                // The ending order runs outward from the middle: index 2 first, then 1 and 3, then
                // 0 and 4, each pair split between the two doors.
                yield return Coro.Wait(0.3f);
                //左边门出第二个
                itAnimalItems[1].ComeMethod(doorControls[0], _isGameOver);
                itAnimalItems[3].ComeMethod(doorControls[1], _isGameOver);
                yield return Coro.Wait(0.5f);
                itAnimalItems[0].ComeMethod(doorControls[0], _isGameOver);
                itAnimalItems[4].ComeMethod(doorControls[1], _isGameOver);
            }
            yield return Coro.Wait(0.6f);
            //关门
            for (int i = 0; i < doorControls.Length; i++)
            {
                doorControls[i].CloseDoor();
            }

            if (_isGameOver)
            {
                yield return Coro.Wait(0.25f);
                foreach (var t in itAnimalItems)
                {
                    t.HappyEF.Hide();
                }
            }
        }


        /// <summary>
        /// 游戏开始
        /// </summary>
        public void StartGame()
        {
            // Uses the hook parent's up axis as the normal, so tapped points are flattened into
            // the plane the hook moves in.
            plane = new Plane(hookControl.IronHook.parent.up,hookControl.IronHook.parent.position);
            
            hookControl.SetHookLayer(12); // 开启 Eat
            // Loads the guide food, which is always first in the queue.
            FoodFlyToHook();
        }

        /// <summary>
        /// 获取射线平面内的动物位置
        /// </summary>
        /// <param name="hitPos"></param>
        public Vector3 GetAnimPosInPlane(Vector3 hitPos)
        {
            //让这动物发射射线去检测他与这个平面的交点
            Ray ray = new Ray(hitPos, Vector3.up * 5);
            // The return value is ignored. Ray normalizes its direction, so the factor 5 has no
            // effect. A point above the plane gives a negative distance, which still lands on the
            // plane; only a ray parallel to the plane leaves the point at hitPos.
            plane.Raycast(ray, out _rayPlaneDis);
            hitPos = ray.GetPoint(_rayPlaneDis);
            return hitPos;
        }

        protected override void OnDown()
        {
            // Input is ignored until the first food is ready and while the hook is in motion.
            if (!_isClick || _isMoveHook)
            {
                return;
            }
            // RaycastAll returns hits in no set order, up to 50 units from the camera.
            RaycastHit[] hits = Physics.RaycastAll(_mainCamera.ScreenPointToRay(Input.mousePosition), 50);

            Vector3 pos = Vector3.zero;

            
            // Both flags are reset on every tap, so a miss leaves the hook where it is.
            _isClickAninmal = false;
            _isClickQuad = false;
            
            for (var i = 0; i < hits.Length; i++)
            {
                Log.Info($"点击到:{hits[i].transform.name}");
                // An animal hit wins even if a Quad hit came earlier in the array, because the
                // method returns here.
                if (hits[i].transform.CompareTag("Respawn"))
                {
                    CancelGestureInvoke();
                    _isClickAninmal = true;
                    pos = GetAnimPosInPlane(hits[i].transform.position);
                    Log.Info($"点击到动物{hits[i].transform.name}");
                    ItAnimalItem itAnimal = animalsDic[hits[i].collider.gameObject.name];
                    ClickAnimalMethod(itAnimal,pos);
                    return;
                }

                // With several Quad hits, the last one in the array decides the target point.
                if (hits[i].transform.name.Equals("Quad"))
                {
                    _isClickQuad = true;
                    pos = GetAnimPosInPlane(hits[i].point);
                }
            }
            //如果点击地形，并且没点击动物，鱼钩要去点击的地方
            if (_isClickQuad && !_isClickAninmal)
            {
                CancelGestureInvoke();
                //鱼钩移动过去
                _isMoveHook = true;
                // Tapping the ground only swings the hook there and pulls it back without feeding,
                // then restarts the tip timer.
                hookControl.RotateToAnimal(pos, () =>
                {
                    // 缩放鱼钩
                    hookControl.ShrinkHook(false, () =>
                    {
                        _isMoveHook = false;
                        if (!_isGuideOver)
                        {
                            InvokeGestureTip(0);
                        }
                        else
                        {
                            InvokeGestureTip();
                        }
                    });
                });
            }
        }

        /// <summary>
        /// 专门给引导提供点击动物方法
        /// </summary>
        /// <param name="itAnimal"></param>
        public void ClickAnimal(ItAnimalItem itAnimal,Vector3 pos)
        {
            // Same guards as OnDown, so a guide-driven click cannot interrupt a hook movement.
            if (!_isClick || _isMoveHook)
            {
                return;
            }
            CancelGestureInvoke();
            ClickAnimalMethod(itAnimal,pos);
        }

        /// <summary>
        /// 点击动物出发方法
        /// </summary>
        /// <param name="itAnimal"></param>
        public void ClickAnimalMethod(ItAnimalItem itAnimal,Vector3 pos)
        {
            // The collider goes off first so that a raycast cannot pick this animal again while
            // the feed runs.
            itAnimal.SetCollider(false);
            for (int i = 0; i < _unEatAnimalItems.Count; i++)
            {
                _unEatAnimalItems[i].HideThinkBox(0.2f);
            }
            // Remote buttons are removed while the hook moves. A wrong feed rebinds them in its
            // shrink callback, and a correct one rebinds them through FoodFlyToHook.
            UnBindTVButton();
            _isMoveHook = true;
            hookControl.RotateToAnimal(pos, () =>
            {
                //如果喂的食物和动物想吃的一样
                if (itAnimal.wantFoodType == _curFoodType)
                {
                    //鱼钩向前
                    hookControl.PutFoodHook(0.1f, () =>
                    {
                        // Removed before the next food is chosen, so FoodFlyToHook and
                        // BindTVButton no longer see this animal.
                        _unEatAnimalItems.Remove(itAnimal);
                        // 缩放鱼钩
                        hookControl.ShrinkHook(true, () =>
                        {
                            if (!_isGuideOver)
                            {
                                _isGuideOver = true;//引导结束了
                            }
                            // After the last food the queue is empty, so FoodFlyToHook returns at
                            // once, _isMoveHook stays true and further taps are ignored.
                            FoodFlyToHook();
                        });
                        // Kept in a local so the tweens below keep acting on this piece after
                        // FoodFlyToHook assigns the next food to _hookFood.
                        var eatFood = _hookFood;

                        eatFood.SetParent(itAnimal.MouthPosTF);
                        // SetLink ties each tween to the food's GameObject, so the tween is killed
                        // if that object is destroyed.
                        eatFood.DOLocalMove(Vector3.zero, 0.5f).SetLink(eatFood.gameObject);
                        eatFood.DOScale(Vector3.zero, 0.5f).SetLink(eatFood.gameObject).OnComplete(()=>
                        {
                            eatFood.gameObject.SetActive(false);
                        });
                        
                        itAnimal.EatMethod(()=>
                        {
                            // The eaten count only rises once the animal has finished eating and
                            // walked back.
                            itAnimal.BackMethod(JudgeGameOver);
                        });
                        _animalItems.Remove(itAnimal);
                    });
                }
                //喂的食物和动物想吃的不一样
                else
                {
                    //鱼钩收回去
                    hookControl.ShrinkHook(false,() =>
                    {
                        _isMoveHook = false;
                        BindTVButton();
                        if (!_isGuideOver)
                        {
                            InvokeGestureTip(0);
                        }
                        else
                        {
                            InvokeGestureTip();
                        }
                    });
                    // The refusal animation runs alongside the hook retracting, not after it.
                    itAnimal.DontEatMethod();
                }
            });
        }
        /// <summary>
        /// 判断游戏结束返回
        /// </summary>
        void JudgeGameOver()
        {
            _eatNum++;
            // Example: with five animals the fifth return makes _eatNum 5, which matches the array
            // length and ends the game.
            if (_eatNum == itAnimalItems.Length)
            {
                _isGameOver = true;
                //有一定的移动，要动物回去它的初始位置
                for (int i = 0; i < itAnimalItems.Length; i++)
                {
                    itAnimalItems[i].ResetPos();
                }

                // After 0.5 s the ending door sequence starts and finishAction fires in the same
                // step.
                ChineseCharacterUtility.Invoke(RefSObject,() =>
                {
                    ChineseCharacterUtility.StartCor(RefSObject,AnimalComeToTarget());
                    finishAction?.Invoke();
                }, 0.5f);
            }
        }

        /// <summary>
        /// 食物飞到鱼钩上（第一食物在引导处放）
        /// </summary>
        /// <param name="callback"></param>
        public void FoodFlyToHook(TweenCallback callback = null)
        {
            // An empty queue means every food has been handed out, so nothing is loaded.
            if (_foodOrderList.Count == 0)
            {
                return;
            }
            // Takes the head of the queue, so foods come in the order built by InitGame.
            _curFoodType = _foodOrderList[0];
            _foodOrderList.RemoveAt(0);
            
            hookControl.ShowFood(_curFoodType);
            
            _hookFood = hookControl.CurHookFood;
            // Unity's bool conversion also catches a destroyed Transform.
            if (!_hookFood)
            {
                Log.Info("食物为空！");
                return;
            }
            // Puts the food on layer 12, the layer StartGame sets on the hook.
            _hookFood.gameObject.layer = 12;
            // Reads _curFoodType, so it must run after the assignment above.
            GetHookVec2();
            hookControl.GetFoodHook(0.1f, () =>
            {
                // Only the first uneaten animal that wants this food gets the think box and
                // becomes the tip target.
                for (var i = 0; i < _unEatAnimalItems.Count; i++)
                {
                    if (_unEatAnimalItems[i].wantFoodType == _curFoodType)
                    {
                        _unEatAnimalItems[i].ShowThinkBox();
                        _curWantEatAnim = _unEatAnimalItems[i];
                        break;
                    }
                }

                // During the guide the tip appears at once; after it, the tip waits the default 5
                // s.
                if (!_isGuideOver)
                {
                    InvokeGestureTip(0);
                }
                else
                {
                    InvokeGestureTip();
                }
                
                // Taps and remote buttons are enabled only 0.2 s after the hook has taken the
                // food.
                ChineseCharacterUtility.Invoke(RefSObject,() =>
                {
                    _isClick = true;
                    _isMoveHook = false;
                    BindTVButton();
                    callback?.Invoke();
                }, 0.2f);
            });
        }

        /// <summary>
        /// 获取钩子长度
        /// </summary>
        public void GetHookVec2()
        {
            // ItFoodType.None and any other value leave hookVec2 as it was.
            switch(_curFoodType)
            {
                case ItFoodType.Bone:
                    hookControl.hookVec2 = new Vector2(22, 22);
                    break;
                case ItFoodType.Fish:
                    hookControl.hookVec2 = new Vector2(6, 6);
                    break;
                case ItFoodType.Radish:
                    hookControl.hookVec2 = new Vector2(8, 8);
                    break;
                case ItFoodType.Grass:
                    hookControl.hookVec2 = new Vector2(30, 30);
                    break;
            }
        }

        /// <summary>
        /// 隐藏全部动物（进入二级教学）
        /// </summary>
        public void HideAllAnimal()
        {
            // Layer 0 undoes the layer 12 set in StartGame.
            hookControl.SetHookLayer(0);
            for (int i = 0; i < itAnimalItems.Length; i++)
            {
                itAnimalItems[i].SetHide();
            }
        }

        /// <summary>
        /// 停止当前提示手势
        /// </summary>
        public void CancelGestureInvoke()
        {
            // Stops both the one-shot gesture and the repeating tip, and hides any guide already
            // on screen.
            ChineseCharacterUtility.CancelInvoke(_handle);
            ChineseCharacterUtility.CancelInvokeRepeating(_handleList);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// 停了多久 开始手势提示
        /// </summary>
        /// <param name="startTime"></param>
        public void InvokeGestureTip(float startTime = 5f)
        {
            // Example: with startTime 5, PlayTipSound fires at 5 s, 12 s, 19 s and so on, while
            // ShowGesture runs once at 5 s. Earlier handles are overwritten, so
            // CancelGestureInvoke should run first.
            _handleList = ChineseCharacterUtility.InvokeRepeating(RefSObject,PlayTipSound, startTime, 7f);
            _handle = ChineseCharacterUtility.Invoke(RefSObject,ShowGesture,startTime);
        }

        public void ShowGesture()
        {
            // Nothing is shown until FoodFlyToHook has found an animal for the current food.
            if (_curWantEatAnim != null)
            {
                Audio.Voice.Play("z_0x5b83.seg/audio/voice/vxzta002.ogg", false);
                // Places the click guide 0.3 units above the target animal's mouth.
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", _curWantEatAnim.MouthPosTF.position+ Vector3.up*0.3f);
            }
        }

        /// <summary>
        /// 播放提示音效
        /// </summary>
        public void PlayTipSound()
        {
        }
        
        #region 遥控器方法

        private void BindTVButton()
        {
            if (_isTV)
            {
                _isBindTVButton = true;
                string manifestName = TVRemoteProxy.DefaultManifestName;

                // A new config component is added on every bind.
                RemoteControlItemConfig remoteControlItemConfig = gameObject.AddComponent<RemoteControlItemConfig>();
                
                GameObject[] remoteControlItem = new GameObject[_unEatAnimalItems.Count];
                Camera camera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;//拿场景摄机
                
                for (var i = 0; i < _unEatAnimalItems.Count; i++)
                {
                    remoteControlItem[i] = _unEatAnimalItems[i].gameObject;
                    RemoteControlItemConfigInfo stt = new RemoteControlItemConfigInfo();
                    stt.item = remoteControlItem[i];
                    // Each animal is expected to have a child with this exact name; Find returning
                    // null would make this line throw.
                    stt.anchor = remoteControlItem[i].transform.Find("橙色字").gameObject;
                    stt.camera = camera;
                    remoteControlItemConfig.configs.Add(stt);
                }
                
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", manifestName, remoteControlItem);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config", manifestName, remoteControlItemConfig);
                // Relies on FoodFlyToHook having set _curWantEatAnim before the first bind.
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", manifestName, _curWantEatAnim.gameObject);//初始的时候遥控器选中
            }
        }

        public void UnBindTVButton()
        {
            // Unity's null check also catches a destroyed GameObject, such as during shutdown.
            if (gameObject == null)//防止Unity被退出报错
            {
                return;
            }
            if (!_isBindTVButton)
            {
                return;
            }
            if (_isTV)
            {
                string manifestName = TVRemoteProxy.DefaultManifestName;
                // Removes buttons for all animals, fed ones included, so buttons from any earlier
                // bind are covered.
                var remoteControlItem = new GameObject[itAnimalItems.Length];
                for (var i = 0; i < itAnimalItems.Length; i++)
                {
                    remoteControlItem[i] = itAnimalItems[i].gameObject;
                }
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", manifestName, remoteControlItem);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", manifestName);
                _isBindTVButton = false;
                RemoteControlManager.IsShowCursor = false;
            }
        }
        #endregion

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
            // Looks the ground object up by a fixed path under outParent; OnDown matches Quad hits
            // by name, not through this property.
            Quad = BaseView.FindObject("书页内容/新汉字-新字教学-第27课场景-汉字它-地形/Quad", outParent).transform;
        }
    }
}
