/*
 * Runs the face-picking part of an interaction. It loads three option prefabs, shows them in the
 * common option bar, and when one is dropped, flies it onto the face collider and has
 * jiGameControl change the face. EnterThisStep starts a hint voice, SetOptions and a delayed
 * drag-guide coroutine; selecting or dropping stops those hints through CancelGestureTip. The
 * first drop hides the option bar and, after 0.5 seconds, asks jiGameControl for the arching step.
 * Init must run before EnterThisStep because it sets the main camera and the hint manager.
 */
using System;
using System.Collections;
using UnityEngine;
using XPI;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51e0
{
    public class JiMakeFace : BaseWidgetWithSObject
    {
        public Camera UIcamera { get; private set; }
        public GameObject PutEF { get; private set; }
        public Transform FaceColTF { get; private set; }

        /// <summary>
        /// Set on the first drop so that this drop, and no later one, calls ClickSureBtn through
        /// the flag branch in OnDropMethod.
        /// </summary>
        private bool _isShowSure = false;
        /// <summary>
        /// Counts drops; from the fourth drop on, OnDropMethod also calls ClickSureBtn directly.
        /// </summary>
        private int _operateTime = 0;

        public JiGameControl jiGameControl;

        /// <summary>
        /// Handle of the delayed GetstureTip coroutine, kept so CancelGestureTip can remove it.
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _hander1;
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _hander2;

        private Camera _mainCamera;

        private Optionitem_Widget[] _optionWidgets;

        private AudioHintManagerWidget _audioHintManager;

        #region init

        protected JiMakeFace(Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
            base.InitFinder();
            // Face collider under the caterpillar model; its world position is both the drop
            // destination and the end point of the drag guide.
            FaceColTF = BaseView.FindObject("毛线团毛毛虫/新字教学@毛线团毛毛虫_NOani_0/FaceCol", transform).transform;
        }

        public void Init()
        {
            _mainCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);

        }

        #endregion

        #region Mathod

        internal void EnterThisStep()
        {
            // StartHint gets the clip path and the length of the clip just started, tying the hint
            // to that voice line.
            _audioHintManager.StartHint("z_0x51e0.seg/audio/voice/vxzji004.ogg", Audio.Voice.Play("z_0x51e0.seg/audio/voice/vxzji004.ogg", false).Length);
            SetOptions();
            // The coroutine runs on RefSObject and its handle is stored so a select or drop can
            // remove it before it shows the guide.
            _hander1 = ChineseCharacterUtility.StartCor(RefSObject, GetstureTip());
            jiGameControl.optionsIndex = 1;
        }

        public void OnSelectMethod()
        {
            CancelGestureTip();
        }

        /// <summary>
        /// index picks from _optionWidgets, which stays null until SetOptions has finished loading,
        /// so drops are only valid after that.
        /// </summary>
        public void OnDropMethod(int index)
        {
            _operateTime++;
            if (_operateTime >= 4)
            {
                ClickSureBtn();
            }
            Transform optionObj = _optionWidgets[index].transform;
            Audio.Sound.Play("z_0x51e0.seg/audio/sound/sfxcgxzji13801.ogg", false);
            // The face lives in the main camera's scene while the option lives in UI space:
            // project to screen with the main camera, then back out with the UI camera so the
            // option lands where the face appears on screen.
            Vector3 otherScreenpos = _mainCamera.WorldToScreenPoint( FaceColTF.position);
            Vector3 pos = AppCore.UI.uiCamera.ScreenToWorldPoint(otherScreenpos);
            Sequence sequence = DOTween.Sequence().SetLink(gameObject);
            sequence.Append(optionObj.DOMove(pos, 0.2f).SetEase(Ease.InQuad).SetLink(gameObject));
            sequence.Join(optionObj.DOScale(Vector3.one * 1.6f, 0.2f).SetEase(Ease.OutFlash).SetLink(gameObject));
            // Runs after the 0.2 s move and scale-up to 1.6: plays the character effect, hides the
            // dropped option and switches the face to the chosen index.
            sequence.AppendCallback(() =>
            {
                jiGameControl.PlayCharacterEFandAudio(false);
                optionObj.gameObject.SetActive(false);
                jiGameControl.ChangeFace(index);
            });
            if (_isShowSure == false)
            {
                _isShowSure = true;
                ClickSureBtn();
            }
        }

        /// <summary>
        /// Hides the option bar and stops hints at once, then after 0.5 s closes the bar window,
        /// stops hints again and moves to the arching step.
        /// </summary>
        private void ClickSureBtn()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
            CancelGestureTip();
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                AppCore.UI.Close(UIs.WndCommonOptionBar);
                CancelGestureTip();
                jiGameControl.ShowArchingStep();
            }, 0.5f);
        }

        private void CancelGestureTip()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
            _audioHintManager.StopHint(false);

            ChineseCharacterUtility.RemoveCor(_hander1);
            ChineseCharacterUtility.RemoveCor(_hander2);

            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        private IEnumerator GetstureTip()
        {
            // The int overload of Random.Range excludes its upper bound, so index is 0, 1 or 2,
            // one of the three options.
            int index = UnityEngine.Random.Range(0, 3);
            yield return Coro.Wait(5);
            Vector3 faceScreenpos = _mainCamera.WorldToScreenPoint(FaceColTF.position);
            Vector3 pos2 = AppCore.UI.uiCamera.ScreenToWorldPoint(faceScreenpos);
            // The guide starts 100 units below the option's grandparent position and ends on the
            // face projected into UI space.
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", _optionWidgets[index].transform.parent.parent.position - Vector3.up * 100, pos2, true);
            AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option", index);
        }

        private void ShowGuide(Vector3 startPos, Vector3 endPos)
        {
            // Both guide points get z set to 0, placing them on the UI plane.
            Vector3 pos1 = startPos;
            pos1.z = 0;
            Vector3 faceScreenpos = _mainCamera.WorldToScreenPoint(endPos);
            Vector3 pos2 = AppCore.UI.uiCamera.ScreenToWorldPoint(faceScreenpos);
            pos2.z = 0;
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", pos1, pos2);
        }

        #endregion

        #region Dispose
        public void PlayTipVoice()
        {
        }
        /// <summary>
        /// async void, so callers do not wait; EnterThisStep carries on while the three prefabs
        /// load in parallel under Token.
        /// </summary>
        public async void SetOptions()
        {

            var taskBiaoqing1 = AppCore.Res.LoadAsync<GameObject>("z_0x51e0.seg/prefab/optionitem_biaoqing1.prefab", Token).AsUniTask();
            var taskBiaoqing2 = AppCore.Res.LoadAsync<GameObject>("z_0x51e0.seg/prefab/optionitem_biaoqing2.prefab", Token).AsUniTask();
            var taskBiaoqing3 = AppCore.Res.LoadAsync<GameObject>("z_0x51e0.seg/prefab/optionitem_biaoqing3.prefab", Token).AsUniTask();

            var tasks = UniTask.WhenAll<IRes<GameObject>>(taskBiaoqing1, taskBiaoqing2, taskBiaoqing3);
            var (isCanceled, resList) = await tasks.SuppressCancellationThrow();
            // Each await is followed by an IsDisposed check so nothing is built or shown after
            // this widget has been disposed.
            if (IsDisposed) return;
            IRes<GameObject>[] resArray = resList;

            _optionWidgets = new Optionitem_Widget[3];

            for (int i = 0; i < 3; i++)
            {
                // The array order follows the three loads, so option i here is the index later
                // passed to OnDropMethod and ChangeFace.
                GameObject perObj = UnityEngine.Object.Instantiate(resArray[i].Result, transform);
                var perWidget = AddWidget<Optionitem_Widget>(perObj.transform);
                _optionWidgets[i] = perWidget;
            }
            // Copies into the base-type array that the option bar window receives.
            var widgets = new OptionItemObjBaseWidget[3];
            for (int i = 0; i < 3; i++)
            {
                widgets[i] = _optionWidgets[i];
            }

            // An already open bar is closed and, after a 0.1 s delay, reopened with the new
            // options.
            if (AppCore.UI.IsShowing(UIs.WndCommonOptionBar))
            {
                AppCore.UI.Close(UIs.WndCommonOptionBar);
            }
            await UniTask.Delay(TimeSpan.FromSeconds(0.1f), false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            if (IsDisposed) return;
            await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, widgets, 1.6f);
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f), false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();

            if (IsDisposed) return;
            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
        }
        protected override void OnDispose()
        {
            base.OnDispose();
            // Closes the option bar on dispose so it does not stay on screen after this step is
            // gone.
            if (AppCore.UI.IsShowing(UIs.WndCommonOptionBar))
            {
                AppCore.UI.Close(UIs.WndCommonOptionBar);
            }
        }
        #endregion
    }

}
