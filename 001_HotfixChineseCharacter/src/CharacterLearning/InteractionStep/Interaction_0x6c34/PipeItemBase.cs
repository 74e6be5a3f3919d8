/*
 * One pipe piece on the grid. InitFinder finds its mesh renderer, the water renderer on its first
 * child, the outflow points and a bubble effect. InitData and Init set its type and put each water
 * material's _flow value at the start of its fill range. SetPipe gives it a copied normal or
 * shining material, Shine and StopShine loop or stop a fade on that material, and PlayPlace drops
 * it into place. PlayFilling tweens _flow to the end value, then runs the callbacks added through
 * InitPipe and shows the bubbles. SetPipe must run before Shine, and Init before PlayFilling,
 * since each uses the material the earlier call creates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c34
{
    public class PipeItemBase : BaseWidgetWithSObject
    {
        public Transform Pipe { get; private set; }
        public Renderer PipeRenderer { get; private set; }
        public Renderer WaterRender { get; private set; }
        public GameObject BubbleEffect { get; private set; }

        public Transform[] OutWaterPoints { get; private set; }

        public PipeType type;
        public int dir;
        public bool autoSet;

        public Color redColor = Color.red;
        public Color greenColor = Color.green;
        public Material shineMat;
        public Material normalMat;

        public Vector2 fillRange = new Vector2(-0.5f, 0.5f);
        public Vector2 fillRange2 = new Vector2(-0.5f, 0.5f);

        public float fillDuration = 0.5f;
        public float fillDuration2 = 0.5f;
        public Renderer[] waterRenders;

        public bool isPlaced;
        public bool isFilling;
        public bool isFilled;

        Material _waterMat;
        Material[] _waterMats;

        Material _pipeMat;

        Sequence _shineTween;
        bool _isShinning;

        Action _filledCallback;

        protected PipeItemBase(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Pipe = transform;
            PipeRenderer = gameObject.GetComponent<MeshRenderer>();
            // Requires a MeshRenderer on the first child. Init reads the water material from it
            // for the single-material pipe types.
            WaterRender = transform.GetChild(0).GetComponent<MeshRenderer>();

            List<Transform> outPoints = new List<Transform>();
            int childCount = transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                var child = transform.GetChild(i);
                // Outflow points are kept in child order, and GetOutWaterPoints relies on it:
                // index 0 is the default point and index 1 the other branch.
                if (child.name.Contains("流出点"))
                {
                    outPoints.Add(child);
                }
            }
            BubbleEffect = BaseView.FindObject("Effect", transform);
            OutWaterPoints = outPoints.ToArray();
        }

        /// <summary>
        /// Sets autoSet so that Init configures the water materials. Only fillRange2 and
        /// fillDuration come from the arguments, while fillRange and fillDuration2 keep their
        /// values, and waterRenders is reset to an empty array.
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
            // Bubbles stay hidden until filling completes.
            if(BubbleEffect != null) BubbleEffect.SetActive(false);
            if (autoSet)
            {
                switch (type)
                {
                    // Straight, right-angled and stop pipes share a single water material on the
                    // first child.
                    case PipeType.Straight:
                    case PipeType.RightAngled:
                    case PipeType.Stop:
                        _waterMat = WaterRender.material;
                        // With the default range (-0.5, 0.5), the water starts at -0.5 and
                        // PlayFilling later drives it to 0.5.
                        _waterMat.SetFloat("_flow", fillRange.x);
                        break;
                    case PipeType.ThreeWay:
                        // Each renderer's material is fetched and kept; the first starts at
                        // fillRange.x, the others at fillRange2.x.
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
                    default:
                        break;
                }
                // Pipes already placed leave Init here, before the colour assignments below.
                if (isPlaced) return;
                redColor = new Color(redColor.r, redColor.g, redColor.b, 0f);
                greenColor = new Color(greenColor.r, greenColor.g, greenColor.b, 0f);
            }
            // Past that early return, the colours end with these fixed values and zero alpha.
            redColor = new Color(1f, 0.1686275f, 0.1254902f, 0f);
            greenColor = new Color(0.2235294f, 1f, 0.3137255f, 0f);
        }

        public void InitPipe(Action callback)
        {
            // Callbacks are combined, so calling this twice makes both run when filling ends.
            _filledCallback += callback;
        }

        public void SetPipe(bool normal)
        {
            if (normal)
            {
                // A new copy is made on each call, so fading this pipe does not change the source
                // material.
                _pipeMat = new Material(normalMat);
            }
            else
            {
                // A placed pipe never switches back to the shining material.
                if (isPlaced) return;
                _pipeMat = new Material(shineMat);
            }
            PipeRenderer.material = _pipeMat;
        }

        public void PlayFilling()
        {
            isFilling = true;
            switch (type)
            {
                case PipeType.Straight:
                case PipeType.RightAngled:
                case PipeType.Stop:
                    // Tweens from the current _flow to fillRange.y over fillDuration. Completion
                    // only counts if the object still exists and is active.
                    DOTween.To(()=>_waterMat.GetFloat("_flow"), x=> _waterMat.SetFloat("_flow",x), fillRange.y, fillDuration).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(() =>
                    {
                        if (gameObject && gameObject.activeSelf)
                        {
                            isFilling = false;
                            isFilled = true;
                            _filledCallback?.Invoke();
                            BubbleEffect.SetActive(true);
                            App.Main.EffectManager.ShowHolders(BubbleEffect.name, BubbleEffect);
                        }
                    });
                    break;
                case PipeType.ThreeWay:
                    // The first water part fills over fillDuration, and each other part starts at
                    // 70 % of that and takes fillDuration2. With both at 0.5, those parts start at
                    // 0.35 s and everything ends at 0.85 s.
                    DOTween.To(()=> _waterMats[0].GetFloat("_flow"), x=> _waterMats[0].SetFloat("_flow",x), fillRange.y, fillDuration).SetEase(Ease.Linear).SetLink(gameObject);
                    for (int i = 1; i < _waterMats.Length; i++)
                    {
                        var mat = _waterMats[i];
                        DOTween.To(()=> mat.GetFloat("_flow"), x=> mat.SetFloat("_flow",x), fillRange2.y, fillDuration2).SetLink(gameObject).SetEase(Ease.Linear).SetDelay(fillDuration * 0.7f);
                    }
                    
                    // Completion is timed separately over the same 0.7 × fillDuration +
                    // fillDuration2 interval instead of coming from a tween callback.
                    ChineseCharacterUtility.Invoke(RefSObject, (float)(fillDuration * 0.7f) + fillDuration2,
                        () =>
                        {
                            isFilling = false;
                            isFilled = true;
                            _filledCallback?.Invoke();
                            BubbleEffect.SetActive(true);
                            App.Main.EffectManager.ShowHolders(BubbleEffect.name, BubbleEffect);
                        });
                    break;
                default:
                    break;
            }
        }

        public void Shine(bool green)
        {
            if (_shineTween == null)
            {
                // One cycle fades alpha to 0 in 0.5 s, waits 0.15 s, fades back to 1 in 0.5 s and
                // waits 0.15 s, for 1.3 s, repeated without end. It is built paused and not
                // auto-killed so it can be restarted.
                _shineTween = DOTween.Sequence().Append(_pipeMat.DOFade(0, 0.5f).SetEase(Ease.Linear)).AppendInterval(0.15f).Append(_pipeMat.DOFade(1, 0.5f).SetEase(Ease.Linear)).AppendInterval(0.15f).SetLoops(-1)
                    .SetLink(gameObject).Pause().SetAutoKill(false);
            }

            // Repeated calls while the pipe is already shining leave the running loop alone
            // instead of restarting it.
            if (!_isShinning)
            {
                _shineTween.Goto(0, true);
                _isShinning = true;
            }
        }

        public void StopShine()
        {
            if(_shineTween != null)
            {
                _shineTween.Pause();
                // Rewinds to the start so that the next Shine begins a fresh cycle.
                _shineTween.Goto(0);
            }
            _isShinning = false;
        }

        public void PlayPlace(Action callback)
        {
            if (_shineTween != null)
            {
                // The loop is killed rather than paused, because placing the pipe ends its
                // shining.
                _shineTween.Kill();
            }

            _isShinning = false;
            
            isPlaced = true;
            SetPipe(true);
            // From() makes the pipe start 0.7 units higher and move down to its current position
            // over 0.3 s.
            Pipe.DOBlendableMoveBy(Vector3.up * 0.7f, 0.3f).From().SetEase(Ease.OutFlash).SetLink(Pipe.gameObject).OnComplete(() =>
            {
                // The callback and placement sound only run if the widget is not disposed and its
                // object is still active.
                if (IsDisposed) return;
                if (gameObject && gameObject.activeSelf)
                {
                    callback?.Invoke();
                    Audio.Sound.Play("z_0x6c34.seg/audio/sound/sfxcgxzshui04502.ogg");
                }
            });
            
        }

        public Transform GetOutWaterPoints(bool isOtherPoint)
        {
            if (type == PipeType.ThreeWay)
            {
                // Three-way pipes need at least two outflow points; other types use the first.
                return OutWaterPoints[isOtherPoint ? 1 : 0];
            }
            return OutWaterPoints[0];
        }

        public void StopPipeEffect()
        {
            // Hides the bubble holders and the effect object that are shown when filling ends.
            App.Main.EffectManager.HideHolders(BubbleEffect.name, BubbleEffect);
            BubbleEffect.gameObject.SetActive(false);
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
