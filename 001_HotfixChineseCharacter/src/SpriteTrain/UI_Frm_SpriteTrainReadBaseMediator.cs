/*
 * Adds a speaker icon and a microphone listener to the base sprite-training screen and shows or
 * hides them in response to notices. LoadOtherUI loads a shared parent prefab, instantiates both
 * widgets under it in a hidden state and only then runs the base loading. ListenNotices adds four
 * show and hide notice names to the base list. HandleNotices lets the base handle each notice
 * first and then toggles the matching widget.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// 识字训练回话框读的小喇叭界面
    /// </summary>
    public class UI_Frm_SpriteTrainReadBaseMediator : UI_Frm_SpriteTrainBaseMediator
    {
        /// <summary>
        /// Both widgets stay null until LoadOtherUI reaches them, so the notices that use them
        /// depend on that load having finished.
        /// </summary>
        private ReadSpeskerWidget _speaker;
        private ReadListenerWidget _listener;
        public UI_Frm_SpriteTrainReadBaseMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
        {
            
        }

        //监听的通知集合
        public override List<string> ListenNotices()
        {
            List<string> l = new List<string>();
            l.Add("spritetraincommoncmds_read_speaker_show");
            l.Add("spritetraincommoncmds_read_speaker_hide");
            l.Add("spritetraincommoncmds_microphone_show");
            l.Add("spritetraincommoncmds_microphone_hide");
            // The base names are appended after this class's four names, so notices the base class
            // relies on still reach HandleNotices.
            l.AddRange(base.ListenNotices());
            return l;
        }

        // 通知处理
        public override void HandleNotices(string name, object[] args)
        {
            base.HandleNotices(name, args);
            switch (name)
            {
                //显示小喇叭
                case "spritetraincommoncmds_read_speaker_show":
                    _speaker.Show();
                    break;
                //隐藏小喇叭
                case "spritetraincommoncmds_read_speaker_hide":
                    _speaker.Hide();
                    break;
                //显示话筒
                case "spritetraincommoncmds_microphone_show":
                    // The microphone show notice must carry a float as args[0]; the unboxing cast
                    // throws for any other type, including a boxed int.
                    _listener.Show((float)args[0]);
                    break;
                //隐藏话筒
                case "spritetraincommoncmds_microphone_hide":
                    _listener.Hide();
                    break;
                default:
                    break;
            }
        }

        protected override async void LoadOtherUI()
        {
            var readFlowerParentRes = await AppCore.Res.LoadAsync<GameObject>("spritetraincommon.seg/prefab/readflowerparent.prefab", Token, ReleasePolicy.GcCollect);
            if (Destroyed || readFlowerParentRes == null) return;
            var readFlowerParentObj = Object.Instantiate(readFlowerParentRes.Result, lns.transform);
            var listenerRes = await AppCore.Res.LoadAsync<GameObject>("spritetraincommon.seg/prefab/readlistener.prefab", Token, ReleasePolicy.GcCollect);
            if (Destroyed || listenerRes == null) return;
            // Listener and speaker are both children of the parent instance, so they share its
            // placement under the view.
            var listenerObj = Object.Instantiate(listenerRes.Result, readFlowerParentObj.transform);
            _listener = AddWidget<ReadListenerWidget>(listenerObj.transform);
            // Each widget gets two positions that differ only in Y, -400 and 0, with X and Z fixed
            // per widget.
            _listener.SetPosition(new Vector3(364, -400, 419), new Vector3(364, 0, 419));
            // Starts inactive so that nothing shows until a show notice arrives.
            _listener.gameObject.SetActive(false);
            var speakerRes = await AppCore.Res.LoadAsync<GameObject>("spritetraincommon.seg/prefab/readspesker.prefab", Token, ReleasePolicy.GcCollect);
            if (Destroyed || speakerRes == null) return;
            var speakerObj = Object.Instantiate(speakerRes.Result, readFlowerParentObj.transform);
            _speaker = AddWidget<ReadSpeskerWidget>(speakerObj.transform);
            _speaker.SetPosition(new Vector3(369, -400, 470), new Vector3(369, 0, 470));
            _speaker.gameObject.SetActive(false);
            // Runs only after all three loads succeed; any early return above also skips the base
            // loading.
            base.LoadOtherUI();
        }
    }
}
