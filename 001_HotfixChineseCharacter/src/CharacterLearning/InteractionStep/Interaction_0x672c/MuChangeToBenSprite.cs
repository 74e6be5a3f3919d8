/*
 * Drives one animated sprite that walks paths, collects swim rings by trigger contact and swaps a
 * texture. The owner calls InitSprite with two callbacks: onGetRing receives the sprite and a ring
 * index when its trigger touches a ring, and checkHint learns whether the walking sprite is inside
 * the hint area. isCheck gates ring pickup and isGetRing gates hint updates. FallFromTo, PlayJump
 * and ShowRing clear isCheck, and a walking PlayPath sets it again. A walk also loops a sound
 * through _info, which pause, unpause, stop and path completion dispose or restart.
 */
using ILRuntime.Redstone;
using System;
using UnityEngine;
using DG.Tweening;
using static XPI.Aud;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x672c
{
    public class MuChangeToBenSprite : BaseWidgetWithSObject
    {
        public Transform Sprite { get; private set; }
        public Animator Anim { get; private set; }

        public bool isCheck = true;
        public bool isGetRing = false;
        /// <summary>
        /// x is the minimum x and y is the maximum z for the hint check in PlayPath; with the
        /// default, position (0, 0, 0.1) is inside and (-0.3, 0, 0) is not.
        /// </summary>
        public Vector2 hintArea = new Vector2(-0.2f, 0.2f);

        public GameObject DisapearEffect { get; private set; }
        public GameObject SwimRingEffect { get; private set; }
        public GameObject GetRingEffect { get; private set; }
        public SkinnedMeshRenderer SpriteRenderer { get; private set; }
        public GameObject[] swimRings;

        private Action<MuChangeToBenSprite, int> _onGetRing;
        public Texture[] colorTexes;
        /// <summary>
        /// Handle of the looping walk sound; each new play is preceded by a Dispose, so one loop at
        /// most runs at a time.
        /// </summary>
        private IAudioPlaybackInfo _info;
        private Material[] _mats;
        /// <summary>
        /// Set only for a walking path; while it is null, PauseMove and UnpauseMove change only the
        /// animation, and walk completion clears it.
        /// </summary>
        private Tween _moveTween;
        private Action<bool> _checkHint;

        private BoxTriggerWidget _boxTriggerWidget;


        protected MuChangeToBenSprite(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Sprite = transform;
            Anim = BaseView.FindObject("汉字新字教学@木精灵__NOani_0", transform).GetComponent<Animator>();
            GetRingEffect = BaseView.FindObject("套游泳圈成功效果", transform);
            SpriteRenderer = BaseView.FindObject("汉字新字教学@木精灵__NOani_0/第12课角色-木精灵", transform).GetComponent<SkinnedMeshRenderer>();
        }

        public void FindOutside(Transform outParent)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Renderer.materials returns this renderer's own material instances, so SetColor
            // affects only this sprite; SetColor writes index 1, so the renderer needs at least
            // two materials.
            _mats = new Material[SpriteRenderer.materials.Length];
            _mats = SpriteRenderer.materials;
            _boxTriggerWidget = AddWidget<BoxTriggerWidget>(transform.Find("汉字新字教学@木精灵__NOani_0/12课角色-木精灵_02"));
            // Only the enter callback is wired, which routes ring contacts into OnTriggerEnter.
            _boxTriggerWidget.Init(OnTriggerEnter, null, null);
            LoadTexs();
            gameObject.HandleOnDisableEvent(OnDisable);
        }


        private void LoadTexs()
        {
            colorTexes = new Texture[4];
            var textures = Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x672c.z_0x672c_seg.texture.all;

            for (int i = 0; i < 4; i++)
            {
                // Indices run backwards: colorTexes[0] comes from textures[4] and colorTexes[3]
                // from textures[1], so this loop never loads textures[0].
                var res = AppCore.Res.Load<Texture>(textures[4 - i]);
                colorTexes[i] = res.Result;
            }
        }

        public void InitSprite(Action<MuChangeToBenSprite, int> onGetRing, Action<bool> checkHint)
        {
            swimRings = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                // Child suffixes 1 to 4 map to indices 0 to 3, and every ring starts hidden. Call
                // this before ShowRing, HideAllRings or a walk, because they use swimRings and
                // _checkHint.
                swimRings[i] = transform.Find($"汉字新字教学@木精灵__NOani_0/第12课道具-游泳圈_{i + 1}").gameObject;
                swimRings[i].SetActive(false);
            }
            _onGetRing = onGetRing;
            _checkHint = checkHint;
        }

        public void SetColor(int type = 0)
        {
            // type selects colorTexes[type], so it must be 0 to 3.
            _mats[1].SetTexture("_MainTex", colorTexes[type]);
        }
        public void SetPosition(Vector3 pos)
        {
            Sprite.position = pos;
        }

        public void Scale(float s)
        {
            Sprite.localScale = Vector3.one * s;
        }

        public void Show()
        {
            Sprite.DOScale(1, 0.3f).SetLink(Sprite.gameObject);
        }

        /// <summary>
        /// 从A坐标走向B坐标
        /// </summary>
        public void FallFromTo(Vector3 start, Vector3 end, float d, Action<MuChangeToBenSprite> callback)
        {
            // Pickup stays off for the whole fall, and the callback is skipped if the object was
            // deactivated before the tween ended.
            isCheck = false;
            Sprite.position = start;
            Sprite.DOMove(end, d).SetLink(Sprite.gameObject).SetEase(Ease.Linear).SetTarget(Sprite).OnComplete(() =>
            {
                if (gameObject.activeSelf)
                {
                    callback?.Invoke(this);
                }
            });
            Audio.Sound.Play("z_0x672c.seg/audio/sound/sfxcgxzben05201.ogg");
        }

        /// <summary>
        /// 沿路径移动
        /// </summary>
        public void PlayPath(Vector3[] wps, float d, Action<MuChangeToBenSprite> callback, bool isJump = false)
        {
            // The jump branch changes neither isCheck nor the walk sound; PlayJump is what turns
            // pickup off.
            if (isJump)
            {
                Sprite.DOPath(wps, d, PathType.CatmullRom, PathMode.Full3D).SetLink(Sprite.gameObject).SetEase(Ease.InSine).SetTarget(Sprite).OnComplete(() =>
                {
                    if (gameObject.activeSelf)
                    {
                        callback?.Invoke(this);
                    }
                });
            }
            else
            {
                _info?.Dispose();
                _info = Audio.Sound.Play("z_0x672c.seg/audio/sound/sfxcgxzben05202.ogg", true);

                isCheck = true;
                _moveTween = Sprite.DOPath(wps, d, PathType.CatmullRom, PathMode.Full3D).SetLink(Sprite.gameObject).SetEase(Ease.Linear).OnUpdate(() =>
                {
                    // Hint updates stop once a ring is held, since ShowRing has already switched
                    // the hint off.
                    if (!isGetRing)
                    {
                        if (Sprite.position.x >= hintArea.x && Sprite.position.z <= hintArea.y)
                        {
                            //角色位置在目标区域，开启提示光圈
                            _checkHint(true);
                        }
                        else
                        {
                            //角色位置不在目标区域，关闭提示光圈
                            _checkHint(false);
                        }
                    }
                }).SetTarget(Sprite).OnComplete(() =>
                {
                    if (gameObject.activeSelf)
                    {
                        // The hint is cleared first so it doesn't stay on after the walk; nulling
                        // _moveTween makes later pause and unpause calls change only the
                        // animation.
                        _checkHint(false);
                        callback?.Invoke(this);
                        _info?.Dispose();
                        _moveTween = null;
                    }
                });
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (isCheck)
            {
                //判断碰撞到的游泳圈并告诉控制器获得
                var name = other.name;
                if (name.Contains("游泳圈"))
                {
                    // Reads the last character as a 1-based number: a collider whose name ends in
                    // 3 gives index 2. The name must therefore end in a digit.
                    var index = int.Parse(name.Substring(name.Length - 1, 1)) - 1;
                    _onGetRing?.Invoke(this, index);
                }
            }
        }

        /// <summary>
        /// 隐藏所有游泳圈
        /// </summary>
        public void HideAllRings()
        {
            for (int i = 0; i < swimRings.Length; i++)
            {
                swimRings[i].SetActive(false);
            }
            GetRingEffect.SetActive(false);
            isGetRing = false;
        }

        public void ShowRing(int index)
        {
            // Turning isCheck off keeps a second ring from being reported, and isGetRing stops
            // hint updates until HideAllRings runs.
            isCheck = false;
            swimRings[index].SetActive(true);
            GetRingEffect.SetActive(true);
            isGetRing = true;
            _checkHint(false);
        }

        public void StopMove()
        {
            // Kills every tween targeting the transform (walk, fall, jump or Show) without
            // completing it, so their OnComplete callbacks don't run.
            Sprite.DOKill(false);
            _info?.Dispose();
        }

        public void PauseMove()
        {
            if (_moveTween != null)
            {
                _moveTween.Pause();
                _info?.Dispose();
            }
            PlayIdle();
        }

        public void UnpauseMove()
        {
            if (_moveTween != null)
            {
                _moveTween.Play();
                _info?.Dispose();
                _info = Audio.Sound.Play("z_0x672c.seg/audio/sound/sfxcgxzben05202.ogg", true);
            }
            PlayWalk();
        }

        /// <summary>
        /// 隐藏精灵
        /// </summary>
        public void Hide()
        {
            // Hides only the animated child, which also holds the trigger and the rings; the root
            // object stays active.
            Anim.gameObject.SetActive(false);
        }

        /// <summary>
        /// 掉入水里
        /// </summary>
        public void IntoWater()
        {
            ResetSprite(); //先重置精灵数据
        }

        /// <summary>
        /// 重置精灵
        /// </summary>
        public void ResetSprite()
        {
            // Parks the sprite 100 units below its parent and reactivates the root; it does not
            // re-show the animated child that Hide turned off.
            Sprite.localPosition = new Vector3(0, -100, 0);
            gameObject.SetActive(true);
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }

        public void PlayWalk()
        {
            Anim.SetTrigger("Walk");
        }

        public void PlayTalk()
        {
            Anim.SetTrigger("Talk");
        }

        public void PlayFall()
        {
            Anim.SetTrigger("Fall");
        }

        public void PlayLand()
        {
            Anim.SetTrigger("Land");
        }

        public void PlayJump()
        {
            isCheck = false;
            Anim.SetTrigger("Jump");
        }

        public void OnDisable()
        {

        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Stops any walk sound still looping and removes the disable handler registered in
            // Initialize.
            _info?.Dispose();
            gameObject.UnHandleOnDisableEvent(OnDisable);
        }
    }
}
