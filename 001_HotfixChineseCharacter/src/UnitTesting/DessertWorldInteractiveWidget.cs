/*
 * Interactive scene props for the dessert world. Each widget parses its own GameObject name into
 * one of five kinds and caches that kind's parts in Initialize. EnterMethod and ExitMethod run the
 * base handler first, then the kind's behaviour. The pink cream plays a push with a one-second
 * lockout. The heart tile steps through a sound sequence that restarts once the tile has been left
 * for about 0.3 s. The bridge button raises three pieces by coroutine, and each piece sinks while
 * entered. The arch tweens its material's _Degree between -1 and 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;
using App.Main;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class DessertWorldInteractiveWidget : InteractiveBaseWidget
    {
        private MeshRenderer _meshRenderer;
        private Material _floorMat;
        /// <summary>
        /// Names of floors currently stood on. EnterNewFloor adds a name once and ExitFloor removes
        /// it.
        /// </summary>
        private List<string> _currentFloor;
        /// <summary>
        /// Played in order, one per new floor entered, wrapping to the first after the seventh.
        /// </summary>
        private string[] _keys =
        {
            "unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs059.ogg",
            "unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs060.ogg",
            "unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs061.ogg",
            "unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs062.ogg",
            "unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs063.ogg",
            "unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs064.ogg",
            "unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs065.ogg",
        };

        /// <summary>
        /// Index of the next key. CheckIsContainerFloor sets it back to 0.
        /// </summary>
        private int _keyIndex;
        private ILRSCoroutine.CoroutineID _coroutine;
        /// <summary>
        /// True while the arch's opening tween runs. It blocks both re-entry and the closing tween
        /// in ExitMethod.
        /// </summary>
        private bool _isDesOpen;
        private Tween _desTween;
        private Transform _buttonTrans;
        /// <summary>
        /// Parallel arrays of three: piece i is raised and block i hidden in ShowBridgeCoroutine.
        /// </summary>
        private Transform[] _showTrans;
        private Transform[] _blockTrans;

        public enum DessertWorldInteractiveType
        {
            粉色奶油,
            爱心地砖,
            浮桥,
            拱门,
            浮桥_单块
        }

        private DessertWorldInteractiveType _type;

        protected override void Initialize()
        {
            _type = (DessertWorldInteractiveType)Enum.Parse(typeof(DessertWorldInteractiveType),
                    gameObject.name, true);


            switch (_type)
            {
                case DessertWorldInteractiveType.粉色奶油:
                    _animator = transform.GetChild(0).GetComponent<Animator>();
                    _collider = transform.GetChild(1).GetComponent<Collider>();
                    _effect = transform.GetChild(2).gameObject;
                    break;
                case DessertWorldInteractiveType.爱心地砖:
                    // Only this kind creates _currentFloor, which EnterNewFloor and ExitFloor use,
                    // so those methods rely on a 爱心地砖 instance.
                    _currentFloor = new List<string>();
                    _collider = transform.GetChild(0).GetComponent<Collider>();
                    _meshRenderer = transform.GetComponent<MeshRenderer>();
                    break;
                case DessertWorldInteractiveType.浮桥:
                    _buttonTrans = transform.GetChild(1);
                    _collider = transform.GetChild(3).GetComponent<Collider>();
                    // Child 4 holds the pieces and child 5 their blockers. Each needs at least
                    // three children.
                    var showParent = transform.GetChild(4);
                    var blockParent = transform.GetChild(5);
                    _showTrans = new Transform[3];
                    _blockTrans = new Transform[3];
                    for (var i = 0; i < 3; i++)
                    {
                        var child = showParent.GetChild(i);
                        // Each piece becomes its own widget of this class, so its name decides its
                        // kind when its Initialize parses it.
                        AddWidget<DessertWorldInteractiveWidget>(child);
                        _showTrans[i] = child;
                        _blockTrans[i] = blockParent.GetChild(i);
                    }

                    break;
                case DessertWorldInteractiveType.浮桥_单块:
                    _collider = transform.GetChild(0).GetComponent<Collider>();
                    break;

                case DessertWorldInteractiveType.拱门:
                    _meshRenderer = transform.GetComponent<MeshRenderer>();
                    _collider = transform.GetComponent<Collider>();
                    break;
            }

            base.Initialize();
        }

        public override void EnterMethod()
        {
            base.EnterMethod();
 
            switch (_type)
            {
                case DessertWorldInteractiveType.粉色奶油:
                    // Entries within one second of a push are ignored until the linked sequence
                    // clears the flag.
                    if(_isInInteractive)
                        return;
                    _isInInteractive = true;
                    Audio.Sound.Play("unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs068.ogg", false);
                    _animator.SetTrigger("Push");
                    EffectManager.HideHolders(_effect.name, _effect);
                    EffectManager.ShowHolders(_effect.name, _effect);
                    DOTween.Sequence().AppendInterval(1f).AppendCallback(() =>
                    {
                        _isInInteractive = false;
                    }).SetLink(gameObject);

                    break;
                case DessertWorldInteractiveType.爱心地砖:
                    EnterNewFloor(_meshRenderer.transform.name);
                    break;
                case DessertWorldInteractiveType.浮桥:
                    // Nothing starts when there is no current scene.
                    ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, ShowBridgeCoroutine());
                    break;
                case DessertWorldInteractiveType.浮桥_单块:
                     // Sinks the piece to -0.7 while entered. ExitMethod returns it to -0.532, the
                     // height ShowBridgeCoroutine raises it to.
                     transform.DOLocalMoveY(-0.7f, 0.15f).SetLink(gameObject);
                    break;
                case DessertWorldInteractiveType.拱门:
                    // Closing waits for the opening tween. With an entry and then an exit 0.5 s
                    // later, ExitMethod returns early. At 1 s, OnComplete clears the flag and
                    // tweens back to -1 only if _isCharacter is false.
                    if (_isDesOpen)
                        return;
                    _isDesOpen = true;
                    _desTween?.Kill();
                    _desTween = _meshRenderer.material.DOFloat(1f, "_Degree", 1f).OnComplete(() =>
                    {
                        _isDesOpen = false;
                        if (!_isCharacter)
                        {
                            _desTween =
                                _meshRenderer.material.DOFloat(-1f, "_Degree", 1f).SetLink(gameObject);
                        }
                    }).SetLink(gameObject);
                    break;
            }
        }

        public override void ExitMethod()
        {
            base.ExitMethod();
            switch (_type)
            {
                case DessertWorldInteractiveType.爱心地砖:
                    ExitFloor(_meshRenderer.transform.name);
                    break;
                case DessertWorldInteractiveType.拱门:
                    if(_isDesOpen)
                        return;
                    // Killing the previous tween keeps two DOFloat tweens from driving _Degree at
                    // once.
                    _desTween?.Kill();
                    _desTween = _meshRenderer.material.DOFloat(-1f, "_Degree", 1f).SetLink(gameObject);
                    break;
                case DessertWorldInteractiveType.浮桥_单块:
                    transform.DOLocalMoveY(-0.532f, 0.15f).SetLink(gameObject);
                    break;
            }
        }

        private IEnumerator ShowBridgeCoroutine()
        {
            // Disabling the collider keeps the button from starting the sequence again.
            _collider.enabled = false;
            Audio.Sound.Play("unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs066.ogg", false);
            _buttonTrans.DOLocalMoveY(-0.06f, 0.15f).SetLink(gameObject);
            var waitTime = ILRuntime.Redstone.Coro.Wait(0.15f);
            yield return waitTime;
            // Blocks are hidden through a shared counter in completion order, not by i. Pieces
            // start at 0.15, 0.30 and 0.45 s, and each 0.3 s move ends at 0.45, 0.60 and 0.75 s,
            // so completions arrive as 0, 1, 2.
            var index = 0;
            for (int i = 0; i < _showTrans.Length; i++)
            {
                Audio.Sound.Play("unittestingfindrabbitdessertworld.seg/audio/sound/sfxcgcs067.ogg", false);
                _showTrans[i].gameObject.SetActive(true);
                _showTrans[i].DOLocalMoveY(-0.532f, 0.3f).OnComplete(() =>
                {
                    _blockTrans[index].gameObject.SetActive(false);
                    ++index;
                }).SetLink(gameObject);
                yield return waitTime;
            }

            // Child 2 is shown at about 0.60 s, after the last piece starts rising but before it
            // finishes.
            transform.GetChild(2).gameObject.SetActive(true);
        }

        public void EnterNewFloor(string floor)
        {
            // The material is copied and assigned once, so _Transitions changes land on this
            // renderer's own copy.
            if (_floorMat == null)
            {
                _floorMat = new Material(_meshRenderer.material);
                _meshRenderer.material = _floorMat;
            }

            _floorMat.SetFloat("_Transitions", 0);
            // A floor already in the list plays no sound, though _Transitions is still reset
            // above.
            if (_currentFloor.Contains(floor))
                return;

            // Returning within the reset window cancels the watch, so the sequence continues
            // instead of restarting.
            if (_coroutine != null)
            {
                ILRSTunnel.CurrentScene?.Coroutine.Remove(_coroutine);
                _coroutine = null;
            }

            _currentFloor.Add(floor);
            if (_keyIndex >= _keys.Length)
                _keyIndex = 0;

            Audio.Sound.Play(_keys[_keyIndex], false);
            _keyIndex++;
        }

        public void ExitFloor(string floor)
        {
            _floorMat.SetFloat("_Transitions", 1);
            if (_currentFloor.Contains(floor))
                _currentFloor.Remove(floor);

            // The watch starts only when the last floor is left.
            if (_currentFloor.Count == 0)
                _coroutine = ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, CheckIsContainerFloor());
        }

        private IEnumerator CheckIsContainerFloor()
        {
            float time = 0;
            var waitTime = ILRuntime.Redstone.Coro.Wait(0.02f);
            // Polls every 0.02 s. If no floor is entered within about 0.3 s (roughly 15 ticks),
            // the sequence restarts from the first key. The loop ends early once a floor is added.
            while (_currentFloor.Count == 0)
            {
                yield return waitTime;
                time += 0.02f;
                if (time >= 0.3f)
                {
                    _keyIndex = 0;
                    break;
                }
            }
        }

        protected DessertWorldInteractiveWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }
    }
}
