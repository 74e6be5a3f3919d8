/*
 * A single egg widget. It records whether a monster has claimed or dirtied it, swaps its texture
 * when dirtied, turns its dirt effect toward an incoming monster, and hatches its sprite on
 * success. Init must run before SetDirty, because SetDirty writes to the material cached there.
 */
using App.Main;
using Babybus.Evo.Paint;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x571f
{

    /// <summary>
    /// 新字教学1交互——保护精灵蛋交互生成蛋
    /// </summary>
    public class SpriteEgg : BaseWidgetWithSObject
    {

        public Transform Egg { get; private set; }

        public Renderer EggRenderer { get; private set; }

        public Animator EggAnim { get; private set; }

        public Transform Sprite { get; private set; }

        public Animator SpriteAnim { get; private set; }

        public Texture dirtyTex;

        /// <summary>
        /// Set by SetDirty and never cleared here; the controller counts it to decide success or
        /// failure.
        /// </summary>
        public bool isDirty = false;

        /// <summary>
        /// Set by the controller when a monster targets this egg, so later monsters choose another;
        /// never cleared here.
        /// </summary>
        public bool isGetAimed = false;

        public Transform GetDirtEffect { get; private set; }
        Material _eggMat;
        public void Init()
        {
            // Renderer.material yields this renderer's own material instance, so the texture swap
            // changes only this egg.
            _eggMat = EggRenderer.material;
        }


        /// <summary>
        /// 设置精灵蛋为脏蛋
        /// </summary>
        public void SetDirty()
        {
            _eggMat.SetTexture("_MainTex", dirtyTex);
            isDirty = true;
        }
        public void SpriteComeOut()
        {
            ChineseCharacterUtility.StartCor(RefSObject, PlayComeOut());
        }

        IEnumerator PlayComeOut()
        {
            // A wobble of +10, -20, +20 and -10 degrees around z nets zero rotation. One loop
            // lasts 0.36 s, so two loops take 0.72 s and finish within the 0.8 s wait. SetLink
            // ties each tween to its GameObject's lifetime.
            DOTween.Sequence()
                .SetLink(gameObject)
                .Append(Egg.DOBlendableLocalRotateBy(Vector3.forward * 10, 0.06f).SetLink(Egg.gameObject).SetEase(Ease.Linear))
                .Append(Egg.DOBlendableLocalRotateBy(Vector3.forward * -20, 0.12f).SetLink(Egg.gameObject).SetEase(Ease.Linear))
                .Append(Egg.DOBlendableLocalRotateBy(Vector3.forward * 20, 0.12f).SetLink(Egg.gameObject).SetEase(Ease.Linear))
                .Append(Egg.DOBlendableLocalRotateBy(Vector3.forward * -10, 0.06f).SetLink(Egg.gameObject).SetEase(Ease.Linear))
                .SetLoops(2);

            yield return Coro.Wait(0.8f);

            EggAnim.enabled = true;

            // The sprite starts at zero scale, is activated when the scale tween begins after 0.1
            // s, and grows for 0.3 s.
            Sprite.localScale = Vector3.zero;
            Sprite.DOScale(1.0f, 0.3f).SetLink(Sprite.gameObject).SetEase(Ease.Linear).SetDelay(0.1f).OnStart(() =>
            {
                Sprite.gameObject.SetActive(true);
            });

            Audio.Sound.Play("z_0x571f.seg/audio/sound/sfxcgxztu04707.ogg", false);

            yield return Coro.Wait(0.3f);
            // The egg mesh is hidden 0.3 s into the hatch, while the sprite is still finishing its
            // growth.
            EggRenderer.gameObject.SetActive(false);
        }

        public void PlaySpriteIdle()
        {
            SpriteAnim.SetTrigger("Idle");
        }

        public void PlayGetDirtEffect(Vector3 pos)
        {
            // Using the effect's own height makes LookAt turn it only horizontally toward the
            // monster.
            Vector3 point = new Vector3(pos.x, GetDirtEffect.position.y, pos.z);
            GetDirtEffect.LookAt(point);
            GetDirtEffect.gameObject.SetActive(true);
            App.Main.EffectManager.ShowHolders(GetDirtEffect.gameObject.name, GetDirtEffect.gameObject);



        }


        protected SpriteEgg(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The widget's own transform is the egg that the hatch wobble rotates.
            Egg = transform;
            EggRenderer = BaseView.FindObject("第15课道具-精灵蛋-绿", transform).GetComponent<Renderer>();
            EggAnim = gameObject.GetComponent<Animator>();
            Sprite = BaseView.FindObject("汉字新字教学@小精灵_NOani_0", transform).transform;
            SpriteAnim = BaseView.FindObject("汉字新字教学@小精灵_NOani_0", transform).GetComponent<Animator>();
            GetDirtEffect = BaseView.FindObject("扑蛋效果", transform).transform;
        }
        public void FindOutside(Transform outParent)
        {
        }

    }

}
