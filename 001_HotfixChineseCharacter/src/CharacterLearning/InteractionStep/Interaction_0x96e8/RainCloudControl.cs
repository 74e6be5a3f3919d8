using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Gestures;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Aud;
using static XPI.Res;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x96e8
{
    public class RainCloudControl : BaseWidgetWithSObject
    {
        private System.Action _downCallback;
        private System.Action _upCallback;
        private ILRSCoroutine.CoroutineID _playCor;
        private bool _isDown = false;
        private Vector3 _oriScale;
        private ILRSCoroutine.CoroutineID _coroutine;
        private DragEvent3D _drag;
        private IAudioPlaybackInfo _sound;
        private PumpkinControl _lastControl;
        private bool _isTv;
        private Vector3 _pos;

        private PlayerInputProxy _playerInputProxy;
        private PlayerInputWidget _playerInputWidget;

        public Transform CloudTrans { get; private set; }
        public Dictionary<string, PumpkinControl> pumpkinDic = new Dictionary<string, PumpkinControl>();
        public EffectHolder RainEffect { get; private set; }
        public Vector2 scales = new Vector2(1, 1.1f);
        public float hintInterval = 2.5f;

        protected RainCloudControl(Transform transform) : base(transform)
        {
        }
        #region widget finder
        protected override void InitFinder()
        {
            base.InitFinder();
            CloudTrans = transform;
            RainEffect = BaseView.FindObject("下雨特效", transform).GetComponent<EffectHolder>();
        }
        #endregion
        protected override void Initialize()
        {
            base.Initialize();
            _oriScale = CloudTrans.localScale;
            gameObject.HandleUpdateEvent(Update);
            // Read once at start-up; AddTVInput and SetDragable depend on it.
            _isTv = ChineseCharacterUtility.IsTV();
        }
        private void Update()
        {
            if (_isDown)
            {
                if (_isTv)
                {
                    _pos = transform.position;
                    // On TV, the cloud moves along X at up to 2 units per second. A step that
                    // would leave −2.5 to 2.5 is dropped rather than clamped, so the cloud stays
                    // where it was.
                    _pos.x += _playerInputProxy.GetMoveDirection2D() .x* Time.deltaTime*2;
                    if (_pos.x >= -2.5f && _pos.x <= 2.5f)
                        transform.position = _pos;
                }
                // Called every frame while pressed, not only on drag events, so a pumpkin under a
                // still cloud keeps getting water.
                OnDrag(_drag);
            }
        }
        public void InitRainCloud(Camera cam, Transform outParent, System.Action downCallback, System.Action upCallback)
        {
            _downCallback = downCallback;
            _upCallback = upCallback;
            if (_isTv)
            {
                AddTVInput();
            }
            // _drag is created here, so SetDragable must not be called before InitRainCloud. The
            // cloud starts out not draggable.
            _drag = AddWidget<DragEvent3DWidget>(CloudTrans).SetDrag(cam, OnDown, null, OnUp).SetPlane(new Plane(CloudTrans.forward, CloudTrans.position));
            _drag.SetLimitShaft(LimitShaft.YAxis);
            SetDragable(false);
        }

        

        public void Show()
        {
            gameObject.SetActive(true);
            StartHint();
        }
        public void Hide()
        {
            gameObject.SetActive(false);
            StopHint();
        }
        public void SetDragable(bool dragable)
        {
            if (_isTv)
            {
                TVButtonListenSwitch(dragable);
            }
            _drag.enabled = dragable;
        }
        private void OnDown(DragEvent3D obj)
        {
            _isDown = true;
            CloudTrans.localScale = Vector3.one * scales.y;
            StopHint();
            AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
            RainEffect.Play();
            // A looping rain sound starts only when no earlier one is still playing. OnUp disposes
            // it.
            if ( _sound == null || ( _sound != null && _sound.IsPlaying == false))
            {
                
                _sound = Audio.Sound.Play("z_0x96e8.seg/audio/sound/sfxcgxzyu04903.ogg", true);
            }
            // Stopping before starting keeps at most one character-audio loop per press.
            StopPlayAudio();
            StartPlayAudio();
            _downCallback?.Invoke();
        }
        private void OnDrag(DragEvent3D obj)
        {
            // Casts 50 units straight down from the cloud. Every hit whose transform name is a
            // pumpkinDic key counts as watered.
            RaycastHit[] hits = Physics.RaycastAll(new Ray(CloudTrans.position, -Vector3.up), 50);
            for (int i = 0; i < hits.Length; i++)
            {
                pumpkinDic.TryGetValue(hits[i].transform.name, out var hitPumpkin);
                if (hitPumpkin != null)
                {
                    // Each frame queues its own call 0.2 s ahead. A pumpkin starts getting water
                    // about 0.2 s after the cloud arrives and keeps getting it about 0.2 s after
                    // the cloud leaves.
                    DOVirtual.DelayedCall(0.2f, () => { hitPumpkin.SetCloudIn(true); }).SetLink(hitPumpkin.gameObject);
                }
            }
        }
        private void OnUp(DragEvent3D obj)
        {
            _isDown = false;
            StartHint();
            // Must come after StartHint, because StartHint's StopHint completes running tweens and
            // would otherwise overwrite this scale.
            CloudTrans.localScale = Vector3.one * scales.x;
            _upCallback?.Invoke();
            RainEffect.Stop();
            if (_sound != null)
            {
                _sound.Dispose();
            }
            StopPlayAudio();
        }
        public void StopPlayAudio()
        {
            if (_playCor != null)
                ChineseCharacterUtility.RemoveCor(_playCor);
        }
        public void StartPlayAudio()
        {
            // Does nothing while the cloud is not pressed.
            if (_isDown)
                _playCor = ChineseCharacterUtility.StartCor(RefSObject, PlayCharacterAudio());
        }
        private System.Collections.IEnumerator PlayCharacterAudio()
        {
            while (true)
            {
                yield return Coro.Wait(hintInterval);
                AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                Log.Warning("播放音频");
            }
        }
        public void StartHint()
        {
            // Stopping first keeps only one hint coroutine running.
            StopHint();
            _coroutine = ChineseCharacterUtility.StartCor(RefSObject, HintCor());
        }
        public void StopHint()
        {
            ChineseCharacterUtility.RemoveCor(_coroutine);
            // Passing true completes running tweens instead of leaving them halfway. With four
            // yoyo loops, the pulse ends back at its starting scale.
            CloudTrans.DOKill(true);
        }
        private System.Collections.IEnumerator HintCor()
        {
            while (true)
            {
                yield return Coro.Wait(3.0f);
                // A pulse comes every 3 s and lasts 4 × 0.2 = 0.8 s.
                CloudTrans.DOScale(_oriScale * 1.15f, 0.2f).SetLoops(4, LoopType.Yoyo).SetEase(Ease.Linear).SetLink(gameObject); //播放3次多放一次为了大放下来瞬间
            }
        }

        

        // tv 按键
        private void AddTVInput()
        {
            if (_isTv)
            {
                AppCore.UI.Show(UIs.WndPlayerInput);
                _playerInputProxy = AppCore.Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
                _playerInputWidget = _playerInputProxy.PlayerInputWidget;
                _playerInputWidget.SetMoveButtonCallBack(OnDownTv, OnUpTv);
            }
        }
        private void TVButtonListenSwitch(bool enable)
        {
            if (_isTv)
            {
                AppCore.Facade.SendNotification("appcmd_player_input_button_listen_switch",enable);
            }

        }
        private void OnUpTv()
        {
            // The TV buttons pass null; OnDown and OnUp never read the argument.
            OnUp(null);
        }
        private void OnDownTv()
        {
            OnDown(null);
        }
    }
}
