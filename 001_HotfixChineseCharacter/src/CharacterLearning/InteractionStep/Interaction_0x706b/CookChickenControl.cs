/*
 * Runs a timed interaction in which a dragon drops into view, swallows a stream of pooled fire
 * items, and is then tapped (or triggered from a TV remote) repeatedly to blow fire at a roasting
 * chicken. OnInitWidget must run first to hide the widget and set the start pose, Init then arms
 * it with a count, character and completion callback, and StartInteraction starts the intro
 * coroutine. The _isInit and _isCanClickScreen flags gate each tap. Every accepted tap raises
 * _currentCount, which picks the fire animation, grows the grill fire and advances a material
 * value until the finish callback fires.
 */
using System;
using System.Collections;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x706b
{
    public class CookChickenControl : BaseWidgetWithSObject
    {
        public Transform Dragon { get; private set; }
        public Animator DragonAnim { get; private set; }
        public Transform Grill { get; private set; }
        public Renderer ChickenRender { get; private set; }
        public GameObject FireEffect { get; private set; }
        public GameObject OutFireEffect { get; private set; }
        public Transform StartPoint { get; private set; }
        /// <summary>
        /// Number of taps needed to finish; it is separate from _targetCount, which only sets how
        /// many fire items the intro spawns.
        /// </summary>
        public int targetCount = 1;
        public ItemPoolWidget firePool;
        public ItemPoolWidget fireEffectPool;
        public Vector2 fireMarkPoint;
        /// <summary>
        /// Incremented once per accepted tap; its value after incrementing is the tap's index, so
        /// the first tap gets 1.
        /// </summary>
        private int _currentCount = 0;
        public Vector3 _firePos = new Vector3(0, 0, 0);
        private Tween _chickenTween;
        private Material _mat;
        private Action _finish;
        private int _targetCount;
        private Camera _mainCam;
        private bool _isCanClickScreen;
        private bool _isInit;
        private AudioHintManagerWidget _audioHintManage;
        private string _character;
        public bool isNeedGuide = true;
        private bool _isTv;

        protected CookChickenControl(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Lifts the dragon 5 units up in world space, which GetFire later undoes with a 5-unit
        /// drop. Calling this more than once would stack the offset.
        /// </summary>
        public void OnInitWidget(Camera mainCam,AudioHintManagerWidget audioHintManage)
        {
            _isTv = Hotfix.ChineseCharacter.ChineseCharacterUtility.IsTV();
            _audioHintManage = audioHintManage;
            gameObject.SetActive(false);
            Dragon.Translate(Vector3.up * 5,Space.World);
            Grill.localScale=Vector3.zero;
            _isCanClickScreen = false;
            _isInit = false;
            _mainCam = mainCam;
        }

        /// <summary>
        /// Pauses the chicken's endless 30-second linear spin, so AddFire can start it on the first
        /// tap. Reading ChickenRender.material gives a per-renderer material instance, so changing
        /// _Transitions only affects this chicken.
        /// </summary>
        public void Init(int count,string character, Action finish)
        {
            _character = character;
            AppCore.UI.Show(UIs.FrmScreenDownCheck);
            _isCanClickScreen = false;
            _isInit = true;
            gameObject.SetActive(true);
            _mat = ChickenRender.material;
            _chickenTween = ChickenRender.transform.DOLocalRotate(new Vector3(360, 0, 0),30,RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear).SetLink(ChickenRender.gameObject).Pause();
            _finish = finish;
            _targetCount = count;
        }

        public void StartInteraction()
        {
            AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
            ChineseCharacterUtility.StartCor(RefSObject, GetFire());
            AddRemoteControlButtonListen();
        }


        /// <summary>
        /// The waits run in sequence: dragon drop, open mouth, spawn fire items 0.15 s apart,
        /// swallow, then show the grill. Taps are enabled only at the end, and only while
        /// isNeedGuide is true.
        /// </summary>
        IEnumerator GetFire()
        {
            Dragon.DOBlendableMoveBy(Vector3.up * -5, 0.2f, false).SetDelay(0.3f).SetEase(Ease.InCirc).SetLink(Dragon.gameObject);
            yield return Coro.Wait(0.5f);
            yield return Coro.Wait(0.8f);
            DragonAnim.SetTrigger("OpenMouth");
            AppCore.Facade.SendNotification("z_0x706bcmds_progress_up", 0f, 0.6f);
            Vector3 target = Vector3.zero;
            target = fireMarkPoint;
            Audio.Sound.Play("z_0x706b.seg/audio/sound/sfxcgxzhuo04606.ogg", false);
            float dx;
            for (int i = 0; i < _targetCount; i++)
            {
                var f = firePool.GetItemByType<FireItem>();
                // dx is the item's depth along the camera's forward axis. It is used as the z of
                // ScreenToWorldPoint, so the item is placed under screen point fireMarkPoint at
                // its current depth.
                dx = Vector3.Project(f.Fire.position-_mainCam.transform.position,_mainCam.transform.forward).magnitude;  
                target = fireMarkPoint;

                target = new Vector3(target.x, target.y, dx);
                f.SetPos(_mainCam.ScreenToWorldPoint(target), true);
                // Each item goes to layer 13 while it flies to the mouth point and is reset to
                // layer 0 before recycling, so pooled items are not reused on layer 13.
                ChineseCharacterUtility.ChangeLayer(f.transform, 13);
                f.MoveTo(StartPoint.GetChild(0).position, 0.5f, 1, 0, (FireItem a) =>
                {
                    ChineseCharacterUtility.ChangeLayer(f.transform, 0);
                    f.Recycle();
                }, 0.7f, 1.5f);
                yield return Coro.Wait(0.15f);
            }
            yield return Coro.Wait(0.8f);
            DragonAnim.SetTrigger("Swallow");
            AppCore.Facade.SendNotification("z_0x706bcmds_hide_progress");
            yield return Coro.Wait(1f);

            Grill.DOScale(1, 0.5f).SetLink(Grill.gameObject);
            yield return Coro.Wait(0.5f);
            if (this.isNeedGuide)
            {
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", Dragon.position + Vector3.up);
                _isCanClickScreen = true;
                // The hint callback re-shows the click guide each time the audio hint repeats,
                // keeping the guide at the dragon's head until the first tap.
                _audioHintManage.SetHintCallback(() =>
                {
                    AppCore.Facade.SendNotification("guidecmds_show_click_guide",
                        Dragon.position + Vector3.up);
                }, false);
                _audioHintManage.StartHint(
                    "z_0x706b.seg/audio/voice/vxzhuo003.ogg",
                    Audio.Voice.Play(
                        "z_0x706b.seg/audio/voice/vxzhuo003.ogg", false).Length);
            }
        }



        /// <summary>
        /// Rejects taps before Init and while a fire sequence runs. Each accepted tap turns off the
        /// guide, stops the hint and removes the remote listener.
        /// </summary>
        public void OnClickDragon()
        {
            if (!_isInit)
            {
                return;
            }

            if (!_isCanClickScreen)
            {
                return;
            }

            _isCanClickScreen = false;
            ChineseCharacterUtility.StartCor(RefSObject, DragonFire());
            isNeedGuide = false;
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _audioHintManage.StopHint(false);
            RemoveRemoteControlButtonListen();
        }


        /// <summary>
        /// index is captured before any waits, so overlapping runs still map to distinct fire
        /// stages. Example: with targetCount 3, taps one and two re-enable tapping after 0.85 s,
        /// and tap three does not.
        /// </summary>
        IEnumerator DragonFire()
        {
            int index = ++_currentCount;
            FireCharact fireEffect=fireEffectPool.GetItemByType<FireCharact>();
            fireEffect.Init(_character);
            ChineseCharacterUtility.ChangeLayer(fireEffect.transform, 13);
            // The effect is turned off while it is moved 2.2 units above the dragon and then
            // turned back on, so it becomes active at the new spot rather than where the pool left
            // it.
            fireEffect.gameObject.SetActive(false);
            fireEffect.transform.position = Dragon.position + Vector3.up * 2.2f;
            fireEffect.gameObject.SetActive(true);
            WaitToFireAciton(1.5f, () =>
            {
                fireEffect.Recycle();
            });
            AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
            // The first fire uses Fire1 and the effect's existing transform. Later fires use Fire2
            // and reset the mouth effect's position, rotation and scale before replaying it.
            if (_currentCount == 1)
            {
                Audio.Sound.Play("z_0x706b.seg/audio/sound/sfxcgxzhuo04607.ogg", false);
                DragonAnim.SetTrigger("Fire1");
                ChineseCharacterUtility.Invoke(RefSObject, 0.3f, () =>
                {
                    var tran = OutFireEffect.transform;

                    // Hiding and then showing the holders replays the mouth fire effect from the
                    // start instead of leaving an already running one.
                    App.Main.EffectManager.HideHolders(OutFireEffect.name, OutFireEffect);
                    App.Main.EffectManager.ShowHolders(OutFireEffect.name, OutFireEffect);
                });
                yield return Coro.Wait(0.85f);
            }
            else
            {
                ChineseCharacterUtility.Invoke(RefSObject, 0.43f, () =>
                {
                    var tran = OutFireEffect.transform;
                    tran.localPosition = Vector3.zero;
                    tran.localEulerAngles = Vector3.left * 80;
                    tran.localScale = new Vector3(0.8f, 0.8f, 0.55f);

                    App.Main.EffectManager.HideHolders(OutFireEffect.name, OutFireEffect);
                    App.Main.EffectManager.ShowHolders(OutFireEffect.name, OutFireEffect);
                });
                Audio.Sound.Play("z_0x706b.seg/audio/sound/sfxcgxzhuo04608.ogg", false);
                DragonAnim.SetTrigger("Fire2");
                yield return Coro.Wait(0.85f);
            }

            if (_currentCount < targetCount)
            {
                _isCanClickScreen = true;
                // Restarts the repeating hint with no voice clip; the callback set in GetFire
                // keeps showing the click guide.
                _audioHintManage.StartHint(null, 0f);
            }

            yield return Coro.Wait(0.5f);
            AddFire(index);
        }
        /// <summary>
        /// Sets the grill fire's size by stage: index 1 snaps to scale 2 and starts the chicken
        /// spin, index 2 tweens to scale 3, and any higher index tweens to scale 4. DOTween.Kill on
        /// fireT stops an unfinished grow tween first.
        /// </summary>
        public void AddFire(int index)
        {
            App.Main.EffectManager.ShowHolders(FireEffect.name, FireEffect);
            var fireT = FireEffect.transform.GetChild(0);
            DOTween.Kill(fireT);
            if (index == 1)
            {
                _chickenTween.Play();
                fireT.localPosition = Vector3.up * 0.244f;
                fireT.localScale = Vector3.one * 2;
            }
            else if (index == 2)
            {
                fireT.DOLocalMove(Vector3.up * 0.347f, 0.25f, false).SetLink(fireT.gameObject);
                fireT.DOScale(Vector3.one * 3, 0.25f).SetLink(fireT.gameObject);
            }
            else
            {
                fireT.DOLocalMove(Vector3.up * 0.45f, 0.25f, false).SetLink(fireT.gameObject);
                fireT.DOScale(Vector3.one * 4, 0.25f).SetLink(fireT.gameObject);
            }

            // Tweens the shader's _Transitions toward index / targetCount. For example, with
            // targetCount 3, tap 2 moves it to 0.667 over 0.8 s. Only the tween whose index
            // reaches targetCount calls Finish.
            DOTween.To(() => _mat.GetFloat("_Transitions"), x => _mat.SetFloat("_Transitions", x),
                    (float) index / targetCount, 0.8f).SetLink(gameObject).SetLink(gameObject)
                .OnComplete(() =>
                {
                    if (index >= targetCount)
                        Finish();
                });
        }

        /// <summary>
        /// Invokes the callback supplied to Init; Init must have set it before the last fire stage
        /// completes.
        /// </summary>
        void Finish()
        {
            _finish();
        }

        /// <summary>
        /// Runs an action after a delay on the widget's coroutine runner. The returned id lets a
        /// caller stop it before it fires.
        /// </summary>
        ILRSCoroutine.CoroutineID WaitToFireAciton(float d, Action ac)
        {
            return ChineseCharacterUtility.StartCor(RefSObject, WaitToActon(d, ac));
        }

        IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Dragon = BaseView.FindObject("龙_NOani_0", transform).transform;
            DragonAnim = BaseView.FindObject("龙_NOani_0", transform).GetComponent<Animator>();
            Grill = BaseView.FindObject("新汉字-伯乐关卡1-烤架", transform).transform;
            ChickenRender = BaseView.FindObject("新汉字-伯乐关卡1-烤架/新汉字-伯乐关卡1-烤鸡", transform).GetComponent<Renderer>();
            OutFireEffect = BaseView.FindObject("龙_NOani_0/all_ctrl/Spine1/Spine2/head/嘴/通用精灵喷火", transform);
            StartPoint = BaseView.FindObject("龙_NOani_0/all_ctrl/Spine1/Spine2/head/嘴", transform).transform;
            FireEffect = BaseView.FindObject("新汉字-伯乐关卡1-烤架/通用柴火特效", transform);
        }

        /// <summary>
        /// Kept as an entry point taking an outside parent; it does nothing.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
        }
        /// <summary>
        /// Also removes the remote listener, so a TV press after disposal does not reach this
        /// widget.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            RemoveRemoteControlButtonListen();
        }

        /// <summary>
        /// Subscribes only on TV builds and pairs with RemoveRemoteControlButtonListen, which
        /// checks the same _isTv flag.
        /// </summary>
        void AddRemoteControlButtonListen()
        {
            if (_isTv)
            {
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            }
        }
        void RemoveRemoteControlButtonListen()
        {
            if (_isTv)
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            }
        }

        /// <summary>
        /// Ignores presses unless the default remote manifest is active. OK and Right both act as a
        /// tap on the dragon, which still passes through OnClickDragon's guards.
        /// </summary>
        void OnPressTVButton(object buttonObject)
        {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }
            RemoteControlButton button = (RemoteControlButton)buttonObject;
            switch (button)
            {
                case RemoteControlButton.OK:
                case RemoteControlButton.Right: OnClickDragon(); break;
            }
        }
    }
}
