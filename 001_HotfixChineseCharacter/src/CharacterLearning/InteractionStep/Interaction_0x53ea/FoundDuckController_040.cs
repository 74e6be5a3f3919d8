/*
 * Runs the hide-and-seek part of the game. SetData builds a controller for each hiding spot and
 * must run before Init, which loads three duck textures, initialises the ducks and spots, and
 * starts guidance after half a second. Each spot press lands in CheckGameState. It counts finds
 * and sends the matching duck to the waiting area. After targetNum finds it moves every duck,
 * shrinks HideBox and calls the found callback. On TV, the remote-control buttons are rebuilt
 * after each find from the spots still unfound.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53ea
{
    public class FoundDuckController_040 : BaseWidgetWithSObject
    {
        public Texture[] texes;
        public HidDuckController_040[] hidDuckCtrls;
        public List<HidDuckController_040> _hideDuckCtrls;
        public DuckController_040[] duckCtrls;

        private Action _foundCallBack;

        private int _foundNum;

        public Transform HideBox { get; private set; }

        public int targetNum = 3;

        //语音手指引导管理器
        private AudioHintManagerWidget _audioHintManager;
        private bool _isTv;

        /// <summary>
        /// The texture loads are awaited one after another before any duck is set up. A failed load
        /// leaves its slot null, and that null is still handed to a duck below.
        /// </summary>
        public async void Init(Action foundCallBack)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            _audioHintManager = AddWidget<AudioHintManagerWidget>(transform);
            texes = new Texture[3];
            for (int i = 0; i < 3; i++)
            {
                var textureRes =
                    await AppCore.Res.LoadAsync<Texture>("z_0x53ea.seg/texture/" + i + ".jpg", Token);
                if (textureRes != null && textureRes.Result != null)
                {
                    texes[i] = textureRes.Result;
                }
            }

            // The random start rotates which texture each duck gets. With mapIndex 2, ducks 0, 1
            // and 2 receive textures 2, 0 and 1.
            int mapIndex = UnityEngine.Random.Range(0, texes.Length);
            for (int i = 0; i < duckCtrls.Length; i++)
            {
                duckCtrls[i].Init(texes[(mapIndex + i) % texes.Length]);
            }

            for (int i = 0; i < hidDuckCtrls.Length; i++)
            {
                hidDuckCtrls[i].Init(CheckGameState);
            }

            _foundCallBack = foundCallBack;
            ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () =>
            {
                Guidance(true);
                BindTvButton();
            });
        }

        /// <summary>
        /// Element 0 is both HideBox and the box-type spot (type 0, with its lid taken from the
        /// "铰链" child). Elements 1 and 2 are type 1. hitNum is set to the array index, so a press
        /// reports the same index later used to pick the duck. hidDuckCtrls keeps every spot, while
        /// _hideDuckCtrls loses each spot as it is found.
        /// </summary>
        public void SetData(Transform[] hidDuckCtrlsObj, DuckController_040[] duckCtrl)
        {
            HideBox = hidDuckCtrlsObj[0];
            hidDuckCtrls = new HidDuckController_040[hidDuckCtrlsObj.Length];
            _hideDuckCtrls = new List<HidDuckController_040>();
            for (int i = 0; i < hidDuckCtrlsObj.Length; i++)
            {
                hidDuckCtrls[i] = AddWidget<HidDuckController_040>(hidDuckCtrlsObj[i]);
                _hideDuckCtrls.Add(hidDuckCtrls[i]);
                hidDuckCtrls[i].hitNum = i;
                if (i == 1)
                {
                    hidDuckCtrls[i].type = 1;
                }

                if (i == 2)
                {
                    hidDuckCtrls[i].type = 1;
                }

                if (i == 0)
                {
                    hidDuckCtrls[i].type = 0;
                    hidDuckCtrls[i].top = hidDuckCtrls[i].transform.Find("铰链");
                }
            }

            duckCtrls = duckCtrl;
        }

        /// <summary>
        /// hitNum is used directly as an index into both duckCtrls and hidDuckCtrls, so both arrays
        /// need at least as many entries as there are spots.
        /// </summary>
        private void CheckGameState(int hitNum)
        {
            StopGuidance();
            Guidance(false);
            _foundNum++;
            // The clip number follows the count. The first find plays vxzzhi007, the second
            // vxzzhi008 and the third vxzzhi009.
            Audio.Voice.Play("z_0x53ea.seg/audio/voice/vxzzhi00" + (6 + _foundNum) + ".ogg");
            duckCtrls[hitNum].MoveToWaitArea(hitNum);
            // After this removal, _hideDuckCtrls lists only unfound spots, which is what
            // BindTvButton registers.
            _hideDuckCtrls.Remove(hidDuckCtrls[hitNum]);
            if (_isTv)
            {
                // All spot buttons are removed and then re-added from the remaining spots. Once
                // the last find is reached, nothing is rebound.
                UnBindTvButton();
                if (_foundNum < targetNum)
                {
                    BindTvButton();
                }
            }

            // The equality test makes the ending fire once, at exactly targetNum finds.
            if (_foundNum == targetNum)
            {
                float delta = 0.3f;
                // When the last find is the box, the wait is 1.2 s instead of 0.3 s. The box lid's
                // rotation runs for 0.5 s.
                if (hitNum == 0)
                {
                    delta = 1.2f;
                }

                // The ending chain runs as follows: delta, then the ducks move right, then 2.4 s,
                // then a 0.3 s shrink of HideBox, then 1.5 s, then the callback.
                ChineseCharacterUtility.Invoke(RefSObject, delta, () =>
                {
                    for (int i = 0; i < duckCtrls.Length; i++)
                    {
                        duckCtrls[i].MoveRightTrans(i);
                    }

                    StopGuidance();
                    ChineseCharacterUtility.Invoke(RefSObject, 2.4f, () =>
                    {
                        HideBox.DOScale(0f, 0.3f).SetEase(Ease.Linear).SetLink(HideBox.gameObject)
                            .OnComplete(() =>
                            {
                                ChineseCharacterUtility.Invoke(RefSObject, 1.5f, () =>
                                {
                                    _foundCallBack?.Invoke();
                                });
                            });
                    });
                });
            }
        }

        /// <summary>
        /// On the first call the prompt voice plays, the finger shows at once, and Finger is
        /// registered as the hint callback. Later calls restart the hint with no voice.
        /// </summary>
        private void Guidance(bool isFirst = false)
        {
            if (isFirst)
            {
                Audio.Voice.Play("z_0x53ea.seg/audio/voice/vxzzhi002.ogg");
                Finger();
                _audioHintManager.StartHint("z_0x53ea.seg/audio/voice/vxzzhi002.ogg");
                _audioHintManager.SetHintCallback(Finger,false);
            }
            else 
            {
                _audioHintManager.StartHint(null);
            }
        }
        
        private void Finger()
        {
            // The finger points at the first duck whose isMoveRight is false. If every duck has
            // moved, nothing is shown.
            for (int i = 0; i < duckCtrls.Length; i++)
            {
                if (!duckCtrls[i].isMoveRight)
                {
                    AppCore.Facade.SendNotification("guidecmds_show_click_guide", duckCtrls[i].transform.position);
                    return;
                }
            }
        }

        private void StopGuidance()
        {
            _audioHintManager.StopHint(false);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
        }

        /// <summary>
        /// Each unfound spot becomes a focusable button anchored on itself and viewed through the
        /// scene camera. The config is added as a new component on each call, and the first unfound
        /// spot becomes the default focus.
        /// </summary>
        private void BindTvButton()
        {
            if (_isTv)
            {
                if (_hideDuckCtrls != null && _hideDuckCtrls.Count > 0)
                {
                    var manifestName = TVRemoteProxy.DefaultManifestName;
                    var config = gameObject.AddComponent<RemoteControlItemConfig>();
                    var buttons = new GameObject[_hideDuckCtrls.Count];
                    var camera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
                    for (int i = 0; i < _hideDuckCtrls.Count; i++)
                    {
                        buttons[i] = _hideDuckCtrls[i].gameObject;

                        //设置焦点布局
                        var configInfo = new RemoteControlItemConfigInfo();
                        configInfo.item = buttons[i];
                        configInfo.anchor = _hideDuckCtrls[i].transform.gameObject;
                        configInfo.camera = camera;
                        config.configs.Add(configInfo);
                    }

                    AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons",manifestName,buttons);
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config",
                        manifestName,
                        config);
                    if (_hideDuckCtrls.Count > 0)
                    {
                        AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName,
                           _hideDuckCtrls[0].gameObject);
                    }
                }
            }
        }

        /// <summary>
        /// Focus moves to the first spot whose collider is still enabled. Pressed spots have theirs
        /// disabled. If no such spot exists, the cursor is hidden.
        /// </summary>
        private void OnHideDuckClick()
        {
            var normal = true;
            for (int i = 0; i < hidDuckCtrls.Length; i++)
            {
                if (hidDuckCtrls[i].Box.enabled)
                {
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName,
                        hidDuckCtrls[i].gameObject);
                    normal = false;
                    break;
                }
            }
            if (normal)
            {
                RemoteControlManager.IsShowCursor = false;
            }
        }
     
        /// <summary>
        /// Every spot is removed, found or not, together with the item config.
        /// </summary>
        private void UnBindTvButton()
        {
           
            if (gameObject == null)
            {
                return;
            }
            if (_isTv)
            {
                var manifestName = TVRemoteProxy.DefaultManifestName;
                var buttons = new GameObject[hidDuckCtrls.Length];
                for (int i = 0; i < hidDuckCtrls.Length; i++)
                {
                    buttons[i] = hidDuckCtrls[i].gameObject;
                }
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_buttons", manifestName, buttons);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_item_config", manifestName);
                RemoteControlManager.IsShowCursor = false;
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Dispose removes the TV registrations so the buttons do not outlive this widget.
            if (_isTv)
            {
                UnBindTvButton();
            }
        }
        
        protected FoundDuckController_040(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
