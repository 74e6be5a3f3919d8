/*
 * Runs the balloon-machine version of the question panel on top of HlQuestionPanelWidget.
 * InitPanel finds the machine model under one of two child names, keeps its renderer's material
 * array, and records the screen point at the top centre of the safe area. Picking an answer lights
 * one of three button slots, locks the camera and pauses sprite movement. Closing the panel, or a
 * successful settlement outside the first guide, undoes those through notifications. SetChangeMats
 * must run before any ClickPopToQuestion, because the lighting reads _changeMaterials.
 */
using System;
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHouseBalloonQuestionPanelWidget : HlQuestionPanelWidget
    {
        private Transform _machineTrans;
        private GameObject _machineModel;
        private MeshRenderer _machineMeshRenderer;

        /// <summary>
        /// Set by SetChangeMats: entry 0 marks the selected button and entry 1 the other two.
        /// </summary>
        private Material[] _changeMaterials;
        /// <summary>
        /// The renderer's material array read once in InitPanel. Slots 1 to 3 are edited and the
        /// whole array is assigned back, since Unity's materials getter hands out a copy.
        /// </summary>
        private Material[] _replaceMats;
        /// <summary>
        /// Screen point at the top centre of the safe area, sent with BLOW_BALLOON on success.
        /// </summary>
        private Vector2 _screenTop;
        
        public override void InitPanel(Action<bool, QuestionMachineType> completeCallback, Action<QuestionMachineType> closeButtonCallback, QuestionMachineType type)
        {
            base.InitPanel(completeCallback, closeButtonCallback, type);
            // While isFirstInGuide is set, Back stays hidden until SuccessSettlementEndCallback
            // shows it again.
            if (AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").isFirstInGuide)
            {
                FindObject("SafeArea/Back", transform).SetActive(false);
            }
            
            var safeArea = FindObject("SafeArea", transform).transform;
            // An empty RectTransform with anchors and pivot at the top centre and zero offset sits
            // on the safe area's top edge. Projecting it through the UI camera gives _screenTop.
            var newObj = new GameObject("TopObj");
            newObj.transform.SetParent(safeArea, false);
            var rectTrans = newObj.AddComponent<RectTransform>();
            rectTrans.pivot = new Vector2(0.5f, 1);
            rectTrans.anchorMin = new Vector2(0.5f, 1);
            rectTrans.anchorMax = new Vector2(0.5f, 1);
            rectTrans.anchoredPosition = Vector2.zero;
            _screenTop = AppCore.UI.UICamera.WorldToScreenPoint(newObj.transform.position);
            
            _machineTrans = transform.Find("气球机答题_正常");
            // The fallback child is tried only when the first name is absent; one of the two must
            // exist for the model lookup below.
            if (_machineTrans == null)
            {
                _machineTrans = transform.Find("气球机答题_换皮");
            }
            _machineModel = FindObject("汉字主版本-精灵之家-充气球机", _machineTrans);
            _machineMeshRenderer = _machineModel.GetComponent<MeshRenderer>();
            var materials = _machineMeshRenderer.materials;
            _replaceMats = materials;
        }

        public void SetChangeMats(Material[] materials)
        {
            _changeMaterials = materials;
        }

        /// <summary>
        /// Example: index 1 gives slot 2 entry 0 and gives slots 1 and 3 entry 1; slot 0 is never
        /// touched. An index outside 0 to 2 sets all three slots to entry 1. The machine needs at
        /// least four materials.
        /// </summary>
        public void ChangeMachineLightButton(int index)
        {
            for (int i = 0; i < 3; i++)
            {
                if (i == index)
                {
                    _replaceMats[i + 1] = _changeMaterials[0];
                }
                else
                {
                    _replaceMats[i+1] = _changeMaterials[1];
                }
            }
            _machineMeshRenderer.materials = _replaceMats;
        }

        public override async UniTask ShowQuestion(bool isShowArrow)
        {
            // 专门的气球机动画
            _machineTrans.gameObject.SetActive(true);
            await base.ShowQuestion(isShowArrow);
        }

        public override void SetBarPos()
        {
            _currentBar.transform.localPosition = new Vector3(0, 50, -500);
        }

        public override void ClickPopToQuestion(int index)
        {
            base.ClickPopToQuestion(index);
            // 气球机特殊动画
            ChangeMachineLightButton(index);
            // The lock and pause set here are released in CloseButtonCallBack, or in
            // SuccessSettlementEndCallback when not in the first guide.
            AppCore.Facade.SendNotification(HlHouseCameraCmds.OPEN_CAMERA_LOCK_STATE,"点击答题按钮 ClickPopToQuestion");
            AppCore.Facade.SendNotification(HlHouseSpriteCmds.PAUSE_SPRITE_MOVE);
        }

        public override void CloseButtonCallBack()
        {
            base.CloseButtonCallBack();
            _machineTrans.gameObject.SetActive(false);
            FailHide();
            AppCore.Facade.SendNotification(HlHouseBalloonMachineCmds.FAIL_GET_BALLOON);
            AppCore.Facade.SendNotification(HlHouseSpriteCmds.CONTINUE_SPRITE_MOVE);
            AppCore.Facade.SendNotification(HlHouseCameraCmds.CLOSE_CAMERA_LOCK_STATE,"点击答题按钮 ClickPopToQuestion");
        }

        /// <summary>
        /// Sends the balloon blow with the stored screen point. While isFirstInGuide is set, only
        /// Back is restored and the camera lock and sprite pause stay in place. The machine and the
        /// panel are hidden either way.
        /// </summary>
        public override void SuccessSettlementEndCallback()
        {
            AppCore.Facade.SendNotification(HlHouseBalloonMachineCmds.BLOW_BALLOON, _screenTop);
            AppCore.Facade.SendNotification(AppCmd.SHOW_BACK);
            
            if (AppCore.Facade.GetProxy<HlHouseProxy>("HlHouseProxy").isFirstInGuide)
            {
                FindObject("SafeArea/Back", transform).SetActive(true);
            }
            else
            {
                AppCore.Facade.SendNotification(HlHouseSpriteCmds.CONTINUE_SPRITE_MOVE);
                AppCore.Facade.SendNotification(HlHouseCameraCmds.CLOSE_CAMERA_LOCK_STATE,"点击答题按钮 ClickPopToQuestion");
            }
            
            _machineTrans.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }

        protected HlHouseBalloonQuestionPanelWidget(Transform transform) : base(transform)
        {
        }
    }
}
