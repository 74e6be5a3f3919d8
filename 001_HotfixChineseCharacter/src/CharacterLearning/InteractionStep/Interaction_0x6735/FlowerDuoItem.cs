/*
 * Drives one flower character in this interaction. Child objects are looked up once. SetData
 * supplies the shared happy effect, a swap texture and a delay. The other methods move the flower
 * with DOTween, set Animator triggers and play sounds. Each tween is linked to the flower's
 * GameObject, so it stops if that object is destroyed.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6735
{
    public class FlowerDuoItem : BaseWidgetWithSObject
    {
        public Renderer Renderer { get; private set; }

        public Transform Flower { get; private set; }

        public float happyDelay = 0.8f;

        [SerializeField]
        public GameObject happyEffect;

        [SerializeField]
        public Texture changeTex;

        public Animator Anim { get; private set; }

        private Material _mat;

        protected FlowerDuoItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Flower = transform;
            // Both lookups are relative to this widget's transform, so the prefab must keep these
            // child paths.
            Anim = BaseView.FindObject("汉字新字教学@_NOani_0", transform).GetComponent<Animator>();
            Renderer = BaseView.FindObject("汉字新字教学@_NOani_0/30课-花朵精灵", transform).GetComponent<Renderer>();
        }

        public FlowerDuoItem SetData(Interaction_0x6735_Widget widget, Texture changeTex, float happyDelay)
        {
            // The effect object comes from the widget, so several flowers can share it. The method
            // returns this so the call can be chained after construction.
            happyEffect = widget.HappyEffect;
            this.changeTex = changeTex;
            this.happyDelay = happyDelay;
            return this;
        }

        public void SetPosAndRot(Vector3 p, Vector3 r)
        {
            Flower.position = p;
            Flower.eulerAngles = r;
        }

        public void MoveToPoint(Transform parent, float d)
        {
            // Reparenting keeps the world position. The local position then tweens to zero, so the
            // flower slides onto the parent's origin over d seconds.
            Flower.SetParent(parent);
            Flower.DOLocalMove(Vector3.zero, d)
                .SetEase(Ease.Linear)
                .SetLink(Flower.gameObject);
        }

        public void JumpToHole(Transform parent, Vector3 p, float d)
        {
            Flower.SetParent(parent);
            Vector3[] a =
            {
                Flower.position,
                default,
                p
            };
            // The middle control point lies 30% of the way to the target and 1.4 units higher,
            // which gives an arc. For example, from (0,0,0) to (10,0,0) it is (3,1.4,0).
            a[1] = a[0] + (a[2] - a[0]) * 0.3f + Vector3.up * 1.4f;
            Flower.DOPath(a, d, PathType.CatmullRom, PathMode.Full3D, gizmoColor: default)
                .SetEase(Ease.Linear)
                .SetLink(Flower.gameObject);
            // The rotation eases to the parent's orientation over the same duration as the path.
            Flower.DOLocalRotate(Vector3.zero, d)
                .SetEase(Ease.Linear)
                .SetLink(Flower.gameObject);
            Audio.Sound.Play("z_0x6735.seg/audio/sound/sfxcgxzduo11502.ogg", false);
        }

        public void PlayIdle()
        {
            Anim.SetTrigger("Idle");
        }

        public void PlayJump()
        {
            Anim.SetTrigger("Jump");
        }

        public void PlayDown(bool isHappy = true)
        {
            Anim.SetTrigger("Down");
            if (!isHappy)
                return;
            // After happyDelay seconds the effect is placed at the flower's x and z, at height
            // 0.52, facing 180 degrees. Turning it off and then on re-enables it even if an
            // earlier call left it active.
            ChineseCharacterUtility.Invoke(RefSObject, happyDelay, new Action(() =>
            {
                happyEffect.SetActive(false);
                happyEffect.transform.position =
                    new Vector3(Flower.position.x, 0.52f, Flower.position.z);
                happyEffect.transform.eulerAngles = new Vector3(0, 180f, 0);
                happyEffect.SetActive(true);
                Audio.Sound.Play("z_0x6735.seg/audio/sound/sfxcgxzduo11503.ogg", false);
            }));
        }

        public void ChangeMat()
        {
            // Without a swap texture the material is left unchanged.
            if (null != changeTex)
            {
                // A new Material copied from the current one gets the texture and is assigned back
                // to this renderer.
                _mat = new Material(Renderer.material);
                _mat.SetTexture("_MainTex", changeTex);
                Renderer.material = _mat;
            }
        }

        public void SetIsInHole(bool isInHole)
        {
            Anim.SetBool("IsInHole", isInHole);
        }

        public void Hide()
        {
            // The flower is hidden by moving it far below the scene, not by deactivating it, so
            // its components keep running.
            Flower.position = Vector3.up * -100f;
        }

        public void StopAnimation()
        {
            // Speed zero freezes the Animator on its current frame. Nothing here restores it.
            Anim.speed = 0;
        }
    }
}
