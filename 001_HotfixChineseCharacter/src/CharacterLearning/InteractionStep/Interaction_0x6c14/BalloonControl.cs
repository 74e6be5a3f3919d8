/*
 * Drives a balloon that flies up when shot, paints a trail onto a paint texture and reports the
 * oranges it passes. InitFinder and Initialize find the child and outside objects and cache the
 * balloon's pose. InitBalloon then builds the character texture, the swing tween and the paint
 * brush, and hooks Update. FirstShowBallon loads the balloon textures before the first
 * ShowBalloon. Either ShootBalloon overload sets _isShooting; Update then moves the balloon,
 * paints, raycasts and shrinks the brush until shootDuration passes, and the balloon returns to
 * its out position.
 */
using System;
using System.Collections;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6c14;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c14
{
    public class BalloonControl : BaseWidgetWithSObject
    {
        public Animator Anim { get; private set; }
        public Transform BalloonTrans { get; private set; }
        public Transform RayPoint { get; private set; }
        public Transform HintPoint { get; private set; }
        public SkinnedMeshRenderer BalloonRenderer { get; private set; }
        public Texture[] balloonTexArray;
        public GameObject CoverEffectObjPref { get; private set; }
        public Transform CoverEffectObjParent { get; private set; }
        public Transform CoverEffectObjOutParent { get; private set; }
        public GameObject ShootEffectObj { get; private set; }
        public CreatCharacterTextureWidget createWordTexture;
        public float rotateAngle = 55;
        public float halfDuration = 1.5f;
        public bool isReadyToShoot;
        public float brushSize = 0.25f;
        public float endbrushSize;
        public float reduceFactor = 0.004f;
        public float shootDuration = 0.9f;
        public Texture brushTex;
        /// <summary>
        /// Shuffled order of texture slots; _currentTexIndex walks through it and a reshuffle
        /// starts when it runs past the end.
        /// </summary>
        private int[] _texIndexArray;
        private Material _mat;
        private int _currentTexIndex;
        private Transform _coverEffect;
        private Vector3 _startPos;
        private Vector3 _outPos;
        private Vector3 _oriRot;
        private Tween _rotateTween;
        private Camera _cam;
        private Vector3 _camForward;
        private Ray _ray;
        private RaycastHit[] _hits;
        private Action<Transform> _hitOrangeCallback;
        private bool _isShooting;
        private float _brushSize;
        private float _shootTime;

        protected BalloonControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Anim = BaseView.FindObject("汉字新字教学@气球_NOani_0", transform).GetComponent<Animator>();
            BalloonTrans = transform;
            RayPoint = BaseView.FindObject(("射线检测点"), (transform)).transform;
            HintPoint = BaseView.FindObject(("提示点"), (transform)).transform;
            BalloonRenderer =
                BaseView.FindObject("汉字新字教学@气球_NOani_0/气球", transform).GetComponent<SkinnedMeshRenderer>();
            CoverEffectObjParent = BaseView.FindObject(("特效父物体"), (transform)).transform;
            ShootEffectObj = BaseView.FindObject(("汉字新字教学@气球_NOani_0/飞气球"), (transform));
        }

        protected override void Initialize()
        {
            base.Initialize();
            // FindOutside has to run before any ShowBalloon, which instantiates
            // CoverEffectObjPref.
            FindOutside(transform.parent.parent);
            // Hard-coded world point the balloon flies to on each show, while _outPos is the scene
            // position it starts from and is sent back to after a shot.
            _startPos = new Vector3(-0.01f, -0.12f, -2.63f);
            _outPos = BalloonTrans.position;
            _oriRot = BalloonTrans.eulerAngles;
            _mat = BalloonRenderer.material;
            // Sets the brush change per second so the brush goes from brushSize to endbrushSize in
            // one second of shooting, replacing the serialized value. With 0.25 and an unset
            // endbrushSize of 0 this gives -0.25, so after the default 0.9 s shot the brush is
            // 0.25 - 0.225 = 0.025.
            reduceFactor = (endbrushSize - brushSize) / 1;
        }

        async UniTask InitTex()
        {
            balloonTexArray = new Texture[3];
            var all = Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x6c14.z_0x6c14_seg.texture.all;
            for (int i = 0; i < 3; i++)
            {
                // Slots 0 to 2 take entries 1 to 3 of the texture list. On disposal or a null
                // result the loop stops, and later slots stay null.
                var texRes = await AppCore.Res.LoadAsync<Texture>(all[i+1], Token);
                if (IsDisposed || texRes == null)
                {
                    return;
                }

                balloonTexArray[i] = texRes.Result;
            }
        }

        public async UniTask InitBalloon(Camera cam, Action<Transform> callback, string character)
        {
            createWordTexture = AddWidget<CreatCharacterTextureWidget>(transform.parent.parent.Find("CreatCharacterTexture"));
            createWordTexture.Create(character, transform.Find("汉字新字教学@气球_NOani_0/气球").GetComponent<Renderer>(), true);
            if (_rotateTween == null)
            {
                // The sequence swings +rotateAngle, then -2·rotateAngle over twice the time, then
                // +rotateAngle again. The net turn is zero, so each loop ends where it began: with
                // 55 and 1.5 it swings 55 degrees each side over 6 s. It is built paused with
                // auto-kill off, so it survives for later Goto calls.
                BalloonTrans.localEulerAngles = new Vector3(18, 0, 0);
                _rotateTween = DOTween.Sequence().SetLink(BalloonTrans.gameObject).Append(BalloonTrans
                    .DOBlendableLocalRotateBy(Vector3.forward * rotateAngle, halfDuration).SetEase(Ease.Linear)
                    .SetLink(BalloonTrans.gameObject)).Append(BalloonTrans
                    .DOBlendableLocalRotateBy(Vector3.forward * (-2) * rotateAngle, 2 * halfDuration)
                    .SetEase(Ease.Linear).SetLink(BalloonTrans.gameObject)).Append(BalloonTrans
                    .DOBlendableLocalRotateBy(Vector3.forward * rotateAngle, halfDuration).SetEase(Ease.Linear)
                    .SetLink(BalloonTrans.gameObject)).SetLoops(-1).Pause().SetAutoKill(false);
            }

            // Rewinds without playing, so a repeated InitBalloon reuses the same sequence.
            _rotateTween.Goto(0, false);
            _cam = cam;
            _camForward = _cam.transform.forward;
            var brushTexRes = await AppCore.Res.LoadAsync<Texture>("z_0x6c14.seg/texture/模糊55.png", Token);
            // Stops before PaintManager is set up if the widget was disposed while the brush
            // texture loaded.
            if (IsDisposed)
            {
                return;
            }

            brushTex = brushTexRes.Result;
            Babybus.Evo.Paint.PaintManager.Instance.Init("气", brushTex, Color.black, 128, cam);
            Babybus.Evo.Paint.PaintManager.Instance.SetBrushColor(Color.white);
            Babybus.Evo.Paint.PaintManager.Instance.SetBrushScale(brushSize);
            _hitOrangeCallback = callback;
            // Update runs every frame from here on but does nothing until a shot sets _isShooting.
            gameObject.HandleUpdateEvent(Update);
        }

        public RenderTexture GetPaintTex()
        {
            return Babybus.Evo.Paint.PaintManager.Instance.GetRenderTexture();
        }

        public async void FirstShowBallon()
        {
            // Cancellation through Token is swallowed here, so it is the IsDisposed check that
            // ends the flow.
            await InitTex().SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }

            RandomIndex();
            ShowBalloon();
        }

        /// <summary>
        /// Fills 0..n-1 and shuffles it, for example 2,0,1 with three textures, giving the order
        /// RandomBalloonColor follows.
        /// </summary>
        void RandomIndex()
        {
            int amount = balloonTexArray.Length;
            _texIndexArray = new int[amount];
            for (int i = 0; i < amount; i++)
            {
                _texIndexArray[i] = i;
            }

            _texIndexArray.OutOfOrder();
        }

        /// <summary>
        /// Needs FirstShowBallon's RandomIndex and InitBalloon's tween first; otherwise
        /// _texIndexArray or _rotateTween is null.
        /// </summary>
        public void ShowBalloon()
        {
            Audio.Sound.Play("z_0x6c14.seg/audio/sound/sfxcgxzqi05002.ogg", false);
            Anim.SetTrigger(("Idle"));
            RandomBalloonColor();
            if (_coverEffect != null)
            {
                // The previous cover effect is moved under the outside parent rather than
                // destroyed, and a fresh instance takes its place under the balloon.
                _coverEffect.SetParent(CoverEffectObjOutParent);
            }

            _coverEffect = UnityEngine.Object.Instantiate(CoverEffectObjPref, CoverEffectObjParent).transform;
            _coverEffect.localPosition = Vector3.zero;
            _coverEffect.localEulerAngles = Vector3.zero;
            _rotateTween.Goto(0);
            BalloonTrans.eulerAngles = _oriRot;
            BalloonTrans.position = _outPos;
            // The balloon is snapped back to its out pose and then flies to _startPos in 0.3 s.
            // Shooting becomes allowed right away, without waiting for the move to finish.
            BalloonTrans.DOMove(_startPos, 0.3f).SetEase(Ease.OutBack).SetLink(BalloonTrans.gameObject);
            isReadyToShoot = true;
        }

        void RandomBalloonColor()
        {
            // After a full pass the order is reshuffled. If the new first slot holds the same
            // index as the previous pass's first slot, it is swapped with the last slot. Example:
            // previous 1,2,0 reshuffled to 1,0,2 becomes 2,0,1.
            if (_currentTexIndex >= _texIndexArray.Length)
            {
                //============以下防止连续两次发生
                var first = _texIndexArray[0];
                _texIndexArray.OutOfOrder();
                if (_texIndexArray[0] == first)
                {
                    int lastIndex = _texIndexArray.Length - 1;
                    _texIndexArray[0] = _texIndexArray[lastIndex];
                    _texIndexArray[lastIndex] = first;
                }
                //============以上防止连续两次发生
                _currentTexIndex = 0;
            }

            _mat.SetTexture("_MainTex", balloonTexArray[_texIndexArray[_currentTexIndex]]);
            _currentTexIndex++;
        }

        /// <summary>
        /// Ignored unless a ShowBalloon has armed it. Also pauses the swing and hides the pointer
        /// through notifications; the brush restarts at brushSize and the shot timer at zero.
        /// </summary>
        public void ShootBalloon()
        {
            if (isReadyToShoot)
            {
                Audio.Sound.Play("z_0x6c14.seg/audio/sound/sfxcgxzqi05003.ogg", false);
                AppCore.Facade.SendNotification("interaction_0x6c14cmds_hide_pointer");
                _rotateTween.Pause();
                Anim.SetTrigger(("Play"));
                ShootEffectObj.SetActive(true);
                AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                _shootTime = 0;
                _brushSize = brushSize;
                _isShooting = true;
                isReadyToShoot = false;
            }
        }

        /// <summary>
        /// Aims the balloon by setting its up axis to dir. Unlike the other overload, it leaves the
        /// swing tween and the pointer alone.
        /// </summary>
        public void ShootBalloon(Vector3 dir)
        {
            if (isReadyToShoot)
            {
                Audio.Sound.Play("z_0x6c14.seg/audio/sound/sfxcgxzqi05003.ogg", false);
                BalloonTrans.transform.up = dir;
                Anim.SetTrigger(("Play"));
                ShootEffectObj.SetActive(true);
                AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                _shootTime = 0;
                _brushSize = brushSize;
                _isShooting = true;
                isReadyToShoot = false;
            }
        }

        void Paint()
        {
            // Projects the world ray point to screen space, because the paint manager takes screen
            // positions.
            Vector3 paintPoint = _cam.WorldToScreenPoint(RayPoint.position);
            Babybus.Evo.Paint.PaintManager.Instance.OldPainting(paintPoint);
        }

        void CheckHitOrange()
        {
            _ray = _cam.ScreenPointToRay(_cam.WorldToScreenPoint(RayPoint.position));
            // Casts up to 50 units along the camera ray through the ray point. The first result
            // whose name contains 橘 is handled, its collider is turned off so later frames skip
            // it, and the callback gets its transform.
            _hits = Physics.RaycastAll(_ray, 50);
            for (int i = 0; i < _hits.Length; ++i)
            {
                if (_hits[i].transform.name.Contains("橘"))
                {
                    _hits[i].collider.enabled = false;
                    _hitOrangeCallback?.Invoke(_hits[i].transform);
                    return;
                }
            }
        }

        void Update()
        {
            if (_isShooting)
            {
                _shootTime += Time.deltaTime;
                // Rises 8 units per second in world space, about 7.2 units over the default 0.9 s
                // shot.
                BalloonTrans.Translate(Vector3.up * 8 * Time.deltaTime, Space.World);
                Paint();
                CheckHitOrange();
                // The brush shrinks only when the overall performance level is not Low; otherwise
                // it keeps brushSize for the whole shot.
                if (XPI.Sys.Perf.Overall != XPI.Sys.PerfLevel.Low)
                {
                    _brushSize += reduceFactor * Time.deltaTime;
                    // reduceFactor is negative when endbrushSize is below brushSize, so this keeps
                    // the brush from shrinking past its end size.
                    if (_brushSize < endbrushSize)
                    {
                        _brushSize = endbrushSize;
                    }

                    Babybus.Evo.Paint.PaintManager.Instance.SetBrushScale(_brushSize);
                }

                if (_shootTime >= shootDuration)
                {
                    _shootTime = 0;
                    _isShooting = false;
                    ShootEffectObj.SetActive(false);
                    if (_coverEffect)
                    {
                        _coverEffect.SetParent(CoverEffectObjOutParent);
                    }

                    // When the shot ends the balloon jumps back to its out position, and
                    // isReadyToShoot stays false until the next ShowBalloon.
                    BalloonTrans.position = _outPos;
                }
            }
        }

        public void PauseRotate()
        {
            _rotateTween.Pause();
            AppCore.Facade.SendNotification("interaction_0x6c14cmds_pause_pointer");
        }

        void WaitToFireAciton(float d, Action ac)
        {
            // Runs ac after d seconds on the widget's coroutine host; OnDispose clears such
            // pending coroutines.
            RefSObject.StartCor(WaitToActon(d, ac));
        }

        IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }

        public void FindOutside(Transform outParent)
        {
            CoverEffectObjPref = BaseView.FindObject(("[发射气球打橘子]/特效遮挡物/特效遮挡"), outParent);
            CoverEffectObjOutParent = BaseView.FindObject(("[发射气球打橘子]/特效遮挡物"), outParent).transform;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Stops pending coroutines and destroys the shared PaintManager instance that
            // InitBalloon set up.
            RefSObject.RemoveAllCor();
            if (Babybus.Evo.Paint.PaintManager.Instance != null)
            {
                Babybus.Evo.Paint.PaintManager.Instance.Destroy();
            }
        }
    }
}
