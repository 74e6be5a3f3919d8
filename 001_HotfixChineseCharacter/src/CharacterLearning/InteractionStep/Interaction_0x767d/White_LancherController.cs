/*
 * Drives the launcher that fires the held projectile (Pre) at sprites. Init captures the resting
 * rotation and the hit callback, then scales the launcher in; LoadCharacterEffects must run before
 * any hit, because a hit reuses the single Effect object it builds. Lanch turns the launcher,
 * fires a clone of Pre onto the target, reports the sprite number, then flies the character effect
 * to the progress-bar icon and sends the progress notifications. HitNone aims toward the mouse
 * click and fires a clone straight out until it is destroyed. Each shot hides and zero-scales Pre,
 * and PlungerShow brings it back after tempShowTime.
 */
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Coro = ILRuntime.Redstone.Coro;
using DG.Tweening;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x767d
{
    public class White_LancherController : BaseWidgetWithSObject
    {
        /// <summary>
        /// Local rotation captured in Init, before any aiming, so SetOriEuler can tween back to it.
        /// </summary>
        private Vector3 _oriEuler;
        /// <summary>
        /// Receives spriteNum 0.2 s after a Lanch shot starts, from DoRotate.
        /// </summary>
        private Action<int> _hitCallBack;
        /// <summary>
        /// Trail instance parented under Effect, so it follows Effect's fly-to-bar tween; it is
        /// visible only during that flight.
        /// </summary>
        private GameObject _tailEffect;
        /// <summary>
        /// True from the start of Lanch until the clone reaches its local target; HitNone does not
        /// change it.
        /// </summary>
        public bool isShot = false;

        /// <summary>
        /// Built hidden by LoadCharacterEffects and reused by every ShowCharacter run.
        /// </summary>
        public GameObject Effect { get; private set; }
        
        public GameObject Pre { get; private set; }
        
        /// <summary>
        /// Parent for clones fired by HitNone, which are not attached to a sprite.
        /// </summary>
        public Transform Plugers { get; private set; }
        
        public Animator Anim { get; private set; }
      
        public Transform ShotTrans { get; private set; }

        /// <summary>
        /// Delay before PlungerShow makes Pre visible again after a shot.
        /// </summary>
        public float tempShowTime = 0.1f;

        /// <summary>
        /// tempTime is only used as the wait length in PlayEffectSounds.
        /// </summary>
        [Header("---发射时间调整")]
        public float tempTime = 0.1f;

        protected White_LancherController(Transform transform) : base(transform)
        {
        }
        
        protected override void Initialize()
        {
            base.Initialize();
            // Plugers is looked up under the parent transform, so the launcher must sit beside
            // that object in the scene.
            FindOutside(transform.parent);
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            // Anim and Pre are found by fixed paths under this transform; renaming any object on
            // these paths in the prefab breaks the lookups.
            Anim = BaseView.FindObject("汉字新字教学@马桶塞发射器_NOani_0", transform).GetComponent<Animator>();
            Pre = BaseView.FindObject("汉字新字教学@马桶塞发射器_NOani_0/马桶塞发射器_1/马桶塞发射器_2/程序旋转点/马桶塞发射器_4/马桶塞发射器_5/程序挂马桶塞/新汉字-新字教学-第13课道具-帽子", transform);
        }

        public void FindOutside(Transform outParent)
        {
            Plugers = BaseView.FindObject("Plugers", outParent).transform;
        }

        public void Init(Action<int> hit)
        {
            _oriEuler = transform.localEulerAngles;
            _hitCallBack = hit;
            Show();
        }

        public void LoadCharacterEffects(string character)
        {
            // The effect is parented under the "SunSpritePoint" object found under the launcher's
            // parent.
            var shotPoint = BaseView.FindObject("SunSpritePoint", transform.parent).transform;
            // colors holds one entry per loop pass, indexed by i; the loop makes one pass, so
            // Effect ends up holding the one object built.
            ColorType[] colors = new ColorType[]
            { ColorType.蓝色};
            string address = BaseView.FindObject("TailEffect", transform).GetComponent<EffectHolder>().Address;

            for (int i = 0; i < 1; i++)
            {
                // The prefab is cloned under shotPoint, then wrapped as a CharacterEffectWidget
                // that renders the character with the blue face color and a white outline.
                var effectObj = UnityEngine.Object.Instantiate(AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result, shotPoint);
                var widget = AddWidget<CharacterEffectWidget>(effectObj.transform);
                widget.GetCharacterEffect(character, CharacterEffectType.叠字);
                widget.SetFaceColor(colors[i]);
                widget.SetOutLineColor(Color.white);
                // Kept hidden until ShowCharacter moves it to the hit position.
                effectObj.SetActive(false);
                Effect = effectObj;
                Effect.SetLayer(13, true);
                var address2 = AppCore.Res.Load<GameObject>(address).Result;
                // The trail is parented to Effect so it moves and scales with it.
                _tailEffect = UnityEngine.Object.Instantiate(address2, Effect.transform);
                _tailEffect.SetActive(false);
                _tailEffect.SetLayer(15, true);
            }
        }

        private void Show()
        {
            // Speed 0 freezes the animator until PlayShot restarts the firing state and sets speed
            // back to 1.
            Anim.speed = 0;
            // Grows from zero to full size over 0.3 s; SetLink ties each tween's life to this
            // gameObject.
            transform.localScale = Vector3.zero;
            gameObject.SetActive(true);
            transform.DOScale(1, 0.3f).SetLink(gameObject);
            Pre.transform.DOScale(1, 0.3f).SetLink(gameObject);
        }

        public void Lanch(Transform trans, int spriteNum)
        {
            isShot = true;
            // Looks at the target mirrored through the launcher, so the forward axis points away
            // from the target: launcher at (0,0,0), target at (1,0,2) gives a look point of
            // (-1,0,-2).
            transform.DOLookAt(2 * transform.position - trans.position, 0.2f).SetLink(gameObject).OnComplete(() =>
            {
                ChineseCharacterUtility.StartCor(RefSObject, PlayShot());
                // Pre is cloned before it is hidden and zero-scaled, so the clone starts visible
                // and at full size.
                var go = UnityEngine.Object.Instantiate(Pre, transform.GetChild(0));
                Pre.SetActive(false);
                Pre.transform.localScale = new Vector3(0, 0, 0);
                // The clone is reparented to the target and snapped to Pre's world position; its
                // move below is then in the target's local space.
                go.transform.SetParent(trans);
                go.transform.position = Pre.transform.position;
                ChineseCharacterUtility.StartCor(RefSObject, PlungerShow());
                go.transform.GetChild(0).GetComponent<EffectHolder>().Play();
                ChineseCharacterUtility.StartCor(RefSObject, PlayEffectSounds());
                // 0.4 s after firing, two grandchildren of the clone's first child are hidden.
                ChineseCharacterUtility.Invoke(RefSObject, ()=>
                {
                    go.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
                    go.transform.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(false);
                },0.4f);
                // Timeline after the turn: at 0.2 s DoRotate fires the callback, at 0.5 s the
                // clone arrives and ShowCharacter starts at the target's position, at 0.8 s the
                // clone is destroyed.
                go.transform.DOLocalMove(new Vector3(0.133f, 0.656f, 0.033f), 0.5f).SetLink(gameObject).OnComplete(() =>
                {
                    isShot = false;
                    ChineseCharacterUtility.StartCor(RefSObject, ShowCharacter(go.transform.GetChild(0), trans.position, null));
                });
                ChineseCharacterUtility.StartCor(RefSObject, DoRotate(go.transform, spriteNum));
            });
        }

        private IEnumerator PlayEffectSounds()
        {
            yield return Coro.Wait(tempTime);
        }

        private IEnumerator DoRotate(Transform plunger, int spriteNum)
        {
            yield return Coro.Wait(0.2f);
            _hitCallBack?.Invoke(spriteNum);
            plunger.DOLocalRotate(new Vector3(-1.86f, 6.255f,-2.612f), 0.2f).SetLink(gameObject);
            yield return Coro.Wait(0.6f);
            UnityEngine.Object.Destroy(plunger.gameObject);
        }

        private IEnumerator PlungerShow()
        {
            yield return Coro.Wait(tempShowTime);
            Pre.SetActive(true);
            Pre.transform.DOScale(1, 0.1f).SetLink(gameObject);
        }

        /// <summary>
        /// Plays a sound, waits 0.6 s, moves Effect to pos, then flies it to the progress-bar icon
        /// and shrinks it to half size over 0.5 s, sends the three notifications, and calls
        /// callBack 1.2 s later.
        /// </summary>
        private IEnumerator ShowCharacter(Transform go, Vector3 pos, Action callBack)
        {
            Audio.Sound.Play("z_0x767d.seg/audio/sound/sfxcgxzbai07803.ogg", false);
            yield return ILRuntime.Redstone.Coro.Wait(0.6f);
            Effect.transform.position = pos;
            // Turning Effect off first makes the next SetActive(true) reactivate it even if an
            // earlier hit left it active.
            if (Effect.activeSelf)
                Effect.SetActive(false);
            Effect.SetActive(true);

            var barInfos = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy").GetBarIconScreenPos();
            var cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            var camPos = cam.transform;
            // Projecting the camera-to-effect vector on the camera's forward axis gives the
            // effect's view depth; putting that depth in z makes ScreenToWorldPoint return the bar
            // icon's point at the same depth.
            var v3 = Vector3.Project(Effect.transform.position - camPos.position, camPos.forward);
            barInfos = new Vector3(barInfos.x, barInfos.y, v3.magnitude);
            var point = cam.ScreenToWorldPoint(barInfos);

            _tailEffect.SetActive(true);
            Audio.Sound.Play("z_0x767d.seg/audio/sound/sfxcgxzbai07804.ogg", false);
            Effect.transform.DOMove(point, 0.5f).SetLink(Effect);
            Effect.transform.DOScale(0.5f, 0.5f).SetLink(Effect);
            yield return Coro.Wait(0.5f);
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar_reaction_effect", new object[] { ProgressBarReactionEffectType.通用UI光球拖尾反馈01 });
            AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            _tailEffect.SetActive(false);
            yield return Coro.Wait(1.2f);
            callBack?.Invoke();
        }

        /// <summary>
        /// 播放发射动画
        /// </summary>
        /// <returns></returns>
        public IEnumerator PlayShot()
        {
            // Restarts this state from time 0 on layer 0 and unfreezes the animator, which Show
            // froze.
            Anim.Play("马桶塞发射器_汉字白_发射", 0, 0);
            Anim.speed = 1;
            yield return Coro.Wait(0.367f);
        }

        public void SetOriEuler()
        {
            // Restores the rotation captured in Init over 0.2 s.
            transform.DOLocalRotate(_oriEuler, 0.2f).SetLink(gameObject);
        }
        
        public void HitNone()
        {
            ChineseCharacterUtility.StartCor(RefSObject, HitNoneCor());
        }

        /// <summary>
        /// Aiming for misses uses the main camera widget's camera, while ShowCharacter uses
        /// SceneCamera.
        /// </summary>
        private Camera GetMainCamera()
        {
            return AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
        }

        private IEnumerator HitNoneCor()
        {
            // Screen.width / 2 is integer division, so a 1081-pixel width gives 540.
            float midX = Screen.width / 2;
            float clickX = Input.mousePosition.x - midX;
            float clickY = Input.mousePosition.y - GetMainCamera().WorldToScreenPoint(transform.position).y;
            // Yaw from the click's offset: 200 px right of center and 400 px above the launcher's
            // screen y gives atan(0.5) ≈ 26.6°, so the launcher turns to 206.6° at a fixed pitch
            // of 12.944°.
            float rotateY = Mathf.Atan(clickX / clickY) * Mathf.Rad2Deg;
            transform.DORotate(new Vector3(12.944f, 180 + rotateY, 0), 0.2f).SetLink(gameObject);
            yield return Coro.Wait(0.2f);
            ChineseCharacterUtility.StartCor(RefSObject, PlayShot());
            // Same firing steps as Lanch, but the clone goes under Plugers and ShotCorotine moves
            // it instead of a tween.
            var go = UnityEngine.Object.Instantiate(Pre, transform.GetChild(0));
            Pre.SetActive(false);
            Pre.transform.localScale = new Vector3(0, 0, 0);
            go.transform.SetParent(Plugers);
            go.transform.position = Pre.transform.position;
            ChineseCharacterUtility.StartCor(RefSObject, PlungerShow());
            go.transform.GetChild(0).GetComponent<EffectHolder>().Play();
            ChineseCharacterUtility.StartCor(RefSObject, PlayEffectSounds());
            ChineseCharacterUtility.StartCor(RefSObject, ShotCorotine(go));
        }

        /// <summary>
        /// time runs from 1 to 29, so the clone makes 29 moves of 0.3 units along the launcher's
        /// right axis, one every 0.01 s, and is then destroyed.
        /// </summary>
        IEnumerator ShotCorotine(GameObject go)
        {
            float time = 1;
            while (time < 30)
            {
                // At the fifth pass, after four moves, the clone goes to layer 12 and its first
                // child to layer 0.
                if (time == 5)
                {
                    go.transform.ChangeLayer(12);
                    if (go.transform.childCount > 0)
                        go.transform.GetChild(0).ChangeLayer(0);
                }
                yield return Coro.Wait(0.01f);
                go.transform.Translate(transform.right * 0.3f);
                time++;
            }

            UnityEngine.Object.Destroy(go);
        }
    }
}
