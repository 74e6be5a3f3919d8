/*
 * Plays a bone gift sequence: the bone grows at a given point, flies along an arc into the
 * sprite's mouth, and the sprite eats it. The sprite is then swapped for a dog model behind a
 * transition effect for a fixed time before being restored. Init sets the scale and effects after
 * InitFinder has located the dog, bone and effect objects. PlayCor runs the timed coroutine and
 * calls finish at its end, and Stop undoes the swap and parks the bone.
 */
using System.Collections;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Playables;
using DG.Tweening;
using System;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class PlayBoneForWrite : PlayItemForWriteBase
    {
        /// <summary>
        /// How long the dog stays shown before the sprite is restored.
        /// </summary>
        private float _delay = 3.9f;
        public GameObject Dog { get; private set; }
        public Transform Bone { get; private set; }
        public GameObject ChangeEffect { get; private set; }

        protected PlayBoneForWrite(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            Dog = BaseView.FindObject("汉字新字教学@狗_NOani_0", transform);
            Bone = BaseView.FindObject("骨头", transform).transform;
            ChangeEffect = BaseView.FindObject("变成动物过度特效", transform);
        }

        /// <summary>
        /// Bone must already be assigned by InitFinder, because both effects are looked up under
        /// it.
        /// </summary>
        public override void Init(Camera uiCam, float speed, Transform spritePoint)
        {
            base.Init(uiCam, speed, spritePoint);
            _inBoxScale = 2.6f;
            showDuration = 1.5f;
            showContainEffect = Bone.Find("礼物展示特效").gameObject;
            _trailEffect = Bone.Find("礼物展示特效_道具拖尾").gameObject;
        }

        protected override IEnumerator PlayCor(Vector3 pos, Action finish)
        {
            yield return null;
            _spriteAnimator.SetTrigger("Idle");
            Bone.localPosition = Vector3.up * -100f;
            // Ends without calling finish when there is no sprite prefab.
            if (null == (UnityEngine.Object)_spritePrefab) yield break;
            ChineseCharacterUtility.ChangeLayer(_spritePrefab.transform, 13);
            pos += _offset;
            Bone.position = pos;
            Bone.localScale = Vector3.zero;
            Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty060.ogg");
            yield return Coro.Wait(0.2f);
            Bone.DOScale(_inBoxScale, 0.5f).SetEase(Ease.OutBack).SetLink(Bone.gameObject);
            yield return Coro.Wait(showDuration);
            // The flight ends at the sprite's mouth transform as it is at this moment, and the
            // control point sits midway and 1.1 units higher, as in the balloon flight.
            Transform mouth = GetTransform(_spritePrefab.transform, "mouth");
            Vector3 target = mouth.position;
            float duration = 0.5f;
            Vector3 start = pos;
            Vector3 end = target;
            Vector3 mid = start + (end - start) * 0.5f + Vector3.up * 1.1f;
            Vector3[] path = new Vector3[] { start, mid, end };
            App.Main.EffectManager.ShowHolders("礼物展示特效_道具拖尾", _trailEffect);
            Bone.DOPath(path, duration, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear).SetLink(Bone.gameObject);
            Bone.DOScale(1f, duration).SetEase(Ease.Linear).SetLink(Bone.gameObject);
            // The eat trigger fires 0.1 s before the 0.5 s flight ends, so eating starts as the
            // bone arrives.
            yield return Coro.Wait(duration - 0.1f);
            _spriteAnimator.SetTrigger("PlayEat");
            yield return Coro.Wait(0.1f);
            App.Main.EffectManager.HideHolders("礼物展示特效_道具拖尾", _trailEffect);
            Bone.DOKill();
            Bone.localPosition = Vector3.up * -100f;
            yield return Coro.Wait(1f);
            _spritePrefab.SetActive(false);
            Dog.SetActive(true);
            // The transition effect is placed 0.2 units below the sprite and scaled 2.1 for the
            // change into the dog, then 3.5 for the change back.
            ChangeEffect.transform.position = _spritePrefab.transform.position - Vector3.up * 0.2f;
            float scale = 2.1f;
            ChangeEffect.transform.localScale = Vector3.one * scale;
            App.Main.EffectManager.ShowHolders("变成动物过度特效", ChangeEffect);
            ChineseCharacterUtility.ChangeLayer(ChangeEffect.transform, 13);
            Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty077.ogg");
            Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty078.ogg");
            // From the first frame the sequence reaches this wait after 0.2 + 1.5 + 0.4 + 0.1 + 1
            // = 3.2 s, and the sprite is restored 3.9 s later.
            yield return Coro.Wait(_delay);
            scale = 3.5f;
            ChangeEffect.transform.localScale = Vector3.one * scale;
            // The effect is hidden and shown again at the larger scale for the return change
            // instead of being left running.
            App.Main.EffectManager.HideHolders("变成动物过度特效", ChangeEffect);
            App.Main.EffectManager.ShowHolders("变成动物过度特效", ChangeEffect);
            Audio.Sound.Play("writestep_playgift.seg/audio/sound/sfxcgxzty077.ogg");
            _spritePrefab.SetActive(true);
            Dog.SetActive(false);

            ChineseCharacterUtility.ChangeLayer(_spritePrefab.transform, 0);
            finish();
            if (!isFinished)
            {
                _spriteAnimator.SetTrigger("Idle");
            }
        }

        /// <summary>
        /// Shows the sprite and hides the dog so an interrupted swap is undone. The casts to
        /// UnityEngine.Object make the null checks treat destroyed objects as missing.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            if (null != (UnityEngine.Object)_spritePrefab) _spritePrefab.SetActive(true);
            if (null != (UnityEngine.Object)Dog) Dog.SetActive(false);
            if (Bone)
            {
                Bone.DOKill();
                Bone.localPosition = Vector3.up * -100f;
            }
            if (null != (UnityEngine.Object)ChangeEffect)
            {
                App.Main.EffectManager.HideHolders("变成动物过度特效", ChangeEffect);
            }
        }

        public void FindOutside(Transform outParent)
        {

        }
    }
}
