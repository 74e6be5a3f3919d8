/*
 * Represents one pipe segment in a water-routing puzzle. Its mesh renderer shows placement state
 * through a shine or normal material, and its water renderers fill by tweening a "_flow" shader
 * float. The owner calls InitData and then Init to set the type and starting flow, InitPipe to
 * register the filled callback, and SetPipe to assign a material; Shine and StopShine are used
 * while the segment is unplaced. PlayPlace marks the pipe placed. PlayFilling animates the water
 * and, when finished, sets isFilled, fires the callbacks and shows the bubble effect.
 */
using DG.Tweening;
using System;
using UnityEngine;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x8282
{
    public class PipeItemBase : BaseWidgetWithSObject
    {
        /// <summary>
        /// type and dir together are what WaterRunningControl matches against an option to find the
        /// pipe it fits.
        /// </summary>
        public PipeType type;
        public int dir;
        public bool autoSet;

        public Color redColor = Color.red;
        public Color greenColor = Color.green;
        /// <summary>
        /// fillRange drives the first water renderer, while fillRange2 and fillDuration2 drive the
        /// remaining renderers of a three-way pipe. In each range, x is the empty flow value and y
        /// is the full one.
        /// </summary>
        public Vector2 fillRange = new Vector2(-0.5f, 0.5f);
        public Vector2 fillRange2 = new Vector2(-0.5f, 0.5f);
        public float fillDuration = 0.5f;
        public float fillDuration2 = 0.5f;
        public Transform Pipe { get;private set; }
        public Renderer PipeRenderer { get; private set; }
        public Material shineMat;
        public Material normalMat;
        public Renderer WaterRender { get; private set; }
        public Renderer[] waterRenders;
        public GameObject BubbleEffect { get; private set; }
        public Transform[] OutWaterPoints { get; private set; }
        public bool isPlaced = false;
        public bool isFilling = false;
        public bool isFilled = false;
        private Material _waterMat;
        private Material[] _waterMats;
        private Material _pipeMat;
        private Tween _shineTween;
        private bool _isShinning;
        private Action _filledCallback;
        /// <summary>
        /// Only fillRange2 and fillDuration come from the arguments; fillRange and fillDuration2
        /// keep their current values. autoSet is switched on so that Init sets the starting flow.
        /// waterRenders is reset to an empty array.
        /// </summary>
        public void InitData(PipeType pType, Vector2 range2, float duration, bool placed, Material shineMat, Material normalMat)
        {
            type = pType;
            fillRange2 = range2;
            fillDuration = duration;
            isPlaced = placed;
            this.shineMat = shineMat;
            this.normalMat = normalMat;
            autoSet = true;
            waterRenders = new Renderer[0];
        }

        public void Init()
        {
            // Sets each water material's _flow to its empty value so the water starts hidden.
            // ThreeWay uses fillRange.x for renderer 0 and fillRange2.x for the others, while
            // straight and right-angled pipes use WaterRender's material. Reading .material gives
            // this renderer its own material instance, so tweens do not affect other pipes.
            if (autoSet)
            {
                switch (type)
                {
                    case PipeType.ThreeWay:
                        _waterMats = new Material[waterRenders.Length];
                        for (int i = 0; i < waterRenders.Length; i++)
                        {
                            _waterMats[i] = waterRenders[i].material;
                            if (i == 0)
                            {
                                _waterMats[0].SetFloat("_flow", fillRange.x);
                            }
                            else
                            {
                                _waterMats[i].SetFloat("_flow", fillRange2.x);
                            }
                        }
                        break;

                    case PipeType.RightAngled:
                    case PipeType.Straight:
                        _waterMat = WaterRender.material;
                        _waterMat.SetFloat("_flow", fillRange.x);
                        break;
                }

                // A placed pipe returns here and keeps its existing colours. An unplaced pipe, or
                // any pipe when autoSet is false, ends with the fixed red and green colours below,
                // both at zero alpha.
                if (isPlaced) return;
                redColor = new Color(redColor.r, redColor.g, redColor.b, 0f);
                greenColor = new Color(greenColor.r, greenColor.g, greenColor.b, 0f);
            }

            redColor = new Color(1f, 43f / 255f, 32f / 255f, 0f);
            greenColor = new Color(57f / 255f, 1f, 80f / 255f, 0f);
        }

        /// <summary>
        /// Uses +=, so repeated calls add further handlers, and each of them runs on every
        /// completed fill.
        /// </summary>
        public void InitPipe(Action callback)
        {
            _filledCallback += callback;
        }

        /// <summary>
        /// Each call creates a new Material from the template, so the fades in Shine act on this
        /// pipe's own copy. Asking for the shine material on a placed pipe does nothing, which
        /// keeps the material the pipe already has.
        /// </summary>
        public void SetPipe(bool normal)
        {
            if (normal)
            {
                _pipeMat = new Material(normalMat);
            }
            else
            {
                if (isPlaced) return;
                _pipeMat = new Material(shineMat);
            }

            PipeRenderer.material = _pipeMat;
        }

        /// <summary>
        /// isFilling stays true until the fill completes. For ThreeWay, the branch tweens start at
        /// 70% of fillDuration. With fillDuration 0.4 and fillDuration2 0.5, the branches begin at
        /// 0.28 s, and the completion runs from a timer at 0.28 + 0.5 = 0.78 s rather than from a
        /// tween callback.
        /// </summary>
        public void PlayFilling()
        {
            isFilling = true;
            switch (type)
            {
                case PipeType.ThreeWay:
                    DOTween.To(() => { return _waterMats[0].GetFloat("_flow"); }, x => { _waterMats[0].SetFloat("_flow", x); }, fillRange.y, fillDuration).SetEase(Ease.Linear).SetLink(gameObject);
                    for (int i = 1; i < _waterMats.Length; i++)
                    {
                        var mat = _waterMats[i];
                        DOTween.To(() =>
                        {
                            return mat.GetFloat("_flow");
                        }, x =>
                        {
                            mat.SetFloat("_flow", x);
                        }, fillRange2.y, fillDuration2).SetEase(Ease.Linear).SetLink(gameObject).SetDelay(fillDuration * 0.7f);
                    }

                    ChineseCharacterUtility.Invoke(RefSObject, fillDuration * 0.7f + fillDuration2, () =>
                {
                    isFilling = false;
                    isFilled = true;
                    _filledCallback?.Invoke();
                    App.Main.EffectManager.ShowHolders(BubbleEffect.name, BubbleEffect);
                });

                    break;

                case PipeType.RightAngled:
                case PipeType.Straight:
                    DOTween.To(() => { return _waterMat.GetFloat("_flow"); }, x => { _waterMat.SetFloat("_flow", x); }, fillRange.y, fillDuration).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
                {
                    // If the object has been destroyed or is inactive, completion is skipped: the
                    // pipe is never marked filled and no callback reaches the owner.
                    if (gameObject && gameObject.activeSelf)
                    {
                        isFilling = false;
                        isFilled = true;
                        _filledCallback?.Invoke();
                        App.Main.EffectManager.ShowHolders(BubbleEffect.name, BubbleEffect);
                    }
                });
                    break;
            }
        }

        /// <summary>
        /// Builds the looping fade sequence once, paused and not auto-killed so that it can be
        /// restarted. Each cycle fades to 0 over 0.5 s, holds 0.15 s, fades back to 1 over 0.5 s
        /// and holds 0.15 s, for 1.3 s in total. SetPipe must already have set _pipeMat.
        /// </summary>
        public void Shine(bool green)
        {
            if ( _shineTween == null)
            {
                _shineTween = DOTween.Sequence().SetLink(gameObject).Append(_pipeMat.DOFade(0, 0.5f)
                                                      .SetEase(Ease.Linear))
                                     .AppendInterval(0.15f).Append(_pipeMat.DOFade(1, 0.5f)
                                                                           .SetEase(Ease.Linear))
                                     .AppendInterval(0.15f).SetLoops(-1)
                                     .Pause().SetAutoKill(false);
            }
            // Goto(0, true) rewinds the sequence and plays it; the flag stops a loop that is
            // already running from being restarted.
            if (!_isShinning)
            {
                _shineTween.Goto(0, true);
                _isShinning = true;
            }
        }

        /// <summary>
        /// Pauses the sequence and rewinds it to its first frame, leaving it alive for the next
        /// Shine call.
        /// </summary>
        public void StopShine()
        {
            if (_shineTween != null)
            {
                _shineTween.Pause();
                _shineTween.Goto(0f);
            }

            _isShinning = false;
        }

        /// <summary>
        /// Sets isPlaced before SetPipe(true) runs, and the normal material is applied. The pipe
        /// then drops in: From() moves it from 0.7 units above to its current position over 0.3 s.
        /// </summary>
        public void PlayPlace(Action callback)
        {
            if (_shineTween!=null)
            {
                _shineTween.Kill();
            }
            _isShinning = false;
            isPlaced = true;
            SetPipe(true);
            Pipe.DOBlendableMoveBy(Vector3.up * 0.7f, 0.3f).From().SetEase(Ease.OutFlash).SetLink(Pipe.gameObject).OnComplete(() =>
             {
                 if (IsDisposed) return;//因为通过的毒素，可能已经关闭了界面
                 if (gameObject && gameObject.activeSelf)
                 {
                     callback?.Invoke();
                     Audio.Sound.Play("z_0x8282.seg/audio/sound/sfxcgxzshui04502.ogg");
                 }
             });
        }

        /// <summary>
        /// A ThreeWay pipe needs at least two outflow points and uses the second one when
        /// isOtherPoint is true. Every other type uses the first point.
        /// </summary>
        public Transform GetOutWaterPoints(bool isOtherPoint)
        {
            if (type == PipeType.ThreeWay)
            {
                return OutWaterPoints[isOtherPoint ? 1 : 0];
            }

            return OutWaterPoints[0];
        }

        public void StopPipeEffect()
        {
            App.Main.EffectManager.HideHolders(BubbleEffect.name, BubbleEffect);
        }

        #region Init

        protected PipeItemBase(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Pipe = transform;
            PipeRenderer = gameObject.GetComponent<MeshRenderer>();
            // The first child must carry the MeshRenderer used as the single water renderer for
            // straight and right-angled pipes.
            WaterRender = transform.GetChild(0).GetComponent<MeshRenderer>();
            var waterRenderList = new System.Collections.Generic.List<Transform>();
            for (int i = 0, len = transform.childCount; i < len; i++)
            {
                var f = transform.GetChild(i);
                // Outflow points are the children whose name contains "流出点", kept in child order,
                // which is the order GetOutWaterPoints indexes by.
                if (f.name.Contains("流出点"))
                {
                    waterRenderList.Add(f);
                }
            }
            BubbleEffect = BaseView.FindObject("Effect", transform);
            OutWaterPoints = waterRenderList.ToArray();
        }

        #endregion Init

        #region 逻辑层

        public void FindOutside(Transform outParent)
        {
        }

        #endregion 逻辑层
    }
}
