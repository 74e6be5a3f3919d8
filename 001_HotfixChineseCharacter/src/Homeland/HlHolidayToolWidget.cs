/*
 * Acts as a pickup on a holiday track. When the player's collider enters its trigger, it sends an
 * enter-question notification, converts its position into UI camera space for the question panel,
 * and hides itself. SetToolData must run before any trigger, because it picks the player-name
 * filter, the camera and both notification names. The same object is reused: GenerateTool places
 * it and starts a child bobbing, and HideTool stops the bob and scales it away.
 */
using System;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHolidayToolWidget : BaseWidget
    {
        private bool _hasGetPlayer;

        private string _checkPlayerName;

        private HlHolidayCameraBaseWidget _cameraBaseWidget;

        private string _enterQuestionCmd;

        private string _showQuestionPanelCmd;
        
        private BoxCollider _box;

        private Transform _flowTrans;

        private Vector3 _oriFlowTransPos;

        protected override void Initialize()
        {
            base.Initialize();
            // The subscription made here is removed in OnDispose.
            gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        public void SetToolData(HolidayType holidayType)
        {
            switch (holidayType)
            {
                case HolidayType.端午节:
                {
                    _checkPlayerName = "玩家龙舟";
                    _cameraBaseWidget = AppCore.Facade.GetProxy<HlDragonBoatProxy>(nameof(HlDragonBoatProxy))._cameraWidget;
                    _enterQuestionCmd = "homelanddragonboatcmds_enter_question";
                    _showQuestionPanelCmd = "homelanddragonboatcmds_show_question_panel";
                    break;
                }
                case HolidayType.游泳比赛:
                {
                    _checkPlayerName = "玩家对象";
                    _cameraBaseWidget = AppCore.Facade.GetProxy<HlSwimmingGameProxy>(nameof(HlSwimmingGameProxy))._cameraWidget;
                    _enterQuestionCmd = "homelandswimminggamecmds_enter_question";
                    _showQuestionPanelCmd = "homelandswimminggamecmds_show_question_panel";
                    break;
                }
            }
        }
        
        private void OnTriggerEnter(object obj)
        {
            // Anything that is not a Collider, or whose name does not contain the holiday's player
            // name, is ignored. The match is by substring, so names that only contain the player
            // name also pass.
            if (!(obj is Collider collider) || collider == null || !collider.transform.name.Contains(_checkPlayerName))
            {
                return;
            }
            Log.Info($"检测到对象:{collider.transform.name} 触发答题");
            _hasGetPlayer = true;
            AppCore.Facade.SendNotification(_enterQuestionCmd);
            // Takes a point 0.5 units above the tool, projects it to screen space with the scene
            // camera at index 0, and then back to world space with the UI camera, so the question
            // panel lines up with the tool on screen.
            var pos = _cameraBaseWidget.GetCurrentCamera(0).WorldToScreenPoint(transform.position + Vector3.up * 0.5f);
            pos = AppCore.UI.UICamera.ScreenToWorldPoint(pos);
            AppCore.Facade.SendNotification(_showQuestionPanelCmd, pos);
            // Deactivating stops the tool from triggering again until GenerateTool.
            gameObject.SetActive(false);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        public void GenerateTool(Vector3 pos)
        {
            _hasGetPlayer = false;
            // Only x comes from pos. y and z keep the tool's current values.
            transform.position = new Vector3(pos.x, transform.position.y, transform.position.z);
            transform.localScale = Vector3.one;
            gameObject.SetActive(true);
            _box.enabled = true;
            StartFlow();
        }

        public void HideTool(bool isSuccess)
        {
            StopFlow();
            _box.enabled = false;
            // Reactivates the tool so the shrink tween runs even after a trigger hid it. A success
            // uses 0 duration, so it vanishes at once. On completion it hides again and restores
            // scale 1 for the next GenerateTool.
            gameObject.SetActive(true);
            var time = 0.125f;
            if (isSuccess)
            {
                time = 0;
            }
            transform.DOScale(0, time).SetLink(gameObject).OnComplete(() =>
            {
                gameObject.SetActive(false);
                transform.localScale = Vector3.one;
            });
        }

        private void StartFlow()
        {
            // Bobs the child 0.15 units above its original local y and back, 1s each way, with
            // endless yoyo loops.
            _flowTrans.DOLocalMoveY(_oriFlowTransPos.y + 0.15f, 1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear); ;
        }
        
        private void StopFlow()
        {
            _flowTrans.DOKill();
            // Snaps back to the stored position so the next StartFlow starts from rest.
            _flowTrans.localPosition = _oriFlowTransPos;
        }

        protected HlHolidayToolWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            _box = transform.GetComponent<BoxCollider>();
            _flowTrans = BaseView.FindObject("道具悬浮点", transform).transform;
            // Captured once here, so repeated start and stop cycles always return to the same base
            // and never drift.
            _oriFlowTransPos = _flowTrans.localPosition;
        }
    }
}
