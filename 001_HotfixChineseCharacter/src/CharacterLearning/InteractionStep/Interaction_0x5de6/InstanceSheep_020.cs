/*
 * Spawns sheep copies from template objects onto a seesaw and manages them as one stack. The
 * spawned transforms sit in _insList and their SheepController_020 widgets in sheepCtrls, at
 * matching indices. FindOutside must fill SheepPres and Init must create the lists before
 * InstanceSheep runs, and BeginMove then drops the stack one sheep at a time. Drag events from
 * each sheep come back through OnClickCallBack and OnUpCallBack. These group the touched sheep
 * with the ones above it and report the group through the callbacks given to Init, and ChangeList
 * moves such a group between stacks, keeping both lists aligned.
 */
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5de6;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5de6
{
    public class InstanceSheep_020 : BaseWidgetWithSObject
    {
        /// <summary>
        /// Template objects, one per sheep type. InstanceSheep uses sheepType as the index, so
        /// sheepType must be below the child count found by FindOutside.
        /// </summary>
        public GameObject[] SheepPres { get; private set; }
        /// <summary>
        /// Spawned sheep, bottom first. Index i here and in sheepCtrls is the same sheep, which
        /// OnClickCallBack, OnUpCallBack and BackLastStep rely on.
        /// </summary>
        private List<Transform> _insList;
        /// <summary>
        /// Number given to the next spawned sheep's num; only ResetData sets it back to 0, and
        /// ChangeList leaves it unchanged.
        /// </summary>
        private int _insNum;
        private Transform _thisTrans;
        private Transform _seeSawTransform;

        public List<SheepController_020> sheepCtrls;
        /// <summary>
        /// Read from SSimpleData and passed as the first argument of the check callback, so the
        /// receiver can tell which stack reported.
        /// </summary>
        public int instancePNum;
        private Action<int, int, List<Transform>, List<SheepController_020>> _checkStateCallBack;
        private Action _downCallBack;
        private Action<bool> _upCallBack;
        /// <summary>
        /// Starts from SSimpleData, becomes true when ChangeList adds sheep, and false in
        /// ResetData.
        /// </summary>
        public bool isFull;

        protected InstanceSheep_020(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            var sSimpleData = gameObject.GetComponent<SSimpleData>();
            instancePNum = (int)sSimpleData.GetValue("InstancePNum");
            isFull = (bool)sSimpleData.GetValue("IsFull");
        }

        /// <summary>
        /// Creates fresh lists, so it has to run before InstanceSheep; calling it again drops the
        /// old lists without destroying the sheep in them.
        /// </summary>
        public void Init(Transform seesawTrans, Action<int, int, List<Transform>, List<SheepController_020>> checkStateCallBack, Action downCallBack, Action<bool> upCallBack)
        {
            _insList = new List<Transform>();
            sheepCtrls = new List<SheepController_020>();
            _thisTrans = transform;
            _seeSawTransform = seesawTrans;
            _checkStateCallBack = checkStateCallBack;
            _downCallBack = downCallBack;
            _upCallBack = upCallBack;
        }

        public void InstanceSheep(Camera mainCam, bool isLeft, int sheepType)
        {
            // The first sheep sits at this object's position, and each later one is put 1.5 units
            // above the previous top, so the third ends 3.0 above the first. SetParent keeps the
            // world position when the sheep is moved onto the seesaw.
            var instance = UnityEngine.Object.Instantiate(SheepPres[sheepType], _thisTrans);
            instance.transform.localPosition = Vector3.zero;
            instance.gameObject.SetActive(true);
            if (_insList.Count > 0)
            {
                instance.transform.position = _insList[_insList.Count - 1].transform.position + new Vector3(0, 1.5f, 0);
            }
            instance.transform.SetParent(_seeSawTransform);
            if (isLeft)
            {
                // Left sheep are turned -90 degrees about Y; right ones keep the template
                // rotation.
                instance.transform.localEulerAngles = new Vector3(0, -90, 0);
            }
            _insList.Add(instance.transform);
            var sheepCtrl = AddWidget<SheepController_020>(instance.transform);
            sheepCtrl.Init(isLeft, mainCam, OnClickCallBack, OnUpCallBack);
            // Only left sheep can be dragged.
            if (!isLeft)
            {
                sheepCtrl.dragEvent.enabled = false;
            }
            // num is handed back by the controller's callbacks and used there as the list index.
            sheepCtrl.num = _insNum;
            sheepCtrl.sheepType = sheepType;
            sheepCtrls.Add(sheepCtrl);
            _insNum++;
        }

        //开始实例化的羊的下落
        public void BeginMove(bool isGuidance, bool isLeft)
        {
            ChineseCharacterUtility.StartCor(RefSObject, MoveDownOneByOne(isGuidance, isLeft));
        }

        /// <summary>
        /// 实例化的小绵羊下落
        /// </summary>
        private IEnumerator MoveDownOneByOne(bool isGuidance, bool isLeft)
        {
            // Each drop starts 0.1 s after the previous one. With 4 sheep the last drop starts at
            // 0.4 s, and the wait below adds 1 s before dragging can be enabled.
            for (int i = 0; i < sheepCtrls.Count; i++)
            {
                yield return Coro.Wait(0.1f);
                sheepCtrls[i].MoveDown();
            }
            yield return Coro.Wait(1f);
            // In guidance mode dragging stays off, and left stacks end with their colliders off.
            if (!isGuidance)
            {
                SetDragEnable(true);
            }
            if (isLeft)
            {
                SetColliderEnable(false);
            }
        }

        //重置数据
        public void ResetData()
        {
            _insList.ForEach(x => { UnityEngine.Object.Destroy(x.gameObject); });
            sheepCtrls.ForEach(
                x =>
                {
                    UnityEngine.Object.Destroy(x.gameObject);
                    // limitX is set back to -3 on each controller before the lists are emptied.
                    x.limitX = -3f;
                });
            _insList.Clear();
            sheepCtrls.Clear();
            _insNum = 0;
            isFull = false;
        }

        //点击羊的回调
        private void OnClickCallBack(int num)
        {
            // Makes every sheep above the touched one its child, so the upper part moves with the
            // drag. With 5 sheep and num 2, sheep 3 and 4 follow sheep 2.
            for (int i = num + 1; i < _insList.Count; i++)
            {
                _insList[i].SetParent(_insList[num].transform);
            }
            _downCallBack?.Invoke();
        }

        //点击羊后停止拖拽的回调
        private void OnUpCallBack(bool isLeft, int num, int sheeptype)
        {
            // The up callback fires for both sides before the side-specific handling.
            _upCallBack?.Invoke(isLeft);
            //传出是否是左边的羊的判断
            if (isLeft)
            {
                List<Transform> tempGos = new List<Transform>();
                List<SheepController_020> tempSheepCtrls = new List<SheepController_020>();

                // Collects the touched sheep and all sheep above it, locks their dragging, and
                // hands them to the check callback along with instancePNum and num.
                for (int i = num; i < _insList.Count; i++)
                {
                    tempGos.Add(_insList[i]);
                    tempSheepCtrls.Add(sheepCtrls[i]);
                    if (sheepCtrls[i].dragEvent != null)
                    {
                        sheepCtrls[i].dragEvent.enabled = false;
                    }
                }
                Log.Info(string.Format("==={0}========{1}======={2}===={3}=======", transform.name, isLeft, instancePNum, num), Color.magenta);
                _checkStateCallBack?.Invoke(instancePNum, num, tempGos, tempSheepCtrls);
            }
            else //不是左边的羊推出的，回到原位并把子节点挂载到根节点上（父子的关系是为了方便羊往两边弹）
            {
                // Right sheep always return without the effect.
                BackLastStep(false, num);
            }
        }

        //回到上一步的绵羊
        public void BackLastStep(bool isNeedEffect, int num)
        {
            // Once the sheep is back, the sheep from num up are put back under the seesaw, undoing
            // OnClickCallBack. Dragging is turned back on only when no effect was asked for.
            sheepCtrls[num].BackToOriPos(isNeedEffect,
                () =>
                {
                    //当前要移动的羊之后的羊的父子关系改回成根节点
                    for (int i = num; i < _insList.Count; i++)
                    {
                        _insList[i].SetParent(_seeSawTransform);
                        if (!isNeedEffect)
                            sheepCtrls[i].dragEvent.enabled = true;
                      
                    }
                });
        }
        //开始疏散的绵羊，并更新list
        public void ChangeList(bool isAdd, int num, List<Transform> tempGos, List<SheepController_020> tempSheepCtrls)
        {
            // Adding appends the moved group, marks this stack full and locks every sheep in it.
            if (isAdd)
            {
                isFull = true;
                for (int i = 0; i < tempGos.Count; i++)
                {
                    _insList.Add(tempGos[i]);
                    sheepCtrls.Add(tempSheepCtrls[i]);
                }
                SetDragEnable(false);
                SetColliderEnable(false);
                return;
            }
            // Removing cuts from num to the top, so with 6 sheep and num 4, sheep 4 and 5 go. num
            // must lie between 0 and Count.
            int removeSheepNum = _insList.Count - num;
            _insList.RemoveRange(num, removeSheepNum);
            sheepCtrls.RemoveRange(num, removeSheepNum);
        }

        //改变羊往回拉的阈值
        public void ChangeDragLimit(float limitX)
        {
            sheepCtrls.ForEach(sheepCtrl => { sheepCtrl.limitX = limitX; });
        }

        //改变是否可拖拽
        public void SetDragEnable(bool drag)
        {
            sheepCtrls.ForEach(x =>
            {
                if (x.dragEvent != null) x.dragEvent.enabled = drag;
            });
        }

        public void SetColliderEnable(bool isEnable)
        {
            sheepCtrls.ForEach(x =>
            {
                // Each sheep must carry a BoxCollider on its own object.
                x.gameObject.GetComponent<BoxCollider>().enabled = isEnable;
            });
        }

        public void SheepsPlayJump()
        {
            if (sheepCtrls.Count > 0)
            {
                // The first sheep's type decides the style for the whole stack: type 0 jumps in
                // two phases, any other type jumps at once.
                if (sheepCtrls[0].sheepType == 0)
                {
                    ChineseCharacterUtility.StartCor(RefSObject, SheepsPlayJumpOneByOne());
                }
                else
                {
                    sheepCtrls.ForEach(x => x.PlayJump());
                }
            }
        }
        private IEnumerator SheepsPlayJumpOneByOne()
        {
            for (int i = 0; i < sheepCtrls.Count; i++)
            {
                sheepCtrls[i].PlayJumpPre();
            }
            // All sheep play the lead-in, then after 0.367 s all of them jump. The top one also
            // rises 0.2 units over 0.1 s, and SetLink ties that tween to its object's life.
            yield return Coro.Wait(0.367f);
            for (int i = 0; i < sheepCtrls.Count; i++)
            {
                sheepCtrls[i].PlayJump();
                if (i == sheepCtrls.Count - 1)
                {
                    sheepCtrls[i].SelfTrans.DOMoveY(sheepCtrls[i].SelfTrans.position.y + 0.2f, 0.1f).SetLink(sheepCtrls[i].SelfTrans.gameObject);
                }
            }
        }

        public float UpdateWaitTime()
        {
            // Allows 0.367 s per sheep, so 3 sheep give about 1.1 s.
            return sheepCtrls.Count * 0.367f;
        }

        //获取最上面羊的position
        public Vector3 GetHighestSheepPos()
        {
            // The last entry is the top of the stack; an empty stack throws.
            return sheepCtrls[sheepCtrls.Count - 1].SelfTrans.position;
        }

        public int GetSheepCtrlsLength()
        {
            return sheepCtrls.Count;
        }

        public void FindOutside(Transform outParent)
        {
            // The child order under 羊部分 defines the sheepType indices used by InstanceSheep.
            var transform = BaseView.FindObject("羊部分", outParent).transform;
            int count = transform.childCount;
            SheepPres = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                SheepPres[i] = transform.GetChild(i).gameObject;
            }
        }
    }
}
