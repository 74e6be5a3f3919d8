/*
 * Runs the branch-cutting stage. Init wraps each branch transform in a MaoTreeBranchItem, numbered
 * from 1, and each EnterChangeCutStep call advances to the next branch and schedules its hints.
 * Hints are a repeating voice prompt and a one-off gesture arrow shown in the WndMaoUI window
 * through ARROW_SHOW_OR_HIDE notices; starting a new hint cancels the old one first. After the
 * last branch, the next call cancels hints and asks for the PutSpearhead step. SetCutEF places the
 * blade effect where a screen point meets a plane through this widget.
 */
using System.Collections.Generic;
using UnityEngine;
using ILRuntime.Redstone;
using XPI;
using Debug = UnityEngine.Debug;


namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77db
{
    public class MaoCutTreeBranch : BaseWidgetWithSObject
    {
        public MaoTreeBranchItem[] treeBranchs;
        public Transform CutEF { get; private set; }
        public Camera UICam { get; private set; }
        private GameObject _characterEffect;
        private Camera _sceneCamera;
        private Plane _dragPlane;
        /// <summary>
        /// Starts at -1 so the first EnterChangeCutStep selects branch 0.
        /// </summary>
        private int _cutNum = -1;
        /// <summary>
        /// Handles for the pending timers, kept so CancelPlayTip can stop them.
        /// </summary>
        List<ITimeHandler> _playCutTipSound;
        private ITimeHandler _showGesture;

        protected MaoCutTreeBranch(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        public void Init(List<Transform> branchs, GameObject characterEffect, Transform cutEffect)
        {
            _characterEffect = characterEffect;
            CutEF = cutEffect;
            _sceneCamera =
                AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            // Plane through this widget's position with its normal against the forward axis;
            // SetCutEF projects screen points onto it.
            _dragPlane = new Plane(-transform.forward, transform.position);
            treeBranchs = new MaoTreeBranchItem[branchs.Count];
            for (int i = 0; i < branchs.Count; i++)
            {
                treeBranchs[i] = AddWidget<MaoTreeBranchItem>(branchs[i]);
                // Items are numbered from 1, so branch 0 becomes item 1.
                treeBranchs[i].SetDate(i + 1, _characterEffect.gameObject);
                branchs[i].gameObject.SetActive(true);
            }
        }

        public void EnterChangeCutStep()
        {
            // With three branches, calls one to three select branches 0, 1 and 2. The fourth call
            // finds 3 not below 3 and moves on to the spearhead step.
            _cutNum++;
            if (_cutNum < treeBranchs.Length)
            {
                if (_cutNum == 0)
                {
                    // The first branch gets 0.5f and a hint with voice. Later branches get 0.3f
                    // and a gesture-only hint; in both cases the hint comes after 0.5 seconds.
                    treeBranchs[_cutNum].EnterToBranch(this, 0.5f);
                    InvokeCutTip(_cutNum, 0.5f);
                }
                else
                {
                    treeBranchs[_cutNum].EnterToBranch(this, 0.3f);
                    InvokeCutTip(_cutNum, 0.5f, false);
                }
               
            }
            else
            {
                CancelPlayTip();
                AppCore.Facade.SendNotification(Interaction_0x77dbCmds.CHANGE_TO_STEP_STATE,
                    MaoSpearStepType.PutSpearhead);
            }
        }

        public void SetCutEF(Vector3 pos)
        {
            float enter = 0;
            Ray ray = _sceneCamera.ScreenPointToRay(pos);
            // The Raycast result is not checked. For a ray parallel to the plane Unity reports an
            // enter of 0, which puts the effect at the ray origin.
            _dragPlane.Raycast(ray, out enter);
            CutEF.position = ray.GetPoint(enter);
            CutEF.gameObject.SetActive(true);
        }

        public void CancelPlayTip()
        {
            ChineseCharacterUtility.CancelInvokeRepeating(_playCutTipSound);
            ChineseCharacterUtility.CancelInvoke(_showGesture);
            HideGesture();
        }

        public void InvokeCutTip(int index, float startTime = 5f, bool isPlayVoice = true)
        {
            // Cancelling first leaves at most one voice schedule and one gesture timer pending.
            CancelPlayTip();
            if (isPlayVoice)
            {
                _playCutTipSound = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayCutTipSound, startTime, 7, 0);
            }

            // The gesture shows once, after startTime seconds, which defaults to 5.
            _showGesture = ChineseCharacterUtility.Invoke(RefSObject, () => { ShowGesture(index); }, startTime);
        }

        private void ShowGesture(int index)
        {
            // If the window is not open it is shown first. Both paths send the same three-argument
            // notice, placing the arrow at the screen projection of the child 木屑特效_0n, where n is
            // index + 1 (for example 木屑特效_01 for index 0).
            if (UIs.WndMaoUI.uiObj!=null)
            {
                AppCore.Facade.SendNotification(Interaction_0x77dbCmds.ARROW_SHOW_OR_HIDE,
                    true, index + 1, _sceneCamera.WorldToScreenPoint(transform
                        .Find("木屑特效_0" + (index + 1).ToString()).position));  
            }
            else
            {
                AppCore.UI.Show(UIs.WndMaoUI);
                AppCore.Facade.SendNotification(Interaction_0x77dbCmds.ARROW_SHOW_OR_HIDE,
                    true, index + 1, _sceneCamera.WorldToScreenPoint(transform
                        .Find("木屑特效_0" + (index + 1).ToString()).position));
            }
        }

        private void HideGesture()
        {
            if (UIs.WndMaoUI.uiObj!=null)
            {
                // A single false argument makes the mediator hide the arrow.
                AppCore.Facade.SendNotification(Interaction_0x77dbCmds.ARROW_SHOW_OR_HIDE, false);
            }
        }

        private void PlayCutTipSound()
        {
            Audio.Voice.Play("z_0x77db.seg/audio/voice/vxzmao003.ogg");
        }

        protected override void OnDispose()
        {
            // Timers are cancelled and the window is closed before base disposal.
            CancelPlayTip();
            if (UIs.WndMaoUI.uiObj != null)
            {
                AppCore.UI.Close(UIs.WndMaoUI);
            }
           
            base.OnDispose();
        }




    }
}
