/*
 * Runs a timed catching game in which three ThrowCatchSprite helpers pass a hat along and fling it
 * toward HatEndPoint. The player taps to make muSprite jump for it; if the hat is not caught, it
 * falls. Update schedules throws against time points that follow the looping background music.
 * Each catch that muSprite reports through OnGetHat advances a progress bar until targetCount is
 * reached. The calls go InitHats, then Init, then StartInteraction, since Init uses the hats and
 * muSprite stored by InitHats. The first hat can pause play for a tap guide, which OnDown ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using static ILRuntime.Redstone.ILRSCoroutine;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672b
{
    public class ThrowAndCatchHatControl : BaseWidgetWithSObject
    {
        public Transform CameraPoint { get; private set; }
        public Transform HatEndPoint { get; private set; }
        public GameObject ClickHint { get; private set; }
        public Transform HatOriParent { get; private set; }
        public GameObject HatDisapearEffect { get; private set; }
        public MuChangeToMoSprite muSprite;
        public ThrowCatchSprite[] sprites;
        private HatForMuSprite[] _hatForMus;

        /// <summary>
        /// Throw times in seconds from the start of each music loop. InitParams fills them, and
        /// Init then shifts each one earlier by timePointOffset.
        /// </summary>
        public float[] generateTimePointList = new float[9];
        public bool isNeedGuide = true;

        public float guideDelay = 3.6f;
        public bool isGenerate;
        public bool isInTheGame;
        public bool isPause;

        private AudioHintManagerWidget _audioHintManager;
        private bool _isCanDown;
        /// <summary>
        /// _currentGetHatCount counts catches toward targetCount. _currentTimePointIndex is the
        /// next schedule entry to fire, _currentTime is seconds into the current loop, and
        /// _currentHatIndex is the next hat to throw.
        /// </summary>
        private int _currentGetHatCount;
        private int _currentTimePointIndex;
        private float _currentTime;
        private int _currentHatIndex;
        private Action _finish;
        /// <summary>
        /// The hat in flight, which the guide pauses and resumes; it is cleared when that hat is
        /// caught or falls.
        /// </summary>
        private Transform _currentHat;
        public float flyInterval = 0.6f;
        public int targetCount = 5;
        public float timePointOffset = 1.2f;
        /// <summary>
        /// Replaced by the real clip length in GetReady; Update wraps the schedule on this value.
        /// </summary>
        private float _bgmLength = 30;
        private CoroutineID _curCor;

        protected ThrowAndCatchHatControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("相机点", transform).transform;
            HatEndPoint = BaseView.FindObject("帽子飞出点", transform).transform;
            HatOriParent = BaseView.FindObject("帽子们", transform).transform;
        }

        protected override void Initialize()
        {
            base.Initialize();
            AppCore.UI.ShowAsync(UIs.WndNormalBarWithoutIcon);
        }

        public void InitHats(HatForMuSprite[] hatForMus, MuChangeToMoSprite mu)
        {
            _hatForMus = hatForMus;
            sprites = new ThrowCatchSprite[3];
            var meshes = new Mesh[4];
            // At least four hats are needed, because the first four supply meshes. Sprite 0 starts
            // the chain and gets no meshes; sprites come from children 0 to 2 of this transform.
            for (var i = 0; i < 4; i++)
            {
                meshes[i] = _hatForMus[i].transform.GetChild(0).GetChild(0).GetComponent<MeshFilter>().mesh;
            }

            for (var i = 0; i < 3; i++)
            {
                sprites[i] = this.AddWidget<ThrowCatchSprite>(transform.GetChild(i));
                if (i != 0)
                {
                    sprites[i].InitHatMesh(meshes);
                }
            }

            muSprite = mu;
        }

        public void Init(Action finish)
        {
            _finish = finish;

            // OutOfOrder is called on the hat array before any throw, and ThrowAndCatchRoutine
            // calls it again each time every hat has been thrown.
            _hatForMus.OutOfOrder();

            muSprite.InitHat(OnGetHat, OnHatEnterGuide);
            InitParams();

            // InitParams rewrites the table first, so repeated Init calls don't stack the offset.
            // For example, 2.57 becomes 2.57 - 1.2 = 1.37 s.
            for (var i = 0; i < generateTimePointList.Length; i++)
            {
                generateTimePointList[i] -= timePointOffset;
            }

            _audioHintManager = this.AddWidget<AudioHintManagerWidget>(transform);
            muSprite.isNeedGuide = isNeedGuide;
        }

        private void InitParams()
        {
            generateTimePointList[0] = 2.57f;
            generateTimePointList[1] = 5.566f;
            generateTimePointList[2] = 8.562f;
            generateTimePointList[3] = 11.558f;
            generateTimePointList[4] = 15.41f;
            generateTimePointList[5] = 18.406f;
            generateTimePointList[6] = 21.402f;
            generateTimePointList[7] = 24.398f;
            generateTimePointList[8] = 27.822f;
        }

        public void StartInteraction()
        {
            // Keeps the coroutine id so OnDispose can remove it if the step ends early.
            _curCor = ChineseCharacterUtility.StartCor(RefSObject, GetReady());
        }

        public void ShowSprites()
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                sprites[i].Show();
            }
        }


        private IEnumerator GetReady()
        {
            AppCore.Facade.SendNotification(SceneCameraCmds.MOVE_TO_POINT, CameraPoint, 0.3f);
            yield return Coro.Wait(0.3f);

            AppCore.Facade.SendNotification(InteractionStepCmds.INIT_NORMAL_PROGRESS_WITHOUT_ICON, muSprite.Anim.transform, targetCount, 0.8f, new Vector3(0,2.4f,0));
            AppCore.Facade.SendNotification(InteractionStepCmds.SHOW_NORMAL_PROGRESS_WITHOUT_ICON);

            AppCore.Facade.SendNotification(ScreenDownCmds.REGISTER_DOWN_SCREEN_EVENT);
            // With the guide pending, taps are ignored until the first hat triggers
            // OnHatEnterGuide.
            _isCanDown = !isNeedGuide;
            isGenerate = true;
            isInTheGame = true;

            // The clip's length becomes the wrap point of the throw schedule in Update.
            _bgmLength = Audio.Bgm.Play("z_0x672b.seg/audio/bgm/bgmxz009.ogg").Length;
            var info = Audio.Bgm.GetInfo("z_0x672b.seg/audio/bgm/bgmxz009.ogg");
            info.Loop = true;

            muSprite.isJumpable = true;

            gameObject.HandleUpdateEvent(Update);
        }

        private void OnHatEnterGuide()
        {
            // Only the first guided hat pauses play, because OnDown clears isNeedGuide. The pause
            // stops the clock in Update, the hat's tweens and the music until the tap.
            if (isNeedGuide)
            {
                isPause = true;
                _currentHat.DOPause();

                AppCore.Facade.SendNotification(GuideCmds.SHOW_CLICK_GUIDE, muSprite.MuSprite.position + Vector3.up * 1.2f);

                var info = Audio.Bgm.GetInfo("z_0x672b.seg/audio/bgm/bgmxz009.ogg");
                info?.Pause();

                muSprite.isNeedGuide = false;
                _isCanDown = true;

                _audioHintManager.StartHint("z_0x672b.seg/audio/voice/xvzmo003.ogg",
                    Audio.Voice.Play("z_0x672b.seg/audio/voice/xvzmo003.ogg").Length);
            }
        }

        private void Update()
        {
            if (isInTheGame&& !isPause)
            {
                _currentTime += Time.deltaTime;
                // Once every time point has fired, the schedule waits for the loop to end. It then
                // subtracts the loop length and starts over, but only while catches are below
                // targetCount. For example, with a 30 s loop, 30.02 s becomes 0.02 s.
                if (_currentTimePointIndex >= generateTimePointList.Length)
                {
                    if (_currentTime >= _bgmLength && _currentGetHatCount < targetCount)
                    {
                        _currentTime -= _bgmLength;
                        _currentTimePointIndex = 0;
                    }
                }
                else
                {
                    if (_currentTime >= generateTimePointList[_currentTimePointIndex])
                    {
                        ChineseCharacterUtility.StartCor(RefSObject, ThrowAndCatchRoutine());
                        _currentTimePointIndex++;
                    }
                }
            }
        }

        private IEnumerator ThrowAndCatchRoutine()
        {
            var hat = _hatForMus[_currentHatIndex];
            hat.isOnHead = false;
            _currentHat = hat.transform;
            _currentHatIndex++;
            // When every hat has been thrown, the array goes through OutOfOrder again. If the hat
            // just thrown then sits first, it is swapped to the end, so the same hat is not thrown
            // twice in a row.
            if (_currentHatIndex >= _hatForMus.Length)
            {
                var lastHat = _hatForMus[_currentHatIndex - 1];
                _hatForMus.OutOfOrder();
                if (_hatForMus[0] == lastHat)
                {
                    _hatForMus[0] = _hatForMus[_currentHatIndex - 1];
                    _hatForMus[_currentHatIndex - 1] = lastHat;
                }
                _currentHatIndex = 0;
            }
            
            sprites[0].SetHat(hat.transform);
            sprites[0].PlayPullOut();
            Vector3[] path = new Vector3[3];
            // The hat hops from sprite 0 to sprite 1 and then to sprite 2. Each hop waits the
            // previous sprite's throwDelay, flies, is caught, is held for holdDuration and is
            // thrown on.
            for (var i = 1; i < sprites.Length; i++)
            {
                yield return Coro.Wait(sprites[i - 1].throwDelay);

                hat.transform.SetParent(HatOriParent);
                hat.transform.localScale = Vector3.one;
                path = new Vector3[3];
                path[0] = hat.transform.position;
                path[2] = sprites[i].CatchHatPoint.position;
                // The middle point lies 82% of the way to the catch point and 1.25 higher, so the
                // Catmull-Rom path arcs upward.
                path[1] = (path[2] - path[0]) * 0.82f + Vector3.up * 1.25f + path[0];
                // The flight lasts sprites[1].catchDelay plus this sprite's playCatchDelay, which
                // equals the two waits below, so SetHat reparents the hat as the path ends. With
                // the defaults this is 0.2 + 0.1 = 0.3 s.
                hat.transform.DOPath(path,
                    sprites[1].catchDelay + sprites[i].playCatchDelay, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear).SetLink(hat.gameObject);
                hat.transform.DORotate(sprites[i].HatPoint.eulerAngles, sprites[1].catchDelay).SetEase(Ease.Linear).SetLink(hat.gameObject);

                yield return Coro.Wait(sprites[i].playCatchDelay);

                sprites[i].PlayCatch();

                yield return Coro.Wait(sprites[1].catchDelay);

                sprites[i].SetHat(hat.transform, hat.type);

                yield return Coro.Wait(sprites[1].holdDuration);

                sprites[i].PlayThrow();
            }

            yield return Coro.Wait(sprites[2].throwDelay);

            hat.transform.SetParent(HatOriParent);
            hat.transform.localScale = Vector3.one;
            path = new Vector3[3];
            path[0] = hat.transform.position;
            path[2] = HatEndPoint.position;
            // The final arc bends through a point 60% of the way along and 2.6 higher. With the
            // defaults its duration is (0.6 - 0.3) * 2.8 = 0.84 s.
            path[1] = (path[2] - path[0]) * 0.6f + Vector3.up * 2.6f + path[0];

            hat.transform.DORotate(new Vector3(0,180,0), 0.2f).SetEase(Ease.Linear).SetLink(hat.gameObject);

            hat.transform.DOPath(path, (flyInterval - sprites[2].throwDelay) * 2.8f, PathType.CatmullRom, PathMode.Full3D)
                .SetEase(Ease.Linear).SetLink(hat.gameObject).OnComplete(() =>
                {
                    // The hat falls only if it is uncaught, meaning OnGetHat has not set isOnHead,
                    // and only if the object is still active and the guide is over.
                    if(gameObject.activeSelf && !isNeedGuide && !hat.isOnHead)
                    {
                        hat.HatFallDown(HatOriParent);
                        if (_currentHat == hat.transform)
                        {
                            _currentHat = null;
                        }

                        Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty026.ogg");
                    } 
                });
        }

        public void OnDown()
        {
            // Taps are dropped before GetReady, while the guide is pending, and after Finish.
            if (!_isCanDown)
            {
                return;
            }
            if (!muSprite.isJumping && muSprite.isJumpable)
            {
                // A tap during the guide hides it and resumes the paused hat, the clock and the
                // music before the jump.
                if (isNeedGuide)
                {
                    isNeedGuide = false;
                    AppCore.Facade.SendNotification(GuideCmds.HIDE_GUIDE);
                    _currentHat.DOPlay();
                    isGenerate = true;
                    isPause = false;

                    var info = Audio.Bgm.GetInfo("z_0x672b.seg/audio/bgm/bgmxz009.ogg");
                    info?.UnPause();
                    _audioHintManager.StopHint(false);
                }
                // The int overload's upper bound is exclusive, so the result is 0, 1 or 2 and
                // picks one of the three sounds.
                switch (UnityEngine.Random.RandomRange(0, 3))
                {
                    case 0:
                        Audio.Sound.Play("z_0x672b.seg/audio/sound/sfxcgxzhe05303.ogg");
                        break;
                    case 1:
                        Audio.Sound.Play("z_0x672b.seg/audio/sound/sfxcgxzhe05304.ogg");
                        break;
                    case 2:
                        Audio.Sound.Play("z_0x672b.seg/audio/sound/sfxcgxzhe05305.ogg");
                        break;
                }
                muSprite.PlayJump();
            }
        }

        private void OnGetHat(HatForMuSprite hat)
        {
            // Clears the in-flight reference so a later guide pause does not act on a hat that has
            // already been caught.
            if (_currentHat == hat.Hat)
            {
                _currentHat = null;
            }

            hat.isOnHead = true;
            hat.ResetHat(HatOriParent);

            muSprite.ShowHat(hat.type);
           
            _currentGetHatCount++;
            AppCore.Facade.SendNotification(InteractionStepCmds.UPGRADE_NORMAL_PROGRESS_WITHOUT_ICON);
            // Reaching targetCount pauses the music and calls Finish, which stops Update's
            // schedule through isInTheGame.
            if (_currentGetHatCount >= targetCount)
            {
                isGenerate = false;
                var info = Audio.Bgm.GetInfo("z_0x672b.seg/audio/bgm/bgmxz009.ogg");
                info?.Pause();

                Finish();
            }
        }

        private void Finish()
        {
            AppCore.Facade.SendNotification(CharacterLearningCmds.PLAY_DEFAULT_BGM);
            _isCanDown = false;
            isInTheGame = false;
            // The callback is cleared after the call, so a second Finish does not invoke it again.
            _finish?.Invoke();
            _finish = null;
        }

        public void HideAll()
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                sprites[i].Hide();
            }
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_curCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_curCor);
            }
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
