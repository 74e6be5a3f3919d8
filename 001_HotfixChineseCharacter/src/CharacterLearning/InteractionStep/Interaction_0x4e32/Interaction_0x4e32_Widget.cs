/*
 * Runs a timed food-and-bamboo game after preparing a character effect. InitializeWord builds the
 * food templates, routes, show points and helper widgets from the Finder references, then loads
 * the character. Init starts two loops: DoPathMove sends one food along path1, waits, drops it
 * along path2 and repeats, while BamboosEnter slides a bamboo in and arms isClick. OnDown, reached
 * from the click panel or the TV Space button, consumes isClick and fires the bamboo.
 * succeedCount, which this class reads but never increments, selects tween durations, picks the
 * show point and ends the game once it exceeds 5.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.InformationSave;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e32
{
    public partial class Interaction_0x4e32_Widget : InteractionBaseWidget
    {

        /// <summary>
        /// 传送带上的食物
        /// </summary>
        public List<Chuan_FoodItem> foodPools;
        /// <summary>
        /// 竹签
        /// </summary>
        public List<GameObject> bamboos;
        /// <summary>
        /// 程序路径
        /// </summary>
        public List<Transform> path1;
        /// <summary>
        /// Route taken in NextPath to drop a food once its wait has expired.
        /// </summary>
        public List<Transform> path2;
        /// <summary>
        /// 正在点击竹签
        /// </summary>
        public bool isClick=false;

        /// <summary>
        /// Invoked 6.5 seconds after the ending starts in BamboosEnter (2 s and then 4.5 s). A null
        /// value is allowed.
        /// </summary>
        public Action overFunction;
        /// <summary>
        /// 成功烧烤数量
        /// </summary>
        public int succeedCount=0;
        /// <summary>
        /// 展示点
        /// </summary>
        public List<Transform> showPoints;
        /// <summary>
        /// 道具移动速度
        /// </summary>
        public float speed1 = 1.5f;
        /// <summary>
        /// SetSpeed halves each of these values and uses the result as a tween duration in seconds,
        /// so a larger value means slower motion: 1.5 gives 0.75 s.
        /// </summary>
        public float speed2 = 1.5f;
        public float speed3 = 1.5f;
        /// <summary>
        /// 是否进入关卡
        /// </summary>
        public bool isEnter=false;
        /// <summary>
        /// 是否需要引导
        /// </summary>
        public bool isNeedGuide;
        /// <summary>
        /// 引导widget
        /// </summary>
        public Chuan_Guide chuanGudie;
        /// <summary>
        /// 厨师widget
        /// </summary>
        public Chuan_Role role;
        /// <summary>
        /// 慢速间隔
        /// </summary>
        public float slowInterval;
        /// <summary>
        /// 快速间隔
        /// </summary>
        public float fastInterval;
        /// <summary>
        /// 食物烤制特效
        /// </summary>
        public List<GameObject> foodEffects;
        /// <summary>
        /// 当前食物
        /// </summary>
        public Chuan_FoodItem currentFood;
        /// <summary>
        /// SetSpeed refreshes both fields at the start of every DoPathMove. The path tweens and
        /// NextPath read them afterwards.
        /// </summary>
        private float _speed;
        private float _intervalTime;
        public const string AB = null;

        public void SetWord(string word)
        {
            InitializeWord(word);
        }

        protected void InitializeWord(string word)
        {
            base.Initialize();

            // Registers the TV remote handler, and OnDispose removes it again. Both calls do
            // nothing when not running on TV.
            TVListenSwitch(true);

            // Each entry pairs a food group with the material to switch to and the renderers that
            // receive it. Pools 3 and 4 pass one renderer each, and the others pass four.
            foodPools = new List<Chuan_FoodItem>()
            {
                AddWidget<Chuan_FoodItem>(ChuFoodPools0.transform).SetData(this,AppCore.Res.Load<Material>("z_0x4e32.seg/materials/新汉字-新字教学-第31课道具-肉块.mat").Result,new MeshRenderer[]{ChuRenderers0.GetComponent<MeshRenderer>(),ChuRenderers1.GetComponent<MeshRenderer>(),ChuRenderers2.GetComponent<MeshRenderer>(),ChuRenderers3.GetComponent<MeshRenderer>()}),
                AddWidget<Chuan_FoodItem>(ChuFoodPools1.transform).SetData(this,AppCore.Res.Load<Material>("z_0x4e32.seg/materials/新汉字-新字教学-第31课道具-花菜.mat").Result,new MeshRenderer[]{ChuRenderers0_Clone.GetComponent<MeshRenderer>(),ChuRenderers1_Clone.GetComponent<MeshRenderer>(),ChuRenderers2_Clone.GetComponent<MeshRenderer>(),ChuRenderers3_Clone.GetComponent<MeshRenderer>()}),
                AddWidget<Chuan_FoodItem>(ChuFoodPools2.transform).SetData(this,AppCore.Res.Load<Material>("z_0x4e32.seg/materials/新汉字-新字教学-第31课道具-土豆块.mat").Result,new MeshRenderer[]{ChuRenderers0_Clone_Clone.GetComponent<MeshRenderer>(),ChuRenderers1_Clone_Clone.GetComponent<MeshRenderer>(),ChuRenderers2_Clone_Clone.GetComponent<MeshRenderer>(),ChuRenderers3_Clone_Clone.GetComponent<MeshRenderer>()}),
                AddWidget<Chuan_FoodItem>(ChuFoodPools3.transform).SetData(this,AppCore.Res.Load<Material>("z_0x4e32.seg/materials/新汉字-新字教学-第31课道具-鱼.mat").Result,new MeshRenderer[]{ChuRenderers0_Clone_Clone_Clone.GetComponent<MeshRenderer>()}),
                AddWidget<Chuan_FoodItem>(ChuFoodPools4.transform).SetData(this,AppCore.Res.Load<Material>("z_0x4e32.seg/materials/新汉字-新字教学-第31课道具-香肠.mat").Result,new MeshRenderer[]{ChuRenderers0_Clone_Clone_Clone_Clone.GetComponent<MeshRenderer>()}),
                AddWidget<Chuan_FoodItem>(ChuFoodPools5.transform).SetData(this,AppCore.Res.Load<Material>("z_0x4e32.seg/materials/新汉字-新字教学-第31课道具-豆腐.mat").Result,new MeshRenderer[]{ChuRenderers0_Clone_Clone_Clone_Clone_Clone.GetComponent<MeshRenderer>(),ChuRenderers1_Clone_Clone_Clone.GetComponent<MeshRenderer>(), ChuRenderers2_Clone_Clone_Clone.GetComponent<MeshRenderer>(),ChuRenderers3_Clone_Clone_Clone.GetComponent<MeshRenderer>()}),
            };
            bamboos = new List<GameObject>()
            {
                ChuBamboos0,
                ChuBamboos1,
                ChuBamboos2,
            };
            // The order matters because path1[0] is the spawn point and DOPath visits the points
            // in list order.
            path1=new List<Transform>()
            {
                ChuPath10.transform,
                ChuPath11.transform,
                ChuPath12.transform,
                ChuPath13.transform,
                ChuPath14.transform,
            };
            path2=new List<Transform>()
            {
                ChuPath20.transform,
                ChuPath21.transform,
                ChuPath22.transform,
                ChuPath23.transform,
            };
            showPoints=new List<Transform>()
            {
                ChuShowPoints0.transform,
                ChuShowPoints1.transform,
                ChuShowPoints2.transform,
                ChuShowPoints3.transform,
                ChuShowPoints4.transform,
                ChuShowPoints5.transform,
            };
            chuanGudie=AddWidget<Chuan_Guide>(Guide.transform);
            role=AddWidget<Chuan_Role>(Role.transform);
            // Kept in the same order as foodPools. GetFoodEffect finds entries by name, not by
            // index.
            foodEffects=new List<GameObject>()
            {
                ChuFoodPools0,
                ChuFoodPools1,
                ChuFoodPools2,
                ChuFoodPools3,
                ChuFoodPools4,
                ChuFoodPools5,
            };
            AddWidget<Chuan_NextTrigger>(Cube.transform).SetData(this);
            // The fill color #CF4E3E arrives through the parameter named outname, while the
            // outline is set to white.
            LoadCharacter(word,Word.transform, "#CF4E3E");
        }

        private void LoadCharacter(string name, Transform parent, string outname)
        {
            // The parent is active only during setup and is deactivated at the end, so the
            // character stays hidden until PlayWord reactivates Word.
            parent.gameObject.SetActive(true);
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            GameObject go = UnityEngine.Object.Instantiate(AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result, parent);
            CharacterEffectWidget widget = AddWidget<CharacterEffectWidget>(go.transform);
            widget.GetCharacterEffect(name, CharacterEffectType.少位移字);
            Color outColor = Color.white;
            Color faceColor = Color.white;
            ColorUtility.TryParseHtmlString(outname, out faceColor);
            ColorUtility.TryParseHtmlString("#FFFFFF", out outColor);
            widget.SetFaceColor(faceColor);
            widget.SetOutLineColor(outColor);
            parent.gameObject.SetActive(false);
        }

        public void Init(string word)
        {
            // Hides the role, registers this widget with the click panel, and starts the first
            // food and the first bamboo. isNeedGuide is set afterwards, but NextPath reads it only
            // after the first path tween completes, so it is already true by then.
            role.Idle();
            role.Hide();
            DashedLine.SetActive(true);
            AppCore.Facade.SendNotification("z_0x7247cmds_set_click_panel",this);
            DoPathMove();
            BamboosEnter();
            isNeedGuide=true;
        }

        public void MoveCameraOnStart()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint2.transform,0.5f);
        }

        public void OnDown()
        {
            // isClick is set when a bamboo finishes entering or when the guide starts. Clearing it
            // here means one press fires one bamboo.
            if(!isClick)
                return;
            isClick=false;
            Shoot();
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            // Only the first accepted press turns off the guide for later foods and marks the
            // guide game as started.
            if(isNeedGuide)
            {
                isNeedGuide=false;
                chuanGudie.isGameStart=true;
            }
        }
        /// <summary>
        /// 获取一个竹签
        /// </summary>
        /// <returns></returns>
        public GameObject GetRandomBamboos()
        {
            // The copy is parented to this widget, becomes MoveBamboos and is positioned through
            // SetLocalPosition with the name 初始.
            GameObject random= GameObject.Instantiate(bamboos.GetRandom().gameObject,transform);
            MoveBamboos=random.transform.gameObject;
            MoveBamboos.transform.SetLocalPosition("初始");
            return random;
        }
        /// <summary>
        /// 发射竹签
        /// </summary>
        public void Shoot()
        {
            // The target comes from GetLocalPosition with the name 离开. SetLink kills the 0.6 s
            // linear tween if the bamboo is destroyed.
            var target=MoveBamboos.transform.GetLocalPosition("离开");
            Audio.Sound.Play("z_0x4e32.seg/audio/sound/sfxcgxzchuan11403.ogg");
            MoveBamboos.transform.DOMove(target,0.6f).SetEase(Ease.Linear).SetLink(MoveBamboos.gameObject);
        }
        /// <summary>
        /// 竹签进入
        /// </summary>
        public void BamboosEnter(Action action =null)
        {
            // Once succeedCount exceeds 5, no new bamboo is spawned. The dashed line and hint go
            // away, the role appears after 2 s, and 4.5 s later overFunction runs, the role hides
            // and the sound is stopped.
            if(succeedCount>5)
            {
                DashedLine.SetActive(false);
                chuanGudie.StopHint();
                ChineseCharacterUtility.Invoke(RefSObject, () => {
                    role.Show();
                    ChineseCharacterUtility.Invoke(RefSObject, () => {
                        overFunction?.Invoke();
                        role.Hide();
                        var info = Audio.Sound.GetInfo("z_0x4e32.seg/audio/sound/sfxcgxzchuan11401.ogg");
                        info?.Stop(false, true);
                    }, 4.5f);
                }, 2f);
                // Set at once, before the delayed callbacks, so OnPressTVButton stops forwarding
                // presses to the guide.
                chuanGudie.isGameStart = false;
                return;
            }
            GetRandomBamboos();
            // isClick is armed only when the 0.2 s entry tween completes, so presses during the
            // slide are ignored. The optional action runs at the same point.
            MoveBamboos.transform.DOMove(MoveBamboos.transform.GetLocalPosition("进入"),0.2f).SetLink(MoveBamboos.gameObject).OnComplete(()=>
            {
                    isClick=true;
                    action?.Invoke();
            });
        }

        /// <summary>
        /// 获得随机1个食物
        /// </summary>
        public GameObject GetRandomFood()
        {
            // Returning null while a food is active keeps at most one food moving, and DoPathMove
            // treats null as nothing to do.
            if(currentFood!=null)
                return null;
            Chuan_FoodItem target=foodPools.GetRandom();
            // The copy gets its own Chuan_FoodItem but reuses the template's material and renderer
            // array. It is then shown and placed at the first waypoint.
            currentFood = AddWidget<Chuan_FoodItem>(GameObject.Instantiate(target.gameObject,transform).transform).SetData(this,target.changeMaterial,target.renderers);
            currentFood.gameObject.SetActive(true);
            currentFood.transform.position = path1[0].position;
            return currentFood.gameObject;
        }

        /// <summary>
        /// 进入
        /// </summary>
        public void DoPathMove()
        {
            // Clearing isEnter re-arms the loop in NextPath. SetSpeed runs before the tween so
            // that its duration reflects the current succeedCount.
            isEnter=false;
            SetSpeed();
            GameObject random=GetRandomFood();
            if(random==null)
                return;
            List<Vector3> targets1 = new List<Vector3>();
            
            for (int i = 0; i < path1.Count; i++)
            {
                targets1.Add(path1[i].position);
            }

            Audio.Sound.Play("z_0x4e32.seg/audio/sound/sfxcgxzchuan11404.ogg");
            // This leg eases out over _speed seconds, and on completion NextPath waits
            // _intervalTime before the drop. For example, with succeedCount 0 and speed1 1.5, the
            // leg takes 0.75 s and is followed by slowInterval.
            random.transform.DOPath(targets1.ToArray(), _speed, PathType.Linear).
                SetEase(Ease.OutQuart).SetLink(random.gameObject).OnComplete(()=> 
                    ChineseCharacterUtility.StartCor(RefSObject, NextPath(_intervalTime,targets1,random)));
        }

        IEnumerator NextPath(float interval, List<Vector3> v3s, GameObject obj)
        {
            float time = 0;
            // If isEnter turns true during the wait, the loop exits without dropping the food or
            // starting another.
            while (!isEnter)
            {
                time+=Time.deltaTime;
                if(time>=interval)
                {
                    // While the guide is pending, the food stays at the end of path1, clicking is
                    // enabled and the guide starts. The coroutine then exits without queueing
                    // another food.
                    if(isNeedGuide)
                    {
                        isClick = true;
                        chuanGudie.StartGuide();
                        yield break;
                    }
                    
                    // Reuses the list passed in, overwriting its path1 points with path2's points.
                    v3s.Clear();
                    for (int i = 0; i < path2.Count; i++)
                    {
                        v3s.Add(path2[i].position);
                    }
                    obj.transform.DOPath(v3s.ToArray(), _speed, PathType.Linear).
                        SetEase(Ease.InQuart).SetLink(obj.gameObject);
                    // Waiting exactly the tween duration lets the drop finish before destruction.
                    // currentFood must be cleared before DoPathMove runs, otherwise GetRandomFood
                    // returns null and the loop stops.
                    yield return ILRuntime.Redstone.Coro.Wait(_speed);
                    obj.DestroySelf();
                    currentFood = null;// 食物下落后，重置当前食物
                    yield return ILRuntime.Redstone.Coro.Wait(0.3f);
                    // isEnter is checked again because it may have changed during the 0.3 s pause.
                    if(!isEnter)
                    {
                        DoPathMove();
                    }  
                    yield break;
                }
                yield return null;
            }
        }
        /// <summary>
        /// 设置
        /// </summary>
        private void SetSpeed()
        {
            // The tiers are: succeedCount 0 to 1 uses speed1 with slowInterval, 2 to 4 uses speed2
            // with fastInterval, and any other value uses speed3 with fastInterval. For example,
            // succeedCount 3 with speed2 1.5 gives a 0.75 s tween.
            if(succeedCount>=0&&succeedCount<=1)
            {
                _speed = speed1/2f;
                _intervalTime = slowInterval;
            }
            else if(succeedCount>=2&&succeedCount<=4)
            {
                _speed = speed2/2f;
                _intervalTime = fastInterval;
            }
            else
            {
                _speed = speed3/2f;
                _intervalTime = fastInterval;
            }
        }
        /// <summary>
        /// 获取目标点
        /// </summary>
        /// <returns></returns>
        public Transform GetTargetPoint()
        {
            // Indexes the list directly, so only succeedCount values 0 to 5 have a matching show
            // point.
            return showPoints[succeedCount];
        }
        /// <summary>
        /// 再次播放字
        /// </summary>
        public void PlayWord()
        {
            // Deactivating and then reactivating makes Unity call OnEnable again on Word and its
            // children.
            Word.SetActive(false);
            Word.SetActive(true);
        }

        public void GetFoodEffect(Transform foodName, Transform parent)
        {
            // Trim treats "(Clone)" as a set of characters and strips any of them from both ends.
            // The remainder is matched as a substring of the effect names, and the first match is
            // cloned under parent.
            string name = foodName.name.Trim("(Clone)".ToCharArray());
            GameObject gobj = this.foodEffects.Find(x => x.name.Contains(name));
            GameObject.Instantiate(gobj, parent);
        }

        private void OnPressTVButton(object buttonObject)
        {
            // 不是默认遥控器就返回
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
                return;
            // Space leads to the same OnDown as a tap. Once the guide game has started, the press
            // is also forwarded to the guide as a down followed by an up.
            if ((RemoteControlButton)buttonObject == RemoteControlButton.Space)
            {
                OnDown();
                if (chuanGudie.isGameStart == true)//如果引导开始,直接下
                {
                    chuanGudie.OnDown();
                    chuanGudie.OnUp();
                }
            }
        }

        private void TVListenSwitch(bool enable)
        {
            // When not on TV, neither registration nor removal takes place.
            if (!ChineseCharacterUtility.IsTV())
                return;
            if (enable)
            {
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            }
            else
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            }
        }

        protected override void OnDispose()
        {
            // Removes the TV handler after base disposal, pairing with the registration made in
            // InitializeWord.
            base.OnDispose();
            TVListenSwitch(false);
        }
    }
}
