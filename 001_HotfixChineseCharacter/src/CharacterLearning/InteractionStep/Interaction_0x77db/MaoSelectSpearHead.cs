/*
 * Runs a spear-head choosing step. After the scene camera is told to move, four option prefabs
 * load one by one. Each is wrapped as an option widget, the shared option bar shows them, and a
 * voice prompt and hint follow. Dropping option i hides every spear-head model, plays the effects
 * and the character pronunciation, snaps the option back to its start pose, and then reveals model
 * i. FindOutside and InitDate must run before EnterStep, because the drop path reads the models,
 * the character effect and the tip widget they set.
 */
using System.Collections.Generic;
using Babybus.Evo.AssetToolkit;
using Babybus.Evo.Caching;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;
using Babybus.Evo.InformationSave;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77db
{
    public class MaoSelectSpearHead: BaseWidgetWithSObject
    {
        public Camera UICamera { get; private set; }
        public DragShakeTipHint_Widget treeStickTip;
        /// <summary>
        /// Indexed by option index, so it needs at least four entries: dropping option i reveals
        /// entry i.
        /// </summary>
        public Transform[] spearHeadModles;
        public Transform[] optionPutDownPos;
        public GameObject ChangePatternEF { get; private set; }
        private bool _isShowSure;
        private bool _isSelectPattern;
        private int _changeNum = 0;
        /// <summary>
        /// Filled by LoadOptionBar, where slot i holds the widget for prefab i+1; OnDropMed reads
        /// it back with the index that widget reports.
        /// </summary>
        private MaoOptionItem_Widget[] _optionBaseWidgets;
        private Camera _camera;
        private GameObject _characterEffect;

        protected MaoSelectSpearHead(UnityEngine.Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(UnityEngine.Transform outParent)
        {
            UICamera = BaseView.FindObject("UICamera", outParent).GetComponent<UnityEngine.Camera>();
            ChangePatternEF = BaseView.FindObject("书页内容/木棍/新汉字-新字教学-汉字矛-木棍1/矛头们/安装矛头特效", outParent);
        }

        /// <summary>
        /// 开始事件
        /// </summary>
        public void EnterStep()
        {
            _camera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            AppCore.Facade.SendNotification("interaction_0x77dbcmds_camera_move_to_point");
            // Options begin loading half a second after the camera move is requested.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                LoadOptionBar();
            }, 0.5f);
           
        }

        public void InitDate(
            List<Transform> modles, 
            GameObject characterEffect,
            Transform branchsParent)
        {
            _characterEffect = characterEffect;
            // Copied to an array, so later changes to the list don't reach the stored models.
            spearHeadModles = modles.ToArray();
            treeStickTip = AddWidget<DragShakeTipHint_Widget>(branchsParent);
        }

        private async void LoadOptionBar()
        {
            _optionBaseWidgets = new MaoOptionItem_Widget[4];
            // Each load awaits the one before it, so slots 0 to 3 fill in order. Item2 is the
            // loaded object from the cancellation-suppressed tuple. The disposal check after each
            // await stops work on a step that was torn down during the load.
            var option1 = await GetOption("z_0x77db.seg/prefab/选项1.prefab").SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            _optionBaseWidgets[0] = AddWidget<MaoOptionItem_Widget>(option1.Item2.transform);
            _optionBaseWidgets[0].Init(OnSelectMed, OnDropMed, 0);
            option1.Item2.SetActive(false);
            var option2 = await GetOption("z_0x77db.seg/prefab/选项2.prefab").SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            _optionBaseWidgets[1] = AddWidget<MaoOptionItem_Widget>(option2.Item2.transform);
            _optionBaseWidgets[1].Init(OnSelectMed, OnDropMed, 1);
            option2.Item2.SetActive(false);
            var option3 = await GetOption("z_0x77db.seg/prefab/选项3.prefab").SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            _optionBaseWidgets[2] = AddWidget<MaoOptionItem_Widget>(option3.Item2.transform);
            _optionBaseWidgets[2].Init(OnSelectMed, OnDropMed, 2);
            var option4 = await GetOption("z_0x77db.seg/prefab/选项4.prefab").SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            _optionBaseWidgets[3] = AddWidget<MaoOptionItem_Widget>(option4.Item2.transform);
            _optionBaseWidgets[3].Init(OnSelectMed, OnDropMed, 3);
            option4.Item2.SetActive(false);
            // The bar receives all four widgets; the prompt starts only after the bar has shown
            // and a further half second has passed.
            await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar, _optionBaseWidgets, 1.2f);
            await UniTask.Delay(System.TimeSpan.FromSeconds(0.5), false, PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
            UIBarShow();
        }

        async UniTask<GameObject> GetOption(string path)
        {
            // Returns null if the step was disposed during the load or the asset is missing.
            // Otherwise the instance is parented under this widget and doubled in scale.
            var option = await AppCore.Res.LoadAsync<GameObject>(path, Token);
            if (IsDisposed)
            {
                return null;
            }
            if (option == null || option.Result == null)
            {
                return null;
            }
            var opinionObj = GameObject.Instantiate(option.Result, transform);
            opinionObj.transform.localScale = Vector3.one* 2f;
            return opinionObj;
        }
        private void UIBarShow()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
            // The handle is kept so OnSelectMed can cancel the voice and hint if an option is
            // picked within the 0.3 second delay.
            _delayHandler = ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                Audio.Voice.Play("z_0x77db.seg/audio/voice/vxzmao004.ogg", false);
                AppCore.Facade.SendNotification("interactionstepcmds_hint_common_option_once", 0);
                AppCore.Facade.SendNotification("interactionstepcmds_start_hint_common_option");
            }, 0.3f);
        }
        
        private ITimeHandler _delayHandler;

        private void OnSelectMed(int index)
        {
            // Picking an option up cancels the pending prompt and stops the repeating hint.
            ChineseCharacterUtility.CancelInvoke(_delayHandler);
            AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
        }

        private void OnDropMed(int index)
        {
            // Every model is hidden first, so only the chosen one reappears in the completion
            // callback.
            HidePatternModel();
            var item = _optionBaseWidgets[index];
            // Stops any tween still running on the option so it doesn't fight the snap-back
            // sequence.
            item.transform.DOKill(false);
            Audio.Sound.Play("z_0x77db.seg/audio/sound/sfxcgxzmao10803.ogg", false);
            // The option moves to its stored 初始 pose in 0.1 s. Model index then rises to local Y 0
            // and scale 1 over 0.2 s, so it is fully shown about 0.3 s after the drop.
            DoChangeToTarget(item.transform, item.transform.GetTransformInformation("初始"),0.1f, () =>
            {
                spearHeadModles[index].gameObject.SetActive(true);
                spearHeadModles[index].DOLocalMoveY(0,0.2f).SetLink(spearHeadModles[index].gameObject);
                spearHeadModles[index].DOScale(1,0.2f).SetLink(spearHeadModles[index].gameObject);
                item.transform.localScale = Vector3.zero;
                item.OptionObjBackShow(OptionObjShowType.Tween归位);
                AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
            }, Ease.InQuad, Ease.Unset, Ease.OutBack);
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                treeStickTip.SetDuangMethod(null);
            }, 0.2f);
            // Timeline from the drop: the tip is cleared at 0.2 s, the hint is stopped and the bar
            // hidden at 0.6 s, and the game-over notification is sent at 0.9 s.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                ClickSureBtn();
            }, 0.6f);
        }
        public Sequence DoChangeToTarget(Transform tf,
            TransformInfo.Information information,
            float time,
            TweenCallback complete = null, Ease moveEase = Ease.Unset, Ease rotateEase = Ease.Unset, Ease scaleEase = Ease.Unset)
        {
            // Move, rotation and scale run side by side for the same time, each with its own ease.
            // The callback runs once all three finish. Position is in world space, while scale is
            // compared as local scale.
            var seq = DOTween.Sequence();

            seq.Append(tf.DOMove(information.position, time).SetEase(moveEase));
            seq.Join(tf.DORotate(information.eulerAngles, time, RotateMode.Fast).SetEase(rotateEase));
            seq.Join(tf.DOScale(information.localScale, time).SetEase(scaleEase));

            if (complete != null)
            {
                seq.AppendCallback(complete);
            }

            // Linking to tf's GameObject kills the sequence if that object is destroyed, so the
            // callback can't run on a dead object.
            seq.SetLink(tf.gameObject);
            return seq;
        }

        private void ClickSureBtn()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
            AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                AppCore.Facade.SendNotification("interaction_0x77dbcmds_game_over_method");
            }, 0.3f);
        }
        

        /// <summary>
        /// 隐藏未选中的模型
        /// </summary>
        private void HidePatternModel()
        {
            // The effects play before the models are hidden, using this widget's GameObject as the
            // effect holder.
            PlayPatternEF();
            _isSelectPattern = true;
            for (int i = 0; i < spearHeadModles.Length; i++)
            {
                spearHeadModles[i].gameObject.SetActive(false);
            }
        }

        //安装长矛，切换展示模型时，添加四溅光斑特效
        public void PlayPatternEF()
        {
            App.Main.EffectManager.ShowHolders("展示特效", gameObject);
            PlayCharacterEFandAudio();
        }

        public void PlayCharacterEFandAudio()
        {
            // Toggling the object off and on restarts the effect. The scale multiplies on every
            // call, so from a starting scale of 1 it becomes 3 and then 9 over two calls.
            _characterEffect.SetActive(false);
            _characterEffect.transform.localScale *= 3;
            _characterEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
        }
        

        protected override void OnDispose()
        {
            // The bar is closed only if its UI object exists, so disposing before LoadOptionBar
            // has shown it skips the close.
            if(UIs.WndCommonOptionBar.uiObj != null)
            {
                AppCore.UI.Close(UIs.WndCommonOptionBar);
            }
            base.OnDispose();
        }
    }
}
