#region Auto Generation

// 模型组件
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using XPI;
using XPI.Impl;
using static XPI.Res;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using DG.Tweening.Plugins;
using Random = UnityEngine.Random;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5de6
{
    public partial class Left_GameTick : BaseWidgetWithSObject
    {
        public GameObject CharacterEffect { get; private set; }
        public TextMeshPro LeftText { get; private set; }
        public TextMeshPro RightText { get; private set; }
        public GameObject[] LeftInsPsArr { get; private set; }
        public GameObject[] RightInPsArr { get; private set; }
        public GameObject SeeSawObj { get; private set; }
        public List<Transform> TransOnSeeSaw { get; private set; }

        protected Left_GameTick(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        /// <summary>
        /// Resolves the scene objects under outParent by path. Both spawn-point arrays are sized
        /// from the left spawn point's child count, so the right spawn point is indexed over that
        /// same range.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            CharacterEffect = BaseView.FindObject("字特效", outParent);
            LeftText = BaseView.FindObject("计数板/LeftText", outParent).GetComponent<TextMeshPro>();
            RightText = BaseView.FindObject("计数板/RightText", outParent).GetComponent<TextMeshPro>();

            SeeSawObj = BaseView.FindObject("PageItems/新汉字-新字教学-第20课场景-汉字左-跷跷板", outParent);

            Transform Ltrans = BaseView.FindObject("羊生成点/左边生成点", outParent).transform;
            Transform Rtrans = BaseView.FindObject("羊生成点/右边生成点", outParent).transform;

            int childCount = Ltrans.childCount;

            LeftInsPsArr = new GameObject[childCount];
            RightInPsArr = new GameObject[childCount];

            int num = -1;
            // Children are stored last child first. With 3 children, i runs 2, 1, 0 while num runs
            // 0, 1, 2, so LeftInsPsArr[0] is child 2 and RightInPsArr[0] is the right point's
            // child 2.
            for (int i = childCount - 1; i > -1; i--)
            {
                num++;
                LeftInsPsArr[num] = Ltrans.GetChild(i).gameObject;
                RightInPsArr[num] = Rtrans.GetChild(i).gameObject;
            }

            TransOnSeeSaw = new List<Transform>();

            // Seesaw slots are also stored last child first. MoveDownAndRotate parents a sheep to
            // TransOnSeeSaw[i] using the index of a left ground group, so the two lists pair up by
            // index.
            for (int i = SeeSawObj.transform.childCount - 1; i > -1; i--)
            {
                TransOnSeeSaw.Add(SeeSawObj.transform.GetChild(i));
            }
        }
    }
}
#endregion

//添加你自己的代码

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5de6
{
    public partial class Left_GameTick
    {
        /// <summary>
        /// Spawn tables filled by InitData. Instance reads every entry whose progress equals the
        /// current _progress.
        /// </summary>
        public List<Data> progressDatas_R;//关卡顺序为不能减少，不能重建，只能添加
        public List<Data> progressDatas_L;//关卡顺序为不能减少，不能重建，只能添加

        /// <summary>
        /// One spawn entry: num sheep of sheepType created at stage progress. ChangeTextNum gives
        /// type 0 weight 1, type 1 weight 2 and type 2 weight 4.
        /// </summary>
        public struct Data
        {
            public int num;
            public int sheepType;
            public int progress;//在第几步出现
        }

        public List<InstanceSheep_020> leftInsPs;

        public List<InstanceSheep_020> rightInsPs;

        public SeeSawController_020 seeSawCtrl;//左右跷跷板控制
        /// <summary>
        /// Starts at zero and is incremented by every CheckGameStep call, so the call from Init
        /// enters stage 1. Reaching 4 ends the game.
        /// </summary>
        private int _progress;//当前阶段
        /// <summary>
        /// The two weight totals are kept by ChangeTextNum and shown by SetTextInfo. Their
        /// difference decides the outcome of each move in MoveDownAndRotate.
        /// </summary>
        private int _leftTextNum;//计数板左边
        private int _rightTextNum;//计数板右边
        /// <summary>
        /// Right-side tilt step, where 4 is the full tilt used by SeeSawRotate(false, 4). It drops
        /// by one for each move that leaves the right still heavier and is reset to 4 when the
        /// sides balance.
        /// </summary>
        private int _rightOffset = 4;
        /// <summary>
        /// Pushed to every right group through ChangeDragLimit. It rises by 0.53 for each left
        /// sheep spawned by the default case and each kept unbalanced move, and is reset to -2.3 on
        /// balance.
        /// </summary>
        private float _dragLimitX = -2.3f;//偏移固定值
        /// <summary>
        /// Gates remote confirm presses. It is cleared while a move animates and set again once the
        /// seesaw settles.
        /// </summary>
        private bool _isDistributeOver;
        private Action _finishGameCallBack;
        /// <summary>
        /// Handle of the repeating hint chain. StopHintCorCountDown runs before every reassignment
        /// so only one chain is tracked.
        /// </summary>
        private CoroutineID _hintCor;
        private Camera _mainCam;
        /// <summary>
        /// True while a guide is on screen. RepeatCoroutine draws a new guide only while it is
        /// false.
        /// </summary>
        private bool _isShowGuide;
        private bool _isTV;
        private List<GameObject> _gameObjects;

        /// <summary>
        /// Must run before Init. It wraps each spawn point in an InstanceSheep_020 widget, pairing
        /// left and right by index, and wraps the seesaw in its controller.
        /// </summary>
        public void OnInit(Camera mainCam)
        {
            _mainCam = mainCam;
            //左右地面
            leftInsPs = new List<InstanceSheep_020>();
            rightInsPs = new List<InstanceSheep_020>();
            for (int i = 0; i < LeftInsPsArr.Length; i++)
            {
                leftInsPs.Add(AddWidget<InstanceSheep_020>(LeftInsPsArr[i].transform));
                leftInsPs[i].FindOutside(transform.parent);
                rightInsPs.Add(AddWidget<InstanceSheep_020>(RightInPsArr[i].transform));
                rightInsPs[i].FindOutside(transform.parent);
            }

            seeSawCtrl = AddWidget<SeeSawController_020>(SeeSawObj.transform);
        }

        /// <summary>
        /// Order matters here. InitData fills the tables before CheckGameStep moves to stage 1 and
        /// spawns from them, and each group receives Distribution, OnDown and OnUp before any sheep
        /// can move.
        /// </summary>
        public void Init(Action finishGameCallBack)
        {
            _isTV = ChineseCharacterUtility.IsTV();
            InitData();
            leftInsPs.ForEach(LeftInsP => LeftInsP.Init(seeSawCtrl.transform, Distribution, OnDown, OnUp));
            rightInsPs.ForEach(RightInsP => RightInsP.Init(seeSawCtrl.transform, Distribution, OnDown, OnUp));
            seeSawCtrl.Init();
            CheckGameStep();

            _finishGameCallBack = finishGameCallBack;

            _isShowGuide = false;
        }

        /// <summary>
        /// Ignored until _isDistributeOver is set. Each confirm press examines only the first sheep
        /// controller of each right group and skips groups where it is marked correct. It calls
        /// AutoClick on the first one that is not, so at most one per press.
        /// </summary>
        private void OnPressEnter(object o)
        {
            if (!_isDistributeOver)
            {
                return;
            }

            bool isEnter = (RemoteControlButton)o == RemoteControlButton.确认;
            if (isEnter)
            {
                bool isBreak = false;
                for (int i = 0; i < rightInsPs.Count; i++)
                {
                    for (int j = 0; j < rightInsPs[i].sheepCtrls.Count; j++)
                    {
                        if (rightInsPs[i].sheepCtrls[j].isCorrect)
                        {
                            break;
                        }

                        rightInsPs[i].sheepCtrls[j].AutoClick();
                        isBreak = true;
                        break;
                    }

                    if (isBreak)
                    {
                        break;
                    }
                }
            }
        }

        private void BindTVButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnPressEnter);
        }

        private void UnBindTVButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnPressEnter);
        }

        /// <summary>
        /// Pressing a sheep stops the hint countdown and hides any guide, so no guide appears
        /// mid-drag.
        /// </summary>
        private void OnDown()
        {
            StopHintCorCountDown();
            _isShowGuide = false;
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// Releasing on the right side restarts the hint loop with no delay. Left-side releases
        /// leave it stopped.
        /// </summary>
        private void OnUp(bool isLeft)
        {
            //启动协程
            if (!isLeft)
            {
                StopHintCorCountDown();
                _hintCor = ChineseCharacterUtility.StartCor(RefSObject, RepeatCoroutine(0));
            }
        }

        /// <summary>
        /// Callback from a right group when sheep are dropped. It runs the whole move as a
        /// coroutine on RefSObject, so the caller returns at once.
        /// </summary>
        private void Distribution(int instancePNum, int startNum, List<Transform> tempGos, List<SheepController_020> tempSheepCtrls)
        {
            ChineseCharacterUtility.StartCor(RefSObject, MoveDownAndRotate(instancePNum, startNum, tempGos, tempSheepCtrls));
        }

        private IEnumerator MoveDownAndRotate(int instancePNum, int startNum, List<Transform> tempGos, List<SheepController_020> tempSheepCtrls)
        {
            if (_isTV)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, tempSheepCtrls[0].gameObject);
            }

            // Stays true unless the move balances the sides. When it turns false, dragging stays
            // disabled at the end of this coroutine.
            bool isResetCanDrag = true;
            _isDistributeOver = false;
            rightInsPs.ForEach(x => x.SetDragEnable(false));
            bool isBack = false;
            int leftFullPNum = -1;
            tempSheepCtrls[0].MoveDown();
            // Moves each dropped sheep's weight from the right total to the left total before the
            // seesaw reacts. For example, one type-1 sheep with left 1 and right 10 gives left 3
            // and right 8, so offset is -5.
            for (int i = 0; i < tempSheepCtrls.Count; i++)
            {
                ChangeTextNum(tempSheepCtrls[i].sheepType, false, false);
                ChangeTextNum(tempSheepCtrls[i].sheepType, true);
            }

            // A positive offset means the left is heavier and the move is undone. Zero means
            // balanced and the stage ends. A negative offset means the right is still heavier and
            // the move is kept.
            int offset = _leftTextNum - _rightTextNum;
            if (offset == 0)
            {
                isResetCanDrag = false;
            }

            Log.Info($"111111=={_progress}====={instancePNum}======={startNum}=={isResetCanDrag}=", Color.magenta);
            yield return Coro.Wait(0.3f);
            // Places the effect one unit below the last dropped transform. ShowCharacterEffect
            // then adds 1.5 up and -1 in z.
            Vector3 vec = tempGos[^1].transform.position - new Vector3(0, 1, 0);
            ChineseCharacterUtility.StartCor(RefSObject, ShowCharacterEffect(vec));
            // A fixed left swing of 2 steps plays before the final tilt is chosen.
            seeSawCtrl.Rotate(true, 2);

            yield return Coro.Wait(0.5f);
            // tempGos[0] goes to the seesaw slot matching the first left group not marked full.
            for (int i = 0; i < leftInsPs.Count; i++)
            {
                if (!leftInsPs[i].isFull)
                {
                    leftFullPNum = i;
                    tempGos[0].SetParent(TransOnSeeSaw[i]);
                    tempGos[0].transform.DOLocalMove(Vector3.zero, 1)
                        .SetLink(tempGos[0].gameObject);
                    tempGos[0].transform.DOLocalRotate(new Vector3(0, -90, 0), 1)
                        .SetLink(tempGos[0].gameObject);
                    break;
                }
            }


            int offsetAngle = 0;

            Log.Info($"22222=={_progress}========={_leftTextNum}======={_rightTextNum}========={offset}", Color.magenta);
            yield return Coro.Wait(0.5f);
            bool isleft = false;
            // Balanced: restores the full tilt and the drag limit, and moves the sheep records
            // from the right group to the left one. WaitForSomeEffectShow then advances the stage.
            if (offset == 0)
            {
                _rightOffset = 4;
                _dragLimitX = -2.3f;
                rightInsPs.ForEach(rightInsP => rightInsP.ChangeDragLimit(_dragLimitX));
                rightInsPs[instancePNum].ChangeList(false, startNum, tempGos, tempSheepCtrls);
                leftInsPs[leftFullPNum].ChangeList(true, startNum, tempGos, tempSheepCtrls);
                ChineseCharacterUtility.StartCor(RefSObject, WaitForSomeEffectShow());
            }
            else if (offset > 0)
            {
                isleft = true;
                offsetAngle = 3;
                isBack = true;
                _isDistributeOver = true;
            }
            else
            {
                _rightOffset--;
                offsetAngle = _rightOffset;
                rightInsPs[instancePNum].ChangeList(false, startNum, tempGos, tempSheepCtrls);
                leftInsPs[leftFullPNum].ChangeList(true, startNum, tempGos, tempSheepCtrls);
                _dragLimitX += 0.53f;
                rightInsPs.ForEach(rightInsP => rightInsP.ChangeDragLimit(_dragLimitX));
                _isDistributeOver = true;
            }

            SetTextInfo();
            seeSawCtrl.Rotate(isleft, offsetAngle);
            yield return Coro.Wait(1.5f);
            Log.Info($"33333=={_progress}========={isBack}===={_rightOffset}==", Color.magenta);
            // Undo: the group takes the sheep back, and _rightOffset is restored and capped at 4
            // for the tilt. The weights move back from left to right, so the totals match their
            // values before the move. The hint then restarts immediately.
            if (isBack)
            {
                //请求模型组件后退动画
                rightInsPs[instancePNum].BackLastStep(true, startNum);

                //计数
                _rightOffset++;
                offsetAngle = _rightOffset > 4 ? 4 : _rightOffset;
                seeSawCtrl.Rotate(false, offsetAngle);
                for (int i = 0; i < tempSheepCtrls.Count; i++)
                {
                    ChangeTextNum(tempSheepCtrls[i].sheepType, false);
                    ChangeTextNum(tempSheepCtrls[i].sheepType, true, false);
                }

                SetTextInfo();

                yield return Coro.Wait(1.5f);

                StopHintCorCountDown();
                _hintCor = ChineseCharacterUtility.StartCor(RefSObject, RepeatCoroutine(0));
            }
            else
            {
                StopHintCorCountDown();
                _hintCor = ChineseCharacterUtility.StartCor(RefSObject, RepeatCoroutine(5));
            }

            // Dragging is reopened only for unbalanced moves up to stage 3.
            if (isResetCanDrag && _progress <= 3)
            {
                rightInsPs.ForEach(x => x.SetDragEnable(true));
            }
        }

        /// <summary>
        /// Waits one frame first. Turning the effect off and on again re-runs its enable-time
        /// behaviour at the new position.
        /// </summary>
        private IEnumerator ShowCharacterEffect(Vector3 pos)
        {
            yield return null;
            AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
            CharacterEffect.SetActive(false);
            CharacterEffect.transform.position = (pos + new Vector3(0, 1.5f, -1));
            CharacterEffect.SetActive(true);
        }

        /// <summary>
        /// In stages 1 and 2 every group's sheep jump, and the wait grows to the longest
        /// UpdateWaitTime. Groups returning 1.0, 2.2 and 1.8 give a wait of 2.2 s. The end-of-frame
        /// wait comes before CheckGameStep spawns the next stage.
        /// </summary>
        private IEnumerator WaitForSomeEffectShow()
        {
            yield return Coro.Wait(1.5f);
            float waitTime = 1.5f;
            if (_progress < 3)
            {
                leftInsPs.ForEach(x =>
                {
                    x.SheepsPlayJump();
                    waitTime = x.UpdateWaitTime() > waitTime ? x.UpdateWaitTime() : waitTime;
                });
                rightInsPs.ForEach(x =>
                {
                    x.SheepsPlayJump();
                    waitTime = x.UpdateWaitTime() > waitTime ? x.UpdateWaitTime() : waitTime;
                });
            }

            yield return Coro.Wait(waitTime);
            yield return new WaitForEndOfFrame();
            CheckGameStep();
        }

        /// <summary>
        /// Stage 4 finishes the game: it closes input and hints, plays the closing voice, sends the
        /// finish effect after the voice's length, and calls the finish callback 2 s later. Stage 1
        /// also starts guidance; stages 2 and 3 only spawn and tilt.
        /// </summary>
        private void CheckGameStep()
        {
            _progress++;
            if (_progress == 4)
            {
                if (_isTV)
                {
                    UnBindTVButton();
                }

                rightInsPs.ForEach(x => x.SetDragEnable(false));
                StopHintCorCountDown();
                _isShowGuide = false;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        _finishGameCallBack?.Invoke();
                    }, 2);
                },
                    (Audio.Voice.Play("z_0x5de6.seg/audio/voice/vxzzuo002.ogg", false)).Length);
            }
            else if (_progress == 1)
            {
                Instance();
                ChineseCharacterUtility.StartCor(RefSObject, SeeSawRotate(false, 4));
                ChineseCharacterUtility.StartCor(RefSObject, ShowGuidance());
            }
            else
            {
                Instance();
                ChineseCharacterUtility.StartCor(RefSObject, SeeSawRotate(false, 4));
            }
        }

        /// <summary>
        /// Waits for the intro voice before enabling drag and starting hints. On TV it opens
        /// confirm handling and binds the remote, only at stage 1.
        /// </summary>
        private IEnumerator ShowGuidance()
        {
            yield return Coro.Wait(Audio.Voice.Play("z_0x5de6.seg/audio/voice/vxzzuo001.ogg", false).Length);
            rightInsPs.ForEach(x => x.SetDragEnable(true));

            StopHintCorCountDown();
            _hintCor = ChineseCharacterUtility.StartCor(RefSObject, RepeatCoroutine(0));

            if (_progress == 1 && _isTV)
            {
                _isDistributeOver = true;
                BindTVButton();
            }
        }

        /// <summary>
        /// Clears both sides and the totals, then spawns this stage's sheep from the tables.
        /// </summary>
        private void Instance()
        {
            leftInsPs.ForEach(leftInsP => leftInsP.ResetData());
            rightInsPs.ForEach(rightInsP => rightInsP.ResetData());
            _leftTextNum = 0;
            _rightTextNum = 0;

            // Each matching right entry fills right groups not yet full, one sheep each, until its
            // count runs out. Stage 1 puts a type-2 sheep in two groups, so the right total is 8.
            progressDatas_R.ForEach(x =>
            {
                if (x.progress == _progress)
                {
                    rightInsPs.ForEach(rightInsP =>
                    {
                        if (!rightInsP.isFull && x.num > 0)
                        {
                            rightInsP.InstanceSheep(_mainCam, false, x.sheepType);
                            ChangeTextNum(x.sheepType, false);
                            rightInsP.isFull = true;
                            x.num--;
                        }
                    });
                }
            });

            progressDatas_L.ForEach(x =>
            {
                if (x.progress == _progress)
                {
                    switch (x.sheepType)
                    {
                        // Type 0 sheep on the left all go into group 0, and the drag limit rises
                        // once per entry. Stage 2 adds one sheep, so the left total is 1 against a
                        // right total of 3.
                        case 0:
                            {
                                if (x.num > 0)
                                {
                                    _dragLimitX += 0.53f;
                                    rightInsPs.ForEach(rightInsP => rightInsP.ChangeDragLimit(_dragLimitX));
                                }

                                for (int i = 0; i < x.num; i++)
                                {
                                    leftInsPs[0].InstanceSheep(_mainCam, true, x.sheepType);
                                    leftInsPs[0].isFull = true;
                                    ChangeTextNum(x.sheepType, true);
                                }

                                break;
                            }
                        // Other types go one per left group not yet full, and the drag limit rises
                        // 0.53 per sheep.
                        default:
                            leftInsPs.ForEach(leftInsP =>
                            {
                                if (!leftInsP.isFull && x.num > 0)
                                {
                                    leftInsP.InstanceSheep(_mainCam, true, x.sheepType);
                                    ChangeTextNum(x.sheepType, true);
                                    leftInsP.isFull = true;
                                    x.num--;
                                    _dragLimitX += 0.53f;
                                    rightInsPs.ForEach(rightInsP => rightInsP.ChangeDragLimit(_dragLimitX));
                                }
                            });
                            break;
                    }
                }
            });

            // Only stage 1 starts the groups in guidance mode.
            bool isGuidance = _progress == 1;

            rightInsPs.ForEach(rightInsP => rightInsP.BeginMove(isGuidance, false));
            leftInsPs.ForEach(leftInsP => leftInsP.BeginMove(isGuidance, true));
            SetTextInfo();
        }

        /// <summary>
        /// Weights by type: 0 gives 1, 1 gives 2, 2 gives 4, and any other type gives 0. Removing a
        /// type-2 sheep from the right with isAdd false subtracts 4.
        /// </summary>
        private void ChangeTextNum(int sheepType, bool isLeft, bool isAdd = true)
        {
            int num = 0;
            switch (sheepType)
            {
                case 0:
                    num = 1;
                    break;
                case 1:
                    num = 2;
                    break;
                case 2:
                    num = 4;
                    break;
            }

            if (isLeft)
            {
                _leftTextNum += isAdd ? num : -num;
            }
            else
            {
                _rightTextNum += isAdd ? num : -num;
            }
        }

        private void SetTextInfo()
        {
            RightText.text = _rightTextNum.ToString();
            LeftText.text = _leftTextNum.ToString();
        }

        /// <summary>
        /// Tilts after 0.5 s. After 1.5 s more it opens confirm handling for stages after 1; stage
        /// 1 does this in ShowGuidance.
        /// </summary>
        private IEnumerator SeeSawRotate(bool isleft, int offset)
        {
            yield return Coro.Wait(0.5f);
            seeSawCtrl.Rotate(isleft, offset);

            yield return Coro.Wait(1.5f);
            if (_progress > 1)
            {
                _isDistributeOver = true;
            }
        }

        /// <summary>
        /// After the delay, if no guide is shown, it targets the highest sheep of the first right
        /// group that has sheep controllers, or group 0 if none do. It converts main-camera world
        /// position to screen, then to UI-camera world, and raises the point 50 units.
        /// </summary>
        private IEnumerator RepeatCoroutine(float time = 5)
        {
            yield return Coro.Wait(time);
            if (!_isShowGuide)
            {
                int index = 0;
                for (int i = 0; i < rightInsPs.Count; i++)
                {
                    if (rightInsPs[i].GetSheepCtrlsLength() != 0)
                    {
                        index = i;
                        break;
                    }
                }

                Vector3 startPos = AppCore.UI.uiCamera.ScreenToWorldPoint(_mainCam.WorldToScreenPoint(rightInsPs[index].GetHighestSheepPos())) + new Vector3(0, 50);
                startPos.z = 0;
                // The drag guide runs 600 units left of the start point. On TV a click guide at
                // the start point is used instead.
                Vector3 endPos = startPos + new Vector3(-600f, 0);
                endPos.z = 0;
                _isShowGuide = true;

                if (_isTV)
                {
                    AppCore.Facade.SendNotification("guidecmds_show_click_guide", startPos, true);
                }
                else
                {
                    AppCore.Facade.SendNotification("guidecmds_show_drag_guide", startPos, endPos, true);
                }
            }

            // Off TV, the hint voice plays and its length delays the next round. The chain then
            // reschedules itself with the default 5 s and stores the new handle, so
            // StopHintCorCountDown ends it.
            float time2 = (_isTV ? 0 : Audio.Voice.Play("z_0x5de6.seg/audio/voice/vxzzuo003.ogg", false).Length);
            yield return Coro.Wait(time2);
            _hintCor = ChineseCharacterUtility.StartCor(RefSObject, RepeatCoroutine());
        }

        private void StopHintCorCountDown()
        {
            if (_hintCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_hintCor);
                _hintCor = null;
            }
        }


        /// <summary>
        /// Weight totals per stage: stage 1 is right 2×4 = 8 against left 0. Stage 2 is right 3×1 =
        /// 3 against left 1. Stage 3 is right 4×2 = 8 with no left sheep.
        /// </summary>
        private void InitData()
        {
            progressDatas_R = new List<Data>()
            {
                new Data()
                {
                    num = 2,
                    sheepType = 2,
                    progress = 1,
                },
                new Data()
                {
                    num = 3,
                    sheepType = 0,
                    progress = 2,
                },
                new Data()
                {
                    num = 4,
                    sheepType = 1,
                    progress = 3,
                }
            };


            progressDatas_L = new List<Data>()
            {
                new Data()
                {
                    num = 0,
                    sheepType = 0,
                    progress = 1,
                },
                new Data()
                {
                    num = 1,
                    sheepType = 0,
                    progress = 2,
                },
                new Data()
                {
                    num = 0,
                    sheepType = 2,
                    progress = 3,
                }
            };
        }

        /// <summary>
        /// Activates the container, loads the prefab asynchronously and builds the configured
        /// effect under it. It then deactivates the container so ShowCharacterEffect can enable it
        /// later. If loading fails, it returns with the container still active.
        /// </summary>
        public async void LoadCharacterEffect(string character)
        {
            CharacterEffect.SetActive(true);
            IRes<GameObject> res = null;
            GameObject gameObject = null;

            res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token, default(ReleasePolicy));

            if (res == null || res.Result == null)
            {
                return;
            }

            gameObject = UnityEngine.Object.Instantiate(res.Result, CharacterEffect.transform);
            CharacterEffectWidget characterEffectWidget = AddWidget<CharacterEffectWidget>(gameObject.transform);
            characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.叠字);
            characterEffectWidget.SetFaceColor(ColorType.蓝色);
            characterEffectWidget.SetOutLineColor(Color.white);
            CharacterEffect.SetActive(false);
        }

        /// <summary>
        /// On TV, this unregisters the confirm handler so it is not left registered after disposal.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_isTV)
            {
                UnBindTVButton();
            }
        }
    }
}
