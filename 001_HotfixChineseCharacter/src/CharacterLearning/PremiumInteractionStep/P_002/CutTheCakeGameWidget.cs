/*
 * Runs the cut-the-cake step. Starting it moves the camera, opens the game window, and plays an
 * intro voice before notifications show the character cards and start the guide. StartCutCake is
 * driven from outside and plays the split effect and sound. It then slides each cake piece to its
 * stored cut position and fades to white before calling Finish. After every await, the flow stops
 * if the widget has been disposed in the meantime.
 */
using System;
using System.Collections.Generic;
using App.Main.Effects;
using Babybus.Evo.InformationSave;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Debug = XPI.Log;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_002
{
    /// <summary>
    /// 切蛋糕游戏
    /// </summary>
    public class CutTheCakeGameWidget : InteractionPremiumBaseWidget
    {
        private List<Transform> _cakeItems;
        /// <summary>
        /// Asset path exposed as a constant for code that loads this prefab.
        /// </summary>
        public const string AB = "p_002_game.seg/prefab/cutthecakegame.prefab";

        protected override void Init()
        {
            base.Init();
        }

        public override void StartTimelineOrInteraction(bool isSkip = false)
        {
            base.StartTimelineOrInteraction(isSkip);
            AppCore.Facade.SendNotification("scenecameracmds_set_to_point", CameraPoint);
            // StartGame is fire-and-forget, so the piece list below is built while the intro
            // window is still loading.
            StartGame().Forget();
            _cakeItems = new List<Transform>();
            // Takes every child except the last, so the last child of the cake never moves in
            // StartCutCake.
            for (int i = 0; i < Cake.childCount - 1; i++)
            {
                _cakeItems.Add(Cake.GetChild(i));
            }
        }

        private async UniTaskVoid StartGame()
        {
            await AppCore.UI.ShowAsync(UIs.WndCutTheCakeGame);
            if (IsDisposed)
            {
                return;
            }

            var audioPlayInfo = Audio.Voice.Play("p_002_game.seg/audio/voice/vhzjq04050.ogg");
            // Paces the cards and guide after the intro voice by waiting its reported length.
            await UniTask.DelaySeconds(audioPlayInfo.Length, cancellationToken: Token);
            if (IsDisposed)
            {
                return;
            }
            
            AppCore.Facade.SendNotification("cutthecakegamecmds_show_character_cards");
            await UniTask.DelaySeconds(0.5f, cancellationToken: Token);
            if (IsDisposed)
            {
                return;
            }
            AppCore.Facade.SendNotification("cutthecakegamecmds_start_guide");
        }

        public async UniTaskVoid StartCutCake()
        {
            EffectPlayer.Play("蛋糕分块特效");
            // The sound is awaited fully before the scale animation starts.
            await Audio.Sound.PlayAsync("p_002_game.seg/audio/sound/sfxhzjq04013.ogg", Token);
            Cake.GetComponent<Animator>().Play("豪华蛋糕缩放");
            await UniTask.DelaySeconds(0.15f, cancellationToken: Token);
            if (IsDisposed)
            {
                return;
            }

            for (int i = 0; i < _cakeItems.Count; i++)
            {
                // Each piece tweens to the position of the transform saved under the key 切开 on
                // that piece, over 0.3 s linearly, linked to its own GameObject.
                _cakeItems[i].DOMove(_cakeItems[i].GetTransformInformation("切开").position, 0.3f).
                    SetEase(Ease.Linear).SetLink(_cakeItems[i].gameObject);
            }
            await UniTask.DelaySeconds(2f, cancellationToken: Token);
            if (IsDisposed)
            {
                return;
            }
            await AppCore.UI.ShowAsync(UIs.WndFadeWhiteToChange);
            if (IsDisposed)
            {
                return;
            }
            // Sets the mask to fully transparent black before requesting the fade state change.
            AppCore.Facade.SendNotification("commoncmds_set_mask_color", new Color(0, 0, 0, 0));
            AppCore.Facade.SendNotification("commoncmds_fade_with_to_change_state", true);
            await UniTask.DelaySeconds(0.3f, cancellationToken: Token);
            if (IsDisposed)
            {
                return;
            }
            // Finish runs 0.3 s after the fade request, unless the widget was disposed during the
            // wait.
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            // A forced finish can skip the end of StartCutCake, so the fade window is closed here
            // explicitly.
            AppCore.UI.Close(UIs.WndFadeWhiteToChange);
        }

        public Transform Cake { get; private set; }

        protected CutTheCakeGameWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Looks up the whole-cake object under GameMgr; StartTimelineOrInteraction reads its
            // children and StartCutCake plays its Animator.
            Cake = BaseView.FindObject("GameMgr/豪华蛋糕完整", transform).transform;
         }


        protected override void OnDispose()
        {
            // Closes the game window opened in StartGame before the base dispose runs.
            AppCore.UI.Close(UIs.WndCutTheCakeGame);
            base.OnDispose();
        }
    }
}
