/*
 * Drives the character in a small game. It plays scripted path tweens to the screen, the start
 * point and the end point, and lets the player steer it with touch drags or TV buttons through a
 * NavMeshAgent. Trigger hits collect coins and open boxes. InitFinder and FindOutside must fill
 * the effect, shadow and path transforms before Init, which reads them, and Init must run before
 * the move or drag methods. _isStartDrag is shared by touch gestures, TV buttons and trigger
 * handling. InitDrag sets it true only after its turn tween finishes, and SetEndParameter clears
 * it to end play.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix;
using Hotfix.ChineseCharacter;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Application = UnityEngine.Application;
using Collider = UnityEngine.Collider;
using Debug = XPI.Log;
using Object = UnityEngine.Object;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e07
{
    public class PlayerMoveControl : MonoUpdateGesture
    {
        #region 组件
        private Animator _playerAnim;
        private NavMeshAgent _playerAgent;
        private Collider _playerCollider;
        #endregion
        /// <summary>
        /// Drag speed in units per second; touch moves scale it by Time.deltaTime, while TV moves
        /// use a fixed 0.02 step instead.
        /// </summary>
        public float playerSpeed = 3;
        /// <summary>
        /// Gate for gestures, TV input and trigger handling.
        /// </summary>
        private bool _isStartDrag;
        /// <summary>
        /// Armed when a press ray hits the "Player" collider, and cleared on release or through
        /// SetIsCanDrag.
        /// </summary>
        private bool _isCanDrag;
        /// <summary>
        /// True while the drag guide is shown; the first real drag step or OnDestroy hides it.
        /// </summary>
        private bool _isGuide;
        private List<Vector3> _movePath = new List<Vector3>();
        private List<Vector3> _moveToStartPath = new List<Vector3>();
        public bool isOpenBox;         //判断宝箱是否打开
        public WanGameManager wanGameManager;
        public PlayTrigger playerTrigger;
        private Camera _mainCamera;
        /// <summary>
        /// Scale handed to the TV input proxy when it reads the move direction.
        /// </summary>
        private float _mul = 0.1f;
        private bool _isTV;          //是否是TV平台
        public int getConisNum;         //获得的金币数量
        /// <summary>
        /// Reused output buffer for NavMesh.SamplePosition in OnTVMove.
        /// </summary>
        private NavMeshHit _navMeshHit;
        private PlayerInputProxy _playerInputProxy;
        private PlayerInputWidget _playerInputWidget;
        #region Expose
        public EffectHolder DragEF { get; private set; }
        public EffectHolder HappyEF { get; private set; }
        public GameObject ShadowObj { get; private set; }
        public GameObject DisAppearEF { get; private set; }
        public Transform CameraPointTF { get; private set; }
        public Transform MovePathParent { get; private set; }
        public Transform StartPathParent { get; private set; }
        #endregion
        protected PlayerMoveControl(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Effect and shadow lookups are relative to this character's own transform, unlike
            // FindOutside, which searches an external parent.
            DragEF = BaseView.FindObject("汉字新字教学@小满_汉字-万_NOani_0/精灵拖尾", transform).GetComponent<EffectHolder>();
            HappyEF = BaseView.FindObject("汉字新字教学@小满_汉字-万_NOani_0/通用开心", transform).GetComponent<EffectHolder>();
            ShadowObj = BaseView.FindObject("影子 (1)", transform);
        }

        public void FindOutside(Transform outParent)
        {
            // These transforms hold the camera target and the two tween paths; Init,
            // MoveToStartPos and MoveToEndPos dereference them.
            CameraPointTF = BaseView.FindObject("WanInteraction/CameraPos", outParent).transform;
            MovePathParent = BaseView.FindObject("WanInteraction/ScreenPosPath", outParent).transform;
            StartPathParent = BaseView.FindObject("WanInteraction/startPosPath", outParent).transform;
        }

        public void Init()
        {
            _playerAgent = transform.GetComponent<NavMeshAgent>();
            _playerCollider = transform.GetComponent<Collider>();
            _playerAnim = transform.GetChild(0).GetComponent<Animator>();
            // Keeps the agent off while tweens place the character; InitDrag turns it on for
            // steering.
            _playerAgent.enabled = false;
            ShadowObj.SetActive(false);
            _movePath.Clear();
            // Copies the path children's world positions in child order and parks the character at
            // the first one at double scale. With no children, the path stays empty and the
            // position is untouched.
            if (MovePathParent.childCount > 0)
            {
                for (int i = 0; i < MovePathParent.childCount; i++)
                {
                    _movePath.Add(MovePathParent.GetChild(i).position);
                }
                transform.localScale = Vector3.one * 2;     //起点放大
                transform.position = MovePathParent.GetChild(0).position;
            }
            // The trigger widget sits on the first child, and its trigger-enter events are routed
            // into OnTriggerEvent.
            playerTrigger = AddWidget<PlayTrigger>(transform.GetChild(0));

            playerTrigger.triggerEvent = OnTriggerEvent;

            var scameraPro = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            // This camera is used for drag raycasts and for the shake in MoveToStartPos.
            _mainCamera = scameraPro.mainCameraWidget.Self_Camera;
            //判断当前用户设备是哪个平台
            _isTV = ChineseCharacterUtility.IsTV();
            AddTVInput();
        }

        #region 角色玩小游戏时的方法

        /// <summary>
        /// 移动到屏幕前播放庆祝
        /// </summary>
        /// <param name="time"></param>
        public void MoveToScreen(float time)
        {
            Audio.Sound.Play("z_0x4e07.seg/audio/sound/sfxcgxzwan03503.ogg");
            DragEF.Play();
            // The rotation to zero starts 0.4 s before the path ends and lasts 0.4 s, so both
            // finish together before Speak. For example, with time 3 the turn begins at 2.6 s.
            transform.DOPath(_movePath.ToArray(), time, PathType.CatmullRom, PathMode.Full3D).SetLink(gameObject);
            ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    transform.DOLocalRotate(Vector3.zero, 0.4f).SetEase(Ease.InQuad).SetLink(gameObject).OnComplete(() =>
                    {
                        SetAnim("Speak");
                    });
                }, time - 0.4f);
        }

        /// <summary>
        /// 移动到起点
        /// </summary>
        /// <param name="time"></param>
        /// <param name="generateProp"></param>
        /// <param name="callback"></param>
        public void MoveToStartPos(float time, System.Action generateProp, TweenCallback callback)
        {
            transform.DOLocalRotate(new Vector3(0, 45, 0), 0.2f).SetEase(Ease.Linear).SetLink(gameObject);
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPointTF, 0.6f);
            Audio.Sound.Play("z_0x4e07.seg/audio/sound/sfxcgxzwan03501.ogg");
            // The start path is rebuilt on each call from StartPathParent's children.
            _moveToStartPath.Clear();
            for (var i = 0; i < StartPathParent.childCount; i++)
            {
                _moveToStartPath.Add(StartPathParent.GetChild(i).position);
            }
            // On arrival the character snaps to the last point, shows its shadow and hides the
            // trail, then runs generateProp. The camera then shakes for three 0.1 s yoyo loops and
            // the character turns back to zero over 0.3 s. Only after that does callback fire.
            transform.DOPath(_moveToStartPath.ToArray(), time, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(
                () =>
                {
                    transform.position = _moveToStartPath[_moveToStartPath.Count - 1];
                    ShadowObj.SetActive(true);
                    DragEF.Hide();
                    generateProp?.Invoke();
                    _mainCamera.DOShakePosition(0.1f, Vector3.one * 0.1f * 1.5f, 10, 90, true).SetEase(Ease.Linear).SetLink(gameObject).SetLoops(3, LoopType.Yoyo).OnComplete(
                        () =>
                        {
                            transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f).SetEase(Ease.InQuart).SetLink(gameObject).OnComplete(() =>
                            {
                                callback?.Invoke();
                            }); ;
                        });
                });
            // Runs alongside the path: the child tilts to -10 degrees on x and the scale eases to
            // 1.1 over the same duration.
            transform.GetChild(0).DOLocalRotate(new Vector3(-10f, 0, 0), time).SetLink(gameObject);
            transform.DOScale(1.1f, time).SetEase(Ease.Linear).SetLink(gameObject);
        }

        /// <summary>
        /// 设置结束后的参数
        /// </summary>
        public void SetEndParameter()
        {
            _isStartDrag = false;
            TVButtonListenSwitch(false);
            SetIsCanDrag(false);
            _playerAgent.enabled = false;
            SetAnim("Idle");
        }

        /// <summary>
        /// 停止开心动画
        /// </summary>
        public void StopSpeakAnim()
        {
            SetAnim("Idle");
            HappyEF.Stop();
        }

        /// <summary>
        /// 角色移动到结束点
        /// </summary>
        /// <param name="time"></param>
        /// <param name="cameraPoint"></param>
        public void MoveToEndPos(float time, Transform cameraPoint)
        {
            // The turn duration is proportional to the current yaw at 0.002 s per degree; a yaw of
            // 180 gives 0.36 s. The path starts 0.1 s after that turn ends.
            var t = transform.localEulerAngles.y * 0.002f;
            transform.DOLocalRotate(Vector3.zero, t).SetEase(Ease.InQuart).SetLink(gameObject).OnComplete(() => { ShadowObj.SetActive(false); });
            var endPos = MovePathParent.GetChild(MovePathParent.childCount - 1).position;
            List<Vector3> path = new List<Vector3>();
            path.Clear();
            path.Add(transform.position);
            // The midpoint gives the CatmullRom path three control points for a straight-line run
            // to the last MovePathParent child.
            path.Add((transform.position + endPos) / 2);
            path.Add(endPos);
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                AppCore.Facade.SendNotification("scenecameracmds_move_to_point", cameraPoint, time);
                transform.DOPath(path.ToArray(), time, PathType.CatmullRom, PathMode.Full3D).SetLink(gameObject).SetEase(Ease.Linear).OnComplete(() =>
                   {
                       // Snaps exactly onto the final point and moves the object to layer 0 before
                       // the celebration effect, sound and Speak animation.
                       transform.position = MovePathParent.GetChild(MovePathParent.childCount - 1).position;
                       transform.gameObject.layer = 0;
                       HappyEF.Play();
                       Audio.Sound.Play("z_0x4e07.seg/audio/sound/sfxcgxzwan03502.ogg");
                       SetAnim("Speak");
                   });
                transform.GetChild(0).DOLocalRotate(Vector3.zero, time).SetLink(gameObject);
                // Returns to the double scale set in Init and clears the child tilt from
                // MoveToStartPos.
                transform.DOScale(2, time).SetEase(Ease.Linear).SetLink(gameObject);
            }, t + 0.1f);
        }


        /// <summary>
        /// 展示消失效果
        /// </summary>
        public void ShowDisappearEF()
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
        #endregion

        #region 角色拖拽
        public async void InitDrag()
        {
            AppCore.UI.Show(UIs.WndGuide);
            // Waits 0.1 s after showing the guide window; if Token is cancelled during the wait,
            // the method stops before enabling anything.
            if (await Cysharp.Threading.Tasks.UniTask.Delay(System.TimeSpan.FromSeconds(0.1f), cancellationToken: Token).SuppressCancellationThrow())
            {
                return;
            }
            if (!_isTV)
            {
                // The drag hint runs from the character to a point 2.5 units along world x; TV
                // devices skip it.
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", transform.position, transform.position + new Vector3(2.5f, 0, 0), false);
            }
            wanGameManager.InvokeRepeatVoice();
            _isGuide = true;
            _playerAgent.enabled = true;
            SetAnim("Idle");
            // Dragging and TV listening are enabled only once the 0.3 s turn to -180 degrees
            // completes.
            transform.DORotate(new Vector3(0, -180, 0), 0.3f).SetLink(gameObject).OnComplete(() =>
            {
                _isStartDrag = true;
                TVButtonListenSwitch(true);
            });
        }
        protected override void OnDown()
        {
            // Casts up to 500 units through the pointer; any hit named "Player" arms dragging and
            // cancels the pending tip.
            var hits = Physics.RaycastAll(_mainCamera.ScreenPointToRay(Input.mousePosition), 500);
            foreach (var hit in hits)
            {
                if (hit.collider.name.Equals("Player"))
                {
                    _isCanDrag = true;
                    wanGameManager.CancelInvokeTip();
                    break;
                }
            }
        }
        protected override void OnDrag()
        {
            if (_isCanDrag)
            {
                var hits = Physics.RaycastAll(_mainCamera.ScreenPointToRay(Input.mousePosition), 500);
                foreach (var hit in hits)
                {
                    // Each hit named "Quad" gives a target on the character's own height. Targets
                    // closer than 0.2 units are ignored, so the character does not jitter under
                    // the finger.
                    if (hit.collider.name.Equals("Quad"))
                    {
                        var targetPos = new Vector3(hit.point.x, transform.position.y, hit.point.z);
                        if (Vector3.Distance(transform.position, targetPos) >= 0.2f)
                        {
                            // Walk is set only when the walk state is not already playing, because
                            // SetAnim resets every bool each call.
                            if (!_playerAnim.GetCurrentAnimatorStateInfo(0).IsName("小满_汉字-万_走路"))
                            {
                                SetAnim("Walk");
                            }
                            if (_isGuide)
                            {
                                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                                _isGuide = false;
                            }
                            PlayerRotation(targetPos);
                            var dir = targetPos - transform.position;
                            dir = dir.normalized;
                            // Moves through the agent so steps stay on the navmesh; at speed 3 and
                            // 60 fps this is 0.05 units per frame.
                            _playerAgent.Move(dir * playerSpeed * Time.deltaTime);
                        }
                    }
                }
            }
        }
        protected override void OnUp()
        {
            // Only a drag that actually started on the character resets to Idle and hands the tip
            // back to the manager with 5f.
            if (_isCanDrag)
            {
                SetAnim("Idle");
                _isCanDrag = false;
                wanGameManager.ShakeTip(5f);
            }
        }
        protected override bool IsCanGestureUpdate()
        {
            // Base gesture handling runs only during the drag phase.
            return _isStartDrag;
        }
        #endregion

        #region TV功能
        /// <summary>
        /// 增加TVUI界面
        /// </summary>
        private void AddTVInput()
        {
            if (_isTV)
            {
                // On TV, shows the input window and wires press and release of its move button to
                // the handlers below.
                AppCore.UI.Show(UIs.WndPlayerInput);
                _playerInputProxy = AppCore.Facade.GetProxy<PlayerInputProxy>("PlayerInputProxy");
                _playerInputWidget = _playerInputProxy.PlayerInputWidget;
                _playerInputWidget.SetMoveButtonCallBack(OnPressTVButton, OnReleaseTVButton);
            }
        }
        private void OnPressTVButton()
        {
            if (!IsCanGestureUpdate())
            {
                return;
            }
            var pos = _playerInputProxy.GetMoveDirection3D(_mul);
            wanGameManager.CancelInvokeTip();
            SetAnim("Walk");
            // Kills this transform's running tweens so none of them keeps moving or turning it
            // while the player steers.
            transform.DOKill();
            PlayerRotation(transform.position + pos);
            // pos is captured at press time, but transform.position is read on each hold callback,
            // so every step aims pos ahead of the current spot.
            _playerInputWidget.SetHoldMoveButtonCallBack(() => OnTVMove(transform.position + pos));
        }
        private void OnReleaseTVButton()
        {
            if (!IsCanGestureUpdate()) return;
            StopWalk();
        }
        private void StopWalk()
        {
            // Does nothing on a missing or inactive object; isStopped is touched only while the
            // agent is enabled.
            if (gameObject != null && gameObject.activeSelf)
            {
                if (_playerAgent.enabled)
                {
                    _playerAgent.isStopped = true;
                }
                wanGameManager.CancelInvokeTip();
                if (IsCanGestureUpdate())
                {
                    SetAnim("Idle");
                    wanGameManager.ShakeTip(5f);
                }
            }
        }
        private void OnTVMove(Vector3 targetPos)
        {
            NavMesh.SamplePosition(targetPos, out _navMeshHit, 20f, NavMesh.AllAreas);
            // When a navmesh point lies within 10 units, the target is nudged 0.5 units toward
            // that point.
            if (NavMesh.SamplePosition(targetPos, out _navMeshHit, 10f, NavMesh.AllAreas))
            {
                targetPos += (_navMeshHit.position - transform.position).normalized * 0.5f;
            }
            var dir = targetPos - transform.position;
            dir = dir.normalized;
            // The step is fixed per hold callback and not scaled by frame time; at speed 3 it is
            // 0.06 units.
            _playerAgent.Move(dir * playerSpeed * 0.02f);
            PlayerRotation(targetPos);
        }
        private void OnEnableAction(bool enable)
        {
            if (!enable && _playerAgent.enabled)
            {
                _playerAgent.isStopped = true;
            }
        }
        private void TVButtonListenSwitch(bool enable)
        {
            // Only TV devices broadcast the listen switch; disabling also stops an enabled agent.
            if (_isTV)
            {
                AppCore.Facade.SendNotification("appcmd_player_input_button_listen_switch", enable);
                OnEnableAction(enable);
            }
        }
        #endregion

        /// <summary>
        /// 角色旋转
        /// </summary>
        /// <param name="target"></param>
        private void PlayerRotation(Vector3 target)
        {
            var dir = target - transform.position;

            // Vector3.Angle is unsigned, so the dot with transform.right below picks the turn
            // direction.
            var angle = Vector3.Angle(dir, transform.forward);
            dir = dir.normalized;
            //判断该向右还是向左转
            if (Vector3.Dot(dir, transform.right) > 0)
            {
                var lerp = Quaternion.Euler(0, angle, 0) * transform.rotation;
                // The lerp factor of deltaTime * 10 turns only part of the way per call; at 60 fps
                // it covers about a sixth of the gap.
                transform.rotation = Quaternion.Lerp(transform.rotation, lerp, Time.deltaTime * 10);
            }
            else
            {
                var lerp = Quaternion.Euler(0, -angle, 0) * transform.rotation;
                transform.rotation = Quaternion.Lerp(transform.rotation, lerp, Time.deltaTime * 10);
            }
        }
        private void OnTriggerEvent(Collider other)
        {
            // Hits count only during the drag phase.
            if (_isStartDrag)
            {
                if (other.name.Contains("金币"))
                {
                    // The count rises before the lookup, so the first coin passes 1 to
                    // ShowDisappear. Coins are matched by GameObject name, and a match that is not
                    // a CoinAI is skipped.
                    getConisNum++;
                    var t = wanGameManager._coinsList.Find(x => x.gameObject.name.Equals(other.gameObject.name)) as CoinAI;
                    t?.ShowDisappear(getConisNum);
                    Audio.Sound.Play("z_0x4e07.seg/audio/sound/sfxcgxzwan03504.ogg");
                    other.GetComponentInChildren<EffectHolder>().Play();
                }

                if (other.name.Contains("宝箱"))
                {
                    var t = wanGameManager._boxsList.Find(x => x.gameObject.name.Equals(other.gameObject.name)) as BoxAI;
                    // Only an unopened box reacts. TV input is paused and isOpenBox stays true
                    // until OpenBox's callback runs, and Happy plays for 1.8 s before Idle.
                    if (t != null && !t.isOpen)
                    {
                        TVButtonListenSwitch(false);
                        isOpenBox = true;
                        SetAnim("Happy");
                        wanGameManager.CancelInvokeTip();
                        Audio.Sound.Play("z_0x4e07.seg/audio/sound/sfxcgxzwan03505.ogg");
                        ChineseCharacterUtility.Invoke(RefSObject, () => { SetAnim("Idle"); }, 1.8f);
                        t.OpenBox(() =>
                        {
                            isOpenBox = false;
                            // TV input comes back only if the drag phase has not ended while the
                            // box was opening.
                            if (_isStartDrag)
                            {
                                TVButtonListenSwitch(true);
                            }
                            wanGameManager.ShakeTip(5f);
                        });
                    }
                }
            }
        }
        public void SetAnim(string anim)
        {
            // Clearing all four bools first leaves at most the requested one true.
            ResetAllAnim();
            _playerAnim.SetBool(anim, true);
        }
        private void ResetAllAnim()
        {
            _playerAnim.SetBool("Happy", false);
            _playerAnim.SetBool("Walk", false);
            _playerAnim.SetBool("Idle", false);
            _playerAnim.SetBool("Speak", false);
        }
        public void SetIsCanDrag(bool isDrag)
        {
            _isCanDrag = isDrag;
        }

        protected override void OnDispose()
        {
            // TV listening is switched off before the base teardown.
            TVButtonListenSwitch(false);
            base.OnDispose();

        }

        public void OnDestroy()
        {
            // Hides a drag guide that is still shown when the object is destroyed.
            if (_isGuide)
            {
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                _isGuide = false;
            }
        }

        /// <summary>
        /// 获取行走的路线，用于教学提示
        /// </summary>
        /// <param name="targetTF"></param>
        public System.Collections.Generic.List<Vector3> GetPathPos(Transform targetTF)
        {
            // The target is flattened to the character's height before the agent computes the
            // path; the returned list holds that path's corner points.
            var endPos = new Vector3(targetTF.position.x, transform.position.y, targetTF.position.z);
            NavMeshPath path = new NavMeshPath();
            System.Collections.Generic.List<Vector3> pointList = new System.Collections.Generic.List<Vector3>();
            _playerAgent.CalculatePath(endPos, path);
            pointList.AddRange(path.corners);
            Debug.Info(pointList.Count + "获取提示的路径点" + path.corners.Length);
            return pointList;
        }

        public Vector3 WorldPosToRectPos(Vector3 worldPos, Camera mainCamera, Camera uiCamera)
        {
            // World position goes to screen space through mainCamera, then into the canvas rect's
            // local space through uiCamera. z comes from the canvas transform.
            RectTransform rectObj = AppCore.UI.uiCanvas.GetComponent<RectTransform>();
            //3d坐标转换为ui坐标

            Vector2 pos1 = mainCamera.WorldToScreenPoint(worldPos);

            //pos1加上ui界面到中心点的距离，即得到ui界面上的坐标
            Vector2 pos2;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectObj, pos1, uiCamera, out pos2);

            return new Vector3(pos2.x, pos2.y, rectObj.transform.position.z);
        }
    }
}
