/*
 * Schedules a repeating voice prompt on an area timer in response to two notices, and cancels it
 * on request or when the block is removed. A tip waits startTime, plays the keyed voice once, then
 * registers an interval that replays it every clip-length-plus-interval seconds. Both timer
 * handles go into one list, which CancelAudioTip drains.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using PureMVC.Interfaces;
using Cinemachine;
using UnityEngine;
using ILRuntime.Redstone;
using Babybus.Evo.ScreenAdapter;

namespace Hotfix
{
    public class AudioPlayBlock : BlockMediator
    {
        public const string NAME = "AudioPlayBlock";

        /// <summary>
        /// Area whose Time schedules the tips; set to the map area in OnRegistered and replaced by
        /// the DIY workshop area when a tip is invoked with isDiy.
        /// </summary>
        SArea _area;
        /// <summary>
        /// Handles of the pending timeout and the repeating interval, kept so CancelAudioTip can
        /// remove them from the area timer.
        /// </summary>
        List<ITimeHandler> _audioTipITHandler;

        public AudioPlayBlock() : base(NAME)
        {
        }

        public override List<IProxy> RegisterProxies()
        {
            return null;
        }

        public override Dictionary<string, Type> RegisterCommandTypes()
        {
            return null;
        }

        public override List<string> ListenNotices()
        {
            List<string> tempList = new List<string>();

            tempList.Add("audioplaycmds_audio_tip_invoke");
            tempList.Add("audioplaycmds_cancel_audio_tip_invoke");

            return tempList;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case "audioplaycmds_audio_tip_invoke":

                    // Senders must pass key, startTime, interval and isDiy in that order, with
                    // both numbers boxed as float and the flag as bool; the unboxing casts throw
                    // on any other boxed type, such as an int.
                    var key = args[0] as string;
                    AudioTipInvoke(key, (float)args[1], (float)args[2], (bool)args[3]);

                    break;

                case "audioplaycmds_cancel_audio_tip_invoke":

                    CancelAudioTip((bool)args[0]);

                    break;

                default:

                    break;
            }
        }

        protected override void OnRegistered()
        {
            _area = SGlobal.CurrentScene.GetArea("MapArea");
            _audioTipITHandler = new List<ITimeHandler>();
        }

        protected override void OnRemoved()
        {
            CancelAudioTip(true);
        }

        /// <summary>
        /// 语音提示调用
        /// </summary>
        /// <param name="key"></param>
        /// <param name="startTime"></param>
        /// <param name="interval"></param>
        public void AudioTipInvoke(string key, float startTime = 0, float interval = 5f, bool isDiy = false)
        {
            // Drops any running tip first, from the area it runs in, so only one key repeats at a
            // time; the voice that is playing keeps playing.
            CancelAudioTip(false);
            if (isDiy)
            {
                _area = SGlobal.CurrentScene.GetArea("DIYWorkShopArea");
            }
            if (_area == null || _area.Time == null)
            {
                return;
            }
            try
            {
                _audioTipITHandler.Add(_area.Time.AddTimeout(this, () =>
                {
                    // The Length from the first play is added to interval to give the repeat
                    // period: a Length of 2 and an interval of 5 replay the voice every 7 seconds.
                    var delay = Audio.Voice.Play(key, false).Length;

                    {
                        _audioTipITHandler.Add(_area.Time.AddInterval(this, () =>
                        {
                            Audio.Voice.Play(key, false);
                        }, delay + interval, true));
                    }
                }, startTime, true));
            }
            catch (Exception e)
            {
                // Only errors raised while registering the timeout land here; the callbacks run
                // later, outside this try.
                XPI.Log.Error("***报错  " + e.StackTrace);
            }
        }

        /// <summary>
        /// 取消语音提示
        /// </summary>
        public void CancelAudioTip(bool isPauseAudio)
        {
            if (_audioTipITHandler != null && _audioTipITHandler.Count > 0)
            {
                for (int i = _audioTipITHandler.Count - 1; i >= 0; i--)
                {
                    _area.Time.Remove(_audioTipITHandler[i]);
                }
            }

            if (isPauseAudio)
            {
                StopVoiceTip();
            }

            _audioTipITHandler.Clear();
        }

        public void StopVoiceTip()
        {
            Audio.Voice.Purge();
        }


    }

}
