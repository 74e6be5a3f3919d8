/*
 * Runs a block-rotating mini-game in four rounds counted by gameStep. Rounds 0 and 1 use the
 * two-piece set with one rotatable block, and rounds 2 and 3 use the three-piece set with two.
 * NextBlocks drops the set in, spins the rotatable blocks, and starts a looping guidance
 * coroutine. The BlockController_025 instances report back through RotateCallBack, which restarts
 * guidance, and RotateSuccess, which plays the success effect, lifts the set out and advances
 * gameStep. InitFinder must fill the scene references before Init, and Init must run before
 * NextBlocks. On TV, remote buttons are bound during the first guidance and unbound after round 3
 * or on dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using static XPI.Res;
using DG.Tweening.Core;
using TMPro;
using DG.Tweening.Plugins.Options;
using App.Main;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x6211
{
    public class RotateBlockStep : BaseWidgetWithSObject
    {
        /// <summary>
        /// One row per round, indexed by gameStep. angle is the X rotation given to the static and
        /// rotatable blocks before the spin, and state is handed to BlockController_025.ResetData
        /// after it.
        /// </summary>
        [Serializable]
        public struct Data
        {
            public int state;
            public int angle;
        }
        
        /// <summary>
        /// 特效
        /// </summary>
        public GameObject RotateSuccessEffect  { get; private set; }     
        public GameObject BlockForTwoPre  { get; private set; }
        public GameObject BlockForThreePre  { get; private set; }
        public Transform[] RotatePart  { get; private set; }
        public GameObject CharacterEffect  { get; private set; }    

        public Transform ArrowEffect  { get; private set; }
        protected RotateBlockStep(Transform transform) : base(transform)
        {
            // Settings used by NextBlocks. num adds whole 360-degree turns to each spin, so with
            // num = 1 a block turns 450 degrees.
            easetype=Ease.OutBack;
            downEase = Ease.InQuart;
            upEase= Ease.OutQuint;
            num = 1;
            // Rows in round order: round 0 starts at 270 degrees with state 3, round 1 at 90 with
            // state 1, round 2 at 180 with state 2, and round 3 at 0 with state 0. gameStep must
            // stay within 0 to 3 wherever this list is indexed.
            datas = new List<Data>()
            {
                new Data
                {
                    state = 3,
                    angle = 270
                },
                new Data
                {
                    state = 1,
                    angle = 90
                },
                new Data
                {
                    state = 2,
                    angle = 180
                },
                new Data
                {
                    state = 0,
                    angle = 0
                }
            };
        }
        
        public Ease easetype;
        /// <summary>
        /// 下落曲线
        /// </summary>
        public Ease downEase;
        /// <summary>
        /// 上升曲线
        /// </summary>
        public Ease upEase;
        public int num;
        public Material _mat;
        /// <summary>
        /// 每个面的材质球
        /// </summary>
        public Material[] _mats;

        public List<Data> datas;
        
        /// <summary>
        /// 当前游戏阶段
        /// </summary>
        public int gameStep;

        /// <summary>
        /// staticBlocks[0] belongs to the two-piece set and staticBlocks[1] to the three-piece set.
        /// They take the round's angle and face materials but are never spun.
        /// </summary>
        public List<Transform> staticBlocks;
        
        public List<BlockController_025> blockCtrls;
        
        private Action _rotateSuccessCallBack;
        /// <summary>
        /// Counts finished blocks in rounds 2 and 3, where both blocks must succeed before the
        /// round ends. It is reset to 0 when the second success arrives.
        /// </summary>
        private int _successNum = 0;
        /// <summary>
        /// Handle of the running guidance loop. RotateCallBack and RotateSuccess remove it before
        /// starting another.
        /// </summary>
        private ILRSCoroutine.CoroutineID _guidanceCor; 
        private Sequence _sequence;
        private bool _isTv;
        /// <summary>
        /// Needs InitFinder to have filled RotatePart, CharacterEffect and the other references. It
        /// creates one BlockController_025 per RotatePart, gives each its index as state, and
        /// passes RotateSuccess and RotateCallBack so the controllers can report back.
        /// </summary>
        public void Init(string character,Action rotateSuccessCallBack)
        {
            _isTv = ChineseCharacterUtility.IsTV();
            LoadMat();
            BlockForTwoPre.SetActive(false);
            blockCtrls = new List<BlockController_025>();
            for (int i = 0; i < 3; i++)
            {
                BlockController_025 blockCtrl = AddWidget<BlockController_025>(RotatePart[i]);
                blockCtrl.state = i;
                blockCtrls.Add(blockCtrl);
            }
            blockCtrls.ForEach(x=>x.Init(CharacterEffect,RotateSuccess,RotateCallBack));
            // Block 0 starts with its Box disabled, so the TV button handler skips it until that
            // Box is enabled.
            blockCtrls[0].Box.enabled = false;
            LoadCharacterEffect(character);

            _rotateSuccessCallBack = rotateSuccessCallBack;
            // The success effect sits under the two-piece set inside this object. Moving it to the
            // parent keeps it visible after RotateSuccess deactivates this object 0.8 s into the
            // effect. A Y of 5.2 matches the height NextBlocks settles the set at.
            RotateSuccessEffect.transform.SetParent(transform.parent);
            RotateSuccessEffect.transform.localPosition = new Vector3(0f,5.2f,0f);
        }

        /// <summary>
        /// As an async void method, the load finishes after Init has returned. The prefab is only
        /// instantiated if the load returned a result and this widget was not disposed in the
        /// meantime. It is then set up for the given character, and the holder is hidden again.
        /// </summary>
        private async void LoadCharacterEffect(string character)
        {
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            CharacterEffect.SetActive(true);
            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            if (res!= null && !IsDisposed)
            {
                GameObject characterEffect = UnityEngine.Object.Instantiate(res.Result, CharacterEffect.transform);
                CharacterEffectWidget wid = AddWidget<CharacterEffectWidget>(characterEffect.transform);
                wid.GetCharacterEffect(character, CharacterEffectType.叠字);
                wid.SetFaceColor(ColorType.红色);
                wid.SetOutLineColor(Color.white);
                CharacterEffect.SetActive(false);
            }
        }

        private void LoadMat()
        {
            // Loaded synchronously. _mat is the plain face, and _mats holds one patterned face per
            // round, indexed by gameStep in SetStaticBlockMat.
            _mat = AppCore.Res.Load<Material>("z_0x6211.seg/material/新汉字-新字教学-第28课道具-积木无图案.mat").Result;
            _mats = new Material[4];
            _mats[0] = AppCore.Res.Load<Material>("z_0x6211.seg/material/新汉字-新字教学-第28课道具-积木图案04.mat").Result;
            _mats[1] = AppCore.Res.Load<Material>("z_0x6211.seg/material/新汉字-新字教学-第28课道具-积木图案03.mat").Result;
            _mats[2] = AppCore.Res.Load<Material>("z_0x6211.seg/material/新汉字-新字教学-第28课道具-积木图案01.mat").Result;
            _mats[3] = AppCore.Res.Load<Material>("z_0x6211.seg/material/新汉字-新字教学-第28课道具-积木图案05.mat").Result;
        }
        
        /// <summary>
        /// Called by the block controllers. Each call cancels the current guidance, hides the arrow
        /// and the drag hint, and restarts guidance with its 5-second wait, so hints reappear only
        /// after the player has been idle.
        /// </summary>
        private void RotateCallBack()
        {
            if (_guidanceCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_guidanceCor);
            }
            EffectManager.HideHolders("通用指向箭头引导",gameObject);
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _guidanceCor = ChineseCharacterUtility.StartCor(RefSObject, GuidanceCoroutine(false));
        }

        /// <summary>
        /// In rounds 2 and 3, the first success only restarts guidance and returns. The second
        /// success resets the counter, hides both blocks' effects and falls through to finish the
        /// round. In rounds 0 and 1, a single success finishes the round.
        /// </summary>
        private void RotateSuccess(int state)
        {
            if (_guidanceCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_guidanceCor);
            }
            if (gameStep >= 2)
            {
                _successNum++;
                if (_successNum < 2)
                {
                    _guidanceCor = ChineseCharacterUtility.StartCor(RefSObject, GuidanceCoroutine(false));
                    return;
                }
                else
                {
                    _successNum = 0;
                    blockCtrls[1].HideEffect();
                    blockCtrls[2].HideEffect();
                }
            }
            EffectManager.HideHolders("积木成功特效", RotateSuccessEffect);
            EffectManager.ShowHolders("积木成功特效", RotateSuccessEffect);
            Audio.Sound.Play("z_0x6211.seg/audio/sound/sfxcgxzwo08812.ogg");
            // After the finishing success: at 0.8 s this object is deactivated. At 1 s it is
            // snapped to Y 9 with a zero-length tween, gameStep is raised, and the caller's
            // callback runs. Y 9 is where the next NextBlocks drop starts.
            ChineseCharacterUtility.Invoke(RefSObject, ()=>gameObject.SetActive(false), 0.8f);
            ChineseCharacterUtility.Invoke(RefSObject, 1f, () =>
            {
                transform.DOLocalMoveY(9f, 0)
                    .SetLink(gameObject);
                gameStep++;
                // Finishing round 3 makes gameStep 4, so the remote buttons are released here.
                if (gameStep == 4 && _isTv)
                {
                    UnBindTvButton();
                }
                _rotateSuccessCallBack?.Invoke();
            });
        }

        /// <summary>
        /// Expects gameStep between 0 and 3. It sets the round's angles and faces, then drops the
        /// set from its current height to Y 4.8 over 0.8 s.
        /// </summary>
        public void NextBlocks()
        {
            gameObject.SetActive(true);
            SetStaticBlockEuler();
            Audio.Sound.Play("z_0x6211.seg/audio/sound/sfxcgxzwo08801.ogg");
            transform.DOLocalMoveY(4.8f, 0.8f).SetEase(downEase).SetLink(gameObject).OnComplete(() =>
            {
                float delay = 0;
                // Round 0 rises right after landing, wobbles the two-piece set and plays the intro
                // voice, then waits 5.228 s before spinning. Later rounds spin at once and rise to
                // 5.2 alongside the spin.
                if (gameStep == 0)
                {
                    delay = 5.228f;
                    transform.DOLocalMoveY(5.2f, 0.5f).SetEase(upEase).SetLink(gameObject)
                        .OnComplete(() =>
                        {
                            RotateYValue();
                            Audio.Voice.Play("z_0x6211.seg/audio/voice/vxzwo001.ogg");
                        });
                }
                ChineseCharacterUtility.Invoke(RefSObject, delay, () =>
                {
                    Audio.Sound.Play("z_0x6211.seg/audio/sound/sfxcgxzwo08802.ogg");
                    // Each spin is 360 * num + 90 degrees about X. FastBeyond360 keeps the whole
                    // turns rather than taking the shortest path. Block 1 turns the opposite way
                    // to block 2.
                    if (gameStep < 2)
                    {
                        blockCtrls[0].transform.DOBlendableLocalRotateBy(
                                new Vector3(360 * num+90f,0 ,0 ),1f,
                                RotateMode.FastBeyond360)
                            .SetEase(easetype).SetLink(blockCtrls[0].gameObject)
                            .OnComplete(() =>
                            {
                                // gameStep is read when the tween completes: round 0 gives
                                // ResetData(3, 4) and round 1 gives ResetData(1, 2).
                                blockCtrls[0].ResetData(datas[gameStep].state,datas[gameStep].state + 1);
                            });
                       
                    }
                    else
                    {
                        blockCtrls[1].transform.DOBlendableLocalRotateBy(
                                new Vector3(-(90f + 360 * num), 0, 0),1f,
                                RotateMode.FastBeyond360)
                            .SetEase(easetype).SetLink(blockCtrls[1].gameObject)
                            .OnComplete(() =>
                            {
                                // Round 2 gives ResetData(2, 1) here and ResetData(2, 3) for block
                                // 2. Round 3 gives ResetData(0, -1) and ResetData(0, 1).
                                blockCtrls[1].ResetData(datas[gameStep].state,datas[gameStep].state - 1);
                            });   
                        blockCtrls[2].transform.DOBlendableLocalRotateBy(
                                new Vector3(90f + 360 * num, 0, 0),1f,
                                RotateMode.FastBeyond360)
                            .SetEase(easetype).SetLink(blockCtrls[2].gameObject)
                            .OnComplete(() =>
                            {
                                blockCtrls[2].ResetData(datas[gameStep].state,datas[gameStep].state + 1);
                            });
                    }

                    if ( gameStep > 0)
                    {
                        transform.DOLocalMoveY(5.2f, 0.5f).SetEase(upEase)
                            .SetLink(gameObject);
                    }
                    // One second after the spin starts, matching its 1 s duration, guidance
                    // begins. In round 0 there is no initial wait; later rounds use the 5 s wait.
                    // The rotatable blocks get their outline at the same moment.
                    ChineseCharacterUtility.Invoke(RefSObject, 1.0f, () =>
                    {
                        if (gameStep == 0)
                        {
                            _guidanceCor = ChineseCharacterUtility.StartCor(RefSObject,GuidanceCoroutine(true));
                        }
                        else
                        {
                            _guidanceCor = ChineseCharacterUtility.StartCor(RefSObject,GuidanceCoroutine(false));
                        }
                        
                        SetBlocksOutLine();
                    });
                });
                

            });
        }

        /// <summary>
        /// Waits 0 or 5 s and places the arrow. Only on the first run it shows a drag hint from 1
        /// unit below to 1 unit above block 0 and binds TV buttons. It then shows the arrow, waits
        /// for the voice clip's length, and starts itself again without the first-run steps,
        /// looping until removed or disposed.
        /// </summary>
        private IEnumerator GuidanceCoroutine(bool isFirst = false)
        {
            float waitTime = isFirst ? 0 : 5;
            yield return Coro.Wait(waitTime);
            CheckArrowPos();
            if (isFirst)
            {
                Vector3 handStart = blockCtrls[0].transform.position + new Vector3( 0.5f,-1f,0);
                Vector3 handEnd = blockCtrls[0].transform.position + new Vector3(0.5f,1f,0);
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide",handStart, handEnd);
                if (_isTv)
                {
                    BindTvButton();
                }
            }

            EffectManager.ShowHolders("通用指向箭头引导", gameObject);
            yield return Coro.Wait(Audio.Voice.Play("z_0x6211.seg/audio/voice/vxzwo003.ogg").Length);
            if (!IsDisposed)
            {
                _guidanceCor = ChineseCharacterUtility.StartCor(RefSObject,GuidanceCoroutine(false));
            }
        }

        /// <summary>
        /// Rounds 0 and 1 place the arrow at X 1.1. In rounds 2 and 3 it stays at X 1.1 while block
        /// 1 reports correct, and moves to X -1.1 otherwise.
        /// </summary>
        private void CheckArrowPos()
        {
            if (gameStep < 2)
            {
                ArrowEffect.transform.localPosition = new Vector3(1.1f,-4f,-0.9f);
            }
            else
            {
                ArrowEffect.transform.localPosition = blockCtrls[1].CheckIsCorrect()
                    ? new Vector3(1.1f, -4f, -0.9f)
                    : new Vector3(-1.1f, -4f, -0.9f);
            }
        }
        
        private void SetBlocksOutLine()
        {
            if (gameStep < 2)
            {
                blockCtrls[0].ShowOutLineEffect();
            }
            else
            {
                blockCtrls[1].ShowOutLineEffect();
                blockCtrls[2].ShowOutLineEffect();
            }
        }

        /// <summary>
        /// The static block and the rotatable blocks all get the same starting angle from datas,
        /// and only the active set is shown. For example, round 1 sets both pieces of the two-piece
        /// set to 90 degrees.
        /// </summary>
        private void SetStaticBlockEuler()
        {
            SetStaticBlockMat();
            if (gameStep < 2)
            {
                staticBlocks[0].localEulerAngles = new Vector3(datas[gameStep].angle,0,0);
                blockCtrls[0].transform.localEulerAngles = new Vector3(datas[gameStep].angle,0,0);
                BlockForTwoPre.SetActive(true);
                BlockForThreePre.SetActive(false);
            }
            else
            {
                staticBlocks[1].localEulerAngles = new Vector3(datas[gameStep].angle,0,0);
                blockCtrls[1].transform.localEulerAngles = new Vector3(datas[gameStep].angle,0,0);
                blockCtrls[2].transform.localEulerAngles = new Vector3(datas[gameStep].angle,0,0);
                BlockForTwoPre.SetActive(false);
                BlockForThreePre.SetActive(true);
            }
        }

        /// <summary>
        /// Renderer.materials returns a copy, so the array is edited and then assigned back. Each
        /// round puts its patterned material in one slot and the plain one in the others: slot 0 in
        /// round 0, slot 2 in rounds 1 and 2, and slot 1 in round 3. The three-piece static block
        /// needs at least five slots, and its slot 0 is left as it is.
        /// </summary>
        private void SetStaticBlockMat()
        {
            switch (gameStep)
            {
                case 0:
                {
                    Material[] mats = staticBlocks[0].GetComponent<MeshRenderer>().materials;
                    mats[0] = _mats[0];
                    mats[1] = _mat;
                    mats[2] = _mat;
                    mats[3] = _mat;
                    staticBlocks[0].GetComponent<MeshRenderer>().materials = mats;
                    break;
                }
                case 1:
                {
                    Material[] mats = staticBlocks[0].GetComponent<MeshRenderer>().materials;
                    mats[0] = _mat;
                    mats[1] = _mat;
                    mats[2] = _mats[1];
                    mats[3] = _mat;
                    staticBlocks[0].GetComponent<MeshRenderer>().materials = mats;
                    break;
                }
                case 2:
                {
                    Material[] mats = staticBlocks[1].GetComponent<MeshRenderer>().materials;
                    mats[1] = _mat;
                    mats[2] = _mats[2];
                    mats[4] = _mat;
                    mats[3] = _mat;
                    staticBlocks[1].GetComponent<MeshRenderer>().materials = mats;
                    break;
                }
                case 3:
                {
                    Material[] mats = staticBlocks[1].GetComponent<MeshRenderer>().materials;
                    mats[1] = _mats[3];
                    mats[2] = _mat;
                    mats[4] = _mat;
                    mats[3] = _mat;
                    staticBlocks[1].GetComponent<MeshRenderer>().materials = mats;
                    break;
                }
            }
        }
        
        /// <summary>
        /// Wobbles the two-piece set about Y. After a 0.4 s pause it turns +10, -20, +20 and -10
        /// degrees, ending where it started. This 0.76 s cycle repeats 4 times, about 3 s in total.
        /// </summary>
        private void RotateYValue()
        {
            var tf = BlockForTwoPre.transform;
            //Y轴摆动
            _sequence = DOTween.Sequence();
            _sequence.SetLink(tf.gameObject)
                .AppendInterval(0.4f)
                .Append(tf.DOBlendableLocalRotateBy(Vector3.up * 10,0.06f).SetLink(tf.gameObject).SetEase(Ease.Linear))
                .Append(tf.DOBlendableLocalRotateBy(Vector3.up * -20,0.12f).SetLink(tf.gameObject).SetEase(Ease.Linear))
                .Append(tf.DOBlendableLocalRotateBy(Vector3.up * 20,0.12f).SetLink(tf.gameObject).SetEase(Ease.Linear))
                .Append(tf.DOBlendableLocalRotateBy(Vector3.up * -10,0.06f).SetLink(tf.gameObject).SetEase(Ease.Linear))
                .SetLoops(4);
            _sequence.Play();
        }

        /// <summary>
        /// Stops the guidance loop and hides its hint only if a loop was ever started. It kills the
        /// wobble sequence and the tweens on this object, the two-piece set and each block
        /// controller. It also cancels pending delayed calls such as those from RotateSuccess, and
        /// releases remote buttons on TV.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_guidanceCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_guidanceCor);
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
            }

            _sequence?.Kill();
            if (null != BlockForTwoPre)
            {
                BlockForTwoPre.transform.DOKill();
            }
            if (null != transform)
            {
                transform.DOKill();
            }
            if (blockCtrls != null && blockCtrls.Count > 0)
            {
                for (int i = 0; i < blockCtrls.Count; i++)
                {
                    if(blockCtrls[i]!= null &&  null != blockCtrls[i].transform)
                        blockCtrls[i].transform.DOKill();
                }
            }
            ChineseCharacterUtility.CancelAllInvoke(RefSObject);
            if (_isTv)
            {
                UnBindTvButton();
            }
        }

        private void BindTvButton()
        {
            RemoteControlManager.Caster.Add("HandlePress", OnPressTvButton);
        }

        /// <summary>
        /// Up or Right calls AutoRotate(true), and Left calls AutoRotate(false). Each press acts
        /// only on the first controller in list order that is not rotate-over, has its Box enabled
        /// and has isDown false. Other buttons do nothing.
        /// </summary>
        private void OnPressTvButton(object button)
        {
            RemoteControlButton remoteControlButton = (RemoteControlButton) button;
            if (remoteControlButton == RemoteControlButton.Up || remoteControlButton == RemoteControlButton.Right)
            {
                for (var index = 0; index < blockCtrls.Count; index++)
                {
                    var ctrl = blockCtrls[index];
                    if (ctrl.IsRotateOver == false && ctrl.Box.enabled && ctrl.isDown==false)
                    {
                        ctrl.AutoRotate(true);
                        break;
                    }
                }
            }
            else if(remoteControlButton == RemoteControlButton.Left)
            {
                for (var index = 0; index < blockCtrls.Count; index++)
                {
                    var ctrl = blockCtrls[index];
                    if (ctrl.IsRotateOver == false && ctrl.Box.enabled  && ctrl.isDown==false)
                    {
                        ctrl.AutoRotate(false);
                        break;
                    }
                }
            }
        }
        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnPressTvButton);
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Paths are searched under this object, except CharacterEffect, which is searched from
            // two levels up, so this object needs a grandparent.
            BlockForTwoPre = FindObject("积木2", transform);
            BlockForThreePre = FindObject("积木3", transform);
            RotatePart = new Transform[3];
            RotatePart[0] = FindObject("积木2/第28课道具-积木X2R", transform).transform; 
            RotatePart[1] = FindObject("积木3/第28课道具-积木x3L", transform).transform;
            RotatePart[2] = FindObject("积木3/第28课道具-积木x3R", transform).transform;

            staticBlocks = new List<Transform>();
            Transform block2 = FindObject("积木2/第28课道具-积木x2l", transform).transform;
            staticBlocks.Add(block2);
            Transform block3 = FindObject("积木3/第28课道具-积木x3M", transform).transform;
            staticBlocks.Add(block3);
            
            CharacterEffect = FindObject("我_小游戏/字特效", transform.parent.parent);
            ArrowEffect = FindObject("通用指向箭头引导", transform).transform;
            RotateSuccessEffect = FindObject("积木2/积木成功特效", transform);
        }
        
        public void FindOutside(Transform outParent)
        {
        }
    }
}
