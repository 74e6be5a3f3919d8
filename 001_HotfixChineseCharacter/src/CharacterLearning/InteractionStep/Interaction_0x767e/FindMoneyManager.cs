/*
 * Runs a minigame in which the player drags a dog to sand holes that hide money. Reaching a hole
 * plays a dig sequence: the sand rises, the money jumps, the pot opens, and the money flies to the
 * progress bar. The game ends once every chosen hole has been counted. InitFinder gathers the
 * scene objects, and InitGame picks the holes and loads the character effect. SetStartDrag then
 * moves the camera and shows the bar before dragging starts. The manager and dogControl share
 * currentMoneyPos, whose entry 0 is the next target. isGuideOver switches between guided mode,
 * where only that first target counts, and free mode, where the nearest hole counts. Hint timers
 * restart when the pointer goes up and are cancelled when it goes down or the game ends.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using static Hotfix.AppCore;
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;
using App.Main;
using static XPI.Res;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using Hotfix.ChineseCharacter;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x767e
{
    public class FindMoneyManager : BaseWidgetWithSObject
    {

        public Transform CameraPointTF { get ; private set; }
        public GameObject DigEF { get ; private set; }
        public GameObject ShowMoneyEF { get ; private set; }
        public GameObject TipEF { get ; private set; }
        /// <summary>
        /// Target holes in play, filled by GetRandomHideMoneyPos with the guide hole at index 0.
        /// Removing an entry shifts the rest down, so index 0 is always the next hint and arrow
        /// target. An empty list makes JudgeDogPos return -1 and makes the hint callbacks do
        /// nothing.
        /// </summary>
        public List<Transform> currentMoneyPos= new List<Transform>();
        public OperateDogControl dogControl;
        public Transform GuideMoneyHidePos { get; private set; }
        public Transform[] SandHole { get; private set; }
        public Transform[] MoneyHidePos { get; private set; }
        /// <summary>
        /// Total holes per game, counting the guide hole. With 4, three random MoneyHidePos entries
        /// are chosen. SandHole needs at least targetCount children so the last one, kept for the
        /// guide hole, is not also taken by the loop.
        /// </summary>
        public int targetCount = 4;
        public GameObject[] PlaneNav { get; private set; }
        public GameObject Dog { get; private set; }
        /// <summary>
        /// Starts at -1 and goes up once per FlyToSlider call, so the first flight makes it 0.
        /// </summary>
        private int _precent = -1;
        public Action finishAction;
        /// <summary>
        /// Channels 245, 100, 100 over 255 with full alpha, applied as the face colour of each
        /// spawned character effect.
        /// </summary>
        private Color _fontColor= new Color(245f/255f,100f/255f,100f/255f,255f/255f);
        /// <summary>
        /// 新手模式
        /// </summary>
        public bool isGuideOver;
        /// <summary>
        /// 拖拽新手提示引导是否结束
        /// </summary>
        private bool _isGuidDragLoopOver;
        /// <summary>
        /// 3D主相机
        /// </summary>
        private Camera _mainCamera;
        /// <summary>
        /// UI相机
        /// </summary>
        private Camera _upUICamera;
        /// <summary>
        /// 刨土特效
        /// </summary>
        private EffectHolder _digEff;
        /// <summary>
        /// 钱特效
        /// </summary>
        private EffectHolder _showMoneyEff;
        /// <summary>
        /// 汉字
        /// </summary>
        private string _character;
        /// <summary>
        /// 剩余坑数
        /// </summary>
        private int _leftHoleCount;
        /// <summary>
        /// 钱坑激活
        /// </summary>
        private bool _isMoneyPosEnabled;
        /// <summary>
        /// 飞行位置
        /// </summary>
        private Vector2 _flyPos;
        /// <summary>
        /// 等待时间
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _waitToStartNext;
        /// <summary>
        /// 计时器是数组,大于1可能会重复添加
        /// </summary>
        private List<ITimeHandler> _repeatCountDownDragLoopTip;
        /// <summary>
        /// One-shot delay before the drag gesture hint. GestureTip sets it back to null after
        /// showing the hint, so later cancels skip a timer that has already fired.
        /// </summary>
        private ITimeHandler _countDownGestureTip;
        /// <summary>
        /// 计时器是数组,大于1可能会重复添加
        /// </summary>
        private List<ITimeHandler> _countDownPlayVoiceTip;
        /// <summary>
        /// 箭头特效显示计时器
        /// </summary>
        private ITimeHandler _countDownArrowTip;
        /// <summary>
        /// Loaded by LoadCharacterEffect during InitGame and instantiated for every dug hole, so
        /// InitGame must run before any dig sequence starts.
        /// </summary>
        private GameObject _fontEffPrefab;
        protected FindMoneyManager(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            
            CameraPointTF=BaseView.FindObject("CameraPos",transform).transform;
            DigEF= BaseView.FindObject("刨坑特效",transform);
            ShowMoneyEF=BaseView.FindObject("冒出钱特效",transform);
            TipEF=BaseView.FindObject("箭头引导特效01",transform);
            // The guide hole is taken by a fixed path, so it is always the first target whatever
            // the random pick gives.
            GuideMoneyHidePos=BaseView.FindObject("HolePointParent/HoleP9",transform).transform;
            var tempParent = BaseView.FindObject("土堆们",transform).transform;
            // Every child of the mound parent becomes a SandHole entry, in child order.
            int tempCount = tempParent.childCount;
            SandHole = new Transform[tempCount];
            for (int i = 0; i < tempCount; i++)
            {
                SandHole[i] = tempParent.GetChild(i);
            }

            tempParent = BaseView.FindObject("HolePointParent", transform).transform;
            tempCount = tempParent.childCount;
            // Child 0 of the hole parent is skipped, so the array has one slot fewer than the
            // child count. For example, 10 children give entries from children 1 to 9.
            MoneyHidePos = new Transform[tempCount - 1];
            for (int i = 1; i < tempCount; i++)
            {
                MoneyHidePos[i - 1] = tempParent.GetChild(i);
            }

            Dog = BaseView.FindObject("DogParent/Dog", transform);
            // Two navigation planes exist; ShowPlaneNav turns one on by screen aspect ratio and
            // hands it to the dog.
            PlaneNav = new GameObject[2];
            PlaneNav[0] = BaseView.FindObject("PlaneNav/百_Plane4：3", transform);
            PlaneNav[1] = BaseView.FindObject("PlaneNav/百_Plane", transform);
        }

        public void FindOutside(Transform outParent)
        {
        }

        /// <summary>
        /// 初始化游戏数据
        /// </summary>
        public void InitGame(Camera mainCamera,Camera upUICamera,string character)
        {
            _mainCamera = mainCamera;
            // The EffectHolder components are cached here, so the dig and money effect methods
            // depend on InitGame having run first.
            _digEff = DigEF.GetComponent<EffectHolder>();
            _showMoneyEff = ShowMoneyEF.GetComponent<EffectHolder>();
            // The dog is initialised before its PlaneTF is moved on the next line.
            dogControl.Init(mainCamera,this);
            _upUICamera = upUICamera;
            _character = character;
            // Lowers the dog's current plane by 0.01 units along world up.
            dogControl.PlaneTF.transform.position-=Vector3.up*0.01f;
            // Picks holes and disables their colliders before the dog can move, then hides any
            // leftover arrow.
            GetRandomHideMoneyPos();
            HideTipArrowEF();
            dogControl.SpeakAnim();
            LoadCharacterEffect();
        }

        /// <summary>
        /// 分辨率适配
        /// </summary>
        public void ShowPlaneNav()
        {
            // Width over height compared against 4:3. At 1024x768 the ratio is 1.333…, which is at
            // or under the limit, so PlaneNav[0] is used. At 1920x1080 the ratio is 1.78, so
            // PlaneNav[1] is used.
            float ratio = Screen.width * 1f / Screen.height;
            if (ratio <= 1.3333334f)
            {
                PlaneNav[0].SetActive(true);
                PlaneNav[1].SetActive(false);
                dogControl.PlaneTF = PlaneNav[0].transform;
            }
            else
            {
                PlaneNav[1].SetActive(true);
                PlaneNav[0].SetActive(false);
                dogControl.PlaneTF = PlaneNav[1].transform;
            }
        }
        
        /// <summary>
        /// 消耗随机坑
        /// </summary>
        public void GetRandomHideMoneyPos()
        {
            var temp = new List<int>();
            // The returned values are used directly as MoneyHidePos indices. With targetCount 4,
            // three values are requested.
            temp = ChineseCharacterUtility.NoRepeatSelectEvent(MoneyHidePos.Length, targetCount-1 );
            currentMoneyPos.Clear();
            currentMoneyPos.Add(GuideMoneyHidePos);
            // The last mound always sits on the guide hole, and the loop below pairs mound i with
            // the i-th picked position.
            SandHole[SandHole.Length - 1].SetParent(GuideMoneyHidePos);
            SandHole[SandHole.Length - 1].localPosition = Vector3.zero;
            for (int i = 0; i < temp.Count; i++)
            {
                currentMoneyPos.Add(MoneyHidePos[temp[i]]);
                MoneyHidePos[temp[i]].gameObject.SetActive(true);
                SandHole[i].SetParent(MoneyHidePos[temp[i]]);
                SandHole[i].localPosition = Vector3.zero;
            }
            // Starts at 1 to leave only the guide hole's collider on. The others stay off until
            // EnableMoneyPos runs after the first dig.
            for (int i = 1; i < currentMoneyPos.Count; i++)
            {
                currentMoneyPos[i].GetChild(0).GetComponent<Collider>().enabled=false;
            }
            // One count per hole. JudgeIsGameOver lowers it after each money flight, so 4 holes
            // need 4 flights.
            _leftHoleCount = currentMoneyPos.Count;
        }
        
        /// <summary>
        /// 开始狗狗可以进行拖拽操作判断
        /// </summary>
        public void SetStartDrag()
        {
            // The camera move and the delayed callback both take 0.6 s, so the bar appears and its
            // icon position is read once the camera has arrived.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPointTF, 0.6f);
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
                AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar_reaction_effect",ProgressBarReactionEffectType.通用UI拖尾反馈01);
                var proxy = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy");
                OnShowProgressEnd(proxy.GetBarIconScreenPos());
            }, 0.6f); 
        }

        /// <summary>
        /// 显示进度条结束开始拖拽
        /// </summary>
        public void OnShowProgressEnd(Vector2 screenPos)
        {
            // Screen point that FlyToSlider converts into the world target of each money flight.
            _flyPos = screenPos;
            dogControl.SetStartDrag();
            // A zero delay shows the arrow and gesture hints at once for the first target.
            InvokeArrowTipHole(0f);
            InvokeTipHole(0f);
        }

        /// <summary>
        /// 播放刨坑动画
        /// </summary>
        public void IsShowSandHole(Transform holeTF,TweenCallback callback,TweenCallback finishCallback)
        {
            // Runs the dig sequence as a coroutine owned by RefSObject, so the caller returns at
            // once.
            ChineseCharacterUtility.StartCor(RefSObject, PlayFindMoney(holeTF,callback, finishCallback));
        }
        

        /// <summary>
        /// 到达目的地后开始移动土堆
        /// 刨土堆-->冒出钱-->钱跳动-->打开钱钱罐子-->钱飞行到目标位置-->判断是否游戏结束
        /// </summary>
        private IEnumerator PlayFindMoney(Transform holeTF,TweenCallback callback,TweenCallback finishCallback)
        {
            // The hole's last child holds the mound (0), the money (1), the dig effect anchor (2)
            // and the money effect anchor (3). Child 2 of the hole is where the dog stands, and
            // child 3 holds the character effect.
            var temp= holeTF.GetChild(holeTF.childCount-1).GetChild(0);
            Transform moneyTF = holeTF.GetChild(holeTF.childCount - 1).GetChild(1);
            moneyTF.position += Vector3.forward*0.251f;
            Animator moneyAnim = moneyTF.GetChild(0).GetComponent<Animator>();
            var dogShowTF = holeTF.GetChild(2);
            temp.gameObject.SetActive(true);
            SetShowDigHoleEF(holeTF);
            // The 0.3 s delay plus 0.7 s of scaling end at 1.0 s, matching the wait below.
            temp.DOScale(Vector3.one, 0.7f).SetEase(Ease.Linear)
                .SetDelay(0.3f).SetLink(temp.gameObject);
            yield return Coro.Wait(1f);
            // Makes sure the layer switch inside OnUpdate runs only once per rise.
            var isLayerInDefault = false;
            dogControl.MoveToShowMoneyPos(dogShowTF,0.5f);
            yield return Coro.Wait(0.65f);
            dogControl.SetBoolDogAnim("DogHappy");
            Audio.Sound.Play("z_0x767e.seg/audio/sound/sfxcgxzbai03304.ogg");
            PlayCharacterEFandAudio(holeTF.GetChild(3).gameObject);
            moneyTF.DOLocalRotate(new Vector3(118,0,-180),0.15f).SetEase( Ease.InQuart).SetDelay(0.2f).SetLink(moneyTF.gameObject);
            SetShowMoneyEF(holeTF);
            // The money rises to local y 1.5 over 0.35 s and moves to layer 0 once it passes 0.2.
            // The 0.5 s wait then puts it on layer 13.
            moneyTF.DOLocalMoveY(1.5f,0.35f).SetEase(Ease.Linear).SetLink(moneyTF.gameObject).OnUpdate(() =>
            {
                if (moneyTF.localPosition.y > 0.2f&&!isLayerInDefault)
                {
                    isLayerInDefault = true;
                    moneyTF.gameObject.SetLayer(0);
                }
            });
            yield return Coro.Wait(0.5f);
            moneyTF.gameObject.SetLayer(13);
            moneyAnim.SetTrigger("Open");
            var moneyEF = moneyTF.GetChild(0).GetChild(2).gameObject;
            // Slides the inner money object to local x 0 over 0.8 s, and only then turns on and
            // shows its effect.
            moneyTF.GetChild(0).DOLocalMoveX(0, 0.8f).SetEase(Ease.InOutQuart).SetLink(moneyTF.gameObject).OnComplete(() =>
            {
                moneyEF.SetActive(true);
                EffectManager.ShowHolders(moneyEF.name,moneyEF);
            });
            yield return Coro.Wait(0.3f);
            dogControl.SetBoolDogAnim("DogIdle");
            // Only when targets remain: colliders are enabled once, the caller's callback runs,
            // and any pending WaitToStartNext is stopped before a new one starts, so only one is
            // ever waiting.
            if (currentMoneyPos.Count>0)
            {
                EnableMoneyPos();
                callback();
                if (_waitToStartNext!=null)
                {
                    ChineseCharacterUtility.RemoveCor(_waitToStartNext);
                    _waitToStartNext = null;
                }
                _waitToStartNext = ChineseCharacterUtility.StartCor(RefSObject, WaitToStartNext(finishCallback));
            }
            dogControl.ChangeLight(2);
            yield return Coro.Wait(1.4f);
         
            // After 1.4 s the open steps run in reverse: the effect hides, the pot closes and
            // slides back to x -0.5 over 0.8 s.
            EffectManager.HideHolders(moneyEF.name,moneyEF);
            moneyEF.SetActive(false);
            moneyAnim.SetTrigger("Close");
            moneyTF.GetChild(0).DOLocalMoveX(-0.5f, 0.8f).SetEase(Ease.InOutQuart).SetLink(moneyTF.gameObject);
            yield return Coro.Wait(0.8f);
            // Kills the tweens on the inner object without completing them, before the outer
            // transform starts its flight.
            DOTween.Kill(moneyTF.GetChild(0),false);
            FlyToSlider(moneyTF);
        }

        /// <summary>
        /// 是否开始下一轮
        /// </summary>
        private IEnumerator WaitToStartNext(TweenCallback finishCallback)
        {
            // In guided mode the next round waits 2.2 s plus the voice length, and guided mode is
            // ended before the wait. In free mode finishCallback runs at once. Both branches skip
            // it when currentMoneyPos is empty.
            float length = 3;
            if (!isGuideOver)
            {
                yield return Coro.Wait(2.2f);
                length = Audio.Voice.Play("z_0x767e.seg/audio/voice/vxzbai004.ogg").Length;
                dogControl.SetBoolDogAnim("DogSpeak");
                // Flips isGuideOver here, so JudgeDogPos and UpInvokeTip use free-mode rules from
                // now on.
                GuideTipOverMethod();
                yield return Coro.Wait(length);
                dogControl.SetBoolDogAnim("DogIdle");
                if (currentMoneyPos.Count>0)
                {
                    finishCallback?.Invoke();
                }
            }
            else
            {
                if (currentMoneyPos.Count>0)
                {
                    finishCallback?.Invoke();
                }
            }
        }

        /// <summary>
        /// 飞向进度条
        /// </summary>
        public void FlyToSlider(Transform moneyTF)
        {
            var tail = BaseView.FindObject("汉字新字教学@一百_汉字-百_打开/拖尾",moneyTF);
            _precent++;
            // Depth of the money along the main camera's forward axis. It becomes the z for the UI
            // camera conversion, so the target lies at that distance from the camera.
            float distance = Vector3.Project(moneyTF.position - _mainCamera.transform.position, _mainCamera.transform.forward).magnitude;
           Vector3 screenPos = _flyPos;
            screenPos = new Vector3(screenPos.x, screenPos.y, distance);

            Vector3[] temp = new Vector3[3];
            temp[0] = moneyTF.position;
            temp[2] = _upUICamera.ScreenToWorldPoint(screenPos);
            // Control point at the midpoint raised 1.5 units. For example, start (0,0,0) and end
            // (2,0,0) give (1,1.5,0), which bends the CatmullRom path into an arc.
            temp[1] = (temp[2] - temp[0]) * 0.5f + (Vector3.up * 1.5f)+temp[0];
            EffectManager.ShowHolders(tail.name,tail);
            //特效头朝向进度条
            tail.transform.GetChild(0).localEulerAngles=Vector3.right*90;
            tail.transform.ChangeLayer(13);
            // A 0.6 s path with resolution 10. On completion the bar advances and JudgeIsGameOver
            // counts the hole. The 0.5 s shrink to half scale below runs at the same time.
            moneyTF.DOPath(temp,0.6f, PathType.CatmullRom,PathMode.Full3D, 10).SetLink(moneyTF.gameObject).OnComplete(
                () =>
                {
                    moneyTF.GetChild(0).GetChild(0).gameObject.SetActive(false);
                    EffectManager.HideHolders(tail.name,tail);
                    Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty021.ogg");
                    AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
                    AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar_reaction_effect",ProgressBarReactionEffectType.通用UI拖尾反馈01);
                    JudgeIsGameOver();
                });
            moneyTF.DOScale(0.5f, 0.5f).SetLink(moneyTF.gameObject);
        }

        /// <summary>
        /// 打地鼠坑，移除坑
        /// </summary>
        public void ReMoveNoFindHole(Transform hole)
        {
            // Drops a hole from the targets, so the next entry moves to index 0 for hints and
            // guided distance checks.
            if (currentMoneyPos.Contains(hole))
            {
                currentMoneyPos.Remove(hole);
            }
        }

        /// <summary>
        /// 游戏结束方法
        /// </summary>
        public void GameOverMethod()
        {
            // Stops the hints, shrinks every mound to zero over 0.2 s, then notifies finishAction
            // if one is set.
            CancelTipHole();
            for (int i = 0; i < SandHole.Length; i++)
            {
                SandHole[i].DOScale(0f, 0.2f).SetLink(SandHole[i].gameObject);
            }
            finishAction?.Invoke();
        }

        /// <summary>
        /// 播放狗狗消失动画
        /// </summary>
        public void PlayDisappearDog()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");
            dogControl.ShowDisappearEF();
        }

        /// <summary>
        /// 显示结合点击操作的汉字特效
        /// </summary>
        private void PlayCharacterEFandAudio(GameObject chineseEF)
        {
            AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
            chineseEF.SetActive(true);

            GameObject prefab = GameObject.Instantiate(_fontEffPrefab, chineseEF.transform);
            var widget = AddWidget<CharacterEffectWidget>(prefab.transform);
            widget.GetCharacterEffect(_character,CharacterEffectType.少位移字);
            widget.SetFaceColor(_fontColor);
            widget.SetOutLineColor(Color.white);
        }

        /// <summary>
        /// 播放土冒钱特效
        /// </summary>
        private void SetShowMoneyEF(Transform holeTF)
        {
            ShowMoneyEF.SetActive(false);
            _showMoneyEff.Stop();
            Audio.Sound.Play("z_0x767e.seg/audio/sound/sfxcgxzbai03307.ogg");
            ShowMoneyEF.transform.SetParent(holeTF.GetChild(holeTF.childCount - 1).GetChild(3));
            ShowMoneyEF.transform.localPosition=Vector3.zero;
            ShowMoneyEF.SetActive(true);
            _showMoneyEff.Show();
            _showMoneyEff.Play();
        }

        /// <summary>
        /// 播放刨土特效
        /// </summary>
        private void SetShowDigHoleEF(Transform holeTF)
        {
            if (!DigEF.activeSelf)
            {
                DigEF.SetActive(true);
            }
            _digEff.Stop();
            DigEF.transform.SetParent(holeTF.GetChild(holeTF.childCount - 1).GetChild(2));
            DigEF.transform.localPosition=Vector3.zero;
            _digEff.Show();
            _digEff.Play();
        }
        
        /// <summary>
        /// 判断 是否游戏结束
        /// </summary>
        public void JudgeIsGameOver()
        {
            // Triggers only at exactly 0, so surplus calls after that drive the count negative
            // without triggering again.
            _leftHoleCount--;
            if (_leftHoleCount==0)
            {
                CancelTipHole();
                dogControl.GameOver();
            }
        }

        /// <summary>
        /// 判断 拖拽狗狗 是否松开手
        /// </summary>
        public float JudgeDogPos(Transform dogTF,ref int index)
        {
            // Returns the distance to a target, or -1 when none remain. In guided mode it measures
            // only to index 0 and leaves index untouched.
            if (currentMoneyPos.Count==0)
            {
                return -1;
            }
            var pos= Vector3.Distance(currentMoneyPos[0].position, dogTF.position);
            if (!isGuideOver)
            {
               return pos;
            }

            // Free mode finds the nearest hole. Index changes only when a hole is strictly closer
            // than index 0. For example, distances [3,1,2] return 1 with index 1, while [1,3]
            // return 1 and keep the caller's index.
            for (int i = 0; i < currentMoneyPos.Count; i++)
            {
                float dis = Vector3.Distance(currentMoneyPos[i].position, dogTF.position);
                if (dis<pos)
                {
                    pos = dis;
                    index = i;
                }
            }
            return pos;
        }

        /// <summary>
        /// 判断 拖拽新手提示是否结束
        /// </summary>
        public void GuideTipOverMethod()
        {
            // A one-way switch: nothing here sets isGuideOver back to false.
            if (!isGuideOver)
            {
                isGuideOver = true;
            }
        }
        
        /// <summary>
        /// 每个坑下面的collider,保证交互的时候是从外圈到内圈
        /// </summary>
        public void EnableMoneyPos()
        {
            // Runs once per manager, enabling colliders only for the holes listed at that moment;
            // later calls do nothing.
            if (!_isMoneyPosEnabled)
            {
                _isMoneyPosEnabled = true;
                for (int i = 0; i < currentMoneyPos.Count; i++)
                {
                    currentMoneyPos[i].GetChild(0).GetComponent<Collider>().enabled = true;
                }
            }
        }
        
        /// <summary>
        /// 鼠标按下取消提示
        /// </summary>
        public void DownCancelTip()
        {
            // Pressing while the next-round wait is pending stops it and ends both guided mode and
            // the first-time drag loop hint.
            if (_waitToStartNext!=null)
            {
                ChineseCharacterUtility.RemoveCor(_waitToStartNext);
                _waitToStartNext = null;
                _isGuidDragLoopOver = true;
                GuideTipOverMethod();
            }
            CancelDragLoopTip();
            CancelTipHole();
        }

        /// <summary>
        /// 鼠标抬起执行提示
        /// </summary>
        public void UpInvokeTip()
        {
            // In guided mode the hole hint comes back at once when the pointer goes up. In free
            // mode it comes back after 5 s.
            if (isGuideOver)
            {
                InvokeTipHole(5);
            }
            else
            {
                InvokeTipHole(0f);
            }
        }

        /// <summary>
        /// 执行循环提示
        /// </summary>
        public void FindTipMethod()
        {
            // The first call starts the repeating drag loop hint. Later calls restart the hole and
            // arrow hints at 5 s; the second arrow call replaces the timer the first line set.
            InvokeArrowTipHole(5);
            if (!_isGuidDragLoopOver)
            {
                _isGuidDragLoopOver = true;
                InvokeDragLoopTip();
            }
            else
            {
                InvokeTipHole(5);
                InvokeArrowTipHole(5);
            }
        }
        
        /// <summary>
        /// 取消循环提示
        /// </summary>
        public void CancelDragLoopTip()
        {
            // Clears the repeating voice timers and the on-screen guide together.
            if (_repeatCountDownDragLoopTip!=null)
            {
                ChineseCharacterUtility.CancelInvokeRepeating(_repeatCountDownDragLoopTip);
                _repeatCountDownDragLoopTip = null;
            }
            
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// 执行循环提示
        /// </summary>
        public void InvokeDragLoopTip()
        {
            // No drag hints run on TV. Otherwise the guide gesture is shown once, and the loop
            // voice is scheduled with the 0 and 8 timing values.
            if (ChineseCharacterUtility.IsTV()) return;
            LoopDragTip();
            _repeatCountDownDragLoopTip =ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayDragLoopVoiceTip, 0f, 8f);
        }
        private void LoopDragTip()
        {
            // The gesture goes from 0.5 units above the dog to a point 0.8 units to its right at
            // the same height.
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide_from_middle", dogControl.transform.position+new Vector3(0,0.5f,0), dogControl.transform.position+new Vector3(0.8f,0.5f,0));
        }

        private void PlayDragLoopVoiceTip()
        {
            Audio.Voice.Play("z_0x767e.seg/audio/voice/vxzbai005.ogg");
        }
        
        /// <summary>
        /// 取消提示
        /// </summary>
        public void CancelTipHole()
        {
            if (_countDownGestureTip!=null)
            {
                ChineseCharacterUtility.CancelInvoke(_countDownGestureTip);
                _countDownGestureTip = null;
            }

            if (_countDownPlayVoiceTip!=null)
            {
                ChineseCharacterUtility.CancelInvokeRepeating(_countDownPlayVoiceTip);
                _countDownPlayVoiceTip = null;
            }
            
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// 执行循环提示
        /// </summary>
        public void InvokeTipHole(float startTime=5)
        {
            // Cancelling first leaves only one gesture and one voice timer pending, however often
            // this is called.
            CancelTipHole();
            if (ChineseCharacterUtility.IsTV()) return;
            _countDownGestureTip =ChineseCharacterUtility.Invoke(RefSObject, GestureTip, startTime);
            _countDownPlayVoiceTip = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayVoiceTip, 8f, 5f);
        }
        private void GestureTip()
        {
            if (currentMoneyPos.Count == 0) return;
            // Drags from above the dog to the current first target.
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", dogControl.transform.position+new Vector3(0,0.5f,0), currentMoneyPos[0].position);
            _countDownGestureTip = null;
        }
        private void PlayVoiceTip()
        {
            Audio.Voice.Play("z_0x767e.seg/audio/voice/vxzbai003.ogg");
        }
        
        /// <summary>
        /// 隐藏箭头特效
        /// </summary>
        public void HideTipArrowEF()
        {
            if (_countDownArrowTip!=null)
            {
                ChineseCharacterUtility.CancelInvoke(_countDownArrowTip);
                _countDownArrowTip = null;
            }
            // Hides the arrow even when no timer was pending.
            TipEF.SetActive(false);
        }
        
        /// <summary>
        /// 开始计时提示箭头
        /// </summary>
        public void InvokeArrowTipHole(float startTime = 5f)
        {
            HideTipArrowEF();
            _countDownArrowTip=ChineseCharacterUtility.Invoke(RefSObject, ArrowTip, startTime);
        }
        private void ArrowTip()
        {
            if (currentMoneyPos.Count==0)
            {
                return;
            }
            TipEF.SetActive(true);
            // Puts the arrow at the target's x and z with y forced to 0.
            TipEF.transform.position = new Vector3(currentMoneyPos[0].position.x, 0, currentMoneyPos[0].position.z);
            TipEF.GetComponent<EffectHolder>().Show();
            _countDownArrowTip = null;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Skips cancelling the timers when the widget's gameObject is already null after base
            // disposal.
            if (null == gameObject)
            {
                return;
            }
            HideTipArrowEF();
            CancelTipHole();
        }

        /// <summary>
        /// 加载特效
        /// </summary>
        private void LoadCharacterEffect()
        {
            // Reads the load's Result, so the prefab is assigned before InitGame returns.
            _fontEffPrefab = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result;
        }
    }
}
