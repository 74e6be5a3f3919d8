/*
 * Runs the boat-rowing segment, in which props and water and shore pieces are reparented under
 * MoveParent and updated each frame. Callers use FindOutside, then Init, then StartInteraction:
 * Init needs MoveParent and FinalLineAnim from FindOutside, and GetReady needs the arrays Init
 * builds. GetReady moves the camera and switches on updating and prop checking; when
 * PropMapManager reports every prop passed, OnFinish runs 3.3 s later and sends the final line
 * through. When that line leaves, OnFinalLineOut stops all movement and invokes the finish
 * callback once.
 */
using DG.Tweening;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using ILRuntime.Redstone;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x821f
{
    public class BoatMoveInteraction : BaseWidgetWithSObject
    {
        public PropMapManager mapManager;
        public PassThroughItemControl_Widget[] passItems;
        public MovingWaterAndShore_Widget[] others;
        public PassThroughItemControl_Widget finalLine;
        private BoatControl _boat;
        private Action _finish;
        public Transform CameraPoint { get; private set; }
        public Transform MoveParent { get; private set; }
        public Transform BoatStartPoint { get; private set; }
        public Animator FinalLineAnim { get; private set; }
        public Renderer ShoreRenderer { get; private set; }
        protected BoatMoveInteraction(Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
            base.InitFinder();
            BoatStartPoint = BaseView.FindObject("龙舟起始点", transform).transform;
        }
        public void FindOutside(Transform outParent)
        {
            CameraPoint = BaseView.FindObject("InteractiveCamera", outParent).transform;
            MoveParent = BaseView.FindObject("MoveObject", outParent).transform;
            FinalLineAnim = BaseView.FindObject("DragonObj", outParent).GetComponent<Animator>();
        }

        public void Init(BoatControl boat, List<Transform> passItemsList, List<Transform> otherslist, GameObject drag, Action finish)
        {
            mapManager = AddWidget<PropMapManager>(MoveParent.GetChild(0));
            //道具
            passItems = new PassThroughItemControl_Widget[passItemsList.Count];
            // The same x ranges PropMapManager gives its own props, so every pass-through item
            // shares one window.
            Vector2 startEndX = new Vector2(-3.95f, 3.91f);
            Vector2 startShowAndHideX = new Vector2(-3.3f, 3.13f);
            for (int i = 0; i < passItemsList.Count; i++)
            {
                passItems[i] = AddWidget<PassThroughItemControl_Widget>(passItemsList[i]);
                passItems[i].startEndX = startEndX;
                passItems[i].startShowAndHideX = startShowAndHideX;
            }
            //两岸&水
            others = new MovingWaterAndShore_Widget[otherslist.Count];
            for (int i = 0; i < otherslist.Count; i++)
            {
                others[i] = AddWidget<MovingWaterAndShore_Widget>(otherslist[i]);
            }
            // otherslist needs at least four entries: pieces 0 and 1 are set up as a pair, each
            // given the other's transform, and so are 2 and 3; each pair shares the same vector
            // and length arguments.
            others[0].Init(others[1].transform, -1, false, new Vector3(7.793158f, 0.01400018f, 1.789428f), 7.7887f);
            others[1].Init(others[0].transform, -1, false, new Vector3(7.793158f, 0.01400018f, 1.789428f), 7.7887f);
            others[2].Init(others[3].transform, -1, false, new Vector3(7.8441f, 0.049f, 0), 7.8441f);
            others[3].Init(others[2].transform, -1, false, new Vector3(7.8441f, 0.049f, 0), 7.8441f);

            _boat = boat;
            _finish = finish;

            Camera camera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            _boat.InitBoat(camera, transform.parent, drag, OnDragBoat);
            // The boat starts non-interactive; OnFinish sets the same state again.
            _boat.SetInteractable(false);
            // OnFinishMap becomes the map manager's all-props-passed callback.
            mapManager.InitManager(OnFinishMap);

            // The final line is a pass-through widget on the DragonObj animator's object, given
            // the same x ranges as the props.
            finalLine = AddWidget<PassThroughItemControl_Widget>(FinalLineAnim.transform); //汉字 屈原关卡 龙舟特效
            finalLine.startEndX = startEndX;
            finalLine.startShowAndHideX = startShowAndHideX;
            finalLine.isUpdate = true;
        }
        public void StartInteraction()
        {
            ChineseCharacterUtility.StartCor(RefSObject, GetReady());
        }
        /// <summary>
        /// Waits 0.7 s, the same duration as the camera move, before reparenting and switching on
        /// every pass item and water or shore piece.
        /// </summary>
        IEnumerator GetReady()
        {
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint, 0.7f);
            _boat.MoveToPoint(BoatStartPoint);
            _boat.PlayRow();
            AppCore.Facade.SendNotification("interactionstepcmds_show_cursor_progress_bar");
            AppCore.Facade.SendNotification("characterlearningcmds_hide_character_progress_bar");
            yield return Coro.Wait(0.7f);
            for (int i = 0; i < passItems.Length; i++)
            {
                passItems[i].Init();
                passItems[i].moveTrans.SetParent(MoveParent);
                passItems[i].isShowing = true;
                passItems[i].isUpdate = true;
            }
            for (int i = 0; i < others.Length; i++)
            {
                others[i].moveTrans.SetParent(MoveParent);
                others[i].isUpdate = true;
            }
            // Prop checking and boat work start only after everything sits under MoveParent.
            mapManager.isCheck = true;
            _boat.isWork = true;
            _boat.SetGuidePos();
        }
        private void OnDragBoat()
        {

        }
        private void OnFinishMap()
        {
            // Stops the per-frame scan, then waits 3.3 s before OnFinish.
            mapManager.isCheck = false;
            ChineseCharacterUtility.Invoke(RefSObject, 3.3f, () => { OnFinish(); });
        }
        private void OnFinish()
        {
            _boat.SetInteractable(false);
            // Without a final line the segment ends at once through the same cleanup path.
            if (finalLine == null)
            {
                OnFinalLineOut(null);
                return;
            }
            _boat.MoveToCenter(BoatStartPoint.position.z);
            finalLine.Init();
            finalLine.moveTrans.SetParent(MoveParent);
            // Registers the exit and start-of-hide handlers in the same order PropItemBase uses;
            // OnFinalLineOut ends the segment.
            finalLine.SetCallbacks(OnFinalLineOut, OnFinalLineStartHide);
            finalLine.gameObject.SetActive(true);
        }
        /// <summary>
        /// Hides the first six children of the line's moving transform; it must have at least six
        /// or GetChild throws.
        /// </summary>
        private void OnFinalLineStartHide(PassThroughItemControl_Widget line)
        {
            for (int i = 0; i < 6; i++)
            {
                line.moveTrans.GetChild(i).gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Stops every pass item and water or shore piece and returns them to their parents, then
        /// calls the finish callback and clears it, so a second call does not finish twice.
        /// </summary>
        private void OnFinalLineOut(PassThroughItemControl_Widget obj)
        {
            for (int i = 0; i < passItems.Length; i++)
            {
                passItems[i].isUpdate = false;
                passItems[i].ReturnParent();
            }
            if (finalLine != null)
            {
                finalLine.gameObject.SetActive(false);
            }
            for (int i = 0; i < others.Length; i++)
            {
                others[i].isUpdate = false;
                others[i].ReturnParent();
            }
            _boat.isWork = false;
            _finish?.Invoke();
            _finish = null;
        }

    }
}
