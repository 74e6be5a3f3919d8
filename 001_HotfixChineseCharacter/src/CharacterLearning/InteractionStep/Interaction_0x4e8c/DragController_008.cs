/*
 * Moves a dragged object left to right along two rows, for each tool in turn (indexed by
 * _toolNum), by finger through the 3D drag widget or by holding Enter on a TV remote. Init shows
 * the first tool and starts the drag handlers, voice and repeating hint. OnDrag keeps the object
 * on its row and, near the row's end, tweens it the rest of the way and then calls NextRow.
 * NextRow flips drawNum through ResetData, which moves on to the second row or, after both rows,
 * sets isStepFinish and calls the move-finish callback after a voice line. MoveOver then brings in
 * the next tool on row 0. While the tool with index 2 moves, each row's material "_length" value
 * rises.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e8c
{
    public class DragController_008 : BaseWidgetWithSObject
    {
        /// <summary>
        /// Indexed by row; each renderer's material "_length" float is raised while the tool with
        /// index 2 moves along that row.
        /// </summary>
        public MeshRenderer[] mRs;
        
        /// <summary>
        /// MoveOver scales each of these to X = 1 when the tool with index 2 comes in.
        /// </summary>
        public Transform[] rows;//“+”的行
        
        /// <summary>
        /// When set, OnUp only hides the effect and runs the before-up callback; it skips the hint
        /// restart, Stop and the up callback.
        /// </summary>
        public bool isIgnoreUp;
        /// <summary>
        /// Set when both rows of the current tool are done, and cleared once the next tool has
        /// scaled in; while set, remote input and NextRow do nothing.
        /// </summary>
        public bool isStepFinish;
        
        /// <summary>
        /// Per-row start and range for the material "_length": row 0 runs from -1.81 to 2.19, and
        /// row 1 from -2.72 to 3.08.
        /// </summary>
        public float[] mR_StartValue = { -1.81f, -2.72f };
        public float[] mR_TotalValue = { 4, 5.8f };
        
        private GameObject[] _tools;//第一、二个是勺子，第三个是洒水壶
        public float[] rotateAngle = { -25, -122, -40};//勺子的倾斜角度

        /// <summary>
        /// Current row, 0 or 1. It starts at 1 so that the flip in Init's ResetData lands on row 0.
        /// </summary>
        public int drawNum = 1;
        private Transform[] _maskTrans;
        private readonly float _autoMoveTime = 0.1f;

        /// <summary>
        /// Start position of each row; NextRow places the object at row 1's start, and MoveOver
        /// drops the new tool onto row 0's start.
        /// </summary>
        private Vector3[] _beginTrans = { new Vector3(-1.3f, 1.1f, 0), new Vector3(-2.191f, 1.1f, -1.2f) };
        
        /// <summary>
        /// Per row, the distance from the row end at which dragging stops and the object snaps to
        /// the end.
        /// </summary>
        private readonly float[] _tempDis = { 0.1f, 0.48f };
        
        /// <summary>
        /// Per row, x is the left limit and y is the row end used for clamping, snapping and tween
        /// targets.
        /// </summary>
        public Vector2[] xValue = { new Vector2(-2, 1.4f), new Vector2(-2.191f, 2.8f) };
        
        private Transform _thisTrans;
        /// <summary>
        /// The z value each row is pinned to while dragging.
        /// </summary>
        private float[] _zValue = { 0, -1.2f };
        private int _toolNum = 0;
        /// <summary>
        /// The furthest x reached in the current row; OnDrag clamps against it, so the object
        /// cannot be dragged back.
        /// </summary>
        private float _tempXValue;
        private float _tempMatXValue;

        private Action _downCallBack;
        private Action _upCallBack;
        private Action _moveFinish;
        private Action<Vector3> _calculatePos;
        private Action _beforeUpCallback;

        private Tween _tween;

        private DragEvent3D _event;
        private bool _canDrag;
        
        private AudioHintManagerWidget _audioHintManagerWidget;

        private Vector3 _oriRot;

        private bool _isTv;
        private bool _isReady;

        private string _audioKey = "z_0x4e8c.seg/audio/voice/vxzer002.ogg";
        private string _audioKeyGuide = "z_0x4e8c.seg/audio/voice/vxzer004.ogg";
        
        /// <summary>
        /// The looping clip now in use. OnDown replaces it for tools 0 and 2, and Stop and NextRow
        /// look up the sound by this key to stop it.
        /// </summary>
        private string _tempLoopEffectClipName = "z_0x4e8c.seg/audio/sound/sfxcgxzer00511.ogg";//循环音效
        
        protected DragController_008(Transform trans) : base(trans)
        {
        }

        /// <summary>
        /// Must run before Init, because Init, ResetData and SetMaskData index these arrays.
        /// </summary>
        public void PreInit(MeshRenderer[] mRArr, Transform[] rowArr, GameObject[] toolArr, Transform[] maskTranArr)
        {
            mRs = mRArr;
            rows = rowArr;
            _tools = toolArr;
            _maskTrans = maskTranArr;
        }

        /// <summary>
        /// Parents mask 0 to this transform at a fixed local pose, so the mask travels with the
        /// dragged object.
        /// </summary>
        public void SetMaskData()
        {
            _maskTrans[0].SetParent(transform);
            _maskTrans[0].localPosition = new Vector3(-1.9f, -0.969f, 0.018f);
            _maskTrans[0].localEulerAngles = new Vector3(83, 180, 0);
            _maskTrans[0].localScale = new Vector3(4.5f, 1.2f, 1);
        }

        //主相机，当前移动的物体初始化
        public void Init(Camera mainCam, Action downCallBack, Action upCallBack, Action moveFinish, Action<Vector3> calculatePos)
        {
            _thisTrans = transform;

            // Flips drawNum from 1 to 0 and detaches mask 1, so dragging begins on row 0.
            ResetData();

            _tools[_toolNum].SetActive(true);
            _oriRot = _tools[_toolNum].transform.localEulerAngles;

            _isTv = ChineseCharacterUtility.IsTV();

            if (_isTv)
            {
                BindTvButton();
            }

            // OnDown, OnDrag and OnUp serve finger input; the remote path calls the same handlers
            // with null.
            _event = AddWidget<DragEvent3DWidget>(_thisTrans).SetDrag(
                mainCam,
                OnDown,
                OnDrag,
                OnUp);

            _downCallBack = downCallBack;
            _upCallBack = upCallBack;
            _moveFinish = moveFinish;
            _calculatePos = calculatePos;

            Audio.Voice.Play(_audioKey);
            
            FingerHint();
            
            _audioHintManagerWidget = AddWidget<AudioHintManagerWidget>(transform);
            _audioHintManagerWidget.StartHint(_audioKeyGuide);
            // FingerHint is handed to the hint widget as its callback, so the drag guide and
            // wiggle can replay with the voice hint.
            _audioHintManagerWidget.SetHintCallback(FingerHint);
        }
        
        private void PressButton(object buttonObj)
        {
            if (isStepFinish)
            {
                return;
            }

            var button = (RemoteControlButton) buttonObj;
            
            //确认键
            if (button == RemoteControlButton.Enter)
            {
                OnDown(null);
                // Time scales with the distance left, so a full row takes 3 s. On row 0, starting
                // from x=-2 gives (1.4+2)/3.4*3 = 3 s, and starting from x=-0.3 gives 1.5 s.
                float dur = (xValue[drawNum].y - transform.position.x) / (xValue[drawNum].y - xValue[drawNum].x) * 3;
                // Each tween update runs OnDrag, so clamping, watering and the end-of-row check
                // behave as in a finger drag.
                transform.DOMoveX(xValue[drawNum].y, dur).SetEase(Ease.Linear).SetLink(gameObject).OnUpdate(() =>
                {
                    OnDrag(null);
                });
                
                // Tool 1 has its own fixed tilted pose; the other tools tilt only around z, by
                // rotateAngle.
                if(_toolNum == 1)
                {
                    _tools[_toolNum].transform.localEulerAngles = new Vector3(-42.588f, -8.65f, -127.681f);
                }
                else
                {
                    _tools[_toolNum].transform.localEulerAngles = new Vector3(0, 0, rotateAngle[_toolNum]);
                }
            }
        }
        
        private void ReleaseButton(object buttonObj)
        {
            if (isStepFinish)
            {
                return;
            }

            var button = (RemoteControlButton) buttonObj;
            
            //确认键
            if (button == RemoteControlButton.Enter)
            {
                //打翻之前先停掉移动动画
                transform.DOKill();
                OnUp(null);
            }
        }

        //手势引导
        private void FingerHint()
        {
            // The guide runs from the tool (shifted slightly for tool 1) to 1 unit to its right.
            Vector3 startPos = _tools[_toolNum].transform.position;

            if (_toolNum == 1)
            {
                startPos += new Vector3(-0.1f, -0.1f, 0);
            }
            
            Vector3 endPos = _tools[_toolNum].transform.position + new Vector3(1f, 0, 0);
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", startPos, endPos);

            // Any earlier wiggle is killed so sequences don't stack. The new one resets the
            // rotation, waits 0.4 s, then rocks the tool +10, -20, +20 and -10 degrees around z,
            // ending where it started.
            _tween.Kill();
            _tween = DOTween.Sequence().AppendCallback(() =>
            {
                Audio.Sound.PlayAsync("_segment#characterlearningmanager/audio/sound/sfxcgxzty022.ogg", Token);
                
                _tools[_toolNum].transform.localEulerAngles = _oriRot;
            }).AppendInterval(0.4f)
                .Append(_tools[_toolNum].transform.DOBlendableLocalRotateBy(Vector3.forward * 10, 0.06f).SetEase(Ease.Linear)
                    .SetLink(_tools[_toolNum].gameObject)).Append(_tools[_toolNum].transform.DOBlendableLocalRotateBy(Vector3.forward * -20, 0.12f).SetEase(Ease.Linear)
                    .SetLink(_tools[_toolNum].gameObject)).Append(_tools[_toolNum].transform.DOBlendableLocalRotateBy(Vector3.forward * 20, 0.12f).SetEase(Ease.Linear)
                    .SetLink(_tools[_toolNum].gameObject)).Append(_tools[_toolNum].transform.DOBlendableLocalRotateBy(Vector3.forward * -10, 0.06f).SetEase(Ease.Linear)
                    .SetLink(_tools[_toolNum].gameObject)).SetLink(_tools[_toolNum].gameObject).Play();
        }

        public void SetBeforeUp(Action beforeUp)
        {
            _beforeUpCallback = beforeUp;
        }

        /// <summary>
        /// Public so the remote Enter path can call it with null; the argument is not read.
        /// </summary>
        public void OnDown(DragEvent3D dragEvent3D)
        {
            _canDrag = true;

            _audioHintManagerWidget.StopHint();
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            
            _event.SetUpdatePositionState(true);
            _downCallBack?.Invoke();
            //灌溉中...
            switch (_toolNum)
            {
                // Tool 1 matches no case and keeps whichever clip was assigned last.
                case 0:
                    _tempLoopEffectClipName = "z_0x4e8c.seg/audio/sound/sfxcgxzer00501.ogg";
                    break;
                case 2:
                    _tempLoopEffectClipName = "z_0x4e8c.seg/audio/sound/sfxcgxzer00511.ogg";
                    break;
            }
            
            Audio.Sound.Play(_tempLoopEffectClipName, true);
        }

        //Drag事件，x方向移动，y方向始终保持一致，z方向只能偏移一段距离
        private void OnDrag(DragEvent3D dragEvent3D)
        {
            // Moves happen only between OnDown and the row-end snap; both the snap and AutoMove
            // clear this flag.
            if (!_canDrag)
            {
                return;
            }
            
            if (_toolNum == 2)
            {
                //从0开始，浇水壶当前走的距离/总共要走的距离 = 当前材质贴图走的距离/总距离
                float dis = (_thisTrans.position.x + xValue[drawNum].y) / xValue[drawNum].y / 2;
                // dis maps x from -end to +end onto 0..1. For row 0 (end 1.4), x=0 gives 0.5, so
                // the value becomes -1.81+4*0.5 = 0.19.
                _tempMatXValue = mRs[drawNum].material.GetFloat("_length");

                // The lower bound is the current material value, so the value never decreases.
                float newVal = Mathf.Clamp(mR_StartValue[drawNum] + mR_TotalValue[drawNum] * dis, _tempMatXValue, mR_StartValue[drawNum] + mR_TotalValue[drawNum]);
                mRs[drawNum].material.SetFloat("_length", newVal);
                App.Main.EffectManager.ShowHolders("浇水效果", _tools[_toolNum]);
            }
            
            if(_toolNum == 1)
            {
                _tools[_toolNum].transform.localEulerAngles = new Vector3(-42.588f, -8.65f, -127.681f);
            }
            else
            {
                _tools[_toolNum].transform.localEulerAngles = new Vector3(0, 0, rotateAngle[_toolNum]);
            }
            
            float x = _thisTrans.position.x;
            // On row 0, once x=0.5 has been reached, a drag back to 0 is clamped to 0.5, and a
            // drag past 1.4 stops at 1.4.
            x = Mathf.Clamp(x, _tempXValue, xValue[drawNum].y);
            _thisTrans.position = new Vector3(x, 1.1f, _zValue[drawNum]);
            _calculatePos?.Invoke(_thisTrans.position);
            _tempXValue = _thisTrans.position.x;

            // Within 0.1 of the end on row 0, or 0.48 on row 1, input is shut off and a 0.1 s
            // tween finishes the row.
            if (Mathf.Abs(_tempXValue - xValue[drawNum].y) < _tempDis[drawNum])
            {
                // This runs before the snap tween is created, so the DOKill in ReleaseButton only
                // cancels the remote's move tween; OnUp also runs here.
                if(_isTv)
                {
                    //停止遥控器事件控制
                    ReleaseButton(RemoteControlButton.Enter);
                }
                
                _canDrag = false;
                _event.enabled = false;
                _event.SetUpdatePositionState(false);

                // NextRow runs when this snap completes.
                _thisTrans.DOMoveX(xValue[drawNum].y, _autoMoveTime).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(NextRow);
            }
        }

        //Up事件
        private void OnUp(DragEvent3D dragEvent3D)
        {
            if (_toolNum == 2)
            {
                App.Main.EffectManager.HideHolders("浇水效果", _tools[_toolNum]);
            }
            _beforeUpCallback?.Invoke();
            
            if(isIgnoreUp)
            {
                return;
            }

            // Restarts the hint timer after a release.
            _audioHintManagerWidget.StartHint();
            
            Stop();
            _upCallBack?.Invoke();
        }

        //停音效和动画
        private void Stop()
        {
            // The looped clip is stopped only if the sound system still has info for the current
            // key.
            if(Audio.Sound.GetInfo(_tempLoopEffectClipName) != null)
            {
                ((IAudioControl)Audio.Sound.GetInfo(_tempLoopEffectClipName)).Stop(false, true);
            }

            _tools[_toolNum].transform.localEulerAngles = _oriRot;
        }

        //d：播放的时间间隔，updatePos：物体移动的位置
        public void AutoMove(float d, Action<Vector3> updatePos)
        {
            // Shuts off input just like the row-end snap does. The object is then tweened to the
            // row end over d seconds, reporting each position, and NextRow runs on completion.
            _canDrag = false;
            _event.enabled = false;
            _event.SetUpdatePositionState(false);

            _thisTrans.DOMoveX(xValue[drawNum].y, d).SetEase(Ease.Linear).OnComplete(NextRow).OnUpdate(() =>
            {
                //物体被销毁时，会报空
                if(null != _thisTrans)
                {
                    updatePos.Invoke(_thisTrans.position);
                }
            }).SetLink(gameObject);
        }

        private void ResetData()
        {
            // Detaches the finished row's mask from the moving object, so the mask stays where the
            // row ended.
            _maskTrans[drawNum].SetParent(_thisTrans.parent);

            // Alternates 0 → 1 → 0; NextRow treats landing on 0 as both rows being done.
            drawNum = (drawNum + 1) % 2;

            // The new row starts with the clamp floor at its left limit.
            _tempXValue = xValue[drawNum].x;
            _tempMatXValue = mRs[drawNum].material.GetFloat("_length");

            // While _toolNum is below 2, row 1's end is set to 2.65.
            if (_toolNum < 2)
            {
                xValue[1] = new Vector2(-2.191f, 2.65f);
            }
        }

        public void SetMaskPos()
        {
            for (int i = 0; i < _maskTrans.Length; i++)
            {
                // Shifts every mask 0.32 along world z.
                _maskTrans[i].position += new Vector3(0, 0, 0.32f);
            }
        }

        //重置播放时间
        public void ResetHint()
        {
            _audioHintManagerWidget.StopHint();
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            
            // The hint restarts only while the step is unfinished.
            if (!isStepFinish)
            {
                _audioHintManagerWidget.StartHint();
            }
        }

        //下一行
        private void NextRow()
        {
            // Once both rows are done, late snap or AutoMove completions do nothing.
            if (isStepFinish)
            {
                return;
            }
            _tween.Kill();
            _audioHintManagerWidget.StopHint();
            _audioHintManagerWidget.StartHint();
            
            _tools[_toolNum].transform.localEulerAngles = _oriRot;

            if (_toolNum == 2)
            {
                App.Main.EffectManager.HideHolders("浇水效果", _tools[_toolNum]);
            }
            
            // The end of a row fires the up callback just as a release does.
            _upCallBack?.Invoke();
            IAudioControl touchLooped = (IAudioControl)Audio.Sound.GetInfo(_tempLoopEffectClipName);
            touchLooped?.Stop(false, true);
            
            // After this flip, drawNum 0 means the second row has just ended.
            ResetData();

            _tools[_toolNum].SetActive(false);

            if (drawNum == 0)
            {
                isStepFinish = true;
                for (int i = 0; i < _maskTrans.Length; i++)
                {
                    _maskTrans[i].gameObject.SetActive(false);
                }
                _audioHintManagerWidget.StopHint();
                // Only the tool with index 2 hides the whole dragged object.
                if (_toolNum == 2)
                {
                    gameObject.SetActive(false);
                }
                // moveFinish is delayed by the Length value returned from playing the closing
                // voice.
                ChineseCharacterUtility.Invoke(RefSObject, ()=>
                {
                    _moveFinish?.Invoke();
                }, Audio.Voice.Play("z_0x4e8c.seg/audio/voice/vxzer009.ogg").Length);
            }
            else
            {
                _tools[_toolNum].SetActive(true);

                // The object is placed at row 1's start.
                _thisTrans.position = _beginTrans[drawNum];

                // For tool 0 only, mask 0 jumps to x=4 at once (zero duration), and mask 1 is
                // attached to the object the way SetMaskData attaches mask 0.
                if(_toolNum == 0)
                {
                    _maskTrans[0].DOMoveX(4, 0).SetLink(gameObject);
                    _maskTrans[1].SetParent(_thisTrans);
                    _maskTrans[1].localPosition = new Vector3(-2.25f, -0.95f, 0.018f);
                    _maskTrans[1].localEulerAngles = new Vector3(83, 180, 0);
                }

                Audio.Voice.Play("z_0x4e8c.seg/audio/voice/vxzer008.ogg");

                //重启
                _event.enabled = true;
            }
        }

        //移动下一个物体
        public void MoveOver()
        {
            // Called after a tool's rows are done. NextRow has already left drawNum at 0, so the
            // new tool starts on row 0.
            _toolNum++;
            
            _audioHintManagerWidget.StopHint();
            
            switch (_toolNum)
            {
                case 0:
                    _audioKey = "z_0x4e8c.seg/audio/voice/vxzer002.ogg";
                    _audioKeyGuide = "z_0x4e8c.seg/audio/voice/vxzer004.ogg";
                    break;
                case 1:
                    _audioKey = "z_0x4e8c.seg/audio/voice/vxzer003.ogg";
                    _audioKeyGuide = "z_0x4e8c.seg/audio/voice/vxzer005.ogg";
                    break;
                case 2:
                    _audioKey = "z_0x4e8c.seg/audio/voice/vxzer010.ogg";
                    _audioKeyGuide = "z_0x4e8c.seg/audio/voice/vxzer006.ogg";
                    break;
            }

            Audio.Voice.Play(_audioKey);

            // For the tool with index 2, bringing in the tool waits 0.5 s while the rows scale.
            var t = 0f;
            //最后一个工具
            if (_toolNum == 2)
            {
                t = 0.5f;

                for (int i = 0; i < rows.Length; i++)
                {
                    rows[i].DOScaleX(1, 0.5f).SetLink(rows[i].gameObject);
                }
                
                // Resets both renderers' "_length" to the same values as mR_StartValue.
                mRs[0].materials[0].SetFloat("_length", -1.81f);
                mRs[1].materials[0].SetFloat("_length", -2.72f);
            }
            
            ChineseCharacterUtility.Invoke(RefSObject, ()=>
            {
                _tools[_toolNum].SetActive(true);

                if(_toolNum == 1)
                {
                    _oriRot = new Vector3(-42.588f, -8.65f, -127.681f);
                }
                else
                {
                    _oriRot = Vector3.zero;
                }
                
                // The rotation that the wiggle and Stop restore to is the tool's current local
                // rotation.
                _oriRot = _tools[_toolNum].transform.localEulerAngles;
                
                // Tool 1 scales to 0.8, and the others to 1.
                var scaleVal = _toolNum == 1 ? 0.8f : 1f;
                // Drag input and isStepFinish are reset only when the scale-in completes, so input
                // during the 0.3 s pop-in is ignored.
                _tools[_toolNum].transform.DOScale(scaleVal, 0.3f).SetEase(Ease.OutBack).SetLink(gameObject).OnComplete(() =>
                {
                    _event.enabled = true;
                    isStepFinish = false;

                    _audioHintManagerWidget.StartHint(_audioKeyGuide);
                });
                // The object drops from 5 units above row 0's start over 0.3 s, then FingerHint
                // shows the guide.
                _thisTrans.position = _beginTrans[0] + new Vector3(0, 5, 0);
                Audio.Sound.PlayAsync("globalassets.seg/audio/sound/sfxcgxzty025.ogg", Token);

                _thisTrans.DOMove(_beginTrans[0], 0.3f).SetEase(Ease.Linear).SetLink(gameObject).OnComplete(FingerHint);
            }, t);
        }

        public void StopHint()
        {
            _audioHintManagerWidget.StopHint();
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            if(_tween != null)
            {
                _tween.Kill();
            }

            // The remote handlers were bound only on TV in Init, so they are removed under the
            // same check.
            if (_isTv)
            {
                UnBindTvButton();
            }
        }

        private void BindTvButton()
        {
            // Both remote events route to the handlers below, which do nothing once isStepFinish
            // is set.
            RemoteControlManager.Caster.Add("HandlePress", PressButton);
            RemoteControlManager.Caster.Add("HandleRelease", ReleaseButton);
        }

        private void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", PressButton);
            RemoteControlManager.Caster.Remove("HandleRelease", ReleaseButton);
        }
    }
}
