/*
 * Adds a RoadSignWidget to each road sign under the parent the map instantiates. It takes one
 * material from the first big sign and one from the first other sign. The signs shine by looping
 * tweens on those materials. START_SHINE runs a coroutine that waits until UpdateSigns has run,
 * creates the tweens once, then plays them. STOP_SHINE pauses them and rewinds them to their start
 * values.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using System.Linq;
using DG.Tweening;
using Babybus.Uno;
using UnityEngine;
using System.Collections;
using ILRuntime.Redstone;

namespace Hotfix
{
    public class RoadSignBlock : BlockMediator
    {
        public const string NAME = "RoadSignBlock";
        /// <summary>
        /// Target color of the small-sign tween. OnRegistered sets it, together with fadeColor, the
        /// start color.
        /// </summary>
        public UnityEngine.Color normalColor;
        public UnityEngine.Color fadeColor;
        private Material _signMat;
        private Material _signBigMat;
        private Tween _shineTween;
        private Tween _shineBigTween;
        private bool _isSignInit;
        /// <summary>
        /// Id of the StartShine coroutine on the current scene. Once set, it blocks further
        /// START_SHINE notices from adding another.
        /// </summary>
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _signStart;
        public RoadSignBlock() : base(NAME)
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
            var list = new List<string>();
            list.Add(RoadSignCmds.START_SHINE);
            list.Add(RoadSignCmds.STOP_SHINE);
            list.Add(MapCmds.ROAD_SIGN_INSTANTIATED);
            return list;
        }

        public override void HandleNotices(string name, object[] args)
        {
            switch (name)
            {
                case RoadSignCmds.START_SHINE:
                    if (_signStart == null)
                        _signStart = SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, StartShine());
                    break;
                case RoadSignCmds.STOP_SHINE:
                    StopShine();
                 
                    break;
                case MapCmds.ROAD_SIGN_INSTANTIATED:
                    UpdateSigns(args[0] as Transform);
                    break;
            }
        }

        protected override void OnRegistered()
        {
            normalColor = new UnityEngine.Color(1, 0.9844359f, 0.8915094f,1);
            fadeColor = new UnityEngine.Color(0.2196079f, 0.2196079f, 0.2862745f,1);
        }

        protected override void OnRemoved()
        {
            // Kills the looping small-sign tween and removes the shine coroutine if one was
            // started.
            if (_shineTween != null)
            {
                _shineTween.Kill();
                _shineTween = null;
            }

            if (_signStart != null)
                SGlobal.CurrentScene.Coroutine.Remove(_signStart);
            
        }

        /// <summary>
        /// Sets _isSignInit first so a waiting StartShine can continue. A child whose name contains
        /// "Big" supplies the big material, and any other child supplies the small one. Each is
        /// taken only once, and each is set to the start value of its tween.
        /// </summary>
        public void UpdateSigns(Transform p)
        {
            _isSignInit = true;
            for (int i = 0; i < p.childCount; i++)
            {
                var s = this.AddWidget<RoadSignWidget>(p.GetChild(i));
                if (null == _signBigMat || null == _signMat)
                {
                    if ((p.GetChild(i).name.Contains("Big")))
                    {
                        if (null == _signBigMat)
                        {
                            _signBigMat = s.GetMat(true);
                            _signBigMat.SetFloat("_Transitions",0);
                        }
                    }
                    else
                    {
                        if (null == _signMat)
                        {
                            _signMat = s.GetMat(false);
                            _signMat.color = fadeColor;
                        }
                    }
                }
                
            }
            
        }

        public void InitShine()
        {
            // Linear 0.58 s tween with infinite yoyo loops, so one full cycle is fade to normal
            // and back in 1.16 s. It needs _signMat from UpdateSigns, is kept alive, and is
            // created paused so it can be played and stopped repeatedly.
            _shineTween = _signMat.DOColor(normalColor, 0.58f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo)
                .SetAutoKill(false);
            _shineTween.Pause();
            if (_signBigMat != null)
            {
                // The big-sign tween runs its _Transitions value from 0 to 1 on the same timing,
                // and exists only if a "Big" sign was found.
                _shineBigTween = _signBigMat.DOFloat(1, "_Transitions", 0.58f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                _shineBigTween.Pause();
            }
        }

        public IEnumerator StartShine()
        {
            // Yields one frame at a time until UpdateSigns has run.
            while (!_isSignInit)
            {
                yield return null;
            }

            if (_shineTween == null)
                InitShine();
            _shineTween.Play();
            if(_shineBigTween != null)
                _shineBigTween.Play();
        }

        public void StopShine()
        {
            // Before signs exist or shining has started there is no tween to pause.
            if (!_isSignInit || _shineTween == null) return;
            _shineTween.Pause();
            // Goto(0) rewinds to the tween start, fadeColor for small signs and _Transitions 0 for
            // big ones, so stopped signs show their resting look.
            _shineTween.Goto(0);
            if (_shineBigTween != null)
            {
                _shineBigTween.Pause();
                _shineBigTween.Goto(0);
            }
        }
    }
}
