/*
 * Runs this step's game: it wraps four hole objects and a flower, and registers each hole in the
 * shared proxy. It plays an intro voice, then opens the flower and starts guidance. The flower
 * controller's hit callback ticks the hole at the reported index. When every hole has finished a
 * round, the holes update and the round counter advances, and after the second round the finish
 * effect plays and the finish callback runs. Between drops, voice hints repeat and a finger hint
 * points from the current tool to the first hole without a seed. On TV, the remote's Enter button
 * and per-hole clicks send a drag tool automatically, gated by _canAction.
 */
using System;
using Babybus.Evo.RemoteControl;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6625
{
    public class Spring_GameTick : BaseWidgetWithSObject
    {
        public GameObject[] HoleObjects{ get; private set; }
        /// <summary>
        /// Same index order as HoleObjects and holeCtrl.
        /// </summary>
        public GameObject[] hintEffects;
        public GameObject FlowerObject { get; private set; }
        public FlowerController_034 flowerCtrl;
        public HoleController_034[] holeCtrl;
        /// <summary>
        /// Drag-hint start points indexed by _progressNum: round 0 uses the first and round 1 the
        /// second.
        /// </summary>
        public Transform[] DragHintTrans{ get; private set; }

        private Action _finishCallBack;
        /// <summary>
        /// Rounds completed: 0, then 1, and reaching 2 ends the game.
        /// </summary>
        private int _progressNum = 0;
        /// <summary>
        /// Holes finished in the current round. It also picks the hole for the TV click hint and,
        /// offset by one, the tool in dragctrls.
        /// </summary>
        private int _holeFinishNum = 0;

        private Interaction_0x6625_Proxy _interactionProxy;
        private AudioHintManagerWidget _audioHintManager;
        private bool _isTv;
        /// <summary>
        /// Lets one TV auto-move through at a time. A partial tick or BindTvButton sets it again.
        /// </summary>
        private bool _canAction;

        protected override void Initialize()
        {
            base.Initialize();
            // FlowerObject must already be found by InitFinder.
            flowerCtrl = AddWidget<FlowerController_034>(FlowerObject.transform);
            _interactionProxy  = AppCore.Facade.GetProxy<Interaction_0x6625_Proxy>("Interaction_0x4e5d_Proxy");
        }

        /// <summary>
        /// Must follow Initialize, since it uses flowerCtrl and the proxy. Every hole needs a child
        /// named 种子放置提示特效; otherwise Find returns null and .gameObject throws.
        /// </summary>
        public void Init(Action finishCallBack)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);
            
            flowerCtrl.Init(TickHoles,DownCallBack,UpCallBack);
            
            holeCtrl = new HoleController_034[HoleObjects.Length];
            hintEffects = new GameObject[HoleObjects.Length];

            for (int i = 0; i < HoleObjects.Length; i++)
            {
                holeCtrl[i] = AddWidget<HoleController_034>(HoleObjects[i].transform);
                holeCtrl[i].Init();
                hintEffects[i] = HoleObjects[i].transform.Find("种子放置提示特效").gameObject;
                _interactionProxy.RefreshHoleControllerDic(HoleObjects[i].transform, holeCtrl[i]);
            }

            // Waits for the intro voice's Length, opens the flower, and after another 1.78 starts
            // guidance at once, binding the remote on TV.
            ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x6625.seg/audio/voice/vxzchun001.ogg"
                ,false).Length, () =>
            {
                flowerCtrl.Open();
                ChineseCharacterUtility.Invoke(RefSObject, 1.78f, () =>
                {
                    Guidance(true);
                    if (_isTv)
                    {
                        BindTvButton();
                    }
                });
            });

            _finishCallBack = finishCallBack;
        }

        private void TickHoles(int tickNum)
        {
            // Sets the hint voice for the rest of the round: one key in round 0 and the other
            // afterward.
            _audiokey = _progressNum == 0 
                ? "z_0x6625.seg/audio/voice/vxzchun004.ogg"
                : "z_0x6625.seg/audio/voice/vxzchun005.ogg";

            // Each finished tick increments _holeFinishNum. With four holes, ticks 1 to 3
            // re-enable _canAction and the flower box. Tick 4 resets the count, makes _progressNum
            // 1, updates every hole, moves the flower to its next stage and restarts guidance. The
            // fourth tick of round 1 makes _progressNum 2 and calls GameFinish instead.
            holeCtrl[tickNum].Tick(() =>
            {
                _holeFinishNum++;
                if (_holeFinishNum == holeCtrl.Length)
                {
                    StopGuidance();
                    _holeFinishNum = 0;
                    _progressNum++;
                    _audiokey = "z_0x6625.seg/audio/voice/vxzchun005.ogg";
                    for (int i = 0; i < holeCtrl.Length; i++)
                    {
                        holeCtrl[i].UpdateData();
                    }
                    if (_progressNum == 2)
                    {
                        StopGuidance();
                        GameFinish();
                    
                        return;
                    }
                    flowerCtrl.NextStage();
                    flowerCtrl.Open();
                    ChineseCharacterUtility.Invoke(RefSObject, 1.78f, () =>
                    {
                        Guidance(true);
                        if (_isTv)
                        {
                            BindTvButton();
                        }
                    });
                }
                else
                {
                    _canAction = true;
                    flowerCtrl.SetBox();
                }
            });
        }

        private void GameFinish()
        {
            // The remote is unbound first, so Enter presses during the finish voice do nothing.
            if (_isTv)
            {
                UnBindTvButton();
            }
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            // The callback waits for the finish voice's Length plus 0.5, then dismisses the bee
            // and reports completion.
            ChineseCharacterUtility.Invoke(RefSObject,
                Audio.Voice.Play("z_0x6625.seg/audio/voice/vxzchun002.ogg",false).Length + 0.5f, () =>
            {
                flowerCtrl.beeCtrl.Dis();
                _finishCallBack?.Invoke();
            });
        }

        private void DownCallBack()
        {
            StopGuidance();
        }

        private void UpCallBack()
        {
            // Guidance(false) only re-arms the repeating hint; it plays no voice right away.
            Guidance(false);
        }
        
        #region Guidance
        private string _audiokey = "z_0x6625.seg/audio/voice/vxzchun003.ogg";
        /// <summary>
        /// With isRightNow, the current key plays and the finger hint shows at once. Either way,
        /// the hint manager is started with that key and with FingerGuidance as its repeat
        /// callback.
        /// </summary>
        private void Guidance(bool isRightNow)
        {
            if (isRightNow)
            {
                Audio.Voice.Play(_audiokey,false);
                FingerGuidance();
            }
            _audioHintManager.StartHint(_audiokey);
            _audioHintManager.SetHintCallback(FingerGuidance);
        }

        /// <summary>
        /// Positions go from the scene camera to screen space and then to the UI camera, so the
        /// guide overlay lines up with the 3D holes.
        /// </summary>
        private void FingerGuidance()
        {
            Camera spCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            if (_isTv)
            {
                // On TV, a click hint sits above and left of hole _holeFinishNum, which stays
                // below the hole count because it resets on the last tick.
                var hintPos = AppCore.UI.uiCamera.ScreenToWorldPoint(
                    (spCamera.WorldToScreenPoint(holeCtrl[_holeFinishNum].transform.position + new Vector3(-0.1f, 0.5f, 0))));
                AppCore.Facade.SendNotification("guidecmds_show_click_guide",hintPos,true);
            }
            else
            {
                // Off TV, the drag hint starts at this round's tool and ends above the first empty
                // hole.
                Vector3 dragFingerPosOri = AppCore.UI.uiCamera.ScreenToWorldPoint(
                    (spCamera.WorldToScreenPoint(DragHintTrans[_progressNum].position)));
                Vector3 dragFingerPosMove = AppCore.UI.uiCamera.ScreenToWorldPoint(
                    (spCamera.WorldToScreenPoint(CheckPos())));
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide"
                    , dragFingerPosOri, dragFingerPosMove, true);
            }
        }

        /// <summary>
        /// Returns a point one unit above the first hole whose CheckSeedState is false and shows
        /// that hole's hint effect. If all return true, Vector3.zero comes back and no effect
        /// shows.
        /// </summary>
        private Vector3 CheckPos()
        {
            Vector3 result = Vector3.zero;
            for (int i = 0; i < holeCtrl.Length; i++)
            {
                if (holeCtrl[i].CheckSeedState() == false)
                {
                    result = holeCtrl[i].transform.position +new Vector3(0,1,0);
                    App.Main.EffectManager.ShowHolders(hintEffects[i].name,hintEffects[i]);
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Hides every hint effect, not only the one CheckPos showed.
        /// </summary>
        private void StopGuidance()
        {
            _audioHintManager.StopHint();
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            for (int i = 0; i < hintEffects.Length; i++)
            {
                App.Main.EffectManager.HideHolders(hintEffects[i].name,hintEffects[i]);
            }
        }
        private void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnPressEnterButton);
            for (int i = 0; i < holeCtrl.Length; i++)
            {
                // Each hole gets its own index, which OnClickHole uses to pick the target.
                holeCtrl[i].SetTvOnClick(i,OnClickHole);
            }
            _canAction = true;
        }

        /// <summary>
        /// Round 0 sends dragctrls[0] to the clicked hole, offset (0.2, 0.5, 0). Later rounds use
        /// dragctrls[_holeFinishNum + 1], offset (0, 0.5, 0), so with four holes round 1 uses
        /// entries 1 to 4.
        /// </summary>
        private void OnClickHole(int num)
        {
            if (!_canAction) return;
            _canAction = false;
            if (_progressNum == 0)
            {
                flowerCtrl.beeCtrl.dragctrls[0].AutoMoveToTarget(holeCtrl[num].transform.position + new Vector3(0.2f, 0.5f, 0f));
            }
            else
            {
                flowerCtrl.beeCtrl.dragctrls[_holeFinishNum + 1].AutoMoveToTarget(
                    holeCtrl[num].transform.position + new Vector3(0f, 0.5f, 0f));
            }
        }

        private void OnPressEnterButton(object o)
        {
            // Presses count only while the default remote manifest is current, and only Enter
            // acts.
            if(RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
                return;
            if ((RemoteControlButton)o == RemoteControlButton.Enter)
            {

                AutoMoveDragTool();
                
            }
        }

        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnPressEnterButton);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The remote handler is removed on dispose as well as in GameFinish.
            if (_isTv) UnBindTvButton();
        }

        /// <summary>
        /// Sends the next tool to the first hole whose Box is still enabled, with the same index
        /// and offset rules as OnClickHole. If no Box is enabled, nothing moves and _canAction
        /// stays false until it is set again.
        /// </summary>
        private void AutoMoveDragTool()
        {
            if (!_canAction) return;
            _canAction = false;
            if (_progressNum == 0)
            {
                for (int i = 0; i < holeCtrl.Length; i++)
                {
                    if (holeCtrl[i] == null)
                    {
                        XPI.Log.Info($"春互动hole0存在问题{i}",Color.green);
                    }
                    if (holeCtrl[i].Box.enabled)
                    {
                        if (flowerCtrl.beeCtrl.dragctrls[0] == null)
                        {
                            XPI.Log.Info("春互动drag0存在问题",Color.green);
                            return;
                        }
                        flowerCtrl.beeCtrl.dragctrls[0].AutoMoveToTarget(holeCtrl[i].transform.position +
                                                                         new Vector3(0.2f, 0.5f, 0f));
                        return;
                    }
                }
            }
            else
            {
                for (int i = 0; i < holeCtrl.Length; i++)
                {
                    if (holeCtrl[i] == null)
                    {
                        XPI.Log.Info($"春互动hole存在问题{i}",Color.green);
                    }
                    if (holeCtrl[i].Box.enabled)
                    {
                        if (flowerCtrl.beeCtrl.dragctrls[_holeFinishNum + 1] == null)
                        {
                            XPI.Log.Info($"春互动存在问题{_holeFinishNum}",Color.green);
                            return;
                        }
                        flowerCtrl.beeCtrl.dragctrls[_holeFinishNum+1].AutoMoveToTarget(
                            holeCtrl[i].transform.position + new Vector3(0f, 0.5f, 0f));
                        return;
                    }
                }
            }
        }
        #endregion

        protected Spring_GameTick(Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
            base.InitFinder();
            // The holes are the first four children by sibling order, so the hierarchy decides
            // which one is index 0.
            HoleObjects = new GameObject[]
            {
                transform.GetChild(0).gameObject,
                transform.GetChild(1).gameObject,
                transform.GetChild(2).gameObject,
                transform.GetChild(3).gameObject
            };
            // Both hint transforms hang under the bee object inside 花苞, one for each round.
            DragHintTrans = new Transform[]
            {
                BaseView.FindObject("花苞/蜜蜂/汉字新字教学@蜜蜂_汉字-春_NOani_0/mifeng01/mifeng02/mifeng03/挂_dj/镰刀",transform).transform,
                BaseView.FindObject("花苞/蜜蜂/汉字新字教学@蜜蜂_汉字-春_NOani_0/mifeng01/mifeng02/mifeng03/挂_dj/簸箕",transform).transform
            };
            FlowerObject = BaseView.FindObject("花苞",transform);
        }
    }
}
