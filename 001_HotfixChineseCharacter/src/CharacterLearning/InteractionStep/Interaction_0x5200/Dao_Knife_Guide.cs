/*
 * Drives the drag-gesture tutorial for the knife mini-game. It finds "start" and "end" markers
 * under its own transform, projects them from the scene camera into UI camera space, and sends
 * notifications that show or hide a drag guide while a voice hint plays. Init must run after the
 * finders, because it reads StartPos and EndPos. It must also run before StartGuide, OnUpToGuide
 * or ShowDragGuide, since those use the controller, the camera and the hint manager. OnUpToGuide
 * starts an idle timer that, after 7 seconds without a scene press, shows the guide over a random
 * knife from the controller's guideLists. _isShowing is shared by the show and hide paths, so each
 * shown guide is hidden only once.
 */
using System.Collections;
using App.Main;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using ILRuntime.Redstone;
using DG.Tweening.Core;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5200
{
    public class Dao_Knife_Guide : BaseWidgetWithSObject
    {
        #region

        /// <summary>
        /// find
        /// </summary>
        public Transform StartPos { get; private set; }

        public Transform EndPos { get; private set; }

        public Transform Knife { get; private set; }

        #endregion
        
        protected Dao_Knife_Guide(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            // The base finder runs first, before this widget's own lookups.
            base.InitFinder();
            StartPos = BaseView.FindObject("start", transform).transform;
            EndPos = BaseView.FindObject("end", transform).transform;
        }

        /// <summary>
        /// Knife is looked up under the given parent rather than this widget's transform, so the
        /// caller must pass the root that holds that path.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            //刀_小游戏/开始道具集合/文具刀海里 (2)
            Knife = BaseView.FindObject("刀_小游戏/开始道具集合/文具刀海里 (2)", outParent).transform;
        }
        
        /// <summary>
        /// 引导是否可点击
        /// </summary>
        public bool canGunShoot;

        /// <summary>
        /// 拿到的水枪
        /// </summary>
        public Dao_Knife_WaterGun gun;

        /// <summary>
        /// The scene's main camera, used to turn 3D scene positions into screen positions.
        /// </summary>
        private Camera _cam;

        /// <summary>
        /// Guide end points in UI camera world space; Init sets them from the markers, and Show
        /// overwrites them for each random knife.
        /// </summary>
        private Vector3 _startP;
        private Vector3 _endP;
        /// <summary>
        /// True while a drag guide is on screen; OnDrag and DonwToStopGuide only send a hide
        /// notification when it is set.
        /// </summary>
        private bool _isShowing;

        private AudioHintManagerWidget
            _audioHintManager;

        /// <summary>
        /// Handle of the Tips coroutine started by OnUpToGuide.
        /// </summary>
        private ILRSCoroutine.CoroutineID _cor;
        
        private Dao_Knife_GameController _gameController;

        /// <summary>
        /// The controller is kept for its click flag and guide list. The marker positions are
        /// converted once here, so later marker moves are not seen until Show recomputes the
        /// points.
        /// </summary>
        public void Init(Dao_Knife_GameController controller)
        {
            _gameController = controller;
            _audioHintManager = this.AddWidget<AudioHintManagerWidget>(transform);

            var sceneCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            _cam = sceneCamera.mainCameraWidget.Self_Camera;
            
            // Scene point to screen through the scene camera, then screen to world through the UI
            // camera. The screen z (depth from the scene camera) becomes the distance in front of
            // the UI camera.
            _startP = AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(StartPos.position));
            _endP = AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(EndPos.position));
        }

        public void StartGuide()
        {
            // The voice is played immediately, and its length is passed with the same path to the
            // hint manager.
            _audioHintManager.StartHint("z_0x5200.seg/audio/voice/vxzdao002.ogg",
                Audio.Voice.Play("z_0x5200.seg/audio/voice/vxzdao002.ogg").Length);
                    
            // z_0x5200.seg/audio/voice/vxzdao002.ogg
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", _startP, _endP, true
            );
            // Marks the guide as visible so the first drag or press hides it.
            _isShowing = true;
            // Lets the first tap on the guide knife in Dao_Knife_SeeKnife hide this guide and set
            // the controller's isGameStartCanClick.
            canGunShoot = true;


        }

        /// <summary>
        /// Starts the idle timer only when the controller allows clicks; every call starts another
        /// Tips coroutine.
        /// </summary>
        public void OnUpToGuide()
        {
            if (_gameController.isGameStartCanClick)
            {
                _cor = ChineseCharacterUtility.StartCor(
                    RefSObject,
                    Tips()
                );
            }
        }

        /// <summary>
        /// Hides the guide and stops the voice hint, but only if a guide is showing, so repeated
        /// calls send one hide notification.
        /// </summary>
        private void OnDrag()
        {
            if (_isShowing)
            {
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                _isShowing = false;
                _audioHintManager.StopHint();
            }
        }


        /// <summary>
        /// Same hide logic as OnDrag, callable from outside.
        /// </summary>
        public void DonwToStopGuide()
        {
            if (_isShowing)
            {
                AppCore.Facade.SendNotification("guidecmds_hide_guide");
                _isShowing = false;
                _audioHintManager.StopHint();
            }
        }



        /// <summary>
        /// Adds Time.deltaTime each frame until 7 s have passed, then shows the guide. At 60 fps
        /// this is about 420 frames. It ends early if clicks become disallowed, the gun's downCount
        /// is exactly 2, or a press begins outside UI.
        /// </summary>
        private IEnumerator Tips()
        {
            var time = 0.0f;
            while (time < 7.0f)
            {
                if (!_gameController.isGameStartCanClick)
                {
                    yield break;
                }

                if (gun.downCount == 2)
                {
                    yield break;
                }
                time += Time.deltaTime;
                if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    // A press that lands on a UI object does not cancel the wait; only presses on
                    // the scene do.
                    if (!ChineseCharacterUtility.IsPointerOverUIObject())
                    {
                        yield break;
                    }
                }
                yield return null;
            }
            ShowDragGuide();
        }

        /// <summary>
        /// Replays the voice, then picks a random entry from guideLists. If the cast gives null, no
        /// guide is shown, but the voice still plays. A NullReferenceException is caught and
        /// logged, and the guide is skipped.
        /// </summary>
        public void ShowDragGuide()
        {
            try {
                _audioHintManager.StartHint("z_0x5200.seg/audio/voice/vxzdao002.ogg",
                    Audio.Voice.Play("z_0x5200.seg/audio/voice/vxzdao002.ogg").Length);
                // z_0x5200.seg/audio/voice/vxzdao002.ogg

                var seeKnife = _gameController.guideLists.GetRandom() as Dao_Knife_SeeKnife;
                if (seeKnife != null)
                {
                    Show(seeKnife.transform);
                    // Brings the chosen knife to the surface and makes it clickable, so the guided
                    // tap can land.
                    seeKnife.SetIdel();
                }
            }catch (System.NullReferenceException) {
                XPI.Log.Info("刀引导报空");
                    
            }
           
      
        }

        private void Show(Transform tf)
        {
            // The guide spans one world unit left and right of the target along x. Example: a
            // knife at (3,0,5) gives scene points (2,0,5) and (4,0,5), each then projected into UI
            // space.
            _startP = AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(new Vector3(tf.position.x - 1.0f, tf.position.y, tf.position.z)));
            _endP = AppCore.UI.uiCamera.ScreenToWorldPoint(_cam.WorldToScreenPoint(new Vector3(tf.position.x + 1.0f, tf.position.y, tf.position.z)));
            AppCore.Facade.SendNotification("guidecmds_show_drag_guide", _startP, _endP, true
            );
            _isShowing = true;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Removes every coroutine registered on RefSObject, including any running Tips.
            ChineseCharacterUtility.RemoveAllCor(RefSObject);
        }
    }
}
