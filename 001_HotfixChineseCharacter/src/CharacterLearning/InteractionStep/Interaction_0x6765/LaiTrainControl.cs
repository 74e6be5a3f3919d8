/*
 * Drives an animated train with a head and up to three carriages that stop one by one at a slide
 * and are hidden after passing a collider. Parts are found by hierarchy path in InitFinder, and
 * the two outside triggers are found in FindOutside, which must run afterwards because Init uses
 * both. The train is started and stopped by tweening Animator.speed between 0 and 1.
 * curLaiAnimalType and curCarriageTFList act as parallel queues whose front is the carriage at the
 * slide. laiComeGameManager is assigned from outside and must be set before any stop or hide
 * trigger fires.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using AnimationCurve = UnityEngine.AnimationCurve;
using Debug = System.Diagnostics.Debug;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6765
{
    public class LaiTrainControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// 列车头
        /// </summary>
        public Animator TrainAnim { get; private set; }
        /// <summary>
        /// 驾驶员
        /// </summary>
        public GameObject Boy { get; private set; }
        /// <summary>
        /// 列车头的渲染组件
        /// </summary>
        public Renderer TrainsHeadRender { get; private set; }
        /// <summary>
        /// 思考框
        /// </summary>
        public GameObject ThinkBox { get; private set; }
        /// <summary>
        /// 滑梯结束点物体
        /// </summary>
        public Transform SlideEndTFObJ { get; private set; }
        /// <summary>
        /// 滑梯结束碰撞器，触发火车消失
        /// </summary>
        public Transform HideTrainObJ { get; private set; }
        
        /// <summary>
        /// Index 0 is the head's collider; indexes 1 to 3 are the carriages' HidePos1 to HidePos3,
        /// which OnHideEvent maps to carriages 0 to 2.
        /// </summary>
        public Collider[] hideColliders;
        /// <summary>
        /// carriageRenders and animalCarriageTFs share indexes per carriage, and an AnimalPos
        /// parent is the object toggled to show or hide that carriage.
        /// </summary>
        public Renderer[] carriageRenders;
        public Transform[] animalCarriageTFs;
        public PlayTrigger slideEndTFTrigger;
        public PlayTrigger hideTrainTrigger;
        /// <summary>
        /// Kept disabled until the train first stops at the slide, so parts are only hidden after
        /// that point.
        /// </summary>
        private Collider _hideTrainCollider;
        /// <summary>
        /// 展示的车厢数量
        /// </summary>
        public int showCarriageNum;
        /// <summary>
        /// 火车当前厢内动物列表
        /// </summary>
        public List<LaiAnimalType> curLaiAnimalType = new List<LaiAnimalType>();
        /// <summary>
        /// 火车当前的车厢停靠点列表
        /// </summary>
        public List<Transform> curCarriageTFList = new List<Transform>();
        /// <summary>
        /// 火车每次摇晃停顿时间
        /// </summary>
        public float moveStopTime = 0.41f;
        /// <summary>
        /// 火车第一轮第一次停靠时间
        /// </summary>
        public float firstStopTime = 0.2f;
        /// <summary>
        /// 火车本轮第一次停靠
        /// </summary>
        public bool isLevelFirstStopOver;
        /// <summary>
        /// 火车本轮第一次停靠
        /// </summary>
        private bool _isLevelFirstStop = true;
        public LaiComeGameManager laiComeGameManager;

        /// <summary>
        /// Replaced on every start of movement; stopped when the train stops and on dispose.
        /// </summary>
        private IAudioPlaybackInfo _trainAudio;

        protected LaiTrainControl(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Opened without awaiting; OnDispose closes it.
            AppCore.UI.ShowAsync(UIs.WndFrame0x6765).AsVoid();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            AppCore.UI.Close(UIs.WndFrame0x6765);
            if (_trainAudio != null)
            {
                _trainAudio.Stop();
            }
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Each path must exist under this transform; FindObject and GetComponent results are
            // used later without checks.
            TrainAnim = BaseView.FindObject("汉字新字教学@火车_NOani_0", transform).GetComponent<Animator>();
            Boy = BaseView.FindObject("汉字新字教学@火车_NOani_0/火车车头_1/火车车头_2/火车车头_3/火车车头_4/火车车头_18/汉字新字教学@新男孩1_红衣_NOani_0", transform);
            TrainsHeadRender = BaseView.FindObject("汉字新字教学@火车_NOani_0/火车车头", transform).GetComponent<Renderer>();
            hideColliders = new Collider[4];
            hideColliders[0] = BaseView.FindObject("汉字新字教学@火车_NOani_0/火车车头_1/火车车头_2/火车车头_3/火车车头_4/火车车头_18/HeadPos", transform).GetComponent<Collider>();
            hideColliders[1] = BaseView.FindObject("汉字新字教学@火车_NOani_0/火车车头_1/火车车头_2/火车车头_3/火车车头_4/火车车头_5/火车车头_15/Carriage/HidePos1", transform).GetComponent<Collider>();
            hideColliders[2] = BaseView.FindObject("汉字新字教学@火车_NOani_0/火车车头_1/火车车头_2/火车车头_3/火车车头_4/火车车头_5/火车车头_6/火车车头_12/Carriage/HidePos2", transform).GetComponent<Collider>();
            hideColliders[3] = BaseView.FindObject("汉字新字教学@火车_NOani_0/火车车头_1/火车车头_2/火车车头_3/火车车头_4/火车车头_5/火车车头_6/火车车头_7/火车车头_9/Carriage/HidePos3", transform).GetComponent<Collider>();
            carriageRenders = new Renderer[3];
            carriageRenders[0] = BaseView.FindObject("汉字新字教学@火车_NOani_0/车厢_1", transform).GetComponent<SkinnedMeshRenderer>();
            carriageRenders[1] = BaseView.FindObject("汉字新字教学@火车_NOani_0/车厢_2", transform).GetComponent<SkinnedMeshRenderer>();
            carriageRenders[2] = BaseView.FindObject("汉字新字教学@火车_NOani_0/车厢_3", transform).GetComponent<SkinnedMeshRenderer>();
            animalCarriageTFs = new Transform[3];
            animalCarriageTFs[0] = BaseView.FindObject("汉字新字教学@火车_NOani_0/火车车头_1/火车车头_2/火车车头_3/火车车头_4/火车车头_5/火车车头_15/Carriage/AnimalPos", transform).transform;
            animalCarriageTFs[1] = BaseView.FindObject("汉字新字教学@火车_NOani_0/火车车头_1/火车车头_2/火车车头_3/火车车头_4/火车车头_5/火车车头_6/火车车头_12/Carriage/AnimalPos", transform).transform;
            animalCarriageTFs[2] = BaseView.FindObject("汉字新字教学@火车_NOani_0/火车车头_1/火车车头_2/火车车头_3/火车车头_4/火车车头_5/火车车头_6/火车车头_7/火车车头_9/Carriage/AnimalPos", transform).transform;
        }

        /// <summary>
        /// 实例化外部物体索引
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            // Both objects sit under outParent, outside the train's own hierarchy.
            SlideEndTFObJ = BaseView.FindObject("第31课场景-汉字来-滑梯/SlideEndPos", outParent).transform;
            HideTrainObJ = BaseView.FindObject("第31课场景-汉字来-滑梯/HideTrainCollider", outParent).transform;
            Init();
        }

        private void Init()
        {
            slideEndTFTrigger = AddWidget<PlayTrigger>(SlideEndTFObJ);
            hideTrainTrigger = AddWidget<PlayTrigger>(HideTrainObJ);
            // The hide trigger's own collider, toggled to gate hiding.
            _hideTrainCollider = hideTrainTrigger.transform.GetComponent<Collider>();
            
            transform.localPosition = new Vector3(0f, 0f, -0.3f);
            slideEndTFTrigger.triggerEvent = OnTriggerEvent;
            hideTrainTrigger.triggerEvent = OnHideEvent;
            // Off at setup; OnTriggerEvent turns it on at the first stop.
            _hideTrainCollider.enabled = false;
            // Hides every part and disables the Animator; ResetCarriage shows the head again when
            // a level starts.
            FirstReset();
            ShowThinkBox(false);
        }

        private void FirstReset()
        {
            Boy.SetActive(false);
            TrainsHeadRender.enabled = false;
            hideColliders[0].enabled = true;
            TrainAnim.enabled = false;
            // Indexes animalCarriageTFs by carriageRenders.Length, so the two arrays must keep the
            // same length.
            for (int i = 0; i < carriageRenders.Length; i++)
            {
                carriageRenders[i].enabled = false;
                animalCarriageTFs[i].parent.gameObject.SetActive(false);
            }
        }
        private void OnHideEvent(Collider obj)
        {
            // Matches by name substring; each branch is checked separately.
            if (obj.transform.name.Contains("HeadPos"))
            {
                SetHideHead(obj);
            }
            
            if (obj.transform.name.Contains("HidePos1"))
            {
                SetHideCarriage(0, obj);
            }
            
            if (obj.transform.name.Contains("HidePos2"))
            {
                SetHideCarriage(1, obj);
            }
            
            if (obj.transform.name.Contains("HidePos3"))
            {
                SetHideCarriage(2, obj);
            }
        }
        private void SetHideHead(Collider obj)
        {
            TrainsHeadRender.enabled = false;
            Boy.SetActive(false);
            // Disabling the collider keeps it from firing again until ResetCarriage re-enables it.
            obj.enabled = false;
        }
        private void SetHideCarriage(int index , Collider obj)
        {
            carriageRenders[index].enabled = false;
            obj.enabled = false;
            animalCarriageTFs[index].parent.gameObject.SetActive(false);
            int count = animalCarriageTFs[index].parent.childCount;
            // When the carriage object has more than three children, its last child is looked up
            // in animalDictionary and, if found, plays ClickRecycleAnim.
            if (count > 3 &&  laiComeGameManager.animalDictionary.ContainsKey(animalCarriageTFs[index].parent.GetChild(count-1).gameObject))
            {
                laiComeGameManager.animalDictionary[animalCarriageTFs[index].parent.GetChild(count-1).gameObject].ClickRecycleAnim();
            }
            // With showCarriageNum 2, hiding carriage index 1 stops the train, closes the hide
            // gate, asks the manager to change level and makes the next start use firstStopTime.
            if (index + 1 == showCarriageNum)
            {
                IsTrainMove(false);
                _hideTrainCollider.enabled = false;
                laiComeGameManager.ChangeLevelEvent();
                isLevelFirstStopOver = false;
            }
        }
        private void OnTriggerEvent(Collider col)
        {
            if (col.transform.name.Contains("AnimalPos"))
            {
                bool isFirstStop = false;
                // Only the level's first AnimalPos hit passes isBoyTurn true, so only that stop
                // rotates the boy back to 0.
                if (_isLevelFirstStop)
                {
                    isFirstStop = true;
                    _isLevelFirstStop = false;
                }
                IsTrainMove(false, isFirstStop, delegate
                {
                    // Runs once the train has fully stopped and reports the animal at the front of
                    // the queue.
                    laiComeGameManager.TrainArrivedSlideEvent(curLaiAnimalType[0]);
                    ShowThinkBox(true,curLaiAnimalType[0]);
                });
                // Stops this AnimalPos from triggering again; ShowTrainCarriage re-enables it next
                // level.
                col.enabled = false;
                if (!_hideTrainCollider.enabled)
                {
                    _hideTrainCollider.enabled = true;
                }
            }
        }

        /// <summary>
        /// 动物已拖出判断是否全部拖走的动画
        /// </summary>
        public void IsGetAllAnimal(Action addLevelAction = null)
        {
            // Pops the front carriage; the lists must not be empty.
            curLaiAnimalType.RemoveAt(0);
            curCarriageTFList.RemoveAt(0);
            if (curLaiAnimalType.Count == 0)
            {
                // After the last animal, the boy turns to -92 before the train moves off and
                // addLevelAction runs at once, without waiting for the tween.
                IsTrainMove(true, true);
                if (addLevelAction != null)
                {
                    addLevelAction();
                }
            }
            else
            {
                IsTrainMove(true, false);
            }
        }
        /// <summary>
        /// 火车摇晃控制 来
        /// </summary>
        public void IsTrainMove(bool isMove = true, bool isBoyTurn = false, TweenCallback stopCallBack = null,TweenCallback moveCallBack = null)
        {
            if (isMove)
            {
                // The first start of a level ramps in firstStopTime (0.2 s), later starts in
                // moveStopTime (0.41 s).
                float time = moveStopTime;
                if (!isLevelFirstStopOver)
                {
                    time = firstStopTime;
                    isLevelFirstStopOver = true;
                }
            
                // FirstReset leaves the Animator disabled, so it is turned on at the first start.
                if (TrainAnim.enabled == false)
                {
                    TrainAnim.enabled = true;
                }
                _trainAudio = Audio.Sound.Play("z_0x6765.seg/audio/sound/sfxcgxzlai12903.ogg");
                if (isBoyTurn)
                {
                    Boy.transform.DOKill();
                    // With isBoyTurn, the 0.2 s rotation finishes before the speed ramp begins, so
                    // full speed comes after 0.2 s plus the ramp time.
                    Boy.transform.DOLocalRotate(new Vector3(0f, -92f, 0f), 0.2f).SetLink(Boy).OnComplete(() =>
                    {
                        // Ramps from the current speed, so a start issued mid-stop continues from
                        // wherever the speed is.
                        DOVirtual.Float(TrainAnim.speed, 1, time, x => { TrainAnim.speed = x; }).SetLink(gameObject).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            moveCallBack?.Invoke();
                        });
                    });
                }
                else
                {
                    DOVirtual.Float(TrainAnim.speed, 1, time, x => { TrainAnim.speed = x; }).SetLink(gameObject).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        moveCallBack?.Invoke();
                    });
                }
            }
            else
            {
                Log.Info("火车停下");
                _trainAudio?.Stop();
                Audio.Sound.Play("z_0x6765.seg/audio/sound/sfxcgxzlai12904.ogg");
                // Stopping always ramps over moveStopTime, whether or not it is the level's first
                // stop.
                DOVirtual.Float(TrainAnim.speed, 0, moveStopTime, x =>
                {
                    TrainAnim.speed = x;
                }).SetLink(gameObject).SetEase(Ease.Linear).OnComplete(()=>
                {
                    // The boy turns back only after the train has stopped, and stopCallBack then
                    // runs.
                    if (isBoyTurn)
                    {
                        Boy.transform.DOKill();
                        Boy.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.2f).SetEase(Ease.Linear).SetLink(Boy);
                    }

                    stopCallBack?.Invoke();
                });
            }
        }
        /// <summary>
        /// 展示车厢动画
        /// </summary>
        public void ShowCarriage(int showNum, List<LaiAnimalType> animTypeList)
        {
            // The carriage arrays hold three entries, so larger counts are ignored without
            // resetting anything.
            if (showNum > 3)
            {
                return;
            }
            // Clears and re-shows the train, restarts the animation and starts moving before the
            // carriages appear.
            ResetCarriage();
            showCarriageNum = showNum;
            TrainAnim.SetTrigger("ResetAnim");
            IsTrainMove();
            ChineseCharacterUtility.StartCor(RefSObject,ShowTrainCarriage(showNum, animTypeList));
        }
        IEnumerator ShowTrainCarriage(int showNum, List<LaiAnimalType> animTypeList)
        {
            // Adds one carriage every 0.5 s; with showNum 2, carriage 0 appears at 0.5 s and
            // carriage 1 at 1.0 s.
            for (int i = 0; i < showNum; i++)
            {
                yield return Coro.Wait(0.5f);
                // animTypeList must hold at least showNum entries.
                curLaiAnimalType.Add(animTypeList[i]);
                curCarriageTFList.Add(animalCarriageTFs[i]);
                carriageRenders[i].enabled = true;
                animalCarriageTFs[i].parent.gameObject.SetActive(true);
                animalCarriageTFs[i].GetComponent<Collider>().enabled = true;
            }
        }
        private void ResetCarriage()
        {
            curLaiAnimalType.Clear();
            curCarriageTFList.Clear();
            Boy.SetActive(true);
            // Re-arms the first-stop flag so the new level's first stop turns the boy again.
            _isLevelFirstStop = true;
            TrainsHeadRender.enabled = true;
            // Re-enables every hide collider disabled as parts passed in the previous level.
            for (int i = 0; i < hideColliders.Length; i++)
            {
                hideColliders[i].enabled = true;
            }
            for (int i = 0; i < carriageRenders.Length; i++)
            {
                carriageRenders[i].enabled = false;
                animalCarriageTFs[i].parent.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 控制思考框出现
        /// </summary>
        public void ShowThinkBox(bool isShow, LaiAnimalType animalType = LaiAnimalType.None)
        {
            if (isShow)
            {
                // Showing passes the animal type; hiding sends no arguments.
                AppCore.Facade.SendNotification("interaction_0x6765cmds_show_think_box", animalType);
            }
            else
            {
                AppCore.Facade.SendNotification("interaction_0x6765cmds_hide_think_box");
            }
        }
    }
}
