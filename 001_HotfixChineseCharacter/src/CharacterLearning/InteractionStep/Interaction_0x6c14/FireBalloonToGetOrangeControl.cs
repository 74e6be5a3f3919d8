/*
 * Runs a balloon-shooting round: oranges collected from a parent are shuffled, the first three are
 * hidden and the rest become targets, a fog material fades in, and a BalloonControl is shot at a
 * tapped point on touch devices or at the next remaining orange on TV. Init() must come before
 * ShowRandomOranges because it sets _isTV, and ShowGas must have run before the async
 * Init(finishCallback, character) resumes, because that method writes into the material ShowGas
 * caches. Each hit the balloon reports flies that orange to the progress bar icon and raises
 * _hitOrangeCount. A delayed CheckResoult after each shot either readies the balloon again or,
 * once targetCount hits are reached, fades the fog out and calls the finish callback. Delayed
 * steps run as coroutines on RefSObject, which OnDispose removes together with the "orange" tweens
 * and the remote listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using App.Main;
using Babybus.CodingTools;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;



namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6c14
{
    public class FireBalloonToGetOrangeControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// While true, OnDown ignores taps; it starts equal to isNeedHint, clears when the hint
        /// appears and is set again once targetCount is reached.
        /// </summary>
        private bool _isBlockTouch;
        /// <summary>
        /// Instance material of GasRenderer taken in ShowGas; its _Alpha and _MaskTex are driven
        /// from here.
        /// </summary>
        private Material _mat;
        private Action _finishCallback;
        /// <summary>
        /// Raised in OnHitOrange each time the balloon reports a hit and compared with targetCount
        /// in CheckResoult.
        /// </summary>
        private int _hitOrangeCount;

        public Renderer GasRenderer { get; private set; }
        public GameObject GasEffect { get; private set; }

        public BalloonControl balloon;
        public List<GameObject> allOrangeList= new List<GameObject>();
        public int hintOrangeIndex = 2;
        public bool isNeedHint;
        /// <summary>
        /// Seconds after the balloon first appears before the hint pauses it and unlocks input.
        /// </summary>
        public float pauseDelay = 0.7f;
        public float defaultGasAlpha = 0.095f;
        /// <summary>
        /// Hits needed to end the round; with the default 5, the fifth hit makes the next
        /// CheckResoult finish.
        /// </summary>
        public int targetCount = 5;

        private Camera _cam;
        /// <summary>
        /// Plane through the balloon, facing along its forward axis, built when the hint shows; TV
        /// shots intersect it to turn an orange's screen position into an aim point.
        /// </summary>
        private Plane _plane;
        /// <summary>
        /// Limits ShowGuide to one guide until the next OnDown clears it.
        /// </summary>
        private bool _isShowGuide;
        private bool _isTV;
        public DragEvent3D dragEvent3D;
        private AudioHintManagerWidget _audioHintManager;
        private GameObject _hintOrange;
        /// <summary>
        /// TV only: drag events of oranges not yet hit, in shuffled order; remote and mouse presses
        /// always shoot at index 0.
        /// </summary>
        private List<DragEvent3D> _orangeDragEvent3Ds;
        /// <summary>
        /// Each shown orange maps to 0 until it is hit, then to 1; ShowGuide points at the first
        /// one still 0.
        /// </summary>
        private Dictionary<GameObject, int> _showOrangeDic=new Dictionary<GameObject, int>();

        protected FireBalloonToGetOrangeControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
            GasRenderer = BaseView.FindObject("新汉字-新字教学-第2课道具-气", outParent).GetComponent<Renderer>();
            GasEffect = BaseView.FindObject("雾气特效", outParent);
        }

        public void Init()
        {
            _audioHintManager = AddWidget<AudioHintManagerWidget>(this.transform);
            _isTV = ChineseCharacterUtility.IsTV();
        }
        
        

        /// <summary>
        /// Collects every grandchild whose name contains 橘子, taken from the first child of each of
        /// parent's children 4 to 7, so parent needs at least eight children and each of those at
        /// least one child.
        /// </summary>
        public void InitList(Transform parent)
        {
            Transform t;
            for (int i = 4; i < 8; i++)
            {
                t = parent.GetChild(i).GetChild(0);
                if (t.childCount>0)
                {
                    for (int j = 0; j < t.childCount; j++)
                    {
                        if (t.GetChild(j).name.Contains("橘子"))
                        {
                            allOrangeList.Add(t.GetChild(j).gameObject);
                        }
                    }
                }
            }
            
        }
        /// <summary>
        /// After shuffling, indices 0 to 2 are hidden and every other orange becomes a target
        /// marked 0 in _showOrangeDic; for example eight oranges leave five targets, matching the
        /// default targetCount.
        /// </summary>
        public void ShowRandomOranges()
        {
            ChineseCharacterUtility.OutOfOrder(allOrangeList);
            if (_isTV)
            {
                _orangeDragEvent3Ds=new List<DragEvent3D>();
                _cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Prop_Camera_Camera;
                for (int i = 0; i < allOrangeList.Count; i++)
                {
                    if (i<3)
                    {
                        allOrangeList[i].SetActive(false);   
                    }
                    else
                    {
                        // On TV each target gets a disabled drag widget used only as a handle:
                        // OnPressTVButton and Update pass it to OnDown directly.
                        var t=AddWidget<DragEvent3DWidget>(allOrangeList[i].transform).SetDrag(_cam, OnDown, null, null);
                        t.SetUpdatePositionState(false);
                        t.enabled=false;
                        _orangeDragEvent3Ds.Add(t);
                         _showOrangeDic.Add(allOrangeList[i],0);
                    }
                }
                
            }
            else
            {
                for (int i = 0; i < allOrangeList.Count; i++)
                {
                    if (i<3)
                    {
                        allOrangeList[i].SetActive(false);   
                    }
                    else
                    {
                        _showOrangeDic.Add(allOrangeList[i],0);
                    }
                }
            }
            // Index 3 is the first orange left visible, so the hint guide points at a real target;
            // this needs at least four oranges.
            _hintOrange = allOrangeList[3];
        }
        public void ShowGas()
        {
            // Reading Renderer.material gives this renderer its own material instance, so the
            // alpha tweens and mask texture change it without touching the shared asset.
            _mat = GasRenderer.material;

            // Fades _Alpha from 1 to defaultGasAlpha over 0.5 s after a 1.2 s delay, then starts
            // the fog particles; SetLink ties the tween to the gas object's lifetime.
            DOTween.To(() => 1, (x) => { _mat.SetFloat("_Alpha", x); }, defaultGasAlpha, 0.5f).SetDelay(1.2f)
                .SetLink(GasRenderer.gameObject).OnComplete(() =>
                {
                    EffectManager.PlayHolders("雾气特效", GasEffect);
                    

                });
        }

        public async void Init(Action finishCallback, string character)
        {
            _finishCallback = finishCallback;
            var pcc = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            balloon = AddWidget<BalloonControl>(transform.Find("气球"));
            // SuppressCancellationThrow turns cancellation into a return value instead of an
            // exception, so the IsDisposed check below is what stops work on a torn-down widget.
            await balloon.InitBalloon(pcc.mainCameraWidget.Self_Camera, OnHitOrange, character).SuppressCancellationThrow();
            if (IsDisposed)
            {
                return;
            }

            // Uses the balloon's paint texture as the fog mask; _mat is only set by ShowGas.
            _mat.SetTexture("_MaskTex", balloon.GetPaintTex());
            _mat.SetFloat("_Alpha", defaultGasAlpha);
            GasRenderer.material = _mat;
            // With a hint pending, touches stay blocked until StartInteraction's delayed hint
            // releases them.
            _isBlockTouch = isNeedHint;
            _cam = pcc.mainCameraWidget.Prop_Camera_Camera;
            if (!_isTV)
            {
                // On touch devices a single drag widget on the gas object's first child receives
                // every tap; it stays disabled until the hint enables it.
                dragEvent3D=AddWidget<DragEvent3DWidget>(GasRenderer.transform.GetChild(0)).SetDrag(_cam, OnDown, null, null);
                dragEvent3D.SetUpdatePositionState(false);
                dragEvent3D.enabled = false;
            }
            StartInteraction();
        }

        public void StartInteraction()
        {
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar_reaction_effect",
                ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
            balloon.FirstShowBallon();
            // Only this hint path pauses the balloon, enables input, clears _isBlockTouch and
            // builds _plane.
            if (isNeedHint)
            {
                WaitToFireAciton(pauseDelay, () =>
                {
                    balloon.PauseRotate();
                    if (_isTV)
                    {
                        AddRemoteControlButtonListen();
                        AppCore.Facade.SendNotification("guidecmds_show_click_guide",  balloon.RayPoint.position );
                    }
                    else
                    {
                        dragEvent3D.enabled = true;
                        AppCore.Facade.SendNotification("guidecmds_show_click_guide",  _hintOrange.transform.position );
                    }
                    _isBlockTouch = false;
                    // Plays the hint voice and hands its clip length to the hint manager.
                    _audioHintManager.StartHint("z_0x6c14.seg/audio/voice/vxzqi003.ogg", Audio.Voice.Play("z_0x6c14.seg/audio/voice/vxzqi003.ogg", false).Length );
                    _plane = new Plane(balloon.transform.forward, balloon.transform.position);
                });
            }
        }
        /// <summary>
        /// Audio hint callback installed after the first tap: points the click guide at the first
        /// unhit orange, or at the balloon ray point on TV, then does nothing more until OnDown
        /// resets _isShowGuide.
        /// </summary>
        private void ShowGuide()
        {
            if (!_isShowGuide)
            {
                foreach (var o in _showOrangeDic.Keys)
                {
                    if (_showOrangeDic[o]==0)
                    {
                        if (_isTV)
                        {
                            AppCore.Facade.SendNotification("guidecmds_show_click_guide",    balloon.RayPoint.position );
                           
                        }
                        else
                        {
                            
                            AppCore.Facade.SendNotification("guidecmds_show_click_guide",  o.transform.position );
                        }
                        _isShowGuide = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The parameter shadows the dragEvent3D field. A shot fires only when touch is unblocked
        /// and the balloon reports ready, but the guide is hidden and the hint timer restarted on
        /// every call, shot or not.
        /// </summary>
        private void OnDown(DragEvent3D dragEvent3D)
        {
            if (!_isBlockTouch&&balloon.isReadyToShoot)
            {
               
                // First accepted tap: ends the scripted hint and hands later reminders to
                // ShowGuide.
                if (isNeedHint)
                {
                    AppCore.Facade.SendNotification("guidecmds_hide_guide");
                    isNeedHint = false;
                    _audioHintManager.SetHintCallback(ShowGuide, false);
                }
                if (_isTV)
                {
                    dragEvent3D.enabled = false;
                    // The orange's world position goes to the screen and back into a camera ray,
                    // which meets _plane; the shot direction runs from the balloon to that point,
                    // e.g. balloon at (0,0,5) and hit point (2,1,5) give (2,1,0), normalized to
                    // about (0.894,0.447,0).
                    Ray ray = _cam.ScreenPointToRay(_cam.WorldToScreenPoint(dragEvent3D.transform.position));
                    _plane.Raycast(ray, out var enter);
                    Vector3 targetPos = ray.GetPoint(enter)-balloon.BalloonTrans.position;
                    balloon.ShootBalloon( targetPos.normalized);
                    WaitToFireAciton(balloon.shootDuration+0.8f, CheckResoult);
                }
                else
                {
                    // Only the first hit in the array whose object name contains "collider" is
                    // used, and its point is moved onto the balloon's z so the shot stays in that
                    // plane; if nothing matches, no shot and no CheckResoult are scheduled.
                    RaycastHit[] hit = Physics.RaycastAll(_cam.ScreenPointToRay(dragEvent3D.PointerEventData.position), 100);
                    for (int i = 0; i < hit.Length; i++)
                    {
                        if (hit[i].transform.name.Contains("collider"))
                        {
                            Vector3 v = hit[i].point;
                            v = new Vector3(v.x,v.y, balloon.BalloonTrans.position.z)-balloon.BalloonTrans.position;
                            
                            balloon.ShootBalloon( v.normalized);
                            WaitToFireAciton(balloon.shootDuration+0.8f, CheckResoult);
                            break;
                        }
                    }
                }
            }
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _isShowGuide = false;
            _audioHintManager.StopHint(false);
            _audioHintManager.StartHint("z_0x6c14.seg/audio/voice/vxzqi003.ogg", 0f);

        }

        /// <summary>
        /// Balloon callback for a struck orange; removing its TV drag event makes the next remote
        /// press aim at the next target.
        /// </summary>
        private void OnHitOrange(Transform orange)
        {
            if (_isTV)
            {
                _orangeDragEvent3Ds.Remove(orange.GetComponent<DragEvent3D>());
            }

            orange.SetParent(transform);
            var proxy = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy");
            var cameraProxy = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");

            Vector3 pos = proxy.GetBarIconScreenPos();

            var camera = cameraProxy.SceneCamera;

            var cameraTransform = camera.transform;
            // Depth for ScreenToWorldPoint is the orange's distance along the camera's forward
            // axis, so the target is the bar icon's screen spot at the orange's own depth.
            var basePos = Vector3.Project(orange.position - cameraTransform.position, cameraTransform.forward);
            pos = new Vector3(pos.x, pos.y, basePos.magnitude);
            var taregetPos = camera.ScreenToWorldPoint(pos);


            // Catmull-Rom points are the start, a midpoint raised 1.5 units, and the end; e.g.
            // from (0,0,0) to (4,2,0) the middle point is (2,2.5,0).
            var controllPoints = new[]
            {
                orange.position,
                (taregetPos - orange.position) * 0.5f + Vector3.up * 1.5f + orange.position,
                taregetPos
            };
            // Runs at 0.5 s, just before the 0.8 s path delay ends; the null check covers an
            // orange destroyed by then.
            WaitToFireAciton(0.5f, () =>
            {
                Audio.Sound.Play("z_0x6c14.seg/audio/sound/sfxcgxzqi05004.ogg", false);
                if (null == orange)
                {
                    return;
                }
                EffectManager.PlayHolders("通用道具拖尾", orange.gameObject);
                orange.ChangeLayer(13);
            });
            
            orange.DOPath(controllPoints, 0.6f, PathType.CatmullRom).SetEase(Ease.Linear).SetDelay(0.8f).SetLink(orange.gameObject)
                .SetId("orange").OnComplete(() =>
                {
                    EffectManager.HideHolders("通用道具拖尾", orange.gameObject);
                    Audio.Sound.Play("z_0x6c14.seg/audio/sound/sfxcgxzqi05001.ogg", false);
                    // On arrival the progress bar advances once for this orange, and only its
                    // renderer is turned off, not the object.
                    AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar_reaction_effect",
                        ProgressBarReactionEffectType.通用UI光球拖尾反馈01);
                    AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
                    orange.GetComponent<Renderer>().enabled = false;
                });
            orange.DOScale(1, 0.6f).SetEase(Ease.Linear).SetDelay(0.8f).SetLink(orange.gameObject);

            // Counted and marked at hit time, before the flight ends, so CheckResoult and
            // ShowGuide see the hit at once.
            _hitOrangeCount++;
            _showOrangeDic[orange.gameObject] = 1;
        }

        /// <summary>
        /// Runs after each shot. Reaching targetCount shuts input, fades _Alpha back to 1 over 0.7
        /// s and calls Finish a second later; otherwise the balloon is shown again for the next
        /// shot.
        /// </summary>
        private void CheckResoult()
        {
            if (_hitOrangeCount >= targetCount)
            {
                if (_isTV)
                {
                    RemoveRemoteControlButtonListen();
                }
                else
                {
                    dragEvent3D.enabled = false;
                }

                _isBlockTouch = true;
                _audioHintManager.StopHint(false);
                EffectManager.HideHolders("雾气特效", GasEffect);
                DOTween.To(() => defaultGasAlpha, (x) => { _mat.SetFloat("_Alpha", x); }, 1, 0.7f).SetEase(Ease.OutQuad)
                    .SetLink(GasRenderer.gameObject);
                WaitToFireAciton(1, Finish);
            }
            else
            {
                balloon.ShowBalloon();
            }
        }
        private void Finish()
        {
            _audioHintManager.StopHint(false);
            _finishCallback?.Invoke();
        }

        /// <summary>
        /// Delayed actions run as coroutines owned by RefSObject, so RemoveAllCor in OnDispose
        /// cancels any that are still waiting.
        /// </summary>
        private void WaitToFireAciton(float d, Action ac)
        {
            ChineseCharacterUtility.StartCor(RefSObject, WaitToActon(d, ac));
        }

        private IEnumerator WaitToActon(float d, Action ac)
        {
            yield return Coro.Wait(d);
            ac?.Invoke();
        }

        /// <summary>
        /// Kills orange flight tweens by their id, cancels pending delays and unsubscribes TV
        /// input.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            DOTween.Kill("orange");
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
            RemoveRemoteControlButtonListen();
        }

        private void AddRemoteControlButtonListen()
        {
            if (_isTV)
            {
                // HandlePress feeds OnPressTVButton and the per-frame hook runs Update; both stay
                // active until RemoveRemoteControlButtonListen.
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
                GameObject o = this.gameObject;
                o.HandleUpdateEvent(Update);
            }
        }

        private void RemoveRemoteControlButtonListen()
        {
            if (_isTV)
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
                // Uses Unity's overloaded null check, so unhooking is skipped once the GameObject
                // is destroyed.
                if (null != gameObject)
                {
                    gameObject.UnHandleUpdateEvent(Update);
                }
            }
        }

        private void OnPressTVButton(object buttonObject)
        {
            // Presses count only while the default remote manifest is active.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }

            if ((RemoteControlButton)(buttonObject) == RemoteControlButton.Action)
            {
                // With no targets left the press is ignored.
                if (_orangeDragEvent3Ds.Count > 0)
                {
                    OnDown(_orangeDragEvent3Ds[0]);
                }
            }
        }

        /// <summary>
        /// TV-only per-frame check: a left mouse press shoots at the first remaining orange, just
        /// like the Action button.
        /// </summary>
        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (_orangeDragEvent3Ds.Count > 0)
                {
                    OnDown(_orangeDragEvent3Ds[0]);
                }
            }
        }
    }
}
