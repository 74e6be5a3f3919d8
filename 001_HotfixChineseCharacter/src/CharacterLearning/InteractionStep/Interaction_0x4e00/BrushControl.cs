/*
 * Drives the sauce brush. While the brush is held, it casts a ray each frame through the screen
 * position of its tip and paints onto whichever grill item the ray hits, with one paint layer per
 * item. InitPaint creates the painters and registers the per-frame Update, OnDrag refreshes the
 * tip's screen point, and OnDown and OnUp switch painting on and off together with the particle
 * effect and the sound. paintTime adds up the seconds spent actually painting, and isNeedCount
 * becomes true only after a hit since the last press. PlayBrush and StopPlayBrush rock the brush
 * independently of painting.
 */
using Babybus.Evo.Gestures;
using Babybus.Evo.Paint;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e00
{
    public class BrushControl : DragToolBaseWidget
    {
        public float paintTime;
        public float brushSize = 0.6f;
        public ParticleSystem BrushEffect { get; private set; }
        public bool isNeedCount = false;

        private List<PaintManager> _painters = new List<PaintManager>();
        private Action _onDownCallback;
        private Action _onUpCallback;
        private Ray _cursorRay;
        private RaycastHit[] _hits;
        private Camera _cam;
        private bool _isFind;
        private string _hitName;
        private Vector2 _screenP;
        private bool _isDowning;
        private Tween _brushTween;

        protected BrushControl(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();

            dragTrans = transform;
            rayPoint = FindObject("刷子摇晃点/汉字新字教学@刷子_NOani_0/shuazi_05/shuazi_04/shuazi_02/shuazi_01/shuazi_03/shuazi_00", transform).transform;
            hintTrans = FindObject("刷子摇晃点", transform).transform;
        }

        protected override void Initialize()
        {
            // This is set before base.Initialize so that the value is already in place when the
            // base initialization runs.
            isAutoHint = true;

            base.Initialize();
        }

        public void FindOutside(Transform outParent) 
        {
        }

        /// <summary>
        /// Any earlier painters are replaced. Painter i is named BBQ{i}, and Update matches that
        /// text against the names of hit objects. For example, count 3 yields BBQ0, BBQ1 and BBQ2,
        /// each starting white with a black brush of size brushSize.
        /// </summary>
        public void InitPaint(Camera paintCamera, Texture tex, int count)
        {
            _painters.Clear();
            for (int i = 0; i < count; i++)
            {
                _painters.Add(new PaintManager());
                _painters[i].Init($"BBQ{i}", tex, Color.white, 128, paintCamera);
                _painters[i].SetBrushColor(Color.black);
                _painters[i].SetBrushScale(brushSize);
            }

            _cam = paintCamera;

            paintTime = 0;
            // Update then runs every frame for the lifetime of RefSObject, but it paints only
            // while _isDowning is true.
            ChineseCharacterUtility.AddUpdate(RefSObject, Update);
        }

        public void SetDownUpCallback(Action onDwon, Action onUp)
        {
            _onDownCallback = onDwon;
            _onUpCallback = onUp;
        }
        
        public RenderTexture GetTexture(int index)
        {
            return _painters[index].GetRenderTexture();
        }

        protected override void OnDown(DragEvent3D drag)
        {
            base.OnDown(drag);
            _onDownCallback?.Invoke();

            PlayDown();
            _isDowning = true;

        }

        public void PlayDown()
        {
            CheckBrushEffect();
            BrushEffect.Play();
            Audio.Sound.Play("z_0x4e00.seg/audio/sound/sfxcgxzyi00402.ogg", true);
            isNeedCount = false;
            _isDowning = true;
        }

        /// <summary>
        /// Each loop turns the brush +30, -90 and +60 degrees, a net of zero, so it rocks without
        /// drifting; StopPlayBrush ends the swing once the current loop finishes.
        /// </summary>
        public void PlayBrush()
        {
            // Calling PlayBrush while a stop is pending clears the kill callback set by
            // StopPlayBrush, so the swing continues instead of ending.
            if (_brushTween.IsActive())
            {
                _brushTween.OnStepComplete(null);
                return;
            }
            _brushTween = DOTween.Sequence()
                .Append(transform.DOBlendableLocalRotateBy(Vector3.right * 30, 0.1f))
                .Append(transform.DOBlendableLocalRotateBy(Vector3.right * -90, 0.2f))
                .Append(transform.DOBlendableLocalRotateBy(Vector3.right * 60, 0.1f))
                .SetLoops(-1)
                .SetEase(Ease.InOutSine)
                .SetLink(gameObject);
        }

        public void StopPlayBrush()
        {
            if (_brushTween.IsActive())
            {
                Tween tween = _brushTween;
                // The tween is copied into a local so the callback kills this exact sequence even
                // if _brushTween is reassigned later. With endless loops, OnStepComplete fires at
                // the end of each loop, where the net rotation is back to zero.
                tween.OnStepComplete(() => tween.Kill());
            }
        }

        protected override void OnDrag(DragEvent3D drag)
        {
            // The tip's screen point is taken with the drag event camera but turned back into a
            // ray with the paint camera in Update. It changes only while dragging, so Update
            // reuses the last value.
            _screenP = _eventCam.WorldToScreenPoint(rayPoint.position);
        }

        void Update(float t)
        {
            if (_isDowning)
            {
                _isFind = false;
                _cursorRay = _cam.ScreenPointToRay(_screenP);
                // Each frame only the first hit whose name matches a painter gets painted, and
                // paintTime grows by that frame's deltaTime; for example, 60 painting frames at
                // 1/60 s add 1 s.
                _hits = Physics.RaycastAll(_cursorRay, 50);
                for (int i = 0; i < _hits.Length; i++)
                {
                    _hitName = _hits[i].transform.name;
                    for (int j = 0; j < _painters.Count; j++)
                    {
                        if (_hitName.Contains($"BBQ{j}"))
                        {
                            _painters[j].Painting(_screenP, _hits[i]);
                            _isFind = true;
                            isNeedCount = true;
                            paintTime += Time.deltaTime;
                            break;
                        }
                    }
                    if (_isFind)
                    {
                        break;
                    }
                }
            }
        }

        protected override void OnUp(DragEvent3D drag)
        {
            base.OnUp(drag);
            _onUpCallback?.Invoke();

            PlayUp();
            _isDowning = false;

        }

        public void PlayUp()
        {
            BrushEffect.Stop();
            // GetInfo may return no entry for the sound, in which case the null-conditional skips
            // the stop.
            Audio.Sound.GetInfo("z_0x4e00.seg/audio/sound/sfxcgxzyi00402.ogg")?.Stop(false, true);
            isNeedCount = false;
            _isDowning = false;
        }

        public override void In(bool isSnap = false)
        {
            base.In(isSnap);
            if(null != _dragCtrl)
            {
                _dragCtrl.SetPositionLimit(200, 80, 50, 100, Babybus.Evo.ScreenAdapter.ScreenAdapterType.Left);
            }
            CheckBrushEffect();
        }

        void CheckBrushEffect()
        {
            // BrushEffect is replaced only when this holder has a child; otherwise the previous
            // reference is kept.
            Transform temp = FindObject("刷子摇晃点/烧烤酱特效", transform).transform;
            if (temp.childCount > 0)
            {
                BrushEffect = temp.GetChild(0).GetComponent<ParticleSystem>();
            }
        }
    }
}
