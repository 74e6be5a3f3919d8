/*
 * Drives the gift box and DiDa objects of this scene. It finds child objects by path, plays
 * animator triggers, effects and sounds on timed DOTween sequences, and moves DiDa along a path.
 * It also draws a live shadow through a camera that renders into a texture. InitFinder sets the
 * objects that Initialize and every other method use, so it has to run first. The shadow mesh
 * shows the shadow camera's output, and a looping tween places it under FollowTarget between
 * ShadowStartFollow and ShadowStopFollow. FinishAnimation chains swim, open, jumps, a camera move
 * and layer swaps into one timeline and calls back near its end.
 */
using System;
using App.Main;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class SpiritCtrlWidget : BaseWidget
    {
        public GameObject DiDaObj { get; private set; }
        public GameObject GiftBoxObj { get; private set; }
        public GameObject ShadowCamera { get; private set; }
        public Transform FollowTarget { get; private set; }
        public GameObject MouthMask { get; private set; }
        public GameObject InPathParent { get; private set; }
        public Camera ShadowCamera_Camera { get; private set; }

        public GameObject Tong_yong_shui_hua_xiao_guo02 { get; private set; }
        public GameObject She_dui_li_wu_he_shui_hua_te_xiao { get; private set; }
        public GameObject JumpOutEffect1 { get; private set; }
        public GameObject JumpOutEffect2 { get; private set; }
        public GameObject JumpOutEffect3 { get; private set; }

        private GameObject _diDaEffect;
        private Animator _giftBoxAnim;
        private Animator _diDaAnim;
        private GameObject _shadowObj;
        /// <summary>
        /// Looping tween created by ShadowStartFollow; it stays null until that first call, which
        /// ShadowStopFollow checks for.
        /// </summary>
        private Tween _shadowFollowTween;
        private SkinnedMeshRenderer _tunTunRenderer;
        /// <summary>
        /// Travel speed along the entry path in units per second; PlayPath divides the path length
        /// by it.
        /// </summary>
        public float _speed;

        protected override void Initialize()
        {
            _speed = 10.0f;
            // This looks up the same child that FinishAnimation finds again as its body, so both
            // affect one object.
            _tunTunRenderer = FindObject("汉字主版本_通用_新吞吞怪", GiftBoxObj.transform)
                .GetComponent<SkinnedMeshRenderer>();
            _giftBoxAnim = GiftBoxObj.GetComponent<Animator>();
            _diDaAnim = DiDaObj.GetComponent<Animator>();
            LoadShadowCamera();
        }

        /// <summary>
        /// The shadow stays hidden while the texture loads and is shown again afterwards even if
        /// loading failed, leaving the camera unassigned in that case.
        /// </summary>
        async void LoadShadowCamera()
        {
            _shadowObj = ShadowCamera.transform.parent.gameObject;
            ShadowSwitch(false);
            IRes<RenderTexture> texRes =
                await AppCore.Res.LoadAsync<RenderTexture>("opengiftshootingpolo.seg/texture/shadow.rendertexture",
                    Token);
            if (texRes.IsLoaded)
            {
                RenderTexture tex = texRes.Result;
                Camera shadowCam = ShadowCamera_Camera;
                // The same render texture becomes the mesh's _MainTex and the camera's target, so
                // the mesh displays whatever the shadow camera renders.
                _shadowObj.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", tex);
                shadowCam.targetTexture = tex;
                shadowCam.enabled = true;
            }

            ShadowSwitch(true);
        }

        /// <summary>
        /// Path points are the world positions of InPathParent's children in sibling order, and the
        /// returned duration lets callers wait for the move to end. If there are no children,
        /// arr[0] throws.
        /// </summary>
        public float PlayPath()
        {
            Transform parentTf = InPathParent.transform;
            Vector3[] arr = new Vector3[parentTf.childCount];
            float dis = 0;
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = parentTf.GetChild(i).position;
                if (i > 0)
                {
                    dis += Vector3.Distance(arr[i], arr[i - 1]);
                }
            }

            // Example: points (0,0,0), (3,0,4) and (3,0,10) give 5 + 6 = 11 units, so at speed 10
            // the move lasts 1.1 seconds.
            float durTime = dis / _speed;
            Transform didaTf = DiDaObj.transform;
            // DiDa snaps to the first point before the tween starts, so the curve never begins
            // from its old position.
            didaTf.position = arr[0];
            didaTf.DOPath(arr, durTime, PathType.CatmullRom, PathMode.Full3D).SetLink(DiDaObj);
            return durTime;
        }

        public void GiftBoxDoEnter()
        {
            _giftBoxAnim.SetTrigger("Enter");
            // The first sound plays 3.5 s after the trigger. The second sound and the effect
            // restart play at 4.14 s.
            DOTween.Sequence()
                .AppendInterval(3.5f)
                .AppendCallback(() => { Audio.Sound.Play("opengiftshootingpolo.seg/audio/sound/sfxcggg01129.ogg"); })
                .AppendInterval(0.64f)
                .AppendCallback(() =>
                {
                    Audio.Sound.Play("opengiftshootingpolo.seg/audio/sound/sfxcggg01130.ogg");
                    EffectManager.HideHolders(Tong_yong_shui_hua_xiao_guo02.name, Tong_yong_shui_hua_xiao_guo02);
                    EffectManager.ShowHolders(Tong_yong_shui_hua_xiao_guo02.name, Tong_yong_shui_hua_xiao_guo02);
                })
                .SetLink(Tong_yong_shui_hua_xiao_guo02);
        }

        public void ShadowStopFollow()
        {
            // Without this check, calling it before ShadowStartFollow would dereference null; the
            // field is not cleared after Kill.
            if (_shadowFollowTween != null)
            {
                _shadowFollowTween.Kill();
            }
        }

        public void ShadowSwitch(bool isEnable)
        {
            _shadowObj.SetActive(isEnable);
        }

        public void ShadowStartFollow()
        {
            // The tween moves the shadow object's parent, not the shadow itself, so any local
            // offset of the shadow is kept.
            Transform tf = _shadowObj.transform.parent;
            // Every 0.01 s, with endless loops (-1), the parent is set to FollowTarget's x and z
            // at a fixed height of 0.095. It runs until it is killed, for example by
            // ShadowStopFollow.
            _shadowFollowTween = DOTween.Sequence()
                .AppendInterval(0.01f)
                .AppendCallback(() =>
                {
                    var pos = FollowTarget.position;
                    pos.y = 0.095f;
                    tf.position = pos;
                })
                .SetLoops(-1).SetLink(_shadowObj).SetLink(FollowTarget.gameObject);
        }

        public void GiftBoxDoScared()
        {
            _giftBoxAnim.SetTrigger("Scared");
            EffectManager.HideHolders(She_dui_li_wu_he_shui_hua_te_xiao.name, She_dui_li_wu_he_shui_hua_te_xiao);
            EffectManager.ShowHolders(She_dui_li_wu_he_shui_hua_te_xiao.name, She_dui_li_wu_he_shui_hua_te_xiao);
            Audio.Sound.Play("opengiftshootingpolo.seg/audio/sound/sfxcggg01136.ogg");
        }

        public void GiftBoxDoOpen()
        {
            _giftBoxAnim.SetTrigger("Open");
            _tunTunRenderer.material.renderQueue = 3001;
        }

        public void GiftBoxDoSwim(Transform groundTf)
        {
            // The mask is turned off before the swim trigger and effects.
            MouthMask.SetActive(false);
            _giftBoxAnim.SetTrigger("Swim");
            EffectManager.ShowHolders(JumpOutEffect1.name, JumpOutEffect1);
            EffectManager.ShowHolders(JumpOutEffect2.name, JumpOutEffect2);
            EffectManager.ShowHolders(JumpOutEffect3.name, JumpOutEffect3);
            // The ParticleSystem at child 0, grandchild 2 of JumpOutEffect3 must exist. Its
            // collision plane 0 is set to groundTf so the particles hit the ground.
            JumpOutEffect3.transform.GetChild(0).GetChild(2).GetComponent<ParticleSystem>().collision
                .SetPlane(0, groundTf);
        }

        public void DiDaDoTalk()
        {
            _diDaAnim.SetTrigger("Talk");
        }

        /// <summary>  
        /// 结束动画
        /// </summary>  
        public void FinishAnimation(Transform cameraTf, Transform groundTf, Action callback)
        {
            // Timeline from the call: 0 s swim plus a 1 s move, 1 s open and jump to z -5, 1.15 s
            // shadow on and following, 1.5 s jump to z -10, 2 s camera move, 2.5 s voice. At 4.8 s
            // the body moves to layer 12, following stops and the callback runs. At 5.3 s it moves
            // to layer 13.
            GameObject body = FindObject("汉字主版本_通用_新吞吞怪", GiftBoxObj.transform);
            Audio.Sound.Play("opengiftshootingpolo.seg/audio/sound/sfxcggg01018.ogg");
            DOTween.Sequence()
                .AppendCallback(() =>
                {
                    GiftBoxDoSwim(groundTf);
                    GiftBoxObj.transform.DOLocalMove(new Vector3(0, -0.7f, 2), 1f).SetEase(Ease.Linear)
                        .SetLink(GiftBoxObj);
                })
                .AppendInterval(1f)
                .AppendCallback(() =>
                {
                    GiftBoxDoOpen();
                    GiftBoxObj.transform.DOLocalJump(new Vector3(0, 0, -5), 1, 1, 0.5f).SetLink(GiftBoxObj);
                })
                .AppendInterval(0.15f)
                .AppendCallback(() =>
                {
                    ShadowSwitch(true);
                    ShadowStartFollow();
                })
                .AppendInterval(0.35f)
                .AppendCallback(() =>
                {
                    GiftBoxObj.transform.DOLocalJump(new Vector3(0, 0, -10), 1, 1, 0.5f).SetLink(GiftBoxObj);
                })
                .AppendInterval(0.5f)
                .AppendCallback(() =>
                {
                    cameraTf.DOLocalMove(
                            new Vector3(0, 3.73f, -22.13f),
                            0.8f)
                        .SetLink(cameraTf.gameObject);
                })
                .AppendInterval(0.5f)
                .AppendCallback(() =>
                {
                    Audio.Voice.Play("opengiftshootingpolo.seg/audio/voice/vgg07004.ogg");
                })
                .AppendInterval(2.3f)
                .AppendCallback(() =>
                {
                    body.SetLayer(12);
                    // Mask 4096 + 8192 + 256 = 12544 lets the shadow camera render layers 8, 12
                    // and 13 while the body sits on 12.
                    ShadowCamera_Camera.cullingMask = (1 << 13) | (1 << 12) | (1 << 8);
                    ShadowStopFollow();
                    callback?.Invoke();
                })
                .AppendInterval(0.5f)
                .AppendCallback(() =>
                {
                    body.SetLayer(13);
                    // After this the camera renders layers 8 and 13 only, which still includes the
                    // body on layer 13.
                    ShadowCamera_Camera.cullingMask = (1 << 13) | (1 << 8);
                })
                .SetLink(gameObject).SetLink(body).SetLink(GiftBoxObj).SetLink(ShadowCamera_Camera.gameObject)
                .SetLink(cameraTf.gameObject);
        }

        /// <param name="transform">Widget的Transform</param>
        protected SpiritCtrlWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// GiftBoxObj has to be assigned before FollowTarget, because FollowTarget is searched
        /// under it. ShadowCamera's parent becomes the shadow object in LoadShadowCamera.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();

            DiDaObj = FindObject("太一_NOani_0", transform);
            GiftBoxObj = FindObject("汉字@吞吞怪2.0_NOani_0", transform);
            FollowTarget = FindObject("tuntunguai_1/tuntunguai_2", GiftBoxObj.transform).transform;
            ShadowCamera = FindObject("汉字@吞吞怪2.0_NOani_0/[实时相机投影]/Shadow/Shadow Camera", transform);
            ShadowCamera_Camera = ShadowCamera.GetComponent<Camera>();

            InPathParent = FindObject("入画路径", transform);

            JumpOutEffect1 = FindObject("礼物盒跳出特效_01", transform);
            JumpOutEffect2 = FindObject("礼物盒跳出特效_02", transform);
            JumpOutEffect3 = FindObject("汉字@吞吞怪2.0_NOani_0/礼物盒跳出特效_03", transform);
            MouthMask = FindObject("汉字@吞吞怪2.0_NOani_0/嘴里遮挡", transform);
            Tong_yong_shui_hua_xiao_guo02 = FindObject("汉字@吞吞怪2.0_NOani_0/通用水花效果02", transform);
            She_dui_li_wu_he_shui_hua_te_xiao =
                FindObject("汉字@吞吞怪2.0_NOani_0/tuntunguai_1/tuntunguai_2/tuntunguai_3/tuntunguai_4/zui_up/射对礼物盒水花特效", transform);
        }
    }
}
