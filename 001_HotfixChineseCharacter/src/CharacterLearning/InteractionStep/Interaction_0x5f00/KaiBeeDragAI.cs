/*
 * Runs a bee that carries a tool over a row of flower pits in two entries, and picks the tool and
 * sounds by `enterNum` (1 for the watering tool, 2 for the growth tool). `FlyToScreen` tweens the
 * bee in, refills `noIrrgateList` and turns on dragging. While the bee is pressed the tool tilts,
 * its trigger collider is enabled and a looping sound plays. A flower touched by `ToolCube` gets
 * `OpenFlowerEvent` and then `JudgeExitScreen`, which after delays removes the pit from the list
 * and counts it through `BeeExitScreen`. Once the count reaches the pit total, the bee rises off
 * screen and either the step changes or `GameOverEvent` runs. Idle tips repeat voice and gesture
 * guides, and on TV the OK button plays a scripted sweep instead of a drag.
 */
using System.Collections.Generic;
using App.Main;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5f00
{
    /// <summary>
    /// `Initialize` reads `ToolCube`, which is assigned in `InitFinder`, so `InitFinder` must have
    /// set it first.
    /// </summary>
    public class KaiBeeDragAI : BaseWidgetWithSObject
    {
        public GameObject WaterGrowthEF { get; private set; }
        public Transform WateringTool { get; private set; }
        public Transform GrowthTool { get; private set; }
        public Transform BeeEnterPos { get; private set; }

        public Transform ToolCube { get; private set; }

        /// <summary>
        /// The x component is the lowest allowed local y and the y component is the highest;
        /// `OnDragEvent` snaps the bee back inside this range.
        /// </summary>
        public Vector2 upDownLimit = new Vector2(1.2f, 3.1f);
        /// <summary>
        /// The x component is the leftmost allowed local x and the y component is the rightmost.
        /// </summary>
        public Vector2 leftRightLimit = new Vector2(-2, 3);
        private Vector3 _waterGrowthEFpos;

        /// <summary>
        /// Counts `FlyToScreen` calls. The value 1 selects the watering tool and 2 the growth tool;
        /// any other value keeps the previous tool and uses the non-1 sounds.
        /// </summary>
        public int enterNum = 0;

        /// <summary>
        /// Pits still pending in the current entry. It is refilled only when the bee has arrived
        /// and is emptied by `JudgeExitScreen`; tips and gestures do nothing once it is empty.
        /// </summary>
        public List<KaiFlowerPitItem> noIrrgateList = new List<KaiFlowerPitItem>();
        /// <summary>
        /// Counts `BeeExitScreen` calls since the last `FlyToScreen`; the bee leaves only when this
        /// equals `flowerPitItems.Length`.
        /// </summary>
        private int _showOverNum = 0;

        private Transform _curTool;
        /// <summary>
        /// Rest rotation of the current tool, captured in `ShowTool`; the press tilt and the
        /// restore are both measured from it.
        /// </summary>
        private Vector3 _curRotate;
        private DragEvent3D _dragGesture;
        private Vector3 _origPos;
        public KaiFlowerPitItem[] flowerPitItems;
        private BoxCollider _toolCollider;
        private PlayTrigger _toolTrigger;
        private Camera _sceneCamera;
        public OpenGameControl openGameControl;

        private ITimeHandler _showTimeHandler;
        private IAudioPlaybackInfo _loopSound;
        /// <summary>
        /// Replaced on every `InvokeTip`, so only the latest repeating voice tip can be cancelled.
        /// </summary>
        private List<ITimeHandler> _showTimeHandlers = new List<ITimeHandler>();

        private bool _isTV = false;
        /// <summary>
        /// Prevents adding the press handler twice or removing one that was never added.
        /// </summary>
        private bool _isBindTVButton = false;
        private ITimeHandler _tipTimeHandler;

        protected override void Initialize()
        {
            base.Initialize();
            // Start point off the flight path; each `FlyToScreen` jumps back here before tweening
            // in.
            _origPos = transform.position;
            Camera camera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            _dragGesture = AddWidget<DragEvent3DWidget>(transform)
                            .SetDrag(camera, OnDownEvent, OnDragEvent, OnUpEvent);
            // Dragging stays off until the entry tween completes, so the bee cannot be moved
            // mid-flight.
            _dragGesture.enabled = false;

            // The collider is enabled only between press and release, so trigger-stay events, and
            // with them flower opening, happen only while the bee is held.
            _toolCollider = ToolCube.GetComponent<BoxCollider>();
            _toolTrigger = AddWidget<PlayTrigger>(ToolCube.transform);
            _toolTrigger.triggerStayEvent = OnTriggerStayEvent;
            // `_curTool` is still null at this point, so `ShowEF` returns at once.
            ShowEF(_curTool, false);

            _sceneCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            _isTV = ChineseCharacterUtility.IsTV();
        }

        /// <summary>
        /// 蜜蜂飞入屏幕
        /// </summary>
        /// <param name="time"></param>
        /// <param name="isWater"></param>
        public void FlyToScreen(float time = 0.5f, bool isWater = true)
        {
            // Incremented before `ShowTool` so the first call selects the watering tool.
            enterNum++;

            XPI.Log.Info("蜜蜂进入" + enterNum);

            _showOverNum = 0;
            for (int i = 0; i < flowerPitItems.Length; i++)
            {
                flowerPitItems[i].SetCollider(true);
            }
            // Keeps the tool from touching flowers on the way in.
            _toolCollider.enabled = false;
            ShowTool();
            ShowEF(_curTool, false);
            transform.position = _origPos;
            // Stops any leftover tween on the bee, such as the exit rise, so it cannot fight the
            // new entry sequence.
            transform.DOKill();
            // The list refill, drag enable and tips happen only in the completion callback;
            // `InvokeTip(0)` schedules the gesture with no delay.
            DoChangeToTarget(transform, BeeEnterPos, time, () =>
            {
                noIrrgateList.Clear();
                noIrrgateList.AddRange(flowerPitItems);
                _dragGesture.enabled = true;
                PlayVoiceTip();
                BindTVButton();
                InvokeTip(0);
            });
        }

        protected override void OnDispose()
        {
            UnbindTVButton();
            base.OnDispose();
            // Skips tween cleanup when the game object is already gone.
            if (null == gameObject) return;
            transform.DOKill();
        }

        /// <summary>
        /// Move, rotation and scale are joined, so they run in parallel over `time`; the callback
        /// is appended after them. Every tween is linked to this widget's game object and dies with
        /// it.
        /// </summary>
        public Sequence DoChangeToTarget(Transform tf, Transform target, float time, TweenCallback complete = null, Ease moveEase = Ease.Unset, Ease rotateEase = Ease.Unset, Ease scaleEase = Ease.Unset)
        {
            var sequence = DOTween.Sequence();
            sequence.Append(tf.DOMove(target.position, time).SetLink(gameObject).SetEase(moveEase));
            sequence.Join(tf.DORotateQuaternion(target.rotation, time).SetLink(gameObject).SetEase(rotateEase));
            sequence.Join(tf.DOScale(target.localScale, time).SetLink(gameObject).SetEase(scaleEase));
            if (complete != null)
            {
                sequence.AppendCallback(complete).SetLink(gameObject);
            }

            return sequence;
        }

        /// <summary>
        /// 显示工具
        /// </summary>
        public void ShowTool()
        {
            if (enterNum == 1)
            {
                WateringTool.gameObject.SetActive(true);
                GrowthTool.gameObject.SetActive(false);
                EffectManager.ShowHolders("洒水特效", WateringTool.gameObject);
                _curTool = WateringTool;
            }
            else if (enterNum == 2)
            {
                // The second entry removes the watering effect holders before showing the growth
                // ones.
                EffectManager.DestoryHolders("洒水特效", WateringTool.gameObject);
                EffectManager.ShowHolders("喷药特效", GrowthTool.gameObject);
                WateringTool.gameObject.SetActive(false);
                GrowthTool.gameObject.SetActive(true);
                _curTool = GrowthTool;
            }
            // Captured after the tool is chosen so tilt and restore use that tool's own rest
            // angles.
            _curRotate = _curTool.localEulerAngles;
        }

        /// <summary>
        /// 播放特效音效
        /// </summary>
        /// <param name="key"></param>
        private void PlayEffectSound(string key)
        {
            // Each press stores the new playback here, so the release in `ShowEF` stops the most
            // recent loop.
            _loopSound = Audio.Sound.Play(key, new PlayOptions()
            {
                FadeOptions = new FadeOptions(0, 0.3f, 1),
                Loop = true
            });
        }

        public void OnDownEvent(DragEvent3D eventData)
        {
            ToolRotate();
        }

        /// <summary>
        /// 工具旋转
        /// </summary>
        public void ToolRotate()
        {
            // Kills a running restore first, then tilts 45 degrees about local z over 0.2 s; for
            // example, a rest z of 10 becomes 55.
            _curTool.DOKill();
            _curTool.DOLocalRotate(_curRotate + new Vector3(0, 0, 45), 0.2f).SetLink(_curTool.gameObject);
            _toolCollider.enabled = true;
            ShowEF(_curTool, true);
            // No idle tips while the player is holding the bee.
            CancelTip();
        }

        /// <summary>
        /// 蜜蜂跟随手指移动
        /// </summary>
        /// <param name="eventData"></param>
        public void OnDragEvent(DragEvent3D eventData)
        {
            // Clamps each axis on its own: with `leftRightLimit` (-2, 3), an x of -2.5 becomes -2,
            // 3.4 becomes 3, and 1 stays unchanged. Local z is never touched.
            Vector3 pos = transform.localPosition;

            if (transform.localPosition.x <= leftRightLimit.x)
            {
                pos.x = leftRightLimit.x;
            }
            else if (transform.localPosition.x >= leftRightLimit.y)
            {
                pos.x = leftRightLimit.y;
            }


            if (transform.localPosition.y <= upDownLimit.x)
            {
                pos.y = upDownLimit.x;
            }
            else if (transform.localPosition.y >= upDownLimit.y)
            {
                pos.y = upDownLimit.y;
            }

            transform.localPosition = pos;
        }

        public void OnUpEvent(DragEvent3D eventData)
        {
            ToolRecover();
        }

        /// <summary>
        /// 工具还原旋转
        /// </summary>
        private void ToolRecover()
        {
            // Mirrors `ToolRotate`, then schedules tips again after a delay of 5.
            _curTool.DOKill();
            _curTool.DOLocalRotate(_curRotate, 0.2f).SetLink(_curTool.gameObject);
            _toolCollider.enabled = false;
            ShowEF(_curTool, false);
            InvokeTip(5);
        }

        /// <summary>
        /// 工具触碰花朵
        /// </summary>
        /// <param name="other"></param>
        private void OnTriggerStayEvent(Collider other)
        {
            // Runs for each stay event on `ToolCube`'s trigger; only colliders whose name contains
            // "花" count.
            if (other.name.Contains("花"))
            {
                //偶发遍历到花盆时对象已销毁，做一下保护
                if (!openGameControl.kaiFlowerPitItemDic.ContainsKey(other.gameObject)) return;
                // The lookup is guarded above because the pit may already have been removed from
                // the dictionary.
                var item = openGameControl.kaiFlowerPitItemDic[other.gameObject];
                item.OpenFlowerEvent(enterNum);
                JudgeExitScreen(item);
            }
        }


        /// <summary>
        /// In entry 1, the pit leaves the list and is counted after a delay of 2, and the step
        /// changes once the bee has left with no pit pending. In entry 2, counting happens after 2,
        /// but removal waits for a delay that depends on the flower, and the last removal ends the
        /// game.
        /// </summary>
        public void JudgeExitScreen(KaiFlowerPitItem flowerPitItem, System.Action action = null)
        {
            if (enterNum == 1)
            {
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    noIrrgateList.Remove(flowerPitItem);
                    BeeExitScreen(() =>
                    {
                        if (noIrrgateList.Count == 0)
                        {
                            CancelTip();
                            openGameControl.ChangeCurStep(Kai_OpenGameStepType.施生长剂);
                        }
                    });
                }, 2);
            }
            else if (enterNum == 2)
            {
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    BeeExitScreen(() =>
                    {
                        EffectManager.DestoryHolders("喷药特效", GrowthTool.gameObject);
                        CancelTip();
                    });
                }, 2);
                // The default delay is 4; names containing "百合花" or "食人花" use 6, and "向日葵" uses 3.
                var timer = 4.0f;
                if (flowerPitItem.flowerItem.gameObject.name.Contains("百合花"))
                {
                    timer = 6;
                }
                else if (flowerPitItem.flowerItem.gameObject.name.Contains("向日葵"))
                {
                    timer = 3;
                }
                else if (flowerPitItem.flowerItem.gameObject.name.Contains("食人花"))
                {
                    timer = 6.0f;
                }
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    noIrrgateList.Remove(flowerPitItem);
                    if (noIrrgateList.Count == 0)
                    {
                        CancelTip();
                        openGameControl.GameOverEvent();
                    }

                }, timer);
            }
        }

        /// <summary>
        /// 蜜蜂离开屏幕
        /// </summary>
        private void BeeExitScreen(System.Action action = null)
        {
            // With four pits, calls one to three only reschedule tips; the fourth disables
            // dragging and sends the bee up.
            _showOverNum += 1;
            if (_showOverNum == flowerPitItems.Length)
            {
                ShowEF(_curTool, false);
                _dragGesture.enabled = false;
                _curTool.DOKill();
                CancelTip();
                // If the bee is still held (collider on), the tool first returns to rest, then the
                // bee rises 8 units in 0.8 s; otherwise it rises over 1.0 s. `SetRelative` makes
                // the rise start from the current position.
                if (_toolCollider.enabled)
                {
                    _curTool.DOLocalRotate(_curRotate, 0.2f).SetLink(_curTool.gameObject).OnComplete(() =>
                    {
                        transform.DOMoveY(8, 0.8f).SetEase(Ease.InQuad).SetRelative(true)
                        .SetLink(transform.gameObject).OnComplete(() =>
                        {
                            action?.Invoke();
                        });
                    });
                }
                else
                {
                    transform.DOMoveY(8, 1.0f).SetEase(Ease.InQuad).SetRelative(true)
                        .SetLink(transform.gameObject).OnComplete(() =>
                        {
                            action?.Invoke();
                        });
                }
            }
            else
            {
                InvokeTip( 5);
            }
        }


        /// <summary>
        /// 显示特效
        /// </summary>
        public void ShowEF(Transform tool, bool isShow = false)
        {
            // Needs at least two children; the toggled object is child index 1 of `_curTool`.
            if (null == tool || tool.childCount <= 1) return;
            var obj = _curTool.GetChild(1).gameObject;
            if (isShow)
            {
                obj.SetActive(true);
                // The effect sound depends on the entry: the first sound for entry 1, the second
                // for any other entry.
                if (enterNum == 1)
                {
                    PlayEffectSound("z_0x5f00.seg/audio/sound/sfxcgxzkai11103.ogg");
                }
                else
                {
                    PlayEffectSound("z_0x5f00.seg/audio/sound/sfxcgxzkai11104.ogg");
                }
            }
            else
            {
                _loopSound?.Stop(false, true);
                obj.SetActive(false);
            }
        }

        #region 蜜蜂提示手势
        public void InvokeTip(float startTime = 5.0f)
        {
            // Cancelling first ensures only one gesture timer and one voice loop are pending.
            CancelTip();
            _showTimeHandler = ChineseCharacterUtility.Invoke(RefSObject, ShowGesture, startTime);
            // The voice tip starts after `startTime` and repeats with an interval of 7.
            _showTimeHandlers = ChineseCharacterUtility.InvokeRepeating(RefSObject, PlayVoiceTip, startTime, 7);
        }

        public void CancelTip()
        {
            ChineseCharacterUtility.CancelInvoke(_showTimeHandler);
            ChineseCharacterUtility.CancelInvokeRepeating(_showTimeHandlers);
            // Also hides any guide that `ShowGesture` put up.
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        private void ShowGesture()
        {
            if (noIrrgateList.Count == 0) return;
            // On TV, a click guide is shown at the bee's position.
            if (_isTV)
            {
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", transform.position);
            }
            else
            {
                // Both points are converted from scene world space to screen space to UI world
                // space, so the guide overlays the 3D positions. The target is the first pending
                // pit, raised by 0.5.
                Vector3 pos1 = AppCore.UI.uiCamera.ScreenToWorldPoint
                            (_sceneCamera.WorldToScreenPoint(transform.position));
                Vector3 pos2 = AppCore.UI.uiCamera.ScreenToWorldPoint
                                (_sceneCamera.WorldToScreenPoint(noIrrgateList[0].transform.position + new Vector3(0, 0.5f, 0)));
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", pos1, pos2, true);
            }
        }

        private void PlayVoiceTip()
        {
            if (noIrrgateList.Count == 0) return;
            if (enterNum == 1)
            {
                Audio.Voice.Play("z_0x5f00.seg/audio/voice/vxzkai003.ogg");
            }
            else
            {
                Audio.Voice.Play("z_0x5f00.seg/audio/voice/vxzkai004.ogg");
            }
        }

        private void ShowWaterEF()
        {
            // Moves the effect under the first pending pit and places it at the stored local
            // offset.
            if (noIrrgateList.Count == 0) return;
            WaterGrowthEF.transform.SetParent(noIrrgateList[0].transform);
            WaterGrowthEF.transform.localPosition = _waterGrowthEFpos;
            WaterGrowthEF.SetActive(true);
        }

        #endregion

        #region 遥控器操作
        public void BindTVButton()
        {
            if (_isTV)
            {
                _isBindTVButton = true;
                // Registered only on TV; `UnbindTVButton` removes it.
                RemoteControlManager.Caster.Add("HandlePress", OnEnterTVButton);
            }
        }

        private void OnEnterTVButton(object buttonObject)
        {
            // Presses are ignored unless the default remote manifest is active.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }
            if ((RemoteControlButton)buttonObject == RemoteControlButton.ok)
            {
                AutoFlyTV();
            }
        }
        private void AutoFlyTV()
        {
            // Unbinding here makes OK work once per entry, and dragging is turned off so the
            // scripted sweep is not disturbed.
            CancelTip();
            UnbindTVButton();
            _dragGesture.enabled = false;
            // Uses pit 0 and pit 3 of `pitList`, so that list needs at least four entries. Both
            // targets are shifted 0.5 to the right.
            var p1 = openGameControl.pitList[0].transform.position + Vector3.right * 0.5f;
            var p2 = openGameControl.pitList[3].transform.position + Vector3.right * 0.5f;
            var dis1 = Mathf.Abs(transform.position.x - p1.x);
            var dis2 = Mathf.Abs(p2.x - p1.x);
            // Only x changes. The approach runs at 5 units per second and the sweep at 2; for
            // example, 3 units take 0.6 s and a 6-unit sweep takes 3 s. The tool is tilted for the
            // whole sweep, so flowers passed on the way can trigger.
            DOTween.Sequence()
               .Append(transform.DOMoveX(p1.x, dis1 / 5))
               .AppendCallback(() => ToolRotate())
               .Append(transform.DOMoveX(p2.x, dis2 / 2))
               .AppendCallback(() => ToolRecover())
               .SetLink(gameObject);
        }

        public void UnbindTVButton()
        {
            // Removal happens only if the handler was added, and the flag is cleared so a second
            // call does nothing.
            if (_isTV && _isBindTVButton)
            {
                _isBindTVButton = false;
                RemoteControlManager.Caster.Remove("HandlePress", OnEnterTVButton);
            }
        }
        #endregion


        protected override void InitFinder()
        {
            base.InitFinder();
            // Tool paths are searched under this transform, while `BeeEnterPos` is searched under
            // the parent.
            WateringTool = BaseView.FindObject("汉字新字教学@蜜蜂_NOani_0/mifeng01/mifeng02/mifeng03/挂_dj/新汉字-新字教学-第33课道具-洒水壶", transform).transform;
            GrowthTool = BaseView.FindObject("汉字新字教学@蜜蜂_NOani_0/mifeng01/mifeng02/mifeng03/挂_dj/新汉字-新字教学-第31课道具-开花剂", transform).transform;
            ToolCube = BaseView.FindObject("Cube", transform).transform;
            BeeEnterPos = BaseView.FindObject("BeeEnterPos", transform.parent).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }

        protected KaiBeeDragAI(Transform transform) : base(transform) { }


    }
}
