/*
 * Pooled fire pickup that sits in a bush, hops out and flies along curved paths. Movement uses
 * DOTween paths and scale tweens with SetLink tied to the fire object. ResetItem runs when the
 * item is recycled: it parks the fire 100 units below its parent, restores full scale and layer 0,
 * and turns off the effect. SetPos keeps the effect's active state and its EffectManager holders
 * in step.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x706b
{
    public class FireItem : ItemInPoolBaseWidget
    {
        public Transform Fire { get; private set; }
        public GameObject FireEffect { get; private set; }

        protected FireItem(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            Fire = transform;
            FireEffect = BaseView.FindObject("汉字新字教学@火_火苗_待机/火焰特效", transform);
        }

        public void FindOutside(Transform outParent)
        {
        }

        /// <summary>
        /// Zero scale makes it invisible without deactivating it; Show tweens it back to full size.
        /// </summary>
        public void Hide()
        {
            Fire.localScale = Vector3.zero;
        }
        
        public void Show()
        {
            Fire.DOScale(Vector3.one, 0.5f).SetLink(Fire.gameObject);
        }

        public override void ResetItem()
        {
            base.ResetItem();
            Fire.localScale = Vector3.one;
            Fire.localPosition = Vector3.up * -100;
            ChineseCharacterUtility.ChangeLayer(Fire.transform, 0);
            App.Main.EffectManager.HideHolders(FireEffect.name, FireEffect);
            FireEffect.SetActive(false);
        }

        public void SetPos(Vector3 pos, bool showEffect = true)
        {
            Fire.position = pos;
            FireEffect.SetActive(showEffect);
            if (showEffect)
            {
                App.Main.EffectManager.ShowHolders(FireEffect.name, FireEffect);
            }
            else
            {
                App.Main.EffectManager.HideHolders(FireEffect.name, FireEffect);
            }
        }

        /// <summary>
        /// Builds a three-point Catmull-Rom path whose middle point lies rate of the way to pos,
        /// lifted by height. For example, from (0,0,0) to (4,0,0) with rate 0.7 and height 1.5, the
        /// middle point is (2.8,1.5,0). Scale tweens in parallel with the same delay and duration,
        /// and the callback fires when the path ends.
        /// </summary>
        public void MoveTo(Vector3 pos, float scale = 1, float duration = 0.5f, float delay = 0.5f, System.Action<FireItem> callback = null, float rate = 0.7f, float height = 1.5f)
        {
            var paths = new Vector3[3];
            paths[0] = Fire.position;
            paths[2] = pos;
            paths[1] = (paths[2] - paths[0]) * rate + Vector3.up * height + paths[0];
            Fire.DOPath(paths, duration, PathType.CatmullRom).SetDelay(delay).OnComplete(() => callback?.Invoke(this)).SetLink(Fire.gameObject);
            Fire.DOScale(scale, duration).SetDelay(delay).SetLink(Fire.gameObject);
        }

        /// <summary>
        /// Hops the fire along a fixed offset of (0.2, 0.8, -0.9) over 0.5 s, with the arc's middle
        /// point half way and one unit up, and plays the hop sound.
        /// </summary>
        public void JumpOut(System.Action<FireItem> callback = null)
        {
            var paths = new Vector3[3];
			paths[0] =Fire.position;
			paths[2] =Fire.position + new Vector3(0.2f, 0.8f, -0.9f);
			paths[1] =(paths[2] - paths[0]) * 0.5f + Vector3.up + paths[0];
			Fire.DOPath(paths, 0.5f, PathType.CatmullRom).OnComplete(() => callback?.Invoke(this)).SetLink(Fire.gameObject);
			Audio.Sound.Play("z_0x706b.seg/audio/sound/sfxcgxzhuo04603.ogg", false);
        }
    }
}
