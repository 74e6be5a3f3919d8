/*
 * Keeps a registry of AudioSource components sent in by notices and switches all of them on or off
 * together. Add and delete notices maintain the list without duplicates. Play and stop notices
 * enable or disable every registered source. The list is created in OnRegistered, so it exists
 * only after the block has been registered.
 */
namespace Hotfix
{
    //--------------------------#AUTO_CODE_HEAD#-------------------------

    using PureMVC.Interfaces;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Audio;
    using static XPI.Aud;

    //--------------------------#AUTO_CODE_HEAD#-------------------------
    public class ThreeDimensionalAudioSourceBlock : BlockMediator
    {
        public ThreeDimensionalAudioSourceBlock() : base(NAME) { }

        public const string NAME = "ThreeDimensionalAudioSourceBlock";

        /// <summary>
        /// Holds each registered source once; destroyed sources are pruned the next time
        /// SetSourcesEnabled runs, not when they are destroyed.
        /// </summary>
        private List<AudioSource> _audioSourceList;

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
            List<string> list = new List<string>()
            {
                "threedimensionalaudiosourcecmds_add_audio_source_comp", //添加音源组件
                "threedimensionalaudiosourcecmds_delete_audio_source_comp", //删除音源组件
                "threedimensionalaudiosourcecmds_stop_audio_source", //暂停播放
                "threedimensionalaudiosourcecmds_play_audio_source", //开始播放
            };
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            AudioSource audioSource;
            switch (name)
            {
                case "threedimensionalaudiosourcecmds_add_audio_source_comp":
                    audioSource = (AudioSource)args[0];
                    // A source that is already registered is not added twice, so a single delete
                    // notice is enough to remove it.
                    if (!_audioSourceList.Contains(audioSource))
                    {
                        _audioSourceList.Add(audioSource);
                    }
                    break;
                case "threedimensionalaudiosourcecmds_delete_audio_source_comp":
                    AudioSource delAudioSource = (AudioSource)args[0];
                    // Deleting a source that was never added, or was already removed, only logs a
                    // message and leaves the list unchanged.
                    if (_audioSourceList.Contains(delAudioSource))
                    {
                        _audioSourceList.Remove(delAudioSource);
                    }
                    else
                    {
                        XPI.Log.Info("不存在对应audiosource，检查消息是否对应成对");
                    }
                    break;
                case "threedimensionalaudiosourcecmds_play_audio_source":
                    SetSourcesEnabled(true);
                    break;
                case "threedimensionalaudiosourcecmds_stop_audio_source":
                    SetSourcesEnabled(false);
                    break;
            }
        }

        private void SetSourcesEnabled(bool enabled)
        {
            // Play and stop work by toggling enabled on each component rather than calling its
            // play methods; an empty or missing list does nothing.
            if (_audioSourceList != null && _audioSourceList.Count > 0)
            {
                for (int i = 0; i < _audioSourceList.Count; i++)
                {
                    // Destroyed Unity objects compare equal to null, so such entries are removed;
                    // i is decremented so the element shifted into slot i is still visited.
                    if (null != _audioSourceList[i])
                    {
                        _audioSourceList[i].enabled = enabled;
                    }
                    else
                    {
                        _audioSourceList.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        protected override void OnRegistered()
        {
            _audioSourceList = new List<AudioSource>();
        }

        protected override void OnRemoved()
        {

        }
    }
}
