/*
 * Runs a drag-to-parry mini game. Init asks the camera to move, then after 0.5 seconds builds the
 * sprite controller, the evil controller and three thunder-cloud controllers, and starts Guidance;
 * Guidance sends the evil to its start, plays an intro voice and then begins the repeating
 * RepeatHint loop. The sprite controller calls back into this widget: OnDown cancels the hint
 * loop, OnUp restarts it, CheckPos marks the sprite as lined up, and Parry hits the evil and
 * advances _progress through CheckGameState. At progress 2 and 4 a cloud is shown and an x band
 * around it is blocked for lining up. When progress reaches progressNum the evil falls, the camera
 * returns, and the finish callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ILRuntime.Redstone;
using static ILRuntime.Redstone.ILRSCoroutine;
using App.Main;
using XPI;
using static XPI.Aud;
using Hotfix.ChineseCharacter;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c71
{
	public class Interaction_0x5c71_Widget : InteractionBaseWidget
    {
        public const string AB = null;
        
        /// <summary>
        /// These transforms are set by InitFinder, which has to run before Init reads them.
        /// </summary>
        public Transform SpriteTrans { get; private set; }
        public Transform EvilTrans { get; private set; }
        public Transform[] CloudTrans { get; private set; }
        public Transform PlayCameraPoint { get; private set; }

        public Moutain_SpriteController spriteCtrl;
        public Moutain_EvilController evilCtrl;

        public Moutain_ThunderCloundController[] thunderClounds;
        /// <summary>
        /// Each entry is a (min x, max x) band around a shown cloud; CheckThunderCloudDisRange
        /// rejects any sprite x that lies strictly inside a band.
        /// </summary>
        public List<Vector2> thunderCloundLimitRange;

        /// <summary>
        /// Horizontal tolerance used by CheckPos: a transform counts as aligned when its x is
        /// closer than this to the target's x.
        /// </summary>
        public float dis = 0.4f;
        /// <summary>
        /// Half-width of the band that is blocked around a shown cloud's x.
        /// </summary>
        public float offset = 0.5f;
        /// <summary>
        /// Counts successful parries; RepeatHint uses zero to pick the first-time drag guide, and
        /// CheckGameState compares it with 2, 4 and progressNum.
        /// </summary>
        private int _progress = 0;
        /// <summary>
        /// Passed to evilCtrl.Init and from there used as the number of hearts in the blood bar.
        /// </summary>
        public int progressNum = 5;
        /// <summary>
        /// Only the first hint shown before any parry waits an extra 5 seconds before its voice.
        /// </summary>
        private bool _isFirst = true; 
        /// <summary>
        /// Handle of the scheduled RepeatHint pass; OnDown and OnUp treat null as no loop running,
        /// so a second loop is not stacked on the first.
        /// </summary>
        private CoroutineID _hintCor;
        private Action _finishCallBack;
        private string _character;

        /// <summary>
        /// Must be called before Init's delayed body runs, because the character is passed to the
        /// sprite controller and used by the reuse check in Guidance.
        /// </summary>
        public void SetCharacter(string character)
        {
            _character = character;
        }
        public override void Init(Action finishCallBack)
        {
            // The camera move is requested at once, while the controllers are only created 0.5
            // seconds later in the delayed body.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point",
                new object[] { PlayCameraPoint });
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {    

                spriteCtrl = this.AddWidget<Moutain_SpriteController>(SpriteTrans);
                evilCtrl = this.AddWidget<Moutain_EvilController>(EvilTrans); 
                
                // Three clouds are created, matching the three CloudTrans slots and the modulo 3
                // in UpdateThunderCloudData.
                thunderClounds = new Moutain_ThunderCloundController[3];
                for (int i = 0; i < thunderClounds.Length; i++)
                {
                    thunderClounds[i] = this.AddWidget<Moutain_ThunderCloundController>(CloudTrans[i]);
                    thunderClounds[i].Init();
                }
                // Starts empty, so no x band is blocked until the second parry.
                thunderCloundLimitRange = new List<Vector2>();

                evilCtrl.Init(progressNum);
                spriteCtrl.Init(_character, StopHint, Parry,CheckPos,GuidanceCheckToEvil,OnDown,OnUp);

                // The callback is stored inside the delayed body, so it is set 0.5 seconds after
                // Init returns.
                _finishCallBack = finishCallBack;
                ChineseCharacterUtility.StartCor(RefSObject, Guidance());
            },0.5f);
        }

        /// <summary>
        /// Called when a drag starts: stops the scheduled hint pass and hides its guide so the hint
        /// does not play during the drag.
        /// </summary>
        private void OnDown()
        {
            if(_hintCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_hintCor);
                _hintCor = null;
                AppCore.Facade.SendNotification("guidecmds_hide_guide");    
            }
        }

        /// <summary>
        /// On release the hint loop restarts only if none is running, so repeated releases never
        /// start loops in parallel.
        /// </summary>
        private void OnUp()
        {
            if(_hintCor == null)
            {
                _hintCor = ChineseCharacterUtility.StartCor(RefSObject, RepeatHint());
            }
        }

        private void GuidanceCheckToEvil()
        {
            spriteCtrl.Parry();
        }

        private IEnumerator Guidance()
        {
            // Starts the evil's entry path without waiting for it; the path and the intro voice
            // run at the same time.
            evilCtrl.MoveToOri();

            // 根据情况选择对应语音资源
            string voiceRes = ChineseCharacterUtility.IsTV() ? "z_0x5c71.seg/audio/voice/vtvshan001.ogg" : AppCore.Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy").CheckIsReuseInteraction(_character) ? "z_0x5c71.seg/audio/voice/vxzshan004.ogg" : "z_0x5c71.seg/audio/voice/vxzshan001.ogg";
            // The TV check takes precedence, and the reuse check only chooses between the two
            // non-TV clips. The coroutine waits the chosen clip's length before starting the hint
            // loop, so the hint does not talk over it.
            yield return Coro.Wait(Audio.Voice.Play(voiceRes, false).Length);
            _hintCor = ChineseCharacterUtility.StartCor(RefSObject, RepeatHint());
        }

        /// <summary>
        /// isEvil picks the reference x: the evil's x when true, the sprite's x otherwise. With dis
        /// 0.4, trans at x 1.1 and the evil at 1.3 differ by 0.2 and pass the first test. The
        /// second test always checks the sprite's own x against the blocked bands. This only ever
        /// sets isLine to true.
        /// </summary>
        private void CheckPos(Transform trans,bool isEvil)
        {
            float xValue = isEvil?evilCtrl.transform.position.x:spriteCtrl.transform.position.x;
            if(Mathf.Abs(trans.position.x - xValue) < dis && CheckThunderCloudDisRange(spriteCtrl.transform.position.x))
            {
                spriteCtrl.isLine = true;
            }
        }

        /// <summary>
        /// 检测雷云位置是否与目标范围有冲突
        /// </summary>
        private bool CheckThunderCloudDisRange(float xValue)
        {
            // Bounds are exclusive: with a band (0.5, 1.5), x 1.0 is blocked but x 1.5 is allowed.
            // An empty list allows every x.
            for (int i = 0; i < thunderCloundLimitRange.Count; i++)
            {
                if(xValue < thunderCloundLimitRange[i].y && xValue > thunderCloundLimitRange[i].x)
                {
                    return false;
                }
            }
            return true;
        }

        private void Parry()
        {
            // The hit is applied before the progress check, so the final hit still reaches the
            // evil before it is made to fall.
            evilCtrl.Hit();
            CheckGameState();
        }

        private void StopHint()
        {
            AppCore.Facade.SendNotification("guidecmds_hide_guide");    
        }

        public void CheckGameState()
        {
            // The finish branch runs only when the count equals progressNum exactly, so parries
            // past that point do not run it again.
            _progress++ ;
            if(_progress == progressNum)
            {
                // The hint loop and its guide are stopped first so no hint replays during the
                // fall.
                ChineseCharacterUtility.RemoveCor(_hintCor);
                AppCore.Facade.SendNotification("guidecmds_hide_guide");    
                // Passing true kills the evil's patrol sequence instead of pausing it.
                evilCtrl.PauseMove(true);
                spriteCtrl.Over();

                for (int i = 0; i < thunderClounds.Length; i++)
                {
                    thunderClounds[i].SetOffEffct();
                }

                // After the fall completes, the camera is sent back and the closing voice starts
                // at once. The finish effect shows after that voice's length, and the callback
                // runs 0.5 seconds later.
                evilCtrl.DownToGround(() =>
                {
                    AppCore.Facade.SendNotification("scenecameracmds_move_to_ori_point");
                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
                        ChineseCharacterUtility.Invoke(RefSObject, () =>
                        {
                            _finishCallBack?.Invoke();
                        },0.5f);
                    },Audio.Voice.Play("z_0x5c71.seg/audio/voice/vxzshan003.ogg", false).Length);
                    // Stops the evil's looping movement sound if it is still playing.
                    if(Audio.Sound.GetInfo("z_0x5c71.seg/audio/sound/sfxcgxzshan07501.ogg") != null)
                    {
                        Audio.Sound.GetInfo("z_0x5c71.seg/audio/sound/sfxcgxzshan07501.ogg").Stop(false, true);
                    }
                });
            }

            // 根据进度生成下一个雷云的位置范围
            if(_progress == 2)
            {
                // Each of these calls shows one more cloud, so after four parries up to two x
                // bands are blocked.
                UpdateThunderCloudData();
            }

            if(_progress == 4)
            {
                UpdateThunderCloudData();
            }
        }

        private void UpdateThunderCloudData()
        {
            // The integer Random.Range excludes its upper bound, so the index is 0, 1 or 2. If
            // that cloud is already scaled, the next one is taken instead, with 2 wrapping to 0;
            // that next cloud is not checked again.
            var tempIndex = UnityEngine.Random.Range(0,3);
            if(thunderClounds[tempIndex].isScale)
            {
                tempIndex = (tempIndex + 1) % 3;
            }
            thunderClounds[tempIndex].Show(1,0.3f);
            float thisX = thunderClounds[tempIndex].GetThisTransXValue();
            // Example: a cloud at x 1.0 with offset 0.5 blocks the band (0.5, 1.5).
            thunderCloundLimitRange.Add(new Vector2(thisX - offset,thisX + offset));
        }

        /// <summary>
        /// Each pass schedules a fresh copy of itself at the end and stores its handle, so the loop
        /// runs until OnDown or the finish removes the current handle.
        /// </summary>
        private IEnumerator RepeatHint()
        {
            // Before the first parry the hint starts at once; later hints wait 5 seconds.
            float waitTime = _progress == 0 ? 0 : 5;
           
            yield return Coro.Wait(waitTime);

            Vector3 startPos = spriteCtrl.transform.position;
            // The guide starts at the sprite's x, with y and z set to zero.
            startPos = new Vector3(startPos.x,0,0);
            Vector3 endPos = Vector3.zero;
            if(_progress == 0)
            {
                // Before any parry the guide drags from the sprite toward the world origin, and
                // dragging is switched on.
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide",new object[]{startPos,endPos});
                spriteCtrl.SetDragEnable();
                if(_isFirst)
                {
                    _isFirst = false;
                    yield return Coro.Wait(5);
                }
            }
            else
            {
                // After a parry the guide instead shows a short drag 0.5 units to the right of the
                // sprite's x.
                endPos = startPos + new Vector3(0.5f,0,0);
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide_from_middle",new object[]{startPos,endPos});
            }
            yield return Coro.Wait(Audio.Voice.Play("z_0x5c71.seg/audio/voice/vxzshan002.ogg", false).Length);
            // The next pass is scheduled only after the hint voice has ended.
            _hintCor = ChineseCharacterUtility.StartCor(RefSObject, RepeatHint());
        }

        protected Interaction_0x5c71_Widget(Transform transform) : base(transform)
        {
        }
    
        /// <summary>
        /// Fills CloudTrans from the first child of each child of the cloud group; the array has
        /// three slots.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            SpriteTrans = (BaseView.FindObject("GameStep/小精灵",transform) as GameObject).transform;
            EvilTrans = (BaseView.FindObject("GameStep/小恶魔",transform) as GameObject).transform;
            CloudTrans = new Transform[3];
            var thunderCloud = (BaseView.FindObject("GameStep/乌云部分",transform) as GameObject).transform;
            for(int i = 0;i < thunderCloud.childCount;i++)
            {
                CloudTrans[i] = thunderCloud.GetChild(i).GetChild(0);
            }
            PlayCameraPoint = (BaseView.FindObject("PlayCameraPoint",transform) as GameObject).transform;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The null-conditional guards the case where the facade is already gone; otherwise the
            // camera is sent back to its original point.
            AppCore.Facade?.SendNotification("scenecameracmds_move_to_ori_point");
        }
    }
}
