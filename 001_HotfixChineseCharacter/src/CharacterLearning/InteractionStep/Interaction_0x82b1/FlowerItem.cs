/*
 * Runs one flower in the cutting step. It moves the camera rig to the flower's cut position and
 * waits for one tap, or the remote's OK button on TV. It then slides the cut piece along a path
 * built from marker children and plays the character effect and sound. Finally it moves itself off
 * screen and asks for the next step. cutedNum and flowerPart, set by SetCutedNum, carry the state,
 * so SetCutedNum, SetCharacterEffect and SetOutScreenPos must run before MoveToNextCutPos.
 * Progress goes out only as facade notifications, and each late tween or timer callback checks
 * IsDisposed before acting.
 */
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x82b1
{
    public class FlowerItem : BaseWidgetWithSObject
    {
        public Transform CutCameraParentTF { get; private set; }
        public Transform flowerPart;
        public DragEvent3D gestureEvents;
        /// <summary>
        /// Effect container under flowerPart. SetCharacterEffect builds it once, and it is replayed
        /// on each cut.
        /// </summary>
        private GameObject _characterEffect;
        private GameObject _dragFlower;
        private Transform _camTrans;

        /// <summary>
        /// Set by SetCutedNum and sent with the init cut step notification. ChangeToNext raises it
        /// by one after each cut.
        /// </summary>
        public int cutedNum;
        private Transform _outScreenPos;
        private TransformCommonMethodWidget _transformCommonMethod;
        private ITimeHandler _delayHandler;
        private ITimeHandler _gestureHandler;
        private bool _isTV;
        private bool _isBindTVButton;
        /// <summary>
        /// True only between a press on the drag flower and its release, so a release that did not
        /// start with a press here is ignored.
        /// </summary>
        private bool _isClick;

        protected override void Initialize()
        {
            base.Initialize();
            _camTrans = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").mainCameraWidget.Self_Camera.transform;
            _isTV = ChineseCharacterUtility.IsTV();
        }

        /// <summary>
        /// Flower1 and Flower11 pick child 3 of the first child, and Flower2 and Flower22 pick
        /// child 4. Any other value leaves flowerPart as it was. The drag flower and effect
        /// children are then cached from the chosen part, so this must run before the other setup
        /// calls.
        /// </summary>
        public void SetCutedNum(int index)
        {
            cutedNum = index;

            switch (index)
            {
                case (int)FlowerCutType.Flower1:
                case (int)FlowerCutType.Flower11:
                    flowerPart = transform.GetChild(0).GetChild(3);
                    break;

                case (int)FlowerCutType.Flower2:
                case (int)FlowerCutType.Flower22:
                    flowerPart = transform.GetChild(0).GetChild(4);
                    break;
            }
            _dragFlower = flowerPart.GetChild((int)FlowerCutPartType.DragFlower).gameObject;
            _characterEffect = flowerPart.GetChild((int)FlowerCutPartType.CharacterEffect).gameObject;
        }

        /// <summary> 初始化特效 </summary>
        public void SetCharacterEffect(GameObject characterPre, string character)
        {
            // The container is switched on while the character is built and off again at the end,
            // so the effect stays hidden until PlayCharacterEFandAudio toggles it.
            _characterEffect.SetActive(true);
            var chatracterIns = GameObject.Instantiate(characterPre, _characterEffect.transform);
            var chatracter = AddWidget<CharacterEffectWidget>(chatracterIns.transform);
            chatracter.GetCharacterEffect(character, CharacterEffectType.少位移字);
            // Face colour follows the container's name: 红色 gives 粉色, 紫色 gives 淡紫色, 蓝色 gives 蓝色,
            // and any other name falls back to 黄色.
            if (_characterEffect.name.Contains("红色"))
                chatracter.SetFaceColor(ColorType.粉色);
            else if (_characterEffect.name.Contains("紫色"))
                chatracter.SetFaceColor(ColorType.淡紫色);
            else if (_characterEffect.name.Contains("蓝色"))
                chatracter.SetFaceColor(ColorType.蓝色);
            else
                chatracter.SetFaceColor(ColorType.黄色);
            chatracter.SetOutLineColor(Color.white);
            _characterEffect.SetActive(false);
        }

        public void SetOutScreenPos(Transform outPos)
        {
            _outScreenPos = outPos;
        }

        public void MoveToNextCutPos(TransformCommonMethodWidget commonMethodWidget)
        {
            // Moves over 0.8 s to the first child of CutCameraParentTF. Only on arrival is the cut
            // step announced and tap and remote input enabled, so no cut can start mid-move.
            commonMethodWidget.DoChangeToTarget(CutCameraParentTF.GetChild(0), 0.8f, () =>
            {
                if (IsDisposed) return;
                AppCore.Facade.SendNotification("interaction_0x82b1cmds_init_cut_step", cutedNum);
                SetClickGestureEvent();
                BindTVButton();
            });
            // Sent at once, not in the callback, so the other flowers move while this one travels.
            AppCore.Facade.SendNotification("interaction_0x82b1cmds_move_other_flower", true, 0.6f);
        }

        private void SetClickGestureEvent()
        {
            // Each call adds a new drag widget on the drag flower. With position updates off it
            // only reports press and release, so it acts as a tap.
            gestureEvents = AddWidget<DragEvent3DWidget>(_dragFlower.transform).SetDrag(_camTrans.GetComponent<Camera>(), DownEvent, null, UpEvent);
            gestureEvents.SetUpdatePositionState(false);
            gestureEvents.gameObject.SetActive(true);
        }

        private void HideAllClickEvent()
        {
            // Both the tap and the remote path call this first, so a second tap or OK press during
            // the cut animation does nothing.
            UnbindTVButton();
            gestureEvents.gameObject.SetActive(false);
        }

        private void DownEvent(DragEvent3D eventData)
        {
            _isClick = true;
            AppCore.Facade.SendNotification("interaction_0x82b1cmds_cancel_play_tip", true);
        }

        private void UpEvent(DragEvent3D eventData)
        {
            if (!_isClick) return;
            _isClick = false;
            HideAllClickEvent();
            AppCore.Facade.SendNotification("interaction_0x82b1cmds_hide_cut_tip");
            CutFlowerPart();
            AppCore.Facade.SendNotification("interaction_0x82b1cmds_cancel_play_tip", false);
        }

        /// <summary> 剪刀裁切 </summary>
        private void CutFlowerPart()
        {
            // The CutPath children from index 2 up to the last one, in world positions, form the
            // fall path. The last child also gives the end rotation.
            var pathPrent = flowerPart.GetChild((int)FlowerCutPartType.CutPath);
            var path = new System.Collections.Generic.List<Vector3>();
            for (int i = 2; i < pathPrent.childCount; i++)
            {
                path.Add(pathPrent.GetChild(i).position);
            }
            PlayCharacterEFandAudio(_characterEffect);
            Audio.Sound.Play("z_0x82b1.seg/audio/sound/sfxcgxzhua07301.ogg");

            var moveWid = AddWidget<TransformCommonMethodWidget>(flowerPart.GetChild((int)FlowerCutPartType.FlowerPart));
            // Three stages run in order: 0.25 s to Part1 with an InExpo position ease, 0.05 s to
            // Part2 with OutBack, then a 0.8 s rotate and CatmullRom path run together.
            moveWid.DoChangeToTarget(pathPrent.GetChild((int)FlowerCutPathType.Part1).transform, 0.25f, () =>
            {
                if (IsDisposed) return;
                moveWid.DoChangeToTarget(pathPrent.GetChild((int)FlowerCutPathType.Part2).transform, 0.05f, () =>
                {
                    if (IsDisposed) return;
                    // Rotation and path share the 0.8 s duration so they end together. SetLink
                    // kills each tween if the piece's GameObject is destroyed.
                    flowerPart.GetChild((int)FlowerCutPartType.FlowerPart).DORotate(pathPrent.GetChild(pathPrent.childCount - 1).eulerAngles, 0.8f).SetEase(Ease.Linear).SetLink(flowerPart.GetChild((int)FlowerCutPartType.FlowerPart).gameObject);
                    flowerPart.GetChild((int)FlowerCutPartType.FlowerPart).DOPath(path.ToArray(), 0.8f, PathType.CatmullRom).SetEase(Ease.InQuart).SetLink(flowerPart.GetChild((int)FlowerCutPartType.FlowerPart).gameObject).OnComplete(() =>
                   {
                       // The fallen piece is hidden, and only then does ChangeToNext advance the
                       // step.
                       flowerPart.GetChild((int)FlowerCutPartType.FlowerPart).gameObject.SetActive(false);
                       ChangeToNext();
                   });
                }, Ease.Linear, Ease.Linear, Ease.OutBack);
            }, Ease.Linear, Ease.Linear, Ease.InExpo);
        }

        public void PlayCharacterEFandAudio(GameObject chineseEF)
        {
            AppCore.Facade.SendNotification(CharacterLearningCmds.PLAY_CHARACTER_PROUNUNCIATION);
            // Turning the effect off and then on restarts it even if it is still active from an
            // earlier play.
            chineseEF.SetActive(false);
            chineseEF.SetActive(true);
        }

        private void ChangeToNext()
        {
            // For example, cutedNum 1 becomes 2 before the next flower's step starts.
            cutedNum += 1;
            AppCore.Facade.SendNotification("interaction_0x82b1cmds_move_other_flower", false, 0.3f);
            // The flower flies to _outScreenPos over 0.8 s while change_to_next fires after 0.3 s,
            // so the next step starts before this flower has left.
            AddWidget<TransformCommonMethodWidget>(transform).DoChangeToTarget(_outScreenPos, 0.8f, null);
            // The handle is kept so OnDispose can cancel the pending notification.
            _delayHandler = ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                if (IsDisposed) return;
                AppCore.Facade.SendNotification("interaction_0x82b1cmds_change_to_next");
            }, 0.3f);
        }

        protected override void OnDispose()
        {
            // The remote handler is removed first so no OK press reaches a disposed item.
            UnbindTVButton();
            base.OnDispose();
            if (_delayHandler != null)
                ChineseCharacterUtility.CancelInvoke(_delayHandler);
        }

        #region 遥控器 

        private void BindTVButton()
        {
            if (_isTV)
            {
                // The flag lets UnbindTVButton remove only a handler that was added, so repeated
                // unbinds do nothing.
                _isBindTVButton = true;
                RemoteControlManager.Caster.Add("HandlePress", OnEnterTVButton);
                SetDefaultButton(flowerPart.GetChild((int)FlowerCutPartType.DragFlower).gameObject);
                // Points the click guide at the drag flower's world position and shows the remote
                // cursor.
                AppCore.Facade.SendNotification(GuideCmds.SHOW_CLICK_GUIDE, flowerPart.GetChild((int)FlowerCutPartType.DragFlower).position);
                RemoteControlManager.IsShowCursor = true;
            }
        }

        private void OnEnterTVButton(object buttonObject)
        {
            var button = (RemoteControlButton)buttonObject;
            // Only OK starts the cut; other buttons are ignored.
            if (button == RemoteControlButton.OK)
            {
                AutoCutTV();
            }
        }
        /// <summary>
        /// Same steps as the tap release, plus hiding the click guide, and no preceding press is
        /// needed.
        /// </summary>
        private void AutoCutTV()
        {
            HideAllClickEvent();
            AppCore.Facade.SendNotification("interaction_0x82b1cmds_hide_cut_tip");
            AppCore.Facade.SendNotification("interaction_0x82b1cmds_cancel_play_tip", false);
            AppCore.Facade.SendNotification(GuideCmds.HIDE_GUIDE);
            CutFlowerPart();
        }

        public void UnbindTVButton()
        {
            if (_isTV && _isBindTVButton)
            {
                _isBindTVButton = false;
                RemoteControlManager.Caster.Remove("HandlePress", OnEnterTVButton);
                RemoteControlManager.IsShowCursor = false;
                AppCore.Facade.SendNotification(GuideCmds.HIDE_GUIDE);
            }
        }

        private void SetDefaultButton(GameObject itemObj)
        {
            if (_isTV)
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, itemObj);
        }

        #endregion

        #region 创建
        protected FlowerItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The first child of this object is the camera target used by MoveToNextCutPos.
            CutCameraParentTF = BaseView.FindObject("CameraPosParent", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }
        #endregion
    }
}
