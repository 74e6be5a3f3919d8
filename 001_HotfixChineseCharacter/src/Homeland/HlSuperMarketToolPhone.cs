/*
 * Drives the phone tool at the cashier. Show activates it and starts a guide: a notification while
 * the second checkout guide is unfinished, otherwise a delayed coroutine that points a drag guide
 * from the phone to the count machine. Pressing the phone stops that guide. Releasing it during an
 * interactive state starts a coroutine that animates the phone, waits for the cashier finish
 * voice, then sends the cashier sprite out and exits the cashier camera. Both coroutine handles
 * are kept so the Stop methods can cancel them.
 */
using System.Collections;
using ILRuntime.Redstone;
using static Hotfix.Audio;
using DG.Tweening;
using Hotfix.ChineseCharacter.Main;
using UnityEngine;
using UnityEngine.EventSystems;
using static XPI.Res;
namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSuperMarketToolPhone : HlSuperMarketToolBaseWidget
    {
        /// <summary>
        /// Handle of the StartGuide coroutine; it is null when none is running, which StopGuideCor
        /// checks.
        /// </summary>
        private ILRSCoroutine.CoroutineID _guideCor;

        private ILRSCoroutine.CoroutineID _showCountFinishCor;

        protected HlSuperMarketToolPhone(Transform transform)
            : base(transform)
        {
        }

        /// <summary>
        /// After showing the guide window and waiting 5 seconds, this starts a looping voice and
        /// requests a drag guide from the phone to the cashier's count machine.
        /// </summary>
        private IEnumerator StartGuide()
        {
            AppCore.UI.Show(UIs.WndGuide);
            yield return Coro.Wait(5f);
            _superMarketProxy.StartLoopGuideVoice("homelandsupermarket.seg/audio/voice/vjld07130.ogg", null);
            Vector3 position = transform.position;
            // Each world point goes through the main camera to screen space and back out through
            // the UI camera with z set to 0, so both ends lie in UI space.
            position = _superMarketProxy.mainCamera.WorldToScreenPoint(position);
            position = AppCore.UI.UICamera.ScreenToWorldPoint(position);
            position.z = 0.0f;
            Vector3 position2 = _superMarketProxy._cashierWidget.countMachine.position;
            position2 = _superMarketProxy.mainCamera.WorldToScreenPoint(position2);
            position2 = AppCore.UI.UICamera.ScreenToWorldPoint(position2);
            position2.z = 0.0f;
            AppCore.Facade.SendNotification("appcmd_show_drag_guide_immediately", new object[4] { position, position2, 1f, false });
        }

        protected override void ClickDown(PointerEventData data)
        {
            if (!CheckIsCanInteractive())
            {
                return;
            }
            SetDragState();
            StopGuideCor();
            // While the second checkout guide is unfinished, picking up the phone ends the proxy's
            // guide state.
            if (!AppCore.Facade.GetProxy<GameProxy>("GameProxy").HasFinishSuperMarketSecondCheckoutGuide())
            {
                _superMarketProxy.isInGuide = false;
            }
        }

        protected override void ClickUp(PointerEventData data)
        {
            // Any interactive release ends the drag as a success; the collider is turned off so
            // the phone can't be grabbed again while the finish sequence plays.
            if (CheckIsCanInteractive())
            {
                _isClicking = false;
                _boxCollider.enabled = false;
                RemoveDragState(isSuccess: true);
                ChineseCharacterUtility.ChangeLayer(transform, 0);
                ShowCountFinish();
            }
        }

        private IEnumerator ShowCountFinishCor()
        {
            // Dragging is locked first, and each Coro.Wait matches the preceding tween's duration,
            // so the move and rotation finish before the next step starts.
            SetIsCanDrag(isCanDrag: false);
            transform.DOMove(new Vector3(11.863f, 0.4594f, 1.854f), 0.3f).SetEase(Ease.Linear).SetLink(gameObject);
            yield return Coro.Wait(0.3f);
            transform.DORotate(Vector3.zero, 0.2f).SetEase(Ease.Linear).SetLink(gameObject);
            yield return Coro.Wait(0.2f);
            Sound.Play("homelandsupermarket.seg/audio/sound/sfxcgjld07009.ogg", false);
            yield return Coro.Wait(1.4f);
            ChineseCharacterUtility.ChangeLayer(transform, 4);
            transform.DOMoveY(-2f, 0.8f).SetEase(Ease.InBack).SetLink(gameObject);
            _superMarketProxy._cashierWidget.SetCountMachineEffect(isEnable: false);
            // The flag is set before the call and polled every frame; the sequence resumes only
            // once it turns false.
            _superMarketProxy._isReadingCashierFinishVoice = true;
            _superMarketProxy.ReadCashierFinishVoice();
            while (_superMarketProxy._isReadingCashierFinishVoice)
            {
                yield return null;
            }
            _superMarketProxy.CurrentCashierSprite.AutoMoveOutSide();
            AppCore.Facade.SendNotification("hlsupermarketcameracmds_exit_cashier_camera");
        }

        private void ShowCountFinish()
        {
            // The returned id is kept so StopShowCountFinishCor can cancel the sequence.
            _showCountFinishCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, ShowCountFinishCor());
        }

        public void StopShowCountFinishCor()
        {
            // Removing the coroutine skips every step not yet reached, including the sprite
            // move-out and the camera exit notification; the id is then nulled, so a second call
            // does nothing.
            if (_showCountFinishCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_showCountFinishCor);
                _showCountFinishCor = null;
                _superMarketProxy.StopReadCashierFinishVoice();
            }
        }

        public void StopGuideCor()
        {
            if (_guideCor != null)
            {
                SGlobal.CurrentScene.Coroutine.Remove(_guideCor);
                _guideCor = null;
                AppCore.Facade.SendNotification("appcmd_hide_drag_guide");
            }
            // This runs even without a coroutine handle, so the loop voice is stopped on every
            // call.
            _superMarketProxy.StopLoopGuideVoice();
        }

        public void Show()
        {
            SetInCashier(isInCashier: true);
            // While the guide is unfinished, the proxy is flagged and the guide is raised by
            // notification; once it is finished, the delayed StartGuide coroutine is used instead.
            if (!AppCore.Facade.GetProxy<GameProxy>("GameProxy").HasFinishSuperMarketSecondCheckoutGuide())
            {
                _superMarketProxy.isPrePareFinish = true;
                AppCore.Facade.SendNotification("hlsupermarketspritecmds_show_phone_guide");
            }
            else
            {
                _guideCor = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, StartGuide());
            }
            SetIsCanDrag(isCanDrag: true);
            // Starts at the enlarged drag scale and slides to _oriLocalPos over _removeTime.
            _dragTrans.localScale = _oriScale * _dragScale;
            _dragTrans.DOLocalMove(_oriLocalPos, _removeTime).SetLink(_dragTrans.gameObject);
            // The 180° Y rotation set here is reset to zero by the DORotate in ShowCountFinishCor.
            transform.localEulerAngles = new Vector3(0f, 180f, 0f);
            _boxCollider.enabled = true;
            gameObject.SetActive(value: true);
            ChineseCharacterUtility.ChangeLayer(transform, 0);
            _superMarketProxy._cashierWidget.SetCountMachineEffect(isEnable: true);
        }
    }
}
