/*
 * Handles the cut of one tree branch in the 0x77db interaction. SetDate gives the item its index
 * and character effect and adds a disabled drag handler on its CutQuad child. EnterToBranch
 * records the owning MaoCutTreeBranch, moves the camera and, after the move time, enables dragging
 * and the TV remote Enter key. A long enough downward swipe, or Enter on TV, runs
 * CutTreeBranchMethod: it shows the character effect, plays the cut effect and sound, and moves
 * the branch along the FallPath points. When it reaches the last point it tells MaoCutTreeBranch
 * to go on to the next cut step.
 */
using UnityEngine;
using System;
using Babybus.Evo.Gestures;
using ILRuntime.Redstone;
using static Hotfix.Audio;
using App.Main;
using DG.Tweening;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x77db
{
    public class MaoTreeBranchItem : BaseWidgetWithSObject
    {
        public Transform TreeBranch { get; private set; }
        public Transform PathParent { get; private set; }
        public Transform CutCamPos { get; private set; }
        public GameObject ChineseEF { get; private set; }
        public DragEvent3D currentDragEvent3D;/// 按压拖拽事件

        /// <summary>
        /// Screen position where the current press began; UpEvent measures the swipe from it.
        /// </summary>
        Vector3 _lastPos;

        /// <summary>
        /// Null until EnterToBranch; every input handler does nothing while it is null.
        /// </summary>
        MaoCutTreeBranch _cutTreeBranch;

        Camera _sceneCamera;
        int _index;

        bool _isTV;

        /// <summary>
        /// Keeps the remote handler from being removed when it was never added, or removed twice.
        /// </summary>
        bool _isBindTVButton;

        protected override void Initialize()
        {
            base.Initialize();
            // SetDate gives this camera to the drag handler, so Initialize must run before
            // SetDate.
            _sceneCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
        }

        protected MaoTreeBranchItem(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            TreeBranch = BaseView.FindObject("汉字矛-木棍分支-Parent", transform).transform;
            PathParent = BaseView.FindObject("FallPath", transform).transform;
            CutCamPos = BaseView.FindObject("CameraPos", transform).transform;
        }

        public void SetDate(int index, GameObject character)
        {
            _isTV = ChineseCharacterUtility.IsTV();
            _index = index;
            ChineseEF = character;
            // The drag handler is created disabled; only EnterToBranch turns it on.
            currentDragEvent3D = AddWidget<DragEvent3DWidget>(transform.Find("CutQuad").transform).SetDrag(_sceneCamera, DownEvent, DragEvent, UpEvent);
            currentDragEvent3D.SetUpdatePositionState(false);
            currentDragEvent3D.enabled = false;
        }

        /// <summary>
        /// The camera move and the delayed enabling share time, so input opens just as the camera
        /// reaches CutCamPos.
        /// </summary>
        public void EnterToBranch(MaoCutTreeBranch maoCutTreeBranch, float time = 0.5f)
        {
            _cutTreeBranch = maoCutTreeBranch;
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CutCamPos, time);
            // Nothing cancels this delayed enabling, so a touch during the camera move does not
            // stop input from being armed.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                currentDragEvent3D.enabled = true;
                BindTVButton();
            }, time);
        }

        /// <summary>
        /// Each press stores its start point, moves the cut effect to the pointer and cancels any
        /// pending tip.
        /// </summary>
        private void DownEvent(DragEvent3D dragEvent3D)
        {
            if (_cutTreeBranch != null && dragEvent3D.name.Contains("CutQuad"))
            {
                _lastPos = dragEvent3D.PointerEventData.position;
                _cutTreeBranch.SetCutEF(dragEvent3D.PointerEventData.position);
                _cutTreeBranch.CancelPlayTip();
            }
        }


        private void DragEvent(DragEvent3D dragEvent3D)
        {
            if (_cutTreeBranch != null && dragEvent3D.name.Contains("CutQuad"))
            {
                _cutTreeBranch.SetCutEF(dragEvent3D.PointerEventData.position);
                _cutTreeBranch.CancelPlayTip();
            }
        }

        /// <summary>
        /// A cut needs a swipe longer than Screen.height / 50 (integer division, so 1080 gives 21
        /// px) that ends lower on screen than it began. A tap, or an upward swipe, leaves the quad
        /// active for another try.
        /// </summary>
        private void UpEvent(DragEvent3D dragEvent3D)
        {
            if (_cutTreeBranch != null && currentDragEvent3D.enabled)
            {
                if (Vector3.Distance(dragEvent3D.PointerEventData.position, _lastPos) > Screen.height / 50 && dragEvent3D.name.Contains("CutQuad") && dragEvent3D.PointerEventData.position.y < _lastPos.y)
                {
                    CutTreeBranchMethod();
                    _cutTreeBranch.CancelPlayTip();
                    dragEvent3D.gameObject.SetActive(false);
                }
                // Runs on every release while input is on, whether or not the cut happened.
                _cutTreeBranch.InvokeCutTip(_index - 1, 5, true);
            }
        }

        /// <summary>
        /// Unbinding first means a later Enter press cannot start a second cut.
        /// </summary>
        private void CutTreeBranchMethod()
        {
            UnbindTVButton();
            AppCore.Facade.SendNotification("interaction_0x77dbcmds_arrow_show_or_hide", false);
            PlayCharacterEFandAudio();
            PlayCutEF();
            Sound.Play("z_0x77db.seg/audio/sound/sfxcgxzmao10801.ogg", false);

            int index = 0;
            DoRotateTreeBranch(index);
        }

        /// <summary>
        /// Steps through the children of PathParent in order, 0.3 s each, so N points take N × 0.3
        /// s. PathParent needs at least one child. After the last point the branch is hidden and
        /// the owner moves to its next step. DOKill stops any earlier tween on the branch first.
        /// </summary>
        private void DoRotateTreeBranch(int index)
        {
            TreeBranch.DOKill();
            DoChangeToTarget(TreeBranch, PathParent.GetChild(index), 0.3f, () =>
            {
                index++;
                if (index >= PathParent.childCount)
                {
                    _cutTreeBranch.EnterChangeCutStep();
                    TreeBranch.gameObject.SetActive(false);
                    return;
                }
                DoRotateTreeBranch(index);
            });
        }

        /// <summary>
        /// Move, rotation and scale run together over time and the optional callback runs after
        /// them; SetLink kills the sequence if tf's GameObject is destroyed.
        /// </summary>
        public Sequence DoChangeToTarget(Transform tf, Transform target, float time, TweenCallback complete = null, Ease moveEase = Ease.Unset, Ease rotateEase = Ease.Unset, Ease scaleEase = Ease.Unset)
        {
            Sequence sequence = DOTween.Sequence();
            sequence.Append(tf.DOMove(target.position, time).SetEase(moveEase));
            sequence.Join(tf.DORotateQuaternion(target.rotation, time).SetEase(rotateEase));
            sequence.Join(tf.DOScale(target.localScale, time).SetEase(scaleEase));
            if (complete != null)
            {
                sequence.AppendCallback(complete);
            }
            sequence.SetLink(tf.gameObject);
            return sequence;
        }

        /// <summary>
        /// The effect is hidden, placed at the first child of CutCamPos and shown again, with x
        /// scale negated to mirror it: a child scale of (1, 1, 1) becomes (-1, 1, 1).
        /// </summary>
        public void PlayCharacterEFandAudio()
        {
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");

            if (ChineseEF)
            {
                ChineseEF.SetActive(false);
                ChineseEF.transform.position = CutCamPos.GetChild(0).position;
                ChineseEF.transform.eulerAngles = CutCamPos.GetChild(0).eulerAngles;

                ChineseEF.transform.localScale = new Vector3(-CutCamPos.GetChild(0).localScale.x, CutCamPos.GetChild(0).localScale.y, CutCamPos.GetChild(0).localScale.z);

                ChineseEF.SetActive(true);
            }
        }

        /// <summary>
        /// The named effect holder is shown on this object and hidden again after 1.5 s.
        /// </summary>
        public void PlayCutEF()
        {
            EffectManager.ShowHolders("木屑特效", this.gameObject);
            ChineseCharacterUtility.Invoke(RefSObject, 1.5f, () =>
            {
                EffectManager.HideHolders("木屑特效", this.gameObject);
            });
        }

        /// <summary>
        /// Binding happens only on TV; the item also becomes the default selection of the default
        /// remote manifest.
        /// </summary>
        private void BindTVButton()
        {
            if (_isTV)
            {
                _isBindTVButton = true;
                RemoteControlManager.Caster.Add("HandlePress", OnEnterTVButton);
                SetDefaultButton(gameObject);
            }
        }

        /// <summary>
        /// Presses count only while the default manifest is current, and only the Enter button
        /// cuts.
        /// </summary>
        private void OnEnterTVButton(object buttonObject)
        {
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }
            if ((RemoteControlButton)buttonObject == RemoteControlButton.Enter)
            {
                AutoCutBranchTV();
            }
        }

        /// <summary>
        /// Skips the swipe checks, but needs the quad still active, so Enter after a cut does
        /// nothing.
        /// </summary>
        private void AutoCutBranchTV()
        {
            if (_cutTreeBranch != null && currentDragEvent3D.gameObject.activeSelf)
            {
                CutTreeBranchMethod();
                _cutTreeBranch.CancelPlayTip();
                currentDragEvent3D.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Also hides the remote cursor when the handler is removed.
        /// </summary>
        public void UnbindTVButton()
        {
            if (_isTV && _isBindTVButton)
            {
                _isBindTVButton = false;
                RemoteControlManager.Caster.Remove("HandlePress", OnEnterTVButton);
                RemoteControlManager.IsShowCursor = false;
            }
        }

        private void SetDefaultButton(GameObject itemObj)
        {
            if (_isTV)
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, itemObj);
            }
        }
    }
}
