/*
 * Plays a full-screen white flash on request. The mediator listens for one notice, starts
 * PlayFlash with the PlayFlashArgs it carries and stores the task back on those args so the sender
 * can await it. The flash fades in, holds until the caller's waitTask completes, then may fade out
 * and close the window.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using static Hotfix.ChineseCharacter.Main.UIs;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class UI_Wnd_FlashMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_FlashMediator";
        private readonly UI_Wnd_FlashView _view;

        public UI_Wnd_FlashMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_FlashView;
        }
        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add("unittestingdrivingbasecmds_play_flash_private");
            return list;
        }
        public override void HandleNotices(string name, object[] args)
        {
            if (name == "unittestingdrivingbasecmds_play_flash_private")
            {
                // The notice must carry a PlayFlashArgs as its first argument.
                var playFlashArgs = (PlayFlashArgs)args[0];
                playFlashArgs.resFlashTask = PlayFlash(playFlashArgs);
            }
        }

        private async UniTask PlayFlash(PlayFlashArgs playFlashArgs)
        {
            _view.Flash.SetActive(true);

            // onlyClose shows full white at once instead of fading in.
            if (playFlashArgs.onlyClose)
            {
                _view.Flash_Image.color = Color.white;
            }
            else
            {
                _view.Flash_Image.color = new Color(1, 1, 1, 0);
                // The fade-in takes half the duration; for example, a duration of 1 gives 0.5 s in
                // and 0.5 s out.
                await _view.Flash_Image.DOColor(Color.white, playFlashArgs.duration / 2).SetToken(playFlashArgs.token);
            }

            await playFlashArgs.waitTask;
            playFlashArgs.onStartFadeOut?.Invoke();

            if (playFlashArgs.needClose)
            {
                // With onlyClose the whole duration goes to the fade-out. Without needClose the
                // flash stays white and the window stays open.
                await _view.Flash_Image.DOColor(Color.clear, playFlashArgs.onlyClose ? playFlashArgs.duration : playFlashArgs.duration / 2).SetToken(playFlashArgs.token);
                _view.Flash.SetActive(false);
                AppCore.UI.Close(WndFlash);
            }
        }

        public override void OnInitData()
        {
        }
        public override void OnInitWidget()
        {
        }
        protected override void OnRegistered()
        {
        }
        protected override void OnRemoved()
        {
        }
    }
}
