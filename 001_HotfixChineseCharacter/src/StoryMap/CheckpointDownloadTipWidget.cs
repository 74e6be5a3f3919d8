/*
 * Holds the download indicator shown on a checkpoint: a sprite whose material cutoff is driven by
 * progress, a percentage label and a waiting icon. Show and Hide toggle the whole object,
 * StartDownload swaps the icon for the label, and DownloadProgress updates both the fill and the
 * text.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;
using TMPro;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class CheckpointDownloadTipWidget : BaseWidget
    {
        public const string AB = "_com#storymap/prefab/checkpointdownloadtip.prefab";

        public GameObject Progress { get; private set; }
        public SpriteRenderer Progress_SpriteRenderer { get; private set; }
        public GameObject ProgressLabel { get; private set; }
        public TextMeshPro ProgressLabel_TextMeshPro { get; private set; }
        public GameObject WaitingIcon { get; private set; }

        /// <summary>
        /// The waiting icon stays until this is called, after which the percentage label takes its
        /// place.
        /// </summary>
        public void StartDownload()
        {
            ProgressLabel.SetActive(true);
            WaitingIcon.SetActive(false);
        }

        /// <summary>
        /// Progress is treated as a fraction: 0.42 sets _Cutoff to 0.42 and "P0" multiplies by 100
        /// and rounds, so the label reads 42 percent (the exact layout depends on the current
        /// culture).
        /// </summary>
        public void DownloadProgress(float progress)
        {
            // Renderer.material gives this renderer its own material instance, so other sprites
            // using the same material are not affected.
            Progress_SpriteRenderer.material.SetFloat("_Cutoff", progress);
            ProgressLabel_TextMeshPro.text = progress.ToString("P0");
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        protected CheckpointDownloadTipWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();

            // Children are resolved by name under this widget's transform, so renaming them in the
            // prefab breaks these lookups.
            Progress = BaseView.FindObject("进度", transform);
            Progress_SpriteRenderer = Progress.GetComponent<SpriteRenderer>();
            ProgressLabel = BaseView.FindObject("ProgressLabel", transform);
            ProgressLabel_TextMeshPro = ProgressLabel.GetComponent<TextMeshPro>();
            WaitingIcon = BaseView.FindObject("沙漏", transform);
        }
    }
}
