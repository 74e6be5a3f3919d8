/*
 * Skipped word board that derives directly from BaseWidget and only finds its nodes: a title, the
 * index text, two word texts and two sprite renderers. They have the same names the locked
 * two-word board uses. No method here writes text or sprites into them, so anything shown must be
 * set by callers through the public properties.
 */
using System;
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.StoryMap
{
    public class WordBoardSkippedWidget : BaseWidget
    {
        public const string AB = "_com#storymap/prefab/b/wordboardskipped.prefab";

        public GameObject Title { get; private set; }
        public GameObject Index { get; private set; }
        public TextMeshPro Index_TextMeshPro { get; private set; }
        public GameObject Word01 { get; private set; }
        public TextMeshPro Word01_TextMeshPro { get; private set; }
        public GameObject Word02 { get; private set; }
        public TextMeshPro Word02_TextMeshPro { get; private set; }
        public GameObject Zi_tu1 { get; private set; }
        public SpriteRenderer Zi_tu1_SpriteRenderer { get; private set; }
        public GameObject Zi_tu2 { get; private set; }
        public SpriteRenderer Zi_tu2_SpriteRenderer { get; private set; }

        /// <summary>
        /// The public constructor takes just the transform. The protected one also passes a parent
        /// object through to BaseWidget.
        /// </summary>
        public WordBoardSkippedWidget(Transform transform) : base(transform)
        {
        }

        protected WordBoardSkippedWidget(Transform transform, object parent) : base(transform, parent)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Title = BaseView.FindObject("已解锁编号", transform);
            // Index is looked up by its bare name, as in the locked two-word board, not by the
            // "已解锁编号/Index" path the numbered boards use.
            Index = BaseView.FindObject("Index", transform);
            Index_TextMeshPro = Index.GetComponent<TextMeshPro>();
            Word01 = BaseView.FindObject("Word01", transform);
            Word01_TextMeshPro = Word01.GetComponent<TextMeshPro>();
            Word02 = BaseView.FindObject("Word02", transform);
            Word02_TextMeshPro = Word02.GetComponent<TextMeshPro>();
            Zi_tu1 = BaseView.FindObject("字图1", transform);
            Zi_tu1_SpriteRenderer = Zi_tu1.GetComponent<SpriteRenderer>();
            Zi_tu2 = BaseView.FindObject("字图2", transform);
            Zi_tu2_SpriteRenderer = Zi_tu2.GetComponent<SpriteRenderer>();
        }
    }
}
