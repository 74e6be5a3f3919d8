/*
 * Runs a tap-timing character game. Animal items are taken from per-type pools and sent along a
 * looping conveyor path, and a train's carriages ask for animals of certain types. When a carriage
 * reaches the slide, a tap sends the first clickable animal off. Levels then advance, and
 * finishAction runs after the last one. FindOutside must set the scene nodes before ResetLevel,
 * SetConveyorTween or the area effects run. An idle-hint timer
 * (StartCountTip/StopCountTip/StartTip) pauses every tween and shows a tap gesture, and TV builds
 * route remote presses through TipPos.
 */
using App.Main;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6765
{
    /// <summary>
    /// 游戏管理类
    /// </summary>
    public class LaiComeGameManager : BaseWidgetWithSObject
    {
        #region 递归变量

        /// <summary>
        /// 物件摆放父物
        /// </summary>
        public Transform AnimalsParentTF { get; private set; }

        /// <summary>
        /// 初始化动物父物体
        /// </summary>
        public Transform MovePathParent { get; private set; }

        /// <summary>
        /// 传送带渲染物体
        /// </summary>
        public Renderer ConveyorRender { get; private set; }

        /// <summary>
        /// 滑梯上端位置
        /// </summary>
        public Transform SlideStartTF { get; private set; }

        /// <summary>
        /// 汉字特效父物
        /// </summary>
        public GameObject ChineseEF { get; private set; }

        /// <summary>
        /// 落下来特效父物
        /// </summary>
        public Transform FallEF { get; private set; }

        /// <summary>
        /// 火车控制物体
        /// </summary>
        public Transform TrainControloObj { get; private set; }

        /// <summary>
        /// 动物对象池
        /// </summary>
        public Transform AnimalPool { get; private set; }

        /// <summary>
        /// 点输入区域指引效果
        /// </summary>
        public GameObject PutTipEffect { get; private set; }

        /// <summary>
        /// 提示特效位置
        /// </summary>
        public GameObject TipPos { get; private set; }

        /// <summary>
        /// Carriage count per level, passed to ShowCarriage; its length is the number of levels,
        /// because ChangeLevelEvent finishes once levelIndex reaches it.
        /// </summary>
        public int[] levelNums = new int[] { 1, 2, 3 };

        /// <summary>
        /// Distinct animal types drawn per level in ResetLevel; six animals are split evenly among
        /// them, so 2 types give 3 each and 3 types give 2 each.
        /// </summary>
        public int[] levelAnimalTypeNum = new int[] { 2, 3, 3 };

        /// <summary>
        /// Invoked once from ChangeLevelEvent after the last level, with the TV button already
        /// unbound.
        /// </summary>
        public System.Action finishAction;

        /// <summary>
        /// 动物对象池
        /// </summary>
        public ItemPoolWidget[] animalPools;

        /// <summary>
        ///传送带材质
        /// </summary>
        Material _conveyorMat;
        /// <summary>
        /// 传送带动画
        /// </summary>
        Tween _conveyorTween;

        /// <summary>
        /// 当前要求 动物
        /// </summary>
        public List<LaiAnimalType> curTargetAnimTypeList = new List<LaiAnimalType>();

        /// <summary>
        /// 火车特效控制
        /// </summary>
        public LaiTrainControl trainControl;
        /// <summary>
        /// 当前传送带 上的 动物
        /// </summary>
        public List<LaiAnimalItem> animalList = new List<LaiAnimalItem>();

        /// <summary>
        /// 画面点击手势
        /// </summary>
        public LaiComeClickGesture clickGesture;

        /// <summary>
        /// 当前关卡
        /// </summary>
        public int levelIndex;

        /// <summary>
        /// 当前选择正确或者错误的类型
        /// </summary>
        public LaiAnimalType curClickAType = LaiAnimalType.None;

        /// <summary>
        /// 引导是否完成
        /// </summary>
        public bool isGuideOver;

        /// <summary>提示定时器</summary>
        List<ITimeHandler> _timeHandler = new List<ITimeHandler>();

        /// <summary>计时器ID </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _coroutineId;

        /// <summary>选择区域特效区分 0为正确，1为错误</summary>
        public GameObject[] clickTrueOrWrongAreas;

        /// <summary>
        /// Maps each pooled animal object to its item; entries are only added, never removed here,
        /// so a reused pool object keeps its first entry.
        /// </summary>
        public Dictionary<GameObject, LaiAnimalItem> animalDictionary;

        /// <summary>传入的字符 </summary>
        private string _character;

        /// <summary>是否是TV模式 </summary>
        private bool _isTV;

        /// <summary>是否成功绑定TV按键 </summary>
        private bool _isBindTVButton;

        /// <summary>是否已经过了引导阶段，可以停止动画进行提示 </summary>
        private bool _isCanTip;

        #endregion

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="transform">根节点</param>
        protected LaiComeGameManager(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// 初始化管理类
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // The train widget gets a back-reference so it can call this manager's events such as
            // TrainArrivedSlideEvent and ChangeLevelEvent.
            trainControl = this.AddWidget<LaiTrainControl>(TrainControloObj); ;
            trainControl.laiComeGameManager = this;
            clickGesture = this.AddWidget<LaiComeClickGesture>(this.transform);
            // One pool per child of AnimalPool, so pool index i is child i; ResetLevel casts that
            // index straight to LaiAnimalType, so child order decides which enum value each pool
            // stands for.
            animalPools = new ItemPoolWidget[AnimalPool.childCount];
            for (int i = 0; i < AnimalPool.childCount; i++)
            {
                animalPools[i] = this.AddWidget<ItemPoolWidget>(AnimalPool.transform);
                animalPools[i].InitPool(AnimalPool.GetChild(i).gameObject);
            }
            // Called with the default false, so nothing is shown yet.
            PlayFallDownEF();
            clickGesture.onDownAction = OnDownMethod;
            _isTV = ChineseCharacterUtility.IsTV();

            // On TV the hint object itself is clickable and registered as a remote button, giving
            // the remote the same entry as a screen tap.
            if (_isTV)
            {
                TipPos.OnClick(OnDownMethod);
                BindTVButton();
            }

            // Must exist before ResetLevel runs, since ResetLevel writes into it.
            animalDictionary = new Dictionary<GameObject, LaiAnimalItem>();

        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // UnbindTVButton checks its flag, so this is harmless after ChangeLevelEvent has
            // already unbound at game end.
            UnbindTVButton();
        }

        /// <summary>
        /// 角色演出
        /// </summary>
        /// <param name="character">演出角色</param>
        public async void LoadCharacterEffect(string character)
        {
            // Kept for PlayCharacterEffect, which picks its voice clip from it.
            _character = character;
            for (int i = 0; i < trainControl.animalCarriageTFs.Length; i++)
            {
                // The third child (index 2) of each carriage's parent holds the text label;
                // PlayCharacterEffect later flashes the same child.
                trainControl.animalCarriageTFs[i].parent.GetChild(2).GetComponent<TextMeshPro>().text = character;
            }

            // Active while the effect prefab is instantiated under it, then hidden until
            // PlayCharacterEffect toggles it on.
            ChineseEF.gameObject.SetActive(true);
            IRes<GameObject> EF = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            // The widget may be disposed during the await; stopping here avoids instantiating into
            // a dead hierarchy.
            if (IsDisposed)
                return;
            // If loading yields null, ChineseEF stays active with no effect inside.
            if (EF != null)
            {
                GameObject characterEF = GameObject.Instantiate(EF.Result, ChineseEF.transform);
                var characterEffectWidget = this.AddWidget<CharacterEffectWidget>(characterEF.transform);
                characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.少位移字);
                // Face colour 85/167/56 out of 255, roughly (0.33, 0.65, 0.22).
                characterEffectWidget.SetFaceColor(new Color(85f / 255f, 167f / 255f, 56f / 255f, 1f));
                characterEffectWidget.SetOutLineColor(ColorType.白色);
                ChineseEF.SetActive(false);
            }
        }

        /// <summary>
        /// 重置进新关卡
        /// </summary>
        public void ResetLevel()
        {
            XPI.Log.Info("重置" + levelIndex + "等级游戏");
            // Target list and conveyor list are rebuilt from scratch on each level.
            curTargetAnimTypeList.Clear();
            List<int> indexList = new List<int>();

            // With one type, any pool can be drawn. With more, the draw uses all but the last two
            // pools, then the first pick is replaced by the last pool half the time, and that in
            // turn by the second-to-last half the time: 50% original, 25% each of the two final
            // pools.
            if (levelAnimalTypeNum[levelIndex] <= 1)
            {
                indexList = ChineseCharacterUtility.NoRepeatSelectEvent(animalPools.Length, levelAnimalTypeNum[levelIndex]);
            }
            else
            {
                indexList = ChineseCharacterUtility.NoRepeatSelectEvent(animalPools.Length - 2, levelAnimalTypeNum[levelIndex]);
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    indexList[0] = animalPools.Length - 1;
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        indexList[0] = animalPools.Length - 2;
                    }
                }
            }
            // Six animals per level: 2 types give 3 each, 3 give 2 each. A count that does not
            // divide 6, such as 4, only logs and yields 4 animals of 1 each.
            int everyTypeNum = 6 / indexList.Count;
            if (6 % indexList.Count != 0)
            {
                XPI.Log.Info("每个种类的数量不一致！");
            }
            animalList.Clear();
            // During the guide only one animal of the first drawn type is placed.
            if (!isGuideOver)
            {
                curTargetAnimTypeList.Add((LaiAnimalType)indexList[0]);
                LaiAnimalItem animalItem = animalPools[indexList[0]].GetItemByType<LaiAnimalItem>();
                // Carriage position comes from the object's name through AddType, while the target
                // list uses the pool index.
                animalItem.SetCarriagePos(AddType(animalItem.gameObject.name));
                animalItem.transform.SetParent(AnimalsParentTF);
                animalList.Add(animalItem);
                if (!animalDictionary.ContainsKey(animalItem.gameObject))
                {
                    animalDictionary.Add(animalItem.gameObject, animalItem);
                }
            }
            else
            {
                // Types are interleaved (A,B,C,A,B,C) because the type loop is innermost.
                for (int j = 0; j < everyTypeNum; j++)
                {
                    for (int i = 0; i < indexList.Count; i++)
                    {
                        curTargetAnimTypeList.Add((LaiAnimalType)indexList[i]);
                        LaiAnimalItem animalItem = animalPools[indexList[i]].GetItemByType<LaiAnimalItem>();
                        animalItem.transform.SetParent(AnimalsParentTF);
                        animalItem.SetCarriagePos(AddType(animalItem.gameObject.name));
                        animalList.Add(animalItem);
                        if (!animalDictionary.ContainsKey(animalItem.gameObject))
                        {
                            animalDictionary.Add(animalItem.gameObject, animalItem);
                        }
                    }
                }
            }

            XPI.Log.Info("everyTypeNum:" + everyTypeNum + ",indexList.Count:" + indexList.Count + ",animalList:" + animalList.Count);

            for (int i = 0; i < animalList.Count; i++)
            {
                // Animal i starts at path child 2i and follows the rotated list from child 2i+1,
                // so six animals need at least 12 path children.
                animalList[i].SetMovePath(this, MovePathParent.GetChild(i * 2), GetPathTransformList(i * 2 + 1), isGuideOver, 12f);
            }
            // After 0.5 s the conveyor runs only once the guide is over; the single guide animal
            // waits on a still belt.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                if (isGuideOver)
                {
                    SetConveyorTween();
                }
            }, 0.5f);
        }

        /// <summary>
        /// Maps an object name to a type by substring, checked in fixed order so the first marker
        /// found wins; a name with none of them gives None.
        /// </summary>
        private LaiAnimalType AddType(string gameObj)
        {
            if (gameObj.Contains("猫"))
            {
                return LaiAnimalType.Cat;
            }
            if (gameObj.Contains("狗"))
            {
                return LaiAnimalType.Dog;
            }
            if (gameObj.Contains("羊"))
            {
                return LaiAnimalType.Sheep;
            }
            if (gameObj.Contains("猴子"))
            {
                return LaiAnimalType.Monkey;
            }
            if (gameObj.Contains("兔"))
            {
                return LaiAnimalType.Rabbit;
            }

            return LaiAnimalType.None;
        }

        /// <summary>
        /// 设置传送带动画
        /// </summary>
        public void SetConveyorTween()
        {
            // The first call creates an endless linear texture scroll of -6 on x every 12 s,
            // linked to this gameObject so it dies with it. Later calls rewind to 0 and play,
            // which resumes it after ChangeLevelEvent paused it.
            if (_conveyorTween == null)
            {
                _conveyorTween = _conveyorMat.DOOffset(new Vector2(-6, 0), 12f).SetEase(Ease.Linear).SetLink(gameObject).SetLoops(-1);
            }
            else
            {
                _conveyorTween.Goto(0f, true);
            }
        }

        /// <summary>
        /// 游戏开始
        /// </summary>
        public void GameStart()
        {
            //卡车数量控制
            trainControl.ShowCarriage(levelNums[levelIndex], curTargetAnimTypeList);

        }


        /// <summary>
        /// 火车摧毁车厢，触发得到动物事件
        /// </summary>
        /// <param name="animalItem">当前捕捉到的动物</param>
        public void TrainGetAnimalEvent(LaiAnimalItem animalItem)
        {
            // After 0.3 s the idle countdown restarts, and the train's all-collected check stops
            // it again through the callback.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                StartCountTip();
                trainControl.IsGetAllAnimal(() => { StopCountTip(); });
            }, 0.3f);
        }


        /// <summary>
        /// 火车收走物体开始移动
        /// </summary>
        /// <param name="animalItem">动物物体</param>
        public void SetAnimalParent(LaiAnimalItem animalItem)
        {
            // Parenting to the front carriage makes the animal ride the train. Removing it from
            // animalList keeps it out of tap handling and hint pausing.
            animalItem.transform.SetParent(trainControl.curCarriageTFList[0].parent);
            animalList.Remove(animalItem);
        }


        /// <summary>
        /// 汉字出现特效
        /// </summary>
        public void PlayCharacterEffect()
        {
            // Off then on restarts the character effect even if it is already showing.
            ChineseEF.SetActive(false);
            ChineseEF.SetActive(true);
            TextMeshPro tmp = trainControl.curCarriageTFList[0].parent.GetChild(2).GetComponent<TextMeshPro>();
            tmp.color = Color.red;
            // The label stays red for 1 s, then returns to white.
            ChineseCharacterUtility.Invoke(RefSObject, () => { tmp.color = Color.white; }, 1f);
            // Only this one character plays a fixed local clip; every other character asks the app
            // for its pronunciation.
            if (_character.Equals("来"))
            {
                Audio.Voice.Play("z_0x6765.seg/audio/voice/vxzlai004.ogg", false);
                return;
            }
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
        }

        /// <summary>
        /// 进入下个等级
        /// </summary>
        public void ChangeLevelEvent()
        {
            // Taps are blocked first, so none land while the level changes.
            clickGesture.isCanClick = false;
            // Incremented before the check: after the third level, levelIndex becomes 3, equals
            // levelNums.Length, and the game ends.
            levelIndex++;
            for (int j = 0; j < animalList.Count; j++)
            {//关闭动物动画效果
                animalList[j].UnClickRecyleAnimal();
            }
            // Paused rather than killed; the next SetConveyorTween rewinds and replays it.
            if (_conveyorTween != null)
            {
                _conveyorTween.Pause();
            }
            if (levelIndex < levelNums.Length)
            {

                XPI.Log.Info("进入下一等级");

                // The 0.5 s delay lets recycled animals clear before the new set is placed and the
                // carriages shown.
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    ResetLevel();
                    trainControl.ShowCarriage(levelNums[levelIndex], curTargetAnimTypeList);
                    StartCountTip();
                }, 0.5f);

            }
            else
            {//游戏结束
                UnbindTVButton();
                finishAction?.Invoke();
            }
        }

        /// <summary>
        /// 滑梯车厢到达点击位置事件
        /// </summary>
        /// <param name="animalType">停靠车厢目标动物物体</param>
        public void TrainArrivedSlideEvent(LaiAnimalType animalType)
        {
            // Stored so ChangeAreaLight can compare later animals against the type this carriage
            // wants.
            curClickAType = animalType;
            clickGesture.isCanClick = true;
            // In the guide, the hint starts with no delay and the correct-area effect shows at
            // once, since ChangeAreaLight ignores calls until the guide ends.
            if (!isGuideOver)
            {
                InvokeTip();
                ShowGesture();
                XPI.Log.Info("引导");
                IsShowAreaEF(true, true);
            }
        }


        /// <summary>
        /// 点下释放方法
        /// </summary>
        void OnDownMethod()
        {
            // Nothing to send once every animal has been taken.
            if (animalList.Count <= 0)
            {
                return;
            }
            // If no animal is clickable, index stays 0 and the first animal still receives the
            // event.
            int index = 0;
            for (int i = 0; i < animalList.Count; i++)
            {
                if (animalList[i].IsCanClick)
                {
                    index = i;
                    break;
                }
            }
            animalList[index].ClickDownEvent();
        }

        /// <summary>
        /// 更换底座区域特效
        /// </summary>
        /// <param name="animalType"></param>
        public void ChangeAreaLight(LaiAnimalType animalType)
        {
            // During the guide the area stays as TrainArrivedSlideEvent set it.
            if (!isGuideOver)
            {
                return;
            }
            // None never counts as a match, so after ClickDownEvent clears the type every animal
            // shows the wrong area.
            if (curClickAType == animalType && curClickAType != LaiAnimalType.None)
            {
                IsShowAreaEF(true, true);
            }
            else
            {
                IsShowAreaEF(true, false);
            }
        }


        /// <summary>
        /// 区域特效展示
        /// </summary>
        /// <param name="isShow">是否显示特效</param>
        /// <param name="isTrue">特效类型（正确/错误）</param>
        void IsShowAreaEF(bool isShow, bool isTrue = false)
        {
            // Both are switched off first, so at most one is ever active.
            clickTrueOrWrongAreas[0].SetActive(false);
            clickTrueOrWrongAreas[1].SetActive(false);
            if (isShow)
            {
                if (isTrue)
                {
                    clickTrueOrWrongAreas[0].SetActive(true);
                    // The correct area also shows the arrow holder, and the wrong area hides it.
                    App.Main.EffectManager.ShowHolders("通用指向箭头引导", PutTipEffect);
                }
                else
                {
                    clickTrueOrWrongAreas[1].SetActive(true);
                    App.Main.EffectManager.HideHolders("通用指向箭头引导", PutTipEffect);
                }
            }
        }

        /// <summary>
        /// 获取动物移动的路径（从当前动物生成点，经过滑梯到第三个动物生成点）
        /// </summary>
        /// <param name="index">当前生成点的下角标，取值只能为偶数位置</param>
        /// <returns></returns>
        List<Transform> GetPathTransformList(int index)
        {
            // Returns the path children rotated to begin at index. With 12 children and index 3
            // the order is 3..11 then 0..2, so each animal loops through every point once.
            List<Transform> list = new List<Transform>();

            //先存储从起点到滑梯顶点的生成点
            for (int i = index; i < MovePathParent.childCount; i++)
            {
                list.Add(MovePathParent.GetChild(i));
            }

            //再存储从滑梯顶点到生成点的起点
            for (int i = 0; i < index; i++)
            {
                list.Add(MovePathParent.GetChild(i));
            }

            return list;
        }



        //点击事件调用
        public void ClickDownEvent()
        {
            // Clearing the type makes later ChangeAreaLight calls show the wrong area until the
            // next carriage arrives.
            curClickAType = LaiAnimalType.None;
            if (_isTV)
            {
                RemoteControlManager.IsShowCursor = false;
            }
            // The first tap ends the guide and cancels its repeating hint; later taps stop the
            // idle countdown, which also cancels hints.
            if (!isGuideOver)
            {
                isGuideOver = true;
                CancelTip();

            }
            else
            {
                StopCountTip();
            }

            clickGesture.isCanClick = false;
            trainControl.ShowThinkBox(false, LaiAnimalType.None);
            IsShowAreaEF(true, false);
        }



        /// <summary>
        /// 播放地面物体落下的特效
        /// </summary>
        /// <param name="isPlay">是否播放</param>
        public void PlayFallDownEF(bool isPlay = false)
        {
            // Only switches the effect on; nothing here switches it off.
            if (isPlay)
            {
                FallEF.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 计算提示（停止所有动画’）
        /// </summary>
        /// <param name="animalItem">物体类型</param>
        public void StartTip(LaiAnimalItem animalItem)
        {
            // Acts only for an animal of the wanted type once the 15 s idle wait has passed.
            if (curClickAType == animalItem.animalType && _isCanTip)
            {
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    // Checked again after 0.8 s because StopCountTip may have cleared the flag
                    // meanwhile.
                    if (_isCanTip)
                    {
                        _conveyorTween.Pause();
                        for (int i = 0; i < animalList.Count; i++)
                        {
                            animalList[i].moveTween.Pause();
                        }
                        ShowGesture();
                    }
                }, 0.8f);
            }
        }



        /// <summary>
        ///  计算 不动时的提示
        /// </summary>
        public void StopCountTip()
        {
            // Removes the pending countdown, so _isCanTip cannot turn true after this.
            ChineseCharacterUtility.RemoveCor(_coroutineId);
            // Tweens are resumed only when a tip may have paused them; the flag is then reset for
            // the next countdown.
            if (_isCanTip)
            {
                _conveyorTween.Play();
                for (int i = 0; i < animalList.Count; i++)
                {
                    animalList[i].moveTween.Play();
                }
                _isCanTip = false;
            }
            CancelTip();
        }

        /// <summary>
        /// 开始技术不动提示
        /// </summary>
        public void StartCountTip()
        {
            // The ID is kept so StopCountTip can cancel this countdown.
            _coroutineId = ChineseCharacterUtility.StartCor(this.RefSObject, TipEvent());
        }

        IEnumerator TipEvent()
        {
            // Schedules the repeating hint 5 s from now, then after Coro.Wait(15) allows StartTip
            // to pause the scene.
            InvokeTip(5f);
            yield return Coro.Wait(15);
            _isCanTip = true;
        }

        /// <summary>
        /// 开始提示
        /// </summary>
        /// <param name="startTime">提示开始时间</param>
        private void InvokeTip(float startTime = 0)
        {
            // Existing repeats are cancelled before the list is replaced, so two hint loops never
            // run together; repeats every 8 after startTime.
            CancelTip();
            _timeHandler.Clear();
            _timeHandler = ChineseCharacterUtility.InvokeRepeating(this.RefSObject, () => { PlayVoiceTip(); }, startTime, 8, 0);
        }

        /// <summary>
        /// 取消提示
        /// </summary>
        private void CancelTip()
        {
            ChineseCharacterUtility.CancelInvokeRepeating(_timeHandler);
            // Also hides any gesture that ShowGesture displayed.
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// 显示手势出来
        /// </summary>
        void ShowGesture()
        {
            // The gesture is placed at TipPos's world position, and on TV the same object gets
            // remote focus.
            AppCore.Facade.SendNotification("guidecmds_show_click_guide", TipPos.transform.position);
            SetDefaultButton(TipPos);
        }


        void PlayVoiceTip()
        {
        }


        private void BindTVButton()
        {
            if (_isTV)
            {
                // The flag gates UnbindTVButton and SetDefaultButton, so they act only after a
                // successful bind.
                _isBindTVButton = true;
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_button", TVRemoteProxy.DefaultManifestName, TipPos);
                RemoteControlManager.IsShowCursor = false;
            }
        }

        private void UnbindTVButton()
        {
            if (_isTV && _isBindTVButton)
            {
                _isBindTVButton = false;
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, TipPos);
                RemoteControlManager.IsShowCursor = false;
            }
        }

        private void SetDefaultButton(GameObject itemObj)
        {
            if (_isTV && _isBindTVButton)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, itemObj);
            }
        }

        #region 节点引用

        /// <summary>
        /// / 查找节点
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            // PutTipEffect and TipPos are looked up by the same path.
            MovePathParent = BaseView.FindObject("MovePos", this.transform).transform;
            ChineseEF = BaseView.FindObject("CameraPos/绿色字", this.transform);
            FallEF = BaseView.FindObject("火车/落入车厢", this.transform).transform;
            TrainControloObj = BaseView.FindObject("火车", this.transform).transform;
            AnimalPool = BaseView.FindObject("Animal", this.transform).transform;
            PutTipEffect = BaseView.FindObject("通用指向箭头引导", this.transform);
            TipPos = BaseView.FindObject("通用指向箭头引导", this.transform);
        }

        /// <summary>
        /// 使用外部对象写入
        /// </summary>
        /// <param name="outParent">外部</param>
        public void FindOutside(Transform outParent)
        {
            // Scene nodes outside this widget's root. Everything here is needed by ResetLevel,
            // SetConveyorTween and IsShowAreaEF before they run.
            AnimalsParentTF = BaseView.FindObject("第31课场景-汉字来-滑梯/Animals", outParent).transform;
            ConveyorRender = BaseView.FindObject("第31课场景-汉字来底座", outParent).GetComponent<Renderer>();
            SlideStartTF = BaseView.FindObject("第31课场景-汉字来-滑梯/SlideStartPos", outParent).transform;
            // Renderer.materials returns this renderer's own instances, so the offset tween
            // scrolls only this belt.
            _conveyorMat = ConveyorRender.materials[0];
            //切片的提示特效
            clickTrueOrWrongAreas = new GameObject[2];
            clickTrueOrWrongAreas[0] = BaseView.FindObject("第31课场景-汉字来底座/传送带正确", outParent);
            clickTrueOrWrongAreas[1] = BaseView.FindObject("第31课场景-汉字来底座/传送带错误", outParent);
            // The belt starts with the wrong-area effect showing and the arrow hidden.
            IsShowAreaEF(true, false);

        }
        #endregion
    }
}
