/*
 * Drives the assemble-rail window. On register it records where the option panel is shown and
 * where it is hidden, 1000 units to the right. It also builds one option widget per child of
 * Rails, each with its own drag limit. Each round, ShowOption slides the panel in, enables
 * dragging for the current part and schedules tips. Pressing an option cancels tips, shows that
 * part's outline and hides the panel. Releasing flies the part onto its rail slot, tells the game
 * widget to show it and advances _assembleIndex. After the fourth part, FinishGame plays the
 * completion effect and finishes the game. Tips are one drag guide plus a voice and pulse that
 * repeat every 7 s until cancelled.
 */
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;
using App.Main;
using UnityEngine;
using Babybus.Evo.ScreenAdapter;
namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    public class UI_Wnd_AssembleRailMediator : ViewMediator
    {
        public const string NAME = "UI_Wnd_AssembleRailMediator";

        readonly UI_Wnd_AssembleRailView _view;
        private Vector2 _showPos, _hidePos;
        /// <summary>
        /// 火车轨道组装顺序,根据顺序显示选项
        /// </summary>
        private int _assembleIndex;
        private RailItemOptionWidget[] _options;
        private Vector4[] _optionScreenPosLimit;
        private AssembleRailGameWidget _assembleRailGame;
        private ISObject _refSObject;
        private ITimeHandler _gestureTipInvoke;
        private List<ITimeHandler> _tipInvokes;
        public UI_Wnd_AssembleRailMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_AssembleRailView;
        }

        public override List<string> ListenNotices()
        {
            return null;
        }

        public override void HandleNotices(string name, object[] args)
        {
        }

        public override void OnInitData()
        {
        }

        public override void OnInitWidget()
        {
            _refSObject = new SObjectInternal();
            // The first data item is the game widget that opened this window.
            _assembleRailGame = _view.data[0] as AssembleRailGameWidget;
        }

        protected override void OnRegistered()
        {
            _showPos = _view.Option_RectTrasform.anchoredPosition;
            // Example: a shown position of (200, 0) gives a hidden position of (1200, 0).
            _hidePos = _showPos + new Vector2(1000, 0);
            _view.Option_RectTrasform.anchoredPosition = _hidePos;
            _assembleIndex = 0;
            _view.RailDotLine.SetActive(false);
            _options = new RailItemOptionWidget[4];
            for (int i = 0; i < _view.Rails.transform.childCount; i++)
            {
                _options[i] = AddWidget<RailItemOptionWidget>(_view.Rails.transform.GetChild(i));
                _options[i].Init(_view.transform, i);
                _options[i].SetOptionCallBack(DownMethod, DragMethod, UpMethod);
            }

            // One limit per option index, handed to that option's RegisterDragEvent.
            _optionScreenPosLimit = new[]
            {
                new Vector4(350f, 350, 250, 220),
                new Vector4(190, 190, 200, 200),
                new Vector4(190, 190, 200, 200),
                new Vector4(300, 300, 120f, 100f),
            };
        }

        public override void OnShowed()
        {
            base.OnShowed();
            // If the game widget is gone, the window hides and notifies instead of starting a
            // round.
            if (_assembleRailGame != null && _assembleRailGame.gameObject != null)
            {
                SendNotification("screenadaptivecmds_adapt_ui", _view.SafeArea.GetComponent<SafeAreaAdaptiveContainer>());
                ShowOption(_assembleIndex);
            }
            else
            {
                AppCore.UI.Hide(UIs.WndAssembleRail);
                SendNotification("premiuminteractionstepcmds_close_game_ui",UIs.WndAssembleRail);
            }
        }

        /// <summary>
        /// 显示火车轨道零件操作选项
        /// </summary>
        private void ShowOption(int index)
        {
            Audio.Sound.Play("p_002_game.seg/audio/sound/sfxhzjq04012.ogg",false);
            // The previous slide is killed so slide-in and slide-out never run together.
            _view.Option_RectTrasform.DOKill(false);
            _view.Option_RectTrasform.DOAnchorPos(_showPos, 0.2f).SetLink(_view.Option).OnComplete(
                () =>
                {
                    // Dragging is enabled only after the panel arrives. The first part's tip comes
                    // after 0.5 s, later parts' tips after 5 s.
                    _options[index].RegisterDragEvent(_optionScreenPosLimit[index]);
                    InvokeTip(index == 0 ? 0.5f : 5);
                });
        }

        /// <summary>
        /// 隐藏火车轨道零件操作选项
        /// </summary>
        private void HideOption()
        {
            _view.Option_RectTrasform.DOKill(false);
            _view.Option_RectTrasform.DOAnchorPos(_hidePos, 0.2f).SetLink(_view.Option);
        }

        /// <summary>
        /// 火车轨道选项拖拽方法
        /// </summary>
        private void DownMethod(DragEvent2D event2D, int id)
        {
            // Any press cancels the pending and repeating tips before the drag begins.
            CancelNoOperateTip();
            ShowDotLine(id);
            _options[id].OptionDown();
            HideOption();
        }

        private void DragMethod(DragEvent2D event2D, int id) {}

        private void UpMethod(DragEvent2D event2D, int id)
        {
            HideDotLine();
            //回到火车轨道指定位置
            _options[id].OptionUp(GetOptionTargetPos(id), () =>
            {
                _assembleRailGame?.ShowRailItemPart(id);
                // The index becomes id + 1. Dropping part 2 makes it 3 and shows option 3;
                // dropping part 3 makes it 4, which ends the game.
                _assembleIndex = id + 1;
                if (_assembleIndex >= 4)
                {
                    FinishGame();
                }
                else
                {
                    ShowOption(_assembleIndex);
                }
            });
        }

        /// <summary>
        /// 获取选项飞到的目标位置，这里需要世界坐标
        /// </summary>
        private Vector3 GetOptionTargetPos(int index)
        {
            var screenPos = _assembleRailGame.RailItemScreenPos(index);
            // Turns the scene camera's screen point into a UI-camera world position, the space
            // OptionUp moves in.
            return AppCore.UI.UICamera.ScreenToWorldPoint(screenPos);
        }

        /// <summary>
        /// 游戏完成
        /// </summary>
        private async void FinishGame()
        {
            // Waits 5 s, shows the completion effect, then waits 3 s and finishes. The Destroyed
            // check after each wait stops the chain if the mediator was removed.
            await UniTask.Delay(5000);
            if (Destroyed)return;
            _assembleRailGame?.ShowCompleteEffect();
            
            await UniTask.Delay(3000);
            if (Destroyed)return;
            _assembleRailGame?.Finish();
        }

        /// <summary>
        /// 显示零件轨道虚影
        /// </summary>
        /// <param name="index">索引</param>
        private void ShowDotLine(int index)
        {
            _view.RailDotLine.SetActive(true);
            SetShowRailDotLine(index);
        }

        /// <summary>
        /// 隐藏零件轨道虚影
        /// </summary>
        private void HideDotLine()
        {
            _view.RailDotLine.SetActive(false);
        }


        /// <summary>
        /// 开启零件轨道指定虚影
        /// </summary>
        private void SetShowRailDotLine(int index)
        {
            // Only the child whose index matches stays active; every other outline is hidden.
            for (int i = 0; i < _view.RailDotLine.transform.childCount; ++i)
            {
                _view.RailDotLine.transform.GetChild(i).gameObject.SetActive(index == i);
            }
        }

        private void CancelNoOperateTip()
        {
            _view.Option_RectTrasform.DOKill(false);
            // Resets scale, since killing the pulse tween can leave the panel enlarged.
            _view.Option_RectTrasform.transform.localScale = Vector3.one;
            
            ChineseCharacterUtility.CancelInvokeRepeating(this._tipInvokes);
            ChineseCharacterUtility.CancelInvoke(_gestureTipInvoke);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        private void InvokeTip(float startTime = 5f)
        {
            // Cancels earlier timers first so tips from a previous round do not stack.
            CancelNoOperateTip();
            _gestureTipInvoke = this._refSObject.Invoke(() =>
            {
                ShowGestureTip();
            }, startTime);
            // The voice and pulse first fire at startTime, then repeat every 7 s.
            _tipInvokes = this._refSObject.InvokeRepeating(() => { PlayTip(); }, startTime, 7);
        }

        private void PlayTip()
        {
            Audio.Voice.Play("p_002_game.seg/audio/voice/vhzjq04054.ogg",false);
            _view.Option_RectTrasform.DOKill(false);
            // Four yoyo loops of 0.25 s grow the panel to 1.2 and back twice, taking 1 s.
            _view.Option_RectTrasform.DOScale(1.2f, 0.25f).SetLoops(4, LoopType.Yoyo).SetLink(_view.Option);
        }

        private void ShowGestureTip()
        {
            if (_assembleRailGame == null) return;
            Vector3 startPos = _view.Option.transform.position;
            // The guide points from the option panel to the slot of the part currently due.
            var screenPos = _assembleRailGame.RailItemScreenPos(_assembleIndex);
            Vector3 endPos = AppCore.UI.UICamera.ScreenToWorldPoint(screenPos);

            // The last argument is the distance divided by 350, so 700 units gives 2.
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", new object[]
            {
                startPos, endPos,
                true,
                Vector2.Distance(startPos, endPos) / 350
            });
        }

        /// <summary>
        /// Disposes the timer owner, then cancels tips and hides any guide.
        /// </summary>
        protected override void OnRemoved()
        {
            ((IDisposable)_refSObject)?.Dispose();
            CancelNoOperateTip();
        }
    }
}
