/*
 * Runs the door-lock sawing step. It moves the camera and rotates the door, then guides the child
 * through three cuts in order (left, down, right), each running from a start point to a target
 * point. SawControl's press, drag and release callbacks feed it screen positions, which it turns
 * into a 0-to-1 progress that positions the saw and slides the matching cover block. Reaching 1
 * advances _currentIndex and prepares the next cut. On TV, the OK button or a mouse click finishes
 * the remaining cuts automatically. After the third cut the cut-off block is knocked out and the
 * finish action fires.
 */
using App.Main;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x95e8
{
    /// <summary>
    /// 切割木片
    /// </summary>
    public class SawStep : MakeDoorStepBaseWidget
    {
        /// <summary>
        /// 掉落的木块
        /// </summary>
        public Transform OutBlock { get; private set; }
        /// <summary>
        /// 锯痕标记
        /// </summary>
        public GameObject SawMark { get; private set; }
        /// <summary>
        /// 电锯控件
        /// </summary>
        public SawControl saw;
        /// <summary>
        /// 电锯遍历起点和终点
        /// </summary>
        public Transform[] points;
        /// <summary>
        /// Cut end points, paired with points by index.
        /// </summary>
        public Transform[] targetPoints;

        /// <summary>
        /// Makes the immediate first hint and the remote listener registration happen only for the
        /// first cut.
        /// </summary>
        private bool _isFirstHint = true;
        private Vector2 _startScreenPos;
        private Vector2 _targetScreenPos;
        private Vector3 _lastPos;
        private int _currentIndex;
        /// <summary>
        /// Progress of the current cut, from 0 at its start point to 1 at its target.
        /// </summary>
        private float _rate;
        /// <summary>
        /// Progress reached by earlier presses of the same cut, so a new drag continues from there.
        /// </summary>
        private float _lastRate;
        private Vector2 _downPos;
        private Vector2 _currentPos;
        private Camera _cam;
        private Transform _outP;
        private bool _isTv;
        public DG.Tweening.Ease e;

        protected SawStep(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CameraPoint = BaseView.FindObject("锯门镜头", transform).transform;
        }
        public override void FindOutside(Transform outParent)
        {
            OutBlock = BaseView.FindObject("门/门缩放/锯门锁/新字教学-第6课道具-锯掉的木块", outParent).transform;
            SawMark = BaseView.FindObject("门/门缩放/锯门锁/新字教学-第6课道具-锯掉的木块/第6课道具-门-木块锯痕-虚线", outParent);
            Door = BaseView.FindObject("门", outParent).transform;
            _outP = outParent;
        }
        public override void Init(Transform door, Camera uicam, Action finish)
        {
            base.Init(door, uicam, finish);
            _isTv = ChineseCharacterUtility.IsTV();
            // Door target rotation applied in StartStep.
            doorRotation.x = 90;
            doorRotation.y = 0;
            doorRotation.z = 0;
            _cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            // The saw receives its cover blocks and cut line before Init wires its input to this
            // step's callbacks.
            saw = this.AddWidget<SawControl>(BaseView.FindObject("门缩放/锯门锁/电锯", door).transform);

            //锯痕遮挡木块
            Transform blockRoot = BaseView.FindObject("门缩放/锯门锁/新字教学-第6课道具-锯掉的木块/第6课道具-门-木块锯痕/锯痕遮挡", door).transform;
            // Takes the first three children of the cover root; block i is slid by cut i.
            Transform[] blocks = new Transform[3];
            for (int i = 0; i < blocks.Length; i++)
            {
                blocks[i] = blockRoot.GetChild(i);
            }
            saw.blockTrans = blocks;
            saw.FindOutside(_outP);
            saw.Init(_cam, OnDownSaw, OnDragSaw, OnUpSaw);

            //锯点：偶数为起点，奇数为终点
            Transform pointRoot = BaseView.FindObject("门缩放/锯门锁/锯点", door).transform;
            points = new Transform[3];
            targetPoints = new Transform[3];
            // Child i goes to slot i / 2: even children are start points and odd children targets,
            // so child 3 becomes targetPoints[1].
            for (int i = 0; i < pointRoot.childCount; i++)
            {
                if (i % 2 == 0)
                {
                    points[i / 2] = pointRoot.GetChild(i);
                }
                else
                {
                    targetPoints[i / 2] = pointRoot.GetChild(i);
                }
            }
            // Places the saw at the first start point while it is still scaled to zero.
            saw.InitSawState(points[_currentIndex].localPosition, points[_currentIndex].localEulerAngles);
        }
        /// <summary>
        /// 镜头切换结束后启动脚本
        /// </summary>
        public override void StartStep()
        {
            _cam.transform.DOMove(CameraPoint.position, cameraMoveDuration).SetLink(_cam.gameObject);
            _cam.transform.DORotate(CameraPoint.eulerAngles, cameraMoveDuration).SetEase(e)
                .SetLink(_cam.gameObject);
            Door.DOLocalRotate(doorRotation, cameraMoveDuration).SetLink(Door.gameObject);
            // The first cut starts only after the camera and door tweens have had time to finish.
            WaitToFireAciton(cameraMoveDuration, () =>
            {
                StartSaw();
            });
            SawMark.SetActive(true);
        }

        private void StartSaw(bool isAuto = false)
        {
            // Screen positions of the current cut's ends are taken after the camera move; they set
            // the scale that turns drag pixels into progress.
            _startScreenPos = _cam.WorldToScreenPoint(points[_currentIndex].position);
            _targetScreenPos = _cam.WorldToScreenPoint(targetPoints[_currentIndex].position);
            // The first cut reveals the saw at its preset position; later cuts tween it to their
            // start point.
            if (_currentIndex == 0)
            {
                Audio.Voice.Play("z_0x95e8.seg/audio/voice/vxzmen004.ogg", false);
                saw.Show();
                saw.directioan = DragDirection.Left;
            }
            else if (_currentIndex == 1)
            {
                saw.directioan = DragDirection.Down;
                saw.MoveToPoint(points[_currentIndex].localPosition, points[_currentIndex].localEulerAngles);
            }
            else
            {
                saw.directioan = DragDirection.Right;
                saw.MoveToPoint(points[_currentIndex].localPosition, points[_currentIndex].localEulerAngles);
            }
            // Automatic sawing skips input and hints; otherwise input waits 0.3 s for the saw's
            // move tween.
            if (!isAuto)
            {
                WaitToFireAciton(.3f, () =>
                {
                    saw.SetInteractable(true);
                    if (_isFirstHint)
                    {
                        _isFirstHint = false;
                        saw.HintOnce();
                        AddRemoteControlButtonListen();
                    }
                    saw.StartHint(false);
                });
            }

            _rate = 0;
            _lastRate = 0;
        }
        public void OnDownSaw(Vector2 pos)
        {
            saw.StopHint();
            _downPos = pos;
        }

        /// <summary>
        /// 拖拽移动电锯控件
        /// </summary>
        /// <param name="pos"></param>
        private void OnDragSaw(Vector2 pos)
        {
            if (_currentIndex == 0 || _currentIndex == 2)
            {
                // Progress is horizontal drag distance over the on-screen cut length, plus earlier
                // progress. With start x 800, target x 600, press at 500 and finger at 450: rate =
                // -50 / -200 + 0 = 0.25.
                float rate = (pos.x - _downPos.x) / (_targetScreenPos.x - _startScreenPos.x) + _lastRate;
                // Because _rate starts at zero, negative progress is ignored; backward drags down
                // to zero still move the saw back.
                if (rate < 0 && rate < _rate)
                {
                    return;
                }
                else
                {
                    _rate = rate;
                }
                saw.SetPos(points[_currentIndex].localPosition +
                            (targetPoints[_currentIndex].localPosition - points[_currentIndex].localPosition) * _rate);
            }
            else
            {
                // Same calculation on the vertical axis for the downward cut.
                float rate = (pos.y - _downPos.y) / (_targetScreenPos.y - _startScreenPos.y) + _lastRate;
                if (rate < 0 && rate < _rate)
                {
                    return;
                }
                else
                {
                    _rate = rate;
                }
                saw.SetPos(points[_currentIndex].localPosition +
                            (targetPoints[_currentIndex].localPosition - points[_currentIndex].localPosition) * _rate);
            }
            saw.SetBlockRate(_currentIndex, _rate);
            // Reaching the target disables input, stops the saw, and then either prepares the next
            // cut or completes all three.
            if (_rate >= 1)
            {
                saw.SetInteractable(false);
                saw.StopSaw();
                _currentIndex++;
                if (_currentIndex >= 3)
                {
                    SawComplete();
                }
                else
                {
                    StartSaw();
                }
            }
        }

        /// <summary>
        /// 锯切完成
        /// </summary>
        private void SawComplete()
        {
            // Removes the TV listeners so later OK presses or clicks do not start another
            // automatic saw.
            RemoveRemoteControlButtonListen();

            saw.StopHint();
            saw.Hide();
            saw.HideCutLine();
            SawMark.SetActive(false);

            // Lifts the cut-off block 0.4 units in 0.3 s, then after 0.1 s pushes it 2 units along
            // negative z in 0.4 s, hides it and finishes one second later. Each stage stops if the
            // step has been deactivated meanwhile.
            OutBlock.DOBlendableMoveBy(Vector3.up * .4f, .3f).SetLink(OutBlock.gameObject).OnComplete(() =>
            {
                if (!gameObject.activeInHierarchy) return;
                OutBlock.DOBlendableMoveBy(Vector3.forward * -2, .4f).SetEase(Ease.Flash).SetDelay(.1f)
                .SetLink(OutBlock.gameObject).OnComplete(() =>
                {
                    if (!gameObject.activeInHierarchy) return;
                    OutBlock.gameObject.SetActive(false);
                    WaitToFireAciton(1, Finish);
                });
            });
            Audio.Voice.Play("z_0x95e8.seg/audio/voice/vxzmen008.ogg", false);
            AppCore.Facade.SendNotification("interactionstepcmds_interaction_character_feedback");
        }
        private void OnUpSaw()
        {
            // Saves progress so the next press resumes from it.
            _lastRate = _rate;
            if (_currentIndex < 3)
            {
                // After release, the first hint comes after 1 s instead of 3 s; no hint is started
                // once all cuts are done.
                saw.StartHint(true);
            }
        }

        private void AutoSaw()
        {
            saw.StopHint();
            saw.SetInteractable(false);
            RemoveRemoteControlButtonListen();
            // Continues from the current _rate, so partial manual progress is kept.
            ChineseCharacterUtility.StartCor(RefSObject, PlayAutoSaw());
        }

        private IEnumerator PlayAutoSaw()
        {
            // t starts at 0, so the first wait is immediate; progress then grows by three times
            // the frame time, about a third of a second for a whole cut from zero.
            float t = 0;
            float speed = 3;
            saw.AutoStartSaw();
            if (_currentIndex == 0 || _currentIndex == 2)
            {
                while (_rate < 1)
                {
                    yield return Coro.Wait(t);
                    t = Time.deltaTime;
                    _rate += t * speed;
                    saw.SetPos(points[_currentIndex].localPosition +
                                (targetPoints[_currentIndex].localPosition - points[_currentIndex].localPosition) * _rate);
                    saw.SetBlockRate(_currentIndex, _rate);
                    if (_rate >= 1)
                    {
                        saw.SetInteractable(false);
                        saw.StopSaw();
                        _currentIndex++;
                        if (_currentIndex >= 3)
                        {
                            SawComplete();
                        }
                        else
                        {
                            // Prepares the next cut without enabling input, waits for its 0.3 s
                            // move tween, then starts a new coroutine for it and ends this one.
                            StartSaw(true);
                            yield return Coro.Wait(.3f);
                            ChineseCharacterUtility.StartCor(RefSObject, PlayAutoSaw());
                        }
                        yield break;
                    }
                };
            }
            else
            {
                while (_rate < 1)
                {
                    yield return Coro.Wait(t);
                    t = Time.deltaTime;
                    _rate += t * speed;
                    saw.SetPos(points[_currentIndex].localPosition +
                                (targetPoints[_currentIndex].localPosition - points[_currentIndex].localPosition) * _rate);
                    saw.SetBlockRate(_currentIndex, _rate);
                    if (_rate >= 1)
                    {
                        saw.SetInteractable(false);
                        saw.StopSaw();
                        _currentIndex++;
                        if (_currentIndex >= 3)
                        {
                            SawComplete();
                        }
                        else
                        {
                            StartSaw(true);
                            yield return Coro.Wait(.3f);
                            ChineseCharacterUtility.StartCor(RefSObject, PlayAutoSaw());
                        }
                        yield break;
                    }
                };
            };
        }
        protected override void OnDispose()
        {
            base.OnDispose();
            // Removes the TV listeners if the step is disposed before the cuts are complete.
            RemoveRemoteControlButtonListen();
        }

        /// <summary>
        /// 添加投票器监听
        /// </summary>
        private void AddRemoteControlButtonListen()
        {
            if (!_isTv)
            {
                return;
            }
            RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            // On TV the step also polls each frame for a mouse click through Update.
            gameObject.HandleUpdateEvent(Update);
        }
        /// <summary>
        /// 移除投票器监听
        /// </summary>
        private void RemoveRemoteControlButtonListen()
        {
            if (!_isTv)
            {
                return;
            }
            RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            if (null != gameObject)
            {
                gameObject.UnHandleUpdateEvent(Update);
            }
        }
        /// <summary>
        /// 投票器按键点击
        /// </summary>
        /// <param name="buttonObject"></param>
        private void OnPressTVButton(object buttonObject)
        {
            // Ignores buttons unless the default remote manifest is active.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName) return;
            var button = (RemoteControlButton)buttonObject;
            //确定键自动拉锯子
            if (button == RemoteControlButton.Ok)
            {
                AutoSaw();
            }
        }
        private void Update()
        {
            // A left click anywhere also triggers automatic sawing.
            if (Input.GetMouseButtonDown(0))
            {
                AutoSaw();
            }
        }

    }
}
