/*
 * Runs the catch-the-books round. Init fits the spawn points, wires the catcher's callbacks, and
 * after the intro voice drops the tutorial book, enabling the catcher's collider only once that
 * book pauses. The first catch ends the tutorial, resumes that book and starts the regular fall.
 * Every catch is counted; the final one shrinks all items, lets the catcher finish, plays a
 * closing voice and then calls GameFinish.
 */
using DG.Tweening;
using System;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4eca
{
    public class Today_GameTick : GameTickBase
    {
        public StarCtrl starCtrl;

        public SpriteController_037 spriteCtrl;

        /// <summary>
        /// True until the first catch; it selects the guidance voice and the guide gesture.
        /// </summary>
        private bool _isGuidance = true;

        public UnityEngine.Camera UICam { get; private set; }

        private float _guidanceBookPos;
        protected Today_GameTick(UnityEngine.Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            UICam = AppCore.UI.uiCamera;
        }

        public override void Init(Action finishCallBack)
        {
            base.Init(finishCallBack);
            starCtrl.ChangeStarPointTrans();
            
            spriteCtrl.Init(UICam, OnDownCallBack, OnUpCallBack, GetBookCallBack);
            spriteCtrl.PlayShining(true);
            // Waits for the intro voice's length minus 0.084 s before stopping the shine.
            ChineseCharacterUtility.Invoke(RefSObject, Audio.Voice.Play("z_0x4eca.seg/audio/voice/vxzjin001.ogg").Length - 0.084f, () =>
            {
                spriteCtrl.PlayShining(false);
                
                starCtrl.GuidanceStarMove(delegate(float x)
                {
                    _guidanceBookPos = x;
                    Guidance(true, "z_0x4eca.seg/audio/voice/vxzjin002.ogg");
                    spriteCtrl.box.enabled = true;
                    spriteCtrl.BindTvButton();
                });
            });
        }

        public override void OnDownCallBack()
        {
            if (_isGuidance) StopGuidance();
        }

        public override void OnUpCallBack()
        {
            if (_isGuidance) Guidance(true, "z_0x4eca.seg/audio/voice/vxzjin002.ogg");
        }

        private void ShowHappy()
        {
            ChineseCharacterUtility.Invoke(RefSObject, GameFinish, Audio.Voice.Play("z_0x4eca.seg/audio/voice/vxzjin003.ogg").Length + 0.4f);
        }

        public override void GameFinish()
        {
            base.GameFinish();
            AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
            spriteCtrl.gameObject.SetActive(false);
        }

        private void GetBookCallBack()
        {
            if (_isGuidance)
            {
                _isGuidance = false;
                starCtrl.ContinueGuidanceStar();
                starCtrl.InstanceStarToMove();
            }
            // Runs for the tutorial catch as well, so that catch counts toward the first target.
            starCtrl.AddStarAccount(() =>
            {
                starCtrl.ScaleAllIns(0, 0.3f);
                spriteCtrl.GameFinish(ShowHappy);
            });
        }

        public override void Finger()
        {
            base.Finger();
            
            var worldPos = PosChange(spriteCtrl.transform.position);

            var bookStartPos = UnityEngine.Vector3.zero;
            // During the tutorial the guide points at the paused book's X; afterwards it starts
            // just right of the catcher.
            if (_isGuidance)
            {
                bookStartPos = PosChange(new UnityEngine.Vector3(_guidanceBookPos, 0.1f));
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide", worldPos, bookStartPos, true);
            }
            else
            {
                bookStartPos = PosChange(spriteCtrl.transform.position + new UnityEngine.Vector3(0.5f, 0.1f));
                AppCore.Facade.SendNotification("guidecmds_show_drag_guide_from_middle", worldPos, bookStartPos, true);
            }
        }

        /// <summary>
        /// Maps a scene-camera world point into the UI camera's world space through screen
        /// coordinates so guide graphics line up with scene objects.
        /// </summary>
        private UnityEngine.Vector3 PosChange(UnityEngine.Vector3 worldPos)
        {
            var cam = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera;
            return UICam.ScreenToWorldPoint(cam.WorldToScreenPoint(worldPos));
        }
    }
}
