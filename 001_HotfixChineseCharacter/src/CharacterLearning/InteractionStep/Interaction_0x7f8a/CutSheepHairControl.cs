/*
 * Runs the shearing step: it attaches six hair widgets to points on the sheep's skeleton, passes
 * them to a hair generator and a scissors widget, and reacts when the scissors report a hit.
 * InitTrans has to run before Init, and Init before StartInteration, because Init wires the
 * scissors built by InitTrans and StartInteration uses the cameras and sheep that Init stores.
 * Each hit hides that hair, fires one pooled effect, counts the cut and asks the generator whether
 * the sheep should react or the whole fleece is gone. The finish chain is HideScissors, then
 * CutAllHair 0.3 s later, then FinishCutHair 0.5 s after that, which hands control back through
 * the stored callback.
 */
using System.Collections;
using Coro = ILRuntime.Redstone.Coro;
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7f8a
{
    public class CutSheepHairControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// [剪羊毛]子物体
        /// </summary>
        public Transform CameraPoint { get; private set; }
        /// <summary>
        /// 六个羊毛的固定关节点
        /// </summary>
        public Transform[] hairPointList;
        /// <summary>
        /// 羊毛对象，0-5
        /// </summary>
        public SheepHair[] hairList;
        /// <summary>
        /// 羊毛Generator对象
        /// </summary>
        public SheepHairGenerator hairGenerator;
        /// <summary>
        /// 剪刀对象
        /// </summary>
        public ScissorsControl scissorsControl;
        /// <summary>
        /// 六个特效
        /// </summary>
        public GameObject[] effectList;

        private Camera _mainCam;
        private Camera _uiCam;
        /// <summary>
        /// Round-robin index into effectList, so consecutive cuts use different effect slots.
        /// </summary>
        private int _effectIndex;
        /// <summary>
        /// 引用父组件控制对象，仅为调用方法
        /// </summary>
        private SheepControl _sheep;
        private System.Action _finishCallback;
        /// <summary>
        /// Hairs cut since Init. It stays 0 until the first hit, and OnEndDragScissors uses that to
        /// decide whether to show the guide again.
        /// </summary>
        private int _cutCount;

        /// <summary>
        /// Latch that lets the finish chain start only once, since both the generator's finish
        /// callback and OnHitHair can call HideScissors.
        /// </summary>
        private bool _isFinish;
        private bool _isTv;

        protected CutSheepHairControl(Transform transform) : base(transform)
        {

        }

        protected override void Initialize()
        {
            base.Initialize();
            _isTv = ChineseCharacterUtility.IsTV();
            // The scissors are expected at child 0. isTv must be copied before Init, because
            // InitScissors reads it to decide whether to add TV input.
            hairGenerator = AddWidget<SheepHairGenerator>(transform.Find("[羊毛生成器]"));
            scissorsControl = AddWidget<ScissorsControl>(transform.GetChild(0));
            scissorsControl.isTv = _isTv;
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Target that ShowAllStuff sends with the camera-move notification.
            CameraPoint = BaseView.FindObject("互动CameraPoint", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }
        public void InitTrans(Transform parentRoot)
        {
            // The order is fixed. Index i must match generator child i and the trailing digit on
            // that hair's collider name, which ScissorsControl parses to pick _hairs[index].
            hairPointList = new Transform[6];
            // parentRoot's first child is expected to contain a "pelvis" bone. A path that does
            // not resolve leaves a null entry for that slot.
            Transform sheepTrans = parentRoot.GetChild(0).Find("pelvis");
            hairPointList[0] = sheepTrans.Find("LHip/LThigh/羊毛09-Parent");
            hairPointList[1] = sheepTrans.Find("Spine1/Spine2/Spine3/ribcage/LCollarbone/LUpperarm/羊毛07-Parent");
            hairPointList[2] = sheepTrans.Find("Tail1/羊毛01-Parent");
            hairPointList[3] = sheepTrans.Find("Spine1/羊毛09-Parent (1)");
            hairPointList[4] = sheepTrans.Find("Spine1/羊毛02-Parent");
            hairPointList[5] = sheepTrans.Find("Spine1/羊毛10-Parent");

            hairList = new SheepHair[6];
            Transform hairRoot = transform.Find("[羊毛生成器]");
            for (int i = 0; i < 6; i++)
            {
                hairList[i] = AddWidget<SheepHair>(hairRoot.GetChild(i));
                hairList[i].SetIndex(i);
            }

            hairGenerator.InitTrans(hairPointList, hairList);
            // The generator can also end the step, and it routes through the same once-only
            // HideScissors.
            hairGenerator.SetFinishCallback(HideScissors);
            scissorsControl.InitHairs(hairList);
        }

        public void Init(SheepControl sheep, GameObject[] characterEffectList, System.Action finishCallback)
        {
            _sheep = sheep;
            effectList = characterEffectList;

            // The main camera projects scene objects and drives drag input. The UI camera maps
            // those projections into guide coordinates.
            SceneCameraProxy sceneCameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            _mainCam = sceneCameraProxy.mainCameraWidget.Self_Camera;
            _uiCam = AppCore.UI.uiCamera;

            // Registers hit, end-drag and press handlers. Dragging stays disabled until the
            // scissors' Show tween completes.
            scissorsControl.InitScissors(_mainCam, OnHitHair, OnEndDragScissors, OnDownScissors);
            _finishCallback = finishCallback;

            _cutCount = 0;
        }

        /// <summary>
        /// 交互开始时调用
        /// </summary>
        public void StartInteration()
        {
            // The coroutine is keyed to RefSObject so that OnDispose can remove it along with any
            // pending delayed actions.
            ChineseCharacterUtility.StartCor(RefSObject, ShowAllStuff());
        }

        /// <summary>
        /// 开始生长羊毛
        /// </summary>
        public void StartGenerate()
        {
            hairGenerator.StartGenerate();
        }

        /// <summary>
        /// Timeline: the camera moves and the sheep turns, then after 0.5 s the guide hair appears,
        /// after 0.3 s more the scissors fly in with hints enabled, and after 0.5 s more the drag
        /// guide shows (about 1.3 s in total).
        /// </summary>
        private IEnumerator ShowAllStuff()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint);
            _sheep.TurnStraight();
            yield return Coro.Wait(0.5f);
            hairGenerator.ShowGuideHair();
            yield return Coro.Wait(0.3f);
            scissorsControl.Show();
            scissorsControl.SetWorkState(true);
            yield return Coro.Wait(0.5f);
            ShowGuide();
        }

        private void ShowGuide()
        {
            // The guide is skipped when the generator has no guide hair.
            if (hairGenerator.guideHair != null)
            {
                //初始位置导引到引导羊毛上
                Vector3 pos1 = _uiCam.ScreenToWorldPoint(_mainCam.WorldToScreenPoint(scissorsControl.Scissors.position));
                // Both world positions go through main-camera screen space into UI-camera world
                // space, so the 2D drag guide lines up with the 3D scissors and hair.
                Vector3 pos2 = _uiCam.ScreenToWorldPoint(_mainCam.WorldToScreenPoint(hairGenerator.guideHair.HairTrans.position));
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", pos1, pos2, true);
            }
        }

        private void HideGuide()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// 按下剪刀，隐藏引导动画
        /// </summary>
        private void OnDownScissors()
        {
            HideGuide();
        }

        /// <summary>
        /// 碰到指定的某个羊毛，切除效果
        /// </summary>
        private void OnHitHair(SheepHair hair)
        {
            // The position is taken at hit time, pulled 0.3 units back toward the camera so the
            // effect draws in front of the fleece. It is therefore where the scissors were when
            // the cut happened, not where they are after the 0.1 s delay.
            Vector3 pos = scissorsControl.RayPoint.position + _mainCam.transform.forward * -0.3f;
            ChineseCharacterUtility.StartCor(RefSObject, WaitToAction(0.1f, delegate () {
                effectList[_effectIndex].transform.position = pos;
                // Switching the object off and then on restarts an effect that is still playing.
                effectList[_effectIndex].SetActive(false);
                effectList[_effectIndex].SetActive(true);
                _effectIndex++;
                // Wraps around. For example, with six effects the seventh cut reuses slot 0.
                if (_effectIndex >= effectList.Length) _effectIndex = 0;
            }));
            hair.Hide(true);
            hairGenerator.CheckGuideHair(hair);
            _cutCount++;
            // Only results 1 to 4 make the sheep play its feedback. Any other value skips it.
            int chackResult = hairGenerator.CheckLevelUp(_cutCount);
            if (chackResult >= 1 && chackResult <= 4)
            {
                _sheep.PlayFeedback1();
            }
            scissorsControl.StartCut();
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            //检查是否所有羊毛都割掉了
            if (hairGenerator.CheckHairCount())
            {
                //隐藏剪刀，开始进行剪刀脱离动画
                HideScissors();
            }
        }

        /// <summary>
        /// 结束拖动剪刀时检测是否一个都没有割
        /// </summary>
        private void OnEndDragScissors()
        {
            // A release without any cut so far brings the drag guide back.
            if (_cutCount == 0)
            {
                ShowGuide();
            }
        }

        private void HideScissors()
        {
            if (!_isFinish)
            {
                // Set before the delays, so repeated calls during the 0.3 s wait do nothing.
                _isFinish = true;
                //结束监听
                scissorsControl.SetWorkState(false);
                // Turns off drag input, and TV buttons on TV, so no further hits arrive while the
                // scissors leave.
                scissorsControl.SetDragable(false);
                ChineseCharacterUtility.StartCor(RefSObject, WaitToAction(0.3f, delegate () {
                    CutAllHair();
                }));
            }
        }

        private void CutAllHair()
        {
            // Animated hide: the blades close and the scissors tween upward over 0.5 s, matching
            // the 0.5 s wait before the callback.
            scissorsControl.Hide(false);
            ChineseCharacterUtility.StartCor(RefSObject, WaitToAction(0.5f, delegate () {
                FinishCutHair();
            }));
        }

        private void FinishCutHair()
        {
            _sheep.TurnToOriginal();
            _finishCallback?.Invoke();
        }

        /// <summary>
        /// Shared delay helper. A null action just ends after the wait.
        /// </summary>
        private IEnumerator WaitToAction(float delay, System.Action action)
        {
            yield return Coro.Wait(delay);
            action?.Invoke();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Clears every coroutine started against RefSObject, including delayed effect and
            // finish actions that have not fired yet.
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }
    }
}
