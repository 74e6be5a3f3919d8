/*
 * Animates a set of sound-wave GameObjects as a coroutine registered on the current scene rather
 * than on this widget. SetSoundWaves must come first, since Play does nothing without waves. Play
 * stops any running animation, then starts PlayAudioEffect, which shows one more wave every 0.2
 * seconds, hides them all once every wave is on, and repeats until the duration runs out or the
 * widget is hidden. Both Stop and the end of the coroutine leave every wave visible.
 */
using System.Collections;
using ILRuntime.Redstone;
using UnityEngine;
using SObject = ILRuntime.Redstone.SObjectInternal;

namespace Hotfix.ChineseCharacter
{
    public class PlayAudioIconWidget : BaseWidget
    {
        private GameObject[] _soundWaves;
        private ILRSCoroutine.CoroutineID _coroutineID;
        private bool _isPlay;

        /// <summary>
        /// Created in Initialize and disposed in OnDispose only while gameObject still exists.
        /// </summary>
        protected ISObject _refSObject;

        protected PlayAudioIconWidget(Transform transform) : base(transform)
        {

        }

        protected override void Initialize()
        {
            base.Initialize();
            _refSObject = new SObject();
        }

        protected override void OnDispose()
        {
            // The coroutine runs on the scene, not on the GameObject, so it is removed even when
            // the GameObject is already destroyed.
            if (_coroutineID != null)
            {
                SGlobal.CurrentScene?.Coroutine.Remove(_coroutineID);
            }
            if (gameObject == null)
            {
                return;
            }
            _refSObject?.Dispose();
        }

        public void SetSoundWaves(params GameObject[] soundWaves)
        {
            _soundWaves = soundWaves;
            if (_soundWaves == null)
            {
                return;
            }
            for (var i = 0; i < _soundWaves.Length; i++)
            {
                _soundWaves[i].SetActive(true);
            }
        }

        public void Play(float duration)
        {
            if (_soundWaves == null)
            {
                return;
            }
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            if (SGlobal.CurrentScene == null)
            {
                return;
            }

            // Stopping first means only one animation runs, and _coroutineID always names the
            // newest one.
            Stop();
            // A duration of zero or less only resets the waves to fully visible.
            if (duration > 0)
            {
                _coroutineID = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, PlayAudioEffect(duration));
            }
        }

        public void Stop()
        {
            if (_coroutineID != null)
            {
                SGlobal.CurrentScene?.Coroutine.Remove(_coroutineID);
                _coroutineID = null;
            }

            // _isPlay is true only while the coroutine may have hidden waves, so they are restored
            // only then.
            if (_isPlay)
            {
                if (_soundWaves != null)
                {
                    for (var i = 0; i < _soundWaves.Length; i++)
                    {
                        _soundWaves[i].SetActive(true);
                    }
                }
            }
            _isPlay = false;
        }

        private IEnumerator PlayAudioEffect(float duration)
        {
            _isPlay = true;
            for (var i = 0; i < _soundWaves.Length; i++)
            {
                _soundWaves[i].SetActive(false);
            }
            var index = 0;
            // With three waves and duration 1.0, the steps are roughly: show 1, show 2, show 3,
            // hide all, show 1.
            while (gameObject.activeInHierarchy && duration > 0)
            {
                yield return Coro.Wait(0.2f);
                // Reaching Length means every wave is on, so this tick clears them instead of
                // showing one.
                if (index == _soundWaves.Length)
                {
                    for (var i = 0; i < _soundWaves.Length; i++)
                    {
                        _soundWaves[i].gameObject.SetActive(false);
                    }
                    index = 0;
                }
                else
                {
                    _soundWaves[index].gameObject.SetActive(true);
                    index++;
                }
                duration -= 0.2f;
            }
            // Restores the resting state of all waves visible once the loop ends.
            for (var i = 0; i < _soundWaves.Length; i++)
            {
                _soundWaves[i].SetActive(true);
            }
            _isPlay = false;
        }
    }
}
