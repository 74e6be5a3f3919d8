/*
 * Drives one pooled water ball that flies along a curved path. Initialize loads three colour
 * textures and takes this ball's own material. Init picks a colour and binds a shadow to follow
 * the ball. DoPath animates the ball while the shadow follows and an effect plays. Init must come
 * before DoPath, because DoPath uses the shadow that Init stores. StopPath, PausePath and
 * UnpausePath control the running tween, and ResetItem parks the ball and clears per-use state.
 */
using App.Main;
using DG.Tweening;
using System;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x76fe
{
    public class ColorfulWaterBallItem : ItemInPoolBaseWidget
    {
        public Transform WaterBall { get; private set; }
        public Renderer Rd { get; private set; }

        private EffectHolder _effect;

        public GameObject[] dragEffectObjs;

        public int type;
        public Texture[] colorTexes;

        public UpdateShadowWidget shadow;

        Material _mat;

        protected ColorfulWaterBallItem(Transform transform) : base(transform)
        {
        }

        Tween _path;
        protected override void Initialize()
        {
            base.Initialize();
            // Indexed by the type passed to Init, so that type must be 0, 1 or 2.
            colorTexes = new Texture[3];
            colorTexes[0] = AppCore.Res.Load<Texture>("z_0x76fe.seg/texture/新汉字-新字教学-第7课道具-水球01.jpg").Result;
            colorTexes[1] = AppCore.Res.Load<Texture>("z_0x76fe.seg/texture/新汉字-新字教学-第7课道具-水球02.jpg").Result;
            colorTexes[2] = AppCore.Res.Load<Texture>("z_0x76fe.seg/texture/新汉字-新字教学-第7课道具-水球03.jpg").Result;

            Rd = transform.GetChild(0).GetComponent<MeshRenderer>();

            _effect = transform.GetComponentInChildren<EffectHolder>();

            // Renderer.material gives this renderer its own material instance, so the texture set
            // in Init recolours only this ball.
            _mat = Rd.material;
        }
        public override void ResetItem()
        {
            base.ResetItem();
            WaterBall.localPosition = new Vector3(0, -100, 0);
            shadow = null;
            if (_effect.transform.childCount > 0)
            {
                UnityEngine.Object.Destroy(_effect.transform.GetChild(0).gameObject);
            }
        }

        public void Init(int type, UpdateShadowWidget shadow)
        {
            this.type = type;
            _mat.SetTexture("_MainTex", colorTexes[type]);

            this.shadow = shadow;
            shadow.SetFollowTarget(WaterBall);
        }

        public void DoPath(Vector3[] wps, Action<ColorfulWaterBallItem> onComplete)
        {
            // The ball is snapped to wps[0], so wps needs at least one point, and the shadow is
            // positioned before it is shown.
            WaterBall.position = wps[0];
            shadow.UpdatePos();

            shadow.gameObject.SetActive(true);
            shadow.StartFollow();
            _effect.Stop();
            _effect.Play();

            // A one-second Catmull-Rom path through every waypoint with linear easing; the
            // callback receives this item so the caller can tell which ball finished.
            _path = WaterBall
                .DOPath(wps, 1f, PathType.CatmullRom, PathMode.Full3D, 10)
                .SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    onComplete(this);
                })
                .SetLink(gameObject);
        }
        public void StopPath()
        {
            shadow.StopFollow();
            WaterBall?.DOKill();
        }
        public void PausePath()
        {
            _path.Pause();
        }
        public void UnpausePath()
        {
            _path.PlayForward();
        }
        protected override void InitFinder()
        {
            base.InitFinder();

            WaterBall = transform;
            Rd = BaseView.FindObject("新汉字-新字教学-第7课道具-水球", transform).GetComponent<Renderer>();
        }

        public void FindOutside(Transform outParent)
        {
        }

    }

}
