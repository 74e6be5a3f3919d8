/*
 * Plays the learning sequence for one stroke of the current course. OnInitData fetches the write
 * proxy and starts LoadStrokesImage. That method loads two sprites named after the proxy's
 * curStrokes and scales the Frame up. It then plays the stroke voice and the course voice while
 * stepping the Miao_bi_hua animator, and finally sends connectingcourseswritecmds_learn_step_over.
 * After every await the sequence stops if the mediator is Destroyed; after each sprite load it
 * also stops if the proxy reports isFinishCourse.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class UI_Frm_WriteLearnMediator : ViewMediator
    {
        public const  string                        NAME = "UI_Frm_WriteLearnMediator";
        private readonly UI_Frm_WriteLearnView      _view;
        private          ConnectingCoursesWriteProxy _writeProxy;
        private          Tween                       _delaytween;
        
        public UI_Frm_WriteLearnMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Frm_WriteLearnView;
        }
        
        public override List<string> ListenNotices()
        {
            var list = new List<string>();
            list.Add("connectingcourseswritecmds_start_learn_step");
            list.Add("connectingcourseswritecmds_learn_step_over");
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "connectingcourseswritecmds_start_learn_step":
                    Log.Info("开始学习步骤==========================",Color.cyan);
                    break;
                case "connectingcourseswritecmds_learn_step_over":
                    break;
            }
        }

        /// <summary>
        /// Each wait below uses SuppressCancellationThrow, which yields a cancelled flag instead of
        /// throwing, so a cancelled step ends the sequence quietly.
        /// </summary>
        private async UniTaskVoid LoadStrokesImage()
        {
            var da = await AppCore.Res
                .LoadAsync<Sprite>($"connectingcourseswrite.seg/ui/strokes/{_writeProxy.curStrokes}.png", Token)
                .AsUniTask().SuppressCancellationThrow();
            if(Destroyed || _writeProxy.isFinishCourse) return;
            // A failed or cancelled load leaves the image's previous sprite in place but does not
            // stop the sequence.
            if (null != da.Result.Result && !da.IsCanceled)
            {
                _view.Bi_hua_Image.sprite = da.Result.Result;
            }
            // SetLink ties the scale tween to Frame so it is killed if Frame is destroyed.
            _view.Frame.transform.DOScale(Vector3.one, 0.5f).SetLink(_view.Frame);
            da = await AppCore.Res
                .LoadAsync<Sprite>($"connectingcourseswrite.seg/ui/strokes/{_writeProxy.curStrokes}图.png", Token)
                .AsUniTask().SuppressCancellationThrow();
            if(Destroyed || _writeProxy.isFinishCourse) return;
            if (null != da.Result.Result && !da.IsCanceled)
            {
                _view.Bi_hua_tu_Image.sprite = da.Result.Result;
            }
            
            if(await UniTask.DelaySeconds(0.5f).SuppressCancellationThrow() || Destroyed) return;
            _view.Miao_bi_hua_Animator.enabled = true;
            // Waits for the returned Length of the stroke voice plus 0.3 seconds, then shows
            // Bi_hua_tu and fires step1.
            if(await UniTask.DelaySeconds(Audio.Voice.Play($"_com/audio/voice/{_writeProxy.curStrokes}.ogg").Length + 0.3f).SuppressCancellationThrow() || Destroyed) return;
            _view.Bi_hua_tu.SetActive(true);
            _view.Miao_bi_hua_Animator.SetTrigger("step1");
            float duration = Audio.Voice.Play($"connectingcourseswrite.seg/audio/voice/{_writeProxy.GetCourseData().Key}.ogg").Length;
            // The wait for the course voice is at least 6 seconds: a 4-second clip gives 6.3
            // seconds before step2, and a 9-second clip gives 9.3.
            if (duration < 6)
                duration = 6;
            if(await UniTask.DelaySeconds(duration + 0.3f).SuppressCancellationThrow() || Destroyed) return;
            _view.Miao_bi_hua_Animator.SetTrigger("step2");
            if(await UniTask.DelaySeconds(1.3f).SuppressCancellationThrow() || Destroyed) return;
            // This mediator also listens for this notice, but its case does nothing.
            SendNotification("connectingcourseswritecmds_learn_step_over",0);
        }

        /// <summary>
        /// The proxy must be assigned before the sequence starts, since LoadStrokesImage reads it
        /// right away.
        /// </summary>
        public override void OnInitData()
        {
            _writeProxy = AppCore.Facade.GetProxy<ConnectingCoursesWriteProxy>("ConnectingCoursesWriteProxy");
            LoadStrokesImage().Forget();
        }

        public override void OnInitWidget()
        {
            
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
            _delaytween?.Kill();
        }
    }
}
