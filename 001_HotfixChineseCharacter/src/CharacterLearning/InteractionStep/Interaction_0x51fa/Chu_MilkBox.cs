/*
 * Runs one pouring step: the box rises into view, the child drags it onto a trigger (or clicks it
 * with a TV remote), and it then tilts, plays sound and effects, fills a milk liquid through
 * shader floats, and lifts away. Init must come after Initialize, because it uses the objects
 * found there and only wires input once the 0.5 s rise has finished. On non-TV builds the
 * trigger-enter event starts the WaitForFall coroutine, while the TV click path calls
 * OnTriggerEnter directly. _isStay, shared by the trigger and the drag-end handler, decides
 * whether a released box snaps back.
 */
#pragma warning disable 1591
using System;
using System.Collections;
using App.Main;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51fa
{
    public class Chu_MilkBox : BaseWidgetWithSObject
    {
        /// <summary>
        /// Set when the box reaches the trigger and never cleared, so later drag releases no longer
        /// snap it back or restart the tips.
        /// </summary>
        private bool _isStay;

        private Material _milkMaterial;
        private GameObject _characterEffect;
        private Action _nextCallBack;
        private Action<LinkType> _startTipsCallBack;
        private Action<LinkType> _stopTipsCallBack;

        /// <summary>
        /// Recorded when the rise tween completes, so it holds the raised Y of 3.4 rather than the
        /// starting position.
        /// </summary>
        private Vector3 _oriPos;
        public GameObject ColliderFall { get; private set; }

        public GameObject ColliderPut { get; private set; }

        public GameObject Milk { get; private set; }
        public GameObject FallEffect { get; private set; }

        protected Chu_MilkBox(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            FallEffect = BaseView.FindObject("倒牛奶效果", transform);
            // The grandparent holds both the collider group and the page items, so the outside
            // objects are searched from there.
            FindOutside(transform.parent.parent);
        }

        public void FindOutside(Transform outParent)
        {
            ColliderFall = BaseView.FindObject("碰撞体集合/倒牛奶", outParent);
            ColliderPut = BaseView.FindObject("碰撞体集合/放水果", outParent);
            Milk = BaseView.FindObject("PageItems/汉字新字教学@冰激凌球制造机_NOani_0/冰激凌球制造机_1/冰激凌球制造机_2/冰激凌球制造机_3/冰激凌球制造机_5/风扇_控制点/第29课道具-冰激凌球制造机-牛奶液体", outParent);
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Renderer.material gives this renderer its own material instance. A _high of -0.5 is
            // the empty liquid level that ShowMilk later tweens to -0.3.
            _milkMaterial = Milk.GetComponent<MeshRenderer>().material;
            _milkMaterial.SetFloat("_high", -0.5f);
            // TV builds get no physics trigger, because OnTVEnter calls OnTriggerEnter itself.
            if (!ChineseCharacterUtility.IsTV())
            {
                gameObject.HandleOnTriggerEnterEvent(OnTriggerEnter);
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            UnbindTVButton();
            if (null == gameObject) return;
            if (!ChineseCharacterUtility.IsTV())
            {
                gameObject.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
            }
        }

        public void Init(Camera camera, GameObject characterEffect, Action nextCallBack, Action<LinkType> startTipsCallBack, Action<LinkType> stopTipsCallBack)
        {
            _startTipsCallBack = startTipsCallBack;
            _stopTipsCallBack = stopTipsCallBack;
            _nextCallBack = nextCallBack;
            _characterEffect = characterEffect;
            Audio.Sound.Play("globalassets.seg/audio/sound/sfxcgxzty025.ogg");
            // Input is wired only after the 0.5 s rise completes, so the box cannot be dragged or
            // clicked mid-tween.
            transform.DOLocalMoveY(3.4f, 0.5f).SetLink(gameObject).OnComplete(() =>
            {
                _startTipsCallBack?.Invoke(LinkType.倒牛奶);
                _oriPos = transform.localPosition;
                if (ChineseCharacterUtility.IsTV())
                {
                    gameObject.OnClick(OnTVEnter);
                }
                else
                {
                    // Passes no per-frame drag callback; the press and release handlers only
                    // change scale, tips and snap-back.
                    AddWidget<DragEvent3DWidget>(transform).SetDrag(camera, OnDown, null, OnEndDrag);
                }

                BindTVButton();
            });
        }

        private void OnEndDrag(DragEvent3D eventData)
        {
            // 1.2 is the resting scale and 1.4 the held scale set in OnDown.
            transform.localScale = Vector3.one * 1.2f;
            if (!_isStay)
            {
                _startTipsCallBack?.Invoke(LinkType.倒牛奶);
                transform.DOLocalMove(_oriPos, 0.2f).SetLink(gameObject);
            }
        }

        private void OnDown(DragEvent3D eventData)
        {
            transform.localScale = Vector3.one * 1.4f;
            _stopTipsCallBack?.Invoke(LinkType.倒牛奶);
        }

        private IEnumerator WaitForFall()
        {
            // Kills pending tweens, such as a 0.2 s snap-back, so they do not fight the pour
            // motion.
            transform.DOKill();
            transform.localScale = Vector3.one * 1.2f;
            var dragEvent2D = gameObject.GetComponent<DragEvent3D>();
            if (dragEvent2D != null)
            {
                dragEvent2D.enabled = false;
            }

            // Turns the collider off so it cannot fire again and start a second pour.
            ColliderFall.SetActive(false);
            transform.DOLocalRotate(new Vector3(0, -90, 0), 0.2f).SetLink(gameObject);
            transform.DOLocalMove(new Vector3(0.91f, 4.25f, -0.96f), 0.2f).SetLink(gameObject);

            // Each wait matches the 0.2 s tweens, so the 40-degree tilt starts only after the box
            // is in place.
            yield return Coro.Wait(0.2f);

            transform.DOLocalRotate(new Vector3(40, -90, 0), 0.2f).SetLink(gameObject);
            yield return Coro.Wait(0.2f);

            Audio.Sound.Play("z_0x51fa.seg/audio/sound/sfxcgxzchu10401.ogg");
            EffectManager.ShowHolders(FallEffect.name, FallEffect);
            ShowCharacterEffect();
            // The effect shows 1 s before the milk starts rising, and the 1.8 s wait matches the
            // _high tween in ShowMilk.
            yield return Coro.Wait(1f);
            ShowMilk();
            yield return Coro.Wait(1.8f);
            EffectManager.HideHolders(FallEffect.name, FallEffect);

            transform.DOLocalRotate(new Vector3(0, -90, 0), 0.2f).SetLink(gameObject).OnComplete(() =>
            {
                // Rises to Y 6.92 before calling the next step and enabling ColliderPut, so the
                // next collider is only active once the box is out of the way.
                transform.DOLocalMoveY(6.92f, 0.5f).SetLink(gameObject).OnComplete(() =>
                {
                    _nextCallBack?.Invoke();
                    ColliderPut.SetActive(true);
                });
            });
        }

        private void ShowCharacterEffect()
        {
            _characterEffect.transform.localPosition = new Vector3(-0.52f, 3.45f, -0.174f);
            // Turning the effect off and on again restarts it even if it is already active.
            _characterEffect.SetActive(false);
            _characterEffect.SetActive(true);
            AppCore.Facade.SendNotification(CharacterLearningCmds.PLAY_CHARACTER_PROUNUNCIATION);
        }

        private void ShowMilk()
        {
            Milk.SetActive(true);
            _milkMaterial.SetFloat("_amplitude", 0.017f);
            // An amplitude of 0.017 ripples the surface while the level rises and is zeroed
            // afterwards so the liquid settles.
            _milkMaterial.DOFloat(-0.3f, "_high", 1.8f).OnComplete(() => { _milkMaterial.SetFloat("_amplitude", 0); });
        }

        private void OnTriggerEnter(object obj)
        {
            _isStay = true;
            RefSObject.StartCor(WaitForFall());
        }

        private void OnTVEnter()
        {
            // Removes the remote button before the pour, so the box is no longer selectable with
            // the remote.
            UnbindTVButton();
            _stopTipsCallBack?.Invoke(LinkType.倒牛奶);
            OnTriggerEnter(null);
        }

        private void BindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                var manifestName = TVRemoteProxy.DefaultManifestName;
                AppCore.Facade.SendNotification(
                    TVRemoteControllerCmds.ADD_BUTTON,
                    manifestName,
                    gameObject);
                AppCore.Facade.SendNotification(
                    TVRemoteControllerCmds.SET_DEFAULT_ITEM,
                    manifestName,
                    gameObject);

                // The cursor stays visible while the box is the remote's default item and is
                // hidden again in UnbindTVButton, which OnDispose also calls.
                RemoteControlManager.IsShowCursor = true;
            }
        }

        private void UnbindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                RemoteControlManager.IsShowCursor = false;
                AppCore.Facade.SendNotification(TVRemoteControllerCmds.REMOVE_BUTTON, TVRemoteProxy.DefaultManifestName,
                    gameObject);
            }
        }
    }
}
