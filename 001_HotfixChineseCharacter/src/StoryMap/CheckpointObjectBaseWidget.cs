/*
 * Shared base for checkpoint objects on the story map. InitFinder resolves the checkpoint mesh and
 * the label by child name. Init formats the lesson number and colours the label by lock state.
 * Subclasses override Init to swap the checkpoint texture, and they rely on InitFinder having
 * filled these properties first.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;
using TMPro;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class CheckpointObjectBaseWidget : BaseWidget
    {
        public const string AB = "_com#storymap/prefab/checkpointobjectbase.prefab";

        public GameObject Checkpoint { get; private set; }
        public MeshRenderer Checkpoint_MeshRenderer { get; private set; }
        public GameObject Label { get; private set; }
        public MeshRenderer Label_MeshRenderer { get; private set; }
        public TextMeshPro Label_TextMeshPro { get; private set; }

        public virtual void Init(int lessonId, bool isLock)
        {
            // "D3" pads to at least three digits: 7 becomes "007", while 1234 stays "1234".
            Label_TextMeshPro.text = lessonId.ToString("D3");
            Color color;
            // The return value is ignored; both literals are valid hex colours, one for locked and
            // one for unlocked.
            ColorUtility.TryParseHtmlString(isLock ? "#4B6A84" : "#A12254", out color);
            Label_TextMeshPro.color = color;
            // Face dilate and outline width of 0.8 thicken the glyphs and give them a white
            // outline.
            Label_TextMeshPro.fontMaterial.SetFloat(ShaderUtilities.ID_FaceDilate, 0.8f);
            Label_TextMeshPro.outlineWidth = 0.8f;
            Label_TextMeshPro.outlineColor = Color.white;
        }

        public void HideObject()
        {
            Checkpoint.SetActive(false);
        }

        public void ShowObject()
        {
            Checkpoint.SetActive(true);
        }

        protected CheckpointObjectBaseWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Subclasses call base.InitFinder, so Checkpoint_MeshRenderer and the label components
        /// exist before their own Init uses them.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();

            Checkpoint = BaseView.FindObject("关卡点", transform);
            Checkpoint_MeshRenderer = Checkpoint.GetComponent<MeshRenderer>();
            Label = BaseView.FindObject("Label", transform);
            Label_MeshRenderer = Label.GetComponent<MeshRenderer>();
            Label_TextMeshPro = Label.GetComponent<TextMeshPro>();
        }
    }
}
