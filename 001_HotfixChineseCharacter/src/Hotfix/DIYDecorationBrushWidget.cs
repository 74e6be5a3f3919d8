/*
 * Turns a paint-roller decoration item into a draggable tool whose roller spins as it moves and
 * whose colour, base texture and splash effect depend on its brush type. BeginDrag sets the type
 * data, awaits both textures and then lets the base class show and select the item. Drag moves it
 * each frame and spins the roller. EndDrag resets the roller, hides the effect, stops the sound
 * and sends the item back. The hit sound is a self-rescheduling timeout loop that runs while
 * _isHit stays set. The first material slot is a per-instance copy that the colour, grey and
 * render-queue calls all write to.
 */
using System;
using XPI;
using static XPI.Aud;
using static XPI.Res;
using System.Threading.Tasks;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;

using ILRuntime.Redstone.UGUIProxies;
using System.Collections.Generic;
using Sirenix.Utilities;
using Action = System.Action;
using Behaviour = UnityEngine.Behaviour;
using Time = UnityEngine.Time;

namespace Hotfix.VehicleWorld
{
	public class DIYDecorationBrushWidget : DIYDecorationItemBaseWidget
	{
		#region RefrerenceProperty
        public Transform rollTrans;
		#endregion

		#region Fields
        /// <summary>
        /// Material array of the first renderer; slot 0 is this widget's own copy made in
        /// InitRenderer, and slot 1 is replaced by the shared material passed to SetRenderQueue.
        /// </summary>
        private Material[] _brushMats;
        private Color _brushColor;
        public Texture baseTex;
        public Texture brushTex;

        private string _baseTexPath;

        private float _lastPosY;
        private float _currentPosY;

        private string _brushEffectPath;

        /// <summary>
        /// Child of the roller that hosts the splash effect; it is null until SetBrushEffect first
        /// runs, so EndDrag and SetUnselect create it before hiding it.
        /// </summary>
        private GameObject _brushEffect;

        /// <summary>
        /// True while the brush is hitting; CheckWhenHitSoundStop keeps replaying the hit sound
        /// only while this stays set.
        /// </summary>
        private bool _isHit;


        private IAudioPlaybackInfo _hitAudInfo;
        private PlayOptions _dragBrushSoundOption;

        private SArea _area;
        private ITimeHandler _update;
        private bool _isMoved;
        private bool _isReStartMove;

        private float _stopDuration;

        /// <summary>
        /// Guards StartHitEffect so only one hit-sound loop is scheduled at a time; it is cleared
        /// when a clip ends with _isHit false.
        /// </summary>
        private bool _isHitSoundPlaying;
        private ITimeHandler _waitHitSoundStop;
        
        /// <summary>
        /// Effect instance loaded by the latest SetBrushEffect call, destroyed in EndDrag.
        /// </summary>
        private GameObject _curEffect;
		#endregion

		public new const string AB = "vehicleworld/prefab/diyworkshop/decoration/diydecorationbrush.prefab";

		#region API Methods
		protected override void Initialize()
		{
			base.Initialize();
            _brushEffectPath = null;
            _dragBrushSoundOption = new PlayOptions()
            {
                MaxNumAllowed = 1,
            };
            // The area's timer runs the hit-sound timeouts, so this lookup must happen before
            // StartHitEffect or OnDispose use _area.Time.
            _area = SGlobal.CurrentScene.GetArea("DIYWorkShopArea");
		}


        public override void InitItem(int index)
        {
            base.InitItem(index);
            // Only the colour is picked here; a type outside the seven cases leaves _brushColor at
            // its previous value. Channels written as n/255f convert 0–255 values, e.g. 253/255f ≈
            // 0.992.
            switch ((LoadAssetsDataProxy.BrushType)type)
            {
                case LoadAssetsDataProxy.BrushType.刷子01:
                    _brushColor = new Color(0.82f, 0.175f, 0.175f, 1);
                    break;
                case LoadAssetsDataProxy.BrushType.刷子02:
                    _brushColor = new Color(253 / 255f, 186 / 255f, 28 / 255f, 1);
                    break;
                case LoadAssetsDataProxy.BrushType.刷子03:
                    _brushColor = new Color(126 / 255f, 208 / 255f, 60 / 255f, 1);
                    break;
                case LoadAssetsDataProxy.BrushType.刷子04:
                    _brushColor = new Color(0.7517311f, 0.2231666f, 0.8018868f, 1);
                    break;
                case LoadAssetsDataProxy.BrushType.刷子05:
                    _brushColor = new Color(224 / 255f, 77 / 255f, 144 / 255f, 1);
                    break;
                case LoadAssetsDataProxy.BrushType.刷子06:
                    _brushColor = new Color(72 / 255f, 113 / 255f, 242 / 255f, 1);
                    break;
                case LoadAssetsDataProxy.BrushType.刷子07:
                    _brushColor = new Color(230 / 255f, 87 / 255f, 43 / 255f, 1);
                    break;
            }
            // Writes straight to the first child renderer's material instead of going through
            // _brushMats, so this does not depend on InitRenderer having run.
            transform.GetComponentsInChildren<Renderer>()[0].material.SetColor("_DestColor", _brushColor);
        }

        protected override void InitRenderer()
        {
            base.InitRenderer();
            // Renderer.materials returns a copy of the array, so slot 0 is swapped for a new
            // Material cloned from it and the array is assigned back; later _DestColor and
            // renderQueue writes then reach this widget's own material.
            _brushMats = _renderers[0].materials;
            _brushMats[0] = new Material(_brushMats[0]);
            _renderers[0].materials = _brushMats;
        }
        
        /// <summary>
        /// Replaces the base behaviour: only slot 0 of the first renderer gets the queue, and
        /// commonMats[0] goes into slot 1 of the first renderer and onto the second renderer. This
        /// needs two renderers, two material slots on the first and a non-empty commonMats, or the
        /// indexing throws.
        /// </summary>
        public override void SetRenderQueue(int queue, Material[] commonMats)
        {
            _brushMats[0].renderQueue = queue;
            _brushMats[1] = commonMats[0];

            _renderers[0].materials = _brushMats;
            _renderers[1].material = _brushMats[1];
        }


        public override void SetType()
        {
            base.SetType();
            // Unlike InitItem, this also sets the texture path read by LoadTex and the effect path
            // read by SetBrushEffect, so it must run before either; an unknown type keeps the
            // earlier paths.
            switch ((LoadAssetsDataProxy.BrushType)type)
            {
                case LoadAssetsDataProxy.BrushType.刷子01:
                    _brushColor = new Color(0.82f, 0.175f, 0.175f, 1);
                    _baseTexPath = "vehicleworld/textures/diy/brushtex/brush01.png";
                    _brushEffectPath = "vehicleworld/effect/红色刷漆溅起特效.prefab";
                    break;
                case LoadAssetsDataProxy.BrushType.刷子02:
                    _brushColor = new Color(253 / 255f, 186 / 255f, 28 / 255f, 1);
                    _baseTexPath = "vehicleworld/textures/diy/brushtex/brush02.png";
                    _brushEffectPath = "vehicleworld/effect/黄色刷漆溅起特效.prefab";
                    break;
                case LoadAssetsDataProxy.BrushType.刷子03:
                    _brushColor = new Color(126 / 255f, 208 / 255f, 60 / 255f, 1);
                    _baseTexPath = "vehicleworld/textures/diy/brushtex/brush03.png";
                    _brushEffectPath = "vehicleworld/effect/绿色刷漆溅起特效/绿色刷漆溅起特效.prefab";
                    break;
                case LoadAssetsDataProxy.BrushType.刷子04:
                    _brushColor = new Color(0.7517311f, 0.2231666f, 0.8018868f, 1);
                    _baseTexPath = "vehicleworld/textures/diy/brushtex/brush04.png";
                    _brushEffectPath = "vehicleworld/effect/紫色刷漆溅起特效/紫色刷漆溅起特效.prefab";
                    break;
                case LoadAssetsDataProxy.BrushType.刷子05:
                    _brushColor = new Color(224 / 255f, 77 / 255f, 144 / 255f, 1);
                    _baseTexPath = "vehicleworld/textures/diy/brushtex/brush05.png";
                    _brushEffectPath = "vehicleworld/effect/粉色刷漆溅起特效/粉色刷漆溅起特效.prefab";
                    break;
                case LoadAssetsDataProxy.BrushType.刷子06:
                    _brushColor = new Color(72 / 255f, 113 / 255f, 242 / 255f, 1);
                    _baseTexPath = "vehicleworld/textures/diy/brushtex/brush06.png";
                    _brushEffectPath = "vehicleworld/effect/蓝色刷漆溅起特效.prefab";
                    break;
                case LoadAssetsDataProxy.BrushType.刷子07:
                    _brushColor = new Color(230 / 255f, 87 / 255f, 43 / 255f, 1);
                    _baseTexPath = "vehicleworld/textures/diy/brushtex/brush07.png";
                    _brushEffectPath = "vehicleworld/effect/橙色刷漆溅起特效/橙色刷漆溅起特效.prefab";
                    break;
            }

            // Needs _brushMats, so InitRenderer must already have run through the base InitItem().
            _brushMats[0].SetColor("_DestColor", _brushColor);
        }
		#endregion

		protected DIYDecorationBrushWidget(Transform transform) : base(transform) { }

		protected override void InitFinder()
		{
			base.InitFinder();
		
			#region Finder
			// The first child is the roller that DragBrush spins; its own first child hosts the
			// splash effect.
			rollTrans = transform.GetChild(0);
			#endregion
		}

        public override void InitItem()
        {
            base.InitItem();
        }
        
        /// <summary>
        /// async void, so callers cannot await it. SetType must come first because LoadTex reads
        /// _baseTexPath. If the drag ends while a texture is loading, BeginDragCallBack finds
        /// _isDragging false and does not show the item.
        /// </summary>
        public override async void BeginDrag(int index, Vector2 screenPos)
        {
            base.BeginDrag(index, screenPos);
            SetType();
            await LoadTex();
            await LoadBrushTex();
            BeginDragCallBack();
        }

        public override void Drag()
        {
            base.Drag();
            DragBrush();
        }

        public override void EndDrag()
        {
            base.EndDrag();
            // Kills the roll tweens left by DragBrush before snapping the roller back to its rest
            // rotation of (-90, 180, 0); without the kill, a running tween would turn it away
            // again.
            rollTrans.DOKill();
            rollTrans.localEulerAngles = new Vector3(-90, 180, 0);
            if (null == _brushEffect)
            {
                SetBrushEffect();
            }
            _brushEffect.SetActive(false);
            // Clearing _isHit lets the pending timeout end the sound loop instead of replaying it;
            // the current clip is then stopped through _hitAudInfo.
            StopHitEffect(false);
            if (null != _update)
            {
                _area.Time.Remove(_update);
                _update = null;
            }

            if (null != _hitAudInfo)
            {
                _hitAudInfo.Stop(false,true);
            }
            // Destroys the effect from the latest SetBrushEffect call; Back then tweens the item
            // home and hides it.
            UnityEngine.Object.Destroy(_curEffect);
            Back();
        }

        private async Task LoadBrushTex()
        {
            // The widget may be disposed while the load is pending, so the IsDisposed check after
            // the await drops the result in that case.
            var ires = await _resProxy.diyResManager.LoadAsync<Texture>("vehicleworld/textures/diy/brushtex/brushtex.png", releasePolicy: ReleasePolicy.Tick);
            if (IsDisposed) { return; }
            brushTex = ires?.Result;
        }
        
        private async Task LoadTex()
        {
            var res = await _resProxy.diyResManager.LoadAsync<Texture>(_baseTexPath, releasePolicy: ReleasePolicy.Tick);
            if (IsDisposed) { return; }
            baseTex = res.Result;
        }

        public override void SetSelect(bool isOffset = true, bool isFadeTool = true)
        {
            base.SetSelect(isOffset, isFadeTool);
            if (isOffset)
            {
                // With isOffset, each select loads the splash effect under the roller again.
                // Toggling it off and then on makes Unity rerun its disable and enable callbacks,
                // so the effect restarts even if it was already active.
                SetBrushEffect();
                _brushEffect.SetActive(false);
                _brushEffect.SetActive(true); 
                _isMoved = true;
                _isReStartMove = true;
                
            }
            // A select always starts in the not-hitting state, so a running hit-sound loop ends at
            // its next timeout.
            _isHit = false;
        }

        public override void SetUnselect()
        {
            base.SetUnselect();
            if (null == _brushEffect)
            {
                SetBrushEffect();
            }
            _brushEffect.SetActive(false);
        }

        public void DragBrush()
        {
            // The spin is proportional to vertical movement since the last call: a rise of 0.01
            // world units gives 0.01 × -1100 = -11 degrees about local x, tweened over one frame's
            // deltaTime. Using a blendable tween lets the per-frame rotations add up instead of
            // overriding each other.
            _currentPosY = transform.position.y;
            rollTrans.DOBlendableLocalRotateBy(Vector3.right * (_currentPosY - _lastPosY) * -1100, Time.deltaTime);
            _lastPosY = _currentPosY;
            _isMoved = true;
        }

        public Vector2 GetScreenPos()
        {
            // Same projection as the base GetRayPointScreenPos: the ray point's world position in
            // the cached camera's screen space.
            return _cam.WorldToScreenPoint(rayPoint.position);
        }

        public override void SetGray(Material grayMat)
        {
            base.SetGray(grayMat);
            // Fixed grey in place of the type colour; SetNormal restores _brushColor.
            _brushMats[0].SetColor("_DestColor", new Color(0.65f, 0.65f, 0.65f, 1));
        }

        public override void SetNormal()
        {
            base.SetNormal();
            _brushMats[0].SetColor("_DestColor", _brushColor);
        }

        #region BrushEffect

        private void SetBrushEffect()
        {
            _brushEffect = rollTrans.GetChild(0).gameObject;
            _curEffect = App.Main.EffectManager.Load(_brushEffectPath, _brushEffect.transform).gameObject;
        }

        public void StartHitEffect()
        {
            if (!_isHit)
            {
                _isHit = true;
            }

            // Starts the loop only once: it plays the hit clip and schedules CheckWhenHitSoundStop
            // for when the clip's length has passed. Later calls while the clip plays only keep
            // _isHit set.
            if (!_isHitSoundPlaying)
            {
                _isHitSoundPlaying = true;
                _hitAudInfo = Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903025.ogg",
                    new PlayOptions()
                    {
                        FadeOptions = new FadeOptions(0, 0.5f, 1),
                    });
                _waitHitSoundStop = _area.Time.AddTimeout(_area, CheckWhenHitSoundStop, _hitAudInfo.Length);
            }
        }

        private void CheckWhenHitSoundStop()
        {
            // If the brush is still hitting when the clip ends, the clip is replayed and the next
            // check scheduled, so the sound repeats clip by clip. Otherwise the playing flag is
            // cleared, so the next StartHitEffect can begin a new loop.
            if (_isHit)
            {
                _isHitSoundPlaying = true;
                _hitAudInfo = Audio.Sound.Play("vehicleworld/audio/sound/diy/sfxs6903025.ogg",
                    new PlayOptions()
                    {
                        FadeOptions = new FadeOptions(0, 0.5f, 1),
                    });
                _waitHitSoundStop = _area.Time.AddTimeout(_area, CheckWhenHitSoundStop, _hitAudInfo.Length);
                return;
            }

            _isHitSoundPlaying = false;
        }

        public void StopHitEffect(bool isForcePauseSound)
        {
            // Only clears _isHit. The sound is not cut here; the current clip plays out and
            // CheckWhenHitSoundStop then ends the loop.
            if (_isHit)
            {
                _isHit = false;
            }
        }

        #endregion

        protected override void OnDispose()
        {
            base.OnDispose();
            
            if(null != _update)
            {
                _area.Time.Remove(_update);
                _update = null;
            }
            
            // Removing the pending timeout keeps CheckWhenHitSoundStop from firing on a disposed
            // widget and replaying the sound.
            if (null != _waitHitSoundStop)
            {
                _area.Time.Remove(_waitHitSoundStop);
                _waitHitSoundStop = null;
            }
        }
    }
}
