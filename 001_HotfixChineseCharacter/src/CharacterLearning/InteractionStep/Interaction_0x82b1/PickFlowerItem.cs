/*
 * A flower to be picked and put in a vase. Dragging stays off until SetDragable(true), and
 * SetLastPos must run first to supply the final slot, the effect and the drop point. Pressing
 * lifts and tilts the flower and locks the other flowers. Any release, or the app pausing
 * mid-drag, commits it: it flies to the drop point and then into its slot. There it plays the
 * character effect and sound, becomes a child of the slot and sends put_event. isPicked and
 * isPuted carry the state between these steps.
 */
using Babybus.Evo.Gestures;
using Babybus.Evo.ScreenAdapter;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x82b1
{
    public class PickFlowerItem : BaseWidgetWithSObject
    {
        public Transform LastPosTF { get; private set; }
        public GameObject ChineseEF { get; private set; }

        private Camera _cam;
        /// <summary>
        /// Set on the first release and never cleared, so a flower can be put only once.
        /// </summary>
        public bool isPuted;
        /// <summary>
        /// True while the press lasts, including a press on an already placed flower.
        /// </summary>
        public bool isPicked;
        public NoOperationHintControlWidget hintControl;
        Transform _vasePrePutPos;
        DragEvent3D _dragEvent3D;
        TransformCommonMethodWidget _methodWidget;
        protected override void Initialize()
        {
            base.Initialize();
            hintControl = AddWidget<NoOperationHintControlWidget>(transform);
            var sceneCamera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy");
            _cam = sceneCamera.mainCameraWidget.Self_Camera;
            _dragEvent3D = AddWidget<DragEvent3DWidget>(transform).SetDrag(_cam, OnDown, null, OnUp);
            // The drag position is limited by 30 on each side, in UI screen-adapter terms.
            _dragEvent3D.SetPositionLimit(30, 30, 30, 30, ScreenAdapterType.UI);
            _dragEvent3D.enabled = false;
            _methodWidget = AddWidget<TransformCommonMethodWidget>(transform);
            // The pause handler is registered here and removed in OnDispose.
            gameObject.HandleApplicationPauseEvent(OnApplicationPause);
        }

        public void SetLastPos(Transform lastPos, GameObject characterPre, string character)
        {
            LastPosTF = lastPos;
            // The effect sits at child 1 of the slot, and the drop point at child 5 of the slot's
            // parent.
            ChineseEF = lastPos.GetChild(1).gameObject;
            _vasePrePutPos = lastPos.parent.GetChild(5); // 放置花的目标位置
            SetCharacterEffect(characterPre, character);
        }

        public void SetCharacterEffect(GameObject characterPre, string character)
        {
            // Built while active, then hidden until played.
            ChineseEF.SetActive(true);
            var chatracterIns = GameObject.Instantiate(characterPre, ChineseEF.transform);
            var chatracter = AddWidget<CharacterEffectWidget>(chatracterIns.transform);
            chatracter.GetCharacterEffect(character, CharacterEffectType.少位移字);
            // Face colour follows the effect's name; any name without 红色, 紫色 or 蓝色 gets 黄色.
            if(ChineseEF.name.Contains("红色"))
                chatracter.SetFaceColor(ColorType.粉色);
            else if (ChineseEF.name.Contains("紫色"))
                chatracter.SetFaceColor(ColorType.淡紫色);
            else if (ChineseEF.name.Contains("蓝色"))
                chatracter.SetFaceColor(ColorType.蓝色);
            else
                chatracter.SetFaceColor(ColorType.黄色);
            chatracter.SetOutLineColor(Color.white);
            ChineseEF.SetActive(false);
        }

        public void SetDragable(bool isDragable)
        {
            // A disable request while the flower is held is ignored so a drag in progress is not
            // cut off. Once the flower is put, it can never be enabled again.
            if (isPicked && !isDragable)//丢出到一半的时候不可关闭
                return;
            if (isPuted)
                isDragable = false;
            _dragEvent3D.enabled = isDragable;
        }

        private void OnDown(DragEvent3D dragEvent3D)
        {
            isPicked = true;
            if (isPuted) return;
            transform.DOKill();
            // Moved to layer 12 while dragged, and back to layer 0 once it reaches the drop point.
            transform.ChangeLayer(12);
            transform.DOLocalRotate(new Vector3(90, 0, 0), 0.2f).SetLink(gameObject);

            AppCore.Facade.SendNotification("interaction_0x82b1cmds_dragable_others", false);
            // The vase is scaled to 1.1 while the flower is held and back to 1 on release.
            AppCore.Facade.SendNotification("interaction_0x82b1cmds_vase_scale", 1.1f, true);
        }

        private void OnUp(DragEvent3D dragEvent3D)
        {
            isPicked = false;
            if (isPuted) return;
            // Any release commits the flower, wherever it is dropped.
            isPuted = true;
            AppCore.Facade.SendNotification("interaction_0x82b1cmds_dragable_others", true);
            AppCore.Facade.SendNotification("interaction_0x82b1cmds_remove_flower", this);
            // The collider is turned off so the flower cannot be pressed again during the fly-in.
            transform.GetComponent<Collider>().enabled = false;
            // Takes 0.3 s to the drop point and then 0.2 s to the slot. The flower is reparented
            // only after it arrives.
            transform.DOMove(_vasePrePutPos.position, 0.3f).SetLink(gameObject).OnComplete(() =>
            {
                transform.ChangeLayer(0);
                _methodWidget.DoChangeToTarget(LastPosTF, 0.2f, () =>
                {
                    if (IsDisposed) return;
                    PlayCharacterEFandAudio(ChineseEF);
                    Audio.Sound.Play("z_0x82b1.seg/audio/sound/sfxcgxzhua07304.ogg");
                    transform.SetParent(LastPosTF);
                    AppCore.Facade.SendNotification("interaction_0x82b1cmds_put_event");
                }, Ease.Linear);
            });
            AppCore.Facade.SendNotification("interaction_0x82b1cmds_vase_scale", 1f, false);
        }

        public void PlayCharacterEFandAudio(GameObject chineseEF)
        {
            AppCore.Facade.SendNotification(CharacterLearningCmds.PLAY_CHARACTER_PROUNUNCIATION);
            // Switching off then on restarts the effect even if it is still active.
            chineseEF.SetActive(false);
            chineseEF.SetActive(true);
        }

        public void HintOnce()
        {
            hintControl?.HintOnce();//未摘花播放引导
        }

        public void StopHint()
        {
            hintControl?.ResetHint();
        }

        private void OnApplicationPause(object obj) //暂停情况下，不可继续拖动花
        {
            // When the app pauses, a held flower is released and placed rather than left mid-drag.
            if ((bool)obj)
            {
                if (isPicked)
                {
                    OnUp(_dragEvent3D);
                }
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleApplicationPauseEvent(OnApplicationPause);
        }

        #region 创建
        protected PickFlowerItem(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }
        #endregion
    }
}
