/*
 * Animates a speaker icon's sound-wave objects while audio plays. Play stops any running animation
 * and starts a coroutine hosted on the current scene. The coroutine hides all waves, then reveals
 * them one by one every 0.2 seconds and wraps around, until the duration runs out or the object
 * goes inactive. Both Stop and the end of the coroutine make every wave visible again. Only one
 * coroutine id is held at a time.
 */
using System.Collections;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class PlayAudioIconWidget : BaseWidget
    {
        /// <summary>
        /// All waves are visible while idle, and only hidden during an animation.
        /// </summary>
        private GameObject[] _soundWaves;
        private CoroutineID _coroutineID;
        private bool _isPlay;

        protected PlayAudioIconWidget(Transform transform) : base(transform)
        {
        }
        
        protected override void OnDispose()
        {
            // 移除协程
            // The coroutine runs on the scene, not on the GameObject, so it is removed even when
            // the GameObject is already destroyed.
            if (_coroutineID != null)
                SGlobal.CurrentScene?.Coroutine.Remove(_coroutineID);
        }

        public void SetSoundWaves(GameObject[] soundWaves)
        {
            _soundWaves = soundWaves;
            if (_soundWaves != null)
            {
                for (var i = 0; i < _soundWaves.Length; i++)
                    _soundWaves[i].SetActive(true);
            }
        }

        public void Play(float duration)
        {
            if (_soundWaves == null)
                return;

            // Nothing starts on an inactive object. The coroutine loop checks the same condition
            // on every tick.
            if (!gameObject.activeInHierarchy)
                return;

            if (SGlobal.CurrentScene == null)
                return;

            Stop();

            // A zero or negative duration only stops the current animation.
            if (duration > 0)
                _coroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayAudioEffect(duration));
        }

        public void Stop()
        {
            if (_coroutineID != null)
            {
                SGlobal.CurrentScene?.Coroutine.Remove(_coroutineID);
                _coroutineID = null;
            }

            // Waves are only restored when an animation may have hidden some of them.
            if (_isPlay && _soundWaves != null)
            {
                for (var i = 0; i < _soundWaves.Length; i++)
                    _soundWaves[i].SetActive(true);
            }

            _isPlay = false;
        }

        private IEnumerator PlayAudioEffect(float duration)
        {
            _isPlay = true;
            for (var i = 0; i < _soundWaves.Length; i++)
                _soundWaves[i].SetActive(false);

            var index = 0;

            // 每个等级展示持续多久
            while (gameObject.activeInHierarchy && duration > 0)
            {
                yield return Coro.Wait(0.2f);
                // With two waves, the ticks go: show wave 0, show wave 1, hide all, then repeat.
                // All waves were already hidden before the loop started.
                if (index == _soundWaves.Length)
                {
                    for (var i = 0; i < _soundWaves.Length; i++)
                        _soundWaves[i].gameObject.SetActive(false);

                    index = 0;
                }
                else
                {
                    _soundWaves[index].gameObject.SetActive(true);
                    index++;
                }

                // Each tick uses up 0.2 seconds, so a 1 second clip gives 5 ticks before the loop
                // exits.
                duration -= 0.2f;
            }


            for (var i = 0; i < _soundWaves.Length; i++)
                _soundWaves[i].SetActive(true);

            _isPlay = false;
        }
    }
}
