/*
 * Plays the bubble-gum feedback for the writing step: the character blows a bubble, it bursts, and
 * a second texture is faded onto the character's body and back off through the material's
 * _Transitions value. Initialize starts loading a template material, and Init then loads a
 * per-character overlay texture and, except for 太一, a pair of bubble clips. All of these loads are
 * fire-and-forget tasks that check IsDisposed before storing anything. GetReady swaps the loaded
 * clips into the bubble animator and Feedback runs the timed sequence before calling finish.
 * ResetItem hides the bubble, moves the burst effect back under this item and clears the overlay.
 */
using System.Collections;
using App.Main;
using static Hotfix.Audio;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;
using XPI;
using static XPI.Res;
using Cysharp.Threading.Tasks;
using System;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    // 泡泡糖吹泡泡
    public class EatBubbleForWrite : EatItemForWriteBase
    {
        public Animator BubbleAnim { get; private set; }
        public GameObject BubbleEffect { get; private set; }
        public Material dirtyMatOri;
        public float delay;
        /// <summary>
        /// Private copy of dirtyMatOri, made once per item so tweening _Transitions here does not
        /// touch the shared template; every renderer this item changes uses this one instance.
        /// </summary>
        private Material _dirtMat;
        private AnimationClip _idleAnim;
        private AnimationClip _playAnim;

        protected override void Initialize()
        {
            base.Initialize();
            LoadDirtyMat();
        }

        /// <summary>
        /// Fire-and-forget load. If Init runs before this finishes, LoadTexes waits for it before
        /// it builds _dirtMat.
        /// </summary>
        private async void LoadDirtyMat()
        {
            var t = await AppCore.Res.LoadAsync<Material>("writestep_eatfood.seg/material/spritemat.mat", Token);
            // Skipped after disposal so a late load does not write into a torn-down item.
            if (!IsDisposed) dirtyMatOri = t.Result;
        }

        public override void Init(Animator sa, float eatD, Transform st, Camera cam, GameObject de, GameObject ee)
        {
            base.Init(sa, eatD, st, cam, de, ee);
            LoadTexes(spriteIndex);
            if (!spriteName.Contains("太一")) LoadAnim();
        }

        private async void LoadTexes(int index)
        {
            string[] array = new string[]{
                "writestep_eatfood.seg/texture/drttex/taiyi.png",
                "writestep_eatfood.seg/texture/drttex/xinyuehu.png",
                "writestep_eatfood.seg/texture/drttex/fangritu.png",
                "writestep_eatfood.seg/texture/drttex/mengbao.png",
                "writestep_eatfood.seg/texture/drttex/dongzhi.png"};
            // Polls each frame until the template arrives, so Init may run before LoadDirtyMat
            // finishes; disposal also ends the wait, and the next line then returns.
            if (null == dirtyMatOri) await UniTask.WaitUntil(() => null != dirtyMatOri || IsDisposed);
            if (IsDisposed) return;
            // Created even when index is out of range, because Feedback and ResetItem tween and
            // reset this material regardless of whether a texture was applied.
            if (null == _dirtMat) _dirtMat = new Material(dirtyMatOri);
            // Five paths, so only spriteIndex 0 to 4 loads an overlay; any other value leaves the
            // renderers unchanged.
            if (index >= 0 && index < array.Length)
            {
                // SuppressCancellationThrow turns a cancelled Token into a result instead of an
                // exception, so res.Result is null on cancel and the check below skips it.
                var res = await AppCore.Res.LoadAsync<Texture>(array[index], Token)
                                  .AsUniTask(true)
                                  .SuppressCancellationThrow();
                if (!IsDisposed && null != res.Result)
                {
                    ApplyTextureToMeshRenderers(res.Result.Result);
                }
            }
        }

        private void ApplyTextureToMeshRenderers(Texture texture)
        {
            // 太一是合起来的
            if (spriteName.Contains("太一"))
            {
                // For 太一 the body and hair are separate meshes, so both receive the overlay; for
                // others the mesh is named after the character itself.
                var list = new string[] { "XiaoDiDa_body" , "XiaoDiDa_toufa" };
                for (int i = 0; i < list.Length; i++){
                    ChangeMaterial(GetSkinnedMeshRenderer(SpriteTrans.transform, list[i]), texture);
                }
                return;
            }
            ChangeMaterial(GetSkinnedMeshRenderer(SpriteTrans.transform, spriteName), texture);
        }

        private SkinnedMeshRenderer GetSkinnedMeshRenderer(Transform parent, string name)
        {
            SkinnedMeshRenderer skinnedMeshRenderer = GetTransform(parent, name).GetComponent<SkinnedMeshRenderer>();
            return skinnedMeshRenderer;
        }

        private void ChangeMaterial(SkinnedMeshRenderer rd, Texture task)
        {
            // Unity's materials getter returns a copy of the array, which is why the edited array
            // is assigned back at the end.
            Material[] mats = rd.materials;
            // Each call overwrites the shared material's _MainTex, so with two renderers only the
            // last one's texture stays on it; the property block below restores each renderer's
            // own base texture for slot 0.
            _dirtMat.SetTexture("_MainTex", mats[0].GetTexture("_MainTex"));
            var block = new MaterialPropertyBlock();
            block.SetTexture("_MainTex", mats[0].GetTexture("_MainTex"));
            rd.SetPropertyBlock(block, 0);
            // The loaded texture becomes the second layer that _Transitions fades in over the base
            // texture.
            _dirtMat.SetTexture("_MainTex2", task);
            mats[0] = _dirtMat;
            rd.materials = mats;
        }

        public override void ResetItem()
        {
            base.ResetItem();
            BubbleAnim.gameObject.SetActive(false);
            BubbleEffect.SetActive(false);
            BubbleEffect.transform.SetParent(transform);
            // Null until LoadTexes gets past its wait, so a reset before loading ends has no
            // overlay to clear.
            if (null != _dirtMat)
            {
                // Kills any running _Transitions tween on this material first, otherwise a fade
                // still in progress would overwrite the zero set next.
                _dirtMat.DOKill();
                _dirtMat.SetFloat("_Transitions", 0f);
            }
        }

        public override void GetReady()
        {
            base.GetReady();
            // Wraps the current controller so the character's clips can replace the two 太一 bubble
            // clips by name. For 太一 both fields stay null, and a null override leaves the
            // controller's own clip in place.
            AnimatorOverrideController buble = new AnimatorOverrideController(BubbleAnim.runtimeAnimatorController);
            BubbleAnim.runtimeAnimatorController = buble;
            buble["Bubble_taiyi_dj"] = _playAnim;
            buble["Bubble_taiyi_dj_idle"] = _idleAnim;
            // Places the bubble on the character so it plays at the character's position and
            // facing.
            BubbleAnim.transform.position = SpriteTrans.position;
            BubbleAnim.transform.rotation = SpriteTrans.rotation;
        }

        private async void LoadAnim()
        {
            var task = new UniTask<IRes<AnimationClip>>[2];
            // Only four names have clips; 太一 never reaches here because Init skips LoadAnim for
            // it.
            switch (spriteName)
            {
                case "心月狐":
                    task[0] = AppCore.Res.LoadAsync<AnimationClip>("writestep_eatfood.seg/animation/bubble_xinyuehu_dj.anim", Token).AsUniTask(true);
                    task[1] = AppCore.Res.LoadAsync<AnimationClip>("writestep_eatfood.seg/animation/bubble_xinyuehu_dj_idle.anim", Token).AsUniTask(true);
                    break;
                case "房日兔":
                    task[0] = AppCore.Res.LoadAsync<AnimationClip>("writestep_eatfood.seg/animation/bubble_fangritu_dj.anim", Token).AsUniTask(true);
                    task[1] = AppCore.Res.LoadAsync<AnimationClip>("writestep_eatfood.seg/animation/bubble_fangritu_dj_idle.anim", Token).AsUniTask(true);
                    break;
                case "猛豹":
                    task[0] = AppCore.Res.LoadAsync<AnimationClip>("writestep_eatfood.seg/animation/bubble_mengbao_dj.anim", Token).AsUniTask(true);
                    task[1] = AppCore.Res.LoadAsync<AnimationClip>("writestep_eatfood.seg/animation/bubble_mengbao_dj_idle.anim", Token).AsUniTask(true);
                    break;
                case "冬至":
                    task[0] = AppCore.Res.LoadAsync<AnimationClip>("writestep_eatfood.seg/animation/bubble_dongzhi_dj.anim", Token).AsUniTask(true);
                    task[1] = AppCore.Res.LoadAsync<AnimationClip>("writestep_eatfood.seg/animation/bubble_dongzhi_dj_idle.anim", Token).AsUniTask(true);
                    break;
            }
            // WhenAll runs both loads together; Item2 holds the two results in order, play first
            // and idle second.
            var r = await UniTask.WhenAll(task).SuppressCancellationThrow();
            var result = r.Item2;
            if (IsDisposed) return;
            _playAnim = result[0].Result;
            _idleAnim = result[1].Result;
        }

        protected override IEnumerator Feedback(Action finish)
        {
            float mouth;
            // Without a character animator the bubble setup is skipped, but the timed sounds and
            // overlay steps below still run.
            if (null != SpriteAnimator)
            {
                BubbleAnim.gameObject.SetActive(true);
                SpriteAnimator.SetTrigger("PlayBubble");
                BubbleAnim.SetTrigger("Play");
                // Parented to the mouth so the burst follows the head while the animation moves
                // it; local values are reset so it sits exactly at the mouth.
                BubbleEffect.transform.SetParent(_mouth);
                BubbleEffect.transform.localPosition = Vector3.zero;
                BubbleEffect.transform.localEulerAngles = Vector3.zero;
                BubbleEffect.transform.localScale = Vector3.one;
                // The second child's offset, rotation and scale come from EffectIdentity per
                // sprite name, so each character's burst lines up with its own face.
                Transform child = BubbleEffect.transform.GetChild(1);
                EffectIdentity effectIdentity = child.GetComponent<EffectIdentity>();
                EffectIdentity.TransformInfo transformInfo = effectIdentity.GetTransformInfo(spriteName);
                child.localPosition = transformInfo.localPosition;
                child.localEulerAngles = transformInfo.eulerAngles;
                child.localScale = transformInfo.localScale;
            }
            mouth = 0f;
            if (null != _playAnim)
            {
                // With a loaded clip the total wait matches the character's bubble animation
                // length; the fallback below applies to 太一 or when the clip load has not finished.
                clipDuratin = _playAnim.length;
            }
            else
            {
                clipDuratin = 3.83f;
            }
            // Each case waits, plays its sound, shows the burst, fades the overlay in over 0.1 s,
            // holds 1.2 s, then fades it out over 0.5 s. For 心月狐 the waits are 0.6 + 1.45 + 0.1 +
            // 1.2 = 3.35 s, and mouth is set to 3.4.
            switch (spriteName)
            {
                case "太一":
                    Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty188.ogg");
                    yield return Coro.Wait(1.5f);
                    BubbleEffect.SetActive(true);
                    // SetLink ties the tween to this GameObject so destroying it also kills the
                    // tween.
                    _dirtMat.DOFloat(1f, "_Transitions", 0.1f).SetLink(gameObject);
                    yield return Coro.Wait(1.2f);
                    _dirtMat.DOFloat(0f, "_Transitions", 0.5f).SetLink(gameObject);
                    mouth = 3.2f;
                    break;
                case "心月狐":
                    yield return Coro.Wait(0.6f);
                    Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty182.ogg");
                    yield return Coro.Wait(1.45f);
                    BubbleEffect.SetActive(true);
                    yield return Coro.Wait(0.1f);
                    _dirtMat.DOFloat(1f, "_Transitions", 0.1f).SetLink(gameObject);
                    yield return Coro.Wait(1.2f);
                    _dirtMat.DOFloat(0f, "_Transitions", 0.5f).SetLink(gameObject);
                    mouth = 3.4f;
                    break;
                case "房日兔":
                    Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty158.ogg");
                    yield return Coro.Wait(1.9f);
                    BubbleEffect.SetActive(true);
                    yield return Coro.Wait(0.2f);
                    _dirtMat.DOFloat(1f, "_Transitions", 0.1f).SetLink(gameObject);
                    yield return Coro.Wait(1.2f);
                    _dirtMat.DOFloat(0f, "_Transitions", 0.5f).SetLink(gameObject);
                    mouth = 3.3f;
                    break;
                case "猛豹":
                    yield return Coro.Wait(0.3f);
                    Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty185.ogg");
                    yield return Coro.Wait(1.9f);
                    BubbleEffect.SetActive(true);
                    yield return Coro.Wait(0.2f);
                    _dirtMat.DOFloat(1f, "_Transitions", 0.1f).SetLink(gameObject);
                    yield return Coro.Wait(1.2f);
                    _dirtMat.DOFloat(0f, "_Transitions", 0.5f).SetLink(gameObject);
                    mouth = 3.6f;
                    break;
                case "冬至":
                    Sound.Play("writestep_eatfood.seg/audio/sound/sfxcgxzty191.ogg");
                    yield return Coro.Wait(2f);
                    BubbleEffect.SetActive(true);
                    yield return Coro.Wait(0.2f);
                    _dirtMat.DOFloat(1f, "_Transitions", 0.1f).SetLink(gameObject);
                    yield return Coro.Wait(1.2f);
                    _dirtMat.DOFloat(0f, "_Transitions", 0.5f).SetLink(gameObject);
                    mouth = 3.4f;
                    break;
            }
            // Waits out the rest of the clip before finishing; with the fallback 3.83 and mouth
            // 3.4 for 心月狐, the final wait is 0.43 s.
            yield return Coro.Wait(clipDuratin - mouth);
            finish();
            // isFinish is checked after finish has run, so the character returns to Idle only when
            // the step is not over yet.
            if (!isFinish && null != SpriteAnimator) SpriteAnimator.SetTrigger("Idle");
        }

        protected EatBubbleForWrite(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Objects are looked up by exact name under this item's transform, so renaming them in
            // the scene breaks these lookups.
            BubbleAnim = BaseView.FindObject("汉字新字教学@泡泡_NOani_0", transform).GetComponent<Animator>();
            BubbleEffect = BaseView.FindObject("泡泡糖破裂特效", transform);
            EatItem = BaseView.FindObject("泡泡糖", transform);
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
