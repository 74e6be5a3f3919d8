/*
 * Plays a timed comparison animation for one character and its related words: a layout row slides
 * in, each word's card highlights in turn along with an optional voice clip, then the row slides
 * out and a callback runs. Init picks the layout by word count, moves it off to the right, loads
 * the card prefab and places one card per word on the layout's children. StartCompare must come
 * after Init has finished; it loads the character's audio and starts CompareCor on the current
 * scene's coroutine runner. RemoveSelf stops that coroutine and destroys the widget.
 */
using System;
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.LearnStep
{
    public class CompareAnimationWidget : BaseWidget
    {
        public const string AB = "learnstep.seg/prefab/compareanimation.prefab";

        private Transform _mould;
        private Action _finish;
        /// <summary>
        /// Owner object passed to the scene coroutine runner in StartCompare; it is disposed along
        /// with the widget.
        /// </summary>
        private ISObject _refObj;
        /// <summary>
        /// Cumulative times in seconds from the start of the audio, one per card, in the same order
        /// as the words.
        /// </summary>
        private float[] _delays;

        private string[] _words;
        private string _character;
        private CompareCardItemWidget[] _cardItemWidgets;
        
        private CoroutineID _compareCorID;

        protected override void Initialize()
        {
            _refObj = new SObjectInternal();
        }

        protected override void OnDispose()
        {
            _refObj?.Dispose();
        }

        public async void Init(string character,string[] words, float[] delays, Action finish)
        {
            _character = character;
            _words = words;
            _delays = delays;
            _finish = finish;
            // The layout is chosen by word count: three words select child 1, two words select
            // child 0.
            _mould = transform.GetChild(_words.Length - 2);
            _mould.position += Vector3.right * 15;
            // The tuple's second item is the loaded prefab; a cancelled or failed load leaves it
            // null, and a widget disposed during the await also stops here.
            GameObject prefab = (await LoadPrefab("learnstep.seg/prefab/comparecarditem.prefab").SuppressCancellationThrow()).Item2;
            GameObject prefabRef = prefab;
            if (prefabRef == null || IsDisposed) return;
            _cardItemWidgets = new CompareCardItemWidget[_words.Length];
            for (int i = 0; i < _words.Length; ++i)
            {
                Transform t = Object.Instantiate(prefabRef).transform;
                CompareCardItemWidget widget = AddWidget<CompareCardItemWidget>(t);
                widget.SetCharacter(_words[i]);
                widget.SetPosition(_mould.GetChild(i));
                _cardItemWidgets[i] = widget;
            }
        }

        private async UniTask<GameObject> LoadPrefab(string path)
        {
            var ret = await AppCore.Res
                .LoadAsync<GameObject>(path, token: Token);
            return ret.IsLoaded ? ret?.Result : null;
        }

        public async void StartCompare()
        {
            var proxy = AppCore.Facade.GetProxy<LearnStepProxy>("LearnStepProxy");
            var (_, clip) =
                await proxy.LoadLoadWordDescriptionAdditionAudio(_character).SuppressCancellationThrow();
            if (IsDisposed) return;
            // The id is kept so RemoveSelf can stop the animation before it calls the finish
            // callback.
            _compareCorID = ILRSTunnel.CurrentScene?.Coroutine.Add(_refObj,
                CompareCor(clip));
        }

        private IEnumerator CompareCor(AudioClip clip = null)
        {
            _mould.gameObject.SetActive(true);
            _mould.DOLocalMoveX(0, 0.5f).SetLink(this.gameObject);
            yield return Coro.Wait(0.8f);
            // When there is no clip, the highlight sequence is assumed to last 7 seconds.
            float totalTime = 7;
            if (clip != null)
            {
                totalTime = clip.length;
                Audio.Voice.Play(clip.name, clip);    
            }
            
            float totalD = 0;
            for (int i = 0; i < _delays.Length; ++i)
            {
                // Subtracting the previous timestamp turns absolute times into gaps: delays {1,
                // 2.5} wait 1 second, then 1.5 seconds.
                yield return Coro.Wait(_delays[i] - totalD);
                totalD = _delays[i];
                _cardItemWidgets[i].Shine();
                if (i - 1 >= 0)
                {
                    _cardItemWidgets[i - 1].StopShine();
                }
            }

            // With totalTime 7 and a last delay of 2.5, this waits 5 seconds, covering the rest of
            // the audio plus a 0.5 second margin.
            yield return Coro.Wait(totalTime - _delays[_delays.Length - 1] + 0.5f);
            _mould.DOLocalMoveX(-15, 0.5f).SetLink(this.gameObject);
            // This waits 0.7 seconds so the 0.5 second slide-out can finish before the callback
            // runs.
            yield return Coro.Wait(0.7f);
            _finish();
        }

        public void RemoveSelf()
        {
            ILRSTunnel.CurrentScene?.Coroutine.Remove(_compareCorID);
            RemoveWidget(this);
            Object.Destroy(gameObject);
        }

        protected CompareAnimationWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
