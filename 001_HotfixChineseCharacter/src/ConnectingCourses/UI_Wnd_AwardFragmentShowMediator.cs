/*
 * Plays the reward-fragment animation when the window is shown, using the start and end positions
 * passed in the view data. It loads the sprite for the next fragment number, then runs one DOTween
 * sequence: fly to the world origin while spinning and growing, hold, then curve to the end
 * position. On arrival CompleteShow waits one second and sends
 * "ccoursesawardcmds_awardfragment_end". OnRemoved kills the sequence and destroys the curve mover
 * so no animation outlives the window.
 */
using System;
using System.Collections.Generic;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.ConnectingCourses
{
    public class UI_Wnd_AwardFragmentShowMediator : ViewMediator
    { //界面对象名称
        public const string NAME = "UI_Wnd_AwardFragmentShowMediator";

        /// <summary>
        /// Cast with "as", so it is null if the component passed in is not a
        /// UI_Wnd_AwardFragmentShowView.
        /// </summary>
        readonly UI_Wnd_AwardFragmentShowView _view;
        /// <summary>
        /// Kept so that OnRemoved can destroy the mover created in the sequence callback.
        /// </summary>
        CurveMover _fireCurveMover;
        private Sequence _sequence;

        public UI_Wnd_AwardFragmentShowMediator(object viewComponent) : base(NAME, viewComponent)
        {
            _view = viewComponent as UI_Wnd_AwardFragmentShowView;
        }

        //查看通知列表
        public override List<string> ListenNotices()
        {
            List<string> noticeList = new List<string>();
            noticeList.Add("ccoursesawardcmds_start_show_awardfragment");
            noticeList.Add("ccoursesawardcmds_awardfragment_end");
            noticeList.Add("ccoursesawardcmds_set_fragment_pos");
            return noticeList;
        }

        //接收通知列表
        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "ccoursesawardcmds_set_fragment_pos":

                    break;
                case "ccoursesawardcmds_start_show_awardfragment":
                    break;
                case "ccoursesawardcmds_awardfragment_end":
                  
                    break;
            }
        }

        public override void OnShowed()
        {
            base.OnShowed();
            
            // view.data must hold at least two boxed Vector3 values, the start at index 0 and the
            // end at index 1. Otherwise the index or the cast throws.
            PlayShow((Vector3)_view.data[0],(Vector3)_view.data[1]);
        }

        private async void PlayShow(Vector3 startpos, Vector3 endpos)
        {
            _view.Fragment.transform.position = startpos;

            IRes<Sprite> tempres = null;
            // The number is the stored count plus one. For example, a FragmentCount of 2 loads
            // 碎片3.png.
            string imgpath = $"connectingcourses.seg/ui/reward/碎片{AppCore.Facade.GetProxy<StorageCCoursesDataProxy>("StorageCCoursesDataProxy").FragmentCount+1}.png";
            // SuppressCancellationThrow turns cancellation into a result: Item1 is true when Token
            // cancelled the load, and Item2 holds the loaded resource.
            var result = await AppCore.Res.LoadAsync<Sprite>(imgpath, Token, default(ReleasePolicy)).AsUniTask().SuppressCancellationThrow();
            // On cancellation nothing is shown and no sequence starts, so the end notice is never
            // sent.
            if (!result.Item1)
            {
                tempres = result.Item2;
                _view.Fragment_Image.sprite = tempres.Result;
                _view.Fragment_Image.SetNativeSize();
                _view.Fragment.SetActive(true);

                EffectPlayer.Play("收集魔力碎片拖尾");

                Audio.Sound.Play($"connectingcourses.seg/audio/sound/sfxcgyxxj002.ogg", false);

                _sequence = DOTween.Sequence();
                _sequence.SetLink(_view.gameObject);
                // The three 0.7 s tweens start together: move to the origin, scale to 1.3 and
                // rotate to 720° on z. FastBeyond360 makes the rotation two full turns rather than
                // the shortest path.
                _sequence.Append(_view.Fragment.transform.DOMove(new Vector3(0, 0, 0), 0.7f).SetLink(_view.Fragment)).Join(_view.Fragment.transform.DOScale(Vector3.one * 1.3f, 0.7f).SetLink(_view.Fragment)).Join(_view.Fragment.transform.DORotate(new Vector3(0, 0, 720), 0.7f, RotateMode.FastBeyond360).SetLink(_view.Fragment));
                _sequence.Join(_view.Bg_Image.DOFade(0.8f, 0.6f).SetLink(_view.Bg)).SetLink(_view.Fragment);
                EffectPlayer.Play("魔力碎片展示");
                Audio.Voice.Play($"connectingcourses.seg/audio/voice/vyxxj01007.ogg", false);
                // The timeline is motion from 0 to 0.7 s (the background fade ends at 0.6 s), then
                // a hold until 2.2 s.
                _sequence.AppendInterval(1.5f);
                _sequence.AppendCallback(()=>{
                    // The callback runs at 2.2 s. The mover, scale-up and background fade it
                    // starts are separate from _sequence and run on their own. CompleteShow is
                    // handed to CurveMover.Move.
                    _fireCurveMover = CurveMover.Move(_view.Fragment,endpos,Vector3.up,0.4f,CompleteShow,0.7f);
                    _view.Fragment.transform.DOScale(Vector3.one*1.4793f, 0.25f).SetLink(_view.Fragment);
                    _view.Bg_Image.DOFade(0, 0.5f).SetLink(_view.Bg);
                }).SetLink(_view.Fragment).SetLink(_view.Bg);

                _sequence.AppendInterval(0.25f);
               
                // After 0.25 s more, the fragment scales back to 1 over 0.15 s, so the sequence
                // ends at about 2.6 s.
                _sequence.Append(_view.Fragment.transform.DOScale(Vector3.one, 0.15f).SetLink(_view.Fragment)).SetLink(_view.Fragment);
                _sequence.Play();
            }
        }

        private void CompleteShow()
        {
            EffectPlayer.Play("收集碎片片到位");
            // The delay is linked to the view's GameObject, so the end notice is not sent if the
            // window is destroyed first.
            DOVirtual.DelayedCall(1, () => {
                SendNotification("ccoursesawardcmds_awardfragment_end");
            }).SetLink(_view.gameObject);

        }

        //实现Mediator中的方法
        public override void OnInitData()
        {
           
        }

        //实现Mediator中的方法
        public override void OnInitWidget()
        {
            
        }

        //注册view到stage时调用
        protected override void OnRegistered()
        {
            
        }

        //移除时的逻辑    
        protected override void OnRemoved()
        {
            // The null check covers a load that was cancelled or never finished.
            _sequence?.Kill();
            if(null!=_fireCurveMover)
            {
                // Only the mover component is destroyed. The tweens started next to it are linked
                // to the fragment and background objects.
                UnityEngine.Object.Destroy(_fireCurveMover);
            }
            

        }
    }
}
