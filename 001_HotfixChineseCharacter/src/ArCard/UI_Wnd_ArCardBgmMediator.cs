/*
 * Mediator that plays the background music AudioSource each time its window is shown. It pauses or
 * resumes that source on the arcardcmds_pause_bgm and arcardcmds_unpause_bgm notices. It keeps no
 * state of its own.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using XPI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class UI_Wnd_ArCardBgmMediator : ViewMediator
    {
        public new const string NAME = "UI_Wnd_ArCardBgmMediator";
        private readonly UI_Wnd_ArCardBgmView _view;

        public UI_Wnd_ArCardBgmMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_ArCardBgmView;
        }

        public override List<string> ListenNotices()
        {
            var ret = new List<string>();
            ret.Add("arcardcmds_pause_bgm");
            ret.Add("arcardcmds_unpause_bgm");
            return ret;
        }

        public override void HandleNotices(string name, object[] args)
        {
            // Any other notice name falls through the switch and is ignored.
            switch (name)
            {
                case "arcardcmds_pause_bgm":
                    {
                        this._view.BgmAudio_AudioSource.Pause();
                        break;
                    }
                case "arcardcmds_unpause_bgm":
                    {
                        // UnPause resumes from where Pause stopped.
                        this._view.BgmAudio_AudioSource.UnPause();
                        break;
                    }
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

        public override void OnShowed()
        {
            base.OnShowed();
            // Called after base.OnShowed on every show, so Play runs with each appearance of the
            // window, not once.
            _view.BgmAudio_AudioSource.Play();
        }
    }
}
