/*
 * Drives a draggable paint pen that paints onto scene meshes through PaintManager instances. Setup
 * goes in order: SetTarggetPaintCount creates the painters, then InitPaint initialises them with
 * brushTex and a camera, so brushTex must be set before InitPaint. During a drag, the pen tip is
 * projected to the screen and a ray from the paint camera hits the scene. Painter i paints the
 * first hit whose name contains the target name followed by i. Pen down and up call the owner's
 * callbacks and toggle a brush effect with a looping sound. MoveToMoon and PlayPaintPath tween the
 * pen along autoPaintPath and return their durations, so callers can wait on them.
 */
using Babybus.Evo.Paint;
using DG.Tweening;
using UnityEngine;
using System;
using Babybus.Evo.Gestures;
using System.Collections.Generic;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6708
{
    public class PaintPenControl : DragToolBaseWidget
    {
        public bool autoHide = true;
        public Texture brushTex;
        public float brushSize = 0.18f;
        public GameObject PaintEffectObj { get; private set; }
        public ParticleSystem PaintEffect { get; private set; }

        private System.Action _onDownCallback;
        private System.Action _onUpCallback;
        private bool _isWork;
        private bool _isEffectPlaying;
        private System.Action _paintSuccessCallback;
        private RaycastHit[] _hits;
        private Ray _ray;
        private Vector2 _screenPos;
        private Camera _checkHitCam;
        /// <summary>
        /// One painter per paint target, where the painter's index is the suffix that matches its
        /// target's name.
        /// </summary>
        private List<Babybus.Evo.Paint.PaintManager> _painters = new List<Babybus.Evo.Paint.PaintManager>();
        protected PaintPenControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            PaintEffectObj = BaseView.FindObject("画笔中心/神奇画笔_NOani_0/Point001/Point002/Point003/Bone001/Bone002/射线点/笔刷特效", transform);
            PaintEffect = BaseView.FindObject("画笔中心/神奇画笔_NOani_0/Point001/Point002/Point003/Bone001/Bone002/射线点/笔刷特效", transform).GetComponent<ParticleSystem>();
            dragTrans = transform;
            rayPoint = BaseView.FindObject("画笔中心/神奇画笔_NOani_0/Point001/Point002/Point003/Bone001/Bone002/射线点", transform).transform;
            hintTrans = BaseView.FindObject("画笔中心", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }

        protected override void Initialize()
        {
            // The pen starts hidden when autoHide is set, and ShowObj reveals it later.
            inOutDistance = 800;
            if (autoHide)
            {
                HideObj();
            }
            PaintEffectObj.SetActive(false);
            base.Initialize();
        }

        public void SetTarggetPaintCount(int count)
        {
            // Destroys existing painters first, so a second call replaces them rather than adding
            // to them.
            for (int i = 0; i < _painters.Count; i++)
            {
                if (_painters[i] != null)
                {
                    _painters[i].Destroy();
                }
            }
            _painters.Clear();
            for (int i = 0; i < count; i++)
            {
                _painters.Add(new Babybus.Evo.Paint.PaintManager());
            }
        }

        public void InitPaint(Camera paintCamera)
        {
            for (int i = 0; i < _painters.Count; i++)
            {
                // Each painter is keyed by the target name plus its index (name X and i = 0 give
                // X0), starts white and paints black at brushSize.
                _painters[i].Init(string.Format("{0}{1}", _hitTargetName, i), brushTex, Color.white, 128, paintCamera);
                _painters[i].SetBrushColor(Color.black);
                _painters[i].SetBrushScale(brushSize);
            }
            // RaycastNonAlloc fills at most these 10 slots, so further hits along the ray are
            // ignored.
            _hits = new RaycastHit[10];

            _checkHitCam = paintCamera;
        }

        public void SetPaintSuccessCallback(System.Action callback)
        {
            // A null callback only detaches the painters; the stored _paintSuccessCallback is left
            // as it was.
            if (callback == null)
            {
                for (int i = 0; i < _painters.Count; i++)
                {
                    _painters[i].SetPaintSuccessAction(null);
                }
            }
            else
            {
                _paintSuccessCallback = callback;
                for (int i = 0; i < _painters.Count; i++)
                {
                    _painters[i].SetPaintSuccessAction(OnPaintSuccess);
                }
            }

        }

        public void SetDownUpCallback(System.Action onDwon, System.Action onUp)
        {
            _onDownCallback = onDwon;
            _onUpCallback = onUp;
        }

        public RenderTexture GetTexture(int index)
        {
            // The index must be below the count given to SetTarggetPaintCount.
            return _painters[index].GetRenderTexture();
        }

        protected override void OnDown(DragEvent3D obj)
        {
            base.OnDown(obj);
            _onDownCallback?.Invoke();
            PlayEffect();
        }

        protected override void OnDrag(DragEvent3D obj)
        {
            // rayPoint marks the pen tip; projecting it with the drag camera and casting from the
            // paint camera paints the object under the tip.
            _screenPos = _eventCam.WorldToScreenPoint(rayPoint.position);
            _ray = _checkHitCam.ScreenPointToRay(_screenPos);
            for (int index = 0; index < _painters.Count; index++)
            {
                int hitCount = Physics.RaycastNonAlloc(_ray, _hits);
                if (hitCount > 0)
                {
                    for (int j = 0; j < hitCount; j++)
                    {
                        if (_hits[j].transform != null && _hits[j].transform.name.Contains(string.Format("{0}{1}", _hitTargetName, index)))
                        {
                            _painters[index].Painting(_screenPos, _hits[j]);
                            // Stops at the first matching hit, so each painter paints once per
                            // drag event.
                            break;
                        }
                    }
                }
            }
        }

        private void OnPaintSuccess()
        {
            _paintSuccessCallback.Invoke();
        }

        protected override void OnUp(DragEvent3D obj)
        {
            base.OnUp(obj);
            _onUpCallback?.Invoke();
            // A working pen becomes draggable again after release; otherwise its hint is stopped.
            if (_isWork)
            {
                SetInteractable(true);
            }
            else
            {
                StopHint();
            }
            StopEffect();
        }

        public void SetWorkState(bool isWork)
        {
            _isWork = isWork;
            // Automatic hints run only while the pen is working.
            isAutoHint = isWork;
            if (!_isWork)
            {
                StopEffect();
            }
        }

        private void PlayEffect()
        {
            // The guard keeps repeated presses from starting the looping sound twice.
            if (!_isEffectPlaying)
            {
                PaintEffectObj.SetActive(true);
                _isEffectPlaying = true;
                Audio.Sound.Play("z_0x6708.seg/audio/sound/sfxcgxzyue00802.ogg", true);
            }
        }

        private void StopEffect()
        {
            if (_isEffectPlaying)
            {
                PaintEffectObj.SetActive(false);
                _isEffectPlaying = false;
                // The null check skips stopping when no sound info is found.
                Audio.Sound.GetInfo("z_0x6708.seg/audio/sound/sfxcgxzyue00802.ogg")?.Stop(false, true);
            }
        }

        public void MoveToPoint(Transform point)
        {
            SetInteractable(false);
            // Kills running tweens so the new scale and move tweens do not fight earlier ones.
            dragTrans.DOKill();
            dragTrans.DOScale(point.localScale, 0.1f).SetLink(dragTrans.gameObject);
            dragTrans.DOMove(point.position, 0.3f).SetLink(dragTrans.gameObject);
        }

        public void ShowObj()
        {
            gameObject.SetActive(true);
        }

        public void HideObj()
        {
            gameObject.SetActive(false);
        }

        public float MoveToMoon()
        {
            // autoPaintPath is a sibling under the pen's parent; MoveToMoon moves the pen to its
            // root.
            var path = BaseView.FindObject("autoPaintPath", transform.parent).transform;
            transform.DOMove(path.position, 0.4f).SetLink(gameObject);
            return 0.4f;
        }

        public float PlayPaintPath()
        {
            var path = BaseView.FindObject("autoPaintPath", transform.parent).transform;
            // Children are visited in order, so their hierarchy order sets the direction of the
            // 1.2 s linear path.
            Vector3[] ps = new Vector3[path.childCount];
            for (int i = 0; i < ps.Length; i++)
            {
                ps[i] = path.GetChild(i).position;
            }
            transform.DOPath(ps, 1.2f).SetEase(Ease.Linear).SetLink(gameObject);
            return 1.2f;
        }
    }
}
