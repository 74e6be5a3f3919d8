using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5e03
{
    /// <summary>
    /// Runs the applique: the four sticker options are shown in the common option bar, a sticker
    /// dropped on the cloth is placed there through the paster controller, and the confirm button,
    /// shown after the first sticker, ends the step.
    /// </summary>
    public class DrawPasterController : BaseWidgetWithSObject
    {
        public Transform Cloth { get; private set; }

        /// <summary>
        /// The options in the bar, in the order of PasterPrefabs; each one's parent is its slot in
        /// the bar.
        /// </summary>
        public OptionItemObjBaseWidget[] options;

        private static readonly string[] PasterPrefabs =
        {
            "z_0x5e03.seg/prefab/carrot.prefab",
            "z_0x5e03.seg/prefab/cloud.prefab",
            "z_0x5e03.seg/prefab/flower.prefab",
            "z_0x5e03.seg/prefab/rabbit.prefab",
        };

        private GameObject[] _pasters;
        private PasterController _pasterCtrl;
        private readonly List<GameObject> _placedPasters = new List<GameObject>();
        private Camera _sceneCamera;
        private GameObject _characterEffect;
        private Action _finish;
        private List<ITimeHandler> _hintTimer;
        private bool _isConfirmed;

        protected DrawPasterController(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Cloth = BaseView.FindObject("布", transform.parent.parent).transform;
        }

        /// <summary>
        /// Loads the stickers, fills the option bar and starts the prompt; the returned task ends
        /// once the bar is showing.
        /// </summary>
        public async UniTask Init(GameObject characterEffect, Action finish)
        {
            _characterEffect = characterEffect;
            _finish = finish;
            _sceneCamera = AppCore.Facade.GetProxy<SceneCameraProxy>(SceneCameraProxy.NAME).SceneCamera;
            _pasterCtrl = AddWidget<PasterController>(BaseView.FindObject("Paster", transform).transform);

            var loads = new UniTask<XPI.Res.IRes<GameObject>>[PasterPrefabs.Length];
            for (int i = 0; i < PasterPrefabs.Length; i++)
            {
                loads[i] = AppCore.Res.LoadAsync<GameObject>(PasterPrefabs[i], Token).AsUniTask(true);
            }
            var (isCanceled, assets) = await UniTask.WhenAll(loads).SuppressCancellationThrow();
            if (isCanceled || IsDisposed)
            {
                return;
            }

            _pasters = new GameObject[assets.Length];
            options = new OptionItemObjBaseWidget[assets.Length];
            for (int i = 0; i < assets.Length; i++)
            {
                _pasters[i] = assets[i].Result;
                var go = GameObject.Instantiate(assets[i].Result, transform);
                go.SetActive(false);
                options[i] = AddWidget<OptionItemObjBaseWidget>(go.transform);
                options[i].Init();
            }

            await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, options, 1.6f, OptionUsedType.不自动控制);
            if (IsDisposed)
            {
                return;
            }
            AppCore.Facade.SendNotification(InteractionStepCmds.SHOW_COMMON_OPTION_BAR);
            AppCore.Facade.SendNotification(InteractionStepCmds.START_HINT_COMMON_OPTION);
            Audio.Voice.Play("z_0x5e03.seg/audio/voice/vxzbu004.ogg");
            // The prompt and a pulse of the bar repeat every 5 s until a sticker is picked up.
            _hintTimer = ChineseCharacterUtility.InvokeRepeating(RefSObject, () =>
            {
                Audio.Voice.Play("z_0x5e03.seg/audio/voice/vxzbu004.ogg");
                AppCore.Facade.SendNotification(InteractionStepCmds.HINT_COMMON_OPTION_ONCE);
            }, 5f, 5f);
        }

        /// <summary>
        /// An option was picked up from the bar.
        /// </summary>
        public void OnSelect(int index)
        {
            ChineseCharacterUtility.CancelInvokeRepeating(_hintTimer);
            AppCore.Facade.SendNotification(InteractionStepCmds.STOP_HINT_COMMON_OPTION);
        }

        /// <summary>
        /// An option was let go: if it was over the cloth, a copy of its sticker is placed at that
        /// spot (the point's second texture coordinate, which the applique texture uses).
        /// </summary>
        public void OnHit(int index)
        {
            if (_isConfirmed || options == null || index < 0 || index >= options.Length)
            {
                return;
            }
            Vector3 screenPos = AppCore.UI.UICamera.WorldToScreenPoint(options[index].transform.position);
            if (!Physics.Raycast(_sceneCamera.ScreenPointToRay(screenPos), out RaycastHit hit)
                || !hit.collider.transform.IsChildOf(Cloth))
            {
                return;
            }

            _pasterCtrl.Init(_pasters[index]);
            _pasterCtrl.Show(hit.textureCoord2.x, hit.textureCoord2.y, go => _placedPasters.Add(go));
            Audio.Sound.Play("z_0x5e03.seg/audio/sound/sfxcgxzbu07105.ogg");
            AppCore.Facade.SendNotification(CharacterLearningCmds.PLAY_CHARACTER_PROUNUNCIATION);
            // The first sticker brings up the confirm button; more stickers may still be added.
            if (_placedPasters.Count == 1)
            {
                AppCore.Facade.SendNotification(InteractionStepCmds.SHOW_CONFIRM_BUTTON);
                AppCore.Facade.SendNotification(InteractionStepCmds.HINT_CONFIRM_BUTTON);
            }
        }

        public void OnClickConfirm()
        {
            // The button only counts once, and only after a sticker is on the cloth.
            if (_isConfirmed || _placedPasters.Count == 0)
            {
                return;
            }
            _isConfirmed = true;
            ChineseCharacterUtility.CancelInvokeRepeating(_hintTimer);
            AppCore.Facade.SendNotification(InteractionStepCmds.STOP_HINT_COMMON_OPTION);
            AppCore.Facade.SendNotification(InteractionStepCmds.STOP_HINT_CONFIRM_BUTTON);
            AppCore.Facade.SendNotification(InteractionStepCmds.HIDE_CONFIRM_BUTTON);
            AppCore.Facade.SendNotification(InteractionStepCmds.HIDE_COMMON_OPTION_BAR);
            Audio.Sound.Play("z_0x5e03.seg/audio/sound/sfxcgxzjin05603.ogg");

            _characterEffect.transform.position = Cloth.position + new Vector3(0, 0.1f, 0);
            _characterEffect.SetActive(true);
            AppCore.Facade.SendNotification(CharacterLearningCmds.PLAY_CHARACTER_PROUNUNCIATION);
            // The closing line plays out before the step ends.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                AppCore.UI.Close(UIs.WndCommonOptionBar);
                _finish?.Invoke();
            }, Audio.Voice.Play("z_0x5e03.seg/audio/voice/vxzbu005.ogg").Length + 0.3f);
        }

        /// <summary>
        /// Closes the shared option bar in case the step is torn down while it is on screen.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            ChineseCharacterUtility.CancelInvokeRepeating(_hintTimer);
            if (AppCore.UI.IsShowing(UIs.WndCommonOptionBar))
            {
                AppCore.UI.Close(UIs.WndCommonOptionBar);
            }
        }
    }
}
