/*
 * Window view for the ArCard background music. It finds the bgmAudio child and its AudioSource,
 * which UI_Wnd_ArCardBgmMediator plays, pauses and resumes, and registers that mediator through
 * PureMVCUtil.
 */
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.ArCard
{
    public class UI_Wnd_ArCardBgmView : WindowView
    {
        public new const string AB = "arcard.seg/prefab/ui_wnd_arcardbgm.prefab";

        public GameObject BgmAudio { get; private set; }
        public AudioSource BgmAudio_AudioSource { get; private set; }
        protected override void InitMediator()
        {
            var mediator = new UI_Wnd_ArCardBgmMediator(this);
            PureMVCUtil.InitViewMediator(this, mediator);
        }
        protected override void InitFinder()
        {
            this.BgmAudio = BaseView.FindObject("bgmAudio",transform);
            BgmAudio_AudioSource = this.BgmAudio.GetComponent<AudioSource>();
        }
    }
}
