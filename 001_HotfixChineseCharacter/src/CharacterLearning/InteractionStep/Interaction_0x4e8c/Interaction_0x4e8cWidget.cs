/*
 * Runs a drag mini-game played across a set of holes. InitFinder gathers the scene objects under
 * GameTick, and PreInit builds one HoleController_008 per hole plus a DragController_008. Init
 * arms them, plays a voice line and, once the line ends, fills the holes and starts the dragging.
 * While the player drags, CalculatePos flags the holes the dragged object has passed. Each
 * completed pass calls CheckGameFinish, which steps _progressNum through three stages: the animals
 * come out, the drag controller moves on, and finally the plants finish and the finish callback
 * runs. MoveOver counts reports from the holes and tells the drag controller once eight have
 * arrived.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e8c
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using App.Main;
    using Babybus.Evo.Gestures;
    using DG.Tweening;
    using ILRuntime.Redstone;
    using UnityEngine;
    using XPI;
    using static XPI.Aud;
	using Animancer;
    
    public class Interaction_0x4e8cWidget : InteractionBaseWidget
    {
        public const string AB = "z_0x4e8c.seg/prefab/interaction_0x4e8c.prefab";

        public GameObject GameTick { get; private set; }
        public Transform HoleParent { get; private set; }
        public Transform DragPart { get; private set; }
        public MeshRenderer[] MRArr { get; private set; }
        public Transform[] RowArr { get; private set; }
        public GameObject[] ToolArr { get; private set; }
        public Transform[] MaskTranArr { get; private set; }
        public Transform[] Plants { get; private set; }
        public Transform[] Animals { get; private set; }
        public Transform[] Seeds { get; private set; }
        public Transform Flyout { get; private set; }
        public Transform PlayCameraPoint { get; private set; }
        
        /// <summary>
        /// Margin added to a hole's x before the hole counts as passed: a hole at x 1.0 is hit only
        /// once the drag point is past 1.2.
        /// </summary>
        private float _tempDis = 0.2f;
        private int[] _animalOrders = {2, 0, 1, 1, 1, 3, 1, 1}; // 动物顺序序号
        private int[] _plantOrders = {0, 0, 2, 3, 1, 1, 1, 1}; // 种子序号
        /// <summary>
        /// Starts at -1; it is handed to each hole's Instance and overwritten by the callback that
        /// hole receives.
        /// </summary>
        private int _lastInsNum = -1; // 上一个种子序号
        
        private GameObject _finishEffect;
        private List<HoleController_008> _holes;
        private DragController_008 _dragCtrl;
        /// <summary>
        /// Number of CheckGameFinish calls so far. Only stages 1 to 3 have their own behaviour, and
        /// every hole receives the value on each call.
        /// </summary>
        private int _progressNum;
        private Action _finishCallBack;
        /// <summary>
        /// Number of MoveOver calls; only the eighth one acts.
        /// </summary>
        private int _holeAnimNum;
        
        protected Interaction_0x4e8cWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            GameTick = BaseView.FindObject("二_小游戏", transform);
            PlayCameraPoint = BaseView.FindObject("PlayCameraPoint", transform).transform;
            var tempTran = GameTick.transform;
            HoleParent = BaseView.FindObject("坑", tempTran).transform;
            DragPart = BaseView.FindObject("拖拽物体", tempTran).transform;
            RowArr = new Transform[2];
            RowArr[0] = BaseView.FindObject("上横", tempTran).transform.GetChild(1);
            RowArr[1] = BaseView.FindObject("下横", tempTran).transform.GetChild(1);
            MRArr = new MeshRenderer[2];
            MRArr[0] = RowArr[0].GetChild(0).GetComponent<MeshRenderer>();
            MRArr[1] = RowArr[1].GetChild(0).GetComponent<MeshRenderer>();
            
            // Same object as DragPart, so ToolArr lists DragPart's children in order.
            var toolTran = BaseView.FindObject("拖拽物体", tempTran).transform;
            ToolArr = new GameObject[toolTran.childCount];
            for (int i = 0; i < toolTran.childCount; i++)
            {
                ToolArr[i] = toolTran.GetChild(i).gameObject;
            }
            
            var maskTran = BaseView.FindObject("遮挡", tempTran).transform;
            MaskTranArr = new Transform[maskTran.childCount];
            for (int i = 0; i < maskTran.childCount; i++)
            {
                MaskTranArr[i] = maskTran.GetChild(i);
            }

            var animalTran = BaseView.FindObject("动物", tempTran).transform;
            // The last child of 动物 is left out: with five children, Animals holds the first four.
            Animals = new Transform[animalTran.childCount - 1];
            for (int i = 0; i < animalTran.childCount - 1; i++)
            {
                Animals[i] = animalTran.GetChild(i);
            }
            var plantTran = BaseView.FindObject("植物", tempTran).transform;
            Plants = new Transform[plantTran.childCount];
            for (int i = 0; i < plantTran.childCount; i++)
            {
                Plants[i] = plantTran.GetChild(i);
            }
            var seedTran = BaseView.FindObject("种子", tempTran).transform;
            Seeds = new Transform[seedTran.childCount];
            for (int i = 0; i < seedTran.childCount; i++)
            {
                Seeds[i] = seedTran.GetChild(i);
            }
            Flyout = BaseView.FindObject("飞行路径", tempTran).transform;
        }

        /// <summary>
        /// Each hole gets the same plant, animal and seed arrays and the same flight path. The
        /// arrays come in as arguments rather than from this widget's own properties.
        /// </summary>
        public void PreInit(Transform holeParent, Transform dragPart, MeshRenderer[] mRArr,
            Transform[] rowArr, GameObject[] toolArr, Transform[] maskTranArr, Transform[] plantArr,
            Transform[] animals, Transform[] seeds, Transform flyout)
        {
            _holes = new List<HoleController_008>();
            for (int i = 0; i < holeParent.childCount; i++)
            {
                var fly = AddWidget<HoleController_008>(holeParent.GetChild(i));
                fly.PreInit(plantArr, animals, seeds, flyout);
                _holes.Add(fly);
            }

            _dragCtrl = AddWidget<DragController_008>(dragPart);
            _dragCtrl.PreInit(mRArr, rowArr, toolArr, maskTranArr);
        }

        public void Init(Camera mainCam, Action finishCallBack)
        {
            // Setting the mask position, giving the holes their callbacks and setting the mask
            // data happen at once. Filling the holes and arming the drag wait for the voice clip
            // to end, while the finish callback is stored and the prop camera is enabled straight
            // away.
            _dragCtrl.SetMaskPos();

            for (int i = 0; i < _holes.Count; i++)
            {
                _holes[i].Init(MoveOver);
            }
            _dragCtrl.SetMaskData();


            var audioInfo = Audio.Voice.Play("z_0x4e8c.seg/audio/voice/vxzer007.ogg");
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                for (int i = 0; i < _holes.Count; i++)
                {
                    // Hole i takes _animalOrders[i] and _plantOrders[i], so there can be at most
                    // eight holes. CalculatePos reads indices 0 to 7, so there must be exactly
                    // eight.
                    _holes[i].Instance(_lastInsNum, _animalOrders[i], _plantOrders[i], num => _lastInsNum = num, _dragCtrl.ResetHint);
                }

                _dragCtrl.Init(mainCam, DownCallBack, UpCallBack, CheckGameFinish, CalculatePos);
                // Width is cast to float so the ratio keeps its fraction. 1024×768 gives 1.333 −
                // 1.333 = 0, which is under 0.2, so BeforeUp is installed; 1920×1080 gives 1.778 −
                // 1.333 ≈ 0.44, so it is not. Any ratio below about 1.53 qualifies.
                if (((float) (Screen.width) / Screen.height) - (4f/3) < 0.2f)
                {
                    _dragCtrl.SetBeforeUp(BeforeUp);
                }
            }, audioInfo.Length);
            _finishCallBack = finishCallBack;
            
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
        }

        private void MoveOver()
        {
            _holeAnimNum++;
            // The eighth call triggers the drag controller's MoveOver; later calls only keep
            // counting.
            if (_holeAnimNum == 8)
            {
                _dragCtrl.MoveOver();
            }
        }

        private void CalculatePos(Vector3 pos)
        {
            // A z above -1.2 selects holes 0 to 2, otherwise holes 3 to 7. Within that group,
            // every hole whose x plus _tempDis lies left of the drag point gets HitDragObj, and
            // this repeats on every call while the condition holds.
            if (pos.z > -1.2f)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (pos.x > _holes[i].transform.position.x + _tempDis)
                    {
                        _holes[i].HitDragObj(i);
                    }
                }
            }
            else
            {
                for (int i = 3; i < 8; i++)
                {
                    if (pos.x > _holes[i].transform.position.x + _tempDis)
                    {
                        _holes[i].HitDragObj(i);
                    }
                }
            }
        }
        
        private void DownCallBack()
        {
        }
         
        private void BeforeUp()
        {
            // Acts only in the second stage with drawNum 1. If the drag object is within 0.8 in x
            // of xValue[1].y, it sets isIgnoreUp and calls AutoMove with half the gap, so a gap of
            // 0.6 passes 0.3.
            if (_progressNum == 2 && _dragCtrl.drawNum == 1)
            {
                var dis = Mathf.Abs(_dragCtrl.transform.position.x - _dragCtrl.xValue[1].y);
                if (dis < 0.8f)
                {
                    _dragCtrl.isIgnoreUp = true;
                    _dragCtrl.AutoMove(dis * 0.5f, CalculatePos);
                }
            } 
        }

        private void UpCallBack()
        {
        }
        
        private void CheckGameFinish()
        {
            _progressNum++;
            EffectManager.ShowHolders("二字发光效果", gameObject);
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                EffectManager.HideHolders("二字发光效果", gameObject);
            }, 2);

            for (int i = 0; i < _holes.Count; i++)
            {
                // Each hole receives the new stage and has its hit flag cleared before the next
                // pass.
                _holes[i].progressNum = _progressNum;
                _holes[i].isHit = false;
            }
            
            // Calls after the third still show the glow and update the holes, but they start no
            // stage.
            if (_progressNum == 1)
            {
                ChineseCharacterUtility.StartCor(RefSObject, AnimalOut());
            }
            else if (_progressNum == 2)
            {
                _dragCtrl.MoveOver();
            }
            else if (_progressNum == 3)
            {
                _dragCtrl.StopHint();
                ChineseCharacterUtility.StartCor(RefSObject, WaitToFinish());
            }
        }

        private IEnumerator AnimalOut()
        {
            var isCanOut = false;
            // Polls once a frame and stops each scan at the first hole whose CheckMoveOut is
            // false. The animals move only when every hole agrees.
            while (!isCanOut)
            {
                isCanOut = true;
                for (int i = 0; i < _holes.Count; i++)
                {
                    if (!_holes[i].CheckMoveOut())
                    {
                        isCanOut = false;
                        break;
                    }
                }

                if (!isCanOut)
                {
                    yield return Coro.Wait(Time.deltaTime);
                }
            }
            
            for (int i = 0; i < _holes.Count; i++)
            {
                _holes[i].AnimalMove();
            }
        }
        
        private IEnumerator WaitToFinish()
        {
            for (int i = 0; i < _holes.Count; i++)
            {
                _holes[i].PlantFinish();
            }

            var audioTime = Audio.Voice.Play("z_0x4e8c.seg/audio/voice/vxzer001.ogg").Length;
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            yield return Coro.Wait(audioTime);
            // The finish callback runs when the voice clip ends, and the hole animations stop half
            // a second after that.
            _finishCallBack?.Invoke();
            yield return Coro.Wait(0.5f);
            for (int i = 0; i < _holes.Count; i++)
            {
                _holes[i].StopAnim();
            }
        }
    }
}
