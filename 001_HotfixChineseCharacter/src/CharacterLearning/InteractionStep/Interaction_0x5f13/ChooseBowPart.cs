/*
 * First stage: the child picks one of three bows from the shared option bar. Init runs the base
 * camera move, scales the shelf to 2.8 and builds the bar after 0.5 s. InitUI loads and
 * instantiates three option items, opens the option bar window, reveals it and starts repeating
 * hints. The block forwards the picked index to OnHit, which stops the hints, plays effects and
 * shows the matching bow decoration. It then calls Finish after 1 s, which reports the index to
 * Bow_GameTick. FindOutside must run before OnHit, because it fills CharacterEffect and
 * Decorations.
 */
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5f13
{
    using System;
    using System.Collections.Generic;
    using App.Main;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using ILRuntime.Redstone;
    using UnityEngine;
    using Random = UnityEngine.Random;

    public class ChooseBowPart : BowPartStepBase
    {
        public GameObject Bow_SetEffect { get; private set; }

        public GameObject CharacterEffect { get; private set; }

        public GameObject TargetTrans { get; private set; }

        public GameObject[] Decorations { get; private set; }

        public float downSize = 1.4f;

        private OptionItemObjBaseWidget[] _optionArr;

        /// <summary>
        /// Handles for the repeating hint. The list is non-null while hints run, and OnHit clears
        /// it on the first pick.
        /// </summary>
        private List<ITimeHandler> _hint;

        protected ChooseBowPart(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Bow_SetEffect = BaseView.FindObject("弓放置特效", transform);
            TargetTrans = BaseView.FindObject("BowShelf", transform);
            // Sets the inherited cameraPointTrans, which base Init needs before it moves the
            // camera.
            cameraPointTrans = BaseView.FindObject("相机位置", transform);
        }

        public void FindOutside(Transform outParent)
        {
            CharacterEffect = BaseView.FindObject("字特效", outParent);
            Decorations = new GameObject[3];
            // The positions 0 to 2 match the option index that OnHit receives. These bows sit
            // under the string stage's objects.
            Decorations[0] = BaseView.FindObject("GameController/弓上弦/弓/汉字新字教学@弦_汉字-弓_向右套初始pose/弓1", outParent);
            Decorations[1] = BaseView.FindObject("GameController/弓上弦/弓/汉字新字教学@弦_汉字-弓_向右套初始pose/弓2", outParent);
            Decorations[2] = BaseView.FindObject("GameController/弓上弦/弓/汉字新字教学@弦_汉字-弓_向右套初始pose/弓3", outParent);
        }

        public override void Init(Action<int> finishCallBack, Camera mainCam,
            AudioHintManagerWidget audioHintManage)
        {
            base.Init(finishCallBack, mainCam, audioHintManage);
            // Gives the 0.5 s camera move time to finish before the option bar is built.
            ChineseCharacterUtility.Invoke(RefSObject, 0.5f, InitUI);
            TargetTrans.transform.DOScale(2.8f, 0.3f)
                .SetLink(TargetTrans.gameObject);
        }
        
        private async void InitUI()
        {
            // The three loads are awaited one after another. A load with no result leaves its
            // local variable null.
            var zuo = await AppCore.Res.LoadAsync<GameObject>(
                "z_0x5f13.seg/prefab/interaction0x5f13item1.prefab",
                Token);
            GameObject left = null;
            if (zuo != null && zuo.Result != null) left = zuo.Result;

            var zhong =
                await AppCore.Res.LoadAsync<GameObject>(
                    "z_0x5f13.seg/prefab/interaction0x5f13item2.prefab",
                    Token);
            GameObject middle = null;
            if (zhong != null && zhong.Result != null) middle = zhong.Result;

            var you = await AppCore.Res.LoadAsync<GameObject>(
                "z_0x5f13.seg/prefab/interaction0x5f13item3.prefab",
                Token);
            GameObject right = null;
            if (you != null && you.Result != null) right = you.Result;

            // The awaits can outlast this part, so widgets are added only if it has not been
            // disposed meanwhile.
            if (!IsDisposed)
            {
                _optionArr = new[]
                {
                    AddWidget<OptionItemObjBaseWidget>(UnityEngine.Object.Instantiate(left).transform),
                    AddWidget<OptionItemObjBaseWidget>(UnityEngine.Object.Instantiate(middle).transform),
                    AddWidget<OptionItemObjBaseWidget>(UnityEngine.Object.Instantiate(right).transform)
                };

                for (int i = 0; i < _optionArr.Length; i++)
                {
                    // The items start hidden. The option bar window takes them, and the show
                    // notification reveals the bar.
                    _optionArr[i].gameObject.SetActive(false);
                }

                await AppCore.UI.ShowAsync(UIs.WndCommonOptionBar,
                    _optionArr, 1.6f, OptionUsedType.不自动控制);

                // IsDisposed is checked after each await, so a part torn down mid-sequence stops
                // sending notifications.
                if(IsDisposed)
                    return;
                // SuppressCancellationThrow makes a cancelled Token end the wait without an
                // exception. The IsDisposed check then decides whether to go on.
                await UniTask.Delay(TimeSpan.FromSeconds(0.20000000298023224), false,
                    PlayerLoopTiming.Update, Token).SuppressCancellationThrow();
                if(IsDisposed)
                    return;
                AppCore.Facade.SendNotification("interactionstepcmds_show_common_option_bar");
                await UniTask.Delay(TimeSpan.FromSeconds(0.30000001192092896), false, PlayerLoopTiming.Update,
                    Token).SuppressCancellationThrow();
                if(IsDisposed)
                    return;
                // Sends one hint at once, then repeats it on the 5 s timing given to
                // InvokeRepeating until OnHit cancels it.
                AppCore.Facade.SendNotification("interactionstepcmds_hint_common_option_once", 0);
                _hint = ChineseCharacterUtility.InvokeRepeating(RefSObject,
                    () => { AppCore.Facade.SendNotification("interactionstepcmds_hint_common_option_once", 0); }, 5f,
                    5f);
            }
        }

        private void OnClickConfirm()
        {
            _audioHintManage.StopHint();
            AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option_bar");
            // Waits 1 s after hiding the bar before reporting the choice through Finish.
            ChineseCharacterUtility.Invoke(RefSObject, 1, Finish);
        }

        public void OnHit(int index)
        {
            // Only the first hit finds hints running; later hits skip the cancel.
            if (_hint != null)
            {
                ChineseCharacterUtility.CancelInvokeRepeating(_hint);
                _hint = null;
            }

            // Turning the effect off and on restarts it from the beginning on every pick.
            Bow_SetEffect.SetActive(false);
            Bow_SetEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");

            CharacterEffect.SetActive(false);
            CharacterEffect.transform.position = new Vector3(-1.84f, -0.61999999f, -0.92000002f);
            CharacterEffect.SetActive(true);
            // Hides the previous pick's decoration. lastIndex is -1 before any pick, so nothing is
            // hidden then. For example, a previous 0 and a hit on 2 hide Decorations[0] and show
            // Decorations[2].
            if (lastIndex >= 0)
                Decorations[lastIndex].SetActive(false);
            lastIndex = index;
            Decorations[index].SetActive(true);

            // Sends the picked index so the bar hides that option.
            AppCore.Facade.SendNotification("interactionstepcmds_hide_common_option", index);
            AppCore.Facade.SendNotification("interactionstepcmds_stop_hint_common_option");
            OnClickConfirm();
        }
    }
}
