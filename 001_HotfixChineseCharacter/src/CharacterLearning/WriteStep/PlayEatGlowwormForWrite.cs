/*
 * Plays a firefly-eating reward on a character sprite. Init starts InitParameter without waiting
 * for it; InitParameter loads three textures, puts a randomly chosen one on the firefly's second
 * material, parks the firefly and caches the children of three effect parents. PlayCor is started
 * through the base PlayFeedBack. It shows the firefly at a given point, flies it along an arc into
 * the sprite's "mouth" bone and attaches the effect set chosen by spriteName. Before playback,
 * InitSprite must have supplied the sprite and its animator, and InitParameter must have finished.
 * Stop undoes all of this.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ILRuntime.Redstone;
using App.Main;
using DG.Tweening;
using static XPI.Res;
using System;
using Babybus.Evo.Gestures;
using Cysharp.Threading.Tasks;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class PlayEatGlowwormForWrite : PlayItemForWriteBase
    {
        public Transform Glowworm { get; private set; }
        public Renderer GlowwormRenderer { get; private set; }

        /// <summary>
        /// Filled by LoadTex with three entries, in request order; InitParameter picks one at
        /// random.
        /// </summary>
        private Texture[] _fireFlyTex;

        public Transform TaiYiEffectParent { get; private set; }
        public Transform BiShuiYuEffectParent { get; private set; }
        public Transform WuMaEffectParent { get; private set; }

        private Transform[] _tyEffects;
        private Transform[] _bsyEffectts;
        private Transform[] _wmEffectts;

        /// <summary>
        /// Starts empty so InitParameter copies the renderer's materials only on its first run;
        /// later runs reuse and edit the same array.
        /// </summary>
        private Material[] _mats = new Material[0];

        private int _glowwormType;

        protected PlayEatGlowwormForWrite(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Glowworm = BaseView.FindObject("萤火虫", transform).transform;
            GlowwormRenderer = BaseView.FindObject("萤火虫/汉字新字教学@萤火虫21_06_NOani_0/萤火虫", transform).GetComponent<Renderer>();
            TaiYiEffectParent = BaseView.FindObject("太一特效", transform).transform;
            BiShuiYuEffectParent = BaseView.FindObject("壁水貐特效", transform).transform;
            WuMaEffectParent = BaseView.FindObject("午马特效", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        public override void Init(Camera uiCam, float speed, Transform spritePoint)
        {
            base.Init(uiCam, speed, spritePoint);
            InitParameter();
        }
        /// <summary>
        /// Init does not wait for this async void method, so the effect arrays stay null until the
        /// loads finish; the IsDisposed check stops it from touching a destroyed view.
        /// </summary>
        private async void InitParameter()
        {
            await LoadTex().SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }
            // These override the base defaults of 1 and 2 seconds.
            _inBoxScale = 4.5f;
            showDuration = 1.5f;
            showContainEffect = Glowworm.Find("礼物展示特效").gameObject;
            _trailEffect = BaseView.FindObject("萤火虫/汉字新字教学@萤火虫21_06_NOani_0/萤火虫_1/礼物展示特效_道具拖尾", transform);
            if (_mats.Length==0)
            {
                _mats = GlowwormRenderer.materials;
            }
            // The integer Random.Range excludes the upper bound, so three textures give index 0, 1
            // or 2.
            _glowwormType = UnityEngine.Random.Range(0, _fireFlyTex.Length);
            // The renderer needs at least two materials. The edited array is assigned back on the
            // next line, because editing a Unity materials array does not change the renderer.
            _mats[1].SetTexture("_MainTex", _fireFlyTex[_glowwormType]);
            GlowwormRenderer.materials = _mats;
            // The firefly is parked 100 units below its parent and hidden until PlayCor places it.
            Glowworm.localPosition = Vector3.up * -100;
            Glowworm.gameObject.SetActive(false);
            // Effects are cached by child order, so the order of children under each parent
            // decides which effect PlayCor puts at each index.
            _tyEffects = new Transform[TaiYiEffectParent.childCount];
            for (int i = 0; i < _tyEffects.Length; i++)
            {
                _tyEffects[i] = TaiYiEffectParent.GetChild(i);
            }
            _bsyEffectts = new Transform[BiShuiYuEffectParent.childCount];
            for (int i = 0; i < _bsyEffectts.Length; i++)
            {
                _bsyEffectts[i] = BiShuiYuEffectParent.GetChild(i);
            }
            _wmEffectts = new Transform[WuMaEffectParent.childCount];
            for (int i = 0; i < _wmEffectts.Length; i++)
            {
                _wmEffectts[i] = WuMaEffectParent.GetChild(i);
            }
        }
        public async UniTask LoadTex()
        {
            // The three loads run at the same time. SuppressCancellationThrow returns a tuple with
            // a cancel flag and the results in place of throwing.
            var loadPrefab = await  UniTask.WhenAll(AppCore.Res.LoadAsync<Texture>("writestep_playgift.seg/texture/firefly1.jpg",Token).AsUniTask(), AppCore.Res.LoadAsync<Texture>("writestep_playgift.seg/texture/firefly2.jpg", Token).AsUniTask(),
                AppCore.Res.LoadAsync<Texture>("writestep_playgift.seg/texture/firefly3.jpg", Token).AsUniTask())
                .SuppressCancellationThrow();
            // Item2 holds the loaded results in the order they were requested.
            var prefabs = loadPrefab.Item2;
            if (!IsDisposed)
            {
                _fireFlyTex=new Texture[3];
                _fireFlyTex[0] = prefabs[0].Result;
                _fireFlyTex[1] = prefabs[1].Result;
                _fireFlyTex[2] = prefabs[2].Result;
            }
        }
        protected override IEnumerator PlayCor(Vector3 pos, Action finish)
        {
            _spriteAnimator.SetTrigger("Idle");
            ChineseCharacterUtility.ChangeLayer(Glowworm.transform,13);
            // Stops tweens left from an earlier run so they cannot fight the new position and
            // scale.
            Glowworm.DOKill();
            Glowworm.position = pos;
            Glowworm.localEulerAngles = new Vector3(0, 215, 0);
            // The firefly starts at zero scale. After 0.2 s it grows to _inBoxScale (4.5) over 0.5
            // s, overshooting slightly with OutBack.
            Glowworm.localScale = Vector3.zero;
            Glowworm.gameObject.SetActive(true);
            Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty060.ogg",false);
            yield return Coro.Wait(0.2f);
            Glowworm.DOScale(_inBoxScale, 0.5f).SetEase(Ease.OutBack).SetLink(Glowworm.gameObject);
            yield return Coro.Wait(showDuration);
            // GetTransform searches depth-first, so "mouth" may sit at any depth under the sprite.
            // If it is missing, the next line throws.
            Transform mouth = GetTransform(_spritePrefab.transform, "mouth");
            Vector3 endPos = mouth.position;
            float time = 0.5f;
            Vector3[] paths = new Vector3[3];
            paths[0] = pos;
            paths[2] = endPos;
            // The control point is the midpoint raised by 1.1. For example, pos (0,0,0) and mouth
            // (2,0,0) give (1,1.1,0), so the Catmull-Rom path arcs upward.
            paths[1] = paths[0] + (paths[2] - paths[0]) * 0.5f + Vector3.up * 1.1f;
            EffectManager.ShowHolders("礼物展示特效_道具拖尾", _trailEffect);
            Glowworm.DOPath(paths, time, PathType.CatmullRom,
                PathMode.Full3D).SetEase(Ease.Linear).SetLink(Glowworm.gameObject);
            // Over the same 0.5 s flight the yaw turns from 215 to 275 degrees.
            Glowworm.DOLocalRotate(new Vector3(0,275,0), time).SetEase(Ease.Linear).SetLink(Glowworm.gameObject);
            Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty089.ogg");
            // Waits 0.4 s, so the eat trigger fires 0.1 s before the firefly reaches the mouth.
            yield return Coro.Wait(time-0.1f);
            _spriteAnimator.SetTrigger("PlayEat");
            yield return Coro.Wait(0.1f);
            EffectManager.HideHolders("礼物展示特效_道具拖尾", _trailEffect);
            Glowworm.gameObject.SetActive(false);
            // Any sprite name other than the two listed cases falls to the default branch.
            switch (spriteName)
            {
                case "太一":
                    // This case needs at least two children under TaiYiEffectParent. Index 1 goes
                    // on the mouth, and index 0 goes on the sprite root one second later.
                    _tyEffects[1].SetParent(mouth);
                    ResetAndSetActive(_tyEffects[1]);
                    yield return Coro.Wait(0.5f);
                    Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty085.ogg");
                    yield return Coro.Wait(0.5f);
                    _tyEffects[0].SetParent(_spritePrefab.transform);
                    ResetAndSetActive(_tyEffects[0]);
                    break;
                case "午马":
                    yield return Coro.Wait(0.5f);
                    Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty080.ogg");
                    yield return Coro.Wait(1.5f);
                    // This case needs at least four children. The loop activates every cached
                    // effect, so any extra children stay under WuMaEffectParent, reset to its
                    // origin.
                    _wmEffectts[0].SetParent(_spritePrefab.transform);
                    _wmEffectts[1].SetParent(_spritePrefab.transform.parent);
                    _wmEffectts[2].SetParent(GetTransform(_spritePrefab.transform, "LEar2"));
                    _wmEffectts[3].SetParent(GetTransform(_spritePrefab.transform, "REar2"));

                    for (int i = 0; i < _wmEffectts.Length; i++)
                    {
                        ResetAndSetActive(_wmEffectts[i]);
                    }
                    break;
                default:
                    yield return Coro.Wait(0.5f);
                    Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty072.ogg");
                    yield return Coro.Wait(0.5f);
                    // This case needs at least two children: index 0 follows the "Spine1" bone and
                    // index 1 the mouth.
                    _bsyEffectts[0].SetParent(GetTransform(_spritePrefab.transform, "Spine1"));
                    _bsyEffectts[1].SetParent(mouth);
                    for (int i = 0; i < _bsyEffectts.Length; i++)
                    {
                        ResetAndSetActive(_bsyEffectts[i]);
                    }
                    break;
            }
           
            _spriteAnimator.SetTrigger("PlayGlowworm");
            _playClipLength = 2.4f;
            // Together with the next wait, this holds for 2.7 s before the sprite's layer goes
            // back to 0 and the callback runs.
            yield return Coro.Wait(_playClipLength);
            yield return  Coro.Wait(0.3f);
            ChineseCharacterUtility.ChangeLayer(_spritePrefab.transform, 0);
            finish();
            // isFinished is read after finish() returns, so a callback that sets it keeps the Idle
            // trigger from firing.
            if(!isFinished)
            {
                _spriteAnimator.SetTrigger("Idle");
            }
           
        }

        /// <summary>
        /// Zeroing the local transform places the effect exactly on its new parent's origin,
        /// whatever transform it had before.
        /// </summary>
        private void ResetAndSetActive(Transform trans)
        {
            trans.localPosition = Vector3.zero;
            trans.localEulerAngles = Vector3.zero;
            trans.localScale = Vector3.one;
            trans.gameObject.SetActive(true);
        }
        /// <summary>
        /// Returns every reparented effect to its own parent and hides it, so the next PlayCor
        /// starts from the cached layout. The null checks allow Stop to run before InitParameter
        /// has filled the arrays.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            if (Glowworm != null)
            {
                Glowworm.DOKill();
                Glowworm.localPosition =Vector3.up * -100;
                Glowworm.gameObject.SetActive(false);
            }
            if (_tyEffects!=null&& _tyEffects.Length>0)
            {
                for (int i = 0; i < _tyEffects.Length; i++)
                {
                    if (_tyEffects[i]!=null&& TaiYiEffectParent!= null)
                    {
                        _tyEffects[i].SetParent(TaiYiEffectParent);
                        _tyEffects[i].gameObject.SetActive(false);
                    }
                }
            }
            if (_bsyEffectts != null && _bsyEffectts.Length > 0)
            {
                for (int i = 0; i < _bsyEffectts.Length; i++)
                {
                    if (_bsyEffectts[i] != null && BiShuiYuEffectParent != null)
                    {
                        _bsyEffectts[i].SetParent(BiShuiYuEffectParent);
                        _bsyEffectts[i].gameObject.SetActive(false);
                    }
                }
            }

            if (_wmEffectts != null && _wmEffectts.Length > 0)
            {
                for (int i = 0; i < _wmEffectts.Length; i++)
                {
                    if (_wmEffectts[i] != null && WuMaEffectParent != null)
                    {
                        _wmEffectts[i].SetParent(WuMaEffectParent);
                        _wmEffectts[i].gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
