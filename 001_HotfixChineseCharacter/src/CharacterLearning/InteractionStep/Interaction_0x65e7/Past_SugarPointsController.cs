/*
 * Runs a drag-to-collect mini game in which a sun sprite is dragged across a ground plane, or
 * stepped with TV remote buttons, to pick up sugar points while two patrolling tomatoes move
 * about. Init builds the progress bar and the character effect, then starts ShowGuidance, which
 * arms a single guidance sugar. The first pickup reported to CheckPlayState clears the guidance
 * phase and, after 1.5 s, starts the regular sugars and the tomatoes. Each later pickup counts
 * toward targetNum, and reaching it runs WaitForDownSugar and then the finish callback.
 * Throughout, _hintCor holds one repeating hint coroutine that touch and remote handlers stop and
 * restart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using Cinemachine;
using DG.Tweening;
using ILRuntime.Redstone;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static XPI.Aud;
using static XPI.Res;
using Object = UnityEngine.Object;
using Random = System.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x65e7
{
    public class Past_SugarPointsController : BaseWidgetWithSObject
    {
        public Past_SugarController guidanceIns;
        public Past_SugarController[] past_SugarControllers;
        public Past_TomatoController[] past_TomatoCtrl;
        /// <summary>
        /// Number of regular sugars picked up; the guidance pickup is not counted.
        /// </summary>
        private int _num;
        private int _generateNum;
        private Action _finishCallBack;
        public Past_SunSpriteController sunsprite;
        public DragEvent3D _event;

        /// <summary>
        /// True until the guidance sugar is picked up; it picks the hint target and whether
        /// CheckPlayState counts a pickup.
        /// </summary>
        private bool _isGuidance = true;
        /// <summary>
        /// True while a drag guide has been shown and not yet cleared by a touch or button press,
        /// so the repeating hint does not send it again.
        /// </summary>
        private bool _isGuide;
        private Camera _cam;
        private PointerEventData _dragEventData;
        private Camera _uIcamera;
        /// <summary>
        /// Handle of the running hint coroutine; every restart first removes the previous one so
        /// only one loop runs.
        /// </summary>
        private ILRSCoroutine.CoroutineID _hintCor;
        private ProgressBarProxy _barProxy;
        private IAudioPlaybackInfo _endSound;
        private bool _isTv;
        /// <summary>
        /// Pending 1.5 s delayed start of the regular sugars and tomatoes, cancelled if the end
        /// sequence begins first.
        /// </summary>
        private ITimeHandler _waitToInitTomato;


        public GameObject TailEffect { get; private set; }
        public GameObject HitUIEffect { get; private set; }
        public GameObject SugarDownEffect { get; private set; }
        public GameObject SugarIns { get; private set; }

        public Transform UIMaskPanel { get; private set; }

        public Transform SugarUIImage { get; private set; }

        public Transform HideParentTrans { get; private set; }

        /// <summary>
        /// Pickups needed to finish; with the default 4, the fourth regular pickup triggers the
        /// end.
        /// </summary>
        public int targetNum = 4;


        protected Past_SugarPointsController(Transform transform) : base(transform) { }


        protected override void Initialize()
        {
            base.Initialize();
            // Each of the first four children becomes a sugar controller whose pointNum equals its
            // child index.
            past_SugarControllers = new Past_SugarController[4];
            for (var i = 0; i < 4; i++)
            {
                if (i < 5)
                {
                    past_SugarControllers[i] = AddWidget<Past_SugarController>(transform.GetChild(i));
                }
                else if (i == 5)
                {
                    past_SugarControllers[i] = AddWidget<Past_SugarController>(transform.GetChild(i).GetChild(1));
                }
                else if (i == 6)
                {
                    past_SugarControllers[i] = AddWidget<Past_SugarController>(transform.GetChild(5).GetChild(0));
                }

                past_SugarControllers[i].pointNum = i;
            }

            // 巡逻的番茄
            past_TomatoCtrl = new Past_TomatoController[2];
            past_TomatoCtrl[0] =
                AddWidget<Past_TomatoController>(BaseView.FindObject("巡逻番茄", transform.parent).transform.GetChild(0));
            past_TomatoCtrl[1] =
                AddWidget<Past_TomatoController>(BaseView.FindObject("巡逻番茄", transform.parent).transform.GetChild(1));

            sunsprite = AddWidget<Past_SunSpriteController>(BaseView.FindObject("日精灵", transform.parent).transform);
            guidanceIns = AddWidget<Past_SugarController>(transform.GetChild(6));
            // The drag events sit on the sun sprite itself; the widget does not move the object,
            // and Update drives movement through raycasts instead.
            _event = AddWidget<DragEvent3DWidget>(BaseView.FindObject("日精灵", transform.parent).transform)
                .SetDrag(GetMainCamera(), OnDown, OnDrag);
            BaseView.FindObject("日精灵", transform.parent).OnUp(OnUp);
            _event.SetUpdatePositionState(false);
            gameObject.HandleUpdateEvent(Update);
            FindOutside(transform.parent);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Parking parent for sugar points that are not in play.
            HideParentTrans = BaseView.FindObject("待生成点", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
            TailEffect = BaseView.FindObject("通用道具拖尾01", outParent);
            SugarDownEffect = BaseView.FindObject("旧字结算特效", outParent);
        }


        private async void LoadBar()
        {
            AppCore.UI.Show(UIs.WndNormalBar);

            string path = "z_0x65e7.seg/texture/汉字旧.png";
            // The bar is sized to targetNum + 1 steps, 5 by default, leaving room for the guidance
            // sugar, which reports through the same InstanceSugarToUI callback as the regular
            // ones.
            await AppCore.Facade.SendNotificationAsync("interactionstepcmds_init_progress_bar", new Vector3(0, 300, 0),
                path, targetNum + 1, true);
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
            // Assigned only after the await, so InstanceSugarToUI depends on this having completed
            // before the first sugar flies.
            _barProxy = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy");
        }


        public void Init(Camera cam, Action finish, string character)
        {
            _uIcamera = cam;
            // LoadBar and LoadCharacter are async void and return at their first await, so the
            // rest of Init runs before they finish.
            LoadBar();
            _cam = GetMainCamera();
            _finishCallBack = finish;
            sunsprite.Init();
            LoadCharacter(character);
            ChineseCharacterUtility.StartCor(RefSObject, ShowGuidance());
            // Read by ShowGuidance only after its waits, so setting it after the coroutine starts
            // is still in time.
            _isTv = (ChineseCharacterUtility.IsTV());
        }

        public async void LoadCharacter(string character)
        {
            var characterEffectRes =
                await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);

            // Stops a load that finishes after disposal from instantiating into a destroyed
            // widget.
            if (IsDisposed) return;

            var res = Object.Instantiate(characterEffectRes.Result, transform);
            res.transform.localEulerAngles = new Vector3(30, 0, 0);
            ChineseCharacterUtility.ChangeLayer(res.transform, 13);
            CharacterEffectWidget characterEffectWidget
                 = AddWidget<CharacterEffectWidget>(res.transform);
            characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.少位移字);
            characterEffectWidget.SetFaceColor(ColorType.红色);
            characterEffectWidget.SetOutLineColor(ColorType.白色);
            // One hidden effect object is shared by the guidance sugar and every regular sugar
            // controller.
            res.SetActive(false);
            foreach (var t in past_SugarControllers)
            {
                t.CharacterEffect = res;
            }

            AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
            guidanceIns.CharacterEffect = res;
        }

        Camera GetMainCamera()
        {
            return AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
        }

        IEnumerator ShowGuidance()
        {
            // Intro: talk animation for the length of the voice clip, then the sprite moves to the
            // world center before the guidance sugar is armed and the first hint shows with no
            // delay.
            yield return Coro.Wait(0.5f);
            sunsprite.PlayTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x65e7.seg/audio/voice/vxzjiu001.ogg").Length);
            sunsprite.PlayIdle();
            sunsprite.MoveToWorldCenter();
            yield return Coro.Wait(0.5f);
            guidanceIns.Init(CheckPlayState, InstanceSugarToUI);
            _hintCor = ChineseCharacterUtility.StartCor(RefSObject, RepeatCoroutine(0));
            _event.enabled = true;
            if (_isTv)
            {
                BindTvButton();
            }
        }

        /// <summary>
        /// Arms every regular sugar with the same pickup and fly-to-bar callbacks used by the
        /// guidance sugar.
        /// </summary>
        public void StartInstance()
        {
            for (var i = 0; i < past_SugarControllers.Length; i++)
            {
                past_SugarControllers[i].Init(CheckPlayState, InstanceSugarToUI);
            }
        }

        void InstanceSugarToUI(Vector3 sugarPos)
        {
            // The template is looked up once and cached; it is child 1 of the old-character panel.
            if (SugarIns == null)
            {
                SugarIns = GameObject.Find("UI_Wnd_OldPanel0x65e7(Clone)").transform.GetChild(1).gameObject;
            }

            var ins = Object.Instantiate(SugarIns);

            ins.SetActive(false);
            var insTransform = ins.transform;
            // Maps the sugar's world position to the screen through the main camera and back to
            // world space through the UI camera, so the clone appears over the sugar.
            insTransform.position =
                _uIcamera.ScreenToWorldPoint(GetMainCamera().WorldToScreenPoint(sugarPos));
            insTransform.SetParent(_barProxy.GetBarIconTf());
            ins.SetActive(true);

            // Only one TailEffect exists, so it follows the most recent flight and is moved back
            // under this transform when a flight completes.
            TailEffect.transform.SetParent(ins.transform.GetChild(0));
            TailEffect.transform.localPosition = Vector3.zero + new Vector3(0f, -0.06f, 0);
            TailEffect.transform.localScale = Vector3.one * 0.6f;
            TailEffect.transform.localEulerAngles = Vector3.zero;
            TailEffect.GetComponent<EffectHolder>().Play();
            TailEffect.SetActive(true);
            // Flies the clone to local (0, 0, -24) under the bar icon over 0.5 s; SetLink kills
            // the tween if this object is destroyed.
            DOTween.Sequence().SetLink(gameObject)
                .Append(insTransform.DOLocalMove(new Vector3(0, 0, -24), 0.5f).SetEase(Ease.Linear).SetLink(gameObject)
                    .OnComplete(delegate
                    {
                        insTransform.gameObject.SetActive(false);
                        TailEffect.SetActive(false);
                        TailEffect.transform.SetParent(transform);
                        Object.Destroy(ins);
                        // The bar advances only once the flight lands, not at pickup time.
                        AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
                    }));
        }

        public void CheckPlayState(int sugarNum)
        {
            // The first call comes from the guidance sugar: it is destroyed and the regular sugars
            // and tomatoes start 1.5 s later.
            if (_isGuidance)
            {
                _isGuidance = false;
                _waitToInitTomato = ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    Object.Destroy(guidanceIns.gameObject);
                    StartInstance();
                    for (var i = 0; i < past_TomatoCtrl.Length; i++)
                    {
                        // When a tomato invokes its callback, the sun sprite plays its PlayVertogo
                        // reaction.
                        past_TomatoCtrl[i].Init(() => { sunsprite.PlayVertogo(); });
                    }
                }, 1.5f);
            }
            else
            {
                _num++;

                // With targetNum 4, calls two to five raise _num from 1 to 4, and the fourth
                // regular pickup schedules the end sequence 1.5 s later.
                if (_num >= targetNum)
                {
                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        if (_hintCor != null)
                            ChineseCharacterUtility.RemoveCor(_hintCor);

                        AppCore.Facade.SendNotification("interactionstepcmds_hide_progress_bar");

                        _event.enabled = false;

                        for (var i = 0; i < past_TomatoCtrl.Length; i++)
                        {
                            past_TomatoCtrl[i].StopMove();
                        }

                        ChineseCharacterUtility.StartCor(RefSObject, WaitForDownSugar());
                    }, 1.5f);
                    // If the end comes before the delayed start has run, that start is cancelled
                    // so sugars and tomatoes are not started afterwards.
                    if (_waitToInitTomato != null)
                    {
                        ChineseCharacterUtility.CancelInvoke(_waitToInitTomato);
                    }
                }
            }
        }

        IEnumerator WaitForDownSugar()
        {
            Audio.Voice.Play("z_0x65e7.seg/audio/voice/vxzjiu003.ogg");

            AppCore.Facade.SendNotification("SHOW_OLD_PANEL", new object[] { true });
            sunsprite.MoveToScreenCenter(GameObject.Find("UI_Wnd_OldPanel0x65e7(Clone)").transform, null);
            sunsprite.PlayHappy();
            // This local shadows the widget's transform and points at the window layer, under
            // which the settlement effect is placed.
            var transform = GameObject.Find("WindowLayer").transform;
            SugarDownEffect.transform.parent = transform;
            SugarDownEffect.transform.localScale = Vector3.one;
            SugarDownEffect.GetComponent<EffectHolder>().Play();
            _endSound = Audio.Sound.Play("z_0x65e7.seg/audio/sound/sfxcgxzjiu08003.ogg");
            // Waits 3.5 s for the effect before destroying it and the sun sprite, hiding the panel
            // and reporting completion.
            yield return Coro.Wait(3.5f);
            Object.Destroy(SugarDownEffect);
            AppCore.Facade.SendNotification("SHOW_OLD_PANEL", new object[] { false });
            Object.Destroy(sunsprite.gameObject);
            if (_isTv)
            {
                UnBindTvButton();
            }

            _finishCallBack?.Invoke();
        }


        /// <summary>
        /// Below 6 pickups, it moves the first parked child into play, shows it and enables its
        /// BoxCollider, then parks the given sugar; at 6 or more it only parks the given sugar.
        /// </summary>
        private void InstanceNewSugar(int sugarNum)
        {
            if (_num >= 6)
            {
                past_SugarControllers[sugarNum].transform.SetParent(HideParentTrans);
                return;
            }

            var child = HideParentTrans.GetChild(0);
            child.SetParent(transform);
            child.gameObject.SetActive(true);
            child.GetComponent<BoxCollider>().enabled = true;
            past_SugarControllers[sugarNum].transform.SetParent(HideParentTrans);
        }

        void OnDown(DragEvent3D ed)
        {
            // Touching the sprite stops the hint loop and hides any guide; clearing _isGuide lets
            // the next hint show the guide again.
            if (_hintCor != null)
                ChineseCharacterUtility.RemoveCor(_hintCor);

            if (sunsprite != null)
            {
                // The collider is narrowed to 0.6 while held and restored to 1.2 on release.
                sunsprite.SetColSizeX(0.6f);
            }

            _isGuide = false;
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _dragEventData = ed.PointerEventData;
        }

        private Vector3 _dragPos;

        private void OnDrag(DragEvent3D ed)
        {
            _dragEventData = ed.PointerEventData;
            _dragPos = sunsprite.transform.localPosition;
            // Pins the sprite's local height so dragging never lifts it off the ground.
            _dragPos.y = 0.27267f;
            sunsprite.transform.localPosition = _dragPos;
        }

        private void OnUp()
        {
            if (sunsprite != null)
            {
                sunsprite.SetColSizeX(1.2f);
            }

            // On release the hint restarts: at once during the guidance phase, after 5 s
            // otherwise.
            if (_isGuidance)
            {
                if (_hintCor != null)
                    ChineseCharacterUtility.RemoveCor(_hintCor);

                _hintCor = ChineseCharacterUtility.StartCor(RefSObject, RepeatCoroutine(0));
            }
            else
            {
                if (_hintCor != null)
                    ChineseCharacterUtility.RemoveCor(_hintCor);

                _hintCor = ChineseCharacterUtility.StartCor(RefSObject, RepeatCoroutine(5));
            }
        }

        void Update()
        {

            if (_num < targetNum)
            {
                // Keeps the sprite turned 180 degrees about Y until the target is reached, after
                // which end-scene movement can set its rotation freely.
                sunsprite.transform.localEulerAngles = new Vector3(0, 180, 0);
            }
            

            if (_event.PointerEventData != null && _event.PointerEventData.dragging)
            {
                // Only walks when the pointer moved more than 0.1 pixels this frame, so a
                // stationary held finger does not resend the same destination.
                if (_dragEventData.delta.magnitude > 0.1f)
                {
                    UpdateBoyDestination(_dragEventData.position);
                }
            }
        }

        void UpdateBoyDestination(Vector2 screenPos)
        {
            // Casts up to 50 units and walks to the first entry in the returned hits whose object
            // name contains "Plane"; if none matches, the sprite keeps its current destination.
            var rays = Physics.RaycastAll(_cam.ScreenPointToRay(screenPos), 50.0f);
            for (var i = 0; i < rays.Length; i++)
            {
                if (rays[i].transform.name.Contains("Plane"))
                {
                    sunsprite.WalkTo(rays[i].point);
                    return;
                }
            }
        }

        IEnumerator RepeatCoroutine(float waitTime = 5)
        {
            // Each pass waits, shows the drag guide if it is not already shown, plays the hint
            // voice, then restarts itself with the default 5 s wait, so the voice repeats every 5
            // s plus the clip length until a touch or press removes the loop.
            yield return Coro.Wait(waitTime);      
            if (!_isGuide)
            {
                // Both guide endpoints are converted from main-camera world space to UI-camera
                // world space with z flattened to 0.
                var sunUIPos = AppCore.UI.uiCamera.ScreenToWorldPoint(
                    GetMainCamera().WorldToScreenPoint(sunsprite.transform.position));
                sunUIPos.z = 0;
                var target = Vector3.zero;
                if (_isGuidance)
                {
                    target = AppCore.UI.uiCamera.ScreenToWorldPoint(
                        GetMainCamera().WorldToScreenPoint(guidanceIns.transform.position));
                    target.z = 0;
                }
                else
                {
                    Vector3 targetPos = Vector3.zero;
                    // Starting at 100 means children farther than 100 units are ignored; if no
                    // "djPre" child is in range, the target stays at the world origin.
                    float minDistance = 100;
                    for (int i = 0; i < transform.childCount; i++)
                    {
                        if (transform.GetChild(i).name.Contains("djPre"))
                        {
                            float curDistance = Vector3.Distance(sunsprite.transform.position, transform.GetChild(i).position);
                            if (minDistance > curDistance)
                            {
                                minDistance = curDistance;
                                
                                targetPos = transform.GetChild(i).position;
                            }
                        }
                    }

                    target = AppCore.UI.uiCamera.ScreenToWorldPoint(
                        GetMainCamera().WorldToScreenPoint(targetPos));
                    target.z = 0;
                }

                // Set before sending so later passes skip the guide and only replay the voice.
                _isGuide = true;
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", sunUIPos, target, true);
            }

            yield return Coro.Wait(Audio.Voice.Play("z_0x65e7.seg/audio/voice/vxzjiu002.ogg").Length);
            if (_hintCor != null)
                ChineseCharacterUtility.RemoveCor(_hintCor);

            _hintCor = ChineseCharacterUtility.StartCor(RefSObject, RepeatCoroutine());
        }
        protected override void OnDispose()
        {
            // Repeats the end-sequence cleanup so disposal partway through the game still removes
            // the effect and sprite, hides the panel, stops the end sound and unbinds the remote.
            if (null != this.SugarDownEffect)
            {
                Object.Destroy(this.SugarDownEffect);
            }
            AppCore.Facade.SendNotification("SHOW_OLD_PANEL", new object[] { false });
            if (null != this.sunsprite.gameObject)
            {
                Object.Destroy(this.sunsprite.gameObject);
            }
            if (_endSound != null)
            {
                this._endSound.Stop(false, true);
            }
            if (_isTv)
            {
                UnBindTvButton();
            }
            base.OnDispose();
        }

        void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePressOrHold", new Action<object>(OnPressButton));
            RemoteControlManager.Caster.Add("HandleRelease", new Action(OnReleaseButton));
        }


        void UnBindTvButton()
        {
            // Removal passes new delegates, which compare equal to the added ones because C#
            // delegate equality compares target and method.
            RemoteControlManager.Caster.Remove("HandlePressOrHold", new Action<object>(OnPressButton));
            RemoteControlManager.Caster.Remove("HandleRelease", new Action(OnReleaseButton));
        }

        void OnReleaseButton()
        {
            // Ignored while a touch drag is active so the remote does not restart the hint under
            // the finger; otherwise it behaves like OnUp without the collider change.
            if (_event.PointerEventData != null && _event.PointerEventData.dragging)
            {
                return;
            }

            if (_isGuidance)
            {
                if (_hintCor != null)
                    ChineseCharacterUtility.RemoveCor(_hintCor);

                _hintCor = ChineseCharacterUtility.StartCor(RefSObject, RepeatCoroutine(0));
            }
            else
            {
                if (_hintCor != null)
                    ChineseCharacterUtility.RemoveCor(_hintCor);

                _hintCor = ChineseCharacterUtility.StartCor(RefSObject, RepeatCoroutine(5));
            }
        }

        private void OnPressButton(object button)
        {
            if (_hintCor != null)
                ChineseCharacterUtility.RemoveCor(_hintCor);

            _isGuide = false;
            AppCore.Facade.SendNotification("guidecmds_hide_guide");

            // Each press steps 0.15 units along world X for left and right or world Z for up and
            // down; any other button walks to the current position.
            RemoteControlButton but = (RemoteControlButton) button;
            Vector3 pos = sunsprite.transform.position;
            if (but == RemoteControlButton.Left)
            {
                pos -= new Vector3(0.15f, 0, 0);
            }
            else if (but == RemoteControlButton.Right)
            {
                pos += new Vector3(0.15f, 0, 0);
            }
            else if (but == RemoteControlButton.Up)
            {
                pos += new Vector3(0, 0, 0.15f);
            }
            else if (but == RemoteControlButton.Down)
            {
                pos -= new Vector3(0, 0, 0.15f);
            }

            sunsprite.WalkTo(pos);
        }
    }
}
